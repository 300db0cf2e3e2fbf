/*
 * Checks the StoryBoard timeline and its sprite, bone and event variants. Each test steps a board
 * by fixed elapsed times and reads the interpolated values. Step sets only the elapsed time, which
 * each Update adds to the board's position in time.
 */
using System;
using Microsoft.Xna.Framework;
using XNALibrary;
using Xunit;

namespace JungleJam.Tests
{
    public class StoryBoardTests
    {
        static GameTime Step(double seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void StoryBoardInterpolatesLoopsAndStopsAtLastKey()
        {
            var board = new StoryBoard(Vector2.Zero);
            board.ConnectValue("alpha", 0f);
            board.AddFloatKey(TimeSpan.Zero, "alpha", 0f);
            board.AddFloatKey(TimeSpan.FromSeconds(2), "alpha", 1f);
            board.AddVector2Key(TimeSpan.Zero, Vector2.Zero);
            board.AddVector2Key(TimeSpan.FromSeconds(2), new Vector2(4, 8));
            // Loop(1, 0, 1 s) gives one jump from 1 s back to 0. Traced, the steps reach 0.5 s,
            // then 1 s (which jumps to 0), then 0.5 s again, then 2.5 s, where the 2 s keys hold.
            board.Loop(1, TimeSpan.Zero, TimeSpan.FromSeconds(1));
            board.Start();

            board.Update(Step(0.5));
            // At 0.5 s of a 2 s span, alpha is 0.25, and the Vector2 track named "Default" is
            // (4,8) * 0.25 = (1,2).
            Assert.Equal(0.25f, (float)board.UpdateValue("alpha"));
            Assert.Equal(new Vector2(1, 2), (Vector2)board.UpdateValue("Default"));
            board.Update(Step(0.5));
            // Reaching loopEnd sends the board back to loopStart once.
            board.Update(Step(0.5));
            Assert.Equal(0.25f, (float)board.UpdateValue("alpha"));
            board.Update(Step(2));
            board.Update(Step(1));
            Assert.Equal(StoryBoard.States.stopped, board.currState);
            // The board stopped at 2.5 s, past its last key, and the later 1 s step did not move
            // it.
            Assert.Equal(TimeSpan.FromSeconds(2.5), board.positionInTime);
            Assert.Equal(1f, (float)board.UpdateValue("alpha"));
            Assert.Equal(new Vector2(4, 8), (Vector2)board.UpdateValue("Default"));
        }

        [Fact]
        public void EventsFireOnceAndAgainAfterReset()
        {
            var board = new StoryBoard(Vector2.Zero);
            int fired = 0;
            // The event at 1 s fires on the step that crosses it. The next step past it adds
            // nothing, and only Reset lets it fire again.
            board.AddEvent(TimeSpan.FromSeconds(1), new EventHandler((sender, e) => fired++));
            board.Start();
            board.Update(Step(1.5));
            board.Update(Step(0.5));
            Assert.Equal(1, fired);

            board.Reset();
            board.Start();
            board.Update(Step(1.5));
            Assert.Equal(2, fired);
        }

        [Fact]
        public void SpriteStoryBoardDrivesSpriteProperties()
        {
            var sprite = new Sprite("blank");
            var board = new SpriteStoryBoard(sprite);
            board.AddOpacityKey(TimeSpan.Zero, 0f);
            board.AddOpacityKey(TimeSpan.FromSeconds(2), 1f);
            board.AddColorKey(TimeSpan.Zero, Color.Black);
            board.AddColorKey(TimeSpan.FromSeconds(2), Color.White);
            board.AddFrameKey(TimeSpan.Zero, 0);
            board.AddFrameKey(TimeSpan.FromSeconds(2), 4);
            board.AddPositionKey(TimeSpan.Zero, Vector2.Zero);
            board.AddPositionKey(TimeSpan.FromSeconds(2), new Vector2(10, 20));
            board.AddScaleKey(TimeSpan.Zero, Vector2.One);
            board.AddScaleKey(TimeSpan.FromSeconds(2), new Vector2(3));
            board.Start();

            board.Update(Step(1));

            // One second of two is halfway: opacity 0.5, each colour channel near 127.5 between
            // black and white, frame 2 of 4, position (5,10), and scale 2 between 1 and 3.
            Assert.Equal(0.5f, sprite.Opacity);
            Assert.InRange(sprite.Color.R, 127, 128);
            Assert.Equal(sprite.Color.R, sprite.Color.B);
            Assert.Equal(2f, sprite.CurrFrame);
            Assert.Equal(new Vector2(5, 10), sprite.Position);
            Assert.Equal(new Vector2(2), sprite.Scale);
        }

        [Fact]
        public void Bone2DStoryBoardTurnsBone()
        {
            var bone = new Bone2D(Vector2.Zero);
            var board = new Bone2DStoryBoard(bone);
            board.AddRotationKey(TimeSpan.Zero, 0f);
            board.AddRotationKey(TimeSpan.FromSeconds(2), MathHelper.Pi);
            board.Start();

            board.Update(Step(1));

            // Halfway from 0 to Pi is PiOver2, compared to 5 decimal places.
            Assert.Equal(MathHelper.PiOver2, bone.rotation, 5);
        }

        [Fact]
        public void EventStoryBoardFiresOncePerPass()
        {
            int calls = 0;
            var board = new EventStoryBoard();
            board.AddEventKey(TimeSpan.FromSeconds(1), new StoryBoardHandler((sender, e) => calls++));
            board.Start();

            board.Update(Step(0.5));
            Assert.Equal(0, calls);
            board.Update(Step(0.75));
            board.Update(Step(0.5));
            Assert.Equal(1, calls);
            // Moving back to 0.25 s puts the key ahead again. The step to 0.75 s does not reach
            // it, and the step to 1.25 s fires it a second time.
            board.PositionInTime = TimeSpan.FromSeconds(0.25);
            board.Update(Step(0.5));
            Assert.Equal(1, calls);
            board.Update(Step(0.5));
            Assert.Equal(2, calls);
        }
    }
}
