using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// Collects coloured vertices between Begin and End and draws them in one call, as points,
    /// lines, line strips or triangles. Begin without matrices draws in screen pixels, with (0,0)
    /// at the top left of the current viewport.
    /// </summary>
    public class PrimitiveBatch
    {
        private GraphicsDevice device;
        private BasicEffect effect;
        private PrimitiveType primitiveType;

        /// <summary>
        /// Vertices added since Begin. The array doubles when it fills, so it is never cut short.
        /// </summary>
        private VertexPositionColor[] vertices = new VertexPositionColor[64];
        private int vertexCount;

        public PrimitiveBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
            effect = new BasicEffect(graphicsDevice);
            effect.VertexColorEnabled = true;
        }

        /// <summary>
        /// Starts a batch in screen space. The projection is taken from the viewport at this
        /// call, so a render target set before Begin gets its own size.
        /// </summary>
        public void Begin(PrimitiveType type)
        {
            Viewport viewport = device.Viewport;
            Begin(type, Matrix.Identity,
                Matrix.CreateOrthographicOffCenter(0, viewport.Width, viewport.Height, 0, 0, 1));
        }

        /// <summary>
        /// Starts a batch drawn through the given camera. The world matrix is always identity.
        /// </summary>
        public void Begin(PrimitiveType type, Matrix view, Matrix projection)
        {
            primitiveType = type;
            effect.World = Matrix.Identity;
            effect.View = view;
            effect.Projection = projection;
            vertexCount = 0;
        }

        /// <summary>
        /// Adds a vertex on the z = 0 plane.
        /// </summary>
        public void AddVertex(Vector2 vertex, Color color)
        {
            AddVertex(new Vector3(vertex, 0), color);
        }

        public void AddVertex(Vector3 vertex, Color color)
        {
            if (vertexCount == vertices.Length)
                Array.Resize(ref vertices, vertices.Length * 2);
            vertices[vertexCount] = new VertexPositionColor(vertex, color);
            vertexCount++;
        }

        /// <summary>
        /// Draws everything added since Begin. Vertices left over from an unfinished primitive
        /// (one point of a line, say) are dropped.
        /// </summary>
        public void End()
        {
            int primitiveCount = 0;
            switch (primitiveType)
            {
                case PrimitiveType.PointList:
                    primitiveCount = vertexCount;
                    break;
                case PrimitiveType.LineList:
                    primitiveCount = vertexCount / 2;
                    break;
                case PrimitiveType.LineStrip:
                    primitiveCount = vertexCount - 1;
                    break;
                case PrimitiveType.TriangleList:
                    primitiveCount = vertexCount / 3;
                    break;
                case PrimitiveType.TriangleStrip:
                    primitiveCount = vertexCount - 2;
                    break;
            }

            if (primitiveCount > 0)
            {
                effect.CurrentTechnique.Passes[0].Apply();
                device.DrawUserPrimitives(primitiveType, vertices, 0, primitiveCount);
            }
            vertexCount = 0;
        }
    }
}
