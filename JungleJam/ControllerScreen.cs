/*
 * Shows a full-screen controller picture with a toucan drawn on top, and moves on to the Info
 * screen once the toucan passes the middle. Pressing B on the keyboard or the main player's pad
 * gives the toucan a fly-right behavior. The toucan then raises its passed-mid event, and the
 * handler resets Info and swaps to it. During transitions a 2D camera slides only the background
 * horizontally, while the toucan is drawn without the camera.
 */
using System;
using System.Linq;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace JungleJam
{
    public class ControllerScreen : Screen
    {

        Sprite background = new Sprite("Controller//Controller screen");
        Toucan m_toucan = new Toucan();


        /// <summary>
        /// Starts at (640, 360), the resting position HandleTransitions returns it to while the
        /// screen is Active.
        /// </summary>
        Camera2D cam = new Camera2D(new Vector2(640, 360), 1, 0);


        public ControllerScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            currentScreenState = ScreenState.Hidden;
            transitionOffTime = TimeSpan.FromSeconds(.8f);
            transitionOnTime = TimeSpan.FromSeconds(.8f);


            // Reset builds a new toucan and hooks this handler again, because the subscription
            // belongs to the old instance.
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        void m_toucan_m_passedMid()
        {
            // Info is reset before the swap so it opens in its initial state.
            GameManager.screens.ResetScreen("Info");
            GameManager.screens.SwapScreen(myName, "Info", myName);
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
        }


        public override void HandleInput()
        {
            base.HandleInput();
            // Input is ignored while sliding in or out, so B cannot start the flight during a
            // transition.
            if(currentScreenState != ScreenState.Active)
                return;

            if (GameManager.input.KeyPressed(Keys.B) ||
                GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.B))
            {
                // Each press replaces the toucan's current behavior with a new fly-right one.
                m_toucan.ChangeBehavior(new ToucanFlyRightBehavior(m_toucan));

            }
        }


        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            m_toucan.Update(gameTime);
            cam.UpdateCamera(gameTime);
            // Input is read after the toucan and camera update, so a new behavior first runs on
            // the next frame's Update.
            HandleInput();
        }

        public override void Draw(SpriteBatch spriteBatch,PrimitiveBatch primBatch)
        {

            base.Draw(spriteBatch, primBatch);

            // The camera position is set here, just before the background is drawn with cam.View.
            HandleTransitions();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, cam.View);
            background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
            spriteBatch.End();

            // This second batch has no transform, so the toucan stays still while the background
            // slides.
            spriteBatch.Begin();
            m_toucan.Draw(spriteBatch);


            spriteBatch.End();

        }


        void HandleTransitions()
        {


            if (currentScreenState == ScreenState.TransitionOn)
            {

                // For example, TransitionPosition 0.5 on entry from Info gives X = 1920 - 640 =
                // 1280, halfway. Entry from any other screen leaves the camera where it was.
                if (fromScreen is InfoScreen)
                {
                    // Coming from Info, camera X runs from 1920 to 640, so the background slides
                    // in from the left.
                    cam.Position = new Vector2(1920 - 1280 * TransitionPosition, 360);

                }

            }
            if (currentScreenState == ScreenState.TransitionOff)
            {

                // Camera X runs from 640 out to 1920 as TransitionPosition falls from 1 to 0.
                cam.Position = new Vector2(640 + 1280 * (1 - TransitionPosition), 360);
            }

            if (currentScreenState == ScreenState.Active)
                cam.Position = new Vector2(640, 360);
        }

        public override void Reset()
        {
            base.Reset();
            // The new toucan needs its content loaded here, because LoadContent is not run again
            // for it.
            m_toucan = new Toucan();
            m_toucan.LoadContent(content);

            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }
    }
}
