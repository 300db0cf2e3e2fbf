/*
 * Shows the closing story picture, or the trial cover in trial mode, with a toucan drawn on top.
 * Pressing Enter or Start sets the toucan's fly-right behavior. When the toucan raises its
 * passed-mid event, the handler resets the "Escapes" screen and swaps to it. Draw first places a
 * camera according to the transition state, so the picture slides in sideways while the toucan
 * stays in screen space. Reset builds a fresh toucan and attaches the handler again, because the
 * old subscription stays with the replaced object.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Linq;
using XNALibrary;



namespace JungleJam
{
    public class ClosingStoryScreen : MenuScreen
    {
        #region Initialization
        Sprite background = new Sprite("Storyline//closing for game");
        Sprite backgroundTrial = new Sprite("Storyline//Trial//cover");
        Toucan m_toucan = new Toucan();

        /// <summary>
        /// The camera is centred at (640, 360), which shows the picture at rest; HandleTransitions
        /// moves it during a transition.
        /// </summary>
        Camera2D cam = new Camera2D(new Vector2(640, 360), 1.0f, 0.0f);

        /// <summary>
        /// Constructor for the closing story screen.  Sets the entries for the menu screen.
        /// </summary>
        public ClosingStoryScreen(ScreenManager screenMan)
            : base(screenMan)
        {

            // Set timers for each transition
            currentScreenState = ScreenState.Hidden;
            transitionOffTime = TimeSpan.FromSeconds(.8);
            transitionOnTime = TimeSpan.FromSeconds(.8);

            menuEntries = new System.Collections.Generic.List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "Continue"));
            menuEntries.Add(new MenuEntry(1, "Purchase"));

            // This subscription belongs to this toucan instance only, which is why Reset repeats
            // it for the new toucan.
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        void m_toucan_m_passedMid()
        {
            // The target screen is reset before the swap, so it starts over instead of resuming
            // from its earlier state.
            GameManager.screens.ResetScreen("Escapes");
            GameManager.screens.SwapScreen(myName, "Escapes", myName);
        }


        /// <summary>
        /// Initializes the closing story screen.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent();
            background.LoadContent(content);
            backgroundTrial.LoadContent(content);
            m_toucan.LoadContent(content);
        }

        public override void HandleInput()
        {
            base.HandleInput();
            // Input is ignored while the screen is hidden or transitioning, so a press during the
            // slide cannot start the toucan early.
            if (currentScreenState != ScreenState.Active)
                return;


            // In both modes Enter or Start does the same thing here: it starts the toucan flying,
            // and the screen change waits for the passed-mid event.
            if (Guide.IsTrialMode)
            {


                if (GameManager.input.KeyPressed(Keys.Enter)
                || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Start))
                {
                    m_toucan.ChangeBehavior(new ToucanFlyRightBehavior(m_toucan));
                }
            }
            else
            {
                if (GameManager.input.KeyPressed(Keys.Enter)
                || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Start))
                    m_toucan.ChangeBehavior(new ToucanFlyRightBehavior(m_toucan));
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Update the base Screen class
            base.Update(gameTime);

            HandleInput();

            m_toucan.Update(gameTime);

            cam.UpdateCamera(gameTime);
        }

        #endregion

        #region Draw

        /// <summary>
        /// Virtual method to draw the menu screen.
        /// </summary>
        /// <param name="spriteBatch">SpriteBatch variable to draw with.</param>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            base.Draw(spriteBatch, primBatch);
            HandleTransitions();

            // This batch uses the camera view, so the background and menu text slide with the
            // camera during transitions.
            spriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, cam.View);

            if (!Guide.IsTrialMode)
                background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
            else
                backgroundTrial.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);

            if (Guide.IsTrialMode)
            {
                // The entries sit side by side at x = 570 + 350 * i, so "Continue" is at 570 and
                // "Purchase" at 920, both at y 560; the selected one is green.
                for (int i = 0; i < menuEntries.Count(); i++)
                {
                    if (i == selectedEntry)
                        GameManager.gameText["Medium"].Draw(menuEntries[i].EntryText, new Vector2(570 + 350 * i, 560),
                            new Vector2(0.777f), Color.Green, 0, Text.Justification.Center);
                    else
                        GameManager.gameText["Medium"].Draw(menuEntries[i].EntryText, new Vector2(570 + 350 * i, 560),
                            new Vector2(0.777f), Color.Black, 0, Text.Justification.Center);
                }
            }

            spriteBatch.End();

            // The toucan is drawn in a batch with no camera transform, so it keeps its screen
            // position while the background slides.
            spriteBatch.Begin();
            m_toucan.Draw(spriteBatch);
            spriteBatch.End();
        }

        /// <summary>
        /// Sets the camera position from the transition state just before drawing.
        /// </summary>
        void HandleTransitions()
        {
            // When the previous screen is a MonkeyBeatScreen, this block copies that screen's
            // progress into transitionPosition. The second TransitionOn block below runs
            // afterwards and sets cam.Position again, so that later value is the one the camera
            // keeps.
            if (currentScreenState == ScreenState.TransitionOn)
            {
                // Coming from the monkey-beat screen, this camera follows that screen's
                // transition position.
                if (fromScreen is MonkeyBeatScreen)
                {
                    // This mirrors the other screen's progress: a value of 0.25 there gives 0.75
                    // here.
                    transitionPosition = 1f - fromScreen.TransitionPosition;
                    cam.Position = new Vector2(-640 + 1280 * transitionPosition, 360);
                }
            }

            if (currentScreenState == ScreenState.TransitionOn)
            {
                // At TransitionPosition 0.5 this gives x = 640 + 640 = 1280, and at 1 it gives the
                // centre, 640.
                cam.Position = new Vector2(640 + 1280 * (1 - TransitionPosition), 360);
            }

            if (currentScreenState == ScreenState.Active)
                cam.Position = new Vector2(640, 360);
        }

        public override void Reset()
        {
            // A new toucan replaces the old one, so it has to load its content and attach the
            // passed-mid handler again.
            base.Reset();
            m_toucan = new Toucan();
            m_toucan.LoadContent(content);
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        #endregion
    }
}
