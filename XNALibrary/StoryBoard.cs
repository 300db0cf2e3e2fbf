using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace XNALibrary
{
    /// <summary>
    /// This is a storyboard class. This class will allow a user to attach a value to other code
    /// and using a list of Keyframes, the class will use the data given to interpolate a value over
    /// the given time. There is support for float and vector2 values.
    /// There is also the ability to set off events depending on the time given. For example. 2 seconds into the 
    /// asset showing a sign you can call an event.
    /// </summary>
    public class StoryBoard{
        /// <summary>
        /// Possible states of the storyboard
        /// </summary>
        public enum States
        {
            playing,
            stopped
        };
        
        /// <summary>
        /// States of the storyboard
        /// </summary>
        public States currState = States.stopped;
        /// <summary>
        /// The time that a user wants the keyframe to look at. This is useful to manipulate if you want to jump to different time.
        /// Also is a good idea if you want to keep track of when the asset is on screen and when to begin transition to other parts of the program
        /// </summary>
        public TimeSpan positionInTime;
        /// <summary>
        /// The value that is use to keep track of what time is the current value the storyboard is deciphering
        /// </summary>
        protected Keyframe currKey;
        /// <summary>
        /// The next value after the current key
        /// </summary>
        protected Keyframe nextKey;
        /// <summary>
        /// The last keyframe the story board needs to look at. This is useful if your assets are staying on screen a bit longer
        /// </summary>
        protected Keyframe finalKey;
        /// <summary>
        /// This is a list of keyframes but it contains no values just events. If you don't use any event keyframes this will be
        /// a list of size 0.
        /// </summary>
        public List<Keyframe> eventKeys;
        /// <summary>
        /// This is a dictionary of values, where the keys are the value keys chosen by the user ("Default" for the value given
        /// to the constructor). Each ConnectedValue holds its key lists and the current value, read back through UpdateValue.
        /// </summary>
        protected Dictionary<string, object> connectedValues = new Dictionary<string, object>();
        /// <summary>
        /// When false, Update does nothing.
        /// </summary>
        public bool enabled = true;
        /// <summary>
        /// Float value that affects the playback speed of the story board
        /// </summary>
        public float speed = 1.0f;
        /// <summary>
        /// An int value to show how long you want to loop through the storyboard. Two looping mechanisms will be in the storyboard
        /// one will be looping for example loop two seconds of the storyboard and will never stop it. The other will be loop
        /// for a certain amount of time and then the storyboard will finish.
        /// </summary>
        private int loopCount = -1;
        /// <summary>
        /// A time where you can start and end the loop.
        /// </summary>
        private TimeSpan loopStart, loopEnd;
        /// <summary>
        /// A bool to test if you are currently looping the storyboard
        /// </summary>
        public bool looping = false;


        /// <summary>
        /// This constructor is used when you want to use a storyboard to control, for example, a position of a sprite. The value will
        /// be linked to the sprite position and the value will be returned via a function call.
        /// The void constructor means that you don't have anything to connect to the storyboard. This is useful if you want to be
        /// able to control when actions are called via the event keyframes, but not connect it to a value.
        /// </summary>
        public StoryBoard()
        {
            eventKeys = new List<Keyframe>();
        }

        /// <summary>
        /// Constructor to connect a storyboard to a value
        /// </summary>
        /// <param name="value">The value which you would like storyboard to connect to.</param>
        public StoryBoard(Object value)
        {
            // This value is stored under "Default", which the AddVector2Key overloads without a
            // valueKey rely on.
            connectedValues.Add("Default", new ConnectedValue(value));
            eventKeys = new List<Keyframe>();
        }

        /// <summary>
        /// This function will connect a float value to the story board.
        /// </summary>
        /// <param name="valueKey"> A string to access what values you want to use the storyboard on</param>
        /// <param name="value">The initial start value of the float</param>
        public void ConnectValue(string valueKey, float value)
        {
            // Dictionary.Add throws if valueKey is already connected.
            connectedValues.Add(valueKey, new ConnectedValue(value));
        }

        /// <summary>
        /// This function will connect a vector2 value to the storyboard
        /// </summary>
        /// <param name="valueKey">A string to access what values you want to use the storyboard on</param>
        /// <param name="value"> The initial start value of the vector2.</param>
        public void ConnectValue(string valueKey, Vector2 value)
        {
            connectedValues.Add(valueKey, new ConnectedValue(value));
        }

        /// <summary>
        /// The storyboard uses this function to check what key it is between. For example, if the storyboard was on three 
        /// seconds the next key would be whatever key in the list is after the third second.
        /// </summary>
        /// <param name="keys">A list of keyframes. This is checking a list of keys in connected values dictionary</param>
        /// <returns>Returns a percentage between 0 and 1 of where the storyboard is</returns>
        protected float FindPercent(List<Keyframe> keys)
        {
            // This resets the shared currKey and nextKey fields that the interpolation methods
            // read straight after the call. If no key time has been reached yet, both stay null
            // and the caller skips that value.
            currKey = null;
            nextKey = null;

            //begins to step through the list of keys and finding where the current storyboard is in between
            for (int i = 0; i < keys.Count; i++)
            {
                // Keys are taken in list order, and the last one whose time has passed becomes
                // currKey, so keys must be added in ascending time order.
                if (positionInTime >= keys[i].time)
                {
                    currKey = keys[i];
                    if (i < keys.Count - 1)
                        nextKey = keys[i + 1];
                    else
                    {
                        // After the last key, currKey and nextKey are the same object, so the
                        // value stays at the last keyframe.
                        nextKey = currKey;
                        if (finalKey != null)
                            if (currKey.time > finalKey.time)
                                finalKey = currKey;
                    }

                }
            }
            if (currKey != nextKey)
            {
                // This is the fraction of the way between the two keys. For example, at 1.5 s
                // between keys at 1 s and 3 s it gives 0.5 / 2 = 0.25. If two keys share the same
                // time, the result is a division by zero.
                return (float)((positionInTime.TotalSeconds - currKey.time.TotalSeconds) / (nextKey.time.TotalSeconds - currKey.time.TotalSeconds));
            }
            else
            {
                // Passing -1 to Lerp with identical ends still gives that end value, so the value
                // holds at the last key.
                return -1.0f;
            }
           
            
        }

        /// <summary>
        /// Checks to find what the final key is. The final key is the last key you are using to look at. For example, if are you
        /// animation is done on the third second the final key would be time 3 seconds. If the final key is at index 1 in the list,
        /// but the next key is at index 2, the storyboard will always stop on the the final key. Even if the time is faster.
        /// </summary>
        /// <param name="key">The key you would like to test against the current final key.</param>
        protected void FindFinalKey(Keyframe key)
        {
            // finalKey is the latest key time added across every connected value and key type, and
            // reaching it stops playback.
            if (finalKey == null)
            {
                finalKey = key;
                
            }
            else
            {
                if (key.time > finalKey.time)
                {
                    finalKey = key;
                }
            }
        }

        /// <summary>
        /// Stops updating the storyboard and its values
        /// </summary>
        public void Stop()
        {
            currState = States.stopped;
        }

        /// <summary>
        /// Stars updating the storyboard and its values
        /// </summary>
        /// <param name="speed">Speed at which you would like the storyboard to run</param>
        public void Start(float speed)
        {
            currState = States.playing;
            this.speed = speed;
            // Updating with an empty GameTime applies keyframe values at the current position
            // without moving the time forward.
            Update(new GameTime());
        }

        /// <summary>
        /// Default starts the story board
        /// </summary>
        public void Start()
        {
            currState = States.playing;
            speed = 1f;
            Update(new GameTime());
        }

        /// <summary>
        /// Stops the story board and rewinds it to the beginning
        /// </summary>
        public void Reset()
        {
            Stop();
            positionInTime = TimeSpan.Zero;
            // Every event fires again on the replay.
            foreach (Keyframe e in eventKeys)
                e.eventFired = false;
        }

        /// <summary>
        /// Disconnects all connect values thus deleting all values the storyboard is connect to.
        /// </summary>
        public void Disconnect()
        {
            Stop();
            connectedValues.Clear();
        }

        /// <summary>
        /// Calls all the updates for the values the connected to the storyboard
        /// </summary>
        /// <param name="gameTime">Time that the storyboard is moving forward. Usually is game time</param>
        public virtual void Update(GameTime gameTime)
        {
            // speed scales game time. For example, a 16 ms frame at speed 2 moves the storyboard
            // forward 32 ms.
            TimeSpan scaledElapsed = TimeSpan.FromSeconds(gameTime.ElapsedGameTime.TotalSeconds * speed);
            if (!enabled) //checks of the storyboard is enabled
                return;
            // The loop is checked before time moves forward, so the position can run past loopEnd
            // by one frame before it jumps back to loopStart.
            UpdateLoop(gameTime);
            
            if (currState == States.playing)
            {
                positionInTime += scaledElapsed; //adds the storyboards position with the scaled game time 
            }
            // Events are fired before values are interpolated, so handlers see the values from the
            // previous frame.
            FireEvent((float)positionInTime.TotalSeconds); //checks if there are any events for this storyboard and Fires them
            //Updates values (add more to support more value types)
            InterpolateFloat((float)positionInTime.TotalSeconds);
            InterpolateVector2((float)positionInTime.TotalSeconds);

            //checks if storyboard are supposed to stop via the final key.
            if (finalKey != null)
            {
                // When the time passes finalKey the storyboard stops, but Update still runs
                // interpolation each frame at the frozen time.
                if (positionInTime > finalKey.time)
                    currState = States.stopped;
            }
        }
        
        /// <summary>
        /// Updates the storyboards loop
        /// </summary>
        /// <param name="gameTime"></param>
        protected void UpdateLoop(GameTime gameTime)
        {
            if (looping)//checks if storyboard is looping
            {
                // A loopCount of -1 loops forever. A positive count drops by one on each wrap, and
                // looping stops once it reaches 0.
                if (loopCount == -1 || loopCount > 0) //checks if the storyboard is looping for a certain amount of time
                {
                    if (positionInTime >= loopEnd)//checks if the time of the storyboard is at the "endTime" of the loop
                    {
                        //rewinds to the start time of the loop
                        positionInTime = loopStart;
                        //Resets the events
                        foreach (Keyframe e in eventKeys)
                        {
                            // Only events later than loopStart are cleared so they fire again;
                            // events before the loop point keep their fired state.
                            if (positionInTime < e.time)
                            {
                                e.eventFired = false;
                            }
                        }
                        //Makes the loop count go down by one to finish the loop sooner
                        if (loopCount != -1)
                            loopCount--;
                    }
                }
            }
        }
        /// <summary>
        /// Looping function for the storyboard. You may call this as many times as you want to have multiple loops.
        /// </summary>
        /// <param name="loopCount">Values will be how many times you would like to loop this storyboard</param>
        /// <param name="startTime">Values is what time you want to start the loop at</param>
        /// <param name="endTime">Values is what time you want to end the loop at</param>
        public void Loop(int loopCount, TimeSpan startTime, TimeSpan endTime)
        {
            // Calling this again replaces the previous loop range and count.
            this.loopCount = loopCount;
            loopStart = startTime;
            loopEnd = endTime;
            looping = true;
        }
        /// <summary>
        /// Function to get the updated value of the storyboard
        /// </summary>
        /// <param name="valueKey">Values is the key associated with the value you want to get from the storyboard</param>
        /// <returns></returns>
        public Object UpdateValue(string valueKey)
        {
            // Returns the latest interpolated value, a float or a Vector2 depending on which keys
            // were added. A valueKey that is not present throws KeyNotFoundException.
            return (connectedValues[valueKey] as ConnectedValue).value;
        }
        /// <summary>
        /// Plans and action to happen after a certain amount of time. This is useful if you want a particular
        /// function to run at a certain time. For example, play a transition effect after two second of the animation running.
        /// The events fire in order.
        /// </summary>
        /// <param name="time">Time that you want the action to fire at </param>
        /// <param name="action">This is a delegate <see cref="System.Delegate"/> which can be used to add functions to it</param>
        public void AddEvent(TimeSpan time, System.Delegate action)
        {
            eventKeys.Add(new Keyframe(time, action));
        }
        /// <summary>
        /// Fires a look for the next key, then if the storyboard time is greater than or equal to the key time the event is called
        /// </summary>
        /// <param name="time">time of the story board</param>
        public void FireEvent(float time)
        {
            currKey = null;
            //steps through looking for the next key to call, 
            //once the searching is completely through it calls the events one by one
            for (int i = 0; i < eventKeys.Count; i++)
            {
                // This scan only sets currKey for the debug output below, and it overwrites the
                // currKey field that FindPercent shares.
                if (positionInTime >= eventKeys[i].time)
                {
                    currKey = eventKeys[i];
                }
            }

            for (int i = 0; i < eventKeys.Count; i++)
            {
                // An event fires once as soon as its time has passed, unless a loop has reset its
                // fired flag.
                if (positionInTime >= eventKeys[i].time && !eventKeys[i].eventFired)
                {
                    eventKeys[i].CallEvent(this, null);
                    System.Diagnostics.Debug.WriteLine("Called" + currKey.eventFired);
                }

            }
        }

        /// <summary>
        /// Creates a float keyframe. Use this if you would like a value to transition to another value
        /// </summary>
        /// <param name="time">Time you would like the value to move through</param>
        /// <param name="valueKey">The key to reference what storyboard value you want to move through</param>
        /// <param name="value">The float value that will transition between times</param>
        public void AddFloatKey(TimeSpan time, string valueKey, float value)
        {
            (connectedValues[valueKey] as ConnectedValue).floats.Add(new Keyframe(time, value));
            FindFinalKey(new Keyframe(time, value));
        }

        /// <summary>
        /// This function is used to interpolate through the values with the keys
        /// </summary>
        /// <param name="time">Time that the story board is at.</param>
        private void InterpolateFloat(float time)
        {
            // Every connected value is interpolated, and one with no float keys is skipped because
            // FindPercent leaves currKey null.
            foreach (ConnectedValue c in connectedValues.Values)
            {
                float percent = FindPercent(c.floats);
                if (currKey == null || nextKey == null)
                {
                    continue;
                }
                // The key values are cast to float, so a float key must hold a float.
                c.value = MathHelper.Lerp((float)currKey.Value, (float)nextKey.Value, percent);
            }
        }

        /// <summary>
        /// This function is used to add a key for a vector2. This function uses the "Default" key. Meaning you don't have to type a value key for it.
        /// </summary>
        /// <param name="time">Time that you would like the vector to transition between</param>
        /// <param name="Vector2">The value that stays at the given time</param>
        public void AddVector2Key(TimeSpan time, Vector2 Vector2)
        {
            AddVector2Key("Default", new Keyframe(time, Vector2));
        }

        /// <summary>
        /// This funcion is used to add a key for a vector2
        /// </summary>
        /// <param name="time">Time that you would like the vector to transition between</param>
        /// <param name="valueKey">The key to look for in the Story boards connectedValue Dictionary</param>
        /// <param name="Vector2">The value that stays at the given time</param>
        public void AddVector2Key(TimeSpan time, string valueKey, Vector2 Vector2)
        {
            AddVector2Key(valueKey, new Keyframe(time, Vector2));
        }

        /// <summary>
        /// Function to add a key for a vector2 while using the "Default" key
        /// </summary>
        /// <param name="keys">The function uses an array of keyframes to transition through this means you can call this function multiple times</param>
        public void AddVector2Key(params Keyframe[] keys)
        {
            AddVector2Key("Default", keys);
        }

        /// <summary>
        /// Function to add a key for a vector2 while specifying a valueKey to use
        /// </summary>
        /// <param name="valueKey">The specified key to use from the story boards connectedValuesDictionary</param>
        /// <param name="keys">The function uses an array of keyframes to transition through this means you can call this function multiple times</param>
        public void AddVector2Key(string valueKey, params Keyframe[] keys)
        {


            // Each key updates finalKey, so the storyboard's stop time includes Vector2 keys too.
            for (int i = 0; i < keys.Length; i++)
            {
                (connectedValues[valueKey] as ConnectedValue).vector2s.Add(keys[i]);
                FindFinalKey(keys[i]);
            }

            
        }

        /// <summary>
        /// Does the interpolation of the vector2's between the vector2 keyframes
        /// </summary>
        /// <param name="time">The time is used to know where to move through in the list of vector2 keyframes</param>
        public void InterpolateVector2(float time)
        {
            //get the offsetPosition
            foreach (ConnectedValue c in connectedValues.Values)
            {
                float percent = FindPercent(c.vector2s);

                if (currKey == null || nextKey == null)
                {
                    continue;
                }
                //Get the result of the interpolated value and set it
                Vector2 curr = (Vector2)currKey.Value;
                Vector2 next = (Vector2)nextKey.Value;

                // The X and Y parts are interpolated separately with the same fraction.
                c.value = new Vector2(MathHelper.Lerp(curr.X, next.X, percent),
                MathHelper.Lerp(curr.Y, next.Y, percent));
            }

        }


    }
}
