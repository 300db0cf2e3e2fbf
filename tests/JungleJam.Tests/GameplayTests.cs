using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Xunit;

namespace JungleJam.Tests
{
    /// <summary>
    /// The game itself: GameScreen and its behaviours, played with the virtual pad as a person
    /// plays them. Each test starts a level from the main menu as the Play sign does; where a person
    /// would need long play, the grid, a counter or a timer is set directly and the game takes it
    /// from there.
    /// </summary>
    [Collection("Game")]
    public class GameplayTests : IDisposable
    {
        const BindingFlags Fields = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        readonly GameData savedData;

        public GameplayTests()
        {
            savedData = GameHost.Run(() => GameManager.data);
        }

        public void Dispose()
        {
            GameHost.Run(() =>
            {
                GameManager.data = savedData;
                Monkify.EraseData();
                Monkify.Reset();
                Monkify.enabled = true;
                GameManager.audio.SetSongVariable("MusicSpeed", 50);
            });
        }

        #region Helpers

        static GameScreen Game { get { return (GameScreen)GameManager.screens.ScreenList["GameScreen"]; } }

        static Behavior Current { get { return (Behavior)Get(Game, "currBehavior"); } }

        static PlayGameScreenBehavior Play { get { return Current as PlayGameScreenBehavior; } }

