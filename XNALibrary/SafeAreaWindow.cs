/*
 * Draws four border sprites in a given color along the edges of the screen's safe area.
 * LoadContent must run before Draw. Draw puts each border on one safe-area edge and at the screen
 * center on the other axis, reading both from GameManager.screens.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class SafeAreaWindow
    {
        private ScreenManager screenManager;

        private Sprite leftBorder;
        private Sprite rightBorder;
        private Sprite topBorder;
        private Sprite bottomBorder;

        public SafeAreaWindow(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            leftBorder = new Sprite();
            rightBorder = new Sprite();
            topBorder = new Sprite();
            bottomBorder = new Sprite();
        }

        public void LoadContent(ContentManager content)
        {
            // The left and right borders share one texture, and the top and bottom borders share
            // the other.
            leftBorder.LoadContent(content, "Debug//HorizontalBorder");
            rightBorder.LoadContent(content, "Debug//HorizontalBorder");
            topBorder.LoadContent(content, "Debug//VerticleBorder");
            bottomBorder.LoadContent(content, "Debug//VerticleBorder");
        }
        
        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            leftBorder.Draw(spriteBatch, new Vector2(GameManager.screens.safeArea.Left, GameManager.screens.screenCenter.Y), color);
            // The right and bottom borders sit half a pixel inside the safe area's Right and
            // Bottom values.
            rightBorder.Draw(spriteBatch, new Vector2(GameManager.screens.safeArea.Right - 0.5f, GameManager.screens.screenCenter.Y), color);
            topBorder.Draw(spriteBatch, new Vector2(GameManager.screens.screenCenter.X, GameManager.screens.safeArea.Top), color);
            bottomBorder.Draw(spriteBatch, new Vector2(GameManager.screens.screenCenter.X, GameManager.screens.safeArea.Bottom - 0.5f), color);
        }
    }
}
