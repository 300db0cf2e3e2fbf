/*
 * Shows a sprite that starts at (617, 250) at 0.4 scale, rotated −90 degrees. Start(scaleDown)
 * passes the actor, its destination, its target scale and the flag to an UnlockableObjectBehavior,
 * which drives it through the Actor's behavior system. Finish raises m_objGone, and Reset restores
 * position, scale, rotation and visibility. Draw renders the sprite at m_position and, when
 * m_drawString is set, a text value at a fixed point above it.
 */
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace JungleJam
{

    public class UnlockableObject : Actor
    {
        public event ObjectGone m_objGone;

        public Vector2 m_position;
        public Vector2 m_destination;
        /// <summary>
        /// Separate from the sprite's own Scale. It is handed to the behavior in Start, while the
        /// sprite itself starts at 0.4. The two-argument constructor sets it to Vector2.One.
        /// </summary>
        public Vector2 m_scale;

        private Sprite m_texture = new Sprite("Misc//accuracy");
        public bool m_drawTexture = true;
        public bool m_drawString = false;

        public UnlockableObject(Sprite texture, Vector2 destination)
        {
            m_texture = texture;

            m_position = new Vector2(617, 250);
            m_destination = destination;
            m_scale = Vector2.One;
            m_texture.Scale = new Vector2(.4f);
            // −90 degrees is −π/2 radians.
            m_texture.Rotation = MathHelper.ToRadians(-90);
        }

        public UnlockableObject(Sprite texture, Vector2 destination, Vector2 scale)
        {
            m_texture = texture;

            m_position = new Vector2(617, 250);
            m_destination = destination;
            m_scale = scale;
            m_texture.Scale = new Vector2(.4f);
            m_texture.Rotation = MathHelper.ToRadians(-90);
        }

        /// <summary>
        /// The scaleDown flag is passed to the behavior unchanged.
        /// </summary>
        public void Start(bool scaleDown)
        {
            ChangeBehavior(new UnlockableObjectBehavior(this, m_destination, m_scale, scaleDown));
        }

        /// <summary>
        /// m_destination and m_scale are left as they are, so a later Start reuses the same
        /// targets.
        /// </summary>
        public void Reset()
        {
            m_position = new Vector2(617, 250);
            m_texture.Scale = new Vector2(.4f);
            m_texture.Rotation = MathHelper.ToRadians(-90);
            m_drawTexture = true;
        }

        public void Finish()
        {
            // The event is invoked with no null check, so a handler must be subscribed before
            // Finish runs, or the call throws.
            m_objGone();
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
            
            // The text is drawn at a fixed (617, 150) and does not follow m_position.
            if(m_drawString)
                GameManager.gameText["Medium"].Draw(value, new Vector2(617, 150), new Vector2(.55f), color, 0, Text.Justification.Center);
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
