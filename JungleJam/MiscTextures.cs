/*
 * Holds sprites shared across screens as static fields. LoadContent must be called with a
 * ContentManager before any of them is drawn. It loads all six sprites and then sets the cage's
 * scale to 0.85, which is why that line comes after the cage is loaded.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using XNALibrary;

namespace JungleJam
{
    public static class MiscTextures
    {
        public static void LoadContent(ContentManager content)
        {
            m_lion.LoadContent(content);
            m_lionBackground.LoadContent(content);
            m_levelComplete.LoadContent(content);
            m_monkeyInCage.LoadContent(content);
            m_cageBackground.LoadContent(content);
            m_cage.LoadContent(content);

            m_cage.Scale = new Vector2(.85f);
        }

        public static Sprite m_lion = new Sprite("Misc//lion", 2, 7, 290, 270, 14, 10.0f);

        public static Sprite m_lionBackground = new Sprite("Misc//background inset for lion");

        public static Sprite m_levelComplete = new Sprite("Misc//Level complete", 1, 3, 363, 296, 3, 8.0f);


        public static Sprite m_monkeyInCage = new Sprite("monkey in cage", 2, 5, 380, 450, 10, 4.0f);

        public static Sprite m_cageBackground = new Sprite("monkey inset");

        public static Sprite m_cage = new Sprite("Storyline//Monkey win//cage");
    }
}
