/*
 * Checks that an Actor runs its current behavior on each Update, and that ChangeBehavior exits the
 * old behavior before entering the new one. It uses a behavior that records every call into a
 * shared list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using XNALibrary;
using Xunit;

namespace JungleJam.Tests
{
    public class ActorTests
    {
        class LoggingBehavior : Behavior
        {
            readonly string name;
            readonly List<string> log;

            public LoggingBehavior(string name, List<string> log)
            {
                this.name = name;
                this.log = log;
            }

            public override void Enter() { log.Add(name + ".Enter"); }
            public override void Exit() { log.Add(name + ".Exit"); }
            public override void Execute(GameTime gameTime) { log.Add(name + ".Execute"); }
        }

        [Fact]
        public void UpdateRunsTheBehaviorAndChangeBehaviorExitsThenEnters()
        {
            var log = new List<string>();
            var actor = new Actor();
            // Updating before any behavior is set must simply not throw, and nothing is logged
            // yet.
            actor.Update(new GameTime());

            actor.ChangeBehavior(new LoggingBehavior("fly", log));
            actor.Update(new GameTime());
            actor.ChangeBehavior(new LoggingBehavior("land", log));
            actor.Update(new GameTime());

            // The first change logs only fly.Enter, because there was no behavior to exit.
            Assert.Equal(new[] { "fly.Enter", "fly.Execute", "fly.Exit", "land.Enter", "land.Execute" }, log);
        }
    }
}
