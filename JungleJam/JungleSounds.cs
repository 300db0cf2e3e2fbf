/*
 * Plays one randomly chosen jungle sound effect at random intervals, using a countdown that the
 * owner advances by calling Update each frame.
 */
using System;
using XNALibrary;
using Microsoft.Xna.Framework;

namespace JungleJam
{
    /// <summary>
    /// Random little jungle sounds to spice up the background
    /// </summary>
    public class JungleSounds
    {
        #region Fields
        /// <summary>
        /// A single Random instance supplies both the delay and the choice of sound.
        /// </summary>
        Random rand = new Random();
        TimeSpan timeTilNextSound = TimeSpan.Zero;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public JungleSounds()
        {
            // The first sound waits 10 to 39 whole seconds, since Next excludes its upper bound.
            timeTilNextSound = TimeSpan.FromSeconds(rand.Next(10, 40));
        }
#endregion

        #region Overrides
        /// <summary>
        /// Play random sounds on random intervals
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            // Elapsed game time counts the timer down. A long frame can push it below zero, which
            // the <= test below still catches.
            timeTilNextSound -= gameTime.ElapsedGameTime;

            if (timeTilNextSound <= TimeSpan.Zero)
            {
                // The new delay is assigned, not added, so any overshoot past zero from the last
                // frame is dropped. It is again 10 to 39 seconds.
                timeTilNextSound = TimeSpan.FromSeconds(rand.Next(10, 40));

                // Next(10) yields 0 to 9 and each value has a case, so every expiry plays exactly
                // one of the ten sounds, each with equal chance.
                switch (rand.Next(10))
                {
                    case 0:
                        GameManager.audio.PlaySound("All Birds");
                        break;
                    case 1:
                        GameManager.audio.PlaySound("Bird Whistle Cartoon");
                        break;
                    case 2:
                        GameManager.audio.PlaySound("Bird");
                        break;
                    case 3:
                        GameManager.audio.PlaySound("Snake Hiss");
                        break;
                    case 4:
                        GameManager.audio.PlaySound("Lion");
                        break;
                    case 5:
                        GameManager.audio.PlaySound("JungleSounds");
                        break;
                    case 6:
                        GameManager.audio.PlaySound("Owl");
                        break;
                    case 7:
                        GameManager.audio.PlaySound("Wolf");
                        break;
                    case 8:
                        GameManager.audio.PlaySound("elephant");
                        break;
                    case 9:
                        GameManager.audio.PlaySound("new bird sound");
                        break;
                }
            }
        }
        
    }
    #endregion
}
