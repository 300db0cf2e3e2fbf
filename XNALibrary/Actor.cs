using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// Something in the game driven by a behaviour. The actor runs its current behaviour once per
    /// Update; the behaviour moves the actor and may hand over to another through ChangeBehavior.
    /// </summary>
    public class Actor
    {
        /// <summary>
        /// The behaviour run by Update. It starts as a NullBehavior, so an actor nobody has given
        /// a behaviour does nothing.
        /// </summary>
        protected Behavior currBehavior = new NullBehavior();

        public Actor()
        {
        }

        /// <summary>
        /// Swaps the current behaviour. The old behaviour always gets Exit before the new one gets
        /// Enter.
        /// </summary>
        /// <param name="newBehavior">The behaviour to run from now on</param>
        public void ChangeBehavior(Behavior newBehavior)
        {
            currBehavior.Exit();
            currBehavior = newBehavior;
            currBehavior.Enter();
        }

        /// <summary>
        /// Runs the current behaviour for this frame. Subclasses call this first and then do their
        /// own work.
        /// </summary>
        /// <param name="gameTime">The current game time</param>
        public virtual void Update(GameTime gameTime)
        {
            currBehavior.Execute(gameTime);
        }
    }
}
