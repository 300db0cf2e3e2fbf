/*
 * Moves a toucan from X 90 to X 1380 at 14 per frame, both at random heights from 80 up to 639. On
 * every Execute after its X passes the screen centre it calls the toucan's PassedMid, so that call
 * repeats on each frame past the middle, not only the first one.
 */
using System;
using Microsoft.Xna.Framework;
using XNALibrary;

namespace JungleJam
{
    public class ToucanFlyRightBehavior : Behavior
    {
        Toucan m_myToucan;
        Vector2 m_target = Vector2.Zero;
        Random rand = new Random(); 

        public ToucanFlyRightBehavior(Toucan toucan) : base(toucan)
        {
            m_myToucan = toucan;
            // The random heights for the start and the target are chosen separately, so the path
            // usually slopes.
            m_myToucan.m_position = new Vector2(90, rand.Next(80, 640));
            m_myToucan.m_rotation = 30;
            m_target = new Vector2(1380, rand.Next(80, 640));
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
            if (m_myToucan.m_position.X > GameManager.screens.screenCenter.X)
            {
                m_myToucan.PassedMid();
            }
            // Once at the target the toucan stays there; nothing switches the behavior.
            if (!Movement.IsAtTarget(m_myToucan.m_position, m_target, 14))
            {
                m_myToucan.m_position = Movement.MoveTarget(m_myToucan.m_position, m_target, 14);
            }
        }
    }
}
