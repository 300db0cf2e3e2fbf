/*
 * Draws one coloured line segment through a PrimitiveBatch, in 2D or 3D. Each call runs its own
 * Begin, two AddVertex calls and End as a LineList.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public static class Line
    {
        public static void Draw2D(PrimitiveBatch batch, Matrix view, Matrix projection,
            Vector2 lineStart, Vector2 lineEnd, Color color)
        {
            batch.Begin(PrimitiveType.LineList, view, projection);
            batch.AddVertex(lineStart, color);
            batch.AddVertex(lineEnd, color);
            // End comes only after both vertices are added, so the LineList gets a complete pair;
            // one vertex alone would not form a line.
            batch.End();
        }
        public static void Draw2D(PrimitiveBatch batch,
            Vector2 lineStart, Vector2 lineEnd, Color color)
        {
            // Unlike the overload above, this one passes no view or projection matrices to Begin.
            batch.Begin(PrimitiveType.LineList);
            batch.AddVertex(lineStart, color);
            batch.AddVertex(lineEnd, color);
            batch.End();
        }


        public static void Draw(PrimitiveBatch batch, Matrix view,
            Matrix projection, Vector3 lineStart, Vector3 lineEnd, Color color)
        {
            batch.Begin(PrimitiveType.LineList, view, projection);
            batch.AddVertex(lineStart, color);
            batch.AddVertex(lineEnd, color);
            batch.End();
        }
    }
}
