/*
 * Animates a bonus banana in three timed phases. It spins toward (750, 403) at 15 a frame, then
 * grows by 0.004 a frame with its string shown until scale X reaches 1. It then shrinks by 0.03 a
 * frame while spinning fast toward the target given to the constructor. On arrival it hides the
 * texture and calls Finish, and the None state stops all further changes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    public class BonusBananaBehavior : Behavior
    {
        enum BananaState
        {
            Drop,
            ScaleUp,
            Flyoff,
            None
        }

        BonusBanana m_myBanana = null;
        BananaState m_currState = BananaState.Drop;
        Vector2 m_finTarget = Vector2.Zero;

        public BonusBananaBehavior(BonusBanana banana, Vector2 finalTarget)
            : base(banana)
        {
            m_myBanana = banana;
            m_finTarget = finalTarget;
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
            if (m_currState == BananaState.Drop)
            {
                m_myBanana.SetRotation(m_myBanana.GetRotation() + .09f);
                m_myBanana.m_position = Movement.MoveTarget(m_myBanana.m_position, new Vector2(750, 403), 15f);
                if (Movement.IsAtTarget(m_myBanana.m_position, new Vector2(750, 403), 15f))
                {
                    m_currState = BananaState.ScaleUp;
                }
            }
            if (m_currState == BananaState.ScaleUp)
            {
                m_myBanana.m_drawString = true;
                m_myBanana.SetScale(m_myBanana.GetScale() + new Vector2(.004f));
                // At 0.004 per frame, each 0.1 of growth takes 25 frames. The string is shown only
                // during this growth phase.
                if (m_myBanana.GetScale().X >= 1)
                {
                    m_currState = BananaState.Flyoff;
                }
            }
            if(m_currState == BananaState.Flyoff)
            {
                m_myBanana.m_drawString = false;
                m_myBanana.SetScale(m_myBanana.GetScale() - new Vector2(.03f));
                m_myBanana.m_position = Movement.MoveTarget(m_myBanana.m_position, m_finTarget, 15f);
                m_myBanana.SetRotation(m_myBanana.GetRotation() + .5f);
                if (Movement.IsAtTarget(m_myBanana.m_position, m_finTarget, 15f))
                {
                    m_currState = BananaState.None;
                    // None matches no branch, so later calls do nothing beyond the base Execute.
                    m_myBanana.m_drawTexture = false;
                    m_myBanana.Finish();
                }
            }
        }
    }
}
