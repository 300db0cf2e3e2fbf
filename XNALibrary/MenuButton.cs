/*
 * Menu entry with an axis-aligned collision rectangle alongside the polygon-based hit test it
 * inherits. Each constructor keeps the given box's position and size in private fields, and each
 * Update rebuilds collisionBox from them. A change made directly to collisionBox therefore lasts
 * only until the next Update. The matrix overload maps the stored corners into another space, such
 * as a camera view.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class MenuButton : MenuEntry 
    {
        // A collision box surrounding the height and width of the text
        public Rectangle collisionBox;

        /// <summary>
        /// These hold the box as built, so repeated Updates start from the same values instead of
        /// compounding earlier transforms.
        /// </summary>
        int x;
        int y;
        int width;
        int height;

        public MenuButton(int entryIndex, Rectangle box)
            : base(entryIndex, "")
        {
            collisionBox = box;
            x = box.X;
            y = box.Y;
            width = box.Width;
            height = box.Height;
        }

        public MenuButton(int entryIndex, Rectangle box, string entryText) 
            : base(entryIndex, entryText)
        {
            collisionBox = box;
            x = box.X;
            y = box.Y;
            width = box.Width;
            height = box.Height;
        }

        public MenuButton(int entryIndex, Rectangle box, string entryText, Vector2 position, float rotation) 
            : base(entryIndex, entryText, position, rotation)
        {
            collisionBox = box;
            x = box.X;
            y = box.Y;
            width = box.Width;
            height = box.Height;
        }

        public MenuButton(int entryIndex, Rectangle box, string entryText, Vector2 position, Vector2 scale, float rotation)
            : base(entryIndex, entryText, position, scale, rotation)
        {
            collisionBox = box;
            x = box.X;
            y = box.Y;
            width = box.Width;
            height = box.Height;
        }

        public void Update(GameTime gameTime)
        {
            Vector2 topLeft = new Vector2(x, y);
            Vector2 bottomRight = new Vector2(x + width, y + height);
            
            collisionBox = new Rectangle((int)topLeft.X,
                          (int)topLeft.Y,
                          (int)bottomRight.X - (int)topLeft.X,
                          (int)bottomRight.Y - (int)topLeft.Y);


        }

        public void Update(GameTime gameTime, Matrix matrix)
        {
            Vector2 topLeft = new Vector2(x, y);
            Vector2 bottomRight = new Vector2(x + width, y + height);

            // Only the two corners are transformed. Under a rotation the box spans those corners
            // rather than the rotated rectangle, and a mirrored axis gives a negative width or
            // height. Example: box (10,20,100,40) with a uniform scale of 2 gives corners (20,40)
            // and (220,120), so Rectangle(20,40,200,80).
            topLeft = Vector2.Transform(topLeft, matrix);
            bottomRight = Vector2.Transform(bottomRight, matrix);

            collisionBox = new Rectangle((int)topLeft.X,
                          (int)topLeft.Y,
                          (int)bottomRight.X - (int)topLeft.X,
                          (int)bottomRight.Y - (int)topLeft.Y);


        }
    }
}
