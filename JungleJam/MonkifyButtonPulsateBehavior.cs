/*
 * Animates a single press of a button sprite, one step per Execute call. After a 0.9 s delay it
 * plays "Click", shrinks the scale by 0.02 down to 0.8, grows by 0.02 up to 1.1, then shrinks by
 * 0.05 back to 1 and stays in None. Each stage is a separate if, so a state change can move into
 * the next stage within the same call.
 */
using System;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace JungleJam
{
    public class MonkifyButtonPulsateBehavior : Behavior
    {
        private Sprite m_button;

        public MonkifyButtonPulsateBehavior(Sprite button)
        {
            m_button = button;
        }

        private enum PressState { delay, depress, springUp, springBack, Pulsate, None }
        private PressState m_currState = PressState.delay;

        private TimeSpan m_delayTimer = TimeSpan.FromSeconds(.9);

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            if (m_currState == PressState.delay)
            {
                m_delayTimer -= gameTime.ElapsedGameTime;

                if (m_delayTimer <= TimeSpan.Zero)
                {
                    m_currState = PressState.depress;
                    // The timer is refilled, but nothing returns to delay, so the animation runs
                    // only once.
                    m_delayTimer = TimeSpan.FromSeconds(.9);

                    GameManager.audio.PlaySound("Click");
                }
            }

            if (m_currState == PressState.depress)
            {
                m_button.Scale -= new Vector2(.02f);
                // Only X is checked, and both components are then set to the limit, which removes
                // any overshoot. From 1.0 it takes about 10 calls to reach 0.8.
                if (m_button.Scale.X <= .8f)
                {
                    m_button.Scale = new Vector2(.8f);
                    m_currState = PressState.springUp;
                }
            }

            if (m_currState == PressState.springUp)
            {
                m_button.Scale += new Vector2(.02f);
                if (m_button.Scale.X >= 1.1f)
                {
                    m_button.Scale = new Vector2(1.1f);
                    m_currState = PressState.springBack;
                }
            }

            if (m_currState == PressState.springBack)
            {
                m_button.Scale -= new Vector2(.05f);
                if (m_button.Scale.X <= 1)
                {
                    m_button.Scale = new Vector2(1);
                    m_currState = PressState.None;
                }
            }
        }
    }
}
