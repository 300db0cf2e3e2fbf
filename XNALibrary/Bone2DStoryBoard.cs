using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
    /// <summary>
    /// Drives the rotation of one or more bones from per-bone time-rotation keys, each bone stored
    /// under a string key.
    /// </summary>
    public class Bone2DStoryBoard : StoryBoard
    {
        public Bone2DStoryBoard(Bone2D linkedBone)
        {
            // The overloads without a key target "Default", which only this constructor registers.
            connectedValues.Add("Default", new ConnectedBone(linkedBone));
        }

        public Bone2DStoryBoard(params KeyValuePair<string, Bone2D>[] bones)
        {
            for (int i = 0; i < bones.Length; i++)
            {
                connectedValues.Add(bones[i].Key, new ConnectedBone(bones[i].Value));
            }
        }

        public class ConnectedBone
        {
            public Bone2D connectedBone; // the actual Bone2D the manager is controlling
            public List<Keyframe> rotationKeys = new List<Keyframe>(); // holds time-rotation keys

            public ConnectedBone(Bone2D connectThis)
            {
                connectedBone = connectThis;
            }
        }

        // allows for the dynamical data insertion
        public void ConnectBone(string valueKey, Bone2D value)
        {
            connectedValues.Add(valueKey, new ConnectedBone(value));
        }

        // calls Interpolate
        public override void Update(GameTime gameTime)
        {
            // apply speed
            TimeSpan scaledElapsed = TimeSpan.FromSeconds(gameTime.ElapsedGameTime.TotalSeconds * speed);
            // scaledElapsed is computed before this check, but nothing advances while disabled.
            if (!enabled) return;
            UpdateLoop(gameTime);
            if (currState == States.playing)
                positionInTime += scaledElapsed;
            // Events fire before rotations are applied for the same position.
            FireEvent((float)positionInTime.TotalSeconds);
            InterpolateRotation((float)positionInTime.TotalSeconds);
            // Strictly greater, so the final key's own time is still interpolated before stopping.
            if (finalKey != null && positionInTime > finalKey.time)
                currState = States.stopped;
        }

        // adds rotation keys 
        public void AddRotationKey(TimeSpan time, float rotation)
        {
            AddRotationKey("Default", new Keyframe(time, rotation));
        }

        // condenses the code to add a value using the time, dictionary key, and the new rotation
        public void AddRotationKey(TimeSpan time, string valueKey, float rotation)
        {
            AddRotationKey(valueKey, new Keyframe(time, rotation));
        }

        public void AddRotationKey(params Keyframe[] keys)
        {
            AddRotationKey("Default", keys);
        }

        // adds any number of keyframes in the param array to a bone connected to the Bone2DStoryBoard
        public void AddRotationKey(string valueKey, params Keyframe[] keys)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                (connectedValues[valueKey] as ConnectedBone).rotationKeys.Add(keys[i]);
                // Each added key is checked as a candidate for the end of the timeline.
                FindFinalKey(keys[i]);
            }
        }

        // Sets the connected bone's rotation value to the value given by Lerp
        public void InterpolateRotation(float time)
        {
            foreach (ConnectedBone connectedBone in connectedValues.Values)
            {
                float percent = FindPercent(connectedBone.rotationKeys);
                // A bone with no surrounding key pair keeps its current rotation untouched.
                if (currKey == null || nextKey == null)
                {
                    continue;
                }
                else
                    connectedBone.connectedBone.rotation = MathHelper.Lerp((float)currKey.Value, (float)nextKey.Value, percent);
            }
        }
    }
}
