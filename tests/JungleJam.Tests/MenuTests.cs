using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Xunit;

namespace JungleJam.Tests
{
    /// <summary>
    /// Moves the running game between screens as a player does, for the menu and story tests.
    /// </summary>
    internal static class Menus
    {
        internal static Screen Named(string name)
        {
            return GameManager.screens.ScreenList[name];
        }

        internal static Screen.ScreenState State(string name)
        {
            return GameHost.Run(() => Named(name).CurrentScreenState);
        }

        /// <summary>
        /// Waits till the named screen is active and every other screen is hidden or under it.
        /// </summary>
        internal static void WaitShown(string name)
        {
            try
            {
                GameHost.Until(() => Named(name).CurrentScreenState == Screen.ScreenState.Active &&
                    GameManager.screens.ScreenList.Values.All(s => s == Named(name) ||
                        s.CurrentScreenState == Screen.ScreenState.Hidden ||
                        s.CurrentScreenState == Screen.ScreenState.Overlayed), 900);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException(name + " did not show; showing: " + GameHost.Run(() => string.Join(", ",
                    GameManager.screens.ScreenList.Values.Where(s => s.CurrentScreenState != Screen.ScreenState.Hidden)
                        .Select(s => s.myName + " " + s.CurrentScreenState + " " + s.TransitionPosition))), e);
            }
        }

        /// <summary>
        /// Swaps from the screen showing to the named one, reset and with its menu on the first
        /// entry, and waits till it shows.
        /// </summary>
        internal static void GoTo(string name)
        {
            // Waits till one screen is active and none is moving: the company video and the title
            // are both active at the start.
            GameHost.Until(() => GameManager.screens.ScreenList.Values.Count(s => s.CurrentScreenState == Screen.ScreenState.Active) == 1 &&
                GameManager.screens.activeScreen.CurrentScreenState == Screen.ScreenState.Active &&
                GameManager.screens.ScreenList.Values.All(s => s.CurrentScreenState != Screen.ScreenState.TransitionOn &&
                    s.CurrentScreenState != Screen.ScreenState.TransitionOff));
            GameHost.Run(() =>
            {
                GameManager.screens.ResetScreen(name);
                GameManager.screens.SwapScreen(GameManager.screens.activeScreen.myName, name);
                if (Named(name) is MenuScreen menu)
                    menu.selectedEntry = 0;
            });
            WaitShown(name);
        }

        /// <summary>
        /// Shows WonLevel over the game screen, as winning a level does.
        /// </summary>
        internal static void WinLevel()
        {
            GameHost.Run(() => GameManager.screens.SwapScreen("GameScreen", "WonLevel"));
            WaitShown("WonLevel");
        }

        internal static void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
                GameHost.Press(key);
        }

        internal static int Selected(string name)
        {
            return GameHost.Run(() => ((MenuScreen)Named(name)).selectedEntry);
        }

