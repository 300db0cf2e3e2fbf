/*
 * Runs the main puzzle screen: a grid of 15 columns by 12 rows held in one flat list, a cursor the
 * player steers over it, and the HUD, camera slide, monkey and toucan drawn around it. When
 * another screen swaps back in, SwappedHandler picks a reset path, and SetUpLevel turns the
 * current level number into unlock flags, line counts and a starting behavior. Each frame Update
 * copies timer and line counts from the play behavior and then runs the current behavior. Public
 * helpers (ManageBlocks, the SetRow methods, SqueezeGrid, MixUp) rewrite the grid in place. Blocks
 * report deaths through BlockDiesHandler, which scores only runs of three or more, and
 * ManageBlocks revives shorter runs and counts them as misses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
using System.Xml.Serialization;

namespace JungleJam
{
    /// <summary>
    /// Game screen whose state is split between its own fields and the shared GameManager.data and
    /// Monkify statics, which SetUpLevel changes for every later level.
    /// </summary>
    public class GameScreen : Screen
    {
        /// <summary>
        /// Starts as a bare Behavior so the first ChangeBehavior call has something to Exit; after
        /// that it always holds the behavior SetUpLevel or a later caller installed.
        /// </summary>
        Behavior currBehavior = new Behavior();

        Sprite m_background = new Sprite("Game//background");

        /// <summary>
        /// Flat grid of 180 slots addressed as row * 15 + column, so row 2, column 4 is index 34.
        /// Empty cells are null rather than removed, which keeps every other block's index fixed.
        /// </summary>
        public List<Block> m_blocks = new List<Block>();

        Random m_rand = new Random();

        JungleSounds m_sounds = new JungleSounds();

        /// <summary>
        /// Starts at 640,360, the middle of the 1280x720 view; HandleTransitions moves it sideways
        /// to slide the whole screen in or out.
        /// </summary>
        Camera2D m_cam = new Camera2D(new Vector2(640, 360), 1.0f, 0.0f);

        /// <summary>
        /// Created in LoadContent rather than here, so Update and Draw need LoadContent to have run
        /// first.
        /// </summary>
        Monkey m_monkey;

        /// <summary>
        /// Replaced by Reset with a fresh instance, which must be subscribed to m_passedMid again.
        /// </summary>
        public Toucan m_toucan = new Toucan();

        /// <summary>
        /// Number of dying blocks reported since the last ManageBlocks call; a run counts as a hit
        /// once this reaches 3.
        /// </summary>
        int m_deathCount = 0;
        /// <summary>
        /// Holds the first two blocks of a run until it is known whether the run reaches three;
        /// ManageBlocks revives whatever is still here.
        /// </summary>
        List<Block> m_deathRoll = new List<Block>();
        /// <summary>
        /// Set once the held blocks have been removed and scored, so later blocks in the same run
        /// are removed one by one and the held list is not flushed twice.
        /// </summary>
        bool m_deathRollCleared = false;

        /// <summary>
        /// Score and bomb count as they stood when the level was set up; SwappedHandler puts them
        /// back after a lost level so a retry starts from the same totals.
        /// </summary>
        public int m_initialScore = 0;
        public int m_initialBombs = 0;

        /// <summary>
        /// Pixel position of grid cell 0,0; each cell is 45 pixels, so column 7, row 11 is drawn at
        /// 7*45+302 = 617 and 11*45+114 = 609.
        /// </summary>
        const int M_XOFFSET = 302;
        const int M_YOFFSET = 114;

        /// <summary>
        /// Cursor starts at column 7, row 11, the middle of the bottom row; every reset path sets
        /// the same pair again.
        /// </summary>
        int m_cursorX = 7;
        int m_cursorY = 11;
        Sprite m_cursor = new Sprite("Misc//highlight");

        /// <summary>
        /// Hit and miss counts behind m_accuracy; numAttempts is always numHit + numMissed because
        /// each increment of one is paired with an increment of numAttempts.
        /// </summary>
        int numHit;
        int numMissed;
        int numAttempts;
        /// <summary>
        /// Percentage of successful attempts, held at 100 until the first miss.
        /// </summary>
        public float m_accuracy = 100;

        /// <summary>
        /// Mirrors of the play behavior's timer and remaining lines, refreshed in Update and read
        /// by the HUD and by HandleInput.
        /// </summary>
        public TimeSpan m_timeLeft;
        public int m_linesLeft;
        public int m_startLines;
        /// <summary>
        /// Number of blocks the level will feed in, start lines plus remaining lines times 15 per
        /// row; worked in SetUpLevel.
        /// </summary>
        public int m_totalBlocks = 0;
        public int m_blocksLeft = 0;
        public int m_bombsEarned = 0;

        /// <summary>
        /// True while the grid shows credits instead of a normal level; the HUD, the monkey update
        /// and the B button all check it.
        /// </summary>
        public bool m_isCredits = false;

        /// <summary>
        /// Shader and off-screen target used when the blackout effect is active; the blocks are
        /// first drawn into the target, then drawn back through the shader.
        /// </summary>
        Effect m_blackOut;
        RenderTarget2D m_blackOutTarget;

        /// <summary>
        /// Set when the player presses B during credits to call the toucan in; only Reset clears
        /// it.
        /// </summary>
        public bool toucanComingIn = false;

        public enum CamDirection { Left, Right };
        /// <summary>
        /// Chooses which way the camera slides while a won, lost or pause screen leaves; see
        /// HandleTransitions.
        /// </summary>
        public CamDirection m_dir = CamDirection.Left;

        public GameScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            // Starts hidden until the screen manager swaps it in; transitions on and off both take
            // 0.8 seconds.
            currentScreenState = ScreenState.Hidden;
            transitionOnTime = TimeSpan.FromSeconds(0.8f);
            transitionOffTime = TimeSpan.FromSeconds(0.8f);

            // Building the screen puts the shared progress back at level 1.
            GameManager.data.currLevel = 1;

            // When the toucan passes the middle of the screen, the grid is cleared and the Info
            // screen is shown; see the handler below.
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        /// <summary>
        /// Clears the grid before leaving so that, when Info hands back, SetUpLevel's BuildLevel
        /// adds a fresh 180 empty slots to an empty list and the row * 15 + column indexing still
        /// holds.
        /// </summary>
        void m_toucan_m_passedMid()
        {
            m_blocks.Clear();
            // The Info screen is reset before the swap so it replays from the start each time;
            // myName is passed as both source and return screen.
            GameManager.screens.ResetScreen("Info");
            GameManager.screens.SwapScreen(myName, "Info", myName);
        }

        public override void Initialize()
        {
            base.Initialize();

            // Starts the level music at MusicSpeed 50; SwappedHandler raises it to 100 on level 30
            // and HandleInput to 75 when three or fewer lines are left.
            GameManager.audio.PlaySong("Digya");
            GameManager.audio.SetSongVariable("MusicSpeed", 50.0f);
        }

        /// <summary>
        /// Chooses how to rebuild the level from the type of screen that handed control back. Every
        /// path that calls SetUpLevel also puts the cursor back at 7,11 and zeroes the hit counts
        /// with accuracy at 100.
        /// </summary>
        public override void SwappedHandler()
        {
            // Level 30 outside the credits gets the fastest music; this runs before
            // base.SwappedHandler.
            if (GameManager.data.currLevel == 30 && !m_isCredits)
            {
                GameManager.audio.SetSongVariable("MusicSpeed", 100.0f);
            }

            base.SwappedHandler();

            // From the menu or a story screen the level is built only when the grid list is empty,
            // so a grid that still holds slots is left as it is.
            if (fromScreen is MainMenuScreen || fromScreen is DayOneStoryScreen || fromScreen is DayTwoStoryScreen)
            {
                if (m_blocks.Count() == 0)
                {
                    SetUpLevel(false);
                    m_cursorX = 7;
                    m_cursorY = 11;
                    numAttempts = 0;
                    numMissed = 0;
                    numHit = 0;
                    m_accuracy = 100;
                }
            }

            // Info leads into the credits: gravity direction is forced back to true and SetUpLevel
            // takes its credits branch.
            if (fromScreen is InfoScreen)
            {
                Monkify.gravityDirection = true;
                SetUpLevel(true);
                m_cursorX = 7;
                m_cursorY = 11;
                numAttempts = 0;
                numMissed = 0;
                numHit = 0;
                m_accuracy = 100;
            }

            // After a won level the grid is rebuilt for whatever GameManager.data.currLevel now
            // holds.
            if (fromScreen is WonLevelScreen)
            {
                SetUpLevel(false);
                m_cursorX = 7;
                m_cursorY = 11;
                numAttempts = 0;
                numMissed = 0;
                numHit = 0;
                m_accuracy = 100;
            }

            // A lost level first rolls score and bombs back to the snapshot SetUpLevel took, so
            // points and bombs gained or spent in the failed attempt are undone before the
            // snapshot is taken again.
            if (fromScreen is LoseLevelScreen)
            {
                GameManager.data.score = m_initialScore;
                GameManager.data.bombs = m_initialBombs;

                SetUpLevel(false);
                m_cursorX = 7;
                m_cursorY = 11;
                numAttempts = 0;
                numMissed = 0;
                numHit = 0;
                m_accuracy = 100;
            }
        }

        /// <summary>
        /// Turns the current level number into game settings, fills the grid with empty slots and
        /// installs the first behavior. Unlocks are cumulative, and later thresholds overwrite
        /// earlier values. Level 25, for example, ends with pink and bombs on, bombRatio 200, stone
        /// and speed on, blackout and inverse on with repeat 4 and 20 second timers. Nothing here
        /// turns a flag off, so unlocks stay set for any lower level that is played afterwards in
        /// the same session.
        /// </summary>
        private void SetUpLevel(bool goToCredits)
        {
            m_isCredits = goToCredits; 


            // Snapshot that a later retry after a loss restores.
            m_initialScore = GameManager.data.score;
            m_initialBombs = GameManager.data.bombs;

            if (GameManager.data.currLevel >= 3)
                GameManager.data.pinkEnabled = true;

            // Bombs unlock at 11 and the ratio then tightens at 15, 20 and 29 (400, 300, 200,
            // 100); a smaller ratio makes bombs more frequent in SetRowRandom.
            if (GameManager.data.currLevel >= 11)
            {
                GameManager.data.bombsEnabled = true;
                GameManager.data.bombRatio = 400;
            }

            if (GameManager.data.currLevel > 11)
            {
                Monkify.stoneEnabled = true;
                Monkify.speedEnabled = true;
            }

            if (GameManager.data.currLevel >= 15)
            {
                GameManager.data.bombRatio = 300;
            }

            if (GameManager.data.currLevel >= 20)
            {
                GameManager.data.bombRatio = 200;
            }

            // From level 22 blackout and inverse are added, and the Monkify repeat counts and
            // timers rise in steps at 22, 31, 36 and 42.
            if (GameManager.data.currLevel > 21)
            {
                Monkify.blackOutEnabled = true;
                Monkify.inverseEnabled = true;

                Monkify.gravityTotalRepeat = 4;
                Monkify.mixTotalRepeat = 4;
                Monkify.stoneTotalTime = TimeSpan.FromSeconds(20);
                Monkify.speedTotalTime = TimeSpan.FromSeconds(20);
                Monkify.blackOutTotalTime = TimeSpan.FromSeconds(20);
                Monkify.inverseTotalTime = TimeSpan.FromSeconds(20);
            }

            if (GameManager.data.currLevel >= 29)
            {
                GameManager.data.bombRatio = 100;
                GameManager.data.turqEnabled = true;
            }

            if (GameManager.data.currLevel >= 31)
            {
                Monkify.gravityTotalRepeat = 8;
                Monkify.mixTotalRepeat = 8;
                Monkify.stoneTotalTime = TimeSpan.FromSeconds(40);
                Monkify.speedTotalTime = TimeSpan.FromSeconds(40);
                Monkify.blackOutTotalTime = TimeSpan.FromSeconds(40);
                Monkify.inverseTotalTime = TimeSpan.FromSeconds(40);
            }

            if (GameManager.data.currLevel >= 36)
            {
                Monkify.gravityTotalRepeat = 10;
                Monkify.mixTotalRepeat = 10;
                Monkify.stoneTotalTime = TimeSpan.FromSeconds(50);
                Monkify.speedTotalTime = TimeSpan.FromSeconds(50);
                Monkify.blackOutTotalTime = TimeSpan.FromSeconds(50);
                Monkify.inverseTotalTime = TimeSpan.FromSeconds(50);
            }

            if (GameManager.data.currLevel >= 42)
            {
                Monkify.gravityTotalRepeat = 12;
                Monkify.mixTotalRepeat = 12;
                Monkify.stoneTotalTime = TimeSpan.FromSeconds(60);
                Monkify.speedTotalTime = TimeSpan.FromSeconds(60);
                Monkify.blackOutTotalTime = TimeSpan.FromSeconds(60);
                Monkify.inverseTotalTime = TimeSpan.FromSeconds(60);
            }

            // Monkify is on by default; the monkey-locked-up levels (5, 10, 15, 20, 25, 35) switch
            // it off again after building the grid.
            Monkify.enabled = true;

            if (!goToCredits)
            {
                // Each case sets the lines still to feed (m_linesLeft) and the rows placed at the
                // start (m_startLines), adds the empty grid slots, and then installs a behavior. A
                // level number with no case gets neither grid slots nor a new behavior.
                switch (GameManager.data.currLevel)
                {
                    case 1:
                        {
                            m_linesLeft = 20;
                            m_startLines = 4;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 2:
                        {
                            m_linesLeft = 20;
                            m_startLines = 4;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 3:
                        {
                            m_linesLeft = 20;
                            m_startLines = 4;
                            BuildLevel();

                            // On unlock levels a retry after a loss skips the unlock scene and
                            // goes straight to filling the grid.
                            if (fromScreen is LoseLevelScreen)
                                ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                            else
                                ChangeBehavior(new UnlockableObjectGameScreenBehavior(this, UnlockableObjectGameScreenBehavior.UnlockableTypes.PinkBlocks));
                        }
                        break;

                    case 4:
                        {
                            m_linesLeft = 20;
                            m_startLines = 4;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 5:
                        {
                            m_linesLeft = 20;
                            m_startLines = 4;
                            BuildLevel();
                            // The monkey-locked-up scene runs with Monkify off; a retry after a
                            // loss goes straight to filling the grid.
                            Monkify.enabled = false;

                            if (fromScreen is LoseLevelScreen)
                                ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                            else
                                ChangeBehavior(new MonkeyLockedUpGameScreenBehavior(this));
                        }
                        break;

                    case 6:
                        {
                            m_linesLeft = 30;
                            m_startLines = 4;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 7:
                        {
                            m_linesLeft = 30;
                            m_startLines = 4;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 8:
                        {
                            m_linesLeft = 30;
                            m_startLines = 4;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 9:
                        {
                            m_linesLeft = 30;
                            m_startLines = 4;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 10:
                        {
                            m_linesLeft = 30;
                            m_startLines = 4;
                            BuildLevel();
                            Monkify.enabled = false;

                            if (fromScreen is LoseLevelScreen)
                                ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                            else
                                ChangeBehavior(new MonkeyLockedUpGameScreenBehavior(this));
                        }
                        break;

                    case 11:
                        {
                            m_linesLeft = 40;
                            m_startLines = 5;
                            BuildLevel();

                            if (fromScreen is LoseLevelScreen)
                                ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                            else
                                ChangeBehavior(new UnlockableObjectGameScreenBehavior(this, UnlockableObjectGameScreenBehavior.UnlockableTypes.StoneAndSpeedMonkify));
                        }
                        break;

                    case 12:
                        {
                            m_linesLeft = 40;
                            m_startLines = 5;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 13:
                        {
                            m_linesLeft = 40;
                            m_startLines = 5;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 14:
                        {
                            m_linesLeft = 40;
                            m_startLines = 5;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 15:
                        {
                            m_linesLeft = 40;
                            m_startLines = 5;
                            BuildLevel();
                            Monkify.enabled = false;

                            if (fromScreen is LoseLevelScreen)
                                ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                            else
                                ChangeBehavior(new MonkeyLockedUpGameScreenBehavior(this));
                        }
                        break;

                    case 16:
                        {
                            m_linesLeft = 50;
                            m_startLines = 5;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 17:
                        {
                            m_linesLeft = 50;
                            m_startLines = 5;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 18:
                        {
                            m_linesLeft = 50;
                            m_startLines = 5;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 19:
                        {
                            m_linesLeft = 50;
                            m_startLines = 5;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 20:
                        {
                            m_linesLeft = 50;
                            m_startLines = 5;
                            BuildLevel();
                            Monkify.enabled = false;

                            if (fromScreen is LoseLevelScreen)
                                ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                            else
                                ChangeBehavior(new MonkeyLockedUpGameScreenBehavior(this));
                        }
                        break;

                    case 21:
                        {
                            m_linesLeft = 50;
                            m_startLines = 6;
                            BuildLevel();

                            if (fromScreen is LoseLevelScreen)
                                ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                            else
                                ChangeBehavior(new UnlockableObjectGameScreenBehavior(this, UnlockableObjectGameScreenBehavior.UnlockableTypes.BlackOutAndInverseMonkify));
                        }
                        break;

                    case 22:
                        {
                            m_linesLeft = 50;
                            m_startLines = 6;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 23:
                        {
                            m_linesLeft = 50;
                            m_startLines = 6;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 24:
                        {
                            m_linesLeft = 50;
                            m_startLines = 6;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 25:
                        {
                            m_linesLeft = 60;
                            m_startLines = 6;
                            BuildLevel();
                            Monkify.enabled = false;

                            if (fromScreen is LoseLevelScreen)
                                ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                            else
                                ChangeBehavior(new MonkeyLockedUpGameScreenBehavior(this));
                        }
                        break;

                    case 26:
                        {
                            m_linesLeft = 50;
                            m_startLines = 6;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 27:
                        {
                            m_linesLeft = 50;
                            m_startLines = 6;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 28:
                        {
                            m_linesLeft = 50;
                            m_startLines = 6;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 29:
                        {
                            m_linesLeft = 50;
                            m_startLines = 6;
                            BuildLevel();

                            if (fromScreen is LoseLevelScreen)
                                ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                            else
                                ChangeBehavior(new UnlockableObjectGameScreenBehavior(this, UnlockableObjectGameScreenBehavior.UnlockableTypes.TurqBlocks));
                        }
                        break;

                    case 30:
                        {
                            m_linesLeft = 50;
                            m_startLines = 6;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 31:
                        {
                            m_linesLeft = 80;
                            m_startLines = 7;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 32:
                        {
                            m_linesLeft = 80;
                            m_startLines = 7;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 33:
                        {
                            m_linesLeft = 80;
                            m_startLines = 7;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 34:
                        {
                            m_linesLeft = 80;
                            m_startLines = 7;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 35:
                        {
                            m_linesLeft = 80;
                            m_startLines = 7;
                            // Green is switched on before the grid is built, so from level 35
                            // SetRowRandom draws from six colors.
                            GameManager.data.greenEnabled = true;
                            BuildLevel();
                            Monkify.enabled = false;

                            if (fromScreen is LoseLevelScreen)
                                ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                            else
                                ChangeBehavior(new MonkeyLockedUpGameScreenBehavior(this));
                        }
                        break;

                    case 36:
                        {
                            m_linesLeft = 90;
                            m_startLines = 7;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 37:
                        {
                            m_linesLeft = 90;
                            m_startLines = 7;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 38:
                        {
                            m_linesLeft = 90;
                            m_startLines = 7;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 39:
                        {
                            m_linesLeft = 90;
                            m_startLines = 7;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 40:
                        {
                            m_linesLeft = 90;
                            m_startLines = 7;
                            BuildLevel();

                            if (fromScreen is LoseLevelScreen)
                                ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                            else
                                ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 41:
                        {
                            m_linesLeft = 90;
                            m_startLines = 10;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;

                    case 42:
                        {
                            m_linesLeft = 100;
                            m_startLines = 8;
                            BuildLevel();
                            ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
                        }
                        break;
                }
            }
            else
            {
                // Credits path: Reset clears the grid and replaces the toucan before BuildLevel
                // adds the new empty slots; it always uses 100 lines with 10 starting rows.
                Reset();
                m_linesLeft = 100;
                m_startLines = 10;
                BuildLevel();
                ChangeBehavior(new FillGridGameScreenBehavior(this, m_startLines));
            }

            // Example for level 1: (4 * 15) + (20 * 15) = 60 + 300 = 360 blocks in total.
            m_totalBlocks = ((m_startLines * 15) + (m_linesLeft * 15));
        }

        /// <summary>
        /// Appends 12 rows of 15 null slots, 180 in all. It does not clear the list, so the grid
        /// indexing holds only when the list was empty beforehand.
        /// </summary>
        private void BuildLevel()
        {
            for (int i = 0; i < 12; ++i)
            {
                for (int j = 0; j < 15; ++j)
                {
                    m_blocks.Add(null);
                }
            }
        }

        public override void LoadContent(ContentManager content)
        {
            m_background.LoadContent(content);
            m_cursor.LoadContent(content);
            BlockTextures.LoadContent(content);
            BananaTextures.LoadContent(content);
            MiscTextures.LoadContent(content);
            MonkeyTextures.LoadContent(content);
            NewObjectTextures.LoadContent(content);
            m_toucan.LoadContent(content);

            // The monkey is built here, after the texture sets above have loaded.
            m_monkey = new Monkey();

            m_blackOut = content.Load<Effect>("BlackOut");
            // Off-screen target the size of the 1280x720 view, used by the blackout drawing.
            m_blackOutTarget = new RenderTarget2D(GameManager.graphics.GraphicsDevice, 1280, 720);

            base.LoadContent();
        }

        /// <summary>
        /// Moves the cursor one cell per timed stick or D-pad press, keeping it inside columns 0-14
        /// and rows 0-11 and clicking only when it actually moves. The four directions are checked
        /// independently, so one frame can move both horizontally and vertically. While inverse
        /// Monkify is active, every direction is mirrored.
        /// </summary>
        private void MoveSelection()
        {
            if (Monkify.inverseActivated)
            {
                // The repeat interval passed to the timed input checks is 13 minus the cursor
                // speed setting, cast to int; a speed of 5 gives 8 and a speed of 10 gives 3.
                // Stick input needs a deflection past 0.4 in the pressed direction.
                float cursorSpeed = GameManager.data.cursorSpeed;

                // Inverted: pushing down moves the cursor up a row.
                if (GameManager.input.ThumbStickTimedDown(GameManager.mainPlayer.Index, false, (int)(13.0f - cursorSpeed), 0.4f) ||
                    GameManager.input.DPadTimedDown(GameManager.mainPlayer.Index, (int)(13.0f - cursorSpeed)))
                {
                    if (m_cursorY > 0)
                    {
                        GameManager.audio.PlaySound("Click");
                        m_cursorY--;
                    }
                }

                if (GameManager.input.ThumbStickTimedUp(GameManager.mainPlayer.Index, false, (int)(13.0f - cursorSpeed), -0.4f) ||
                    GameManager.input.DPadTimedUp(GameManager.mainPlayer.Index, (int)(13.0f - cursorSpeed)))
                {
                    if (m_cursorY < 11)
                    {
                        GameManager.audio.PlaySound("Click");
                        m_cursorY++;
                    }
                }

                // Inverted: pushing right moves the cursor one column left.
                if (GameManager.input.ThumbStickTimedRight(GameManager.mainPlayer.Index, false, (int)(13.0f - cursorSpeed), 0.4f) ||
                    GameManager.input.DPadTimedRight(GameManager.mainPlayer.Index, (int)(13.0f - cursorSpeed)))
                {
                    if (m_cursorX > 0)
                    {
                        GameManager.audio.PlaySound("Click");
                        m_cursorX--;
                    }
                }

                if (GameManager.input.ThumbStickTimedLeft(GameManager.mainPlayer.Index, false, (int)(13.0f - cursorSpeed), -0.4f) ||
                    GameManager.input.DPadTimedLeft(GameManager.mainPlayer.Index, (int)(13.0f - cursorSpeed)))
                {
                    if (m_cursorX < 14)
                    {
                        GameManager.audio.PlaySound("Click");
                        m_cursorX++;
                    }
                }
            }
            else
            {
                float cursorSpeed = GameManager.data.cursorSpeed;

                // Normal mapping: down increases the row, since row 11 is the bottom of the grid.
                if (GameManager.input.ThumbStickTimedDown(GameManager.mainPlayer.Index, false, (int)(13.0f - cursorSpeed), 0.4f) ||
                    GameManager.input.DPadTimedDown(GameManager.mainPlayer.Index, (int)(13.0f - cursorSpeed)))
                {
                    if (m_cursorY < 11)
                    {
                        GameManager.audio.PlaySound("Click");
                        m_cursorY++;
                    }
                }

                if (GameManager.input.ThumbStickTimedUp(GameManager.mainPlayer.Index, false, (int)(13.0f - cursorSpeed), -0.4f) ||
                    GameManager.input.DPadTimedUp(GameManager.mainPlayer.Index, (int)(13.0f - cursorSpeed)))
                {
                    if (m_cursorY > 0)
                    {
                        GameManager.audio.PlaySound("Click");
                        m_cursorY--;
                    }
                }

                if (GameManager.input.ThumbStickTimedRight(GameManager.mainPlayer.Index, false, (int)(13.0f - cursorSpeed), 0.4f) ||
                    GameManager.input.DPadTimedRight(GameManager.mainPlayer.Index, (int)(13.0f - cursorSpeed)))
                {
                    if (m_cursorX < 14)
                    {
                        GameManager.audio.PlaySound("Click");
                        m_cursorX++;
                    }
                }

                if (GameManager.input.ThumbStickTimedLeft(GameManager.mainPlayer.Index, false, (int)(13.0f - cursorSpeed), -0.4f) ||
                    GameManager.input.DPadTimedLeft(GameManager.mainPlayer.Index, (int)(13.0f - cursorSpeed)))
                {
                    if (m_cursorX > 0)
                    {
                        GameManager.audio.PlaySound("Click");
                        m_cursorX--;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the player's buttons once the screen is fully active: the cursor, pause, credits
        /// exit, popping a block, using a bomb and asking for a new row.
        /// </summary>
        public override void HandleInput()
        {
            base.HandleInput();

            // Nothing reacts to buttons while the screen is sliding in or out or covered by
            // another screen.
            if (currentScreenState != ScreenState.Active)
                return;

            MoveSelection();

            if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Start))
            {
                // Pause is offered only while the play behavior runs, not during countdowns or
                // other scripted behaviors.
                if (currBehavior is PlayGameScreenBehavior)
                    GameManager.screens.SwapScreen(myName, "Pause");
            }

            if (m_isCredits)
            {
                if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.B))
                {
                    if (currBehavior is PlayGameScreenBehavior)
                    {
                        // In the credits, B sends the toucan across; its passedMid event later
                        // clears the grid and swaps to Info.
                        m_toucan.ChangeBehavior(new ToucanFlyLeftBehavior(m_toucan));
                        toucanComingIn = true;
                    }
                }
            }

            if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                // The cursor cell's index in the flat grid; at the start position it is 11 * 15 +
                // 7 = 172.
                int index = m_cursorY * 15 + m_cursorX;

                if (m_blocks[index] != null)
                {
                    // An ordinary block dies with its own color, and a run of matching neighbours
                    // then reports through BlockDiesHandler; a bomb under the cursor explodes
                    // instead.
                    if (m_blocks[index].GetColor() != Block.BlockColor.Bomb)
                        m_blocks[index].Die(m_blocks[index].GetColor());
                    else
                    {
                        m_blocks[index].Explode(true);

                    }
                }
            }

            if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.RightTrigger) ||
                GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.LeftTrigger))
            {
                // Either trigger spends one bomb on the cursor cell. The count drops even when the
                // cell is empty.
                if (GameManager.data.bombs > 0)
                {
                    int index = m_cursorY * 15 + m_cursorX;

                    if (m_blocks[index] != null)
                        m_blocks[index].Explode(true);

                    GameManager.data.bombs--;
                }
            }

            if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.RightShoulder) ||
                GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.LeftShoulder))
            {
                // Shoulder buttons ask the play behavior for an extra row at once.
                if (currBehavior is PlayGameScreenBehavior)
                {
                    (currBehavior as PlayGameScreenBehavior).NewRow();

                    // m_linesLeft here is the value copied in the last Update, so the faster music
                    // starts once that copy is 3 or less.
                    if (m_linesLeft <= 3)
                    {
                        GameManager.audio.SetSongVariable("MusicSpeed", 75.0f);
                    }
                }
            }
        }

        /// <summary>
        /// Runs each frame: moves the camera, pauses when the pad is gone or the window loses
        /// focus, then, only while active, updates the statistics and steps the current behavior,
        /// the sounds, the monkey and the toucan.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            m_cam.UpdateCamera(gameTime);

            if (currBehavior is PlayGameScreenBehavior)
            {
                // A disconnected main pad or an inactive game window sends the play behavior to
                // the pause screen.
                if (!GamePad.GetState(GameManager.mainPlayer.Index).IsConnected ||
                    !GameManager.game.IsActive)
                    GameManager.screens.SwapScreen(myName, "Pause");
            }

            // Clears every block's wait-to-drop flag at the start of each frame, before the active
            // check, so the flag never outlives the frame that set it.
            for (int i = 0; i < m_blocks.Count; ++i)
            {
                if (m_blocks[i] != null)
                    m_blocks[i].m_waitToDrop = false;
            }

            if (currentScreenState != ScreenState.Active)
                return;

            if (currBehavior is PlayGameScreenBehavior)
            {
                // Play behavior owns the real timer and line count; these copies feed the HUD and
                // HandleInput.
                m_timeLeft = (currBehavior as PlayGameScreenBehavior).m_levelTimeLeft;
                m_linesLeft = (currBehavior as PlayGameScreenBehavior).m_linesLeft;
            }
            // Recomputed only after a miss, so it stays 100 until then; 10 attempts with 2 misses
            // give 100 - 0.2 * 100 = 80.
            if (numAttempts > 0 && numMissed > 0)
                m_accuracy = 100 - ((float)numMissed / numAttempts) * 100;

            currBehavior.Execute(gameTime);

            if (currBehavior is PlayGameScreenBehavior)
            {
                m_sounds.Update(gameTime);

                // The monkey is not updated during the credits, but the toucan is.
                if (!m_isCredits)
                    m_monkey.Update(gameTime);

                m_toucan.Update(gameTime);

                // With five or fewer lines left the monkey is switched off; above that it is
                // switched back on every frame.
                if (m_linesLeft <= 5)
                    m_monkey.monkeyEnabled = false;
                else
                    m_monkey.monkeyEnabled = true;
            }
        }

        /// <summary>
        /// Exit is called on the old behavior before the new one is stored and entered, so the two
        /// never overlap.
        /// </summary>
        public void ChangeBehavior(Behavior newBehavior)
        {
            currBehavior.Exit();
            currBehavior = newBehavior;
            currBehavior.Enter();
        }

        /// <summary>
        /// Called through each block's m_blockDies event. With checkConnections, the first two
        /// blocks reported since the last ManageBlocks are held in m_deathRoll. The third flushes
        /// them: each held block's slot becomes null and adds 10 points. The third block and every
        /// later one are removed at once for 10 points each. Example: a run of four gives 1 and 2
        /// held, then 3 removes 1, 2 and 3 (+30), then 4 (+10), 40 points and one hit. Without
        /// checkConnections the slot is cleared with no score.
        /// </summary>
        public void BlockDiesHandler(Block block, bool checkConnections)
        {
            if (checkConnections)
            {
                int index = 0;

                // Blocks not in the grid, including ones already replaced by null, are ignored and
                // do not add to the count.
                if (m_blocks.Contains(block))
                {
                    m_deathCount++;
                    if (m_deathCount >= 3)
                    {
                        // The flush and the hit count happen once per run; m_deathRollCleared
                        // stops the fourth and later blocks from repeating it.
                        if (m_deathRollCleared == false)
                        {
                            //STATS
                            numHit++;
                            numAttempts++;

                            for (int i = 0; i < m_deathRoll.Count; ++i)
                            {
                                index = m_blocks.IndexOf(m_deathRoll[i]);
                                // RemoveAt followed by Insert of null leaves the list length at
                                // 180 and every other index unchanged.
                                m_blocks.RemoveAt(index);
                                m_blocks.Insert(index, null);
                                GameManager.data.score += 10;
                                GameManager.audio.PlaySound("Rock");
                            }

                            m_deathRoll.Clear();
                            m_deathRollCleared = true;
                        }

                        if (m_blocks.Contains(block))
                        {
                            index = m_blocks.IndexOf(block);
                            m_blocks.RemoveAt(index);
                            m_blocks.Insert(index, null);
                            GameManager.data.score += 10;
                            GameManager.audio.PlaySound("Rock");
                        }
                    }
                    else
                    {
                        m_deathRoll.Add(block);
                    }
                }
            }
            else
            {
                if (m_blocks.Contains(block))
                {
                    int index = m_blocks.IndexOf(block);
                    m_blocks.RemoveAt(index);
                    m_blocks.Insert(index, null);
                }
            }
        }

        /// <summary>
        /// Updates every block, then settles the death run: if any blocks are still held, the run
        /// stopped short of three, so they are revived, a miss is counted and the border sound
        /// plays. All run state is then reset for the next frame.
        /// </summary>
        public void ManageBlocks(GameTime gameTime)
        {
            // The blocks are walked from the last index to the first.
            for (int i = m_blocks.Count - 1; i >= 0; i--)
            {
                if (m_blocks[i] != null)
                    m_blocks[i].Update(gameTime);
            }

            // m_deathRoll is empty after a successful run because the flush cleared it, so only
            // failed runs reach this.
            if (m_deathRoll.Count > 0)
            {
                GameManager.audio.PlaySound("Border");
                //STAT
                numMissed++;
                numAttempts++;
            }

            for (int i = 0; i < m_deathRoll.Count; ++i)
            {
                m_deathRoll[i].Revive();
            }

            m_deathCount = 0;
            m_deathRoll.Clear();
            m_deathRollCleared = false;
        }

        /// <summary>
        /// Kills the first block whose own TestHit accepts the given position and stops there, so
        /// at most one block dies per call.
        /// </summary>
        private void TestHit(Vector2 pos)
        {
            if (m_blocks.Count > 0)
            {
                for (int i = 0; i < m_blocks.Count; ++i)
                {
                    if (m_blocks[i] == null)
                        continue;

                    if (m_blocks[i].TestHit(pos))
                    {
                        m_blocks[i].Die(m_blocks[i].GetColor());
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Counts occupied slots; 180 means a full grid, 0 an empty one.
        /// </summary>
        public int NumBlocks()
        {
            int blocksLeft = 0;

            for (int i = 0; i < m_blocks.Count; ++i)
            {
                if (m_blocks[i] != null)
                    blocksLeft++;
            }

            return blocksLeft;
        }

       /// <summary>
       /// Closes empty columns toward the edges. A column at index 7 or less pulls every block to
       /// its left one step right, and a column at 8 or more pulls every block to its right one
       /// step left. Example: with column 3 empty, blocks in columns 0-2 each move right once.
       /// emptyColumn is reset at the end of each pass, so each pass only acts on column i.
       /// </summary>
       public void SqueezeGrid()
        {
            int emptyColumn = -1;

            for (int i = 0; i < 15; ++i)
            {
                if (IsColumnEmpty(i))
                    emptyColumn = i;

                if (emptyColumn != -1)
                {
                    if (emptyColumn <= 7)
                    {
                        // Blocks are moved right while walking the list from the end, and left
                        // while walking from the start.
                        for (int j = m_blocks.Count - 1; j >= 0; j--)
                        {
                            if (m_blocks[j] != null)
                                if (m_blocks[j].m_x < emptyColumn)
                                {
                                    m_blocks[j].MoveRight();
                                }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < m_blocks.Count; ++j)
                        {
                            if (m_blocks[j] != null)
                                if (m_blocks[j].m_x > emptyColumn)
                                {
                                    m_blocks[j].MoveLeft();
                                }
                        }
                    }
                }

                emptyColumn = -1;
            }
        }

        /// <summary>
        /// True only when all 12 cells of the column are null; the column must be 0 to 14 or the
        /// index leaves the grid.
        /// </summary>
        public bool IsColumnEmpty(int column)
        {
            for (int i = 0; i < 12; ++i)
            {
                if (m_blocks[i * 15 + column] != null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Fills the cells with rows from startRow and columns from startColumn, up to but not
        /// including endRow and endColumn, with new random blocks, and hooks each one to
        /// BlockDiesHandler. It overwrites whatever the slot held without raising any event.
        /// </summary>
        public void SetRowRandom(ContentManager content, int startRow, int endRow, int startColumn, int endColumn)
        {
            for (int i = startRow; i < endRow; ++i)
            {
                for (int j = startColumn; j < endColumn; ++j)
                {
                    // The number of colors grows with unlocks: 3 by default, 4 with pink, 5 with
                    // turquoise, 6 with green. Each later check overrides the earlier one, so
                    // green alone already gives all six.
                    int rand = m_rand.Next(3);

                    if (GameManager.data.pinkEnabled)
                    {
                        rand = m_rand.Next(4);
                    }

                    if (GameManager.data.turqEnabled)
                    {
                        rand = m_rand.Next(5);
                    }

                    if (GameManager.data.greenEnabled)
                    {
                        rand = m_rand.Next(6);
                    }

                    Block newBlock = null;

                    switch (rand)
                    {
                        case 0:
                            newBlock = new Block(Block.BlockColor.Blue, j, i, 15, 12, m_blocks);
                            break;
                        case 1:
                            newBlock = new Block(Block.BlockColor.Yellow, j, i, 15, 12, m_blocks);
                            break;
                        case 2:
                            newBlock = new Block(Block.BlockColor.Red, j, i, 15, 12, m_blocks);
                            break;
                        case 3:
                            newBlock = new Block(Block.BlockColor.Pink, j, i, 15, 12, m_blocks);
                            break;
                        case 4:
                            newBlock = new Block(Block.BlockColor.Turq, j, i, 15, 12, m_blocks);
                            break;
                        case 5:
                            newBlock = new Block(Block.BlockColor.Green, j, i, 15, 12, m_blocks);
                            break;
                    }

                    m_blocks[i * 15 + j] = newBlock;

                    newBlock.m_blockDies += new BlockDiesDelegate(BlockDiesHandler);

                    int roll = 0;

                    if (GameManager.data.bombsEnabled == true)
                    {
                        // Next returns 0 to ratio-1 and a roll of 0 or 1 makes a bomb, so the
                        // chance is 2 in bombRatio: 1 in 200 at 400, 1 in 50 at 100.
                        roll = m_rand.Next(GameManager.data.bombRatio);
                        if (roll <= 1)
                        {
                            newBlock.ChangeColor(Block.BlockColor.Bomb);
                        }
                    }

                    // While stone is active, rolls of 0 or 1 out of 10 (20%) turn the block to
                    // stone; this check comes after the bomb roll, so it can overwrite a bomb.
                    if (Monkify.stoneActivated == true)
                    {
                        roll = m_rand.Next(10);
                        if (roll <= 1)
                        {
                            newBlock.ChangeColor(Block.BlockColor.Stone);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empties a range without raising block events, so nothing is scored or revived.
        /// </summary>
        public void SetRowNull(ContentManager content, int startRow, int endRow, int startColumn, int endColumn)
        {
            for (int i = startRow; i < endRow; ++i)
            {
                for (int j = startColumn; j < endColumn; ++j)
                {
                    m_blocks[i * 15 + j] = null;
                }
            }
        }

        /// <summary>
        /// Explodes each occupied cell in the range; killNeighbors is passed to Explode unchanged.
        /// </summary>
        public void SetRowExplode(bool killNeighbors, ContentManager content, int startRow, int endRow, int startColumn, int endColumn)
        {
            for (int i = startRow; i < endRow; ++i)
            {
                for (int j = startColumn; j < endColumn; ++j)
                {
                    if (m_blocks[i * 15 + j] != null)
                        m_blocks[i * 15 + j].Explode(killNeighbors);
                }
            }
        }

        /// <summary>
        /// Builds credits blocks over the range. Cells left of textStart stay blank, and from
        /// textStart on each cell takes the next character of text until it runs out. text_n
        /// carries over between rows, so long text continues at textStart on the next row. Example:
        /// text "ABCDEFGHIJ", textStart 10, columns 0-15: row one holds A-E in columns 10-14, row
        /// two holds F-J. Colors come from blue, red and pink only, and no bombs are placed.
        /// </summary>
        public void SetRowCredits(ContentManager content, int startRow, int endRow, int startColumn, int endColumn, string text, int textStart)
        {
            int text_n = 0;

            for (int i = startRow; i < endRow; ++i)
            {
                for (int j = startColumn; j < endColumn; ++j)
                {
                    int rand = m_rand.Next(3);

                    Block newBlock = null;

                    if (j < textStart)
                    {
                        switch (rand)
                        {
                            case 0:
                                newBlock = new CreditsBlock(Block.BlockColor.Blue, j, i, 15, 12, m_blocks, "");
                                break;
                            case 1:
                                newBlock = new CreditsBlock(Block.BlockColor.Red, j, i, 15, 12, m_blocks, "");
                                break;
                            case 2:
                                newBlock = new CreditsBlock(Block.BlockColor.Pink, j, i, 15, 12, m_blocks, "");
                                break;
                        }
                    }
                    else if (j >= textStart && text_n < text.Length)
                    {
                        switch (rand)
                        {
                            case 0:
                                newBlock = new CreditsBlock(Block.BlockColor.Blue, j, i, 15, 12, m_blocks, Convert.ToString(text[text_n]));
                                break;
                            case 1:
                                newBlock = new CreditsBlock(Block.BlockColor.Red, j, i, 15, 12, m_blocks, Convert.ToString(text[text_n]));
                                break;
                            case 2:
                                newBlock = new CreditsBlock(Block.BlockColor.Pink, j, i, 15, 12, m_blocks, Convert.ToString(text[text_n]));
                                break;
                        }

                        text_n++;
                    }
                    else
                    {
                        switch (rand)
                        {
                            case 0:
                                newBlock = new CreditsBlock(Block.BlockColor.Blue, j, i, 15, 12, m_blocks, "");
                                break;
                            case 1:
                                newBlock = new CreditsBlock(Block.BlockColor.Red, j, i, 15, 12, m_blocks, "");
                                break;
                            case 2:
                                newBlock = new CreditsBlock(Block.BlockColor.Pink, j, i, 15, 12, m_blocks, "");
                                break;
                        }
                    }

                    m_blocks[i * 15 + j] = newBlock;

                    newBlock.m_blockDies += new BlockDiesDelegate(BlockDiesHandler);

                    // Stone still applies to credits blocks with the same 20% roll used by
                    // SetRowRandom.
                    if (Monkify.stoneActivated == true)
                    {
                        int roll = m_rand.Next(10);
                        if (roll <= 1)
                        {
                            newBlock.ChangeColor(Block.BlockColor.Stone);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each occupied cell, picks a random occupied cell (possibly the same one) and calls
        /// MixUp on it with the current block. The retry loop always ends because cell i itself is
        /// occupied and can be drawn.
        /// </summary>
        public void MixUp()
        {
            for (int i = 0; i < m_blocks.Count(); ++i)
            {
                if (m_blocks[i] != null)
                {
                    bool pickedValue = false;

                    while (!pickedValue)
                    {
                        int newIndex = m_rand.Next(m_blocks.Count());

                        if (m_blocks[newIndex] != null)
                        {
                            pickedValue = true;
                            m_blocks[newIndex].MixUp(m_blocks[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the grid, cursor, HUD and actors for the frame, after HandleTransitions has
        /// positioned the camera. All batches but the last use the camera view, so everything but
        /// the toucan slides with the screen.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            HandleTransitions(gameTime);

            // With blackout active the blocks are first drawn into the off-screen target, before
            // anything reaches the back buffer, because switching render targets can discard what
            // was already drawn there.
            if (Monkify.blackOutActivated)
            {
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, m_cam.View);
                DrawBlocksBlackOut(spriteBatch, true);
                spriteBatch.End();
            }

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, m_cam.View);
            m_background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
            spriteBatch.End();

            if (Monkify.blackOutActivated)
            {
                // Second blackout step: the target image is drawn over the background through the
                // shader, with the cursor position set as its spot.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, m_blackOut, m_cam.View);
                DrawBlocksBlackOut(spriteBatch, false);
                spriteBatch.End();
            }
            else
            {
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, m_cam.View);
                DrawBlocks(spriteBatch);
                spriteBatch.End();
            }

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, m_cam.View);
            // The cursor is drawn only during play, at the same 45-pixel cells offset by M_XOFFSET
            // and M_YOFFSET as the grid.
            if (currBehavior is PlayGameScreenBehavior)
                m_cursor.Draw(spriteBatch, new Vector2(m_cursorX * 45 + M_XOFFSET, m_cursorY * 45 + M_YOFFSET), Color.White);

            // Behaviors that draw their own overlays get Draw called after the grid and cursor.
            if (currBehavior is CountdownGameScreenBehavior)
                (currBehavior as CountdownGameScreenBehavior).Draw(spriteBatch);
            if (currBehavior is BonusGameScreenBehavior)
                (currBehavior as BonusGameScreenBehavior).Draw(spriteBatch);
            if (currBehavior is LionGameScreenBehavior)
                (currBehavior as LionGameScreenBehavior).Draw(spriteBatch);
            if (currBehavior is MonkeyLockedUpGameScreenBehavior)
                (currBehavior as MonkeyLockedUpGameScreenBehavior).Draw(spriteBatch);
            if (currBehavior is DrainGridGameScreenBehavior)
                (currBehavior as DrainGridGameScreenBehavior).Draw(spriteBatch);
            if (currBehavior is UnlockableObjectGameScreenBehavior)
                (currBehavior as UnlockableObjectGameScreenBehavior).Draw(spriteBatch);

            GameManager.gameText["Small"].Draw(GameManager.data.bombs.ToString(), new Vector2(1132, 270), Color.Black);

            if (!m_isCredits)
            {
                // Level 30 shows its number in red; the credits show "--" in place of a level.
                if (GameManager.data.currLevel != 30)
                    GameManager.gameText["Small"].Draw(GameManager.data.currLevel.ToString(), new Vector2(1120, 197), Color.Black);
                else
                    GameManager.gameText["Small"].Draw(GameManager.data.currLevel.ToString(), new Vector2(1120, 197), Color.Red);
            }
            else
            {
                GameManager.gameText["Small"].Draw("--", new Vector2(1120, 197), Color.Black);
            }

            // The score format adds thousands separators, so 12345 shows as "12,345".
            GameManager.gameText["Small"].Draw(String.Format("{0:#,##0}", GameManager.data.score), new Vector2(1087, 129), Color.Black);

            // The line count turns red at 3 or fewer, the same point at which HandleInput speeds
            // the music up.
            if (m_linesLeft <= 3)
                GameManager.gameText["Small"].Draw(m_linesLeft.ToString(), new Vector2(1053, 197), Color.Red);
            else
                GameManager.gameText["Small"].Draw(m_linesLeft.ToString(), new Vector2(1053, 197), Color.Black);

            if (currBehavior is PlayGameScreenBehavior)
                (currBehavior as PlayGameScreenBehavior).Draw(spriteBatch);

            m_monkey.Draw(spriteBatch, Vector2.Zero, Color.White);

            spriteBatch.End();

            // The toucan is drawn without the camera view, so it stays fixed on screen while the
            // grid slides.
            spriteBatch.Begin();
            m_toucan.Draw(spriteBatch);
            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }

        /// <summary>
        /// Sets the camera position from the screen state so the whole screen slides horizontally.
        /// When coming from the menu, a story screen or Info, transitionPosition is tied to the
        /// previous screen's progress. x = 1280 * (1 - transitionPosition) and the camera sits at
        /// 640 - x; at 0.25, x is 960 and the camera is at -320; at 1 it is at 640. Once active the
        /// camera snaps back to 640,360.
        /// </summary>
        private void HandleTransitions(GameTime gameTime)
        {
            if (currentScreenState == ScreenState.TransitionOn)
            {
                if (fromScreen is MainMenuScreen || fromScreen is DayOneStoryScreen || fromScreen is DayTwoStoryScreen || fromScreen is InfoScreen)
                {
                    transitionPosition = 1 - fromScreen.TransitionPosition;

                    float x = 1280 * (1.0f - transitionPosition);
                    m_cam.Position = new Vector2(640 - x, 360);
                }
            }

            if (currentScreenState == ScreenState.TransitionOff)
            {
                // When leaving for Info the camera moves by the same formula, driven by this
                // screen's own transition progress.
                if (toScreen is InfoScreen)
                    m_cam.Position = new Vector2(640 - 1280 * (1 - TransitionPosition), 360);
            }

            if (currentScreenState == ScreenState.Overlayed)
            {
                // While a won, lost or pause screen transitions off above this one, the camera
                // follows that screen's progress; m_dir decides whether the offset is subtracted
                // or added.
                if ((overlayedBy is WonLevelScreen && overlayedBy.CurrentScreenState == ScreenState.TransitionOff) ||
                    (overlayedBy is LoseLevelScreen && overlayedBy.CurrentScreenState == ScreenState.TransitionOff) ||
                    (overlayedBy is PauseScreen && overlayedBy.CurrentScreenState == ScreenState.TransitionOff))
                {
                    if (m_dir == CamDirection.Right)
                    {
                        TransitionPosition = overlayedBy.TransitionPosition;
                        m_cam.Position = new Vector2(640 - 1280 * (1 - TransitionPosition), 360);
                        // UpdateCamera runs again here because Draw happens after Update has
                        // already run the camera for this frame.
                        m_cam.UpdateCamera(gameTime);
                    }

                    if (m_dir == CamDirection.Left)
                    {
                        TransitionPosition = overlayedBy.TransitionPosition;
                        m_cam.Position = new Vector2(640 + 1280 * (1 - TransitionPosition), 360);
                        m_cam.UpdateCamera(gameTime);
                    }
                }
            }

            if (currentScreenState == ScreenState.Active)
            {
                m_cam.Position = new Vector2(640, 360);
            }
        }

        /// <summary>
        /// Draws the grid in three full passes (plain blocks, then mixing, then explosions), so
        /// mixing and explosion graphics always sit on top of every plain block.
        /// </summary>
        private void DrawBlocks(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < m_blocks.Count; ++i)
            {
                if (m_blocks[i] == null)
                    continue;

                if (m_blocks[i] != null)
                    m_blocks[i].Draw(spriteBatch, Color.White);
            }

            for (int i = 0; i < m_blocks.Count; ++i)
            {
                if (m_blocks[i] == null)
                    continue;

                if (m_blocks[i] != null)
                    m_blocks[i].DrawMixing(spriteBatch, Color.White);
            }

            for (int i = 0; i < m_blocks.Count; ++i)
            {
                if (m_blocks[i] == null)
                    continue;

                if (m_blocks[i] != null)
                    m_blocks[i].DrawExplode(spriteBatch, Color.White);
            }
        }

        /// <summary>
        /// With target true, renders the three block passes into m_blackOutTarget and then restores
        /// the back buffer. With target false, sets the shader's cursorSpot to the cursor's pixel
        /// position, applies its first pass and draws the stored image.
        /// </summary>
        private void DrawBlocksBlackOut(SpriteBatch spriteBatch, bool target)
        {
            if(target == true)
            {
                GameManager.graphics.GraphicsDevice.SetRenderTarget(m_blackOutTarget);

                GameManager.graphics.GraphicsDevice.Clear(Color.Transparent);

                for (int i = 0; i < m_blocks.Count; ++i)
                {
                    if (m_blocks[i] == null)
                        continue;

                    if (m_blocks[i] != null)
                        m_blocks[i].Draw(spriteBatch, Color.White);
                }

                for (int i = 0; i < m_blocks.Count; ++i)
                {
                    if (m_blocks[i] == null)
                        continue;

                    if (m_blocks[i] != null)
                        m_blocks[i].DrawMixing(spriteBatch, Color.White);
                }

                for (int i = 0; i < m_blocks.Count; ++i)
                {
                    if (m_blocks[i] == null)
                        continue;

                    if (m_blocks[i] != null)
                        m_blocks[i].DrawExplode(spriteBatch, Color.White);
                }

                GameManager.graphics.GraphicsDevice.SetRenderTarget(null);
            }
            else
            {
                float cursorX = m_cursorX * 45 + M_XOFFSET;
                float cursorY = m_cursorY * 45 + M_YOFFSET;

                m_blackOut.Parameters["cursorSpot"].SetValue(new Vector2(cursorX, cursorY));
                m_blackOut.CurrentTechnique.Passes[0].Apply();

                spriteBatch.Draw(m_blackOutTarget, Vector2.Zero, Color.White);
            }
        }

        /// <summary>
        /// Empties the grid and replaces the toucan. The new instance must be loaded and subscribed
        /// to m_passedMid again, because the old subscription belonged to the old object.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            m_blocks.Clear();

            m_toucan = new Toucan();
            m_toucan.LoadContent(content);
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);

            toucanComingIn = false;
        }

        /// <summary>
        /// Passes the reset on to the monkey, which LoadContent must already have created.
        /// </summary>
        public void ResetMonkey()
        {
            m_monkey.Reset();
        }
    }
}
