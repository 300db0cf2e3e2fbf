/*
 * Exercises drawing and screen helpers on the shared running game: menu hit areas, grids drawn in
 * 2D and 3D, parent-child bones, the loading screen and screen reordering. Drawing checks go
 * through Render into a small off-screen target and read single pixels back at row * 64 + column.
 * Work that touches the device or the screen manager runs through GameHost.Run. Screens added
 * under test names are removed again, so later tests find the screen manager as it was.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Xunit;

namespace JungleJam.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests never drive the
    /// shared game at the same time.
    /// </summary>
    [Collection("Game")]
    public class PrimitiveTests
    {
        /// <summary>
        /// Clears a 64x64 render target to black, runs draw into it and returns its pixels.
        /// </summary>
        static Color[] Render(Action draw)
        {
            using (RenderTarget2D target = new RenderTarget2D(GameHost.Device, 64, 64))
            {
                GameHost.Device.SetRenderTarget(target);
                GameHost.Device.Clear(Color.Black);
                draw();
                // The target must be unbound before GetData can read its pixels back.
                GameHost.Device.SetRenderTarget(null);
                Color[] pixels = new Color[64 * 64];
                target.GetData(pixels);
                return pixels;
            }
        }

        [Fact]
        public void MenuHitAreasFollowMoveRotateAndScale()
        {
            GameHost.Run(() =>
            {
                Text font = new Text("Debug//Debug");
                font.LoadContent(GameManager.content);
                // By default the entry is centred on its position, so a point 0.4 of the measured
                // width to its right is inside and a point 0.6 of the width is outside.
                MenuEntry entry = new MenuEntry(0, "New Game Entry", new Vector2(200, 100), 0);
                entry.CalculateCollisionArea(font);
                Vector2 size = font.Measure("New Game Entry");
                Assert.True(entry.MouseOver(new Vector2(200 + size.X * 0.4f, 100)));
                Assert.False(entry.MouseOver(new Vector2(200 + size.X * 0.6f, 100)));

                // Turned a quarter and doubled, the text runs down the screen from (400,300).
                entry.Position = new Vector2(400, 300);
                entry.Rotation = MathHelper.PiOver2;
                entry.Scale = new Vector2(2, 2);
                entry.CalculateCollisionArea(font);
                // Doubled, the text spans twice its measured width down the column x = 400, so a
                // point 0.9 width below the position is on it. The same distance to the right is
                // not, and neither is the old position. ClickedOn gets the left button pressed at
                // that point.
                Assert.True(entry.ClickedOn(new MouseState(400, 300 + (int)(size.X * 0.9f), 0,
                    ButtonState.Pressed, ButtonState.Released, ButtonState.Released,
                    ButtonState.Released, ButtonState.Released)));
                Assert.False(entry.MouseOver(new Vector2(400 + size.X * 0.9f, 300)));
                Assert.False(entry.MouseOver(new Vector2(200, 100)));

                // Right-justified text ends at its position.
                font.CurrentJustification = Text.Justification.Right;
                entry = new MenuEntry(0, "New Game Entry", new Vector2(200, 100), 0);
                entry.CalculateCollisionArea(font);
                Assert.True(entry.MouseOver(new Vector2(200 - size.X * 0.9f, 100)));
                Assert.False(entry.MouseOver(new Vector2(200 + size.X * 0.1f, 100)));

                // Update scales the rectangle (10,20,100,40) by 2 to (20,40,200,80). (200,100)
                // falls inside the scaled box, while (15,25), which is inside only the unscaled
                // rectangle, does not.
                MenuButton button = new MenuButton(1, new Rectangle(10, 20, 100, 40));
                button.Update(new GameTime(), Matrix.CreateScale(2));
                Assert.True(button.collisionBox.Contains(200, 100));
                Assert.False(button.collisionBox.Contains(15, 25));
            });
        }

        [Fact]
        public void GridDrawsItsLinesInTwoAndThreeDimensions()
        {
            // Both cameras put world (x, y) or (x, z) at pixel (x + 32, y + 32) or (x + 32, z + 32).
            Func<int, int, Color[][]> draw = (rows, columns) => new[]
            {
                GameHost.Run(() => Render(() =>
                    Grid.Draw2D(GameManager.primitiveBatch, Matrix.CreateTranslation(32, 32, 0),
                        Matrix.CreateOrthographicOffCenter(0, 64, 64, 0, 0, 1), Color.Lime,
                        new Vector2(0.5f, 0.5f), 8, rows, columns))),
                GameHost.Run(() => Render(() =>
                    Grid.Draw(GameManager.primitiveBatch,
                        Matrix.CreateLookAt(new Vector3(0, 10, 0), Vector3.Zero, Vector3.Forward),
                        Matrix.CreateOrthographic(64, 64, 1, 20), Color.Lime,
                        new Vector3(0.5f, 0, 0.5f), 8, rows, columns)))
            };

            // Each call draws once with the 2D camera and once with the 3D camera, and both pixel
            // arrays must pass the same checks. Four cells of 8 units span -16 to 16; the 0.5
            // offset and the 32-pixel shift move that to 16.5 through 48.5.
            foreach (Color[] pixels in draw(4, 4))
            {
                // Lines at 16.5, 24.5, ... 48.5 both ways: pixel column 24 is on one, 20 is between.
                Assert.Equal(Color.Lime, pixels[30 * 64 + 24]);
                Assert.Equal(Color.Lime, pixels[40 * 64 + 30]);
                Assert.Equal(Color.Black, pixels[20 * 64 + 20]);
                // Row 8 is above the top line at 16.5, so column 24 is black there even though a
                // vertical line runs through it lower down.
                Assert.Equal(Color.Black, pixels[8 * 64 + 24]);
            }

            // Four rows by two columns: x from 16.5 to 48.5, y (or z) from 24.5 to 40.5.
            foreach (Color[] pixels in draw(4, 2))
            {
                // Column 48 is the right edge at 48.5, and row 30 lies within the 24.5 to 40.5
                // span.
                Assert.Equal(Color.Lime, pixels[30 * 64 + 48]);
                Assert.Equal(Color.Lime, pixels[24 * 64 + 44]);
                // Row 46 is below the bottom edge at 40.5, so the line at column 24 stops short of
                // it.
                Assert.Equal(Color.Black, pixels[46 * 64 + 24]);
            }
        }

        [Fact]
        public void ChildBoneTakesParentTransformAndDrawsFromIt()
        {
            Bone2D root = new Bone2D(new Vector2(10, 10));
            Bone2D child = new Bone2D(new Vector2(10, 0), root);
            child.rotation = MathHelper.PiOver2;
            root.Transform(0, new Vector2(2, 2));
            child.Transform(0, new Vector2(2, 2));
            // Scale 2 doubles the root to (20,20) and the child's offset to (20,0). Their sum is
            // (40,20), and the child's own quarter turn does not move it.
            Assert.Equal(new Vector3(40, 20, 0), child.absolute.Translation);
            Assert.Equal(MathHelper.PiOver2, child.absoluteRotation);

            Color[] pixels = GameHost.Run(() => Render(() =>
                child.Draw(GameManager.primitiveBatch, new Vector2(0.5f, 0.5f))));
            // Pixel (30,20) lies midway between the root at (20,20) and the child at (40,20), so
            // the bone is drawn from its parent's position. (30,30) lies off that segment.
            Assert.Equal(Color.Red, pixels[20 * 64 + 30]);
            Assert.Equal(Color.Black, pixels[30 * 64 + 30]);

            // A quarter turn of the whole skeleton swings both bones about the origin.
            child.rotation = 0;
            root.Transform(MathHelper.PiOver2, Vector2.One);
            child.Transform(MathHelper.PiOver2, Vector2.One);
            // A quarter turn about the origin maps the root (10,10) to (-10,10) and the child's
            // offset (10,0) to (0,10), giving (-10,20). The absolute rotation is the skeleton's
            // PiOver2 plus the child's 0.
            Assert.Equal(-10f, child.absolute.Translation.X, 4);
            Assert.Equal(20f, child.absolute.Translation.Y, 4);
            Assert.Equal(MathHelper.PiOver2, child.absoluteRotation);
        }

        /// <summary>
        /// Records that LoadContent ran, so the check can tell whether loading finished before the
        /// loading screen's event.
        /// </summary>
        class LoadProbe : Screen
        {
            public bool loaded;
            public LoadProbe(ScreenManager screenMan) : base(screenMan) { }
            public override void LoadContent() { loaded = true; }
        }

        /// <summary>
        /// LoadContent takes 300 ms and then throws, which leaves time for the loading animation to
        /// draw first.
        /// </summary>
        class BrokenProbe : Screen
        {
            public BrokenProbe(ScreenManager screenMan) : base(screenMan) { }
            public override void LoadContent()
            {
                System.Threading.Thread.Sleep(300);
                throw new InvalidOperationException("missing asset");
            }
        }

        /// <summary>
        /// Counts DrawThreaded calls and keeps the last total game time, showing whether the
        /// loading animation ran and how far its clock advanced.
        /// </summary>
        class CountingLoadingScreen : LoadingScreen
        {
            public int frames;
            public TimeSpan total;
            public CountingLoadingScreen(ScreenManager screenMan) : base(screenMan) { }
            public override void DrawThreaded(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch, PrimitiveBatch primitiveBatch, GameTime gameTime)
            {
                frames++;
                total = gameTime.TotalGameTime;
            }
        }

        [Fact]
        public void LoadingScreenLoadsScreenThenRaisesFinishedLoading()
        {
            GameHost.Run(() =>
            {
                LoadingScreen loading = new LoadingScreen(GameManager.screens);
                LoadProbe probe = new LoadProbe(GameManager.screens);
                GameManager.screens.AddScreen("PrimTestLoading", loading, false);
                GameManager.screens.AddScreen("PrimTestProbe", probe, false);
                bool loadedFirst = false;
                // The handler samples probe.loaded at the moment the event is raised, so true
                // means LoadContent had already finished.
                loading.FinishedLoading += (sender, e) => loadedFirst = probe.loaded;

                GameManager.screens.LoadingScreen_BeginLoad("PrimTestLoading", "PrimTestProbe", probe);
                // BeginLoad has returned by this point, so the screens are removed before the
                // assertion.
                GameManager.screens.RemoveScreen("PrimTestLoading");
                GameManager.screens.RemoveScreen("PrimTestProbe");
                Assert.True(loadedFirst);
            });

            // A screen whose loading takes a while and then throws: the animation's clock runs on,
            // the error reaches the caller and the animation stops.
            CountingLoadingScreen counting = GameHost.Run(() =>
            {
                CountingLoadingScreen screen = new CountingLoadingScreen(GameManager.screens);
                GameManager.screens.AddScreen("PrimTestLoading", screen, false);
                GameManager.screens.AddScreen("PrimTestBroken", new BrokenProbe(GameManager.screens), false);
                try
                {
                    Assert.Throws<InvalidOperationException>(() =>
                        GameManager.screens.LoadingScreen_BeginLoad("PrimTestLoading", "PrimTestBroken", null));
                }
                finally
                {
                    GameManager.screens.RemoveScreen("PrimTestLoading");
                    GameManager.screens.RemoveScreen("PrimTestBroken");
                }
                return screen;
            });
            // At least 0.2 s of game time reached DrawThreaded during the 300 ms load.
            Assert.True(counting.total >= TimeSpan.FromSeconds(0.2));
            int frames = counting.frames;
            System.Threading.Thread.Sleep(200);
            // No frames are drawn during a further 200 ms, so the animation stopped once the error
            // left BeginLoad.
            Assert.Equal(frames, counting.frames);
        }

        [Fact]
        public void SwapReplaceKeepsTheOnTopScreenLast()
        {
            GameHost.Run(() =>
            {
                foreach (string name in new[] { "PrimTestFrom", "PrimTestTo", "PrimTestTop" })
                    GameManager.screens.AddScreen(name, new LoadProbe(GameManager.screens), false);
                try
                {
                    GameManager.screens.SwapReplace("PrimTestFrom", "PrimTestTo", "PrimTestTop");
                    // screensCopy is private, so it is read through reflection. Its last entry is
                    // the screen kept on top.
                    var order = (System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, Screen>>)
                        typeof(ScreenManager).GetField("screensCopy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .GetValue(GameManager.screens);
                    Assert.Equal("PrimTestTop", order[order.Count - 1].Key);
                    Assert.NotNull(order.Find(e => e.Key == "PrimTestTo").Value);
                }
                finally
                {
                    foreach (string name in new[] { "PrimTestFrom", "PrimTestTo", "PrimTestTop" })
                        GameManager.screens.RemoveScreen(name);
                }
            });
        }
    }
}
