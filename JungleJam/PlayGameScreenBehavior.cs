/*
 * Runs the main play loop of a game screen each frame. It updates the all-clear banana, the
 * gravity grace timer and bomb awards, then drives the screen's input, blocks and grid squeeze and
 * counts down the row timer and the Monkify power-up timers. Rows are fed from one edge on a
 * timer, and each uses up a line. The level is won when no lines remain and lost when a settled
 * block sits on the opposite edge. A loss is checked before a win. Monkify's static fields are the
 * state shared with the rest of the game.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    public class PlayGameScreenBehavior : Behavior
    {
        GameScreen m_gameScreen;
        /// <summary>
        /// Seconds between new rows. The interval is halved while the speed power-up is active.
        /// </summary>
        TimeSpan m_newRowInterval = TimeSpan.FromSeconds(7);
        /// <summary>
        /// Set in Enter to lines times the row interval, for example 15 lines × 7 s = 105 s, and
        /// after that only counted down.
        /// </summary>
        public TimeSpan m_levelTimeLeft = TimeSpan.Zero;
        public int m_linesLeft = 15;
        TimeSpan m_newRowTimeLeft;
        /// <summary>
        /// Grace period after a gravity flip, during which Execute skips the loss check.
        /// </summary>
        TimeSpan m_gravityTimer = TimeSpan.FromSeconds(1);
        int numLeft = 0;

        /// <summary>
        /// Both fields hold the score modulo 10000. m_prevScore is one frame behind m_currScore,
        /// which is what lets EarnBombs see a wrap past a multiple of 10000.
        /// </summary>
        int m_prevScore = 0;
        int m_currScore = 0;

        AllClearBanana m_allClear = new AllClearBanana(Sprite.Copy(BananaTextures.allClear), new Vector2(1084, 122));
        bool m_bananaStarted = false;

        /// <summary>
        /// Indexes both credits and startPos, so the two arrays must stay the same length. Each
        /// credits row uses one entry from each.
        /// </summary>
        public int creditsLineNum = 0;
        public string[] credits = new string[]{"",
            "Audio Manager",
            "Jamie Stone",
            "",
            "Game Testers",
            "Alex Porter",
            "Jamie Stone"};
        public int[] startPos = new int[]{0,
            0,
            4,
            1,
            0,
            1,
            3};

        public PlayGameScreenBehavior(GameScreen gameScreen)
        {
            m_gameScreen = gameScreen;
            m_newRowTimeLeft = m_newRowInterval;

            // When the all-clear banana finishes, the flag is cleared so that a later empty board
            // can trigger it again.
            m_allClear.m_bananaGone += new BananaGone(m_allClear_m_bananaGone);
        }

        void m_allClear_m_bananaGone()
        {
            m_bananaStarted = false;
            m_allClear.Reset();
        }

        public override void Enter()
        {
            base.Enter();
            // Takes the screen's line count, replacing the field's starting value of 15.
            m_linesLeft = m_gameScreen.m_linesLeft;
            m_levelTimeLeft = TimeSpan.FromSeconds(m_linesLeft * (int)m_newRowInterval.TotalSeconds);
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            // Three exact score values are raised to nearby ones before EarnBombs reads the score.
            // For example, 775 becomes 777.
            if (GameManager.data.score == 66600)
                GameManager.data.score = 67000;
            if (GameManager.data.score == 666000)
                GameManager.data.score = 670000;
            if (GameManager.data.score == 775)
                GameManager.data.score = 777;
            AllClear(gameTime);
            ManageGravityTimer(gameTime);
            EarnBombs();

            ManageGameScreen(gameTime);

            // No loss is checked during the one-second grace after a gravity flip. A loss returns
            // before the win test, so a loss and a win can't both be handled in one frame.
            if (!Monkify.gravityInTransition)
            {
                if (IsLevelLost())
                {
                    HandleLoss();
                    return;
                }
            }
            if (IsLevelWon(gameTime))
            {
                HandleWin();
            }
        }

        /// <summary>
        /// Counts down only while a flip is flagged. It then clears the flag and rearms itself at
        /// one second for the next flip.
        /// </summary>
        private void ManageGravityTimer(GameTime gameTime)
        {
            if (Monkify.gravityInTransition)
            {
                m_gravityTimer -= gameTime.ElapsedGameTime;
                if (m_gravityTimer <= TimeSpan.Zero)
                {
                    m_gravityTimer = TimeSpan.FromSeconds(1);
                    Monkify.gravityInTransition = false;
                }
            }
        }

        /// <summary>
        /// Awards a bomb when the score's remainder modulo 10000 drops, as it does when the score
        /// passes a multiple of 10000. For non-negative scores the first test always holds, because
        /// both values lie in 0 to 9999. The values lag a frame: score 9950 then 10050 stores 9950
        /// and then 50, and the following call sees 9950 &gt; 50 and adds a bomb. A jump past
        /// several multiples in one frame earns only one bomb.
        /// </summary>
        private void EarnBombs()
        {
            if (m_currScore - m_prevScore < 10000)
            {
                if (m_prevScore > m_currScore)
                {
                    m_gameScreen.m_bombsEarned++;
                }
            }
            m_prevScore = m_currScore;
            m_currScore = GameManager.data.score % 10000;
        }

        private void AllClear(GameTime gameTime)
        {
            m_allClear.Update(gameTime);
            // Starts only once per empty board, because m_bananaStarted blocks repeats until the
            // gone event clears it. If the board is still empty at that point, the banana starts
            // again on the next frame.
            if (m_gameScreen.NumBlocks() == 0 && !m_bananaStarted)
            {
                m_allClear.Start();
                GameManager.audio.PlaySound("Magic Wand");
                m_bananaStarted = true;
            }
        }

        /// <summary>
        /// Each frame runs input, block updates and the grid squeeze, then the row timer and the
        /// power-up timers. The loss test in Execute sees the result of all of these.
        /// </summary>
        private void ManageGameScreen(GameTime gameTime)
        {
            m_gameScreen.HandleInput();
            m_gameScreen.ManageBlocks(gameTime);
            m_gameScreen.SqueezeGrid();
            ManageTimer(gameTime);
            ManageMonkify(gameTime);
        }

        /// <summary>
        /// Counts down each active power-up by the frame's elapsed time. Gravity and mix repeat: an
        /// expiry with repeats left restarts the interval and uses one repeat. So a count of 2
        /// gives three expiries, and the last one turns the power-up off and restores the count.
        /// The other four run once; when they expire they turn off and refill their time for the
        /// next activation. Every ending rings the same bell.
        /// </summary>
        private void ManageMonkify(GameTime gameTime)
        {
            if (Monkify.gravityActivated)
            {
                Monkify.gravityTimeLeft -= gameTime.ElapsedGameTime;
                if (Monkify.gravityTimeLeft <= TimeSpan.Zero)
                {
                    //gravity is over
                    if (Monkify.gravityRepeatLeft <= 0)
                    {
                        Monkify.gravityActivated = false;
                        Monkify.gravityRepeatLeft = Monkify.gravityTotalRepeat;
                        GameManager.audio.PlaySound("Correct Answer Bell");
                    }
                    //gravity restarts
                    else
                    {
                        Monkify.gravityTimeLeft = Monkify.gravityInterval;
                        Monkify.gravityRepeatLeft--;
                        // Each restart flips the gravity direction and flags a transition.
                        // ManageGravityTimer then keeps loss checks paused for one second.
                        if (Monkify.gravityDirection)
                            Monkify.gravityDirection = false;
                        else
                            Monkify.gravityDirection = true;
                        Monkify.gravityInTransition = true;
                    }
                }
            }

            if (Monkify.mixActivated)
            {
                Monkify.mixTimeLeft -= gameTime.ElapsedGameTime;
                if (Monkify.mixTimeLeft <= TimeSpan.Zero)
                {
                    // On the last expiry the power-up is turned off and its repeats restored;
                    // otherwise the board is shuffled again.
                    if (Monkify.mixRepeatLeft <= 0)
                    {
                        Monkify.mixActivated = false;
                        Monkify.mixRepeatLeft = Monkify.mixTotalRepeat;
                        Monkify.mixTimeLeft = TimeSpan.Zero;
                        GameManager.audio.PlaySound("Correct Answer Bell");
                    }
                    else
                    {
                        Monkify.mixTimeLeft = Monkify.mixInterval;
                        Monkify.mixRepeatLeft--;
                        m_gameScreen.MixUp();
                    }
                }
            }


            if (Monkify.stoneActivated)
            {
                Monkify.stoneTimeLeft -= gameTime.ElapsedGameTime;
                if (Monkify.stoneTimeLeft <= TimeSpan.Zero)
                {
                    Monkify.stoneActivated = false;
                    Monkify.stoneTimeLeft = Monkify.stoneTotalTime;
                    GameManager.audio.PlaySound("Correct Answer Bell");
                }
            }

            if (Monkify.speedActivated)
            {
                Monkify.speedTimeLeft -= gameTime.ElapsedGameTime;
                if (Monkify.speedTimeLeft <= TimeSpan.Zero)
                {
                    Monkify.speedActivated = false;
                    Monkify.speedTimeLeft = Monkify.speedTotalTime;
                    GameManager.audio.PlaySound("Correct Answer Bell");
                }
            }

            if (Monkify.blackOutActivated)
            {
                Monkify.blackOutTimeLeft -= gameTime.ElapsedGameTime;
                if (Monkify.blackOutTimeLeft <= TimeSpan.Zero)
                {
                    Monkify.blackOutActivated = false;
                    Monkify.blackOutTimeLeft = Monkify.blackOutTotalTime;
                    GameManager.audio.PlaySound("Correct Answer Bell");
                }
            }

            if (Monkify.inverseActivated)
            {
                Monkify.inverseTimeLeft -= gameTime.ElapsedGameTime;
                if (Monkify.inverseTimeLeft <= TimeSpan.Zero)
                {
                    Monkify.inverseActivated = false;
                    Monkify.inverseTimeLeft = Monkify.inverseTotalTime;
                    GameManager.audio.PlaySound("Correct Answer Bell");
                }
            }
        }

        /// <summary>
        /// Counts down the level clock and the row clock. Each time the row clock runs out, it
        /// rearms at 7 s (3.5 s under speed) and shifts every block one step, up in normal gravity
        /// and down in reversed. It then feeds a new row unless only one line is left, and uses up
        /// a line.
        /// </summary>
        private void ManageTimer(GameTime gameTime)
        {
            m_levelTimeLeft -= gameTime.ElapsedGameTime;
            m_newRowTimeLeft -= gameTime.ElapsedGameTime;


            if (m_newRowTimeLeft <= TimeSpan.Zero)
            {
                // This block runs only at or below zero time left, so the test below never passes;
                // the lines after it always set the value.
                if (Monkify.speedActivated)
                    if (m_newRowTimeLeft >= TimeSpan.FromSeconds(m_newRowInterval.TotalSeconds / 2))
                        m_newRowTimeLeft = TimeSpan.FromSeconds((m_newRowInterval.TotalSeconds / 2));
                if (Monkify.speedActivated)
                    m_newRowTimeLeft = TimeSpan.FromSeconds(m_newRowInterval.TotalSeconds / 2);
                else
                    m_newRowTimeLeft = m_newRowInterval;


                if (Monkify.gravityDirection)
                    for (int i = 0; i < m_gameScreen.m_blocks.Count(); i++)
                    {
                        if (m_gameScreen.m_blocks[i] != null)
                            m_gameScreen.m_blocks[i].MoveUp();
                    }
                else
                    for (int i = m_gameScreen.m_blocks.Count() - 1; i >= 0; i--)
                    {
                        if (m_gameScreen.m_blocks[i] != null)
                            m_gameScreen.m_blocks[i].MoveDown();
                    }


                
                // With one line left, no row is fed and the decrement brings the count to 0, which
                // IsLevelWon treats as a win. Example: from 2, the last row is fed and the count
                // drops to 1. The next expiry adds no row and reaches 0.
                if (m_linesLeft > 1)
                {

                    // Normal gravity feeds rows with the 11, 12 arguments and reversed gravity
                    // with 0, 1. These are the opposite ends from the edge row that IsLevelLost
                    // tests (0 in normal, 11 in reversed).
                    if (Monkify.gravityDirection)
                    {
                        // In credits mode, each normal-gravity row takes the next credits text and
                        // its startPos entry until the array runs out, then falls back to random
                        // rows. Reversed gravity always gets random rows.
                        if (m_gameScreen.m_isCredits && creditsLineNum < credits.Length)
                        {
                            m_gameScreen.SetRowCredits(GameManager.content, 11, 12, 0, 15, credits[creditsLineNum], startPos[creditsLineNum]);
                            GameManager.audio.PlaySound("Start Wood");
                            creditsLineNum++;
                        }
                        else
                        {
                            
                            m_gameScreen.SetRowRandom(GameManager.content, 11, 12, 0, 15);
                            GameManager.audio.PlaySound("Start Wood");
                        }
                    }
                    else
                    {
                        m_gameScreen.SetRowRandom(GameManager.content, 0, 1, 0, 15);
                        GameManager.audio.PlaySound("Start Wood");
                    }

                    
                }
                m_linesLeft--;

                // The music speeds up from 3 lines left, except on level 30. The variable is set
                // again on every later row.
                if (m_linesLeft <= 3 && GameManager.data.currLevel != 30)
                {
                    GameManager.audio.SetSongVariable("MusicSpeed", 75f);
                }

            }
        }

        /// <summary>
        /// Execute calls this on every frame where no lines remain and no loss was found. In normal
        /// play it awards a bomb and hands the screen to the drain behavior. In credits mode,
        /// toucanComingIn makes sure the toucan is sent only once across later calls.
        /// </summary>
        private void HandleWin()
        {
            if (!m_gameScreen.m_isCredits)
            {
                m_gameScreen.m_bombsEarned++;
                m_gameScreen.ChangeBehavior(new DrainGridGameScreenBehavior(m_gameScreen));
                // Blocks still on the board; the bonus stage scores from this count.
                m_gameScreen.m_blocksLeft = m_gameScreen.NumBlocks();
                m_gameScreen.m_linesLeft = 0;
                Monkify.Reset();
                m_gameScreen.ResetMonkey();
                GameManager.audio.PlaySound("Lion Growling");
                GameManager.audio.SetSongVariable("MusicSpeed", 50f);
            }
            else
            {
                if (!m_gameScreen.toucanComingIn)
                {
                    m_gameScreen.m_toucan.ChangeBehavior(new ToucanFlyLeftBehavior(m_gameScreen.m_toucan));
                    m_gameScreen.toucanComingIn = true;
                    Monkify.Reset();
                    GameManager.audio.SetSongVariable("MusicSpeed", 50f);
                }
            }
        }



        /// <summary>
        /// Mirrors HandleWin: the explode behavior in normal play, and a single toucan send-off in
        /// credits mode.
        /// </summary>
        private void HandleLoss()
        {
            if (!m_gameScreen.m_isCredits)
            {
                m_gameScreen.ChangeBehavior(new ExplodeGameScreenBehavior(m_gameScreen));
                Monkify.Reset();
                // Reset leaves this flag alone; set, it makes the explosion wait one second before
                // the first row goes.
                Monkify.gravityInTransition = true;
                m_gameScreen.ResetMonkey();
                GameManager.audio.SetSongVariable("MusicSpeed", 50f);
            }
            else
            {
                if (!m_gameScreen.toucanComingIn)
                {
                    m_gameScreen.m_toucan.ChangeBehavior(new ToucanFlyLeftBehavior(m_gameScreen.m_toucan));
                    m_gameScreen.toucanComingIn = true;
                    Monkify.Reset();
                    GameManager.audio.SetSongVariable("MusicSpeed", 50f);
                }
            }
        }

        /// <summary>
        /// The level counts as won once no lines remain, even if blocks are still on the board.
        /// </summary>
        private bool IsLevelWon(GameTime gameTime)
        {
            if (m_linesLeft <= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The level is lost when any block that is no longer falling sits on row 0 in normal
        /// gravity, or on row 11 in reversed gravity. Null slots are skipped, and a block still
        /// falling onto the edge doesn't count.
        /// </summary>
        public bool IsLevelLost()
        {
            for (int i = 0; i < m_gameScreen.m_blocks.Count; i++)
            {
                //not reversed gravity
                if (Monkify.gravityDirection)
                {
                    if (m_gameScreen.m_blocks[i] != null && m_gameScreen.m_blocks[i].m_y == 0)
                    {
                        if (!m_gameScreen.m_blocks[i].IsFalling())
                            return true;
                    }
                }
                else
                {
                    if (m_gameScreen.m_blocks[i] != null && m_gameScreen.m_blocks[i].m_y == 11)
                    {
                        if (!m_gameScreen.m_blocks[i].IsFalling())
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Forces a row immediately, with the same shift, feed and line use as an expired row clock
        /// in ManageTimer. It always rearms the full 7 s, even under speed, and doesn't change the
        /// music.
        /// </summary>
        public void NewRow()
        {
            m_newRowTimeLeft = m_newRowInterval;


            if (Monkify.gravityDirection)
                for (int i = 0; i < m_gameScreen.m_blocks.Count(); i++)
                {
                    if (m_gameScreen.m_blocks[i] != null)
                        m_gameScreen.m_blocks[i].MoveUp();
                }
            else
                for (int i = m_gameScreen.m_blocks.Count() - 1; i >= 0; i--)
                {
                    if (m_gameScreen.m_blocks[i] != null)
                        m_gameScreen.m_blocks[i].MoveDown();
                }



            if (m_linesLeft > 1)
            {

                if (Monkify.gravityDirection)
                {
                    if (m_gameScreen.m_isCredits && creditsLineNum < credits.Length)
                    {
                        m_gameScreen.SetRowCredits(GameManager.content, 11, 12, 0, 15, credits[creditsLineNum], startPos[creditsLineNum]);
                        GameManager.audio.PlaySound("Start Wood");
                        creditsLineNum++;
                    }
                    else
                    {

                        m_gameScreen.SetRowRandom(GameManager.content, 11, 12, 0, 15);
                        GameManager.audio.PlaySound("Start Wood");
                    }
                }
                else
                {
                    m_gameScreen.SetRowRandom(GameManager.content, 0, 1, 0, 15);
                    GameManager.audio.PlaySound("Start Wood");
                }


            }
            m_linesLeft--;
        }



        /// <summary>
        /// Draws the all-clear banana only while it is running, passing an empty string as its
        /// text.
        /// </summary>
        public void Draw(SpriteBatch sprBatch)
        {
            if (m_bananaStarted)
                m_allClear.Draw(sprBatch, "", Color.White);
        }
    }
}
