using System;
using System.Collections.Generic;

namespace XNALibrary
{
    /// <summary>
    /// Plays a model animation clip in a loop. Derived classes keep the pose: InitClip resets it
    /// when the clip (re)starts, and SetKeyframe applies each keyframe as its time comes.
    /// </summary>
    public abstract class ModelAnimationPlayerBase
    {
        ModelAnimationClip currentClip;
        TimeSpan currentTime;
        int currentKeyframe;

        /// <summary>
        /// Resets the pose at the start of the clip and each time it loops.
        /// </summary>
        protected abstract void InitClip();

        /// <summary>
        /// Applies one keyframe to the pose.
        /// </summary>
        protected abstract void SetKeyframe(ModelKeyframe keyframe);

        /// <summary>
        /// Starts the clip from time zero, applying the keyframes at time zero.
        /// </summary>
        public void StartClip(ModelAnimationClip clip)
        {
            currentClip = clip;
            currentTime = TimeSpan.Zero;
            currentKeyframe = 0;
            InitClip();
            SetKeyframes();
        }

        /// <summary>
        /// Advances the clip by the elapsed time, wrapped into [0, Duration), and applies every
        /// keyframe whose time has come. StartClip must run first. A zero Duration never leaves
        /// the loop.
        /// </summary>
        public void Update(TimeSpan elapsedTime)
        {
            TimeSpan time = currentTime + elapsedTime;
            while (time >= currentClip.Duration) time -= currentClip.Duration;
            // Moving backwards means the loop wrapped, so the pose starts over.
            if (time < currentTime)
            {
                currentKeyframe = 0;
                InitClip();
            }
            currentTime = time;
            SetKeyframes();
        }

        /// <summary>
        /// Applies the keyframes from where the last call stopped up to currentTime. Keyframes
        /// must be sorted by time.
        /// </summary>
        private void SetKeyframes()
        {
            IList<ModelKeyframe> keyframes = currentClip.Keyframes;
            for (; currentKeyframe < keyframes.Count; currentKeyframe++)
            {
                ModelKeyframe keyframe = keyframes[currentKeyframe];
                if (keyframe.Time > currentTime)
                    break;
                SetKeyframe(keyframe);
            }
        }
    }
}
