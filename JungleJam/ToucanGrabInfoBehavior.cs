/*
 * Flies a toucan in from the left edge to (640, 440) at 14 per frame. There it grabs sign 2 and
 * levels out, then flies toward x 1400 at a new random height and stays once it gets there. The
 * constructor places and tilts the toucan, so a new instance restarts the flight.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    public class ToucanGrabInfoBehavior : Behavior
    {
        Toucan m_myToucan = null;
        public enum GrabStates { FlyingIn, FlyingOff };
        GrabStates m_grabState = GrabStates.FlyingIn;
        Vector2 m_target = Vector2.Zero;
        Random rand = new Random();

        public ToucanGrabInfoBehavior(Toucan toucan) : base(toucan)
        {
            m_myToucan = toucan;
            m_myToucan.SetEffect(SpriteEffects.None);
            // Starts at x 0 at a random height from 80 to 639, with rotation 30 until the grab.
            m_myToucan.m_position = new Vector2(0, rand.Next(80, 640));
            m_myToucan.m_rotation = 30f;
            m_target = new Vector2(640, 440);

        }

        public override void Execute(GameTime gameTime)
        {
 	        base.Execute(gameTime);

            if (m_grabState == GrabStates.FlyingIn)
            {
                // Arrival is tested before moving, with 14 as both the step and the tolerance. So
                // the grab happens on the call after the move that reaches the target.
                if (Movement.IsAtTarget(m_myToucan.m_position, m_target,14f))
                {
                    m_grabState = GrabStates.FlyingOff;
                    m_target = new Vector2(1400, rand.Next(80, 640));
                    m_myToucan.GrabbedSign(2);
                    m_myToucan.m_rotation = 0;
                }
                else
                {
                    m_myToucan.m_position = Movement.MoveTarget(m_myToucan.m_position, m_target, 14f);
                }
            }
            if (m_grabState == GrabStates.FlyingOff)
            {
                // Once the toucan is there it stays put; no later state follows.
                if (Movement.IsAtTarget(m_myToucan.m_position, m_target,14f))
                {
                    m_grabState = GrabStates.FlyingOff;
                }
                else
                {
                    m_myToucan.m_position = Movement.MoveTarget(m_myToucan.m_position, m_target, 14f);
                }
            }

        }
    }
}
