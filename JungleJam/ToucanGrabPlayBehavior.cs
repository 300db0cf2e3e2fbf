/*
 * Flies a toucan in from the left edge, at a random height from 80 to 639, toward (640, 240). It
 * moves 14 units per call and is tilted by 30. On arrival it calls GrabbedSign(0), levels the
 * rotation and picks a new target at x 1400 with a random height, then flies there. Reaching the
 * second target leaves the state at FlyingOff, so the toucan then stays where it is.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    public class ToucanGrabPlayBehavior : Behavior
    {
        public enum GrabStates
        {
            FlyingIn,
            FlyingOff
        }


        Toucan m_myToucan = null;

        Vector2 m_target = Vector2.Zero;

        System.Random rand = new System.Random();

        GrabStates m_grabState = GrabStates.FlyingIn;

        public ToucanGrabPlayBehavior(Toucan toucan)
            : base(toucan)
        {
            m_myToucan = toucan;

            m_myToucan.SetEffect(SpriteEffects.None);

            m_myToucan.m_position = new Vector2(0, rand.Next(80, 640));

            m_myToucan.m_rotation = 30;

            m_target = new Vector2(640, 240);
        }

        #region Behavior Overrides

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);


            // The states are tested in sequence, so the call that reaches the first target also
            // takes the first step toward the second.
            if (m_grabState == GrabStates.FlyingIn)
            {
                if (!Movement.IsAtTarget(m_myToucan.m_position, m_target, 14))
                {
                    m_myToucan.m_position = Movement.MoveTarget(m_myToucan.m_position, m_target, 14);
                }
                else
                {
                    m_grabState = GrabStates.FlyingOff;

                    // The exit target is far to the right at x 1400, at a new random height from
                    // 80 to 639.
                    m_target = new Vector2(1400, rand.Next(80, 640));

                    m_myToucan.GrabbedSign(0);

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

    #endregion
}
