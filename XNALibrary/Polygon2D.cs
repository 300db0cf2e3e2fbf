using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A rectangle that can be moved, rotated and scaled about its centre. Points holds where its
    /// corners are after the last MovePoints (all at zero before the first); changing Position,
    /// Rotation or Scale does nothing until ComputeCenter and MovePoints run again.
    /// </summary>
    public class Polygon2D
    {
        /// <summary>
        /// The corners relative to Position before rotation and scale, clockwise on screen from
        /// the top left.
        /// </summary>
        private Vector2[] localPoints;

        /// <summary>
        /// The corners in the world, filled by MovePoints.
        /// </summary>
        private Vector2[] points;

        /// <summary>
        /// The point, relative to Position, that rotation and scale turn about.
        /// </summary>
        private Vector2 center;

        private Vector2 position;
        private float rotation;
        private Vector2 scale = Vector2.One;

        /// <summary>
        /// The top left corner before rotation and scale.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// The angle is measured in radians, turning the same way as SpriteBatch.
        /// </summary>
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Vector2 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector2[] Points
        {
            get { return points; }
        }

        /// <summary>
        /// A size of 80x20 at (100,40) gives corners (100,40), (180,40), (180,60) and (100,60).
        /// </summary>
        public Polygon2D(Vector2 position, Vector2 size)
        {
            this.position = position;
            localPoints = new Vector2[]
            {
                Vector2.Zero,
                new Vector2(size.X, 0),
                size,
                new Vector2(0, size.Y)
            };
            points = new Vector2[localPoints.Length];
        }

        /// <summary>
        /// Takes the centre as the average of the corners, which is the middle of the rectangle.
        /// </summary>
        public void ComputeCenter()
        {
            Vector2 sum = Vector2.Zero;
            for (int i = 0; i < localPoints.Length; i++)
                sum += localPoints[i];
            center = sum / localPoints.Length;
        }

        /// <summary>
        /// Places the corners: each is scaled and then rotated about the centre, and the centre
        /// sits at Position plus its offset.
        /// </summary>
        public void MovePoints()
        {
            Matrix transform = Matrix.CreateScale(new Vector3(scale, 1))
                * Matrix.CreateRotationZ(rotation)
                * Matrix.CreateTranslation(new Vector3(position + center, 0));
            for (int i = 0; i < localPoints.Length; i++)
                points[i] = Vector2.Transform(localPoints[i] - center, transform);
        }

        /// <summary>
        /// Draws the outline in screen space, shifted by offset.
        /// </summary>
        public void Draw(PrimitiveBatch batch, Vector2 offset, Color color)
        {
            batch.Begin(PrimitiveType.LineStrip);
            for (int i = 0; i < points.Length; i++)
                batch.AddVertex(points[i] + offset, color);
            // Back to the first corner to close the outline.
            batch.AddVertex(points[0] + offset, color);
            batch.End();
        }
    }
}
