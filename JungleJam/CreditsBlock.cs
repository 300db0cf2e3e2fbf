/*
 * A grid block that also carries a letter, which is drawn in the "Small" text at the block's
 * absolute position. The color-only Draw draws the block itself through the base class and then
 * the letter over it. The offset Draw does not call the base class and draws only the letter,
 * shifted by the offset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    public class CreditsBlock : Block
    {
        #region Variables and Properties

        string m_letter = "";

        #endregion
        #region Constructor/Destructor

        public CreditsBlock(BlockColor color, int x, int y, int gridWidth, int gridHeight, System.Collections.Generic.List<Block> grid, string letter)
            : base(color, x, y, gridWidth, gridHeight, grid)
        {
            m_letter = letter;
        }
        #endregion
        #region Draw

        public override void Draw(SpriteBatch sprBatch, Color color)
        {
            base.Draw(sprBatch, color);
            GameManager.gameText["Small"].Draw(m_letter, m_absPos, color);
        }

        public override void Draw(SpriteBatch sprBatch, Vector2 offset, Color color)
        {
            GameManager.gameText["Small"].Draw(m_letter, m_absPos + offset, color);
        }

        #endregion
    }
}
