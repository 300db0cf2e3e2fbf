/*
 * Plays a scene with a background, an animated monkey and the current block or cage behavior, all
 * drawn through a panning camera, with a toucan drawn on top. The toucan's passedMid event is the
 * way out: its handler resets the Closing screen and swaps to it. Pressing A while the screen is
 * active sends the toucan flying right. Reset builds a fresh toucan and hooks the event up again.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using XNALibrary;

namespace JungleJam
{
    public class MonkeyBeatScreen : Screen
    {
        private Sprite background = new Sprite("Storyline//background for win screen");
        private Sprite monkey = new Sprite("Storyline//Monkey win//dizzy monkey", 2, 8, 180, 366, 16, 10.0f);
        private Toucan m_toucan = new Toucan();
        private Camera2D cam = new Camera2D(new Vector2(640, 360), 1, 0);
        /// <summary>
        /// Starts as a plain Behavior so the first ChangeBehavior has something to call Exit on.
        /// </summary>
        private Behavior currBehavior = new Behavior();

        public MonkeyBeatScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            // Hidden until swapped in. Both transitions take 0.8 s, the same as in WonLevelScreen,
            // so the two camera pans line up.
            currentScreenState = ScreenState.Hidden; 
            this.transitionOffTime = TimeSpan.FromSeconds(0.8);
            this.transitionOnTime = TimeSpan.FromSeconds(0.8);
            monkey.Play(0);
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        void m_toucan_m_passedMid()
        {

            GameManager.screens.ResetScreen("Closing");
            GameManager.screens.SwapScreen(this.myName, "Closing", this.myName);
        }


        public override void Initialize()
        {
            base.Initialize();

            BlockTextures.LoadContent(GameManager.content);
            this.ChangeBehavior(new BlocksDropBehavior(this));
        }

        public void ChangeBehavior(Behavior newBehavior)
        {
            currBehavior.Exit();
            currBehavior = newBehavior;
            currBehavior.Enter();
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent();
            
            background.LoadContent(content);
             monkey.LoadContent(content);
            m_toucan.LoadContent(content);
        }

        public override void HandleInput()
        {
            base.HandleInput();

            if (currentScreenState != ScreenState.Active)
                return;

            // Each press replaces the toucan's behavior with a new fly-right one.
            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                
                m_toucan.ChangeBehavior(new ToucanFlyRightBehavior(m_toucan));
            }

        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            HandleInput();

           

            // The behavior runs before the toucan and the monkey update, and the camera updates
            // last.
            currBehavior.Execute(gameTime);
       
            m_toucan.Update(gameTime);
             monkey.Update(gameTime);

            cam.UpdateCamera(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            base.Draw(spriteBatch, primBatch);

            this.HandleTransitions();

            // The first batch uses cam.View, so the background, the monkey and the behavior's
            // drawing all pan with the camera.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, cam.View);

            background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
             monkey.Draw(spriteBatch, new Vector2(700, 470), Color.Wheat);

            // Only these two behavior types are drawn; any other behavior draws nothing.
            if (currBehavior is BlocksDropBehavior)
                (currBehavior as BlocksDropBehavior).Draw(spriteBatch);
            if (currBehavior is CageDropBehavior)
                (currBehavior as CageDropBehavior).Draw(spriteBatch);

            spriteBatch.End();

            // The second batch has no camera transform, so the toucan stays fixed on screen during
            // pans.
            spriteBatch.Begin();


            m_toucan.Draw(spriteBatch);

            spriteBatch.End();
           
         
        }

        private void HandleTransitions()
        {
            if (currentScreenState == ScreenState.TransitionOn)
            {
                if (fromScreen is WonLevelScreen)
                {
                    // Mirrors the won-level overlay's progress. At that overlay's
                    // TransitionPosition 1 the camera X is -640, and at 0 it is 640, the same
                    // 1280-unit move that overlay's camera makes.
                    transitionPosition = 1 - fromScreen.TransitionPosition;
                    cam.Position = new Vector2(-640 + (1280 * transitionPosition), 360);
                }
            }
            if (currentScreenState == ScreenState.TransitionOff)
            {
                // Slides the camera right as TransitionPosition falls: 1 gives X 640, and 0.5
                // gives 1280.
                cam.Position = new Vector2(640 + (1280 * (1 - this.TransitionPosition)), 360);
            }
            if (currentScreenState == ScreenState.Active)
                cam.Position = new Vector2(640, 360);
        }

        public void PlayMonkey()
        {
           
            monkey.Play(1);
            
      

        }

        public override void Reset()
        {
            base.Reset();

            // A fresh toucan needs its content and the passedMid handler again, or it would not
            // trigger the swap to Closing.
            m_toucan = new Toucan();
            m_toucan.LoadContent(content);
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);

        }
    }
}
