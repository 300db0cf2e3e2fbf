/*
 * Holds the monkey wave and jump animations, the Monkify effect images, a question mark and a
 * highlight as static sprites shared across the program. LoadContent must run with a content
 * manager before any of them is drawn.
 */
using Microsoft.Xna.Framework.Content;
using XNALibrary;

namespace JungleJam
{
    public static class MonkeyTextures
    {
        public static Sprite m_monkeyWaveTexture = new Sprite("Monkey Wave", 4, 8, 250, 367, 32, 10f);
        public static Sprite m_monkeyJumpTexture = new Sprite("Monkify//monkey jump", 2, 7, 250, 375, 14, 10f);
        public static Sprite m_blackOutTexture = new Sprite("Monkify//black out");
        public static Sprite m_gravityTexture = new Sprite("Monkify//gravity");
        public static Sprite m_inverseTexture = new Sprite("Monkify//inverse");
        public static Sprite m_mixUpTexture = new Sprite("Monkify//mix up");
        public static Sprite m_speedTexture = new Sprite("Monkify//speed");
        public static Sprite m_stoneTexture = new Sprite("Monkify//stone");
        public static Sprite m_question = new Sprite("Monkify//question mark");
        public static Sprite m_highlight = new Sprite("Misc//highlight");


        /// <summary>
        /// Loads each of the ten sprites declared above. A sprite added as a new field needs a
        /// matching call here, or it stays unloaded.
        /// </summary>
        public static void LoadContent(ContentManager content)
        {
            m_monkeyWaveTexture.LoadContent(content);
            m_monkeyJumpTexture.LoadContent(content);
            m_blackOutTexture.LoadContent(content);
            m_gravityTexture.LoadContent(content);
            m_inverseTexture.LoadContent(content);
            m_mixUpTexture.LoadContent(content);
            m_speedTexture.LoadContent(content);
            m_stoneTexture.LoadContent(content);
            m_question.LoadContent(content);
            m_highlight.LoadContent(content);

        }
    }
}
