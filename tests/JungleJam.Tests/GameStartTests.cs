using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Xunit;

namespace JungleJam.Tests
{
    /// <summary>
    /// The game as Program.Main starts it: the company intro, the title, the cover story and the
    /// main menu, with the keyboard.
    /// </summary>
    [Collection("Game")]
    public class GameStartTests
    {
        static Screen.ScreenState State(string name)
        {
            return GameManager.screens.ScreenList[name].CurrentScreenState;
        }

        [Fact]
        public void IntroPassesToTitleAndKeysReachTheMainMenu()
        {
            GameHost.Until(() => State("CompanyIntro") == Screen.ScreenState.Hidden);
            // Tests that ran before may have left the title: come back to it as Game.Update does.
            GameHost.Run(() =>
            {
                if (State("Title") != Screen.ScreenState.Active)
                {
                    GameManager.screens.ResetScreen("Title");
                    GameManager.screens.SwapScreen(GameManager.screens.activeScreen.myName, "Title");
                }
            });
            GameHost.Until(() => State("Title") == Screen.ScreenState.Active);

            GameHost.Press(Keys.Enter);
            GameHost.Until(() => State("CoverStory") == Screen.ScreenState.Active);
            Assert.Equal(Microsoft.Xna.Framework.PlayerIndex.One, GameManager.mainPlayer.Index);

            GameHost.Press(Keys.A);
            GameHost.Until(() => State("MainMenu") == Screen.ScreenState.Active);
        }
    }
}
