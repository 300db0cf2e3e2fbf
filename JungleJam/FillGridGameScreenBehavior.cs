/*
 * Fills the game screen's block grid one row every 0.25 seconds, then hands the screen to
 * CountdownGameScreenBehavior. Each Execute first lets the screen manage its blocks and then
 * advances either the normal fill or, when the screen's m_isCredits is set, the credits fill. Both
 * fills shift every existing block one row against Monkify.gravityDirection before the screen
 * inserts the new row at the opposite edge, and both share the timer and remaining-row count.
 */
using System;
using System.Linq;
using XNALibrary;
using Microsoft.Xna.Framework;

namespace JungleJam
{
    public class FillGridGameScreenBehavior : Behavior
    {
        private GameScreen m_gameScreen;
        /// <summary>
        /// Countdown to the next row; it starts full, so the first row appears 0.25 seconds after
        /// the behavior starts.
        /// </summary>
        private TimeSpan m_fillTimer = TimeSpan.FromSeconds(0.25);
        /// <summary>
        /// Decremented before it is checked, so fillTo = 3 gives two rows: 3→2 adds a row, 2→1 adds
        /// a row, 1→0 switches to the countdown one interval later.
        /// </summary>
        private int m_linesLeft;

        public FillGridGameScreenBehavior(GameScreen gameScreen, int fillTo)
        {
            m_gameScreen = gameScreen;
            m_linesLeft = fillTo;
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            // Runs every frame, also on frames that add no row.
            m_gameScreen.ManageBlocks(gameTime);
            if (!m_gameScreen.m_isCredits) Fill(gameTime);
            else FillCredits(gameTime);
        }
        
        private void Fill(GameTime gameTime)
        {
            // At most one row per call; on reset the overshoot of a long frame is dropped and the
            // timer goes back to exactly 0.25 seconds.
            m_fillTimer -= gameTime.ElapsedGameTime;
            if (m_fillTimer <= TimeSpan.Zero)
            {
                m_linesLeft--;
                if (m_linesLeft > 0)
                {
                    if (Monkify.gravityDirection)
                    {
                        // Existing blocks shift up one row before the new row goes in at row
                        // 11, so the new row never lands on an occupied cell.
                        for (int i = 0; i < m_gameScreen.m_blocks.Count(); i++)
                        {
                            if (m_gameScreen.m_blocks[i] != null) m_gameScreen.m_blocks[i].MoveUp();
                        }
                        m_fillTimer = TimeSpan.FromSeconds(0.25);
                        // The new row goes into rows 11 to 12 and columns 0 to 15; new block
                        // contents come from the screen's random row setup.
                        m_gameScreen.SetRowRandom(GameManager.content, 11, 12, 0, 15);
                        GameManager.audio.PlaySound("Start Wood");
                    }
                    else
                    {
                        // Walks backwards when shifting down; the new row then goes in at row
                        // 0.
                        for (int i = m_gameScreen.m_blocks.Count() - 1; i >= 0; i--)
                        {
                            if (m_gameScreen.m_blocks[i] != null) m_gameScreen.m_blocks[i].MoveDown();
                        }
                        m_fillTimer = TimeSpan.FromSeconds(0.25);
                        m_gameScreen.SetRowRandom(GameManager.content, 0, 1, 0, 15);
                        GameManager.audio.PlaySound("Start Wood");
                    }
                }
                else
                {
                    // Handing over replaces this behavior, so no more rows are added.
                    m_gameScreen.ChangeBehavior(new CountdownGameScreenBehavior(m_gameScreen));
                }
            }
        }

        /// <summary>
        /// Credits rows, taken in order; an empty entry inserts a row without text.
        /// </summary>
        string[] credits = { "", "Programmer", "Sam Pryce", "", "Game Designer", "Nora Pryce", "", "Music From", "Incompetech.com", "" };
        /// <summary>
        /// Paired by index with credits; each value is passed to SetRowCredits together with the
        /// line of the same index.
        /// </summary>
        int[] startPos = { 0, 4, 1, 0, 1, 3, 0, 0, 0, 0 };
        /// <summary>
        /// Index of the next credits line; it only ever grows and is never reset within this
        /// instance.
        /// </summary>
        int creditsLineNum;

        private void FillCredits(GameTime gameTime)
        {
            m_fillTimer -= gameTime.ElapsedGameTime;
            if (m_fillTimer <= TimeSpan.Zero)
            {
                m_linesLeft--;
                if (m_linesLeft > 0)
                {
                    if (Monkify.gravityDirection)
                    {
                        for (int i = 0; i < m_gameScreen.m_blocks.Count(); i++)
                        {
                            if (m_gameScreen.m_blocks[i] != null) m_gameScreen.m_blocks[i].MoveUp();
                        }
                        m_fillTimer = TimeSpan.FromSeconds(0.25);
                        // Same as the normal fill, except the new row also gets the current
                        // credits line and its paired startPos value.
                        m_gameScreen.SetRowCredits(GameManager.content, 11, 12, 0, 15, credits[creditsLineNum], startPos[creditsLineNum]);
                        creditsLineNum++;
                        GameManager.audio.PlaySound("Start Wood");
                    }
                    else
                    {
                        for (int i = m_gameScreen.m_blocks.Count() - 1; i >= 0; i--)
                        {
                            if (m_gameScreen.m_blocks[i] != null) m_gameScreen.m_blocks[i].MoveDown();
                        }
                        m_fillTimer = TimeSpan.FromSeconds(0.25);
                        m_gameScreen.SetRowCredits(GameManager.content, 0, 1, 0, 15, credits[creditsLineNum], startPos[creditsLineNum]);
                        creditsLineNum++;
                        GameManager.audio.PlaySound("Start Wood");
                    }
                }
                else
                {
                    m_gameScreen.ChangeBehavior(new CountdownGameScreenBehavior(m_gameScreen));
                }
            }
        }
    }
}
