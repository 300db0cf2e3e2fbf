/*
 * Clears the board row by row as a timed sequence, then hands the game screen to
 * LionGameScreenBehavior. Each frame the screen's blocks are managed first. While
 * Monkify.gravityInTransition is set, a one-second timer must run out and clear it before any row
 * explodes. After that one row explodes every quarter second, walking up or down according to
 * Monkify.gravityDirection, with m_linesDestroyed as the row counter.
 */
using System;

using XNALibrary;

using Microsoft.Xna.Framework;

namespace JungleJam
{
    public class ExplodeGameScreenBehavior: Behavior
    {
        GameScreen m_gameScreen = null;

        int m_linesDestroyed = 0;
        /// <summary>
        /// Starts at 0.25 s, so the first row goes a quarter second after gravity settles, not at
        /// once.
        /// </summary>
        TimeSpan m_explodeTimer = TimeSpan.FromSeconds(.25f);
        TimeSpan m_gravityTimer = TimeSpan.FromSeconds(1);

        public ExplodeGameScreenBehavior(GameScreen gameScreen)
        {
            m_gameScreen = gameScreen;
        }

        public override void Enter()
        {
            base.Enter();
            // Sets the song variable MusicSpeed to 50 when this sequence is entered.
            GameManager.audio.SetSongVariable("MusicSpeed", 50);
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            m_gameScreen.ManageBlocks(gameTime);

            if (Monkify.gravityInTransition)
            {
                m_gravityTimer -= gameTime.ElapsedGameTime;
                if (m_gravityTimer <= TimeSpan.Zero)
                {
                    // Reset to one second so the next gravity change waits the full span again.
                    m_gravityTimer = TimeSpan.FromSeconds(1);
                    Monkify.gravityInTransition = false;
                }
            }

            if (!Monkify.gravityInTransition)
            {
                m_explodeTimer -= gameTime.ElapsedGameTime;
                if (Monkify.gravityDirection == true)
                {
                    // With gravity one way rows 0 to 11 go upward, twelve rows at 0.25 s each,
                    // about 3 s; with gravity the other way the count goes down from 0 to -11,
                    // exploding rows 11 to 0, and the change comes once it drops below -11.
                    if (m_linesDestroyed <= 11)
                    {


                        if (m_explodeTimer <= TimeSpan.Zero)
                        {
                            m_gameScreen.SetRowExplode(false, GameManager.content, m_linesDestroyed, m_linesDestroyed + 1, 0, 15);
                            m_explodeTimer = TimeSpan.FromSeconds(.25f);
                            m_linesDestroyed += 1;

                        }

                    }
                    else
                    {
                        m_gameScreen.ChangeBehavior(new LionGameScreenBehavior(m_gameScreen));
                    }
                }
                else
                {
                    if (m_linesDestroyed >= -11)
                    {
                        if (m_explodeTimer <= TimeSpan.Zero)
                        {
                            // The count runs down from 0, so the span is 11 + m_linesDestroyed to
                            // 12 + m_linesDestroyed: at -3 it is 8 to 9.
                            m_gameScreen.SetRowExplode(false, GameManager.content, 11 + m_linesDestroyed, 12 + m_linesDestroyed, 0, 15);
                            m_explodeTimer = TimeSpan.FromSeconds(0.25f);
                            m_linesDestroyed -= 1;


                        }

                    }
                    else
                    {
                        m_gameScreen.ChangeBehavior(new LionGameScreenBehavior(m_gameScreen));
                    }
                }

            }

        }
    }
}
