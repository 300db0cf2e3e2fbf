using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
    /// <summary>
    /// The transform of one bone at one time in a model animation clip.
    /// </summary>
    public class ModelKeyframe
    {
        /// <summary>
        /// Index of the bone this keyframe moves.
        /// </summary>
        [ContentSerializer]
        public int Bone { get; private set; }

        /// <summary>
        /// Time from the start of the clip at which this keyframe applies.
        /// </summary>
        [ContentSerializer]
        public TimeSpan Time { get; private set; }

        /// <summary>
        /// Bone transform relative to the parent bone.
        /// </summary>
        [ContentSerializer]
        public Matrix Transform { get; private set; }

        public ModelKeyframe(int bone, TimeSpan time, Matrix transform)
        {
            Bone = bone;
            Time = time;
            Transform = transform;
        }

        /// <summary>
        /// Private constructor for use by the XNB deserializer.
        /// </summary>
        private ModelKeyframe()
        {
        }
    }
}
