using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
    /// <summary>
    /// A skinned animation: a clip (Duration and Keyframes sorted by time) together with the
    /// skeleton it animates.
    /// </summary>
    public class ModelAnimation : ModelAnimationClip
    {
        [ContentSerializer]
        public SkinningData SkinningData { get; private set; }

        public ModelAnimation(TimeSpan duration, List<ModelKeyframe> keyframes, SkinningData skinningData)
            : base(duration, keyframes)
        {
            SkinningData = skinningData;
        }

        /// <summary>
        /// Private constructor for use by the XNB deserializer, which then sets every property.
        /// </summary>
        private ModelAnimation()
            : base(TimeSpan.Zero, null)
        {
        }
    }

    /// <summary>
    /// The skeleton of a skinned model: bind pose, inverse bind pose and bone hierarchy, one
    /// entry per bone.
    /// </summary>
    public class SkinningData
    {
        /// <summary>
        /// Bone transforms relative to the parent bone in the bind pose.
        /// </summary>
        [ContentSerializer]
        public List<Matrix> BindPose { get; private set; }

        /// <summary>
        /// Inverse of each bone's world transform in the bind pose, so a vertex goes from model
        /// space into the bone's space.
        /// </summary>
        [ContentSerializer]
        public List<Matrix> InverseBindPose { get; private set; }

        /// <summary>
        /// Index of each bone's parent. Parents come before their children, so bone 0 is the root.
        /// </summary>
        [ContentSerializer]
        public List<int> SkeletonHierarchy { get; private set; }

        public SkinningData(List<Matrix> bindPose, List<Matrix> inverseBindPose, List<int> skeletonHierarchy)
        {
            BindPose = bindPose;
            InverseBindPose = inverseBindPose;
            SkeletonHierarchy = skeletonHierarchy;
        }

        /// <summary>
        /// Private constructor for use by the XNB deserializer.
        /// </summary>
        private SkinningData()
        {
        }
    }
}