        /// <summary>
        /// The player's save as a later start would read it, or null.
        /// </summary>
        internal static GameData Saved()
        {
            return GameHost.Run(() =>
            {
                DeviceManager devices = new DeviceManager(GameHost.Game);
                devices.ShowStorageDevice();
                return devices.LoadGame("JungleJam Data", GameManager.mainPlayer.Gamertag());
            });
        }
    }

    /// <summary>
    /// Starts each test from a new game in trial mode, and puts back the game data, the trial
    /// switches and the save folder after it.
    /// </summary>
    public abstract class FreshGameTest : IDisposable
    {
        readonly GameData savedData;

        protected FreshGameTest()
        {
            savedData = GameHost.Run(() => GameManager.data);
            GameHost.Run(() =>
            {
                GameManager.data = new GameData { cursorSpeed = 8 };
                // Set by any earlier test that started from the title in trial mode.
                Game.trial = false;
            });
        }

        /// <summary>
        /// Turns the game into the bought game for the rest of the test.
        /// </summary>
        protected static void FullGame()
        {
            GameHost.Run(() => Guide.SimulateTrialMode = false);
        }

        public void Dispose()
        {
            GameHost.Run(() =>
            {
                GameManager.data = savedData;
                Guide.SimulateTrialMode = true;
                Game.trial = false;
                string save = System.IO.Path.Combine(Environment.GetEnvironmentVariable("JUNGLEJAM_SAVE_ROOT"), "JungleJam Data",
                    GameManager.mainPlayer.Gamertag());
                if (File.Exists(save))
                    File.Delete(save);
            });
        }
    }

    /// <summary>
    /// The menu screens of the running game, driven by keys (by the pad where a screen reads only
    /// the pad).
    /// </summary>
    [Collection("Game")]
    public class MenuTests : FreshGameTest
    {
        static float Volume(string category)
        {
            return GameHost.Run(() =>
            {
                object engine = typeof(AudioManager).GetField("engine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameManager.audio);
                AudioCategory found = ((AudioEngine)engine).GetCategory(category);
                return ((float[])typeof(AudioCategory).GetField("_volume", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(found))[0];
            });
        }

        [Fact]
        public void MainMenuKeysChooseOptionsInfoAndExit()
        {
            Menus.GoTo("MainMenu");
            Menus.Press(Keys.Down, Keys.A);
            Menus.WaitShown("Options");

            Menus.GoTo("MainMenu");
            Menus.Press(Keys.Down, Keys.Down, Keys.A);
            Menus.WaitShown("Info");

            Menus.GoTo("MainMenu");
            Menus.Press(Keys.Up);
            Assert.Equal(3, Menus.Selected("MainMenu"));
            Menus.Press(Keys.A);
            Menus.WaitShown("Exit");
            Assert.Equal(Screen.ScreenState.Overlayed, Menus.State("MainMenu"));
        }

        [Fact]
        public void PlayGoesToDayOneOnANewGameAndToTheGameAfter()
        {
            VirtualPad.Connect();
            Menus.GoTo("MainMenu");
            Menus.Press(Keys.A);
            Menus.WaitShown("Day1");
            Assert.True(GameHost.Run(() => GameManager.data.gameStarted));

            Menus.GoTo("MainMenu");
            Menus.Press(Keys.A);
            Menus.WaitShown("GameScreen");
        }

        [Fact]
        public void InfoSignsOpenControllerAndCreditsAndBGoesBackToTheMainMenu()
        {
            VirtualPad.Connect();
            Menus.GoTo("Info");
            Menus.Press(Keys.Down, Keys.A);
            Menus.WaitShown("Controller");
            Menus.Press(Keys.B);
            Menus.WaitShown("Info");

            Menus.Press(Keys.Down);
            Assert.Equal((int)InfoScreenMenuEntries.Credits, Menus.Selected("Info"));
            Menus.Press(Keys.A);
            Menus.WaitShown("GameScreen");
            Assert.True(GameHost.Run(() => ((GameScreen)Menus.Named("GameScreen")).m_isCredits));

            Menus.GoTo("Info");
            Menus.Press(Keys.B);
            Menus.WaitShown("MainMenu");
        }

        [Fact]
        public void InstructionsArrowsTurnThePagesAndBGoesBackToInfo()
        {
            Menus.GoTo("Info");
            Menus.Press(Keys.A);
            Menus.WaitShown("Instructions");
            Menus.Press(Keys.Right);
            Assert.Equal(1, Menus.Selected("Instructions"));
            Menus.Press(Keys.Down);
            Assert.Equal(3, Menus.Selected("Instructions"));
            Menus.Press(Keys.Left);
            Assert.Equal(2, Menus.Selected("Instructions"));
            Menus.Press(Keys.Up);
            Assert.Equal(0, Menus.Selected("Instructions"));
            Menus.Press(Keys.B);
            Menus.WaitShown("Info");
        }

        [Fact]
        public void OptionsSlidersSetVolumesAndCursorSpeedAndNewGameOpensReset()
        {
            Menus.GoTo("Options");
            VirtualPad.Axis(0, 32767);
            GameHost.Frames(20);
            VirtualPad.Axis(0, 0);
            float music = Volume("Music");
            Assert.InRange(music, 0.6f, 1f);

            Menus.Press(Keys.Down);
            VirtualPad.Axis(0, -32768);
            GameHost.Frames(20);
            VirtualPad.Axis(0, 0);
            Assert.InRange(Volume("Default"), 0f, 0.4f);

            Menus.Press(Keys.Down);
            VirtualPad.Axis(0, 32767);
            GameHost.Frames(10);
            VirtualPad.Axis(0, 0);
            Assert.InRange(GameHost.Run(() => GameManager.data.cursorSpeed), 8.5f, 10f);
            Assert.Equal(music, Volume("Music"));

            Menus.Press(Keys.Down, Keys.A);
            Menus.WaitShown("Reset");
            Assert.Equal(Screen.ScreenState.Overlayed, Menus.State("Options"));
            Menus.Press(Keys.A);
            Menus.WaitShown("Options");
            Menus.Press(Keys.B);
            Menus.WaitShown("MainMenu");
        }

        [Fact]
        public void ResetYesClearsProgressSavesAndGoesToTheMainMenu()
        {
            FullGame();
            Menus.GoTo("MainMenu");
            GameHost.Until(() => GameManager.devices.HasSelectedStorageDevice());
            GameHost.Run(() =>
            {
                GameManager.data = new GameData { currLevel = 12, score = 900, bombs = 3, pinkEnabled = true, turqEnabled = true,
                    greenEnabled = true, bombsEnabled = true, gameStarted = true, cursorSpeed = 2 };
                Monkify.stoneEnabled = true;
            });

            Menus.GoTo("Options");
            Menus.Press(Keys.Up, Keys.A);
            Menus.WaitShown("Reset");
            Menus.Press(Keys.Right, Keys.A);
            Menus.WaitShown("MainMenu");
            Assert.Equivalent(new GameData { cursorSpeed = 8 }, GameHost.Run(() => GameManager.data));
            Assert.False(Monkify.stoneEnabled);
            Assert.Equivalent(new GameData { cursorSpeed = 8 }, Menus.Saved());
        }

        [Fact]
        public void ExitNoGoesBackToTheMainMenuAndYesEndsTheGame()
        {
            Menus.GoTo("MainMenu");
            Menus.Press(Keys.Up, Keys.A);
            Menus.WaitShown("Exit");
            Menus.Press(Keys.A);
            Menus.WaitShown("MainMenu");

            // Yes really ends the game: the test only sees the game start to exit, and stops it.
            bool exiting = false;
            EventHandler<ExitingEventArgs> stop = (sender, args) =>
            {
                exiting = true;
                args.Cancel = true;
            };
            GameHost.Run(() => GameHost.Game.Exiting += stop);
            try
            {
                Menus.Press(Keys.A);
                Menus.WaitShown("Exit");
                Menus.Press(Keys.Right, Keys.A);
                GameHost.Until(() => exiting, 10);
            }
            finally
            {
                GameHost.Run(() => GameHost.Game.Exiting -= stop);
            }
        }

        [Fact]
        public void BoughtTrialGameGoesBackToTheTitleWithProgressCleared()
        {
            Menus.GoTo("MainMenu");
            GameHost.Run(() =>
            {
                GameManager.data = new GameData { currLevel = 11, score = 900, bombs = 3, pinkEnabled = true, gameStarted = true };
                Monkify.speedEnabled = true;
                // As the title does when a trial player starts.
                Game.trial = true;
                Guide.SimulateTrialMode = false;
            });
            Menus.WaitShown("Title");
            GameHost.Run(() =>
            {
                Assert.False(Game.trial);
                Assert.Equal((1, 0, 0, false, false), (GameManager.data.currLevel, GameManager.data.score,
                    GameManager.data.bombs, GameManager.data.pinkEnabled, GameManager.data.gameStarted));
                Assert.False(Monkify.speedEnabled);
            });
        }
    }
}
