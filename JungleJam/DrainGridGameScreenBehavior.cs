/*
 * Runs the end-of-level sequence for a game screen by holding its blocks in place and then
 * removing them row by row, before handing the screen to BonusGameScreenBehavior. Each Execute
 * call updates the level-complete sprite and the screen's blocks, then counts down a 2.5 second
 * delay. After the delay, a row is set to null every 0.25 seconds, taking row 11 or row 0
 * depending on Monkify.gravityDirection. Draw is separate, and the owner must call it to show the
 * level-complete sprite.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using XNALibrary;

namespace JungleJam
{
    public class DrainGridGameScreenBehavior : Behavior
    {
        private GameScreen m_gameScreen;
        /// <summary>
        /// Decremented before it is tested, so 11 row clears happen and the 12th tick empties the
        /// list.
        /// </summary>
        private int m_linesLeft = 12;
        private TimeSpan m_drainTimer = TimeSpan.FromSeconds(.25);

        private TimeSpan m_delay = TimeSpan.FromSeconds(2.5);
        private Sprite m_completeTexture = Sprite.Copy(MiscTextures.m_levelComplete);
        
        public DrainGridGameScreenBehavior(GameScreen gameScreen)
        {
            m_gameScreen = gameScreen;
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
            m_completeTexture.Update(gameTime);

            m_gameScreen.ManageBlocks(gameTime);
            m_delay -= gameTime.ElapsedGameTime;

            if (m_delay <= TimeSpan.Zero)
            {
                // Worked example: the first clear comes 2.75 seconds in and the switch to the
                // bonus behavior at 5.5 seconds.
                m_drainTimer -= gameTime.ElapsedGameTime;

                if (m_drainTimer <= TimeSpan.Zero)
                {
                    m_linesLeft--;
                    if (m_linesLeft > 0)
                    {
                        m_drainTimer = TimeSpan.FromSeconds(.25);

                        if (Monkify.gravityDirection)
                            m_gameScreen.SetRowNull(GameManager.content, 11, 12, 0, 15);
                        else
                            m_gameScreen.SetRowNull(GameManager.content, 0, 1, 0, 15);
                    }
                    else
                    {
                        m_gameScreen.m_blocks.Clear();
                        // Clearing the list first hands the bonus behavior an empty grid.
                        m_gameScreen.ChangeBehavior(new BonusGameScreenBehavior(m_gameScreen)); 
                    }
                }
            }
        }

        public void Draw(SpriteBatch sprBatch)
        {
            m_completeTexture.Draw(sprBatch, new Vector2(640, 250), Color.White);
        }
    }
}
