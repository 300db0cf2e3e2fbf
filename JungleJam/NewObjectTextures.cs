/*
 * Holds four shared large coloured sprites. They are built when the class is first used, but their
 * textures are loaded only when LoadContent is called, so it has to run before they are drawn.
 */
using XNALibrary;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace JungleJam
{
    public static class NewObjectTextures
    {

        public static Sprite orangeBlocks = new Sprite("New Objects//large orange");
        public static Sprite pinkBlocks = new Sprite("New Objects//large pink");
        public static Sprite turqBlocks = new Sprite("New Objects//large turquoise");
        public static Sprite greenBlocks = new Sprite("New Objects//large green");

        public static void LoadContent(ContentManager content)
        {
            orangeBlocks.LoadContent(content);
            pinkBlocks.LoadContent(content);
            turqBlocks.LoadContent(content);
            greenBlocks.LoadContent(content);
        }
    }
}
