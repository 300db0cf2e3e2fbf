using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// A 2D camera for SpriteBatch. Position is the world point shown at the centre of the
    /// 1280 by 720 screen, so a camera at (640, 360) shows the world as it is and a camera at
    /// (1920, 360) shows the screen to the right of it.
    /// </summary>
    public class Camera2D
    {
        /// <summary>
        /// Centre of the 1280 by 720 game screen, where Position is drawn.
        /// </summary>
        private static readonly Vector2 screenCenter = new Vector2(640, 360);

        private Vector2 position;
        /// <summary>
        /// The world point shown at the centre of the screen.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// 1 draws the world at its own size, 2 draws it twice as large around the centre.
        /// </summary>
        private float zoom;

        /// <summary>
        /// The turn of the view around the centre of the screen, in radians.
        /// </summary>
        private float rotation;

        /// <summary>
        /// The matrix to pass to SpriteBatch.Begin. It is built from Position, zoom and rotation
        /// each time it is read, so a Position set just before Begin shows in that same batch.
        /// </summary>
        public Matrix View
        {
            get
            {
                // Move the camera point to the origin, turn and zoom around it, then put it at the
                // centre of the screen.
                return Matrix.CreateTranslation(-position.X, -position.Y, 0) *
                       Matrix.CreateRotationZ(rotation) *
                       Matrix.CreateScale(zoom, zoom, 1) *
                       Matrix.CreateTranslation(screenCenter.X, screenCenter.Y, 0);
            }
        }

        /// <summary>
        /// Creates a camera looking at a world point, at its own size and not turned.
        /// </summary>
        /// <param name="position">The world point shown at the centre of the screen</param>
        public Camera2D(Vector2 position)
            : this(position, 1f, 0f)
        {
        }

        /// <summary>
        /// Creates a camera looking at a world point.
        /// </summary>
        /// <param name="position">The world point shown at the centre of the screen</param>
        /// <param name="zoom">The zoom, 1 being the world's own size</param>
        /// <param name="rotation">The turn of the view in radians</param>
        public Camera2D(Vector2 position, float zoom, float rotation)
        {
            this.position = position;
            this.zoom = zoom;
            this.rotation = rotation;
        }

        /// <summary>
        /// The camera has no motion of its own: screens move it by setting Position, and View is
        /// built whenever it is read, so there is nothing to advance here.
        /// </summary>
        /// <param name="gameTime">The current game time</param>
        public void UpdateCamera(GameTime gameTime)
        {
        }
    }
}
