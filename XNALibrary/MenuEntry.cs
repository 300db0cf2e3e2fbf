#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace XNALibrary
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways.
    /// </summary>
    public class MenuEntry
    {
        #region Fields

        /// <summary>
        /// Null until CalculateCollisionArea runs, which Draw, MouseOver and ClickedOn read.
        /// </summary>
        protected Polygon2D collisionArea;

        /// <summary>
        /// The angle is measured in radians.
        /// </summary>
        protected float rotation;

        /// <summary>
        /// The scale of the menu option.
        /// </summary>
        protected Vector2 scale = Vector2.One;

        /// <summary>
        /// The position at which the text is drawn.
        /// </summary>
        protected Vector2 position;

        /// <summary>
        /// The text that will be drawn for this entry.
        /// </summary>
        protected string entryText;

        /// <summary>
        /// Represents where the item is in the collection of options.
        /// </summary>
        protected int entryIndex;

        #endregion

        #region Properties

        public int EntryIndex
        {
            get { return entryIndex; }
            set { entryIndex = value; }
        }

        public string EntryText
        {
            get { return entryText; }
            set { entryText = value; }
        }

        /// <summary>
        /// Gets or sets the position at which to draw this menu entry.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Gets or sets the rotation at which the text is drawn in radians.
        /// </summary>
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        /// <summary>
        /// Gets or sets the scale at which the text is drawn.
        /// </summary>
        public Vector2 Scale
        {
            get { return scale; }
            set { scale = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates menu entry with text.
        /// </summary>
        public MenuEntry(int entryIndex, string entryText)
        {
            this.entryIndex = entryIndex;
            this.entryText = entryText;
        }

        public MenuEntry(int entryIndex, string entryText, Vector2 position, float rotation)
        {
            this.entryIndex = entryIndex;
            this.entryText = entryText;
            this.position = position;
            this.rotation = rotation;
        }

        public MenuEntry(int entryIndex, string entryText, Vector2 position, Vector2 scale, float rotation)
        {
            this.entryIndex = entryIndex;
            this.entryText = entryText;
            this.position = position;
            this.scale = scale;
            this.rotation = rotation;
        }

        /// <summary>
        /// The polygon is a snapshot. Call this again after changing the text, position, scale or
        /// rotation.
        /// </summary>
        public void CalculateCollisionArea(Text textFont)
        {
            collisionArea = new Polygon2D(Vector2.Zero, textFont.Measure(entryText));
            switch (textFont.CurrentJustification)
            {
                case Text.Justification.Left:
                // Left-justified text only shifts up by half its height. Text measuring 80x20 at
                // (100,50) gives a polygon at (100,40).
                collisionArea.Position = position - new Vector2(0,textFont.Measure(entryText).Y/2);
                break;

                case Text.Justification.Center:
                // Centered text shifts by half its size both ways. The same text gives (60,40).
                collisionArea.Position = position - textFont.Measure(entryText)/2;
                break;

                case Text.Justification.Right:
                // Right-justified text ends at the position, so it shifts by its whole width.
                collisionArea.Position = position - new Vector2(textFont.Measure(entryText).X, textFont.Measure(entryText).Y/2);
                break;
            }
            
            // Rotation and scale are copied after positioning so the polygon matches how the text
            // is drawn.
            collisionArea.Rotation = rotation;
            collisionArea.Scale = scale;
            collisionArea.ComputeCenter();
            collisionArea.MovePoints();
        }

        public void Draw(PrimitiveBatch batch)
        {
            collisionArea.Draw(batch, Vector2.Zero, Color.Orange);
        }
        #endregion

        public bool MouseOver(Vector2 point)
        {
            if (Collision.PointInPolygon(point, collisionArea))
                return true;
            return false;
        }

        public bool ClickedOn(Microsoft.Xna.Framework.Input.MouseState state)
        {
            Vector2 point = new Vector2(state.X, state.Y);
            // True on every frame the left button is held over the entry, not only the frame it
            // goes down.
            if (Collision.PointInPolygon(point, collisionArea) && state.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
                return true;
            return false;
        }
    }
}
