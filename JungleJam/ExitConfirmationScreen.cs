/*
 * Shows a Yes/No exit prompt as an overlay on another screen, with a looping snake animation above
 * a background sign. Update moves the camera, the snake and the pulse scale, then runs input,
 * which only acts while the screen is Active. Choosing No swaps back to the screen being overlaid,
 * and Yes ends the game. Draw slides the camera vertically during transitions and draws the two
 * entries, the selected one in white at a pulsing scale and the other in black.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace JungleJam
{
    /// <summary>
    /// The values are both the entry ids and the indices into menuEntries, so the order No, Yes
    /// also fixes the left-to-right layout in Draw.
    /// </summary>
    public enum ExitScreenMenuEntries { No, Yes }

    public class ExitConfirmationScreen : MenuScreen
    {
        private Sprite m_background = new Sprite("Exit Confirmation//Exit Confirmation");
        private Sprite m_snake = new Sprite("Exit Confirmation//Snake", 3, 11, 200, 225, 30, 10f);

        /// <summary>
        /// Draw overwrites this position in the transition and Active states before it builds the
        /// view.
        /// </summary>
        private Camera2D cam = new Camera2D(new Vector2(640, 0), 1f, 0);

        private Vector2 m_selectedScale = Vector2.One;

        public ExitConfirmationScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            IsOverlay = true;
            // Entries are added in enum order so each entry's id equals its list index, which
            // HandleInput and Draw rely on when they compare selectedEntry with the enum values.
            menuEntries = new List<MenuEntry>();

            menuEntries.Add(new MenuEntry((int)ExitScreenMenuEntries.No, "No"));
            menuEntries.Add(new MenuEntry((int)ExitScreenMenuEntries.Yes, "Yes"));
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            base.LoadContent(content);

            m_background.LoadContent(content);
            m_snake.LoadContent(content);
            m_snake.Scale = new Vector2(.777f);
        }

        public override void SwappedHandler()
        {
            base.SwappedHandler();

            // Each time the prompt is swapped in, the selection returns to No, so a confirm press
            // right after opening picks No unless the player first moves to Yes.
            selectedEntry = (int)ExitScreenMenuEntries.No;
        }

        public override void HandleInput()
        {
            base.HandleInput();
            // Input is ignored during transitions, so a press cannot swap or exit while the prompt
            // is still sliding.
            if (currentScreenState != ScreenState.Active)
                return;

            // The confirm press is read before HandleMenuInput runs, so it acts on the selection
            // as it stood before this frame's left/right input.
            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                switch (selectedEntry)
                {
                    case (int)ExitScreenMenuEntries.No:
                        GameManager.screens.SwapScreen(myName, overlaying.myName);
                        break;
                    case (int)ExitScreenMenuEntries.Yes:
                        GameManager.game.Exit();
                        break;
                }
            }
            HandleMenuInput(GameManager.mainPlayer.Index);
        }

        public override void HandleMenuInput(PlayerIndex player)
        {
            if (GameManager.input.KeyPressed(Keys.Left) || GameManager.input.ButtonPressed(player, Buttons.DPadLeft) || GameManager.input.ThumbStickTimedLeft(player, false))
                selectedEntry--;

            if (GameManager.input.KeyPressed(Keys.Right) || GameManager.input.ButtonPressed(player, Buttons.DPadRight) || GameManager.input.ThumbStickTimedRight(player, false))
                selectedEntry++;


            // Selection wraps around. With two entries, moving left from 0 gives -1, which becomes
            // 1, and moving right from 1 gives 2, which becomes 0.
            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;
            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            cam.UpdateCamera(gameTime);
            m_snake.Update(gameTime);
            Oscillate(gameTime);
            HandleInput();
        }

        private void Oscillate(GameTime gameTime)
        {
            // The scale swings between 0.91 and 1.09 along a sine of total game time, completing
            // one full pulse about every 6.28 seconds.
            m_selectedScale = new Vector2(1 + (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds) * .09f);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, primBatch);

            if (currentScreenState == ScreenState.TransitionOff)
            {
                // Camera y runs from -217 at transitionPosition 0 to 577 - 217 = 360 at 1,
                // raising the prompt from below the screen to its centred resting place.
                cam.Position = new Vector2(640, 577 * transitionPosition - 217);
            }
            if (currentScreenState == ScreenState.TransitionOn)
            {
                // This uses the same mapping as the transition off, so in both directions the
                // prompt follows the same path between y -217 and 360.
                cam.Position = new Vector2(640, 577 * transitionPosition - 217);
            }
            if (currentScreenState == ScreenState.Active)
            {
                cam.Position = new Vector2(640, 360);
            }


            // The view is refreshed after the position is set, so this frame's batch uses the new
            // camera position.
            cam.UpdateCamera(gameTime);
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.View);
            m_background.Draw(spriteBatch, new Vector2(640, 360), Color.White);


            //draws YES NO on brick
            for (int i = 0; i < menuEntries.Count; i++)
            {
                Vector2 pos = Vector2.Zero;
                // Entry 0 (No) is drawn left of centre at x 540 and entry 1 (Yes) right of centre
                // at x 730, both at y 445 on the brick.
                if (i == 0)
                    pos = new Vector2(540, 445);
                if (i == 1)
                    pos = new Vector2(730, 445);

                if (i == selectedEntry)
                    GameManager.gameText["Medium"].Draw(menuEntries[i].EntryText, pos, m_selectedScale, Color.White, 0, Text.Justification.Center);
                else
                    GameManager.gameText["Medium"].Draw(menuEntries[i].EntryText, pos, Color.Black, 0, Text.Justification.Center);
            }
            m_snake.Draw(spriteBatch, new Vector2(640, 255), Color.White);
            spriteBatch.End();
        }
    }
}
