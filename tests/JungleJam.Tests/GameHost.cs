using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace JungleJam.Tests
{
    [CollectionDefinition("Game", DisableParallelization = true)]
    public class GameCollection { }

    /// <summary>
    /// Runs the real game, as Program.Main starts it, on its own thread for the whole test run.
    /// Tests reach it between frames through a component that runs their actions after the
    /// game's own update.
    /// </summary>
    public static class GameHost
    {
        static Game game;
        static readonly ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();
        static long frames;
        static Exception failure;

        public static Game Game { get { return started.Value ? game : null; } }
        public static long FrameCount { get { return Interlocked.Read(ref frames); } }
        public static GraphicsDevice Device { get { return Game.GraphicsDevice; } }

        static readonly Lazy<bool> started = new Lazy<bool>(Start);

        /// <summary>
        /// Starts the game once. Not a static constructor: the game thread reads this class's
        /// fields while the test thread waits for it.
        /// </summary>
        static bool Start()
        {
            Environment.SetEnvironmentVariable("JUNGLEJAM_SAVE_ROOT",
                Path.Combine(Path.GetTempPath(), "junglejam-tests-" + Environment.ProcessId));
            ManualResetEventSlim started = new ManualResetEventSlim();
            Thread thread = new Thread(() =>
            {
                try
                {
                    game = new Game();
                    game.Components.Add(new Host(game, started));
                    game.Run();
                }
                catch (Exception e)
                {
                    failure = e;
                    started.Set();
                }
            });
            thread.IsBackground = true;
            thread.Start();
            started.Wait();
            if (failure != null)
                throw new InvalidOperationException("The game did not start", failure);
            return true;
        }

        /// <summary>
        /// Runs the action on the game thread after the next Update and waits for it.
        /// </summary>
        public static void Run(Action action)
        {
            Run<object>(() => { action(); return null; });
        }

        public static T Run<T>(Func<T> func)
        {
            bool running = started.Value;
            T result = default(T);
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                actions.Enqueue(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                if (!done.Wait(TimeSpan.FromSeconds(60)))
                    throw new TimeoutException("The game thread did not run the action", failure);
            }
            if (error != null)
                throw new Exception("Failed on the game thread", error);
            return result;
        }

        /// <summary>
        /// Lets n frames pass.
        /// </summary>
        public static void Frames(int n)
        {
            bool running = started.Value;
            long target = Interlocked.Read(ref frames) + n;
            DateTime limit = DateTime.Now.AddSeconds(60 + n);
            while (Interlocked.Read(ref frames) < target)
            {
                if (failure != null)
                    throw new InvalidOperationException("The game stopped", failure);
                if (DateTime.Now > limit)
                    throw new TimeoutException("The game stopped running frames");
                Thread.Sleep(2);
            }
        }

        /// <summary>
        /// Lets frames pass until the condition, read on the game thread, holds.
        /// </summary>
        public static void Until(Func<bool> condition, int maxFrames = 1200)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (Run(condition))
                    return;
                Frames(1);
            }
            throw new TimeoutException("The condition did not hold within " + maxFrames + " frames");
        }

        /// <summary>
        /// Holds a key down across two frames, then lets it go, as a person's key press.
        /// </summary>
        public static void Press(Keys key)
        {
            List<Keys> keys = (List<Keys>)typeof(Keyboard).GetField("_keys",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Run(() => keys.Add(key));
            Frames(2);
            Run(() => keys.Remove(key));
            Frames(2);
        }

        class Host : GameComponent
        {
            ManualResetEventSlim started;

            public Host(Microsoft.Xna.Framework.Game game, ManualResetEventSlim started) : base(game)
            {
                this.started = started;
                UpdateOrder = int.MaxValue;
            }

            public override void Update(GameTime gameTime)
            {
                Action action;
                while (actions.TryDequeue(out action))
                    action();
                Interlocked.Increment(ref frames);
                started.Set();
            }
        }
    }
}
