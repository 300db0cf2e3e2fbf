/*
 * Moves the toucan through two states, each of which steps it 14 pixels per pass toward a target.
 * On arriving at the grab point, it calls GrabbedSign with the Credits entry and picks a random
 * exit height.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    /// <summary>
    /// Sends the toucan in from the left edge to a fixed grab point, then flies it off past the
    /// right edge holding the Credits sign.
    /// </summary>
    public class ToucanGrabCreditsBehavior : Behavior
    {
        private Toucan m_myToucan;
        private Vector2 m_target = Vector2.Zero;
        private Random rand = new Random();

        private GrabStates m_grabState = GrabStates.FlyingIn;

        public ToucanGrabCreditsBehavior(Toucan toucan) : base(toucan)
        {
            m_myToucan = toucan;
            m_myToucan.SetEffect(SpriteEffects.None);
            // The toucan starts at the left edge, at a random height from 80 to 639.
            m_myToucan.m_position = new Vector2(0, rand.Next(80, 640));
            m_myToucan.m_rotation = 30;
            m_target = new Vector2(640, 600);
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            if (m_grabState == GrabStates.FlyingIn)
            {
                // The step and the arrival tolerance are both 14, so a step landing within 14
                // pixels of the target counts as arrival.
                if (!(Movement.IsAtTarget(m_myToucan.m_position, m_target, 14f)))
                {
                    m_myToucan.m_position = Movement.MoveTarget(m_myToucan.m_position, m_target, 14f);
                }
                else
                {
                    m_grabState = GrabStates.FlyingOff;
                    m_target = new Vector2(1400, rand.Next(80, 640));
                    // The sign is grabbed only once, on the pass that detects arrival, because the
                    // state changes straight after.
                    m_myToucan.GrabbedSign((int)InfoScreenMenuEntries.Credits);
                    m_myToucan.m_rotation = 0;
                }
            }

            if (m_grabState == GrabStates.FlyingOff)
            {
                if (!(Movement.IsAtTarget(m_myToucan.m_position, m_target, 14f)))
                {
                    m_myToucan.m_position = Movement.MoveTarget(m_myToucan.m_position, m_target, 14f);
                }
                else
                {
                    // Reaching the exit point leaves the state as it is, so later passes find the
                    // toucan at its target and do nothing.
                    m_grabState = GrabStates.FlyingOff;
                }
            }
        }

        public enum GrabStates
        {
            FlyingIn,
            FlyingOff
        }
    }
}
