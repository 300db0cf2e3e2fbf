/*
 * Flies a toucan in from the left edge at a random height to (640, 340), then has it grab the
 * Instructions sign and fly off to X 1400 at a new random height. The state moves from FlyingIn to
 * FlyingOff once; after that, reaching the second target only sets FlyingOff again, so the toucan
 * stays where it stopped.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    public class ToucanGrabInstructionsBehavior : Behavior
    {
        Toucan m_myToucan;
        Vector2 m_target = Vector2.Zero;
        Random rand = new Random();

        public enum GrabStates { FlyingIn, FlyingOff}
        GrabStates m_grabState = GrabStates.FlyingIn;

        public ToucanGrabInstructionsBehavior(Toucan toucan)
            : base(toucan)
        {
            m_myToucan = toucan;
            // Clears any flip so the sprite faces its default way for this flight.
            m_myToucan.SetEffect(SpriteEffects.None);
            // Starts at X 0; the Y range 80 to 639 matches ToucanFlyRightBehavior.
            m_myToucan.m_position = new Vector2(0, rand.Next(80, 640));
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
                    // FlyingOff is checked right after this block, so the toucan starts toward the
                    // new target in the same frame.
                    m_grabState = GrabStates.FlyingOff;
                    m_target = new Vector2(1400, rand.Next(80, 640));
                    // The sign is picked by the integer value of
                    // InfoScreenMenuEntries.Instructions.
                    m_myToucan.GrabbedSign((int)InfoScreenMenuEntries.Instructions);
                    // Rotation goes from 30 on the way in to 0 when carrying the sign.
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
                    m_grabState = GrabStates.FlyingOff;
                }
            }
        }
    }
}
