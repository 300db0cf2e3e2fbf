/*
 * Animated bonus banana sprite. The constructor places it at a fixed start point with a 0.4 scale
 * and a -90 degree rotation. Start hands its movement to a BonusBananaBehavior aimed at
 * m_destination, and Finish raises m_bananaGone so the owner can react. Scale and rotation are
 * stored on the sprite, so the get and set pairs read and write it directly. Draw uses the
 * m_drawTexture and m_drawString flags to choose between the sprite and a caller-supplied text
 * value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;
using static XNALibrary.Text;

namespace JungleJam
{
    public class BonusBanana : Actor
    {

        public event BananaGone m_bananaGone;

        Sprite m_texture = new Sprite("Misc//accuracy");
        public Vector2 m_position;
        public Vector2 m_destination;

        public bool m_drawTexture = true;
        public bool m_drawString = false;

        public BonusBanana(Sprite texture, Vector2 destination)
        {
            m_texture = texture;
            m_position = new Vector2(584, 250);
            m_destination = destination;
            m_texture.Scale = new Vector2(0.4f);
            // -90 degrees becomes about -1.5708 radians.
            m_texture.Rotation = MathHelper.ToRadians(-90);
        }

        public void Start()
        {
            ChangeBehavior(new BonusBananaBehavior(this, m_destination));
        }

        public void Reset()
        {
            // Reset starts the banana at (596, 200), not at the constructor's (584, 250), and
            // turns the texture back on; m_drawString is left as it was.
            m_position = new Vector2(596, 200);
            m_texture.Scale = new Vector2(0.4f);
            m_texture.Rotation = MathHelper.ToRadians(-90);
            m_drawTexture = true;
        }

        public void Finish()
        {
            m_bananaGone();
        }

        public void LoadContent(ContentManager content)
        {
            m_texture.LoadContent(content);
        }

        public override void Update(GameTime gameTime)
        {			
			base.Update (gameTime);
        }

        public void Draw(SpriteBatch sprBatch, string value, Color color)
        {
            if (m_drawTexture)
                m_texture.Draw(sprBatch, m_position, color);
            // The text goes at a fixed point (750, 520), centred and at 0.75 scale, and does not
            // depend on m_position.
            if(m_drawString)
                GameManager.gameText["Medium"].Draw(value, new Vector2(750, 520), new Vector2(0.75f), color, 0.0f, Justification.Center);
        }

        public void SetScale(Vector2 scale)
        {
            m_texture.Scale = scale;
        }

        public Vector2 GetScale()
        {
            return m_texture.Scale;
        }

        public void SetRotation(float rotation)
        {
            m_texture.Rotation = rotation;
        }

        public float GetRotation()
        {
            return m_texture.Rotation;
        }
    }
}
