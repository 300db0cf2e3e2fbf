/*
 * Groups a position, a row and column, a sprite and an integer traversibility value into one value
 * type.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
    public struct Cell
    {
        public Vector2 position;
        public int traversibility;
        public Sprite cellImage;
        public int column;
        public int row;

    }
}
