using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace XNALibrary
{
    public abstract class Screen
    {
        // Paired data: paired item, datatype
        protected List<object> dataPassed = new List<object>();
        // An event to inform objects within the screen if it was swapped to
        public delegate void swapedTo();
        private event swapedTo swapEvent;
        public delegate void FinishedTransitioning(int onOrOff);
        public event FinishedTransitioning transitionEvent;

        /// <summary>
        /// Overlaying is the state of the screen on top, and Overlayed is the state of the screen
        /// underneath.
        /// </summary>
        public enum ScreenState
        {
            Active,
            Hidden,
            TransitionOn,
            TransitionOff,
            Overlayed,
            Overlaying
        };

        public bool autoLoad = false;

        protected ScreenState currentScreenState = ScreenState.Hidden;
        
        private bool isOverlay = false;

        public string myName = "";

        public ScreenState CurrentScreenState
        {
            get { return currentScreenState; }
            set { currentScreenState = value; }
        }        

        public bool IsOverlay
        {
            get { return isOverlay; }
            protected set { isOverlay = value; }
        }

        protected bool overlapTransition = true;
        
        protected float transitionPosition = 0;

        protected TimeSpan transitionOnTime = TimeSpan.FromSeconds(0.5);

        protected TimeSpan transitionOffTime = TimeSpan.FromSeconds(0.5);

        protected ScreenManager screenManager;



        protected ContentManager content;

        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            set { screenManager = value; }
        }

        protected bool onTop;

        public bool OnTop
        {
            get { return onTop; }
            set { onTop = value; }
        }

        public bool OverlapTransition
        {
            get { return overlapTransition; }
            protected set { overlapTransition = value; }
        }

        public float TransitionPosition
        {
            get { return transitionPosition; }
            protected set { transitionPosition = value; }
        }

        public List<object> DataPassed
        {
            get { return dataPassed; }
            set { dataPassed = value; }
        }

        /// <summary>
        /// Overlay links run both ways: the overlay holds overlaying, and the screen underneath
        /// holds overlayedBy.
        /// </summary>
        protected Screen overlaying, overlayedBy;
        protected Screen toScreen, fromScreen;        

        public Screen Overlaying
        {
            get { return overlaying; }
            set { overlaying = value; }
        }

        public Screen OverlayedBy
        {
            get { return overlayedBy; }
            set { overlayedBy = value; }
        }

        public TimeSpan TransitionOnTime 
        { 
            get { return transitionOnTime; } 
            set { transitionOnTime = value; }
        }

        public TimeSpan TransitionOffTime 
        { 
            get { return transitionOffTime; } 
            set { transitionOffTime = value; }
        }

        public Screen(ScreenManager screenMan)
        {
            screenManager = screenMan;
            this.swapEvent += new swapedTo(SwappedHandler);
            // Each screen has its own ContentManager, so its assets can be unloaded on their own.
            // This needs GameManager.game to be set before any screen is built.
            content = new ContentManager(GameManager.game.Services);
            content.RootDirectory = "Content";
        }
        

        /// <summary>
        /// Called when screen swaps to this screen.
        /// </summary>
        public virtual void SwappedHandler()
        {
        }



        /// <summary>
        /// Loads the screen's content. Called by ScreenManager.LoadContent for autoLoad screens and
        /// by LoadScreen.
        /// </summary>
        public virtual void LoadContent() { }
        public virtual void LoadContent(ContentManager content) { }

        /// <summary>
        /// Allows game to release all textures and content it created
        /// Called by ScreenManager.UnloadScreens and UnloadScreen.
        /// </summary>
        public virtual void UnloadContent() { }
        public virtual void UnloadContent(ContentManager content) { }

        /// <summary>
        /// Allows the screen to create the initial data, textures and set values
        /// Called before LoadContent
        /// </summary>
        public virtual void Initialize()
        {
        }

        public virtual void HandleInput()
        {
            
        }

        /// <summary>
        /// Called when screen swaps to this screen. Calls the SwapEvent delegate
        /// </summary>
        public void SwapEvent()
        {
            // This throws if every handler has been removed; the constructor adds SwappedHandler
            // so the event is never empty by default.
            swapEvent();
        }
        public void TransitionOff(Screen toScreen)
        {
            currentScreenState =ScreenState.TransitionOff;
            this.toScreen = toScreen;
        }
        public void TransitionOn(Screen fromScreen)
        {
           currentScreenState = ScreenState.TransitionOn;
           this.fromScreen = fromScreen;
        }
        public void Overlay(Screen overlayMe)
        {
            overlaying = overlayMe;
            currentScreenState = ScreenState.Overlaying;
            overlaying.overlayedBy = this;
            overlaying.currentScreenState = ScreenState.Overlayed;
            // Tell fading in screens to not draw.
            this.transitionPosition -= 0.0001f;
        }

        public virtual void Update(GameTime gameTime)
        {
            // Update transitions
            if (currentScreenState == ScreenState.TransitionOn)
            {
                // still busy transitioning
                if (UpdateTransition(gameTime, 1))
                    currentScreenState = ScreenState.TransitionOn;
                else // finished transitioning
                {
                    currentScreenState = ScreenState.Active;
                    if (transitionEvent != null)
                        transitionEvent(1);
                }
            }
            // This is a separate if rather than an else, so a screen switched to TransitionOff by
            // a transitionEvent handler starts fading out in the same Update call.
            if (currentScreenState == ScreenState.TransitionOff)
            {
                // still busy transitioning
                if (UpdateTransition(gameTime, -1))
                    currentScreenState = ScreenState.TransitionOff;
                else // finished transitioning
                {
                    currentScreenState = ScreenState.Hidden;
                    if (transitionEvent != null)
                        transitionEvent(0);
                    // When an overlay finishes fading out, the screen it covered is hidden as well
                    // and gets its own transitionEvent(0), but only if it is still marked
                    // Overlayed.
                    if (isOverlay)
                        if (overlaying.currentScreenState == ScreenState.Overlayed)
                        {
                            overlaying.transitionPosition = 0f;
                            overlaying.currentScreenState = ScreenState.Hidden;
                            if (overlaying.transitionEvent != null)
                                overlaying.transitionEvent(0);
                        }
                }
            }
        }

        /// <summary>
        /// Moves transitionPosition by the fraction of the transition time that elapsed. For
        /// example, a 16 ms frame with a 500 ms transition adds 16 / 500 = 0.032, so a fade takes
        /// about 31 frames.
        /// </summary>
        private bool UpdateTransition(GameTime gameTime, int direction)
        {
            // How much should we move by?
            if (direction < 0) direction = -1; else direction = 1;
            if (direction == 1)
            {
                // On transition
                if (OverlapTransition)
                {
                    transitionPosition += (float)(gameTime.ElapsedGameTime.TotalMilliseconds / transitionOnTime.TotalMilliseconds) * direction;
                }
                else
                {
                    // Without overlap, the incoming screen waits until the outgoing screen has
                    // faded fully to 0, or until that screen is covered as an overlay. With no
                    // fromScreen set, it never advances.
                    if (fromScreen != null && fromScreen.TransitionPosition <= 0f)
                    {
                        transitionPosition += (float)(gameTime.ElapsedGameTime.TotalMilliseconds / transitionOnTime.TotalMilliseconds) * direction;
                    }
                    else if (fromScreen != null && fromScreen.currentScreenState == ScreenState.Overlayed)
                        transitionPosition += (float)(gameTime.ElapsedGameTime.TotalMilliseconds / transitionOnTime.TotalMilliseconds) * direction;
                }

            }
            if (direction == -1) // off transition
            {
                if (OverlapTransition)
                {
                    transitionPosition += (float)(gameTime.ElapsedGameTime.TotalMilliseconds / transitionOffTime.TotalMilliseconds) * direction;
                }
                else
                {
                    // Both branches are the same: fading out never waits on another screen.
                    transitionPosition += (float)(gameTime.ElapsedGameTime.TotalMilliseconds / transitionOffTime.TotalMilliseconds) * direction;
                }
            }

            // did we reach the end of the transition?
            if (((direction == -1) && (TransitionPosition <= 0)) || ((direction == 1) && (TransitionPosition >= 1)))
            {
                // Clamping removes the overshoot from the last frame, so the position ends at
                // exactly 0 or exactly 1.
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
                return false;
            }

            // otherwise we are still busy transitioning
            return true;
        }
        

        /// <summary>
        /// Called to draw game data such as player characters, Camera position,
        /// and maps
        /// </summary>
        /// <param name="spriteBatch"></param>
        public virtual void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch) {
        }
        public virtual void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch,GameTime gameTime) {
        }

        /// <summary>
        /// Called to recreate screen
        /// </summary>
        public virtual void Reset()
        {
            // Removes this screen and adds it back under the same name: autoLoad becomes true and the
            // screen moves to the end of the update and draw order. Overrides reset their own state.
            GameManager.screens.ReplaceScreen(myName, myName, this);
        }

        /// <summary>
        /// Set's the transition amount of the screen
        /// 0 = fully off, 1 = fully on
        /// </summary>
        /// <param name="pos"></param>
        public void SetTransitionPosition(float pos)
        {
            transitionPosition = pos;
        }
    }
}
