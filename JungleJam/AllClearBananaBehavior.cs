/*
 * Plays a banana's all-clear animation as a small state machine that each Execute call advances.
 * In the first stage the banana grows by 0.004 per call with its text shown, until its X scale
 * reaches 1. It then hides the text, shrinks by 0.03, spins by 0.5 and moves up to 15 units per
 * call toward the final target. On arrival it adds 1000 to the score, hides the texture and waits
 * three seconds of game time before calling Finish. The stages are tested one after another in the
 * same call, so a stage change also runs the next stage's code that frame.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using XNALibrary;

namespace JungleJam
{
    public class AllClearBananaBehavior : Behavior
    {
        public AllClearBananaBehavior(AllClearBanana banana, Vector2 finalTarget)
            : base(banana)
        {
            m_myBanana = banana;
            m_finTarget = finalTarget;
        }
        AllClearBanana m_myBanana = null;
        BananaState m_currState = BananaState.ScaleUp;

        Vector2 m_finTarget = Vector2.Zero;

        System.TimeSpan m_delay = System.TimeSpan.FromSeconds(3);

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            if (m_currState == BananaState.ScaleUp)
            {
                m_myBanana.m_drawString = true;
                m_myBanana.SetRotation(0.0f);
                m_myBanana.SetScale(m_myBanana.GetScale() + new Vector2(0.004f));

                // Growth takes a fixed number of calls: from a starting scale of 0.6, reaching 1.0
                // takes 100 calls of 0.004 each.
                if (m_myBanana.GetScale().X >= 1.0f)
                {
                    m_currState = BananaState.Flyoff;
                }
            }
            if (m_currState == BananaState.Flyoff)
            {
                m_myBanana.m_drawString = false;
                m_myBanana.SetScale(m_myBanana.GetScale() - new Vector2(0.03f));
                m_myBanana.m_position = Movement.MoveTarget(m_myBanana.m_position, m_finTarget, 15);
                m_myBanana.SetRotation(m_myBanana.GetRotation() + 0.5f);

                if (Movement.IsAtTarget(m_myBanana.m_position, m_finTarget, 15))
                {
                    m_currState = BananaState.Delay;
                    GameManager.data.score += 1000;
                    m_myBanana.m_drawTexture = false;
                }
            }
            if (m_currState == BananaState.Delay)
            {
                m_myBanana.m_drawTexture = false;
                m_myBanana.m_drawString = false;
                // The delay counts down by elapsed game time rather than by calls, so the three
                // seconds do not depend on the frame rate.
                m_delay -= gameTime.ElapsedGameTime;

                if (m_delay <= System.TimeSpan.Zero)
                {
                    m_currState = BananaState.None;
                    m_myBanana.Finish();
                }
            }

        }

        enum BananaState
        {
            ScaleUp,
            Flyoff,
            Delay,
            None
        }
    }
}
