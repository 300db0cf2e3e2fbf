using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/* Code for an abstract form of a billboard 
 * The billboard takes a texture and world coordinates to place said texture in the world
 */ 
namespace XNALibrary
{
    /// <summary>
    /// Draws a sprite as a quad in 3D that turns to face the camera, through a BasicEffect passed
    /// to SpriteBatch.
    /// </summary>
    public class Billboard
    {
        private Vector3 position;
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// The world scale applied in Draw, separate from the sprite's own fixed 0.3 scale.
        /// </summary>
        private Vector2 scale;

        private Sprite texture;

        private BasicEffect basicEffect;

        /// <summary>
        /// Initializes the needed attributes of a billboard on XNA's basic effect
        /// </summary>
        public Billboard(string assetName, Vector3 position, Vector2 scale)
        {

            texture = new Sprite(assetName);
            // The sprite is always drawn at 0.3 inside the billboard space, whatever scale is
            // passed in.
            texture.Scale = new Vector2(.3f);

            this.position = position;
            this.scale = scale;
        }

        /// <summary>
        /// Initializes the needed attributes of a billboard on XNA's basic effect
        /// </summary>
        public Billboard(Texture2D tex, Vector3 position, Vector2 scale)
        {
            texture = new Sprite();
            // Only the asset name is kept, so LoadContent reloads the texture by that name rather
            // than using this instance.
            texture.AssetName = tex.Name;
            texture.Scale = new Vector2(.3f);

            this.position = position;
            this.scale = scale;
        }

        /// <summary>
        /// Returns another instance of a billboard
        /// </summary>
        /// <param name="copy">A billboard to get its values from</param>
        /// <returns>the new copy</returns>
        public static Billboard Copy(Billboard copy)
        {
            // A shallow copy: the clone shares the same sprite and effect objects as the original.
            return (Billboard)copy.MemberwiseClone();
        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            texture.LoadContent(content);
            // The effect needs the graphics device, so Draw throws if LoadContent has not run
            // first.
            basicEffect = new BasicEffect(GameManager.graphics.GraphicsDevice);

            basicEffect.TextureEnabled = true;
            basicEffect.VertexColorEnabled = true;
            
        }

        public void Draw(SpriteBatch spriteBatch, Matrix view, Matrix projection, Vector3 camPos, Color color)
        {
            // Scale is applied before the billboard rotation so it stays in the quad's own plane.
            basicEffect.World = Matrix.CreateScale(new Vector3(scale, 1f)) *
                                Matrix.CreateBillboard(position, camPos, view.Up, view.Forward);

            basicEffect.View = view;
            basicEffect.Projection = projection;

            // Passing the effect makes SpriteBatch use the 3D world, view and projection instead
            // of screen space.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, basicEffect);
            texture.Draw(spriteBatch, color);
            spriteBatch.End();
        }
    }
}
