/*
 * Shows a help page with four topics in a 2 by 2 grid, where the selected index picks which topic
 * image appears on the right and where the highlight frame sits. Each Update runs base.Update,
 * then input, the camera and the toucan, in that order. Pressing B only starts the bird's flight;
 * the swap to Info happens later, when the toucan raises its passed-mid event and the handler
 * resets Info and swaps to it. Draw places the camera from the transition state, draws the menu
 * through that camera, then draws the bird in a second batch without it. Reset swaps in a new
 * toucan and attaches the handler again.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    /// <summary>
    /// Help screen. Four topics in a 2 by 2 grid, with 0 and 1 on top and 2 and 3 below. B sends
    /// the bird left back to Info.
    /// </summary>
    public class InstructionsScreen : MenuScreen
    {
        /// <summary>
        /// The background is drawn at the screen center in camera space, so it slides with the rest
        /// of the menu.
        /// </summary>
        private Sprite background = new Sprite("Instructions//Instructions background");
        
        private Sprite monkify = new Sprite("Instructions//screen explained");
        private Sprite match = new Sprite("Instructions//Match 3");
        private Sprite top = new Sprite("Instructions//Top");
        private Sprite bananas = new Sprite("Instructions//acc eff bombs");

        private Sprite highlight = new Sprite("Instructions//highlight");
        
        /// <summary>
        /// The toucan's passed-mid event drives the swap to Info. Reset replaces this field, so any
        /// handler attached to it has to be attached again.
        /// </summary>
        private Toucan m_toucan = new Toucan();

        /// <summary>
        /// The camera starts at (640, 360). Draw overwrites its Position in the Active and
        /// TransitionOff states, and in TransitionOn only when the previous screen was an
        /// InfoScreen.
        /// </summary>
        private XNALibrary.Camera2D cam = new XNALibrary.Camera2D(new Vector2(640, 360), 1, 0);

        public InstructionsScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            // The screen starts Hidden, and HandleInput ignores input in every state other than
            // Active.
            currentScreenState = ScreenState.Hidden;

            transitionOffTime = TimeSpan.FromSeconds(.8);
            transitionOnTime = TimeSpan.FromSeconds(.8);

            menuEntries = new List<MenuEntry>();
            // The entries carry only an index; topic art is chosen by selectedEntry in Draw.
            menuEntries.Add(new MenuEntry(0, ""));
            menuEntries.Add(new MenuEntry(1, ""));
            menuEntries.Add(new MenuEntry(2, ""));
            menuEntries.Add(new MenuEntry(3, ""));

            // Without this subscription, the toucan crossing mid-screen would never lead to the
            // swap to Info.
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        private void m_toucan_m_passedMid()
        {
            // Info is reset before the swap so that it opens from its starting state each time.
            GameManager.screens.ResetScreen("Info");
            GameManager.screens.SwapScreen(myName, "Info", this.myName);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent();
            background.LoadContent(content);

            m_toucan.LoadContent(content);

            monkify.LoadContent(content);
            match.LoadContent(content);
            top.LoadContent(content);
            bananas.LoadContent(content);

            highlight.LoadContent(content);
        }

        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Active)
                return;

            // B is read from the keyboard or from the main player's pad. It only changes the
            // bird's behavior; the screen change waits for the passed-mid event.
            if(GameManager.input.KeyPressed(Keys.B) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.B))
            {
                m_toucan.ChangeBehavior(new ToucanFlyLeftBehavior(m_toucan));
            }

            base.HandleInput();
        }

        public override void HandleMenuInput(PlayerIndex player)
        {
            // Worked example for moving up: from 0, subtracting 2 gives -2, and adding 4 gives 2,
            // the cell below it in the bottom row.
            if (GameManager.input.KeyPressed(Keys.Up) || GameManager.input.ButtonPressed(player, Buttons.DPadUp) || GameManager.input.ThumbStickTimedUp(player, false))
            {
                // Up and down move by 2, which changes the row; adding or subtracting 4 wraps
                // within 0 to 3.
                selectedEntry -= 2;
                if (selectedEntry < 0)
                    selectedEntry += 4;
            }

            if (GameManager.input.KeyPressed(Keys.Down) || GameManager.input.ButtonPressed(player, Buttons.DPadDown) || GameManager.input.ThumbStickTimedDown(player, false))
            {
                // Worked example for moving down: from 3, adding 2 gives 5, and subtracting 4
                // gives 1.
                selectedEntry += 2;
                if (selectedEntry > 3)
                    selectedEntry -= 4;
            }

            if (GameManager.input.KeyPressed(Keys.Left) || GameManager.input.ButtonPressed(player, Buttons.DPadLeft) || GameManager.input.ThumbStickTimedLeft(player, false))
            {
                selectedEntry--;
                // Left and right stay within a row: from 2, left gives 1, which becomes 3. From 0,
                // left gives -1, which becomes 1.
                if (selectedEntry == 1)
                    selectedEntry = 3;
                if (selectedEntry == -1)
                    selectedEntry = 1;
            }

            if (GameManager.input.KeyPressed(Keys.Right) || GameManager.input.ButtonPressed(player, Buttons.DPadRight) || GameManager.input.ThumbStickTimedRight(player, false))
            {
                // Right also stays within a row. From 1, right gives 2, which becomes 0. From 3,
                // right gives 4, which becomes 2.
                selectedEntry++;
                if (selectedEntry == 2)
                    selectedEntry = 0;
                if (selectedEntry == 4)
                    selectedEntry = 2;
            }

            // A fallback that brings any index outside 0 to 3 back into range.
            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;
            // With four entries, this sends a negative index to 3 and any index above 3 to 0.
            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Input is handled before m_toucan.Update, so a behavior set by B this frame is
            // already in place when the toucan updates.
            HandleInput();
            HandleMenuInput(GameManager.mainPlayer.Index);

            cam.UpdateCamera(gameTime);

            m_toucan.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            base.Draw(spriteBatch, primBatch);

            if (currentScreenState == ScreenState.TransitionOff)
            {
                // The camera's x is w/2 - w*(1 - TransitionPosition). For a width of 1280 and a
                // position of 0.5, x = 640 - 640 = 0.
                cam.Position = new Vector2(GameManager.screens.screenWidth / 2 - (GameManager.screens.screenWidth * (1 - base.TransitionPosition)), GameManager.screens.screenHeight / 2);
            }

            if (currentScreenState == ScreenState.TransitionOn)
            {
                // When coming from InfoScreen, its transition position is mirrored so both cameras
                // slide together.
                if (fromScreen is InfoScreen)
                {
                    // This overwrites this screen's own transitionPosition. For any other
                    // fromScreen, the camera is not moved during TransitionOn.
                    transitionPosition = 1 - fromScreen.TransitionPosition;

                    // Worked example: when Info is at 0.25, this screen is at 0.75, so xMove is a
                    // quarter of the screen width.
                    float xMove = GameManager.screens.screenWidth * (1 - transitionPosition);
                    cam.Position = new Vector2(GameManager.screens.screenWidth / 2 - xMove, GameManager.screens.screenHeight / 2);
                }
            }

            if(currentScreenState == ScreenState.Active)
            {
                cam.Position = new Vector2(GameManager.screens.screenWidth / 2, GameManager.screens.screenHeight / 2);
            }

            // The cam.View matrix makes everything in this batch slide with the camera.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, cam.View);
            background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);

            // Every topic image is drawn at the same spot, (871, 359). The highlight x is 250 or
            // 440 for the column and its y is 231 or 475 for the row, which follows the grid of 0
            // and 1 on top and 2 and 3 below.
            if (selectedEntry == 0)
            {
                monkify.Draw(spriteBatch, new Vector2(871, 359), Color.White);
                highlight.Draw(spriteBatch, new Vector2(250, 231), Color.White);
            }

            if (selectedEntry == 1)
            {
                match.Draw(spriteBatch, new Vector2(871, 359), Color.White);
                highlight.Draw(spriteBatch, new Vector2(440, 231), Color.White);
            }

            if (selectedEntry == 2)
            {
                top.Draw(spriteBatch, new Vector2(871, 359), Color.White);
                highlight.Draw(spriteBatch, new Vector2(250, 475), Color.White);
            }

            if (selectedEntry == 3)
            {
                bananas.Draw(spriteBatch, new Vector2(871, 359), Color.White);
                highlight.Draw(spriteBatch, new Vector2(440, 475), Color.White);
            }

            spriteBatch.End(); 
            
            // The bird is drawn without the camera so it stays fixed while the menu slides.
            spriteBatch.Begin();
            m_toucan.Draw(spriteBatch);
            spriteBatch.End();
        }

        public override void Reset()
        {
            base.Reset();

            // A fresh Toucan, so that passing mid-screen can trigger the swap again after a reset.
            m_toucan = new Toucan();
            m_toucan.LoadContent(this.content);
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }
    }
}
