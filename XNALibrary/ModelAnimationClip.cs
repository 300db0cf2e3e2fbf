/*
 * Holds a model animation's duration and keyframe list in a form the XNA content pipeline can
 * write to and read back from XNB files.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
    public class ModelAnimationClip
    {
        /// <summary>
        /// ContentSerializer lets the content serializer set these properties despite their private
        /// setters.
        /// </summary>
        [ContentSerializer]
        public TimeSpan Duration { get; private set; }

        [ContentSerializer]
        public List<ModelKeyframe> Keyframes { get; private set; }

        public ModelAnimationClip(TimeSpan duration, List<ModelKeyframe> keyframes)
        {
            Duration = duration;
            Keyframes = keyframes;
        }


        /// <summary>
        /// Private constructor for use by the XNB deserializer.
        /// </summary>
        private ModelAnimationClip()
        {
        }
    }
}
