/*
 * Holds six sprites as public static fields, each built from a content path when the class is
 * first used. LoadContent hands one ContentManager to each sprite in turn, and other code reads
 * the fields directly.
 */
using XNALibrary;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace JungleJam
{
    public static class BananaTextures
    {
        public static Sprite timeBonusBanana = new Sprite("Misc//time bonus");
        public static Sprite accuracyBanana = new Sprite("Misc//accuracy");
        public static Sprite effBanana = new Sprite("Misc//efficiency");
        public static Sprite bombBanana = new Sprite("Misc//bombs");
        public static Sprite allClear = new Sprite("Misc//all clear");
        public static Sprite bananaTree = new Sprite("Misc//banana tree");

        public static void LoadContent(ContentManager content)
        {
            timeBonusBanana.LoadContent(content);
            accuracyBanana.LoadContent(content);
            bananaTree.LoadContent(content);
            effBanana.LoadContent(content);
            bombBanana.LoadContent(content);
            allClear.LoadContent(content);
        }
    }
}
