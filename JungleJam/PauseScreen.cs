/*
 * An overlay pause menu that shows "Resume" and "Menu" on a pop-up panel. Update advances the base
 * screen and the camera, computes a pulsing scale for the selected entry, then handles input.
 * Enter or Start on "Resume" swaps back to the overlaid screen. On "Menu" it sets the overlaid
 * GameScreen's camera direction to Right, resets MainMenu and swaps to it. Draw places the camera
 * by transition state: it slides vertically in and out, but horizontally when leaving for the main
 * menu. SwappedHandler puts the selection back on "Resume" each time the screen is swapped.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;



namespace JungleJam
{
    public class PauseScreen : MenuScreen
    {
        #region Initialization
        Sprite m_background = new Sprite("Misc//Pop Up Screen");

        /// <summary>
        /// The starting position is replaced in Draw on every frame by the transition code.
        /// </summary>
        Camera2D cam = new Camera2D(new Vector2(640, 0), 1.0f, 0.0f);

        Vector2 m_selectedScale = Vector2.One;


        /// <summary>
        /// Constructor for the pause screen.  Sets the entries for the menu screen.
        /// </summary>
        public PauseScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            IsOverlay = true; // Screen is an overlay screen
            // Set timers for each transition
            transitionOffTime = TimeSpan.FromSeconds(.8);
            transitionOnTime = TimeSpan.FromSeconds(.8);

            menuEntries = new System.Collections.Generic.List<MenuEntry>();


            // Add entries
            menuEntries.Add(new MenuEntry(0, "Resume"));
            menuEntries.Add(new MenuEntry(1, "Menu"));
        }


        /// <summary>
        /// Initializes the pause screen.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);
            m_background.LoadContent(content);
        }

        public override void SwappedHandler()
        {
            base.SwappedHandler();

            // This makes each new pause open with "Resume" selected.
            selectedEntry = 0;
        }

        public override void HandleInput()
        {
            base.HandleInput();

            if (currentScreenState != ScreenState.Active) //if the screen is not active, cancel this function
                return;

            if (GameManager.input.KeyPressed(Keys.Enter)
                || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Start))
            {
                switch (selectedEntry)
                {
                    case 0:
                        // Unpause
                        GameManager.screens.SwapScreen(myName, overlaying.myName);
                        break;
                    case 1:
                        (overlaying as GameScreen).m_dir = GameScreen.CamDirection.Right;
                        GameManager.screens.ResetScreen("MainMenu");
                        GameManager.screens.SwapScreen(myName, "MainMenu");
                        break;
                }
            }

            // Navigation runs after the confirm check, so a selection change made in this frame
            // takes effect on the next Enter.
            HandleMenuInput(GameManager.mainPlayer.Index);
        }

        public override void Update(GameTime gameTime)
        {
            // Update the base Screen class
            base.Update(gameTime);

            cam.UpdateCamera(gameTime);

            //handle oscillation
            Oscillate(gameTime);

            // Input is handled after the base update has advanced the transition.
            HandleInput();
        }

        void Oscillate(GameTime gameTime)
        {
            // The scale is 1 + sin(t) * 0.09, so it swings between 0.91 and 1.09 about every 6.28
            // seconds; at t = 1.57 seconds it is close to 1.09.
            m_selectedScale = new Vector2(1 + (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds) * .09f);
        }

        #endregion

        #region Draw

        /// <summary>
        /// Virtual method to draw the menu screen.
        /// </summary>
        /// <param name="spriteBatch">SpriteBatch variable to draw with.</param>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, primBatch);

            if (currentScreenState == ScreenState.TransitionOn)
            {
                // This maps y = 577 * p - 217, so p = 0 gives -217 and p = 1 gives 360, the
                // resting centre.
                cam.Position = new Vector2(640, 577 * transitionPosition - 217);
            }
            if (currentScreenState == ScreenState.TransitionOff)
            {
                // Going to the main menu, the camera slides horizontally by a full 1280
                // width instead.
                if (toScreen is MainMenuScreen)
                    cam.Position = new Vector2(640 - 1280 * (1 - TransitionPosition), 360);
                else
                    cam.Position = new Vector2(640, 577 * transitionPosition - 217);
            }
            if (currentScreenState == ScreenState.Active)
            {
                cam.Position = new Vector2(640, 360);
            }

            // The camera is updated again after its position is set, so this frame's view matrix
            // uses the new position.
            cam.UpdateCamera(gameTime);

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, cam.View);

            m_background.Draw(spriteBatch, new Vector2(617, 360), Color.White);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Entries are stacked 75 apart below the panel centre, which puts "Resume" at y
                // 325 and "Menu" at y 400.
                Vector2 entryPos = new Vector2(617, (325 + 75 * i));
                if (i == selectedEntry)
                    GameManager.gameText["Medium"].Draw(menuEntries[i].EntryText, entryPos, m_selectedScale, Color.White, 0, Text.Justification.Center);
                else
                    GameManager.gameText["Medium"].Draw(menuEntries[i].EntryText, entryPos, Color.Black, 0, Text.Justification.Center);
            }


            spriteBatch.End();
        }

        #endregion
    }
}
