using System;

namespace XNALibrary
{
    /// <summary>
    /// One key on a storyboard's time line: a time and the value that holds at that time. The value
    /// is a float, int, Vector2 or Color for keys that are interpolated, or a delegate for an event key.
    /// </summary>
    public class Keyframe
    {
        /// <summary>
        /// The time on the storyboard that this key sits at.
        /// </summary>
        public TimeSpan time;
        /// <summary>
        /// True once an event key has been called. The storyboards clear it when their time moves back
        /// before the key, so the event fires once per pass.
        /// </summary>
        public bool eventFired = false;

        /// <summary>
        /// The value of the key, stored boxed as it was given, so an int key comes back as an int.
        /// </summary>
        public Object Value { get; private set; }

        /// <summary>
        /// Creates a key
        /// </summary>
        /// <param name="time">The time on the storyboard the key sits at</param>
        /// <param name="value">The value at that time, or the delegate to call for an event key</param>
        public Keyframe(TimeSpan time, Object value)
        {
            this.time = time;
            Value = value;
        }

        /// <summary>
        /// Calls the delegate of an event key with the sender and event data, and marks the key as fired.
        /// </summary>
        /// <param name="sender">The storyboard calling the event</param>
        /// <param name="e">Data passed with the event</param>
        public void CallEvent(object sender, EventArgs e)
        {
            // Marked first, so a handler that moves its storyboard's time does not call it again.
            eventFired = true;
            (Value as Delegate).DynamicInvoke(sender, e);
        }
    }
}
