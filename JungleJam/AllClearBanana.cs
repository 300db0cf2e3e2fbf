/*
 * Draws a banana sprite that starts at (617, 200) at 0.4 scale. Start hands it, with its
 * destination, to an AllClearBananaBehavior that drives it through the Actor's behavior system.
 * Finish raises m_bananaGone, and Reset restores the start position, scale and visibility so the
 * same instance can run again.
 */
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace JungleJam
{

    public class AllClearBanana : Actor
    {
        public event BananaGone m_bananaGone;

        public Vector2 m_position;
        public Vector2 m_destination;

        /// <summary>
        /// The constructor always replaces this sprite with the one passed in.
        /// </summary>
        private Sprite m_texture = new Sprite("Misc//accuracy");
        public bool m_drawTexture = true;
        public bool m_drawString = false;

        public AllClearBanana(Sprite texture, Vector2 destination)
        {
            m_texture = texture;

            m_position = new Vector2(617, 200);
            m_destination = destination;
            m_texture.Scale = new Vector2(.4f);
        }

        public void Start()
        {
            ChangeBehavior(new AllClearBananaBehavior(this,m_destination));
        }

        public void Reset()
        {
            m_position = new Vector2(617, 200);
            m_texture.Scale = new Vector2(.4f);
            m_drawTexture = true;
        }

        public void Finish()
        {
            // The event is invoked with no null check, so at least one handler must be subscribed
            // before Finish runs, or the call throws.
            m_bananaGone();
        }

        public void LoadContent(ContentManager content)
        {
            m_texture.LoadContent(content);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public void Draw(SpriteBatch sprBatch, string value, Color color)
        {
            if(m_drawTexture)
                m_texture.Draw(sprBatch, m_position, color);

            // The text sits at a fixed screen point and does not follow m_position.
            if (m_drawString)
                GameManager.gameText["Medium"].Draw(value, new Vector2(750, 520), new Vector2(.75f), color, 0, Text.Justification.Center);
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
