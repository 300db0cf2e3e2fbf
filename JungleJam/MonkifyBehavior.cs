/*
 * Moves a monkey up from below the screen to a target chosen by the monkify type, holds it for one
 * second, then plays a sound, turns on the matching Monkify flag and moves it down off screen.
 * Enter picks the target and places the monkey at Y 720 under it; Execute then steps through GoUp,
 * Pause and GoDown, ending in None, where the monkey stays put. Each instance triggers its monkify
 * only once.
 */
using System;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace JungleJam
{
    public class MonkifyBehavior : Behavior
    {
        Monkey m_monkey;
        Vector2 m_target;
        Steering m_steering = new Steering();
        PopupState m_currState = PopupState.GoUp;
        MonkifyType m_currMonkify = MonkifyType.Gravity;
        /// <summary>
        /// The order of these values matches the target rows in PickTarget, from Y 370 to 620 in
        /// steps of 50.
        /// </summary>
        public enum MonkifyType {  Gravity, MixUp, Stone, Speed, BlackOut, Inverse}

        TimeSpan m_pauseTime = TimeSpan.FromSeconds(1);
        TimeSpan m_currTime = TimeSpan.Zero;

        /// <summary>
        /// Added to every target; for Gravity, (1050.5, 370.5) becomes (1000.5, 470.5).
        /// </summary>
        Vector2 M_HANDOFFSET = new Vector2(-50, 100);

        Random rand = new Random();

        /// <summary>
        /// None is the end state; no branch in Execute handles it.
        /// </summary>
        enum PopupState { GoUp, Pause, GoDown, None }

        public MonkifyBehavior(Monkey monkey, MonkifyType monkify) : base(monkey)
        {
            m_monkey = monkey;
            m_currMonkify = monkify;
        }

        public override void Enter()
        {
            base.Enter();
            PickTarget();
            
            // Starts at Y 720 with the same X as the target, so GoUp moves it straight up.
            m_monkey.m_jumping.Play(0);
            m_monkey.m_position = new Vector2(m_target.X, 720);
        }

        /// <summary>
        /// Each type sets only the Y row; X is always 1050.5 before the offset.
        /// </summary>
        private void PickTarget()
        {
            if (m_currMonkify == MonkifyType.Gravity)
            {
                m_target = new Vector2(1050 + .5f, 370 + .5f);
                m_target += M_HANDOFFSET;
            }
            if (m_currMonkify == MonkifyType.MixUp)
            {
                m_target = new Vector2(1050 + .5f, 420 + .5f);
                m_target += M_HANDOFFSET;
            }
            if (m_currMonkify == MonkifyType.Stone)
            {
                m_target = new Vector2(1050 + .5f, 470 + .5f);
                m_target += M_HANDOFFSET;
            }
            if (m_currMonkify == MonkifyType.Speed)
            {
                m_target = new Vector2(1050 + .5f, 520 + .5f);
                m_target += M_HANDOFFSET;
            }
            if (m_currMonkify == MonkifyType.BlackOut)
            {
                m_target = new Vector2(1050 + .5f, 570 + .5f);
                m_target += M_HANDOFFSET;
            }
            if (m_currMonkify == MonkifyType.Inverse)
            {
                m_target = new Vector2(1050 + .5f, 620 + .5f);
                m_target += M_HANDOFFSET;
            }
        }

        private void ExecuteMonkify()
        {
            if (m_currMonkify == MonkifyType.Gravity)
            {
                Monkify.gravityActivated = true;
            }
            if (m_currMonkify == MonkifyType.MixUp)
            {
                Monkify.mixActivated = true;
            }
            if (m_currMonkify == MonkifyType.Stone)
            {
                Monkify.stoneActivated = true;
            }
            if (m_currMonkify == MonkifyType.Speed)
            {
                Monkify.speedActivated = true;
            }
            if (m_currMonkify == MonkifyType.BlackOut)
            {
                Monkify.blackOutActivated = true;
            }
            if (m_currMonkify == MonkifyType.Inverse)
            {
                Monkify.inverseActivated = true;
            }
        }

        /// <summary>
        /// The states are checked one after another in the same call, so a state entered here
        /// starts doing its work in this same frame.
        /// </summary>
        public override void Execute(GameTime gameTime)
        {
            if (m_currState == PopupState.GoUp)
            {
                m_monkey.m_position = Movement.MoveTarget(m_monkey.m_position, m_target, 20);
                if (Movement.IsAtTarget(m_monkey.m_position, m_target, 20))
                {
                    // The pause counter starts from zero; it is reset when the pause ends.
                    m_currState = PopupState.Pause;
                    m_monkey.m_jumping.Play(1);
                }
            }

            if (m_currState == PopupState.Pause)
            {
                // With the 1 second pause, the monkify fires on the first frame whose elapsed time
                // brings the total to 1 second or more.
                m_currTime += gameTime.ElapsedGameTime;
                if (m_currTime >= m_pauseTime)
                {
                    m_currTime = TimeSpan.Zero;
                    m_currState = PopupState.GoDown;
                    GameManager.audio.PlaySound("Net Swishes");
                    // Keeps X and sends the monkey down to Y 1050.
                    m_target = new Vector2(m_target.X, 1050);
                    ExecuteMonkify();
                }
            }

            if (m_currState == PopupState.GoDown)
            {
                m_monkey.m_position = Movement.MoveTarget(m_monkey.m_position, m_target, 20);
                if (Movement.IsAtTarget(m_monkey.m_position, m_target, 20))
                {
                    // Only the state changes here; the monkey stays at Y 1050 from then on.
                    m_currState = PopupState.None;
                }
            }

            // Called after this behavior's own work, unlike the other behaviors, which call the
            // base first.
            base.Execute(gameTime);
        }
    }
}
