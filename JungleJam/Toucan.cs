/*
 * Draws a flying toucan as one of two animated sprites, with the claws open until a sign is
 * grabbed and the closed-claw sprite after that. Owners move it through m_position and m_rotation,
 * and Update applies the rotation. It raises m_grabbedSign on each GrabbedSign call, and raises
 * m_passedMid once per instance from PassedMid.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using XNALibrary;

namespace JungleJam
{

    public class Toucan : Actor
    {
        private Sprite m_texture = new Sprite("Misc//toucan flying", 2, 10, 250, 280, 17, 20);
        private Sprite m_grabbedTexture = new Sprite("Misc//toucan flying claw shut", 2, 10, 250, 280, 17, 20);

        /// <summary>
        /// Starts 50 pixels left of the origin.
        /// </summary>
        public Vector2 m_position = new Vector2(-50, 0);
        public float m_rotation = 0;

        public event GrabbedSignDelegate m_grabbedSign;
        public event PassedMidDelegate m_passedMid;

        /// <summary>
        /// Stops m_passedMid firing more than once for this instance.
        /// </summary>
        private bool m_passedMidCalled = false;
        private bool m_grabbed = false;

        public Toucan()
        {
            m_texture.Scale = new Vector2(.5f);
            m_grabbedTexture.Scale = new Vector2(.5f);
        }

        public void LoadContent(ContentManager content)
        {
            m_texture.LoadContent(content);
            m_grabbedTexture.LoadContent(content);
        }

        public void SetEffect(SpriteEffects effect)
        {
            m_texture.Effect = effect;
            m_grabbedTexture.Effect = effect;
        }

        public void GrabbedSign(int sign)
        {
            // Set before the event is raised, so Draw switches to the closed-claw sprite from then
            // on.
            m_grabbed = true;
            m_grabbedSign(sign);
        }

        public void PassedMid()
        {
            if (!m_passedMidCalled)
            {
                m_passedMid();
                m_passedMidCalled = true;
            }
        }

        public void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // m_rotation is held in degrees, and only the open-claw sprite receives it.
            m_texture.Rotation = MathHelper.ToRadians(m_rotation);
            m_texture.Update(gameTime);
            m_grabbedTexture.Update(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if(!m_grabbed)
                m_texture.Draw(spriteBatch, m_position, Color.White);
            else
                m_grabbedTexture.Draw(spriteBatch, m_position, Color.White);
        }
    }
}
