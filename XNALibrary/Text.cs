using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
    /// <summary>
    /// This class allows you to make text easier to use
    /// You can create fonts that can be rotated, justified and other cool things
    /// </summary>
    public class Text
    {
        /// <summary>
        /// The type of justification you  want when creating text
        /// </summary>
        public enum Justification
        {
            Right, Left, Center
        }
        /// <summary>
        /// The XNA font used to create text
        /// </summary>
        SpriteFont font;
        /// <summary>
        /// The rotation of the text in radians
        /// </summary>
        float rotation;
        /// <summary>
        /// The origin of the text. This isn't really working yet
        /// </summary>
        Vector2 origin;
        /// <summary>
        /// Effects <see cref="Microsoft.Xna.Framework.Graphics.SpriteEffects"/>
        /// </summary>
        SpriteEffects effects;
        /// <summary>
        /// The current justification for this bit of text
        /// </summary>
        Justification currentJustification = Justification.Center;
        /// <summary>
        /// This is the path name of the font
        /// In the future I may have the system look in a font folder, but for now you need the path name
        /// for the font folder.
        /// </summary>
        string fontName;
        /// <summary>
        /// The scale of the font
        /// 1 is normal size
        /// </summary>
        Vector2 scale = Vector2.One;

        /// <summary>
        /// This gives users access to the font which is returned when this method is called. This was created in case users
        /// would like to do more things with the font.
        /// </summary>
        public SpriteFont Font { get { return font; } }
        #region Properties
        /// <summary>
        /// Justification of the font
        /// </summary>
        public Justification CurrentJustification { get { return currentJustification; } set { currentJustification = value; } }
        /// <summary>
        /// Rotation of the text. This is in radians
        /// </summary>
        public float Rotation { get { return rotation; } set { rotation = value; } }
        /// <summary>
        /// Scale of the text
        /// </summary>
        public Vector2 Scale { get { return scale; } set { scale = value; } }
        /// <summary>
        /// Origin of the text
        /// </summary>
        public Vector2 Origin { get { return origin; } set { origin = value; } }
        /// <summary>
        /// Sprite effects of the text
        /// </summary>
        public SpriteEffects Effects { get { return effects; } set { effects = value; } }
        #endregion
        /// <summary>
        /// fontName is the asset path given to ContentManager.Load.
        /// </summary>
        public Text(string fontName)
        {
            this.fontName = fontName;
        }
        /// <summary>
        /// Loads the content for the font
        /// </summary>
        /// <param name="content"></param>
        public void LoadContent(ContentManager content)
        {
            // This must run before Measure or any Draw, because font is null until it is loaded.
            font = content.Load<SpriteFont>(fontName);
        }
        /// <summary>
        /// Returns a vector that describes how long the text is in size. Measured in pixels.
        /// </summary>
        /// <param name="text">String you want to measure</param>
        /// <returns></returns>
        public Vector2 Measure(string text)
        {
            // Measures at scale 1, so the origin stays in unscaled pixels, which is what
            // DrawString expects.
            return font.MeasureString(text);
        }
        /// <summary>
        /// Draws text at a certain position.
        /// </summary>
        /// <param name="text">String you want to print</param>
        /// <param name="position">Position you want to print at.</param>
        /// <param name="color">Color of the text</param>
        public void Draw(string text, Vector2 position, Color color)
        {
            // Every justification puts the vertical origin at half the text height, so position is
            // the vertical middle of the text. Only the horizontal anchor changes.
            if (currentJustification == Justification.Center)
            {
                // With Center, position marks the middle of the text. For example, text measured
                // 120x20 gets origin (60, 10).
                origin.X = Measure(text).X / 2.0f;
                origin.Y = Measure(text).Y / 2.0f;
                // DrawString applies the origin before scaling and rotating, so the text rotates
                // around the anchor that justification chose.
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (currentJustification == Justification.Left)
            {
                // With Left, the origin's X is 0, so the text starts at position.
                origin.X = 0;
                origin.Y = Measure(text).Y / 2.0f;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (currentJustification == Justification.Right)
            {
                // With Right, the origin is at the right edge, so the text ends at position and
                // extends to the left.
                origin.X = Measure(text).X;
                origin.Y = Measure(text).Y / 2.0f;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
        }

        /// <summary>
        /// Draws text at a given position at a certain rotation.
        /// </summary>
        /// <param name="text">String you want to draw</param>
        /// <param name="position">Position you want the text to be drawn</param>
        /// <param name="color">Color of the text</param>
        /// <param name="rotation">Rotation in radians</param>
        public void Draw(string text, Vector2 position, Color color, Single rotation)
        {

            if (currentJustification == Justification.Center)
            {
                origin.X = Measure(text).X / 2.0f;
                origin.Y = Measure(text).Y / 2.0f;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (currentJustification == Justification.Left)
            {
                origin.X = 0;
                origin.Y = Measure(text).Y / 2.0f;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (currentJustification == Justification.Right)
            {
                origin.X = Measure(text).X;
                origin.Y = Measure(text).Y / 2.0f;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
        }

        /// <summary>
        /// Draws text at a given position at a certain rotation and under a certain justification
        /// </summary>
        /// <param name="text">String you want to draw</param>
        /// <param name="position">Position you want the text to be drawn</param>
        /// <param name="color">Color of the text</param>
        /// <param name="rotation">Rotation in radians</param>
        /// <param name="justification">What justification you want the text to have <see cref="Text.Justification"/></param>
        public void Draw(string text, Vector2 position, Color color, Single rotation, Justification justification)
        {
            if (justification == Justification.Center)
            {
                origin.X = Measure(text).X / 2.0f;
                origin.Y = Measure(text).Y / 2.0f;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (justification == Justification.Left)
            {
                origin.X = 0;
                origin.Y = Measure(text).Y / 2.0f;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (justification == Justification.Right)
            {
                origin.X = Measure(text).X;
                origin.Y = Measure(text).Y / 2.0f;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
        }
        /// <summary>
        /// Draws text at a given position at a certain rotation and under a certain justification and a certain scale
        /// </summary>
        /// <param name="text">String you want to draw</param>
        /// <param name="position">Position you want the text to be drawn</param>
        /// <param name="scale">Scale of the text</param>
        /// <param name="color">Color of the text</param>
        /// <param name="rotation">Rotation in radians</param>
        /// <param name="justification">What justification you want the text to have <see cref="Text.Justification"/></param>
        public void Draw(string text, Vector2 position, Vector2 scale, Color color, Single rotation, Justification justification)
        {
            if (justification == Justification.Center)
            {
                origin.X = Measure(text).X / 2.0f;
                origin.Y = Measure(text).Y / 2.0f;
                // The scale passed in is used for this call only, and the stored Scale property
                // stays as it was.
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (justification == Justification.Left)
            {
                origin.X = 0;
                origin.Y = Measure(text).Y / 2.0f;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
            if (justification == Justification.Right)
            {
                origin.X = Measure(text).X;
                origin.Y = Measure(text).Y / 2.0f;
                GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, 0);
            }
        }

    }
}
