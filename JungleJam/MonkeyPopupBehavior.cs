/*
 * Moves a monkey up from below the bottom edge, holds it, and lowers it again. The constructor
 * puts the monkey at a random X from 128 to 1151 and y -1000, where it stays until the first
 * Execute. Each stage adds the elapsed time to m_currTime and lerps a distance between 0 and
 * m_upDistance (200). The monkey's y is then 720 - distance + 200, which runs from 920 up to 720
 * and back. Both moves are timed by m_upTime (2 seconds), with a 2 second pause between them, and
 * the state then ends at None.
 */
using Microsoft.Xna.Framework;
using XNALibrary;

namespace JungleJam
{
    public class MonkeyPopupBehavior : Behavior
    {
        #region Constructor/Enum/Consts/Variables

        enum PopupState
        {
            GoUp,
            Pause,
            GoDown,
            None
        }
        const float M_MONKEYOFFSET = 200.0f;



        Monkey m_myMonkey = null;
        PopupState m_currState = PopupState.GoUp;
        System.TimeSpan m_upTime = System.TimeSpan.FromSeconds(2);
        System.TimeSpan m_pauseTime = System.TimeSpan.FromSeconds(2);
        System.TimeSpan m_downTime = System.TimeSpan.FromSeconds(2);
        System.TimeSpan m_currTime = System.TimeSpan.Zero;
        System.Random rand = new System.Random();

        float m_upDistance = 200.0f;




        public MonkeyPopupBehavior(Monkey monkey)
            : base(monkey)
        {
            m_myMonkey = monkey;
            m_myMonkey.m_position = new Vector2(rand.Next(1024) + 128, -1000);
        }
        #endregion
        #region Behavior Overrides




        public override void Execute(GameTime gameTime)
        {
            if (m_currState == PopupState.GoUp)
            {
                m_currTime += gameTime.ElapsedGameTime;

                // After 1 second the ratio is 0.5, so distY is 100 and y is 820.
                float distY = MathHelper.Lerp(0, m_upDistance, (float)(m_currTime.TotalSeconds / m_upTime.TotalSeconds));
                m_myMonkey.m_position = new Vector2(m_myMonkey.m_position.X, (720 - distY) + M_MONKEYOFFSET);

                // Lerp is not clamped, so elapsed time past 2 seconds gives more than 200; the
                // distance is snapped back to exactly 200 here.
                if (distY >= m_upDistance)
                {
                    distY = m_upDistance;
                    m_myMonkey.m_position = new Vector2(m_myMonkey.m_position.X, (720 - distY) + M_MONKEYOFFSET);
                    m_currState = PopupState.Pause;
                    // The timer is cleared so the pause and the downward move each count from
                    // zero.
                    m_currTime = System.TimeSpan.Zero;
                }
            }

            if (m_currState == PopupState.Pause)
            {
                m_currTime += gameTime.ElapsedGameTime;
                if (m_currTime >= m_pauseTime)
                {
                    m_currTime = System.TimeSpan.Zero;
                    m_currState = PopupState.GoDown;
                }
            }

            if (m_currState == PopupState.GoDown)
            {
                m_currTime += gameTime.ElapsedGameTime;

                // The move down reuses m_upTime, so going down takes as long as going up.
                float distY = MathHelper.Lerp(m_upDistance, 0, (float)(m_currTime.TotalSeconds / m_upTime.TotalSeconds));
                m_myMonkey.m_position = new Vector2(m_myMonkey.m_position.X, (720 - distY) + M_MONKEYOFFSET);

                // Back at the start, below the bottom edge, the popup is over.
                if (distY <= 0)
                {
                    distY = 0;
                    m_myMonkey.m_position = new Vector2(m_myMonkey.m_position.X, (720 - distY) + M_MONKEYOFFSET);
                    m_currState = PopupState.None;
                }
            }

            #endregion
            // The base behavior runs after the monkey has been moved this frame.
            base.Execute(gameTime);
        }
    }
}
