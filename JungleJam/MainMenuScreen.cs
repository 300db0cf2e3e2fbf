/*
 * Main menu in which a toucan carries signs away. Play, Options and Info are selectable signs, and
 * Exit is a fourth entry. Pressing A starts a toucan grab behavior for the chosen sign. When the
 * toucan raises m_grabbedSign with that sign's index, the screen marks the sign as grabbed and
 * swaps to the day-one story, the game screen, options or info. Grabbed signs follow the toucan
 * each Update and are drawn with it in screen space. When Active outside trial mode, the screen
 * first asks for a storage device and then loads saved GameData once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

#region OutBack
using XNALibrary;
using static XNALibrary.Text;
#endregion

namespace JungleJam
{
    public class MainMenuScreen : MenuScreen
    {
        #region Textures
        Sprite background = new Sprite("Main Menu//Menu Screen");
        Sprite play = new Sprite("Main Menu//Play sign");
        Sprite info = new Sprite("Main Menu//Info sign");
        Sprite options = new Sprite("Main Menu//Options sign");
        Sprite exit = new Sprite("Main Menu//Exit sign");
        Toucan toucan = new Toucan();
        #endregion

        #region Camera
        Camera2D cam = new Camera2D(new Vector2(640.0f, 360.0f), 1.0f, 0.0f);
        #endregion

        #region Booleans
        bool playGrabbed;
        bool optionsGrabbed;
        bool infoGrabbed;
        /// <summary>
        /// m_dataLoaded and m_storageShowed make the storage prompt and the save load happen once
        /// each. Reset does not clear them.
        /// </summary>
        bool m_dataLoaded = false;
        bool m_storageShowed = false;
        #endregion

        #region Contruction
        public MainMenuScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            currentScreenState = ScreenState.Hidden;
            transitionOffTime = TimeSpan.FromSeconds(.8f);
            transitionOnTime = TimeSpan.FromSeconds(.8f);

            menuEntries = new List<MenuEntry>();

            // The entries carry only indices, with empty text, because the signs are drawn as
            // sprites. Indices 0 to 3 mean Play, Options, Info and Exit throughout the class.
            menuEntries.Add(new MenuEntry(0, ""));
            menuEntries.Add(new MenuEntry(1, ""));
            menuEntries.Add(new MenuEntry(2, ""));
            menuEntries.Add(new MenuEntry(3, ""));

            selectedEntry = 0;
        }

        public override void Initialize()
        {
            base.Initialize();
            // The sign number the toucan reports matches the menu index: 0 Play, 1 Options, 2
            // Info.
            toucan.m_grabbedSign += new GrabbedSignDelegate(toucan_m_grabbedSign);
            play.Position = new Vector2(640.0f, 300.0f);
            options.Position = new Vector2(640.0f, 400.0f);
            info.Position = new Vector2(640.0f, 500.0f);
        }       

        /// <summary>
        /// The first Play of a new game (currLevel 1 and gameStarted false) goes to a reset Day1
        /// story and sets gameStarted, so later plays skip the story. Otherwise the GameScreen is
        /// swapped in without a reset, so a game in progress continues. Options and Info are always
        /// reset before they are shown.
        /// </summary>
        void toucan_m_grabbedSign(int sign)
        {
            if (sign == 0)
            {
                playGrabbed = true;
                if (GameManager.data.currLevel == 1 && !GameManager.data.gameStarted)
                {
                    GameManager.screens.ResetScreen("Day1");
                    GameManager.screens.SwapScreen(myName, "Day1", myName);
                    GameManager.data.gameStarted = true;
                }
                else
                {
                    GameManager.screens.SwapScreen(myName, "GameScreen", myName);
                }
                
            }
            if (sign == 1)
            {
                optionsGrabbed = true;
                GameManager.screens.ResetScreen("Options");
                GameManager.screens.SwapScreen(myName, "Options", myName);
            }
            if (sign == 2)
            {
                infoGrabbed = true;
                GameManager.screens.ResetScreen("Info");
                GameManager.screens.SwapScreen(myName, "Info", myName);
            }
        }
        #endregion

        #region LoadContent
        public override void LoadContent(ContentManager content)
        {
            base.LoadContent();
            background.LoadContent(content);
            play.LoadContent(content);
            info.LoadContent(content);
            options.LoadContent(content);
            exit.LoadContent(content);
            toucan.LoadContent(content);
        }
        #endregion

        #region Handle Input
        public override void HandleInput()
        {
            base.HandleInput();
            // The selection can move before the Active check, but A only acts once the screen is
            // Active.
            HandleMenuInput(GameManager.mainPlayer.Index);

            if (currentScreenState != ScreenState.Active) return;

            if (GameManager.input.KeyPressed(Keys.A) ||
                GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                switch (selectedEntry)
                {
                    case 0:
                        toucan.ChangeBehavior(new ToucanGrabPlayBehavior(toucan));
                        break;
                    case 1:
                        toucan.ChangeBehavior(new ToucanGrabOptionsBehavior(toucan));
                        break;
                    case 2:
                        toucan.ChangeBehavior(new ToucanGrabInfoBehavior(toucan));
                        break;
                    case 3:
                        // Exit is swapped in directly, with no toucan animation, and the third
                        // argument is "Exit" instead of this screen's name.
                        GameManager.screens.SwapScreen(myName, "Exit", "Exit");
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region Update
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (currentScreenState == ScreenState.Active)
            {
                // The storage prompt is retried on each Active frame until ShowStorageDevice
                // returns true. It is not shown in trial mode.
                if (!m_storageShowed && !Guide.IsTrialMode)
                {
                    if(GameManager.devices.ShowStorageDevice())
                    {
                        m_storageShowed = true;
                    }
                }
            }

            toucan.Update(gameTime);
            // A grabbed sign hangs 85 pixels below the toucan. For example, a toucan at (700, 200)
            // puts the sign at (700, 285).
            if (playGrabbed)
                play.Position = toucan.m_position + new Vector2(0, 85);
            if (optionsGrabbed)
                options.Position = toucan.m_position + new Vector2(0, 85);
            if (infoGrabbed)
                info.Position = toucan.m_position + new Vector2(0, 85);
            cam.UpdateCamera(gameTime);
            HandleLoading();
            HandleInput();
        }
        #endregion

        /// <summary>
        /// Loads the save once a storage device is selected outside trial mode. GameManager.data is
        /// replaced only when LoadGame returns a non-null save. m_dataLoaded is set even when no
        /// player is signed in, so no second attempt is made.
        /// </summary>
        private void HandleLoading()
        {
            if (GameManager.devices.HasSelectedStorageDevice() && !m_dataLoaded && !Guide.IsTrialMode)
            {
                if (GameManager.mainPlayer.IsSignedIn())
                {
                    GameData temp = GameManager.devices.LoadGame("JungleJam Data", GameManager.mainPlayer.Gamertag());

                    if (temp != null)
                        GameManager.data = temp;
                }
                m_dataLoaded = true;
            }
        }

        #region Draw
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, primBatch);
            HandleTransitions();

            cam.UpdateCamera(gameTime);

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, cam.View);

            background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);

            // Signs that are not grabbed are drawn through the camera at their board positions.
            // They are green when selected; Exit turns red instead.
            if (!playGrabbed)
            {
                if (selectedEntry == 0)
                    play.Draw(spriteBatch, play.Position, Color.Green);
                else
                    play.Draw(spriteBatch, play.Position, Color.White);
            }

            if (!optionsGrabbed)
            {
                if (selectedEntry == 1)
                    options.Draw(spriteBatch, options.Position, Color.Green);
                else
                    options.Draw(spriteBatch, options.Position, Color.White);
            }

            if (!infoGrabbed)
            {
                if (selectedEntry == 2)
                    info.Draw(spriteBatch, new Vector2(640.0f, 500.0f), Color.Green);
                else
                    info.Draw(spriteBatch, new Vector2(640.0f, 500.0f), Color.White);
            }
            
            if (selectedEntry == 3)
                exit.Draw(spriteBatch, new Vector2(640.0f, 600.0f), Color.Red);
            else
                exit.Draw(spriteBatch, new Vector2(640.0f, 600.0f), Color.White);

            spriteBatch.End();

            // Grabbed signs and the toucan use the untransformed batch. They stay in screen space
            // while the camera slides and are drawn over the background and the remaining signs.
            spriteBatch.Begin();
            
            if (playGrabbed)
            {
                play.Draw(spriteBatch, play.Position, Color.White);
            }
            if (optionsGrabbed)
            {
                options.Draw(spriteBatch, options.Position, Color.White);
            }
            if (infoGrabbed)
            {
                info.Draw(spriteBatch, info.Position, Color.White);
            }
            toucan.Draw(spriteBatch);

            spriteBatch.End();
        }
        #endregion

        void HandleTransitions()
        {
            // Arrivals from the first group of screens move the camera X from -640 to 640 (0.5
            // gives 0). Arrivals from the second group move it from 1920 down to 640
            // (TransitionPosition 0.5 gives 1280). The menu therefore slides in from opposite
            // sides.
            if (currentScreenState == ScreenState.TransitionOn)
            {
                if (fromScreen is OptionsScreen ||
                    fromScreen is ResetGameScreen ||
                    fromScreen is TitleScreen ||
                    fromScreen is CoverStoryScreen ||
                    fromScreen is DayThreeStoryScreen)
                {
                    transitionPosition = 1.0f - fromScreen.TransitionPosition;
                    cam.Position = new Vector2(-640.0f + (1280.0f * transitionPosition), 360.0f);
                }

                if(fromScreen is InfoScreen ||
                    fromScreen is WonLevelScreen ||
                    fromScreen is LoseLevelScreen ||
                    fromScreen is PauseScreen)
                {
                    transitionPosition = 1.0f - fromScreen.TransitionPosition;
                    cam.Position = new Vector2(1920.0f - 1280.0f * TransitionPosition, 360.0f);
                }
            }

            // Leaving for the game, info or day-one screens moves X from 640 toward 1920. Leaving
            // for options or MonkeyEscapesScreen moves it toward -640. At TransitionPosition 0.75
            // these give 960 and 320.
            if (currentScreenState == ScreenState.TransitionOff)
            {
                if (toScreen is GameScreen ||
                    toScreen is InfoScreen ||
                    toScreen is DayOneStoryScreen)
                    cam.Position = new Vector2(640.0f + (1280.0f * (1.0f - TransitionPosition)), 360.0f);
                if (toScreen is OptionsScreen ||
                    toScreen is MonkeyEscapesScreen)
                    cam.Position = new Vector2(640.0f - (1280.0f * (1.0f - TransitionPosition)), 360.0f);
            }

            if (currentScreenState == ScreenState.Active)
                cam.Position = new Vector2(640.0f, 360.0f);
        }

        /// <summary>
        /// Puts the three signs back on the board at their Initialize positions. The toucan and the
        /// storage flags are left unchanged.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            playGrabbed = false;
            optionsGrabbed = false;
            infoGrabbed = false;

            play.Position = new Vector2(640.0f, 300.0f);
            options.Position = new Vector2(640.0f, 400.0f);
            info.Position = new Vector2(640.0f, 500.0f);
        }
    }
}
