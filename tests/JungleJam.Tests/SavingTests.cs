using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using XNALibrary;
using Xunit;

namespace JungleJam.Tests
{
    /// <summary>
    /// Saving and loading through DeviceManager, and the profile PlayerData reads, as the game
    /// calls them. GameHost points JUNGLEJAM_SAVE_ROOT at a temporary folder before the game starts.
    /// </summary>
    [Collection("Game")]
    public class SavingTests
    {
        /// <summary>
        /// Runs on the game thread with the game bought, as the menus require before they use
        /// storage; trial mode is back before the next frame.
        /// </summary>
        static void InFullMode(Action action)
        {
            GameHost.Run(() =>
            {
                Guide.SimulateTrialMode = false;
                try
                {
                    action();
                }
                finally
                {
                    Guide.SimulateTrialMode = true;
                }
            });
        }

        static DeviceManager DeviceChosen()
        {
            DeviceManager devices = new DeviceManager(GameHost.Game);
            devices.ShowStorageDevice();
            return devices;
        }

        [Fact]
        public void MainMenuChoosesTheStorageDevice()
        {
            InFullMode(() =>
            {
                DeviceManager devices = new DeviceManager(GameHost.Game);
                Assert.False(devices.HasSelectedStorageDevice());
                Assert.True(!Guide.IsTrialMode && devices.ShowStorageDevice());
                Assert.True(devices.HasSelectedStorageDevice());
            });
        }

        [Fact]
        public void SavedGameLoadsBackAndAMissingSaveIsNull()
        {
            InFullMode(() =>
            {
                string gamertag = GameManager.mainPlayer.Gamertag();
                GameData data = new GameData { cursorSpeed = 1.5f, currLevel = 7, score = 4200, bombs = 3, greenEnabled = true, gameStarted = true };
                try
                {
                    DeviceChosen().SaveGame(data, "JungleJam Data", gamertag);
                    DeviceManager loader = DeviceChosen();
                    Assert.Equivalent(data, loader.LoadGame("JungleJam Data", gamertag), strict: true);
                    Assert.Null(loader.LoadGame("JungleJam Data", "nobody"));
                }
                finally
                {
                    // Leaves no save behind for the main menu of later tests to load.
                    File.Delete(System.IO.Path.Combine(Environment.GetEnvironmentVariable("JUNGLEJAM_SAVE_ROOT"), "JungleJam Data", gamertag));
                }
            });
        }

        [Fact]
        public void HighScoresSaveAndLoadBack()
        {
            GameHost.Run(() =>
            {
                TopScoreListContainer kept = GameManager.scores;
                try
                {
                    TopScoreListContainer saved = new TopScoreListContainer(2, 10);
                    saved.lists[1].Add(new TopScoreEntry("Tester", 1200));
                    saved.lists[1].Add(new TopScoreEntry("Other", 900));
                    GameManager.scores = saved;
                    DeviceManager devices = DeviceChosen();

                    // A first run has no score file yet: nothing to read, and no failure.
                    string file = System.IO.Path.Combine(Environment.GetEnvironmentVariable("JUNGLEJAM_SAVE_ROOT"), "Scores", "HighScores");
                    if (File.Exists(file))
                        File.Delete(file);
                    Assert.True(devices.LoadHighScore());
                    Assert.Same(saved, GameManager.scores);

                    Assert.True(devices.SaveHighScore());
                    Assert.True(devices.LoadHighScore());
                    Assert.NotSame(saved, GameManager.scores);
                    Assert.Equivalent(saved, GameManager.scores, strict: true);
                }
                finally
                {
                    GameManager.scores = kept;
                }
            });
        }

        [Fact]
        public void PlayerOneIsAnOfflineProfileAndTheGameStaysInTrial()
        {
            PlayerData one = new PlayerData(PlayerIndex.One);
            PlayerData two = new PlayerData(PlayerIndex.Two);

            Assert.True(one.IsSignedIn());
            Assert.Equal(Environment.UserName, one.Gamertag());
            Assert.False(one.IsAbleToPurchaseContent());
            Assert.False(two.IsSignedIn());
            Assert.Null(two.Gamertag());
            // The story screens open the marketplace to buy; nothing is sold here.
            Guide.ShowMarketplace(PlayerIndex.One);
            Assert.True(Guide.IsTrialMode);
        }
    }
}