        static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, Fields);
                if (field != null)
                    return field.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, Fields).SetValue(o, value);
        }

        static bool Is(string screen, Screen.ScreenState state)
        {
            return GameManager.screens.ScreenList[screen].CurrentScreenState == state;
        }

        static bool Settled()
        {
            IEnumerable<Screen> screens = GameManager.screens.ScreenList.Values;
            return screens.All(s => s.CurrentScreenState != Screen.ScreenState.TransitionOn &&
                                    s.CurrentScreenState != Screen.ScreenState.TransitionOff) &&
                   screens.Any(s => s.CurrentScreenState == Screen.ScreenState.Active);
        }

        /// <summary>
        /// Brings the game to the main menu alone from wherever the last test left it: every
        /// other screen still showing is swapped off to it.
        /// </summary>
        static void ToMainMenu()
        {
            GameHost.Until(Settled);
            GameHost.Run(() =>
            {
                List<Screen> showing = GameManager.screens.ScreenList.Values
                    .Where(s => s.myName != "MainMenu" && s.CurrentScreenState != Screen.ScreenState.Hidden).ToList();
                if (showing.Count > 0)
                    GameManager.screens.ResetScreen("MainMenu");
                foreach (Screen screen in showing)
                    GameManager.screens.SwapScreen(screen.myName, "MainMenu");
            });
            GameHost.Until(() => Settled() && Is("MainMenu", Screen.ScreenState.Active) &&
                GameManager.screens.ScreenList.Values.Count(s => s.CurrentScreenState != Screen.ScreenState.Hidden) == 1);
        }

        /// <summary>
        /// A fresh game at the given level, started from the main menu as the Play sign starts it.
        /// </summary>
        static void StartLevel(int level)
        {
            VirtualPad.Connect();
            ToMainMenu();
            GameHost.Run(() =>
            {
                Monkify.EraseData();
                Monkify.Reset();
                Monkify.enabled = true;
                GameManager.data = new GameData { currLevel = level, gameStarted = true, cursorSpeed = 5 };
                GameManager.screens.ResetScreen("GameScreen");
                GameManager.screens.SwapScreen("MainMenu", "GameScreen", "MainMenu");
            });
        }

        static void StartPlaying(int level)
        {
            StartLevel(level);
            GameHost.Until(() => Play != null && Is("GameScreen", Screen.ScreenState.Active));
        }

        static readonly Dictionary<char, Block.BlockColor> colours = new Dictionary<char, Block.BlockColor>
        {
            { 'B', Block.BlockColor.Blue }, { 'Y', Block.BlockColor.Yellow }, { 'R', Block.BlockColor.Red },
            { 'P', Block.BlockColor.Pink }, { 'O', Block.BlockColor.Orange }, { 'S', Block.BlockColor.Stone },
            { 'X', Block.BlockColor.Bomb },
        };

        /// <summary>
        /// Lays blocks as the grid's rows would hold them: the rows given are the bottom ones, top
        /// to bottom, one letter a cell (B blue, Y yellow, R red, P pink, O orange, S stone, X bomb,
        /// '.' empty); every other cell is emptied. Runs on the game thread.
        /// </summary>
        static void Lay(params string[] rows)
        {
            GameScreen game = Game;
            for (int i = 0; i < 180; i++)
                game.m_blocks[i] = null;
            for (int r = 0; r < rows.Length; r++)
            {
                int y = 12 - rows.Length + r;
                for (int x = 0; x < 15; x++)
                {
                    if (rows[r][x] == '.')
                        continue;
                    Block block = new Block(colours[rows[r][x]], x, y, 15, 12, game.m_blocks);
                    block.m_blockDies += game.BlockDiesHandler;
                    game.m_blocks[y * 15 + x] = block;
                }
            }
        }

        /// <summary>
        /// One grid row as letters, '.' for an empty cell and '?' for a block of another colour.
        /// </summary>
        static string Row(int y)
        {
            char[] row = new char[15];
            for (int x = 0; x < 15; x++)
            {
                Block block = Game.m_blocks[y * 15 + x];
                row[x] = block == null ? '.' : colours.FirstOrDefault(c => c.Value == block.GetColor()).Key;
                if (row[x] == '\0')
                    row[x] = '?';
            }
            return new string(row);
        }

        static Point Cursor()
        {
            return new Point((int)Get(Game, "m_cursorX"), (int)Get(Game, "m_cursorY"));
        }

        static void PutCursor(int x, int y)
        {
            Set(Game, "m_cursorX", x);
            Set(Game, "m_cursorY", y);
        }

        /// <summary>
        /// The song's MusicSpeed variable as the audio engine holds it.
        /// </summary>
        static float MusicSpeed()
        {
            Cue song = (Cue)Get(Get(GameManager.audio, "song"), "myCue");
            return song.GetVariable("MusicSpeed");
        }

        static void PullTrigger(int axis)
        {
            VirtualPad.Axis(axis, 32767);
            GameHost.Frames(2);
            VirtualPad.Axis(axis, 0);
            GameHost.Frames(2);
        }

        #endregion

        #region A level starts

        [Fact]
        public void LevelStartsWithItsSettingsAndSceneThenFillsCountsDownAndPlays()
        {
            VirtualPad.Connect();
            ToMainMenu();

            // A play-through from level 1 to 42, each level set up by the swap from the main menu.
            Dictionary<int, string> scenes = new Dictionary<int, string>();
            Dictionary<int, string> settings = new Dictionary<int, string>();
            GameHost.Run(() =>
            {
                Monkify.EraseData();
                GameManager.data = new GameData { gameStarted = true };
                for (int level = 1; level <= 42; level++)
                {
                    GameManager.data.currLevel = level;
                    GameManager.screens.ResetScreen("GameScreen");
                    GameManager.screens.SwapScreen("MainMenu", "GameScreen", "MainMenu");
                    scenes[level] = Current.GetType().Name;
                    GameData d = GameManager.data;
                    settings[level] = Game.m_linesLeft + "/" + Game.m_startLines + " " +
                        (d.pinkEnabled ? "P" : "") + (d.turqEnabled ? "T" : "") + (d.greenEnabled ? "G" : "") +
                        (d.bombsEnabled ? " bombs 1/" + d.bombRatio : "") + " " +
                        (Monkify.stoneEnabled ? "S" : "") + (Monkify.speedEnabled ? "F" : "") +
                        (Monkify.blackOutEnabled ? "B" : "") + (Monkify.inverseEnabled ? "I" : "") +
                        " " + Monkify.stoneTotalTime.TotalSeconds + "s x" + Monkify.gravityTotalRepeat +
                        (Monkify.enabled ? "" : " no monkey");
                }
            });

            int[] unlocks = { 3, 11, 21, 29 };
            int[] caged = { 5, 10, 15, 20, 25, 35 };
            for (int level = 1; level <= 42; level++)
                Assert.Equal(unlocks.Contains(level) ? "UnlockableObjectGameScreenBehavior" :
                             caged.Contains(level) ? "MonkeyLockedUpGameScreenBehavior" : "FillGridGameScreenBehavior",
                             scenes[level]);
            Assert.Equal("20/4   15s x3", settings[1]);
            Assert.Equal("20/4 P  15s x3", settings[3]);
            Assert.Equal("20/4 P  15s x3 no monkey", settings[5]);
            Assert.Equal("40/5 P bombs 1/400  15s x3", settings[11]);
            Assert.Equal("40/5 P bombs 1/400 SF 15s x3", settings[12]);
            Assert.Equal("50/6 P bombs 1/200 SF 15s x3", settings[21]);
            Assert.Equal("50/6 P bombs 1/200 SFBI 20s x4", settings[22]);
            Assert.Equal("50/6 PT bombs 1/100 SFBI 20s x4", settings[29]);
            Assert.Equal("80/7 PTG bombs 1/100 SFBI 40s x8 no monkey", settings[35]);
            Assert.Equal("100/8 PTG bombs 1/100 SFBI 60s x12", settings[42]);

            // Level 3 from the start: the pink blocks' unlock scene, then the grid fills.
            StartLevel(3);
            GameHost.Until(() => Current is UnlockableObjectGameScreenBehavior);
            GameHost.Until(() => Current is FillGridGameScreenBehavior, 600);

            // Level 5: the caged monkey, then the fill, the 3-2-1 countdown and play.
            StartLevel(5);
            GameHost.Until(() => Current is MonkeyLockedUpGameScreenBehavior);
            GameHost.Until(() => Current is FillGridGameScreenBehavior, 900);
            GameHost.Until(() => Current is CountdownGameScreenBehavior, 120);
            long countdownFrom = GameHost.Run(() => GameHost.FrameCount);
            Assert.Equal(45, GameHost.Run(() => Game.NumBlocks()));
            Assert.Equal("...............", GameHost.Run(() => Row(8)));
            Assert.Matches("^[BYRP]{15}$", GameHost.Run(() => Row(9)));
            GameHost.Until(() => Play != null, 240);
            long countdown = GameHost.Run(() => GameHost.FrameCount) - countdownFrom;
            Assert.InRange(countdown, 175, 185);
            Assert.Equal(20, GameHost.Run(() => Play.m_linesLeft));
            Assert.InRange(GameHost.Run(() => Play.m_levelTimeLeft.TotalSeconds), 139.9, 140);
        }

        #endregion

        #region Play

        [Fact]
        public void PlayMovesTheCursorRemovesGroupsPushesRowsAndSpendsBombs()
        {
            StartPlaying(1);
            GameHost.Run(() =>
            {
                Lay("YOYORRBBBOYOYOY");
                PutCursor(7, 11);
                GameManager.data.score = 0;
            });

            // The D-pad moves the cursor one cell every 13 - cursorSpeed + 1 frames while held.
            VirtualPad.Hold(Buttons.DPadLeft, true);
            List<long> moves = new List<long>();
            int x = 7;
            while (moves.Count < 3)
            {
                Point now = GameHost.Run(() => Cursor());
                if (now.X != x)
                {
                    moves.Add(GameHost.Run(() => GameHost.FrameCount));
                    x = now.X;
                }
            }
            VirtualPad.Hold(Buttons.DPadLeft, false);
            GameHost.Frames(2);
            Assert.Equal(new Point(4, 11), GameHost.Run(() => Cursor()));
            Assert.InRange(moves[2] - moves[1], 8, 10);

            // A on a pair of reds: they stay and count as a miss.
            VirtualPad.Press(Buttons.A);
            Assert.Equal("YOYORRBBBOYOYOY", GameHost.Run(() => Row(11)));
            Assert.Equal(0, GameHost.Run(() => GameManager.data.score));
            Assert.Equal(0f, GameHost.Run(() => Game.m_accuracy));

            // The stick moves it too; A on the three blues removes them for 10 points each.
            VirtualPad.Axis(0, 32767);
            GameHost.Until(() => Cursor().X == 7);
            VirtualPad.Axis(0, 0);
            GameHost.Frames(2);
            VirtualPad.Press(Buttons.A);
            Assert.Equal(30, GameHost.Run(() => GameManager.data.score));
            Assert.Equal(50f, GameHost.Run(() => Game.m_accuracy));
            GameHost.Frames(30);
            Assert.Equal(12, GameHost.Run(() => Game.NumBlocks()));

            // A new row arrives when the row timer runs out and pushes the grid up.
            GameHost.Run(() => Set(Play, "m_newRowTimeLeft", TimeSpan.FromSeconds(0.1)));
            GameHost.Until(() => Game.m_linesLeft == 19, 30);
            Assert.Equal(27, GameHost.Run(() => Game.NumBlocks()));
            Assert.Equal(15, GameHost.Run(() => Row(11).Count(c => c != '.')));
            Assert.InRange(GameHost.Run(() => ((TimeSpan)Get(Play, "m_newRowTimeLeft")).TotalSeconds), 6.9, 7);

            // LB pushes one at once.
            VirtualPad.Press(Buttons.LeftShoulder);
            Assert.Equal(18, GameHost.Run(() => Play.m_linesLeft));
            Assert.Equal(42, GameHost.Run(() => Game.NumBlocks()));

            // LT spends a bomb from stock on the cursor's block and its neighbours.
            GameHost.Run(() =>
            {
                Lay("......RYR......",
                    "YOYOYOYOYOYOYOY");
                PutCursor(7, 11);
                GameManager.data.bombs = 2;
            });
            PullTrigger(4);
            Assert.Equal(1, GameHost.Run(() => GameManager.data.bombs));
            GameHost.Frames(20);
            // The emptied columns close up, as they do after any removal.
            Assert.Equal("..YOYOYOOYOYOY.", GameHost.Run(() => Row(11)));
            Assert.Equal(12, GameHost.Run(() => Game.NumBlocks()));

            // A on a bomb block explodes it and its neighbours; the emptied board brings the
            // all-clear banana's 1000 points.
            GameHost.Run(() =>
            {
                Lay(".......Y.......",
                    "......OXR......");
                PutCursor(7, 11);
            });
            VirtualPad.Press(Buttons.A);
            GameHost.Until(() => Game.NumBlocks() == 0, 30);
            Assert.Equal(30, GameHost.Run(() => GameManager.data.score));
            GameHost.Until(() => GameManager.data.score == 1030, 300);

            // Near the end the music speeds up.
            GameHost.Run(() =>
            {
                GameManager.audio.SetSongVariable("MusicSpeed", 50);
                Play.m_linesLeft = 4;
            });
            VirtualPad.Press(Buttons.RightShoulder);
            GameHost.Run(() => Set(Play, "m_newRowTimeLeft", TimeSpan.FromSeconds(0.1)));
            GameHost.Until(() => Game.m_linesLeft == 2, 30);
            Assert.Equal(75f, GameHost.Run(() => MusicSpeed()));
        }

        #endregion

        #region Win

        [Fact]
        public void WinningDrainsTheGridTalliesTheBonusAndNextStartsTheNextLevel()
        {
            StartPlaying(1);
            GameHost.Run(() =>
            {
                GameManager.data.score = 100;
                GameManager.data.bombs = 0;
                Game.m_bombsEarned = 0;
                Lay("YOYOYOYOYOYOYOY",
                    "OYOYOYOYOYOYOYO");
                Play.m_linesLeft = 1;
            });

            // The last line: the counter reaches zero and the grid drains.
            VirtualPad.Press(Buttons.LeftShoulder);
            GameHost.Until(() => Current is DrainGridGameScreenBehavior, 10);
            Assert.Equal(30, GameHost.Run(() => Game.m_blocksLeft));
            GameHost.Until(() => Current is BonusGameScreenBehavior, 400);
            Assert.Equal(0, GameHost.Run(() => Game.NumBlocks()));

            // The tally: accuracy 100% gives 1000, efficiency (180 - 30) * 5 = 750, and the bomb
            // earned by the win.
            GameHost.Until(() => Is("WonLevel", Screen.ScreenState.Active), 900);
            Assert.Equal(100 + 1000 + 750, GameHost.Run(() => GameManager.data.score));
            Assert.Equal(1, GameHost.Run(() => GameManager.data.bombs));
            // The bombs banana, the last, has gone for good and does not fly again.
            object bombsBanana = GameHost.Run(() => Get(Current, "m_bombsBanana"));
            Assert.Equal("None", GameHost.Run(() => Get(Get(bombsBanana, "currBehavior"), "m_currState").ToString()));

            // Next starts level 2.
            VirtualPad.Press(Buttons.A);
            GameHost.Until(() => Is("GameScreen", Screen.ScreenState.Active));
            Assert.Equal(2, GameHost.Run(() => GameManager.data.currLevel));
            Assert.True(GameHost.Run(() => Current is FillGridGameScreenBehavior));
            Assert.Equal(20, GameHost.Run(() => Game.m_linesLeft));

            // Menu after the last level, in the bought game: play starts again at level 1. (The
            // main menu underneath loads any saved game once trial mode is off.)
            GameHost.Run(() =>
            {
                Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = false;
                GameManager.screens.SwapScreen(Game.myName, "WonLevel");
            });
            try
            {
                GameHost.Until(() => Is("WonLevel", Screen.ScreenState.Active));
                GameHost.Run(() => GameManager.data.currLevel = 30);
                VirtualPad.Press(Buttons.DPadDown);
                VirtualPad.Press(Buttons.A);
                Assert.Equal(1, GameHost.Run(() => GameManager.data.currLevel));
                GameHost.Until(() => Is("MainMenu", Screen.ScreenState.Active));
            }
            finally
            {
                GameHost.Run(() => Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = true);
            }
        }

        #endregion

        #region Lose

        [Fact]
        public void LosingExplodesTheRowsAndTheLionRoarsThenRetryRestoresTheLevelStart()
        {
            StartPlaying(2);
            GameHost.Run(() => Game.m_initialBombs = GameManager.data.bombs = 2);
            int startScore = GameHost.Run(() => Game.m_initialScore);

            // Score and a bomb spent during the level.
            GameHost.Run(() =>
            {
                Lay("YOYOBBBOYOYOYOY");
                PutCursor(5, 11);
            });
            VirtualPad.Press(Buttons.A);
            PullTrigger(5);
            Assert.Equal(startScore + 30, GameHost.Run(() => GameManager.data.score));
            Assert.Equal(1, GameHost.Run(() => GameManager.data.bombs));

            // Rows pushed until one settles in the top row.
            while (GameHost.Run(() => Play != null))
                VirtualPad.Press(Buttons.LeftShoulder);
            Assert.True(GameHost.Run(() => Current is ExplodeGameScreenBehavior));
            GameHost.Until(() => Current is LionGameScreenBehavior, 400);
            GameHost.Until(() => Game.NumBlocks() == 0, 20);
            GameHost.Until(() => GameManager.audio.IsSoundPlaying("Lion"), 400);
            GameHost.Until(() => Is("LoseLevel", Screen.ScreenState.Active), 400);

            // Retry: the level again, with the score and bombs it started with.
            VirtualPad.Press(Buttons.A);
            GameHost.Until(() => Is("GameScreen", Screen.ScreenState.Active));
            Assert.Equal(startScore, GameHost.Run(() => GameManager.data.score));
            Assert.Equal(2, GameHost.Run(() => GameManager.data.bombs));
            Assert.Equal(2, GameHost.Run(() => GameManager.data.currLevel));
            GameHost.Until(() => Play != null, 400);

            // Lost again, Menu goes to the main menu.
            GameHost.Run(() => Lay(Enumerable.Repeat(".......Y.......", 12).ToArray()));
            GameHost.Until(() => Is("LoseLevel", Screen.ScreenState.Active), 900);
            VirtualPad.Press(Buttons.DPadDown);
            VirtualPad.Press(Buttons.A);
            GameHost.Until(() => Is("MainMenu", Screen.ScreenState.Active));
        }

        #endregion

        #region Scrolling

        [Fact]
        public void ScrolledRowsWrapTheirEdgeBlockWithinTheRow()
        {
            StartPlaying(1);
            Block[] upper = null, lower = null;
            GameHost.Run(() =>
            {
                Lay("BBYYRROOPPBBYYR",
                    "YOYORRBBBOYOYOP");
                upper = Game.m_blocks.GetRange(150, 15).ToArray();
                lower = Game.m_blocks.GetRange(165, 15).ToArray();
                foreach (Block block in upper)
                    block.Scroll(Block.ScrollState.Right);
                foreach (Block block in lower)
                    block.Scroll(Block.ScrollState.Left);
            });
            GameHost.Frames(10);
            Assert.Equal("RBBYYRROOPPBBYY", GameHost.Run(() => Row(10)));
            Assert.Equal("OYORRBBBOYOYOPY", GameHost.Run(() => Row(11)));
            Assert.Equal(0, upper[14].m_x);
            Assert.Equal(14, lower[0].m_x);

            // With gravity reversed the rows sit at the top; the top row wraps as well.
            GameHost.Run(() =>
            {
                Monkify.gravityDirection = false;
                Lay(new[] { "BBYYRROOPPBBYYR", "YOYORRBBBOYOYOP" }.Concat(Enumerable.Repeat("...............", 10)).ToArray());
                foreach (Block block in Game.m_blocks.GetRange(0, 30).ToArray())
                    block.Scroll(Block.ScrollState.Left);
            });
            GameHost.Frames(10);
            Assert.Equal("BYYRROOPPBBYYRB", GameHost.Run(() => Row(0)));
            Assert.Equal("OYORRBBBOYOYOPY", GameHost.Run(() => Row(1)));
        }

        #endregion

        #region Pause

        /// <summary>
        /// Marks the window active or not, as the platform does when it gains or loses focus.
        /// </summary>
        static void WindowActive(bool active)
        {
            object platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", Fields).GetValue(GameHost.Game);
            platform.GetType().GetProperty("IsActive").SetValue(platform, active);
        }

        static TimeSpan RowTimer()
        {
            return (TimeSpan)Get(Play, "m_newRowTimeLeft");
        }

        [Fact]
        public void PauseStopsPlayOnStartALostPadOrAnInactiveWindowAndResumesOrLeaves()
        {
            StartPlaying(1);

            // Start pauses: the game stands still under the pause menu.
            VirtualPad.Press(Buttons.Start);
            GameHost.Until(() => Is("Pause", Screen.ScreenState.Active), 120);
            string grid = GameHost.Run(() => Row(9) + Row(10) + Row(11));
            TimeSpan paused = GameHost.Run(() => RowTimer());
            GameHost.Frames(30);
            Assert.Equal(paused, GameHost.Run(() => RowTimer()));

            // Start on Resume goes on with the same grid.
            VirtualPad.Press(Buttons.Start);
            GameHost.Until(() => Is("GameScreen", Screen.ScreenState.Active), 120);
            Assert.Equal(grid, GameHost.Run(() => Row(9) + Row(10) + Row(11)));
            GameHost.Frames(10);
            Assert.True(GameHost.Run(() => RowTimer()) < paused);

            // A pad pulled out pauses; plugged back, Resume goes on.
            VirtualPad.Disconnect();
            GameHost.Until(() => Is("Pause", Screen.ScreenState.Active), 120);
            VirtualPad.Connect();
            VirtualPad.Press(Buttons.Start);
            GameHost.Until(() => Is("GameScreen", Screen.ScreenState.Active), 120);

            // So does a window that loses focus.
            try
            {
                GameHost.Run(() => WindowActive(false));
                GameHost.Until(() => Is("Pause", Screen.ScreenState.Active), 120);
            }
            finally
            {
                GameHost.Run(() => WindowActive(true));
            }

            // Menu leaves for the main menu.
            VirtualPad.Press(Buttons.DPadDown);
            VirtualPad.Press(Buttons.Start);
            GameHost.Until(() => Is("MainMenu", Screen.ScreenState.Active), 120);
            Assert.True(GameHost.Run(() => Is("GameScreen", Screen.ScreenState.Hidden)));
        }

        #endregion

        #region The monkey and Monkify

        static readonly Dictionary<MonkifyBehavior.MonkifyType, Func<bool>> activated = new Dictionary<MonkifyBehavior.MonkifyType, Func<bool>>
        {
            { MonkifyBehavior.MonkifyType.Gravity, () => Monkify.gravityActivated },
            { MonkifyBehavior.MonkifyType.MixUp, () => Monkify.mixActivated },
            { MonkifyBehavior.MonkifyType.Stone, () => Monkify.stoneActivated },
            { MonkifyBehavior.MonkifyType.Speed, () => Monkify.speedActivated },
            { MonkifyBehavior.MonkifyType.BlackOut, () => Monkify.blackOutActivated },
            { MonkifyBehavior.MonkifyType.Inverse, () => Monkify.inverseActivated },
        };

        /// <summary>
        /// Draws the game screen once into the back buffer and reads the pixel at the centre of
        /// the grid cell (x, y).
        /// </summary>
        static Color DrawnCell(int x, int y)
        {
            GameHost.Device.Clear(Color.Black);
            Game.Draw(GameManager.spriteBatch, GameManager.primitiveBatch, new GameTime());
            Color[] pixel = new Color[1];
            GameHost.Device.GetBackBufferData(new Rectangle(x * 45 + 302, y * 45 + 114, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        [Fact]
        public void MonkeyStartsAnUnlockedMonkifyForItsTimeAndEachChangesPlay()
        {
            // Level 12 has gravity, mix up, stone and speed unlocked.
            StartPlaying(12);
            Monkey monkey = GameHost.Run(() => (Monkey)Get(Game, "m_monkey"));

            // The monkey's countdown runs out (a wave instead sends it round again).
            GameHost.Until(() =>
            {
                if (Get(monkey, "currBehavior") is MonkifyBehavior)
                    return true;
                monkey.timeTilMonkify = TimeSpan.Zero;
                return false;
            }, 300);
            Assert.InRange(GameHost.Run(() => monkey.timeTilMonkify.TotalSeconds), 19.9, 29);
            MonkifyBehavior.MonkifyType type = GameHost.Run(() => (MonkifyBehavior.MonkifyType)Get(Get(monkey, "currBehavior"), "m_currMonkify"));
            Assert.True(type <= MonkifyBehavior.MonkifyType.Speed);

            // The panel's button for it pulses, and the effect starts when the monkey has risen.
            Sprite button = GameHost.Run(() => (Sprite)Get(Get(monkey, "m_buttonBehavior"), "m_button"));
            string[] buttons = { "m_gravity", "m_mixUp", "m_stone", "m_speed" };
            Assert.Same(GameHost.Run(() => Get(monkey, buttons[(int)type])), button);
            GameHost.Until(() => activated[type](), 200);
            Assert.Equal(1, GameHost.Run(() => activated.Values.Count(a => a())));

            // It lasts its time: 15 seconds, or three repeats of 5 seconds; cut short here.
            GameHost.Run(() =>
            {
                switch (type)
                {
                    case MonkifyBehavior.MonkifyType.Stone:
                        Assert.InRange(Monkify.stoneTimeLeft.TotalSeconds, 14.5, 15);
                        Monkify.stoneTimeLeft = TimeSpan.FromSeconds(0.1);
                        break;
                    case MonkifyBehavior.MonkifyType.Speed:
                        Assert.InRange(Monkify.speedTimeLeft.TotalSeconds, 14.5, 15);
                        Monkify.speedTimeLeft = TimeSpan.FromSeconds(0.1);
                        break;
                    case MonkifyBehavior.MonkifyType.Gravity:
                        Assert.Equal(2, Monkify.gravityRepeatLeft);
                        Monkify.gravityRepeatLeft = 0;
                        Monkify.gravityTimeLeft = TimeSpan.FromSeconds(0.1);
                        break;
                    default:
                        Assert.Equal(2, Monkify.mixRepeatLeft);
                        Monkify.mixRepeatLeft = 0;
                        Monkify.mixTimeLeft = TimeSpan.FromSeconds(0.1);
                        break;
                }
            });
            GameHost.Until(() => !activated[type](), 30);
            GameHost.Run(() => Monkify.Reset());

            // Gravity flips the grid to the top and, flipped again, back down.
            GameHost.Run(() =>
            {
                Lay("YOYOYOYOYOYOYOY");
                Monkify.gravityInterval = TimeSpan.FromSeconds(1.5);
                Monkify.gravityRepeatLeft = 2;
                Monkify.gravityTimeLeft = TimeSpan.Zero;
                Monkify.gravityActivated = true;
            });
            GameHost.Until(() => Row(0) == "YOYOYOYOYOYOYOY", 90);
            GameHost.Until(() => !Monkify.gravityActivated, 120);
            GameHost.Until(() => Row(11) == "YOYOYOYOYOYOYOY", 90);

            // Mix up swaps the blocks about.
            GameHost.Run(() =>
            {
                Lay("BBBBBBBBBBBBBBB", "YYYYYYYYYYYYYYY");
                Monkify.mixRepeatLeft = 1;
                Monkify.mixInterval = TimeSpan.FromSeconds(0.2);
                Monkify.mixTimeLeft = TimeSpan.Zero;
                Monkify.mixActivated = true;
            });
            GameHost.Frames(30);
            Assert.NotEqual("YYYYYYYYYYYYYYY", GameHost.Run(() => Row(11)));
            Assert.Equal(30, GameHost.Run(() => Game.NumBlocks()));
            Assert.False(GameHost.Run(() => Monkify.mixActivated));

            // Stone turns some blocks of new rows to stone.
            GameHost.Run(() =>
            {
                Lay("YOYOYOYOYOYOYOY");
                Monkify.stoneActivated = true;
            });
            for (int i = 0; i < 3; i++)
                VirtualPad.Press(Buttons.LeftShoulder);
            Assert.Contains('S', GameHost.Run(() => Row(9) + Row(10) + Row(11)));
            GameHost.Run(() => Monkify.stoneActivated = false);

            // Speed halves the time to the next row.
            GameHost.Run(() =>
            {
                Monkify.speedActivated = true;
                Set(Play, "m_newRowTimeLeft", TimeSpan.FromSeconds(0.05));
            });
            GameHost.Frames(5);
            Assert.InRange(GameHost.Run(() => RowTimer().TotalSeconds), 3.3, 3.5);
            GameHost.Run(() => Monkify.speedActivated = false);

            // Black-out leaves only the blocks around the cursor to be seen.
            GameHost.Run(() =>
            {
                Lay("YOYOYOYOYOYOYOY");
                PutCursor(7, 11);
            });
            GameHost.Frames(2);
            Assert.NotEqual(Color.Black, GameHost.Run(() => DrawnCell(0, 11)));
            GameHost.Run(() => Monkify.blackOutActivated = true);
            Assert.Equal(Color.Black, GameHost.Run(() => DrawnCell(0, 11)));
            Assert.NotEqual(Color.Black, GameHost.Run(() => DrawnCell(7, 11)));
            GameHost.Run(() => Monkify.blackOutActivated = false);

            // Inverse turns the controls round.
            GameHost.Run(() =>
            {
                PutCursor(7, 5);
                Monkify.inverseActivated = true;
            });
            VirtualPad.Press(Buttons.DPadLeft);
            VirtualPad.Press(Buttons.DPadUp);
            Assert.Equal(new Point(8, 6), GameHost.Run(() => Cursor()));

            // A wave instead: the monkey rises, waits and sinks back below the screen, where it
            // stays.
            GameHost.Run(() =>
            {
                MonkeyPopupBehavior popup = new MonkeyPopupBehavior(monkey);
                GameTime step = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1));
                for (int i = 0; i < 80; i++)
                    popup.Execute(step);
                Assert.Equal(920f, monkey.m_position.Y);
            });
        }

        #endregion

        #region The credits round

        /// <summary>
        /// The letters on one grid row, a space for a letter block without one and '?' for any
        /// other cell.
        /// </summary>
        static string Letters(int y)
        {
            return string.Concat(Enumerable.Range(0, 15).Select(x =>
            {
                CreditsBlock block = Game.m_blocks[y * 15 + x] as CreditsBlock;
                string letter = block == null ? "?" : (string)Get(block, "m_letter");
                return letter == "" ? " " : letter;
            }));
        }

        [Fact]
        public void CreditsFromInfoBuildLetterBlocksAndBGoesBackToInfo()
        {
            VirtualPad.Connect();
            ToMainMenu();
            GameHost.Run(() =>
            {
                Monkify.EraseData();
                GameManager.screens.ResetScreen("Info");
                GameManager.screens.SwapScreen("MainMenu", "Info", "MainMenu");
            });
            GameHost.Until(() => Is("Info", Screen.ScreenState.Active), 120);

            // The credits sign: the toucan fetches it and the round starts.
            while (GameHost.Run(() => ((MenuScreen)GameManager.screens.ScreenList["Info"]).selectedEntry) != (int)InfoScreenMenuEntries.Credits)
                VirtualPad.Press(Buttons.DPadDown);
            VirtualPad.Press(Buttons.A);
            GameHost.Until(() => Is("GameScreen", Screen.ScreenState.Active) && Current is CountdownGameScreenBehavior, 300);
            Assert.True(GameHost.Run(() => Game.m_isCredits));
            string[] rows = GameHost.Run(() => Enumerable.Range(3, 9).Select(Letters).ToArray());
            Assert.Equal(new[]
            {
                "               ",
                "    Programmer ",
                " Sam Pryce     ",
                "               ",
                " Game Designer ",
                "   Nora Pryce  ",
                "               ",
                "Music From     ",
                "Incompetech.com",
            }, rows);

            // Rows pushed in play carry on with the credits.
            GameHost.Until(() => Play != null, 240);
            VirtualPad.Press(Buttons.LeftShoulder);
            VirtualPad.Press(Buttons.RightShoulder);
            Assert.Equal("Audio Manager  ", GameHost.Run(() => Letters(11)));

            // B: the toucan flies in and takes the player back to Info.
            VirtualPad.Press(Buttons.B);
            GameHost.Until(() => Is("Info", Screen.ScreenState.Active), 300);
            Assert.Equal(0, GameHost.Run(() => Game.m_blocks.Count));
        }

        #endregion
    }
}
