/*
 * Flies the toucan from off the right edge to off the left edge at random heights, flipped to face
 * left. Each Execute moves it toward the target. Once the toucan is left of the screen centre,
 * Execute calls PassedMid on every such frame, not just once.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using XNALibrary;

namespace JungleJam
{
    public class ToucanFlyLeftBehavior : Behavior
    {
        private Toucan m_myToucan = null;
        private Vector2 m_target = Vector2.Zero;
        Random rand = new Random();


        public ToucanFlyLeftBehavior(Toucan toucan)
            : base(toucan)
        {
            m_myToucan = toucan;
            m_myToucan.SetEffect(SpriteEffects.FlipHorizontally);
            // Random.Next excludes its upper bound, so both heights fall in 80 to 639.
            m_myToucan.m_position = new Vector2(1380, rand.Next(80, 640));
            m_target = new Vector2(-90, rand.Next(80, 640));
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            if(m_myToucan.m_position.X < GameManager.screens.screenCenter.X)
            {
                m_myToucan.PassedMid();
            }

            if (!Movement.IsAtTarget(m_myToucan.m_position, m_target, 14f))
            {
                m_myToucan.m_position = Movement.MoveTarget(m_myToucan.m_position, m_target, 14f);
            }
 
        }

    }
}
