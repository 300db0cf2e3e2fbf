using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
    /// <summary>
    /// Start-up hook for debug drawing. The debug assets are loaded by the classes that draw
    /// them: SafeAreaWindow loads "Debug//HorizontalBorder" and "Debug//VerticleBorder", and the
    /// "Debug//Debug" font is loaded through Text.
    /// </summary>
    public static class DebugGraphics
    {
        /// <summary>
        /// GameManager calls this once from its LoadContent. There is nothing of its own to load.
        /// </summary>
        public static void LoadContent(ContentManager content)
        {
        }
    }
}
