using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNALibrary
{
    //it gives access to all other classes.
    public class GameManager : DrawableGameComponent
    {
        //public static vars can be referenced anywhere in code
        //this is a more or less "minimum subset"
        //add more to fit your games needs
        //doing so is relatively simple and straightforward

        //manages screens
        public static ScreenManager screens;
        //manages inputs
        public static InputManager input;
        //manages audio
        public static AudioManager audio;
        /// <summary>
        /// Every manager is a static field, so only one GameManager per process is meaningful.
        /// Creating another replaces all of them.
        /// </summary>
        public static DeviceManager devices;
        public static OnlineDataSyncManager highScores;
        public static TopScoreListContainer scores;

        public static Game game;
        public static SpriteBatch spriteBatch;
        public static PrimitiveBatch primitiveBatch;
        public static ContentManager content;
        public static GraphicsDeviceManager graphics;

        /// <summary>
        /// mainPlayer is a separate PlayerData on PlayerIndex.One, not the same object as player1.
        /// </summary>
        public static PlayerData player1, player2, player3, player4, mainPlayer;
        public static GameData data;
        public static Dictionary<string, Text> gameText;

        //constructor
        public GameManager(Game mainGame, ContentManager contentManager, GraphicsDeviceManager graphicsManager) : base(mainGame)
        {
            //game gets reference to mainGame
            game = mainGame;

            content = contentManager;
            graphics = graphicsManager;

            player1 = new PlayerData(PlayerIndex.One);
            player2 = new PlayerData(PlayerIndex.Two);
            player3 = new PlayerData(PlayerIndex.Three);
            player4 = new PlayerData(PlayerIndex.Four);
            mainPlayer = new PlayerData(PlayerIndex.One);
            data = new GameData();
            // Text entries must be added before LoadContent runs, otherwise they are never loaded.
            gameText = new Dictionary<string, Text>();

            //this busts the glass ceiling of the games constructor.
            //you can initiate things even in here, like declaring managers and
            //adding them to game
            screens = new ScreenManager(mainGame);

            //add a screen manager
            base.Game.Components.Add(screens);

            input = new InputManager(mainGame);
            //add an input manager
            base.Game.Components.Add(input);

            audio = new AudioManager(mainGame);
            //add an audio manager
            base.Game.Components.Add(audio);

            devices = new DeviceManager(mainGame);
            base.Game.Components.Add(devices);

            // highScores is not added to Components, so it gets no automatic updates.
            highScores = new OnlineDataSyncManager(0, base.Game);
            scores = new TopScoreListContainer(1, 10);
            //ideally, you'd want to call all "screens" here.
            //but, we'll do that in the main game menu's instead
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            primitiveBatch = new PrimitiveBatch(graphics.GraphicsDevice);
            // Batches need the graphics device, which only exists by LoadContent time, not in the
            // constructor.
            DebugGraphics.LoadContent(content);

            //load style of gametext.
            foreach (KeyValuePair<string, Text> pair in gameText)
            {
                pair.Value.LoadContent(content);
            }

            screens.LoadContent(content);

            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            // Screens draw with the shared batches. Begin and End are left to the screens.
            screens.Draw(spriteBatch
                , primitiveBatch
                , gameTime);
            base.Draw(gameTime);
        }

        /// <summary>
        /// Index is zero-based. Anything outside 0 to 3 falls back to player1.
        /// </summary>
        public PlayerData GetPlayer(int index)
        {
            switch (index)
            {
                case 0:
                    return player1;
                
                case 1:
                    return player2;

                case 2:
                    return player3;

                case 3:
                    return player4;

                default:
                    return player1;
            }
        }
    }
}
