/*
 * Holds global static settings and live state for the monkify effects. Gravity and mix each have a
 * repeat count (3) and an interval (5 s). Stone, speed, blackOut and inverse each have a total
 * time (15 s) and a time-left countdown. Each effect also has an enabled flag and an activated
 * flag. Reset clears only the activated state, while EraseData puts every field back to its
 * initial value.
 */
using System;
using Microsoft.Xna.Framework;

namespace JungleJam
{
    public class Monkify
    {
        public static bool enabled = true;

        //game monkify settings
        public static bool gravityEnabled = true;
        public static bool gravityActivated = false;
        public static bool gravityDirection = true;
        public static bool gravityInTransition = false;
        public static int gravityTotalRepeat = 3;
        /// <summary>
        /// Static field initializers run in textual order, so gravityTotalRepeat is already 3 when
        /// this is read.
        /// </summary>
        public static int gravityRepeatLeft = gravityTotalRepeat;
        public static TimeSpan gravityInterval = TimeSpan.FromSeconds(5);
        public static TimeSpan gravityTimeLeft = TimeSpan.Zero;

        public static bool mixEnabled = true;
        public static bool mixActivated = false;
        public static int mixTotalRepeat = 3;
        public static int mixRepeatLeft = mixTotalRepeat;
        public static TimeSpan mixInterval = TimeSpan.FromSeconds(5);
        public static TimeSpan mixTimeLeft = TimeSpan.Zero;

        public static bool stoneEnabled = false;
        public static bool stoneActivated = false;
        public static TimeSpan stoneTotalTime = TimeSpan.FromSeconds(15);
        /// <summary>
        /// Starts at the full 15 s, so a first activation begins with a full countdown.
        /// </summary>
        public static TimeSpan stoneTimeLeft = stoneTotalTime;

        public static bool speedEnabled = false;
        public static bool speedActivated = false;
        public static TimeSpan speedTotalTime = TimeSpan.FromSeconds(15);
        public static TimeSpan speedTimeLeft = speedTotalTime;

        public static bool blackOutEnabled = false;
        public static bool blackOutActivated = false;
        public static TimeSpan blackOutTotalTime = TimeSpan.FromSeconds(15);
        public static TimeSpan blackOutTimeLeft = blackOutTotalTime;

        public static bool inverseEnabled = false;
        public static bool inverseActivated = false;
        public static TimeSpan inverseTotalTime = TimeSpan.FromSeconds(15);
        public static TimeSpan inverseTimeLeft = inverseTotalTime;

        /// <summary>
        /// Only the activated flags and gravityDirection change here. Enabled flags, repeat counts
        /// and timers keep their current values, so gravityRepeatLeft, for example, is not
        /// refilled.
        /// </summary>
        public static void Reset()
        {
            gravityActivated = false;
            gravityDirection = true;

            mixActivated = false;

            stoneActivated = false;

            speedActivated = false;

            blackOutActivated = false;

            inverseActivated = false;
        }

        /// <summary>
        /// Must stay in step with the field initializers above, since any field missing here keeps
        /// its changed value after an erase.
        /// </summary>
        public static void EraseData()
        {
            gravityEnabled = true;
            gravityActivated = false;
            gravityDirection = true;
            gravityInTransition = false;
            gravityTotalRepeat = 3;
            // Assigned after gravityTotalRepeat, so it takes the value 3 just restored.
            // mixRepeatLeft and the time-left fields rely on the same order.
            gravityRepeatLeft = gravityTotalRepeat;
            gravityInterval = TimeSpan.FromSeconds(5);
            gravityTimeLeft = TimeSpan.Zero;

            mixEnabled = true;
            mixActivated = false;
            mixTotalRepeat = 3;
            mixRepeatLeft = mixTotalRepeat;
            mixInterval = TimeSpan.FromSeconds(5);
            mixTimeLeft = TimeSpan.Zero;

            stoneEnabled = false;
            stoneActivated = false;
            stoneTotalTime = TimeSpan.FromSeconds(15);
            stoneTimeLeft = stoneTotalTime;

            speedEnabled = false;
            speedActivated = false;
            speedTotalTime = TimeSpan.FromSeconds(15);
            speedTimeLeft = speedTotalTime;

            blackOutEnabled = false;
            blackOutActivated = false;
            blackOutTotalTime = TimeSpan.FromSeconds(15);
            blackOutTimeLeft = blackOutTotalTime;

            inverseEnabled = false;
            inverseActivated = false;
            inverseTotalTime = TimeSpan.FromSeconds(15);
            inverseTimeLeft = inverseTotalTime;
        }
    }
}
