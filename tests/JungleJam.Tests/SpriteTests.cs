/*
 * Checks Sprite frame animation and copying, and the Camera2D view matrix, without the game
 * running. Step builds a GameTime whose elapsed time is the given number of seconds, which is what
 * Update advances by.
 */
using System;
using Microsoft.Xna.Framework;
using XNALibrary;
using Xunit;

namespace JungleJam.Tests
{
    public class SpriteTests
    {
        static GameTime Step(double seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void SheetAnimatesThroughFramesAndStopsAfterItsLoops()
        {
            // 4 frames at 4 fps: each quarter second shows the next frame.
            var sprite = new Sprite("Blocks//explosion", 2, 2, 10, 10, 4, 4f);
            // Two loops of four frames: after eight quarter-second steps LoopNumber reads 0, and a
            // ninth step no longer advances the frame.
            sprite.Play(2);

            var seen = new float[8];
            for (int i = 0; i < 8; i++)
            {
                sprite.Update(Step(0.25));
                seen[i] = sprite.CurrFrame;
            }

            Assert.Equal(new float[] { 1, 2, 3, 0, 1, 2, 3, 0 }, seen);
            Assert.Equal(0, sprite.LoopNumber);
            sprite.Update(Step(0.25));
            Assert.Equal(0f, sprite.CurrFrame);
        }

        [Fact]
        public void CopyMovesAndAnimatesApartFromItsOriginal()
        {
            var original = new Sprite("Blocks//explosion", 1, 6, 142, 150, 6, 10f);
            original.Position = new Vector2(5, 5);
            original.Scale = new Vector2(.5f);

            var copy = Sprite.Copy(original);
            Assert.Equal(new Vector2(.5f), copy.Scale);
            copy.Position += new Vector2(10, 0);
            copy.Scale = new Vector2(2f);
            copy.Play(1);
            // At 10 fps, 0.3 s advances three frames. The original stays on frame 0 with its own
            // position and scale, so changes to the copy do not reach it.
            copy.Update(Step(0.3));

            Assert.Equal(3f, copy.CurrFrame, 3);
            Assert.Equal(0f, original.CurrFrame);
            Assert.Equal(new Vector2(5, 5), original.Position);
            Assert.Equal(new Vector2(.5f), original.Scale);
        }

        [Fact]
        public void CameraViewShowsItsPositionAtTheScreenCentre()
        {
            var cam = new Camera2D(new Vector2(640, 360), 1, 0);
            Assert.Equal(Matrix.Identity, cam.View);

            // The next screen to the right: its centre is drawn at the screen centre.
            cam.Position = new Vector2(1920, 360);
            // With position (1920,360) and centre (640,360), the view translates by (-1280,0).
            // (1920,360) lands on the centre and (1280,0) on the top-left corner.
            Assert.Equal(new Vector2(640, 360), Vector2.Transform(new Vector2(1920, 360), cam.View));
            Assert.Equal(new Vector2(0, 0), Vector2.Transform(new Vector2(1280, 0), cam.View));
        }
    }
}
