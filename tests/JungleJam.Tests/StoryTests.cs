/*
 * Drives the running game through its story pages with simulated key presses, in trial and in full
 * mode. It checks the level, score and save data each path leaves behind. Menus helpers move
 * between screens and wait for them to show. GameHost.Run reads game state on the game thread, and
 * RedPixels renders one screen off-screen to look for red text.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Xunit;

namespace JungleJam.Tests
{
    /// <summary>
    /// The story pages between levels, the trial's way through them, and the full game's saves,
    /// in the running game. Winning a level is stood in for by showing WonLevel over the game.
    /// </summary>
    [Collection("Game")]
    public class StoryTests : FreshGameTest
    {
        /// <summary>
        /// Counts the red pixels the screen draws inside the area, one minute into the game.
        /// </summary>
        static int RedPixels(string screen, Rectangle area)
        {
            // The screen draws into a 1280x720 target with one minute of total game time, and only
            // the given area is read back.
            return GameHost.Run(() =>
            {
                using (RenderTarget2D target = new RenderTarget2D(GameHost.Device, 1280, 720))
                {
                    GameHost.Device.SetRenderTarget(target);
                    GameHost.Device.Clear(Color.Black);
                    Menus.Named(screen).Draw(GameManager.spriteBatch, GameManager.primitiveBatch,
                        new GameTime(TimeSpan.FromMinutes(1), TimeSpan.Zero));
                    GameHost.Device.SetRenderTarget(null);
                    Color[] pixels = new Color[area.Width * area.Height];
                    target.GetData(0, area, pixels, 0, pixels.Length);
                    return pixels.Count(c => c.R > 128 && c.G < 64 && c.B < 64);
                }
            });
        }

        [Fact]
        public void PurchaseOnTheTrialStoryPagesShowsSignInAndTheGameStaysInTrial()
        {
            // Console output is captured, because the result is checked through the "Sign In" text
            // written to it. The finally block puts the console back for other tests.
            TextWriter console = Console.Out;
            StringWriter written = new StringWriter();
            Console.SetOut(written);
            try
            {
                // Right moves off Continue to the purchase choice, and the page's confirm key
                // picks it; Day2 confirms with Enter.
                foreach ((string page, Keys confirm) in new[] { ("CoverStory", Keys.A), ("Day1", Keys.A), ("Day2", Keys.Enter), ("Day3", Keys.A) })
                {
                    Menus.GoTo(page);
                    Menus.Press(Keys.Right, confirm);
                    GameHost.Frames(2);
                    Assert.Contains("Sign In", written.ToString());
                    Assert.True(Guide.IsTrialMode);
                    Assert.Equal(Screen.ScreenState.Active, Menus.State(page));
                    // Clearing the captured text means each page's check sees only what that page
                    // wrote.
                    written.GetStringBuilder().Clear();
                    // Back on Continue: the pages keep their choice when shown again.
                    Menus.Press(Keys.Left);
                }
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void TrialDaysGoFromLevelThreeToElevenThenClearProgressAndShowTheTimeLeft()
        {
            VirtualPad.Connect();
            Menus.GoTo("MainMenu");
            Menus.Press(Keys.A);
            Menus.WaitShown("Day1");
            Menus.Press(Keys.A);
            Menus.WaitShown("GameScreen");
            // In trial mode the first day starts at level 3 and the second at level 11.
            Assert.Equal(3, GameHost.Run(() => GameManager.data.currLevel));

            Menus.WinLevel();
            Menus.Press(Keys.A);
            Menus.WaitShown("Day2");
            Assert.Equal(11, GameHost.Run(() => GameManager.data.currLevel));
            Menus.Press(Keys.Enter);
            Menus.WaitShown("GameScreen");
            Assert.Equal(11, GameHost.Run(() => GameManager.data.currLevel));

            Menus.WinLevel();
            Menus.Press(Keys.A);
            Menus.WaitShown("Day3");
            GameHost.Run(() =>
            {
                // Reaching the third trial day clears progress: level back to 1, game not started,
                // pink off, no bombs, and stone and speed off.
                Assert.Equal((1, false, false, 0), (GameManager.data.currLevel, GameManager.data.gameStarted,
                    GameManager.data.pinkEnabled, GameManager.data.bombs));
                Assert.False(Monkify.stoneEnabled || Monkify.speedEnabled);
            });
            // "Time Left - 7:00" in red, right of the page's centre.
            Assert.True(RedPixels("Day3", new Rectangle(727, 375, 300, 40)) > 50);
            // Confirming on the third day leads back to the main menu.
            Menus.Press(Keys.A);
            Menus.WaitShown("MainMenu");
        }

        [Fact]
        public void FullGameDayOneStartsLevelOneAndTheEndingGoesBackToTheMainMenu()
        {
            FullGame();
            VirtualPad.Connect();
            Menus.GoTo("MainMenu");
            Menus.Press(Keys.A);
            Menus.WaitShown("Day1");
            Menus.Press(Keys.A);
            Menus.WaitShown("GameScreen");
            Assert.Equal(1, GameHost.Run(() => GameManager.data.currLevel));

            GameHost.Run(() =>
            {
                GameManager.data.currLevel = 30;
                GameManager.data.score = 5000;
            });
            Menus.WinLevel();
            // With the level set to 30, WonLevel's first entry reads End instead of offering the
            // next level.
            Assert.Equal("End", GameHost.Run(() => ((MenuScreen)Menus.Named("WonLevel")).menuEntries[0].EntryText));
            Menus.Press(Keys.A);
            Menus.WaitShown("MonkeyBeat");
            // The blocks and the cage fall, then the closing page comes by itself.
            Menus.WaitShown("Closing");
            Menus.Press(Keys.Enter);
            Menus.WaitShown("Escapes");
            Menus.Press(Keys.A);
            Menus.WaitShown("MainMenu");
            // The ending resets the level to 1 and the score to 0 before the main menu shows.
            Assert.Equal((1, 0), GameHost.Run(() => (GameManager.data.currLevel, GameManager.data.score)));
        }

        [Fact]
        public void FullGameMenuLoadsTheSaveOnceAndWonLevelNextAndMenuSaveIt()
        {
            FullGame();
            GameHost.Run(() =>
            {
                DeviceManager devices = new DeviceManager(GameHost.Game);
                devices.ShowStorageDevice();
                devices.SaveGame(new GameData { currLevel = 7, score = 4200, cursorSpeed = 8, gameStarted = true },
                    "JungleJam Data", GameManager.mainPlayer.Gamertag());
            });
            // The next start: a new main menu, put in while another screen shows.
            Menus.GoTo("Options");
            GameHost.Run(() =>
            {
                MainMenuScreen menu = new MainMenuScreen(GameManager.screens);
                menu.Initialize();
                menu.LoadContent(GameManager.content);
                GameManager.screens.ReplaceScreen("MainMenu", "MainMenu", menu);
            });
            Menus.GoTo("MainMenu");
            // The save is read once the new menu shows, so the test polls until the saved score
            // arrives.
            GameHost.Until(() => GameManager.data.score == 4200);
            Assert.Equal(7, GameHost.Run(() => GameManager.data.currLevel));

            GameHost.Run(() => GameManager.data.score = 1);
            Menus.GoTo("Options");
            Menus.GoTo("MainMenu");
            // Showing the menu again keeps the changed score of 1, so the save is read only on the
            // first showing.
            Assert.Equal(1, GameHost.Run(() => GameManager.data.score));

            VirtualPad.Connect();
            Menus.Press(Keys.A);
            Menus.WaitShown("GameScreen");
            Menus.WinLevel();
            Menus.Press(Keys.A);
            Menus.WaitShown("GameScreen");
            // Next on WonLevel saved level 8, one past the loaded 7.
            Assert.Equal(8, Menus.Saved().currLevel);

            Menus.WinLevel();
            // Down moves to the menu choice, and leaving that way also saves, now at level 9.
            Menus.Press(Keys.Down, Keys.A);
            Menus.WaitShown("MainMenu");
            Assert.Equal(9, Menus.Saved().currLevel);
        }
    }
}
