/*
 * Shows the day-two story picture, or its trial version in trial mode, with a toucan drawn on top.
 * In the full game, Enter or Start sends the toucan flying. In trial mode, Left and Right choose
 * between "Continue" and "Purchase". "Continue" sends the toucan flying, and "Purchase" opens the
 * marketplace or, if the player cannot buy, shows a sign-in message box. When the toucan raises
 * its passed-mid event, GameScreen is reset and swapped in; in trial mode currLevel is set to 11
 * first. The camera slides the picture in, and Reset rebuilds the toucan with its handler.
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
    public class DayTwoStoryScreen : MenuScreen
    {
        #region Initialization
        Sprite background = new Sprite("Storyline//day 2");
        Sprite backgroundTrial = new Sprite("Storyline//Trial//day 2");
        Toucan m_toucan = new Toucan();

        Camera2D cam = new Camera2D(new Vector2(640, 360), 1.0f, 0.0f);

        /// <summary>
        /// Constructor for the day two story screen.  Sets the entries for the menu screen.
        /// </summary>
        public DayTwoStoryScreen(ScreenManager screenMan)
            : base(screenMan)
        {

            // Set timers for each transition
            currentScreenState = ScreenState.Hidden;
            transitionOffTime = TimeSpan.FromSeconds(.8);
            transitionOnTime = TimeSpan.FromSeconds(.8);

            menuEntries = new System.Collections.Generic.List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "Continue"));
            menuEntries.Add(new MenuEntry(1, "Purchase"));

            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        void m_toucan_m_passedMid()
        {
            // The level is set before ResetScreen, so the value is already in place when
            // GameScreen is reset.
            if (Guide.IsTrialMode)
                GameManager.data.currLevel = 11;
            GameManager.screens.ResetScreen("GameScreen");
            GameManager.screens.SwapScreen(myName, "GameScreen", myName);
        }


        /// <summary>
        /// Initializes the day two story screen.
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
            if (currentScreenState != ScreenState.Active)
                return;

            // Navigation runs before the confirm check, so if Left or Right and Enter arrive in
            // the same frame, Enter acts on the newly selected entry.
            HandleMenuInput(GameManager.mainPlayer.Index);
            if (Guide.IsTrialMode)
            {
                if (GameManager.input.KeyPressed(Keys.Enter)
                || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Start))
                {
                    switch (selectedEntry)
                    {
                        case 0:
                            m_toucan.ChangeBehavior(new ToucanFlyRightBehavior(m_toucan));
                            break;
                        case 1:
                            // If the purchase check or the marketplace call throws, the outer
                            // catch shows the same sign-in message. The inner empty catches
                            // swallow failures of the message box itself, so input handling goes
                            // on.
                            try
                            {
                                if (GameManager.mainPlayer.IsAbleToPurchaseContent())
                                    Guide.ShowMarketplace(GameManager.mainPlayer.Index);
                                else
                                {
                                    try
                                    {
                                        System.Collections.Generic.List<string> buttons = new System.Collections.Generic.List<string>();
                                        buttons.Add("Okay");
                                        // The message box opens asynchronously; ButtonClick is
                                        // called when the player closes it.
                                        Guide.BeginShowMessageBox("Sign In", "A valid Xbox Live membership is needed to purchase",
                                            buttons, 0, MessageBoxIcon.Warning, new AsyncCallback(ButtonClick), null);
                                    }
                                    catch { }
                                }
                            }
                            catch
                            {
                                try
                                {
                                    System.Collections.Generic.List<string> buttons = new System.Collections.Generic.List<string>();
                                    buttons.Add("Okay");
                                    Guide.BeginShowMessageBox("Sign In", "A valid Xbox Live membership is needed to purchase",
                                        buttons, 0, MessageBoxIcon.Warning, new AsyncCallback(ButtonClick), null);
                                }
                                catch { }
                            }
                            break;
                    }
                }
            }
            else
            {
                if (GameManager.input.KeyPressed(Keys.Enter)
                || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.Start))
                    m_toucan.ChangeBehavior(new ToucanFlyRightBehavior(m_toucan));
            }
        }

        /// <summary>
        /// Completes the asynchronous message box started by BeginShowMessageBox.
        /// </summary>
        void ButtonClick(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
        }

        /// <summary>
        /// Overrides menu navigation to use left and right instead of up and down, and wraps at
        /// both ends. With two entries, Left from 0 gives -1, which wraps to 1, and Right from 1
        /// gives 2, which wraps to 0.
        /// </summary>
        public override void HandleMenuInput(PlayerIndex player)
        {
            if (GameManager.input.KeyPressed(Keys.Left) || GameManager.input.ButtonPressed(player, Buttons.DPadLeft)
                || GameManager.input.ThumbStickTimedLeft(player, false))
                selectedEntry--;

            if (GameManager.input.KeyPressed(Keys.Right) || GameManager.input.ButtonPressed(player, Buttons.DPadRight)
                || GameManager.input.ThumbStickTimedRight(player, false))
                selectedEntry++;

            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;

            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;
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

            // The background and trial menu are drawn through the camera view, so they slide
            // during transitions.
            spriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, cam.View);

            if (!Guide.IsTrialMode)
                background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
            else
                backgroundTrial.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);

            if (Guide.IsTrialMode)
            {
                // The entries are laid out horizontally at x = 797 + 150 * i, which puts them at
                // 797 and 947, both at y 595.
                for (int i = 0; i < menuEntries.Count(); i++)
                {
                    if (i == selectedEntry)
                        GameManager.gameText["Small"].Draw(menuEntries[i].EntryText, new Vector2(797 + 150 * i, 595),
                            new Vector2(0.777f), Color.Green, 0, Text.Justification.Center);
                    else
                        GameManager.gameText["Small"].Draw(menuEntries[i].EntryText, new Vector2(797 + 150 * i, 595),
                            new Vector2(0.777f), Color.Black, 0, Text.Justification.Center);
                }
            }

            spriteBatch.End();

            // The toucan has its own untransformed batch, so it stays fixed on screen while the
            // camera moves.
            spriteBatch.Begin();
            m_toucan.Draw(spriteBatch);
            spriteBatch.End();
        }

        /// <summary>
        /// Sets the camera position from the transition state before drawing. The WonLevelScreen
        /// case stores the mirrored progress, but the second TransitionOn block then sets
        /// cam.Position again, so its value is the one the camera keeps.
        /// </summary>
        void HandleTransitions()
        {
            if (currentScreenState == ScreenState.TransitionOn)
            {
                // Coming from the won-level screen, this camera follows that screen's
                // transition position.
                if (fromScreen is WonLevelScreen)
                {
                    // Mirrors the previous screen's progress: 0.3 there gives 0.7 here.
                    transitionPosition = 1f - fromScreen.TransitionPosition;
                    cam.Position = new Vector2(-640 + 1280 * transitionPosition, 360);
                }
            }

            if (currentScreenState == ScreenState.TransitionOn)
            {
                // At TransitionPosition 0 the camera sits at x 1920, and at 1 it sits at 640, the
                // resting centre.
                cam.Position = new Vector2(640 + 1280 * (1 - TransitionPosition), 360);
            }

            if (currentScreenState == ScreenState.Active)
                cam.Position = new Vector2(640, 360);
        }

        /// <summary>
        /// The replaced toucan takes its event subscription with it, so the new one must load
        /// content and subscribe again.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            m_toucan = new Toucan();
            m_toucan.LoadContent(content);
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        #endregion
    }
}
