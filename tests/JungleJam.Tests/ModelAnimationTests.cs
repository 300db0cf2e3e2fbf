/*
 * Checks both model animation players against hand-traced matrices. The rigid player writes
 * keyframe matrices straight into bone transforms. The skinned player combines keyframes, bind
 * poses and a root transform into skin matrices. Each test starts playback, advances it with
 * Update and reads the result.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using XNALibrary;
using Xunit;

namespace JungleJam.Tests
{
    public class ModelAnimationTests
    {
        [Fact]
        public void RigidPlayerAppliesKeyframesOnTimeAndResetsAfterWrap()
        {
            Matrix a = Matrix.CreateTranslation(1, 0, 0);
            Matrix b = Matrix.CreateTranslation(0, 2, 0);
            var clip = new ModelAnimationClip(TimeSpan.FromSeconds(2), new List<ModelKeyframe>
            {
                new ModelKeyframe(0, TimeSpan.Zero, a),
                new ModelKeyframe(1, TimeSpan.FromSeconds(1), b),
            });
            var player = new RigidAnimationPlayer(2);

            player.StartClip(clip);
            Assert.Equal(new[] { a, Matrix.Identity }, player.GetBoneTransforms());
            player.Update(TimeSpan.FromSeconds(1));
            Assert.Equal(new[] { a, b }, player.GetBoneTransforms());
            // At 2.5 s the 2 s clip wraps to 0.5 s. Bone 1 must fall back to identity, so the wrap
            // clears the transforms before the keys up to 0.5 s play again.
            player.Update(TimeSpan.FromSeconds(1.5));
            Assert.Equal(new[] { a, Matrix.Identity }, player.GetBoneTransforms());
        }

        [Fact]
        public void SkinnedPlayerGivesInverseBindPoseTimesWorld()
        {
            // Bone 1 hangs 2 units above bone 0, which stands 1 unit above the origin.
            var skinning = new SkinningData(
                new List<Matrix> { Matrix.CreateTranslation(0, 1, 0), Matrix.CreateTranslation(0, 2, 0) },
                new List<Matrix> { Matrix.CreateTranslation(0, -1, 0), Matrix.CreateTranslation(0, -3, 0) },
                new List<int> { -1, 0 });
            var keyframes = new List<ModelKeyframe>
            {
                new ModelKeyframe(1, TimeSpan.FromSeconds(0.25),
                    Matrix.CreateRotationZ(MathHelper.PiOver2) * Matrix.CreateTranslation(0, 2, 0)),
            };
            var player = new ModelAnimationPlayer();
            player.AddModelAnimation("bend", new ModelAnimation(TimeSpan.FromSeconds(1), keyframes, skinning));

            player.StartAnimation("bend");
            player.Update(TimeSpan.FromSeconds(0.5), Matrix.CreateTranslation(5, 0, 0));

            // Bone 0 has no key, so its inverse bind (0,-1,0), its bind (0,1,0) and the root
            // (5,0,0) together leave just the root translation.
            Assert.Equal(Matrix.CreateTranslation(5, 0, 0), player.skinTransforms[0]);
            // A vertex one unit right of bone 1's bind position turns a quarter turn about it.
            Vector3 vertex = Vector3.Transform(new Vector3(1, 3, 0), player.skinTransforms[1]);
            // Traced: (1,3,0) less bone 1's bind height of 3 is (1,0,0). The quarter turn makes it
            // (0,1,0), and bone 1's world translation (5,3,0) then gives (5,4,0).
            Assert.True(Vector3.Distance(new Vector3(5, 4, 0), vertex) < 1e-4f);
        }
    }
}
