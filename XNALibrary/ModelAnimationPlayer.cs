/*
 * Plays named keyframed skeletal animations and produces per-bone skinning matrices. Each Update
 * advances the clock and applies the keyframes that have come due to the local bone transforms. It
 * then chains those through the skeleton into world transforms and multiplies by the inverse bind
 * pose into the public skinTransforms. Each stage reads the array the previous one filled, so the
 * order matters.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class ModelAnimationPlayer
    {
        Dictionary<string, ModelAnimation> animations;
        string currentAnimation;
        TimeSpan currentTime;
        /// <summary>
        /// Index of the next keyframe not yet applied; each update resumes its scan from here.
        /// </summary>
        int currentKeyframe;

        Matrix[] boneTransforms;
        Matrix[] worldTransforms;
        public Matrix[] skinTransforms;

        public ModelAnimationPlayer()
        {
            animations = new Dictionary<string, ModelAnimation>();
        }

        public void AddModelAnimation(string name, ModelAnimation animation)
        {
            animations.Add(name, animation);
            boneTransforms = new Matrix[animation.SkinningData.BindPose.Count];
            worldTransforms = new Matrix[animation.SkinningData.BindPose.Count];
            skinTransforms = new Matrix[animation.SkinningData.BindPose.Count];
        }

        public void StartAnimation(string name)
        {
            currentTime = TimeSpan.Zero;
            currentKeyframe = 0;
            // Starting from the bind pose means bones without keyframes keep their rest transform.
            animations[name].SkinningData.BindPose.CopyTo(boneTransforms, 0);
            currentAnimation = name;
        }

        public void StopAnimation(string name)
        {
            currentAnimation = "";
        }

        public void Update(TimeSpan time, Matrix rootTransform)
        {
            if (currentAnimation != "")
            {
                UpdateBoneTransforms(time);
                UpdateWorldTransforms(rootTransform, boneTransforms);
                UpdateSkinTransforms();
            }
        }

        public void UpdateBoneTransforms(TimeSpan time)
        {
            // Example: duration 2 s, current 1.5 s and elapsed 0.8 s give 2.3 s, which wraps to
            // 0.3 s. Because 0.3 is below 1.5 the clip has looped, so keyframes are replayed from
            // the start over a fresh bind pose.
            time += currentTime;
            while (time >= animations[currentAnimation].Duration) time -= animations[currentAnimation].Duration;
            if (time < currentTime)
            {
                currentKeyframe = 0;
                animations[currentAnimation].SkinningData.BindPose.CopyTo(boneTransforms, 0);
            }
            currentTime = time;
            IList<ModelKeyframe> keyframes = animations[currentAnimation].Keyframes;
            for (; currentKeyframe < keyframes.Count; currentKeyframe++)
            {
                ModelKeyframe keyframe = keyframes[currentKeyframe];
                // Keyframes must be in time order, since the scan stops at the first one still in
                // the future.
                if (keyframe.Time > currentTime)
                    break;
                boneTransforms[keyframe.Bone] = keyframe.Transform;
            }
        }

        public void UpdateWorldTransforms(Matrix rootTransform, Matrix[] boneTransforms)
        {
            worldTransforms[0] = this.boneTransforms[0] * rootTransform;
            for (int bone = 1; bone < worldTransforms.Length; bone++)
            {
                // A bone's parent must have a lower index so that its world transform is already
                // computed.
                int parentBone = animations[currentAnimation].SkinningData.SkeletonHierarchy[bone];
                worldTransforms[bone] = this.boneTransforms[bone] * worldTransforms[parentBone];
            }
        }

        public void UpdateSkinTransforms()
        {
            for (int bone = 0; bone < skinTransforms.Length; bone++)
                skinTransforms[bone] = animations[currentAnimation].SkinningData.InverseBindPose[bone] * worldTransforms[bone];
        }
    }
}
