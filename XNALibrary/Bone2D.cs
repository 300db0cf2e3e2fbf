using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class Bone2D
    {
        public Bone2D parent;
        public Vector2 position;
        
        public float rotation; // only effects this bone
        public float absoluteRotation; // combines this bone's rotation with the parent's rotation

        public Matrix local;
        public Matrix absolute;

        public Bone2D(Vector2 offset)
        {
            position = offset;
        }

        public Bone2D(Vector2 offset, Bone2D parentBone)
        {
            position = offset;
            parent = parentBone;
        }

        /// <summary>
        /// Call on a parent before its children each frame, since a child reads parent.absolute and
        /// parent.absoluteRotation.
        /// </summary>
        public void Transform(float skelRotation, Vector2 skelScale)
        {
            if (parent == null)
            {
                // The root translates and then rotates, so its own rotation swings its offset
                // about the origin. The skeleton rotation and scale are applied only here, and
                // children inherit them through parent.absolute and parent.absoluteRotation.
                local = Matrix.CreateTranslation(new Vector3(position, 0)) * Matrix.CreateRotationZ(rotation);
                absoluteRotation = rotation + skelRotation;
                absolute = local * Matrix.CreateRotationZ(skelRotation) * Matrix.CreateScale(new Vector3(skelScale, 1));
            }
            else
            {
                // A child rotates first and then moves by its offset, then takes the parent's
                // transform.
                local = Matrix.CreateRotationZ(rotation) * Matrix.CreateTranslation(new Vector3(position,0));
                absoluteRotation = rotation + parent.absoluteRotation;
                absolute = local * parent.absolute;
            }
        }

        public void Draw(PrimitiveBatch batch, Vector2 skeletonOffset)
        {
            // The child's position is the translation of its absolute matrix.
            Vector2 childPos = new Vector2(absolute.Translation.X, absolute.Translation.Y);
            // Requires a parent, so this only draws non-root bones.
            Vector2 parentPos = new Vector2(parent.absolute.Translation.X, parent.absolute.Translation.Y);
            Line.Draw2D(batch, parentPos+skeletonOffset, childPos+skeletonOffset, Color.Red);
        }
    }
}
