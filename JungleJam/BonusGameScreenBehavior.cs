/*
 * Runs the bonus tally shown after a level is won, stepping through a fixed chain of states.
 * Execute fades the banana tree in, starts the accuracy banana, and then each banana's gone event
 * moves the state on, adds its points or bombs and starts the next banana. Once the bombs banana
 * is gone, the screen fades out and swaps to "WonLevel". Draw and the handlers share m_eff and the
 * game screen's counters. Enter must run before Execute so that the gone events advance the chain.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    public class BonusGameScreenBehavior : Behavior
    {
        /// <summary>
        /// The state only moves forward: fadeIn, accuracy, eff, bombs, fadeOut, with the last three
        /// steps driven by the banana events.
        /// </summary>
        private BonusStates m_currState = BonusStates.fadeIn;

        private GameScreen m_gameScreen;

        private Sprite m_bananaTree = Sprite.Copy(BananaTextures.bananaTree);
        /// <summary>
        /// The accuracy and eff bananas share one position; the eff banana is started only after
        /// the accuracy banana raises its gone event.
        /// </summary>
        private BonusBanana m_accuracyBanana = new BonusBanana(Sprite.Copy(BananaTextures.accuracyBanana), new Vector2(1084, 122));
        private BonusBanana m_effBanana = new BonusBanana(Sprite.Copy(BananaTextures.effBanana), new Vector2(1084, 122));
        private BonusBanana m_bombsBanana = new BonusBanana(Sprite.Copy(BananaTextures.bombBanana), new Vector2(1049, 273));

        /// <summary>
        /// Draw sets this each frame, so the eff handler adds whatever value was last drawn.
        /// </summary>
        private float m_eff = 0.0f;
        private float m_alpha = 0.0f;

        private int m_prevScore = 0;//Used to detect when the score rolls over a multiple of ten thousand
        private int m_currScore = 0;//Used to detect when the score rolls over a multiple of ten thousand


        public BonusGameScreenBehavior(GameScreen gameScreen)
        {
            m_gameScreen = gameScreen;
        }

        
        public override void Enter()
        {
            base.Enter();
            // Without these subscriptions a banana's disappearance would never advance the state,
            // and the screen would stay on its first banana.
            m_accuracyBanana.m_bananaGone += new BananaGone(m_accuracyBanana_m_bananaGone);
            m_effBanana.m_bananaGone += new BananaGone(m_effBanana_m_bananaGone);
            m_bombsBanana.m_bananaGone += new BananaGone(m_bombsBanana_m_bananaGone);
        }

        private void m_bombsBanana_m_bananaGone()
        {
            m_currState = BonusStates.fadeOut;
            // Bombs earned during the tally, including those from bonus points, are moved into the
            // saved total; zeroing the count keeps them from being added twice.
            GameManager.data.bombs += m_gameScreen.m_bombsEarned;
            m_gameScreen.m_bombsEarned = 0;
        }

        private void m_accuracyBanana_m_bananaGone()
        {
            m_currState = BonusStates.eff;
            m_effBanana.Start();
            // For example, 87.5% accuracy gives 875 points.
            GameManager.data.score += (int)(m_gameScreen.m_accuracy * 10);
        }

        private void m_effBanana_m_bananaGone()
        {
            m_currState = BonusStates.bombs;
            m_bombsBanana.Start();
            // The fractional part is dropped, but m_eff is always a multiple of 5 as computed in
            // Draw.
            GameManager.data.score += (int)m_eff;
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            // Runs on every pass in every state, so points that the banana handlers add can still
            // cross a ten-thousand mark and earn a bomb.
            EarnBombs();

            //Start by showing the screeny
            if (m_currState == BonusStates.fadeIn)
            {
                // A step of 0.05 per pass reaches full opacity after 20 passes.
                m_alpha += 0.05f;
                if (m_alpha >= 1.0f)
                {
                    m_alpha = 1.0f;
                    m_currState = BonusStates.accuracy;
                    m_accuracyBanana.Start();
                }
            }
            
            //Fade out and leave the screen
            if (m_currState == BonusStates.fadeOut)
            {
                m_alpha -= 0.05f;
                if (m_alpha <= 0.0f)
                {
                    m_alpha = 0.0f;
                    GameManager.screens.SwapScreen(m_gameScreen.myName,
                            "WonLevel");
                    
                    // Leaving fadeOut stops SwapScreen from being called again on later passes;
                    // nothing restarts the accuracy banana here.
                    m_currState = BonusStates.accuracy;
                }
            }

            //Update all pieces;
            m_accuracyBanana.Update(gameTime);
            m_effBanana.Update(gameTime);
            m_bombsBanana.Update(gameTime);
           


        }

        private void EarnBombs()
        {
            // The comparison uses the values from the two previous passes, because m_currScore is
            // refreshed only at the end, so a rollover is seen one pass late.
            if ((m_currScore - m_prevScore) < 10000)
            {
                //OK Good. We didn't miss a rollover, We shouldn't have missed a rollover here. 
                if (m_prevScore > m_currScore)
                {
                    // For example, scores 9800 then 10300 give prev 9800 and curr 300; the drop in
                    // the remainder counts as one bomb.
                    m_gameScreen.m_bombsEarned++;
                }
            }
            // prev must take the old curr before curr is refreshed, or the two would always be
            // equal and no drop could show.
            m_prevScore = m_currScore; //Prepare for next pass
            m_currScore = GameManager.data.score % 10000;//Score is divisible by tenthousand other wise
        }
        public void Draw(SpriteBatch sprBatch)
        {
            if (m_currState != BonusStates.fadeIn)
            {
                // An exact 66.6 is replaced by 67 in the stored accuracy, so both the display and
                // the handler's score use 67.
                if (m_gameScreen.m_accuracy == 66.6f) m_gameScreen.m_accuracy = 67f;
                string formatted = String.Format("{0:00.0}%", m_gameScreen.m_accuracy);
                m_accuracyBanana.Draw(sprBatch, formatted, Color.White * m_alpha);
                
                // For example, 30 blocks left gives (180 - 30) * 5 = 750; an exact 666 is shown
                // and scored as 670.
                m_eff = (180 - m_gameScreen.m_blocksLeft) * 5;
                if (m_eff == 666) m_eff = 670;
                string effToString = String.Format("{0:00}", m_eff);
                m_effBanana.Draw(sprBatch, effToString, Color.White * m_alpha);

                m_bombsBanana.Draw(sprBatch, m_gameScreen.m_bombsEarned.ToString(), Color.White * m_alpha);

            }

            // The tree is drawn in every state, including fadeIn, when the bananas are still
            // hidden.
            m_bananaTree.Draw(sprBatch, new Vector2(542, 358), Color.White * m_alpha);
            
        }

        private enum BonusStates
        {
        	fadeIn,
        	accuracy,
            eff,
            bombs,
        	fadeOut
        }
    }
}
