using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// A storyboard for sprites. Extends the storyboard to automate sprite specific actions.
    /// </summary>
    public class SpriteStoryBoard : StoryBoard
    {
        /// <summary>
        /// Holds one sprite and its own key lists per animated property, so each sprite under a key
        /// animates independently of the others.
        /// </summary>
        public class ConnectedSprite
        {
            public Sprite connectedSprite;
            public List<Keyframe> opacityKeys = new List<Keyframe>();
            public List<Keyframe> colorKeys = new List<Keyframe>();
            public List<Keyframe> frameKeys = new List<Keyframe>();
            public List<Keyframe> positionKeys = new List<Keyframe>();
            public List<Keyframe> scaleKeys = new List<Keyframe>();

            public ConnectedSprite(Sprite connectThis)
            {
                connectedSprite = connectThis;
            }
        }

        /// <summary>
        /// Creates a new instance of a story board that is initially connected to one sprite
        /// </summary>
        /// <param name="linkSprite">The sprite to connect under the default key</param>
        public SpriteStoryBoard(Sprite linkSprite)
        {
            eventKeys = new List<Keyframe>();
            // Single-sprite boards register under "Default"; the overloads without a sprite key
            // all look up this key, so they throw if it is absent.
            connectedValues.Add("Default", new ConnectedSprite(linkSprite));
        }

        /// <summary>
        /// Creates a new instance of a story board that is initially connected to multiple sprites
        /// </summary>
        /// <param name="sprites">A list of objects containing sprites and the key for them</param>
        public SpriteStoryBoard(params KeyValuePair<string, Sprite>[] sprites)
        {
            eventKeys = new List<Keyframe>();
            for (int i = 0; i < sprites.Length; i++)
            {
                // Duplicate keys in the array make Dictionary.Add throw, leaving the earlier
                // sprites already connected.
                connectedValues.Add(sprites[i].Key, new ConnectedSprite(sprites[i].Value));
            }
        }

        /// <summary>
        /// Connects a sprite to the storyboard
        /// </summary>
        /// <param name="valueKey">The key to connect the sprite with</param>
        /// <param name="value">The sprite to be connected</param>
        public void ConnectSprite(string valueKey, Sprite value)
        {
            // Add throws if the key is already connected, so a sprite cannot be silently replaced.
            connectedValues.Add(valueKey, new ConnectedSprite(value));
        }

        /// <summary>
        /// Updates the storyboard, and interpolates all sprites
        /// </summary>
        /// <param name="gameTime">The current game time</param>
        public override void Update(GameTime gameTime)
        {
            if (!enabled)
                return;

            // The loop step runs before time advances so that it can act on the previous position
            // first.
            UpdateLoop(gameTime);

            // Time only advances while playing, but the interpolations below still run each
            // enabled frame, so a paused board keeps setting the sprites to the current time.
            if (currState == States.playing)
                positionInTime += gameTime.ElapsedGameTime;

            // Events fire before the property updates, so an event handler's changes to a sprite
            // can be overwritten in the same frame.
            FireEvent((float)positionInTime.TotalSeconds);
            InterpolateOpacity((float)positionInTime.TotalSeconds);
            InterpolateColor((float)positionInTime.TotalSeconds);
            InterpolateFrame((float)positionInTime.TotalSeconds);
            InterpolatePosition((float)positionInTime.TotalSeconds);
            InterpolateScale((float)positionInTime.TotalSeconds);
        }

        #region opacityOptions

        /// <summary>
        /// Adds a single opacity key to the default sprite.
        /// </summary>
        /// <param name="time">The time for the opacity check</param>
        /// <param name="opacity">The opacity value at the time of interpolation</param>
        public void AddOpacityKey(TimeSpan time, float opacity)
        {
            AddOpacityKey("Default", new Keyframe(time, opacity));
        }

        /// <summary>
        /// Adds a key of opacity for a specific sprite, making it automaically interpolate over time
        /// </summary>
        /// <param name="time">The time for the opacity check</param>
        /// <param name="valueKey">The sprite to add the check to</param>
        /// <param name="opacity">The opacity value at the time of interpolation</param>
        public void AddOpacityKey(TimeSpan time, string valueKey, float opacity)
        {
            AddOpacityKey(valueKey, new Keyframe(time, opacity));
        }

        /// <summary>
        /// Adds a key of opacity for the given sprite, making it automaically interpolate over time
        /// </summary>
        /// <param name="keys">A group of key objects to be checked</param>
        public void AddOpacityKey(params Keyframe[] keys)
        {
            AddOpacityKey("Default", keys);
        }

        /// <summary>
        /// Adds a key of opacity for a specific sprite, making it automaically interpolate over time
        /// </summary>
        /// <param name="spriteKey">The sprite to add the check to</param>
        /// <param name="keys">A group of key objects to be checked</param>
        public void AddOpacityKey(string spriteKey, params Keyframe[] keys)
        {
            // Opacity keys are passed to FindFinalKey and color, frame and scale keys are not; this
            // board's Update never checks finalKey, so none of them ends the board.
            for (int i = 0; i < keys.Length; i++)
            {
                (connectedValues[spriteKey] as ConnectedSprite).opacityKeys.Add(keys[i]);
                FindFinalKey(keys[i]);
            }
        }

        /// <summary>
        /// Interpolates the opacity of all connected sprites
        /// </summary>
        /// <param name="time">The time in seconds to get the interpolation for</param>
        public void InterpolateOpacity(float time)
        {
            foreach (ConnectedSprite value in connectedValues.Values)
            {
                // FindPercent reports through the shared currKey and nextKey fields, so these must
                // be read before the next FindPercent call overwrites them.
                float currPercent = FindPercent(value.opacityKeys);

                // Sprites with no bracketing pair of keys keep their current opacity.
                if (currKey == null || nextKey == null)
                    continue;

                // Key values are boxed objects, so a key added with a non-float value throws at
                // this cast.
                value.connectedSprite.Opacity = MathHelper.Lerp((float)currKey.Value, (float)nextKey.Value, currPercent);
            }
        }
        #endregion

        #region colorOptions

        /// <summary>
        /// Color keys are not passed to FindFinalKey.
        /// </summary>
        public void AddColorKey(TimeSpan time, Color color)
        {
            (connectedValues["Default"] as ConnectedSprite).colorKeys.Add(new Keyframe(time, color));
        }

        public void AddColorKey(TimeSpan time, string valueKey, Color color)
        {
            (connectedValues[valueKey] as ConnectedSprite).colorKeys.Add(new Keyframe(time, color));
        }


        public void InterpolateColor(float time)
        {
            foreach (ConnectedSprite value in connectedValues.Values)
            {
                float currPercent = FindPercent(value.colorKeys);

                if (currKey == null || nextKey == null)
                    continue;

                Color current = (Color)currKey.Value;
                Color next = (Color)nextKey.Value;

                // Channels are lerped as bytes in the 0 to 255 range; for example R from 0 to 255
                // at 0.5 gives 127.5, divided by 255 gives about 0.5.
                float tempR = MathHelper.Lerp(current.R, next.R, currPercent);
                float tempG = MathHelper.Lerp(current.G, next.G, currPercent);
                float tempB = MathHelper.Lerp(current.B, next.B, currPercent);

                // Alpha is dropped here, so the resulting color is always fully opaque and
                // transparency has to come from opacity keys.
                value.connectedSprite.Color = new Color(tempR / 255, tempG / 255, tempB / 255);
            } 
        }
        #endregion


        #region frameOptions

        /// <summary>
        /// Frame keys are not passed to FindFinalKey.
        /// </summary>
        public void AddFrameKey(TimeSpan time, int frame)
        {
            (connectedValues["Default"] as ConnectedSprite).frameKeys.Add(new Keyframe(time, frame));
        }

        public void AddFrameKey(TimeSpan time, string valueKey, int frame)
        {
            (connectedValues[valueKey] as ConnectedSprite).frameKeys.Add(new Keyframe(time, frame));
        }


        public void InterpolateFrame(float time)
        {
            foreach (ConnectedSprite value in connectedValues.Values)
            {
                float currPercent = FindPercent(value.frameKeys);

                if (currKey == null || nextKey == null)
                    continue;

                // Keys must be added as int; the lerp yields a float between frames, for example
                // frames 2 and 6 at 0.25 give 3.
                value.connectedSprite.CurrFrame = MathHelper.Lerp((int)currKey.Value, (int)nextKey.Value, currPercent);
            }
        }
        #endregion

        #region positionOptions

        public void AddPositionKey(TimeSpan time, Vector2 position)
        {
            AddPositionKey("Default", new Keyframe(time, position));
        }

        public void AddPositionKey(TimeSpan time, string valueKey, Vector2 position)
        {
            AddPositionKey(valueKey, new Keyframe(time, position));
        }

        public void AddPositionKey(params Keyframe[] keys)
        {
            AddPositionKey("Default", keys);
        }

        public void AddPositionKey(string spriteKey, params Keyframe[] keys)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                (connectedValues[spriteKey] as ConnectedSprite).positionKeys.Add(keys[i]);
                FindFinalKey(keys[i]);
            }
        }

        public void InterpolatePosition(float time)
        {
            foreach (ConnectedSprite value in connectedValues.Values)
            {
                float currPercent = FindPercent(value.positionKeys);

                // Only position also skips a percent of -1.
                if (currKey == null || nextKey == null || currPercent == -1)
                    continue;

                Vector2 current = (Vector2)currKey.Value;
                Vector2 next = (Vector2)nextKey.Value;

                value.connectedSprite.Position = new Vector2(MathHelper.Lerp(current.X, next.X, currPercent), MathHelper.Lerp(current.Y, next.Y, currPercent));
            }
        }
        #endregion

        #region scaleOptions

        /// <summary>
        /// Scale keys are not passed to FindFinalKey.
        /// </summary>
        public void AddScaleKey(TimeSpan time, Vector2 scale)
        {
            (connectedValues["Default"] as ConnectedSprite).scaleKeys.Add(new Keyframe(time, scale));
        }

        public void AddScaleKey(TimeSpan time, string valueKey, Vector2 scale)
        {
            (connectedValues[valueKey] as ConnectedSprite).scaleKeys.Add(new Keyframe(time, scale));
        }

        public void InterpolateScale(float time)
        {
            foreach (ConnectedSprite value in connectedValues.Values)
            {
                float currPercent = FindPercent(value.scaleKeys);

                if (currKey == null || nextKey == null)
                    continue;

                Vector2 current = (Vector2)currKey.Value;
                Vector2 next = (Vector2)nextKey.Value;

                value.connectedSprite.Scale = new Vector2(MathHelper.Lerp(current.X, next.X, currPercent), MathHelper.Lerp(current.Y, next.Y, currPercent));
            }
        }
        #endregion
    }
}
