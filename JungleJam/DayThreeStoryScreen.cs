/*
 * Shows the day-three story card between levels, with a trial version that adds a countdown and
 * Continue/Purchase options. Pressing A, or choosing Continue in trial mode, starts the toucan
 * flying right. When it passes mid-screen, the screen swaps to MainMenu in trial mode and to
 * GameScreen otherwise. Update runs input, the toucan and the camera. Draw moves the camera for
 * transitions, draws the backdrop and options through the camera view, then draws the toucan in
 * its own batch. Reset builds a new toucan, so its content and event handler must be set up again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Microsoft.Xna.Framework.GamerServices;

namespace JungleJam
{
    public class DayThreeStoryScreen : MenuScreen
    {
        private Sprite background = new Sprite("Storyline//day 3 for game");
        /// <summary>
        /// Shown instead of the full background when Guide.IsTrialMode is true.
        /// </summary>
        private Sprite backgroundTrial = new Sprite("Storyline//Trial//day 3");

        private Toucan m_toucan = new Toucan();

        /// <summary>
        /// Centered at (640, 360), the position HandleTransitions pins it to while the screen is
        /// Active.
        /// </summary>
        private Camera2D cam = new Camera2D(new Vector2(640, 360));

        public DayThreeStoryScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            // Starts hidden, so nothing shows until the screen manager brings it on.
            currentScreenState = ScreenState.Hidden;

            transitionOffTime = TimeSpan.FromSeconds(.8);
            transitionOnTime = TimeSpan.FromSeconds(.8);

            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "Continue"));
            menuEntries.Add(new MenuEntry(1, "Purchase"));

            // Leaving the screen is driven by this event, not by the button press itself.
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        void m_toucan_m_passedMid()
        {
            // The target is reset before the swap, so it opens from its initial state and not from
            // where it was left.
            if (Guide.IsTrialMode)
            {
                GameManager.screens.ResetScreen("MainMenu");
                GameManager.screens.SwapScreen(myName, "MainMenu", myName);
            }
            else
            {
                GameManager.screens.ResetScreen("GameScreen");
                GameManager.screens.SwapScreen(myName, "GameScreen", myName);
            }
        }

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

            // Menu navigation runs before the Active check, so the selection can change during
            // transitions.
            HandleMenuInput(GameManager.mainPlayer.Index);

            if (currentScreenState != ScreenState.Active)
                return;

            // In trial mode A acts on the selected entry. In the full game A always continues, and
            // the selection has no effect.
            if (Guide.IsTrialMode)
            {
                if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index,Buttons.A))
                {
                    switch (selectedEntry)
                    {
                        case 0:
                            m_toucan.ChangeBehavior(new ToucanFlyRightBehavior(m_toucan));
                            break;
                        case 1:
                            // If IsAbleToPurchaseContent is false, or the check throws, the same
                            // sign-in message box is shown. Any exception from showing the box is
                            // caught and ignored, so Purchase may then do nothing.
                            try
                            {
                                if (GameManager.mainPlayer.IsAbleToPurchaseContent())
                                    Guide.ShowMarketplace(GameManager.mainPlayer.Index);
                                else
                                {
                                    try
                                    {
                                        List<string> buttonlist = new List<string>();
                                        buttonlist.Add("Okay");
                                        Guide.BeginShowMessageBox("Sign In",
                                            "A valid Xbox Live membership is needed to purchase",
                                            buttonlist,
                                            0,
                                            MessageBoxIcon.Alert,
                                            new AsyncCallback(ButtonClick),
                                            null);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            catch
                            {
                                try
                                {
                                    List<string> buttonlist = new List<string>();
                                    buttonlist.Add("Okay");
                                    Guide.BeginShowMessageBox("Sign In",
                                        "A valid Xbox Live membership is needed to purchase",
                                        buttonlist,
                                        0,
                                        MessageBoxIcon.Alert,
                                        new AsyncCallback(ButtonClick),
                                        null);
                                }
                                catch
                                {
                                }
                            }
                            break;
                    }
                }
            }
            else
            {

                if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
                    m_toucan.ChangeBehavior(new ToucanFlyRightBehavior(m_toucan));
            }
        }

        /// <summary>
        /// Completes the asynchronous message box that BeginShowMessageBox started. Its result is
        /// not used.
        /// </summary>
        private void ButtonClick(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
        }

        /// <summary>
        /// Selection wraps at both ends. With two entries, Left from 0 gives -1, which becomes 1.
        /// Right from 1 gives 2, which becomes 0.
        /// </summary>
        public override void HandleMenuInput(PlayerIndex player)
        {
            if (GameManager.input.KeyPressed(Keys.Left) || GameManager.input.ButtonPressed(player, Buttons.DPadLeft) || GameManager.input.ThumbStickTimedLeft(player, false))
                selectedEntry--;
            if (GameManager.input.KeyPressed(Keys.Right) || GameManager.input.ButtonPressed(player, Buttons.DPadRight) || GameManager.input.ThumbStickTimedRight(player, false))
                selectedEntry++;

            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;
            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // HandleInput is called from Update, so input is read once per update.
            HandleInput();

            m_toucan.Update(gameTime);
            cam.UpdateCamera(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, primBatch);

            // Runs before Begin so that cam.View already holds this frame's camera position.
            HandleTransitions();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, cam.View);

            if (!Guide.IsTrialMode)
                background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
            else
            {
                backgroundTrial.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);

                // Remaining trial time is 8 minutes minus total game time. At 5:30 elapsed, 2:30
                // remains, so minutes is "2" and seconds is "30".
                string minutes = string.Format("{0:##}", (TimeSpan.FromMinutes(8) - gameTime.TotalGameTime).Minutes);
                string seconds = string.Format("{0:00}", (TimeSpan.FromMinutes(8) - gameTime.TotalGameTime).Seconds);

                GameManager.gameText["Medium"].Draw("Time Left - " + minutes + ":" + seconds, new Vector2(877, 395), new Vector2(.5f), Color.Red, 0, Text.Justification.Center);
            }

            if (Guide.IsTrialMode)
            {
                #region draw Story Options
                // Entries are spaced 150 px apart from x = 797, so Continue sits at 797 and
                // Purchase at 947. The selected one is drawn green.
                for (int i = 0; i < menuEntries.Count(); i++)
                {
                    if (i == selectedEntry)
                        GameManager.gameText["Small"].Draw(menuEntries[i].EntryText, new Vector2(797 + (i * 150), 595), new Vector2(.777f), Color.Green, 0, Text.Justification.Center);
                    else
                        GameManager.gameText["Small"].Draw(menuEntries[i].EntryText, new Vector2(797 + (i * 150), 595), new Vector2(.777f), Color.Black, 0, Text.Justification.Center);
                }
                #endregion
            }

            spriteBatch.End();

            // Begin takes no camera matrix here, so the toucan is not moved by the transition pan.
            spriteBatch.Begin();
            m_toucan.Draw(spriteBatch);
            spriteBatch.End();
        }

        private void HandleTransitions()
        {
            if (currentScreenState == ScreenState.TransitionOn)
            {
                // When coming from a WonLevelScreen, this camera follows that screen's progress
                // so both pan together.
                if (fromScreen is WonLevelScreen)
                {
                    transitionPosition = 1 - fromScreen.TransitionPosition;
                    // The TransitionOn block below then sets the camera again.
                    cam.Position = new Vector2(-640 + 1280 * transitionPosition, 360);
                }
            }

            if (currentScreenState == ScreenState.TransitionOn)
            {
                // TransitionPosition 0 puts the camera at x = 1920, 0.5 at 1280 and 1 at 640, so
                // the view slides in from one screen-width to the right.
                cam.Position = new Vector2(640 + 1280 * (1 - TransitionPosition), 360);
            }

            if (currentScreenState == ScreenState.Active)
                cam.Position = new Vector2(640, 360);
        }

        public override void Reset()
        {
            base.Reset();

            // Replacing the toucan drops its old subscription, so content is loaded and the
            // handler attached again.
            m_toucan = new Toucan();
            m_toucan.LoadContent(content);
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }
    }
}
