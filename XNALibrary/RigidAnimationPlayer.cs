#region Using Directives
using System;
using Microsoft.Xna.Framework;
#endregion

namespace XNALibrary
{
     /// <summary>
    /// Animation player class for a rigid animation. This is a model
    /// animation that entirely transforms single assets.
    /// </summary>
    public class RigidAnimationPlayer : ModelAnimationPlayerBase
    {
        /// <summary>
        /// One matrix per bone, indexed by ModelKeyframe.Bone.
        /// </summary>
        private Matrix[] boneTransforms;

        /// <summary>
        /// Creates a new instance of the <see cref="RigidAnimationPlayer"/>
        /// class.
        /// </summary>
        /// <param name="count">
        /// The number of bones this animation player needs to process (i.e.
        /// count of bones in the model to process).
        /// </param>
        /// <exception cref="Exception">
        /// The number of bones supplied as an argument is not positive.
        /// </exception>
        public RigidAnimationPlayer(int count)
        {
            // Zero and negative counts are both rejected.
            if (!(count > 0))
            {
                throw new Exception("Bad arguments to model animation player");
            }
            // Allocate the bone transformations.
            boneTransforms = new Matrix[count];
        }

        /// <summary>
        /// Sets the identity matrix to all bone collections.
        /// </summary>
        protected override void InitClip()
        {
            for (int i = 0; i < boneTransforms.Length; i++)
            {
                boneTransforms[i] = Matrix.Identity;
            }
        }

        /// <summary>
        /// Applies the transformation for the key frame.
        /// </summary>
        /// <param name="keyframe">
        /// Key frame to be applied, i.e. the local and animated transformation
        /// for a certain asset.
        /// </param>
        protected override void SetKeyframe(ModelKeyframe keyframe)
        {
            // A bone index outside 0..count-1 throws IndexOutOfRangeException.
            boneTransforms[keyframe.Bone] = keyframe.Transform;
        }

        /// <summary>
        /// Gets the array of bone transformations, which are weighted towards
        /// the local and animated transformations supplied.
        /// </summary>
        /// <returns>
        /// Array of weighted matrix transformations, as specified by the key frame
        /// transformations.
        /// </returns>
        public Matrix[] GetBoneTransforms()
        {
            // Returns the live array, so later keyframes change what callers hold.
            return boneTransforms;
        }
    }
}
