/*
 * Day-one story screen that shows a story image and leads into the game screen. A full-mode A
 * press, or choosing Continue in trial mode, makes the toucan fly right. When the toucan raises
 * m_passedMid, the GameScreen is reset and swapped in, and trial mode first forces the current
 * level to 3. In trial mode, Purchase opens the marketplace or shows a sign-in box. The camera
 * slides in from the main menu and out again, and the toucan is drawn unshifted on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

#region OutBack
using XNALibrary;
using static XNALibrary.Text;
#endregion

namespace JungleJam
{
    public class DayOneStoryScreen : MenuScreen
    {
        Sprite background = new Sprite("Storyline//Day 1 for game");
        Sprite backgroundTrial = new Sprite("Storyline//Trial//Day 1");
        Toucan m_toucan = new Toucan();
        Camera2D cam = new Camera2D(new Vector2(640.0f, 360.0f), 1.0f, 0.0f);

        public DayOneStoryScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            currentScreenState = ScreenState.Hidden;
            transitionOffTime = TimeSpan.FromSeconds(.8f);
            transitionOnTime = TimeSpan.FromSeconds(.8f);

            menuEntries = new List<MenuEntry>();

            menuEntries.Add(new MenuEntry(0, "Continue"));
            menuEntries.Add(new MenuEntry(1, "Purchase"));

            // The handler belongs to this Toucan instance, so Reset attaches it again after
            // creating a new toucan.
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        /// <summary>
        /// Trial mode writes currLevel = 3 into the shared GameManager.data before the game screen
        /// is reset, so the reset game screen starts from level 3. In full mode the stored level is
        /// used unchanged.
        /// </summary>
        void m_toucan_m_passedMid()
        {
            if (Guide.IsTrialMode)
                GameManager.data.currLevel = 3;
            GameManager.screens.ResetScreen("GameScreen");
            GameManager.screens.SwapScreen(myName, "GameScreen", myName);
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


            // Both menu movement and A presses wait for the Active state, so nothing can be chosen
            // while the screen is sliding in.
            if (currentScreenState != ScreenState.Active) return;

            // The selection moves before the A check, so when a direction and A arrive in the same
            // frame, A acts on the newly selected entry.
            HandleMenuInput(GameManager.mainPlayer.Index);

            // Only trial mode has choices. In full mode, any A press continues to the game.
            if (Guide.IsTrialMode)
            {
                if (GameManager.input.KeyPressed(Keys.A) ||
                    GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
                {
                    switch (selectedEntry)
                    {
                        case 0:
                            m_toucan.ChangeBehavior(new ToucanFlyRightBehavior(m_toucan));
                            break;
                        case 1:

                            // A false IsAbleToPurchaseContent and an exception from the check or
                            // the marketplace both lead to the same sign-in message box. An
                            // exception from showing that box is discarded.
                            try
                            {
                                if (GameManager.mainPlayer.IsAbleToPurchaseContent())
                                    Guide.ShowMarketplace(GameManager.mainPlayer.Index);
                                else
                                {
                                    try
                                    {
                                        List<string> buttons = new List<string>();
                                        buttons.Add("Okay");
                                        Guide.BeginShowMessageBox("Sign In", "A valid Xbox Live membership is needed to purchase", buttons, 0, MessageBoxIcon.Alert, ButtonClick, null);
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
                                    List<string> buttons = new List<string>();
                                    buttons.Add("Okay");
                                    Guide.BeginShowMessageBox("Sign In", "A valid Xbox Live membership is needed to purchase", buttons, 0, MessageBoxIcon.Alert, ButtonClick, null);
                                }
                                catch
                                {

                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                if (GameManager.input.KeyPressed(Keys.A) ||
                    GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
                    m_toucan.ChangeBehavior(new ToucanFlyRightBehavior(m_toucan));
            }
        }

        /// <summary>
        /// Finishes the BeginShowMessageBox call. The returned button index is ignored, because the
        /// box has only one button.
        /// </summary>
        void ButtonClick(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
        }

        /// <summary>
        /// Selection wraps at both ends. With two entries, -1 becomes 1 and 2 becomes 0.
        /// </summary>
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

            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;

            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;

        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // HandleInput also moves the menu selection, so Update has no separate HandleMenuInput
            // call.
            HandleInput();
            m_toucan.Update(gameTime);
            cam.UpdateCamera(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            base.Draw(spriteBatch, primBatch);
            // The camera is positioned for the current transition before the camera-transformed
            // batch starts.
            HandleTransitions();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, cam.View);

            if(!Guide.IsTrialMode)
                background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
            else
                backgroundTrial.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);

            if (Guide.IsTrialMode)
            {
                // Entries are drawn in the small font at x = 797 + 150i, so Continue is at 797 and
                // Purchase at 947, both at y 595. The selected entry is green.
                for (int i = 0; i < menuEntries.Count(); ++i)
                {
                    if (i == selectedEntry)
                    {
                        GameManager.gameText["Small"].Draw(menuEntries[i].EntryText, new Vector2(797 + (i * 150), 595), new Vector2(0.777f), Color.Green, 0.0f, Justification.Center);
                    }
                    else
                    {
                        GameManager.gameText["Small"].Draw(menuEntries[i].EntryText, new Vector2(797 + (i * 150), 595), new Vector2(0.777f), Color.Black, 0.0f, Justification.Center);
                    }
                }
            }
            spriteBatch.End();
            // The second batch has no camera transform, so the toucan stays in screen space during
            // slides.
            spriteBatch.Begin();
            m_toucan.Draw(spriteBatch);
            spriteBatch.End();
        }

        void HandleTransitions()
        {
            // Only an arrival from MainMenuScreen animates. transitionPosition = 1 -
            // fromScreen.TransitionPosition moves the camera X from -640 to 640; for example, 0.25
            // gives -320.
            if (currentScreenState == ScreenState.TransitionOn)
            {
                if (fromScreen is MainMenuScreen)
                {
                    transitionPosition = 1.0f - fromScreen.TransitionPosition;
                    cam.Position = new Vector2(-640.0f + (1280.0f * transitionPosition), 360.0f);
                }
            }
            // Leaving moves X from 640 toward 1920: X = 640 + 1280 * (1 - TransitionPosition), so
            // 0.5 gives 1280.
            if (currentScreenState == ScreenState.TransitionOff)
            {
                cam.Position = new Vector2(640.0f + (1280.0f * (1.0f - TransitionPosition)), 360.0f);
            }

            if (currentScreenState == ScreenState.Active)
                cam.Position = new Vector2(640.0f, 360.0f);
        }

        /// <summary>
        /// A new toucan replaces the old one, so its content is loaded again and the passed-mid
        /// handler is attached again.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            m_toucan = new Toucan();
            m_toucan.LoadContent(content);
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }
    }
}
