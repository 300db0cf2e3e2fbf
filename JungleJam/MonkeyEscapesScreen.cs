/*
 * Story screen showing a background and a waving monkey until A is pressed. On A, the saved
 * progress is cleared and the toucan starts flying right; once the toucan reports passing the
 * middle, MainMenu is reset and this screen is swapped for it. The camera slides horizontally in
 * from a ClosingStoryScreen and out when leaving, and Reset builds a new toucan that has to be
 * subscribed again.
 */
using System;
using System.Linq;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace JungleJam
{
    public class MonkeyEscapesScreen : Screen
    {
        Sprite background = new Sprite("Storyline//monkey escapes");
        Sprite waving;
        Toucan m_toucan = new Toucan();

        /// <summary>
        /// The camera centred at (640, 360) shows the 1280-wide view unshifted; HandleTransitions
        /// moves it along X only.
        /// </summary>
        Camera2D cam = new Camera2D(new Vector2(640, 360), 1, 0);

        public MonkeyEscapesScreen(ScreenManager screenMan) : base (screenMan)
        {
            // Hidden until another screen swaps to it.
            currentScreenState = ScreenState.Hidden;

            transitionOffTime = TimeSpan.FromSeconds(0.8);
            transitionOnTime = TimeSpan.FromSeconds(0.8);

            // Reset subscribes again, because it replaces m_toucan with a new instance.
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        void m_toucan_m_passedMid()
        {
            // MainMenu is reset before the swap so it comes back in its initial state.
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
            MonkeyTextures.LoadContent(content);
            waving = Sprite.Copy(MonkeyTextures.m_monkeyWaveTexture);
            waving.Scale = new Vector2(0.777f);
            m_toucan.LoadContent(content);
        }

        public override void HandleInput()
        {
            base.HandleInput();
            
            // Input is ignored during transitions.
            if (currentScreenState != ScreenState.Active)
                return;
            if (GameManager.input.KeyPressed(Keys.A) ||
                GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                // The reset happens right away on A; the screen change waits for the toucan's
                // passed-middle event.
                m_toucan.ChangeBehavior(new ToucanFlyRightBehavior(m_toucan));
                GameManager.data.score = 0;
                GameManager.data.bombs = 0;
                GameManager.data.currLevel = 1;
                GameManager.data.turqEnabled = false;
                GameManager.data.pinkEnabled = false;
                // Clears only these fields and the Monkify data; ResetGameScreen also resets the
                // cursor speed, bombs, green and gameStarted.
                Monkify.EraseData();
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            HandleInput();
            m_toucan.Update(gameTime);
            waving.Update(gameTime);
            cam.UpdateCamera(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            base.Draw(spriteBatch, primBatch);
            
            // Runs before drawing so the camera position used for this frame's View is already
            // current.
            HandleTransitions();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, cam.View);
            background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
            waving.Draw(spriteBatch, new Vector2(640, 500), Color.White);
            spriteBatch.End();
            spriteBatch.Begin();
            m_toucan.Draw(spriteBatch);
            spriteBatch.End();
        }

        private void HandleTransitions()
        {
            // Pop Up
            if (currentScreenState == ScreenState.TransitionOn)
            {
                if (fromScreen is ClosingStoryScreen)
                {
                    // Mirrors the outgoing screen's progress: at t = 0 the camera X is -640 and at
                    // t = 1 it is 640, the Active position.
                    transitionPosition = 1 - fromScreen.TransitionPosition;
                    cam.Position = new Vector2(-640 + 1280 * transitionPosition, 360);
                }
            }

            if (currentScreenState == ScreenState.TransitionOff)
            {
                // At TransitionPosition 1 the camera X is 640; at 0 it is 1920, a full screen
                // width to the right.
                cam.Position = new Vector2(640 + 1280 * (1f - TransitionPosition), 360);
            }

            if (currentScreenState == ScreenState.Active)
                cam.Position = new Vector2(640, 360);
        }

        public override void Reset()
        {
            base.Reset();
            // The new toucan needs content loading and the handler again; the old instance is
            // simply dropped.
            m_toucan = new Toucan();
            m_toucan.LoadContent(content);
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }
    }
}
