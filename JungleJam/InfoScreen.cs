/*
 * Presents the info hub, where three signs for instructions, controller and credits sit on a
 * background and a toucan flies in to carry the chosen one away. Confirming starts a toucan
 * behaviour for the highlighted sign. When the toucan reports a grab through m_grabbedSign, the
 * matching flag is set, the target screen is reset and swapped in, and from then on Update pins
 * that sign 85 pixels below the toucan. Pressing B sends the toucan flying left, and its
 * m_passedMid event swaps to the main menu. Draw slides the camera horizontally during
 * transitions, while the toucan and any carried sign are drawn in a second batch without the
 * camera view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using XNALibrary;

namespace JungleJam
{
    /// <summary>
    /// These values are the entry ids, the list indices and the sign numbers the toucan reports
    /// through m_grabbedSign.
    /// </summary>
    public enum InfoScreenMenuEntries { Instructions, Controller, Credits }

    public class InfoScreen : MenuScreen
    {
        private Sprite background = new Sprite("Info//main screen");
        private Sprite m_instructions = new Sprite("Info//instructions sign");
        private Sprite m_credits = new Sprite("Info//credits sign");
        private Sprite m_controller = new Sprite("Info//controller sign");

        private Toucan toucan = new Toucan();

        private Camera2D cam = new Camera2D(new Vector2(640, 360), 1, 0);
        /// <summary>
        /// Each flag marks a sign the toucan has taken. While a flag is set, that sign follows the
        /// toucan in Update and is drawn in the screen-space batch instead of the camera batch.
        /// Reset clears all three.
        /// </summary>
        private bool instGrabbed;
        private bool contGrabbed;
        private bool credGrabbed;


        public InfoScreen(ScreenManager screenMan) : base(screenMan)
        {
            currentScreenState = ScreenState.Hidden;

            transitionOffTime = TimeSpan.FromSeconds(.8);
            transitionOnTime = TimeSpan.FromSeconds(.8);

            menuEntries = new List<MenuEntry>();
            // The entries have no text because the signs themselves are the visible menu, so only
            // their ids and count matter for selection.
            menuEntries.Add(new MenuEntry((int)InfoScreenMenuEntries.Instructions, ""));
            menuEntries.Add(new MenuEntry((int)InfoScreenMenuEntries.Controller, ""));
            menuEntries.Add(new MenuEntry((int)InfoScreenMenuEntries.Credits, ""));

            selectedEntry = 0;
        }

        public override void Initialize()
        {
            base.Initialize();
            // The handlers attach to the toucan created when the field is initialised; Reset
            // replaces that toucan and attaches them again to the new one.
            toucan.m_grabbedSign += new GrabbedSignDelegate(toucan_m_grabbedSign);
            toucan.m_passedMid += new PassedMidDelegate(toucan_m_passedMid);
            m_instructions.Position = new Vector2(640, 400);
            m_controller.Position = new Vector2(640, 500);
        }

        public override void SwappedHandler()
        {
            base.SwappedHandler();
            // When the hub leaves for a GameScreen, that screen is reset as part of the swap.
            if (toScreen is GameScreen)
                toScreen.Reset();
        }

        void toucan_m_passedMid()
        {
            // The main menu is reset before it is swapped in, so it opens from its starting state.
            GameManager.screens.ResetScreen("MainMenu");
            GameManager.screens.SwapScreen(myName, "MainMenu", myName);
        }

        void toucan_m_grabbedSign(int sign)
        {
            // Each grab sets its flag before swapping, so the sign starts following the toucan at
            // once. The credits sign leads to the screen registered as "GameScreen".
            if (sign == (int)InfoScreenMenuEntries.Instructions)
            {
                instGrabbed = true;
                GameManager.screens.ResetScreen("Instructions");
                GameManager.screens.SwapScreen(myName, "Instructions", myName);
            }
            if (sign == (int)InfoScreenMenuEntries.Controller)
            {
                contGrabbed = true;
                GameManager.screens.ResetScreen("Controller");
                GameManager.screens.SwapScreen(myName, "Controller", myName);
            }
            if (sign == (int)InfoScreenMenuEntries.Credits)
            {
                credGrabbed = true;
                GameManager.screens.ResetScreen("GameScreen");
                GameManager.screens.SwapScreen(myName, "GameScreen", myName);
            }
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent();

            background.LoadContent(content);
            m_instructions.LoadContent(content);
            m_credits.LoadContent(content);
            m_controller.LoadContent(content);
            toucan.LoadContent(content);
        }
        public override void HandleInput()
        {
            base.HandleInput();
            if (currentScreenState != ScreenState.Active)
                return;

            // Selection moves before the confirm check, so a move and a confirm in the same frame
            // start the toucan for the newly highlighted sign.
            HandleMenuInput(GameManager.mainPlayer.Index);

            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                switch (selectedEntry)
                {
                    case (int)InfoScreenMenuEntries.Instructions:
                        // Each choice replaces the toucan's current behaviour. The grab itself is
                        // reported later by that behaviour through the toucan's events.
                        toucan.ChangeBehavior(new ToucanGrabInstructionsBehavior(toucan));
                        break;
                    case (int)InfoScreenMenuEntries.Controller:
                        toucan.ChangeBehavior(new ToucanGrabControllerBehavior(toucan));
                        break;
                    case (int)InfoScreenMenuEntries.Credits:
                        toucan.ChangeBehavior(new ToucanGrabCreditsBehavior(toucan));
                        break;
                }
            }

            if (GameManager.input.KeyPressed(Keys.B) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.B))
            {
                // B sends the toucan off to the left from whatever it was doing. The return to the
                // main menu waits for its m_passedMid event.
                toucan.ChangeBehavior(new ToucanFlyLeftBehavior(toucan));
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // The toucan moves before the carried sign copies its position, so the sign does not
            // lag a frame behind, and the 85-pixel offset hangs it below the bird.
            toucan.Update(gameTime);

            if (instGrabbed)
                m_instructions.Position = toucan.m_position + new Vector2(0, 85);
            if (contGrabbed)
                m_controller.Position = toucan.m_position + new Vector2(0, 85);
            if (credGrabbed)
                m_credits.Position = toucan.m_position + new Vector2(0, 85);

            cam.UpdateCamera(gameTime);

            HandleInput();
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            base.Draw(spriteBatch, primBatch);

            HandleTransitions();

            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, cam.View);
            background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
            
            if (!instGrabbed)
            {
                // The highlighted sign is tinted green. A grabbed sign is skipped in this batch
                // because the second batch draws it.
                if (selectedEntry == (int)InfoScreenMenuEntries.Instructions)
                    m_instructions.Draw(spriteBatch, m_instructions.Position, Color.Green);
                else
                    m_instructions.Draw(spriteBatch, m_instructions.Position, Color.White);
            }
            if (!contGrabbed)
            {
                if (selectedEntry == (int)InfoScreenMenuEntries.Controller)
                    m_controller.Draw(spriteBatch, m_controller.Position, Color.Green);
                else
                    m_controller.Draw(spriteBatch, m_controller.Position, Color.White);
            }
            if (!credGrabbed)
            {
                if (selectedEntry == (int)InfoScreenMenuEntries.Credits)
                    m_credits.Draw(spriteBatch, m_credits.Position, Color.Green);
                else
                    m_credits.Draw(spriteBatch, m_credits.Position, Color.White);
            }

            spriteBatch.End();

            // This batch uses no camera transform, so the toucan and carried signs stay in screen
            // coordinates while the background slides. Because the batch begins after the first
            // one ends, they appear on top.
            spriteBatch.Begin();
            if (instGrabbed)
                m_instructions.Draw(spriteBatch, m_instructions.Position, Color.White);
            if (contGrabbed)
                m_controller.Draw(spriteBatch, m_controller.Position, Color.White);
            if (credGrabbed)
                m_credits.Draw(spriteBatch, m_credits.Position, Color.White);
            toucan.Draw(spriteBatch);

            spriteBatch.End();
        }

        private void HandleTransitions()
        {
            if (currentScreenState == ScreenState.TransitionOff)
            {
                if (toScreen is MainMenuScreen)
                {
                    // Leaving for the main menu or controller screen, progress is taken from the
                    // other screen so both slides stay in step; at toScreen.TransitionPosition
                    // 0.25, pos = 1280 * 0.25 = 320 and x = 320.
                    transitionPosition = 1f - toScreen.TransitionPosition;
                    float pos = 1280 * (1f - transitionPosition);
                    cam.Position = new Vector2(640 - pos, 360);
                }
                if (toScreen is ControllerScreen)
                {
                    transitionPosition = 1f - toScreen.TransitionPosition;
                    float pos = 1280 * (1f - transitionPosition);
                    cam.Position = new Vector2(640 - pos, 360);
                }
                if (toScreen is InstructionsScreen)
                {
                    // For instructions or the game screen, x runs from 1920 at TransitionPosition
                    // 0 to 640 at 1. At 0.5 the camera sits at x 1280.
                    cam.Position = new Vector2(1920 - 1280 * TransitionPosition, 360);
                }
                if (toScreen is GameScreen)
                {
                    cam.Position = new Vector2(1920 - 1280 * TransitionPosition, 360);
                }
            }
            if (currentScreenState == ScreenState.TransitionOn)
            {
                // 640 + 1280 * (1 - TransitionPosition) gives the same values as the
                // transition-off formula above (x 1920 at 0, 640 at 1), so both directions share
                // one path.
                if (toScreen is InstructionsScreen)
                    cam.Position = new Vector2(640 + 1280 * (1f - TransitionPosition), 360);
                if (toScreen is GameScreen)
                    cam.Position = new Vector2(640 + 1280 * (1f - TransitionPosition), 360);
                // For the controller or main menu the slide runs the other way: x is -640 at 0 and
                // 640 at 1.
                if (toScreen is ControllerScreen)
                    cam.Position = new Vector2(640 - 1280 * (1f - TransitionPosition), 360);
                if (toScreen is MainMenuScreen)
                    cam.Position = new Vector2(640 - 1280 * (1f - TransitionPosition), 360);
            }
            if (currentScreenState == ScreenState.Active)
                cam.Position = new Vector2(640, 360);
        }

        public override void Reset()
        {
            base.Reset();
            instGrabbed = false;
            contGrabbed = false;
            credGrabbed = false;

            m_instructions.Position = new Vector2(640, 400);
            m_controller.Position = new Vector2(640, 500);
            m_credits.Position = new Vector2(640, 600);
            // The fresh toucan needs its content loaded and both handlers attached again, since
            // the subscriptions made in Initialize belong to the discarded instance.
            toucan = new Toucan();
            toucan.LoadContent(content);
            toucan.m_grabbedSign += new GrabbedSignDelegate(toucan_m_grabbedSign);
            toucan.m_passedMid += new PassedMidDelegate(toucan_m_passedMid);
        }
    }
}
