/*
 * Plays back time-stamped event keys. While playing, each Update advances a position by the
 * frame's elapsed time, re-arms keys that now lie ahead of that position, and fires every reached
 * key not yet marked as fired. The handler receives the position before this frame's advance is
 * added. Setting PositionInTime fires reached keys at once but re-arms nothing until the next
 * Update.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class EventStoryBoard
    {    
        TimeSpan positionInTime;
        public TimeSpan prevPositionInTime;
        public States currState = States.stopped;
        public Keyframe currKey; // the key currently in use
        public List<Keyframe> eventKeys;
        public bool enabled = true;

        // the attribute update handler delegate
        public event UpdateStoryBoardHandler updateHandler;

        public TimeSpan PositionInTime
        {
            get
            {
                return positionInTime;
            }
            set
            {
                positionInTime = value;
                FireEvent((float)positionInTime.TotalSeconds);
            }
        }

        public enum States
        {
            playing,
            stopped
        }

        public EventStoryBoard()
        {
            eventKeys = new List<Keyframe>();
        }

        public void AddEventKey(TimeSpan time, Delegate storyBoardHandler)
        {
            eventKeys.Add(new Keyframe(time, storyBoardHandler));
        }

        public void Stop()
        {
            currState = States.stopped;
        }

        public void Start()
        {
            currState = States.playing;
        }

        public void Update(GameTime gameTime)
        {
            if (!enabled) return;
            if (updateHandler != null) updateHandler(positionInTime);
            if (currState == States.playing)
            {
                prevPositionInTime = positionInTime;
                positionInTime += gameTime.ElapsedGameTime;
            }
            // Keys later than the current position get eventFired cleared, so moving the position
            // back lets them fire again once they are reached.
            foreach (Keyframe key in eventKeys)
            {
                if (positionInTime < key.time)
                {
                    key.eventFired = false;
                }
            }
                FireEvent((float)positionInTime.TotalSeconds);

        }

        public void FireEvent(float time)
        {
            currKey = null;
            // currKey ends as the last key in list order whose time has been reached, or null if
            // none has.
            for (int i = 0; i < eventKeys.Count; i++)
            {
                if (positionInTime >= eventKeys[i].time)
                {
                    currKey = eventKeys[i];
                }
            }
            // Each reached key whose eventFired flag is still false has its event called.
            for (int i = 0; i < eventKeys.Count; i++)
            {
                if (positionInTime >= eventKeys[i].time && !eventKeys[i].eventFired)
                {
                    eventKeys[i].CallEvent(this, null);
                    Debug.WriteLine("Called" + currKey.eventFired);
                }
            }
        }
    }
}
