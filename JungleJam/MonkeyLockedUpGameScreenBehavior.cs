/*
 * Plays the locked-up-monkey intro as a timed state machine: a two-second delay, a fade-in, one
 * animation loop, then a fade-out. Execute keeps the grid's blocks managed throughout. At the end
 * it hands the screen to FillGridGameScreenBehavior, and Draw renders the cage and monkey at the
 * current fade level.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    /// <summary>
    /// On entering a locked-up-monkey level (not on a retry after a loss), shows the caged monkey for
    /// one animation loop, restores the score and refills the grid.
    /// </summary>
    public class MonkeyLockedUpGameScreenBehavior : Behavior
    {
        private MonkeyState m_currState = MonkeyState.Delay;

        private GameScreen m_gameScreen;

        private Sprite m_monkey = Sprite.Copy(MiscTextures.m_monkeyInCage);
        private Sprite m_monkeyBack = Sprite.Copy(MiscTextures.m_cageBackground);

        private float m_alpha = 0;

        private TimeSpan m_delay = TimeSpan.FromSeconds(2);

        public MonkeyLockedUpGameScreenBehavior(GameScreen gameScreen)
        {
            m_gameScreen = gameScreen;
            m_monkey.Scale = new Vector2(.75f);
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            // Blocks are managed in every state, so the grid keeps updating while the monkey is
            // shown.
            m_gameScreen.ManageBlocks(gameTime);

            //Delay to make the cage drop make more sense
            if (m_currState == MonkeyState.Delay)
            {
                m_delay -= gameTime.ElapsedGameTime;
                if (m_delay <= TimeSpan.Zero)
                {
                    m_currState = MonkeyState.fadeIn;
                }
            }

            //Monkey fades in
            if (m_currState == MonkeyState.fadeIn)
            {
                // A step of 0.03 per pass needs 34 passes to reach 1, after which the value is
                // clamped.
                m_alpha += 0.03f;
                if (m_alpha >= 1f)
                {
                    m_alpha = 1.0f;
                    m_currState = MonkeyState.play;
                    m_monkey.Play(1, true);
                    GameManager.audio.PlaySound("Magic Wand");
                }
            }

            //Monkey plays one loop
            if (m_currState == MonkeyState.play)
            {
                // The sprite is updated only in the play state, so the animation stays frozen
                // while the monkey fades in and out.
                m_monkey.Update(gameTime);

                if (m_monkey.LoopNumber <= 0)
                {
                    m_currState = MonkeyState.fadeOut;
                }
            }

            //Monkey fades out
            if (m_currState == MonkeyState.fadeOut)
            {
                m_alpha -= .03f;
                if (m_alpha <= 0.0f)
                {
                    // Replacing the screen's behavior is the only exit; this object gets no more
                    // passes after it.
                    m_alpha = 0.0f;

                    //Restore score
                    GameManager.data.score = m_gameScreen.m_initialScore; 
                    
                    //Back to block drop
                    m_gameScreen.ChangeBehavior(new FillGridGameScreenBehavior(m_gameScreen, m_gameScreen.m_startLines));
                }
            }
            
        }

        public void Draw(SpriteBatch sprBatch)
        {
            // The fade value scales only the colour channels and keeps alpha at 1, so the sprites
            // darken to black instead of turning see-through.
            m_monkeyBack.Draw(sprBatch, new Vector2(617, 360), new Color(m_alpha, m_alpha, m_alpha, 1.0f));
            m_monkey.Draw(sprBatch, new Vector2(617, 360), new Color(m_alpha, m_alpha, m_alpha, 1.0f));
        }

        private enum MonkeyState
        {
            Delay,
            fadeIn,
            play,
            fadeOut
        }
    }
}
