/*
 * Draws a horizontal slider whose handle position comes from a stored value and a pixel width,
 * centred on a given position. The three constructors differ only in which handle sprites they
 * take. Sprites not given stay null and are skipped in both loading and drawing. Selection is a
 * flag set from outside, and Draw uses it to pick the highlight sprite.
 */
using XNALibrary;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;

namespace JungleJam
{
    public class Slider
    {
        private Sprite m_handleTexture;
        private Sprite m_handleHighlightTexture;
        private Sprite m_sliderTexture;
        private Vector2 m_position;
        private int m_width;
        /// <summary>
        /// Not clamped: SetValue stores any float, and values outside 0 to 1 put the handle beyond
        /// the track's ends.
        /// </summary>
        private float m_value;
        private bool m_isSelected = false;


        public Slider(float defaultValue, int width, Vector2 pos)
        {
            m_value = defaultValue;
            m_width = width;
            m_position = pos;
        }

        public Slider(float defaultValue, int width, Vector2 pos, Sprite handleTexture)
        {
            m_value = defaultValue;
            m_width = width;
            m_position = pos;
            m_handleTexture = handleTexture;
        }

        public Slider(float defaultValue, int width, Vector2 pos, Sprite handleTexture, Sprite handleHighlight)
        {
            m_value = defaultValue;
            m_width = width;
            m_position = pos;
            m_handleTexture = handleTexture;
            m_handleHighlightTexture = handleHighlight;
        }


        public void LoadContent(ContentManager content)
        {
            if (m_handleTexture != null)
                m_handleTexture.LoadContent(content);

            if (m_handleHighlightTexture != null)
                m_handleHighlightTexture.LoadContent(content);

            if (m_sliderTexture != null)
                m_sliderTexture.LoadContent(content);
        }

        public float GetValue()
        {
            return m_value;
        }

        public void SetValue(float value)
        {
            m_value = value;
        }

        public bool GetSelected()
        {
            return m_isSelected;
        }

        public void SetSelected(bool value)
        {
            m_isSelected = value;
        }

        public void Draw(SpriteBatch sprBatch)
        {
            // Maps 0 to 1 across the width around m_position.X. Width 200 gives -100 at 0, 0 at
            // 0.5 and +100 at 1.
            float handleX = m_width * m_value - m_width / 2f;
          
            if (m_sliderTexture != null)
                m_sliderTexture.Draw(sprBatch, m_position, Color.White);
            
            // With no handle sprite, nothing is drawn for the handle, even if a highlight sprite
            // was given.
            if (m_handleTexture != null)
            {
                if (m_handleHighlightTexture != null)
                {
                    // The highlight replaces the normal handle while selected. When unselected, or
                    // when there is no highlight, the normal sprite is drawn.
                    if (m_isSelected)
                        m_handleHighlightTexture.Draw(sprBatch, new Vector2(m_position.X + handleX, m_position.Y), Color.White);
            
                    else
                         m_handleTexture.Draw(sprBatch, new Vector2(m_position.X + handleX, m_position.Y), Color.White);

                }
                else
                {
                    m_handleTexture.Draw(sprBatch, new Vector2(m_position.X + handleX, m_position.Y), Color.White);

                }

            }
        }
    }
}
