/*
 * Flies a toucan from the right edge, at a random height, to the screen centre. There it grabs a
 * sign and flies off past the left edge. The constructor places the flipped, tilted sprite at x =
 * 1280. Each Execute call moves the toucan 14 units toward the current target through Movement and
 * changes state on arrival.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using XNALibrary;

namespace JungleJam
{
    public class ToucanGrabOptionsBehavior : Behavior
    {
        public enum GrabStates
        {
            FlyingIn,
            FlyingOff
        }

        private Toucan m_myToucan;
        private Vector2 m_target = Vector2.Zero;
        private GrabStates m_grabState = GrabStates.FlyingIn;
        private Random rand = new Random();


        public ToucanGrabOptionsBehavior(Toucan toucan) :
            base(toucan)
        {
            m_myToucan = toucan;
            m_myToucan.SetEffect(SpriteEffects.FlipHorizontally);
            // Next(80, 640) gives a start height of 80 to 639.
            m_myToucan.m_position = new Vector2(1280, rand.Next(80, 640));
            m_myToucan.m_rotation = 30;
            m_target = new Vector2(640, 340);
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            if (m_grabState == GrabStates.FlyingIn)
            {
                if (!Movement.IsAtTarget(m_myToucan.m_position, m_target, 14))
                {
                    m_myToucan.m_position = Movement.MoveTarget(m_myToucan.m_position, m_target, 14);
                }
                else
                {
                    m_grabState = GrabStates.FlyingOff;
                    // The exit target lies 100 px past the left edge, at another random height.
                    m_target = new Vector2(-100, rand.Next(80, 640));
                    m_myToucan.GrabbedSign(1);
                    m_myToucan.m_rotation = 0;
                }
            }

            if (m_grabState == GrabStates.FlyingOff)
            {
                if (!Movement.IsAtTarget(m_myToucan.m_position, m_target, 14))
                {
                    m_myToucan.m_position = Movement.MoveTarget(m_myToucan.m_position, m_target, 14);
                }
                else
                {
                    // Reaching the exit target keeps the state FlyingOff, so later calls keep
                    // checking the same target.
                    m_grabState = GrabStates.FlyingOff;
                }
            }
        }
    }
}
