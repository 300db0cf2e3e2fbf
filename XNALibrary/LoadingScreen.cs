using System;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A screen that loads in the background, while displaying a loading screen that animates
    /// </summary>
    public class LoadingScreen : Screen
    {
        Thread backgroundThread;
        EventWaitHandle backgroundThreadFinish;
        /// <summary>
        /// A default GameTime starts at zero, so the loading animation's total time counts from
        /// zero.
        /// </summary>
        GameTime loadingClock = new GameTime();

        public delegate void FinishedLoadingHandler(object sender, EventArgs e);
        public event FinishedLoadingHandler FinishedLoading;

        // this is our thread-specific sprite batch
        private SpriteBatch threadedBatch = new SpriteBatch(GameManager.graphics.GraphicsDevice);

        /// <summary>
        /// Sets up a screen to load in the background
        /// </summary>
        /// <param name="screenMan"></param>
        public LoadingScreen(ScreenManager screenMan) : base(screenMan) { }

        /// <summary>
        /// Starts the loading process in a background thread
        /// </summary>
        /// <param name="assetName"></param>
        public virtual void Load(string assetName)
        {

            // start a new thread to handle loading screen drawing
            backgroundThread = new Thread(BackgroundWorkerThread);
            // A manual reset keeps the signal set once loading ends, so the worker's wait returns
            // true and its loop stops.
            backgroundThreadFinish = new ManualResetEvent(false);
            backgroundThread.Start();

            // Loading runs on the calling thread; only the loading animation runs on the worker.
            try
            {
                GameManager.screens.LoadScreen(assetName);
            }
            finally
            {
                // tell the other thread we are done, even when loading throws
                backgroundThreadFinish.Set();
                // Joining before raising FinishedLoading guarantees no loading frame is still
                // drawing when listeners react.
                backgroundThread.Join();
                backgroundThreadFinish.Close();
            }

            if (FinishedLoading != null)
                FinishedLoading(this, null);
        }

        public virtual void Load(string assetName, ContentManager content)
        {

            // start a new thread to handle loading screen drawing
            backgroundThread = new Thread(BackgroundWorkerThread);
            backgroundThreadFinish = new ManualResetEvent(false);
            backgroundThread.Start();

            try
            {
                GameManager.screens.LoadScreen(assetName, content);
            }
            finally
            {
                // tell the other thread we are done
                backgroundThreadFinish.Set();
                backgroundThread.Join();
                backgroundThreadFinish.Close();
            }

            if (FinishedLoading != null)
                FinishedLoading(this, null);
        }

        /// <summary>
        /// Gives the thread something to do as it waits for the main thread to finish loading
        /// </summary>
        private void BackgroundWorkerThread()
        {
            // a Stopwatch allows us to gather precise timing data, 
            // which will be used to drive our animations independent of the main thread
            long lastTime = System.Diagnostics.Stopwatch.GetTimestamp();
            // make sure the main thread doesn't die until everything has loaded
            while (!backgroundThreadFinish.WaitOne(33))
            {
                // Each wait of up to 33 milliseconds gives roughly 30 animation updates per
                // second.
                GameTime gameTime = GetGameTime(ref lastTime);
                // Update the screen animations and draw independent of all the other windows and 
                // drawable game object operations in the game
                Update(gameTime);
                DrawThreaded(threadedBatch, GameManager.primitiveBatch, gameTime);
            }
        }
        private GameTime GetGameTime(ref long lastTime)
        {
            long ticksNow = System.Diagnostics.Stopwatch.GetTimestamp();
            long ticksDiff = ticksNow - lastTime;
            lastTime = ticksNow;
            // Converts Stopwatch ticks to TimeSpan ticks; with a frequency of 10,000,000, 330,000
            // ticks gives 33 milliseconds.
            TimeSpan elapsed = TimeSpan.FromTicks((ticksDiff * TimeSpan.TicksPerSecond) / System.Diagnostics.Stopwatch.Frequency);
            // Total time adds up every slice since the first load.
            loadingClock.TotalGameTime += elapsed;
            return new GameTime(loadingClock.TotalGameTime, elapsed);
        }

        /// <summary>
        /// Draws the loading screen off of the main thread
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="primitiveBatch"></param>
        /// <param name="gameTime"></param>
        public virtual void DrawThreaded(SpriteBatch spriteBatch, PrimitiveBatch primitiveBatch, GameTime gameTime) { }
    }
}
