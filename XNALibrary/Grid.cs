using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// Grids are centred on pos, with numRow*spacing along X and numCol*spacing along Z or Y.
    /// </summary>
    public static class Grid
    {
        /// <summary>
        /// This draw method is for creating a grid on the XZ plain. This is
        /// used for testing code and making sure everything is in proper
        /// place.
        /// </summary>
        /// <param name="primBatch">The prim batch to draw</param>
        /// <param name="view">The view matrix to use</param>
        /// <param name="projection">The projection matrix to use</param>
        /// <param name="color">The color the lines should be</param>
        /// <param name="pos">The centre of the grid</param>
        /// <param name="spacing">The amount of space between the lines</param>
        /// <param name="numRow">This number time the space will equal the length of each of the rows</param>
        /// <param name="numCol">This number times the space will equal the length of each of the columns</param>
        public static void Draw(PrimitiveBatch primBatch, Matrix view,
            Matrix projection, Color color, Vector3 pos, float spacing,
            int numRow, int numCol)
        {
            float halfRowLength;
            float x;
            float halfColLength;
            float z;
            float distance;
            // Draws numRow+1 lines running along Z, each numCol*spacing long, stepped along X.
            for (int i = 0; i <= numRow; i++)
            {
                halfRowLength = ((numRow * spacing) / 2);
                distance = numCol * spacing;
                // For example, pos.X 0, spacing 2 and numRow 4 give halfRowLength 4, so the first
                // line sits at x -4 and the i=2 line at x 0.
                x = pos.X + (i * spacing) - halfRowLength;
                halfColLength = ((numCol * spacing) / 2);
                z = pos.Z - halfColLength;

                // Y is fixed at 0, so pos.Y is ignored and the grid always lies in the XZ plane.
                Vector3 lineStart = new Vector3(x, 0, z);
                Vector3 lineEnd = new Vector3(x, 0, z + distance);
                Line.Draw(primBatch, view, projection, lineStart, lineEnd, color);
            }
            // Draws numCol+1 lines running along X, each numRow*spacing long, starting at pos.X
            // minus half the row length.
            for (int j = 0; j <= numCol; j++)
            {
                halfRowLength = ((numRow * spacing) / 2);
                x = pos.X - halfRowLength;
                halfColLength = ((numCol * spacing) / 2);
                distance = numRow * spacing;
                z = pos.Z + (j * spacing) - halfColLength;

                Vector3 lineStart = new Vector3(x, 0, z);
                Vector3 lineEnd = new Vector3(x + distance, 0, z);
                Line.Draw(primBatch, view, projection, lineStart, lineEnd, color);
            }
        }

        /// <summary>
        /// This draw method is for creating a grid on the XY plain. This is
        /// used for when one is trying to create a 2 dimentional space.
        /// </summary>
        /// <param name="primBatch">The prim batch to draw</param>
        /// <param name="view">The view matrix to use</param>
        /// <param name="projection">The projection matrix to use</param>
        /// <param name="color">The color the lines should be</param>
        /// <param name="pos">The centre of the grid</param>
        /// <param name="spacing">The amount of space between the lines</param>
        /// <param name="numRow">This number time the space will equal the length of each of the rows</param>
        /// <param name="numCol">This number times the space will equal the length of each of the columns</param>
        public static void Draw2D(PrimitiveBatch primBatch, Matrix view, 
            Matrix projection, Color color, Vector2 pos, float spacing,
            int numRow, int numCol)
        {
            float x, halfColLength;
            float halfRowLength;
            float distance;
            // Same layout as Draw, mapped onto the XY plane, with pos.Y playing the role of Z.
            for (int i = 0; i <= numRow; i++)
            {
                halfRowLength = ((numRow * spacing) / 2);
                distance = numCol * spacing;
                x = pos.X + (i * spacing) - halfRowLength;
                halfColLength = ((numCol * spacing) / 2);
                float y = pos.Y - halfColLength;
                Vector2 lineStart = new Vector2(x, y);
                Vector2 lineEnd = new Vector2(x, y + distance);
                Line.Draw2D(primBatch, view, projection, lineStart, lineEnd, color);
            }
            for (int j = 0; j <= numCol; j++)
            {
                halfRowLength = ((numRow * spacing) / 2);
                x = pos.X - halfRowLength;
                halfColLength = ((numCol * spacing) / 2);
                distance = numRow * spacing;
                // For example, pos.Y 10, spacing 1 and numCol 4 place these lines at y 8 through
                // 12.
                float y = pos.Y + (j * spacing) - halfColLength;
                Vector2 lineStart = new Vector2(x, y);
                Vector2 lineEnd = new Vector2(x + distance, y);
                Line.Draw2D(primBatch, view, projection, lineStart, lineEnd, color);
            }
        }
    }
}
