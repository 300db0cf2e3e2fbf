using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// Hit tests against Polygon2D shapes.
    /// </summary>
    public static class Collision
    {
        /// <summary>
        /// Tests a point against the polygon's points as MovePoints last placed them. Counts how
        /// many edges a ray from the point to the right crosses: an odd count is inside. A point
        /// exactly on an edge may fall either way.
        /// </summary>
        public static bool PointInPolygon(Vector2 point, Polygon2D polygon)
        {
            Vector2[] points = polygon.Points;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                // Only edges that straddle the point's height can be crossed.
                if ((points[i].Y > point.Y) != (points[j].Y > point.Y))
                {
                    float crossX = points[j].X + (point.Y - points[j].Y)
                        * (points[i].X - points[j].X) / (points[i].Y - points[j].Y);
                    if (point.X < crossX)
                        inside = !inside;
                }
            }
            return inside;
        }
    }
}
