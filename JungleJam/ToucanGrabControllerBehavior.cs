/*
 * Drives the toucan's pickup of the controller sign in two legs. It enters flipped and tilted 30
 * from the right edge at a random height and moves in steps of 14 to (640, 440). There it reports
 * the grab, levels out and flies to a random point past the left edge at x -100. The grab report
 * is what makes InfoScreen attach the controller sign and swap screens.
 */
using Microsoft.Xna.Framework;
using XNALibrary;

namespace JungleJam
{
    public class ToucanGrabControllerBehavior : Behavior
    {
        public enum GrabStates
        {
            FlyingIn,
            FlyingOff,
        }

        Toucan m_myToucan;
        GrabStates m_grabState = GrabStates.FlyingIn;
        Vector2 m_target = Vector2.Zero;
        System.Random rand = new System.Random();

        public ToucanGrabControllerBehavior(Toucan toucan) : base(toucan) 
        {
            m_myToucan = toucan;
            m_myToucan.SetEffect(Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally);
            // Random.Next excludes its upper bound, so the start height is between 80 and 639.
            m_myToucan.m_position = new Vector2(1280, rand.Next(80, 640));
            m_myToucan.m_rotation = 30;
            m_target = new Vector2(640, 440);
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
                    m_target = new Vector2(-100, rand.Next(80, 640));
                    // The grab is reported once, on the frame of arrival. Because the FlyingOff
                    // block follows as a separate if, the flight off begins in the same call.
                    m_myToucan.GrabbedSign((int)InfoScreenMenuEntries.Controller);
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
