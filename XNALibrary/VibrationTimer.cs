using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
    //vibrates a controller for a given time and then stops it
    public class VibrationTimer
    {
        /// <summary>
        /// Remaining vibration time, counted down by Update.
        /// </summary>
        private TimeSpan vibTime;
        private PlayerIndex myIndex;
        private bool vibrating;

        public VibrationTimer(PlayerIndex index)
        {
            myIndex = index;
        }

        //start vibrating the low and high frequency motors
        public void Vibrate(float lowF, float highF, TimeSpan time)
        {
            // Motor strengths range from 0 to 1. Calling Vibrate again restarts the timer with the
            // new values.
            GamePad.SetVibration(myIndex, lowF, highF);
            vibTime = time;
            vibrating = true;
        }

        //count down the time and stop the motors when it runs out
        public void Update(GameTime gameTime)
        {
            if (!vibrating)
                return;

            // Only counts down when Update is called each frame. Without it the motors keep
            // running.
            vibTime -= gameTime.ElapsedGameTime;
            if (vibTime <= TimeSpan.Zero)
            {
                // Stopping at zero or below means a zero TimeSpan stops the motors on the next
                // Update.
                vibTime = TimeSpan.Zero;
                GamePad.SetVibration(myIndex, 0f, 0f);
                vibrating = false;
            }
        }
    }
}
