/*
 * Overlay pop-up offering Retry and Menu entries. On entry its camera moves the pop-up in
 * vertically, and on exit it takes the same path back. The exception is leaving for the main menu:
 * then it slides sideways and sets the game screen beneath to CamDirection.Right. Update runs the
 * camera, then a sine pulse for the highlighted entry's scale, then input. Confirming with A
 * either swaps back to the covered screen or resets and opens the main menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace JungleJam
{
    public class LoseLevelScreen : MenuScreen
    {
      

        /// <summary>
        /// this screens background
        /// </summary>
        Sprite m_background = new Sprite("Misc//Pop Up Screen");
        /// <summary>
        /// camera controlling the sprites
        /// </summary>
        Camera2D cam = new Camera2D(new Vector2(640, 0), 1, 0);

        /// <summary>
        /// Scale of the highlighted entry, rewritten every Update by Oscillate.
        /// </summary>
        Vector2 m_selectedScale = Vector2.One;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="screenMan"></param>
        public LoseLevelScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            // Marked as an overlay. HandleInput and Draw reach the screen beneath through
            // overlaying.
            IsOverlay = true;
            transitionOffTime = TimeSpan.FromSeconds(.8f);
            transitionOnTime = TimeSpan.FromSeconds(.8f);

            // The order of entries matters: each one's index is what HandleInput's switch on
            // selectedEntry tests, 0 for Retry and 1 for Menu.
            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "Retry"));
            menuEntries.Add(new MenuEntry(1, "Menu"));

        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <param name="content"></param>
        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);
            m_background.LoadContent(content);

        }


        /// <summary>
        /// Handles anything that needs to be done after a swap occurs, such as resetting the selectedEntry values
        /// </summary>
        public override void SwappedHandler()
        {
            base.SwappedHandler();
            // The highlight returns to Retry each time the screen is swapped in, rather than
            // keeping the last choice.
            selectedEntry = 0;

        }



        /// <summary>
        /// Handles input for the game
        /// </summary>
        public override void HandleInput()
        {
            base.HandleInput();
            // Nothing is accepted while sliding in or out.
            if (currentScreenState != ScreenState.Active)
                return;


            if (GameManager.input.KeyPressed(Keys.A) ||
                 GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                switch (selectedEntry)
                {
                    case 0:
                        // Retry only swaps back to the screen underneath; this screen does not
                        // reset it.
                        GameManager.screens.SwapScreen(myName, overlaying.myName);
                        break;
                    case 1:
                        // The main menu is reset before the swap so it opens in its initial state.
                        GameManager.screens.ResetScreen("MainMenu");
                        GameManager.screens.SwapScreen(myName, "MainMenu");
                        break;
                }
            }
            // Menu navigation runs after the A check, so a move in the same frame changes the
            // highlight only after any choice is taken.
            HandleMenuInput(GameManager.mainPlayer.Index);
        }

        public override void Update(GameTime gameTime)
        {

            base.Update(gameTime);
            cam.UpdateCamera(gameTime);
            Oscillate(gameTime);
            HandleInput();

        }

        void Oscillate(GameTime gameTime)
        {
            // Scale is 1 + 0.09 times the sine of total game seconds. It swings between 0.91 and
            // 1.09 once every 2π, about 6.3 seconds; at 0 s it is 1.0.
            m_selectedScale = new Vector2(1 + (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds) * .09f);

        }



        /// <summary>
        /// Draws all the contents of the LoseLevelScreen
        /// </summary>
        /// <param name="spriteBatch"></param>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, primBatch);



            if (currentScreenState == ScreenState.TransitionOn)
            {
                // Camera Y runs from -217 at TransitionPosition 0 to 360 at 1, which matches the
                // Active value. For example, 0.5 gives 71.5.
                cam.Position = new Vector2(640, 577 * transitionPosition - 217);
            }
            if (currentScreenState == ScreenState.TransitionOff)
            {
                if (toScreen is MainMenuScreen)
                {
                    // Camera X runs from 640 to -640 as TransitionPosition falls, sliding the
                    // pop-up sideways toward the main menu.
                    cam.Position = new Vector2(640 - 1280 * (1 - TransitionPosition), 360);

                    if (overlaying is GameScreen)
                    {
                        (overlaying as GameScreen).m_dir = GameScreen.CamDirection.Right;
                    }
                }
                else
                {
                    // Leaving for any screen other than the main menu reverses the same vertical
                    // path, ending at -217.
                    cam.Position = new Vector2(640, 577 * transitionPosition - 217);

                }
            }

            if (currentScreenState == ScreenState.Active)
            {
                cam.Position = new Vector2(640, 360);
            }

            // The camera is updated again here so the position just set is already in cam.View for
            // this draw.
            cam.UpdateCamera(gameTime);
            spriteBatch.Begin(SpriteSortMode.Immediate,BlendState.AlphaBlend,null,null,null,null,cam.View);
            // Drawn 23 pixels left of centre; the entries use the same X so the text stays centred
            // on the pop-up.
            m_background.Draw(spriteBatch, new Vector2(640-23, 360), Color.White);


            for (int i = 0; i < menuEntries.Count; i++)
            {

                // Rows are 75 apart starting from Y 325: Retry at 325, Menu at 400.
                Vector2 pos = new Vector2(640-23, 325 + (75) * i);

                // Only the selected entry gets the pulsing scale and white colour; the other is
                // drawn black at default scale.
                if (i == selectedEntry)
                    GameManager.gameText["Medium"].Draw(menuEntries[i].EntryText, pos, m_selectedScale, Color.White, 0, Text.Justification.Center);
                else
                    GameManager.gameText["Medium"].Draw(menuEntries[i].EntryText, pos, Color.Black, 0, Text.Justification.Center);

            }
            
            spriteBatch.End();


        }

    }
}
