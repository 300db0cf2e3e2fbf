/*
 * Runs the lose sequence on a game screen as a state machine. After a 2-second delay, a lion and
 * its backdrop fade in, the lion animation plays with a roar, and then both fade out. At the end
 * the blocks are cleared, LoseLevel is swapped in and the behaviour becomes a grid fill from the
 * start lines. The screen keeps managing its blocks every frame throughout.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    public class LionGameScreenBehavior : Behavior
    {
        private enum LionState
        {
            Delay,
            fadeIn,
            play,
            fadeOut,
        }

        private GameScreen m_gameScreen;
        private LionState m_currState = LionState.Delay;
        private Sprite m_lion = Sprite.Copy(MiscTextures.m_lion);
        private Sprite m_lionBack = Sprite.Copy(MiscTextures.m_lionBackground);
        private float m_alpha = 0;
        private System.TimeSpan m_delay = System.TimeSpan.FromSeconds(2);

        public LionGameScreenBehavior(GameScreen gameScreen)
        {
            m_gameScreen = gameScreen;
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
            m_gameScreen.ManageBlocks(gameTime);

            // The state checks are separate ifs rather than else-ifs, so a state entered in one
            // block also runs its next block in the same call. When the delay ends, the first 0.03
            // of fade-in is applied on that same frame.
            if (m_currState == LionState.Delay)
            {
                m_delay -= gameTime.ElapsedGameTime;
                if (m_delay <= System.TimeSpan.Zero)
                {
                    m_currState = LionState.fadeIn;
                }
            }

            if (m_currState == LionState.fadeIn)
            {
                // Fade steps are counted per call, not per unit of elapsed time. Starting from 0
                // it takes 34 calls to pass 1 (0.03 x 34 = 1.02), after which alpha is clamped to
                // 1.
                m_alpha += .03f;
                if (m_alpha >= 1)
                {
                    m_alpha = 1;
                    m_currState = LionState.play;
                    m_lion.Play(1, true);
                    GameManager.audio.PlaySound("Lion");
                }
            }

            if (m_currState == LionState.play)
            {
                m_lion.Update(gameTime);
                if (m_lion.LoopNumber <= 0)
                {
                    m_currState = LionState.fadeOut;
                }
            }

            if (m_currState == LionState.fadeOut)
            {
                m_alpha -= .03f;
                if (m_alpha <= 0)
                {
                    m_alpha = 0;
                    m_gameScreen.m_blocks.Clear();
                    GameManager.screens.SwapScreen(m_gameScreen.myName, "LoseLevel");
                    m_gameScreen.ChangeBehavior(new FillGridGameScreenBehavior(m_gameScreen, m_gameScreen.m_startLines));
                }
            }
        }

        public void Draw(SpriteBatch sprBatch)
        {
            // Only the RGB channels follow m_alpha while the alpha channel stays 1, so the images
            // fade to and from black rather than becoming transparent.
            m_lionBack.Draw(sprBatch, new Vector2(617, 360), new Color(m_alpha, m_alpha, m_alpha, 1));
            m_lion.Draw(sprBatch, new Vector2(660, 430), new Color(m_alpha, m_alpha, m_alpha, 1));
        }
    }
}
