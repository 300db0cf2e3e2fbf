/*
 * Story screen that draws a full-screen story image and waits for A. In trial mode it uses a trial
 * image and adds Continue and Purchase choices. Continuing gives the toucan a fly-right behavior,
 * and the toucan's m_passedMid event then resets the main menu and swaps to it. In trial mode,
 * Purchase opens the marketplace for the main player or shows a sign-in message box. The camera
 * slides horizontally during transitions, while the toucan is drawn in a second batch with no
 * camera transform.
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
    public class CoverStoryScreen : MenuScreen
    {
        Sprite background = new Sprite("Storyline//cover");
        Sprite backgroundTrial = new Sprite("Storyline//Trial//cover");
        Toucan m_toucan = new Toucan();
        Camera2D cam = new Camera2D(new Vector2(640.0f, 360.0f), 1.0f, 0.0f);

        public CoverStoryScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            currentScreenState = ScreenState.Hidden;
            transitionOffTime = TimeSpan.FromSeconds(.8f);
            transitionOnTime = TimeSpan.FromSeconds(.8f);

            menuEntries = new List<MenuEntry>();

            menuEntries.Add(new MenuEntry(0, "Continue"));
            menuEntries.Add(new MenuEntry(1, "Purchase"));

            // The handler is tied to this Toucan instance, so Reset attaches it again to the
            // replacement toucan it creates.
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        /// <summary>
        /// Runs when the toucan raises m_passedMid. Resetting the main menu before swapping means
        /// it is shown from its initial state, with every sign back on the board.
        /// </summary>
        void m_toucan_m_passedMid()
        {
            GameManager.screens.ResetScreen("MainMenu");
            GameManager.screens.SwapScreen(myName, "MainMenu", myName);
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


            // base.HandleInput still runs every frame, but A presses are ignored until the screen
            // is fully Active, so a press during the slide-in cannot start the toucan.
            if (currentScreenState != ScreenState.Active) return;

            // Trial mode offers two entries. Full mode shows no menu, and an A press always
            // continues.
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
                            // from ShowMarketplace both end in the same sign-in message box. An
                            // exception from showing that box is discarded, so input handling
                            // carries on.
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
        /// Completes the asynchronous box started by BeginShowMessageBox. The returned button index
        /// is not used, because the box has only one button.
        /// </summary>
        void ButtonClick(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
        }

        /// <summary>
        /// Left and right move the selection by one and wrap around. With two entries, left from 0
        /// gives -1, which becomes 1, and right from 1 gives 2, which becomes 0.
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

            // Input is handled before the selection moves, so an A press acts on the entry that
            // was selected at the start of the frame.
            HandleInput();
            HandleMenuInput(GameManager.mainPlayer.Index);
            m_toucan.Update(gameTime);
            cam.UpdateCamera(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            base.Draw(spriteBatch, primBatch);
            // The camera is moved for the current transition state before the batch that uses
            // cam.View begins.
            HandleTransitions();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, cam.View);

            if (!Guide.IsTrialMode)
                background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
            else
                backgroundTrial.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);

            if(Guide.IsTrialMode)
            {
                // Entry i is drawn at x = 570 + 350i, so Continue sits at 570 and Purchase at 920,
                // both at y 560. The selected entry is green and the other is black.
                for (int i = 0; i < menuEntries.Count(); ++i)
                {
                    if (i == selectedEntry)
                    {
                        GameManager.gameText["Medium"].Draw(menuEntries[i].EntryText, new Vector2(570 + (i * 350), 560), new Vector2(0.777f), Color.Green, 0.0f, Justification.Center);
                    }
                    else
                    {
                        GameManager.gameText["Medium"].Draw(menuEntries[i].EntryText, new Vector2(570 + (i * 350), 560), new Vector2(0.777f), Color.Black, 0.0f, Justification.Center);
                    }
                }

            }

            spriteBatch.End();
            // This batch has no camera transform, so the toucan is drawn in screen coordinates and
            // does not slide with the background.
            spriteBatch.Begin();
            m_toucan.Draw(spriteBatch);
            spriteBatch.End();
        }

        void HandleTransitions()
        {
            // Coming from the TitleScreen, this screen's progress mirrors the title screen's:
            // transitionPosition = 1 - fromScreen.TransitionPosition. The camera X then runs from
            // -640 at 0 to 640 at 1, and 0.5 gives 0. Any other source screen leaves the camera
            // where it was.
            if (currentScreenState == ScreenState.TransitionOn)
            {
                if (fromScreen is TitleScreen)
                {
                    transitionPosition = 1.0f - fromScreen.TransitionPosition;
                    cam.Position = new Vector2(-640.0f + (1280.0f * transitionPosition), 360.0f);
                }
            }
            // While leaving, X = 640 + 1280 * (1 - TransitionPosition). That gives 640 at 1 and
            // 1920 at 0, a slide of one 1280-pixel width.
            if (currentScreenState == ScreenState.TransitionOff)
            {
                cam.Position = new Vector2(640.0f + (1280.0f * (1.0f - TransitionPosition)), 360.0f);
            }

            // Once Active, the camera is pinned back to (640, 360), the position it was
            // constructed with.
            if (currentScreenState == ScreenState.Active)
                cam.Position = new Vector2(640.0f, 360.0f);
        }

        /// <summary>
        /// The toucan is replaced rather than reset. Its content is loaded again with the base
        /// class's content manager, and the passed-mid handler is attached again; without that, the
        /// new toucan would never trigger the swap to the menu.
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
