/*
 * Sets up the game. The constructor fixes a 1280x720 back buffer and adds the GameManager and
 * gamer services as components. Initialize fills GameManager's tables and then calls
 * base.Initialize, which starts the components. Fonts go into GameManager.gameText and screens
 * into GameManager.screens under string keys, which other code looks up by exact name. Update lets
 * the components run first. It then handles a session flagged as trial that is no longer in trial
 * mode by resetting progress and returning to the title screen.
 */
using XNALibrary;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;

namespace JungleJam
{
    /// <summary>
    /// The game class: 1280x720 back buffer, the shared game manager and gamer services, fonts and
    /// every named screen.
    /// </summary>
    public class Game : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        GamerServicesComponent gameServ;
        SpriteBatch spriteBatch;

        
        

        GameManager gameMan;

        /// <summary>
        /// Public and static; while it is false, the reset in Update does nothing.
        /// </summary>
        public static bool trial = false;

        public Game()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferredBackBufferWidth = 1280;

            // Receives this game, its content manager and the graphics manager, and is added as a
            // component so the base Game loop drives it.
            gameMan = new GameManager(this, Content, graphics);
            Components.Add(gameMan);

            gameServ = new GamerServicesComponent(this);
            Components.Add(gameServ);
        }

        protected override void Initialize()
        {
            GameManager.audio.XACTProject("Audio", "Jungle Jam");

            
            // These keys must match the lookups elsewhere, such as gameText["Countdown"] and
            // gameText["Medium"].
            GameManager.gameText.Add("Debug", new Text("Debug//Debug"));
            GameManager.gameText.Add("Countdown", new Text("Rockstone Large"));
            GameManager.gameText.Add("Monkify", new Text("Rockstone Monkify"));
            GameManager.gameText.Add("Medium", new Text("Rockstone Medium"));
            GameManager.gameText.Add("Small", new Text("Rockstone Small"));
            GameManager.gameText.Add("Arial", new Text("Arial"));
            

            // These names are what SwapScreen and ResetScreen take, such as "Title", "MainMenu",
            // "Day2" and "MonkeyBeat". Each screen is built with the shared screen manager.
            GameManager.screens.AddScreen("GameScreen", new GameScreen(GameManager.screens));
            GameManager.screens.AddScreen("MainMenu", new MainMenuScreen(GameManager.screens));
            GameManager.screens.AddScreen("Options", new OptionsScreen(GameManager.screens));
            GameManager.screens.AddScreen("WonLevel", new WonLevelScreen(GameManager.screens));
            GameManager.screens.AddScreen("LoseLevel", new LoseLevelScreen(GameManager.screens));
            GameManager.screens.AddScreen("Info", new InfoScreen(GameManager.screens));
            GameManager.screens.AddScreen("Instructions", new InstructionsScreen(GameManager.screens));
            GameManager.screens.AddScreen("Controller", new ControllerScreen(GameManager.screens));
            GameManager.screens.AddScreen("Reset", new ResetGameScreen(GameManager.screens));
            GameManager.screens.AddScreen("Title", new TitleScreen(GameManager.screens));
            GameManager.screens.AddScreen("Pause", new PauseScreen(GameManager.screens));
            GameManager.screens.AddScreen("Exit", new ExitConfirmationScreen(GameManager.screens));
		    GameManager.screens.AddScreen("CoverStory",new CoverStoryScreen(GameManager.screens));
		    GameManager.screens.AddScreen("Day1",new DayOneStoryScreen(GameManager.screens));
		    GameManager.screens.AddScreen("Day2",new DayTwoStoryScreen(GameManager.screens));
		    GameManager.screens.AddScreen("Day3",new DayThreeStoryScreen(GameManager.screens));
            GameManager.screens.AddScreen("MonkeyBeat", new MonkeyBeatScreen(GameManager.screens));
            GameManager.screens.AddScreen("Closing", new ClosingStoryScreen(GameManager.screens));
            GameManager.screens.AddScreen("Escapes", new MonkeyEscapesScreen(GameManager.screens));
            GameManager.screens.AddScreen("CompanyIntro", new CompanyIntroScreen(GameManager.screens));
            
            

            // Runs last, so the components initialise after the fonts and screens exist.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Runs when the session was flagged trial but Guide no longer reports trial mode. It
            // waits for an active screen and then clears trial, so it acts once. If that screen is
            // already Title, nothing is reset.
            if (trial && !Guide.IsTrialMode)
            {
                if (GameManager.screens.activeScreen != null)
                {
                    if (GameManager.screens.activeScreen.myName != "Title")
                    {
                        // Title is reset and swapped in first. Then the gravity, speed and stone
                        // flags and the stored pink, started, level, bombs and score values go
                        // back to their starting values, and the game screen is reset last.
                        GameManager.screens.ResetScreen("Title");
                        GameManager.screens.SwapScreen(GameManager.screens.activeScreen.myName, "Title");
                        Monkify.gravityDirection = true;
                        Monkify.speedEnabled = false;
                        Monkify.stoneEnabled = false;

                        GameManager.data.pinkEnabled = false;
                        GameManager.data.gameStarted = false;
                        GameManager.data.currLevel = 1;

                        GameManager.data.bombs = 0;
                        GameManager.data.score = 0;

                        GameManager.screens.ResetScreen("GameScreen");
                    }
                    trial = false;
                }
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            // Clears to black before the components draw over it.
            base.GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }
}
