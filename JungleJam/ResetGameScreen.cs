/*
 * Overlay that asks whether to start a new game, with No and Yes entries the player moves between
 * with left and right. No swaps back to the screen it covers; Yes clears the progress data and
 * Monkify data, saves when it can, resets GameScreen and MainMenu and swaps to MainMenu. Update
 * moves the camera, pulses the scale of the selected entry and reads input; Draw places the camera
 * for the current transition and draws the background and both entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace JungleJam
{
    public class ResetGameScreen : MenuScreen
    {
        Sprite m_background = new Sprite("Options//New Game Pop Up Screen");
        Camera2D cam = new Camera2D(new Vector2(640, 0), 1, 0);
        Vector2 m_selectedScale = Vector2.One;

        public ResetGameScreen(ScreenManager screenMan) : base (screenMan)
        {
            // Drawn over another screen; No returns to that screen through overlaying.
            IsOverlay = true;

            transitionOffTime = TimeSpan.FromSeconds(0.8);
            transitionOnTime = TimeSpan.FromSeconds(0.8);

            // The ids 0 and 1 match the selectedEntry cases in HandleInput and the positions in
            // Draw.
            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "No"));
            menuEntries.Add(new MenuEntry(1, "Yes"));
        }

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
            // Each time the screen is swapped in, the cursor starts on No.
            selectedEntry = 0;
        }

        public override void HandleInput()
        {
            base.HandleInput();

            if (currentScreenState != ScreenState.Active)
                return;

            // Checked before HandleMenuInput, so A acts on the selection from before this frame's
            // left or right input.
            if (GameManager.input.KeyPressed(Keys.A) ||
                GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                switch (selectedEntry)
                {
                    case 0:
                        GameManager.screens.SwapScreen(myName, overlaying.myName);
                        break;
                    case 1:
                        // Progress values go back to a new game; cursor speed returns to 8.
                        GameManager.data.score = 0;
                        GameManager.data.bombs = 0;
                        GameManager.data.currLevel = 1;
                        // Unlike MonkeyEscapesScreen, also resets the cursor speed, bombs, the
                        // green colour and gameStarted.
                        GameManager.data.cursorSpeed = 8;
                        GameManager.data.bombsEnabled = false;
                        GameManager.data.pinkEnabled = false;
                        GameManager.data.turqEnabled = false;
                        GameManager.data.greenEnabled = false;
                        GameManager.data.gameStarted = false;
                        Monkify.EraseData();
                        // Only saves when a storage device is selected, the game is not in trial
                        // mode and the main player is signed in; otherwise the reset stays in
                        // memory and the saved copy keeps the old values.
                        if (GameManager.devices.HasSelectedStorageDevice() &&
                    !Guide.IsTrialMode)
                        {
                            if (GameManager.mainPlayer.IsSignedIn())
                                GameManager.devices.SaveGame(GameManager.data,
                                                            "JungleJam Data",
                                                            GameManager.mainPlayer.Gamertag());
                        }
                        // Both screens are reset before the swap so neither keeps state from the
                        // previous game.
                        GameManager.screens.ResetScreen("GameScreen");
                        GameManager.screens.ResetScreen("MainMenu");
                        GameManager.screens.SwapScreen(myName, "MainMenu");
                        break;
                }
            }
            
            // Runs after the A check on every active frame.
            HandleMenuInput(GameManager.mainPlayer.Index);
        }

        public override void HandleMenuInput(PlayerIndex player)
        {
            if (GameManager.input.KeyPressed(Keys.Left) ||
                        GameManager.input.ButtonPressed(player, Buttons.DPadLeft) ||
                        GameManager.input.ThumbStickTimedLeft(player, false))
                selectedEntry--;
            if (GameManager.input.KeyPressed(Keys.Right) ||
                    GameManager.input.ButtonPressed(player, Buttons.DPadRight) ||
                    GameManager.input.ThumbStickTimedRight(player, false))
                selectedEntry++;

            // Wraps in both directions: with two entries, -1 becomes 1 and 2 becomes 0.
            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;
            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            cam.UpdateCamera(gameTime);
            Oscillate(gameTime);
            HandleInput();
        }

        private void Oscillate(GameTime gameTime)
        {
            // The scale swings between 0.91 and 1.09 with a period of about 6.28 seconds.
            m_selectedScale = new Vector2(1 + (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds) * 0.09f);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, primBatch);

           
            // Transition from somewhere to this
            if (currentScreenState == ScreenState.TransitionOn)
            {
                // Slides vertically: at transitionPosition 0 the camera Y is -217; at 1 it is 360,
                // the Active position.
                cam.Position = new Vector2(640, 577 * transitionPosition - 217);
            }

            // Swapping this screen to outside
            if (currentScreenState == ScreenState.TransitionOff)
            {
                // Leaving for the main menu slides sideways, as MonkeyEscapesScreen does; any
                // other target reverses the vertical slide.
                if (toScreen is MainMenuScreen)
                    cam.Position = new Vector2(640 + 1280 * (1 - TransitionPosition), 360);
                else 
                cam.Position = new Vector2(640, 577 * transitionPosition - 217);
                    
            }

            // Moved into Screen
            if (currentScreenState == ScreenState.Active)
            {
                cam.Position = new Vector2(640, 360);
            }

            // Updated again after the position is set, so cam.View in Begin reflects this frame's
            // position.
            cam.UpdateCamera(gameTime);

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, cam.View);
            
            m_background.Draw(spriteBatch, new Vector2(640, 360), Color.White);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                Vector2 position = Vector2.Zero;

                // Only the two entries have positions; any other index would be drawn at the
                // origin.
                if (i == 0)
                    position = new Vector2(540, 445);
                if (i == 1)
                    position = new Vector2(730, 445);

                if (i == selectedEntry)
                    GameManager.gameText["Medium"].Draw(menuEntries[i].
                        EntryText, position, m_selectedScale, Color.White, 0, Text.Justification.Center);
                else
                    GameManager.gameText["Medium"].Draw(menuEntries[i].
                        EntryText, position, Color.Black, 0, Text.Justification.Center);
            }
            spriteBatch.End();
        }
    }
}
