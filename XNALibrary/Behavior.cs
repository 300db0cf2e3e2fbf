/*
 * Base for actor behaviours. Subclasses override the empty Enter, Exit and Execute hooks.
 * NullBehavior overrides nothing and leaves myActor null.
 */
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    public class Behavior {
        protected Actor myActor;

        public Behavior() { }
        public Behavior(Actor actor) {
            myActor = actor;
        }

        public virtual void Enter() { }
        public virtual void Exit() { }
        /// <summary>
        /// Passes a newly constructed GameTime, so subclasses need only override the timed
        /// overload.
        /// </summary>
        public virtual void Execute() { Execute(new GameTime()); }
        public virtual void Execute(GameTime gameTime) { }
    }

    public class NullBehavior : Behavior { 
        public NullBehavior () {}
    }

}
