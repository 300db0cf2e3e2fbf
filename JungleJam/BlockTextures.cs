/*
 * Holds the shared block sprites in static fields: three variants for each of seven colours, plus
 * stone, bomb and explosion sprites. LoadContent first builds every Sprite from its asset path and
 * then hands the content manager to each one, so every field is null until it has run and it must
 * be called before any block is drawn. Calling it again replaces each field with a new Sprite
 * instance.
 */
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace JungleJam
{
    public static class BlockTextures
    {
        /// <summary>
        /// Each colour has three sprites numbered 1 to 3, taken from the assets of the same colour
        /// and number under Blocks.
        /// </summary>
        public static Sprite m_redBlock1;
        public static Sprite m_redBlock2;
        public static Sprite m_redBlock3;

        public static Sprite m_yellowBlock1;
        public static Sprite m_yellowBlock2;
        public static Sprite m_yellowBlock3;

        public static Sprite m_blueBlock1;
        public static Sprite m_blueBlock2;
        public static Sprite m_blueBlock3;

        public static Sprite m_greenBlock1;
        public static Sprite m_greenBlock2;
        public static Sprite m_greenBlock3;

        public static Sprite m_orangeBlock1;
        public static Sprite m_orangeBlock2;
        public static Sprite m_orangeBlock3;

        public static Sprite m_pinkBlock1;
        public static Sprite m_pinkBlock2;
        public static Sprite m_pinkBlock3;

        public static Sprite m_turqBlock1;
        public static Sprite m_turqBlock2;
        public static Sprite m_turqBlock3;

        /// <summary>
        /// These are single shared instances, so any change made through a field, such as Scale or
        /// origin, affects every block drawn from it.
        /// </summary>
        public static Sprite m_stone;

        public static Sprite m_bomb;

        public static Sprite m_explode;

        /// <summary>
        /// All sprites are constructed before any is loaded; the two loops run in the same colour
        /// order.
        /// </summary>
        public static void LoadContent(ContentManager content)
        {
            m_blueBlock1 = new Sprite("Blocks//blue 1");
            m_blueBlock2 = new Sprite("Blocks//blue 2");
            m_blueBlock3 = new Sprite("Blocks//blue 3");

            m_redBlock1 = new Sprite("Blocks//red 1");
            m_redBlock2 = new Sprite("Blocks//red 2");
            m_redBlock3 = new Sprite("Blocks//red 3");

            m_yellowBlock1 = new Sprite("Blocks//yellow 1");
            m_yellowBlock2 = new Sprite("Blocks//yellow 2");
            m_yellowBlock3 = new Sprite("Blocks//yellow 3");

            m_pinkBlock1 = new Sprite("Blocks//pink 1");
            m_pinkBlock2 = new Sprite("Blocks//pink 2");
            m_pinkBlock3 = new Sprite("Blocks//pink 3");

            m_orangeBlock1 = new Sprite("Blocks//orange 1");
            m_orangeBlock2 = new Sprite("Blocks//orange 2");
            m_orangeBlock3 = new Sprite("Blocks//orange 3");

            m_turqBlock1 = new Sprite("Blocks//turquoise 1");
            m_turqBlock2 = new Sprite("Blocks//turquoise 2");
            m_turqBlock3 = new Sprite("Blocks//turquoise 3");

            m_greenBlock1 = new Sprite("Blocks//green 1");
            m_greenBlock2 = new Sprite("Blocks//green 2");
            m_greenBlock3 = new Sprite("Blocks//green 3");

            m_stone = new Sprite("Blocks//stone");

            // The bomb and explosion use the longer Sprite constructor with extra numeric
            // arguments; the plain blocks pass only the asset path.
            m_bomb = new Sprite("Blocks//bomb animation",1, 4, 120, 120, 4, 5f);

            m_explode = new Sprite("Blocks//explosion", 1, 6, 142, 150, 6, 70);

            // The content manager reaches the sprites only through these calls.
            m_blueBlock1.LoadContent(content);
            m_blueBlock2.LoadContent(content);
            m_blueBlock3.LoadContent(content);

            m_redBlock1.LoadContent(content);
            m_redBlock2.LoadContent(content);
            m_redBlock3.LoadContent(content);

            m_yellowBlock1.LoadContent(content);
            m_yellowBlock2.LoadContent(content);
            m_yellowBlock3.LoadContent(content);

            m_pinkBlock1.LoadContent(content);
            m_pinkBlock2.LoadContent(content);
            m_pinkBlock3.LoadContent(content);

            m_orangeBlock1.LoadContent(content);
            m_orangeBlock2.LoadContent(content);
            m_orangeBlock3.LoadContent(content);

            m_turqBlock1.LoadContent(content);
            m_turqBlock2.LoadContent(content);
            m_turqBlock3.LoadContent(content);

            m_greenBlock1.LoadContent(content);
            m_greenBlock2.LoadContent(content);
            m_greenBlock3.LoadContent(content);

            m_stone.LoadContent(content);
            m_bomb.LoadContent(content);
            m_explode.LoadContent(content);

            // Because the bomb sprite is shared, the 0.35 scale applies to every bomb drawn from
            // it. The new origin takes its X from the loaded Origin.Y minus 5 and keeps Origin.Y
            // as Y, so this has to follow LoadContent.
            m_bomb.Scale = new Vector2(0.35f);
            m_bomb.SetOrigin(m_bomb.Origin.Y - 5f, m_bomb.Origin.Y);
        }
    }
}
