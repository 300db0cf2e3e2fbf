/*
 * Gives one grid cell its behaviour: a coloured block that keeps a slot in a shared row-major list
 * (index y * m_gridWidth + x, null meaning empty) and a pixel position that trails that slot.
 * Scroll, the Move methods, MixUp and the drop logic change the slot and m_x/m_y at once, then set
 * a state that Update uses to slide m_absPos toward the cell, 10 px per call, or 25 via Movement
 * when mixing. Death comes from Die, from the colour flood of Die(color), or from Explode, which
 * waits on the explosion sprite before dying and optionally killing its eight neighbours. Each
 * death raises m_blockDies. Draw covers resting blocks, while DrawMixing and DrawExplode are
 * separate passes.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using XNALibrary;

namespace JungleJam
{

    /// <summary>
    /// The grid list passed to the constructor is written in place, so a move made by one block is
    /// seen by every block holding the same list.
    /// </summary>
    public class Block
    {
        /// <summary>
        /// The seven plain colours each pick one of three textures, while Stone and Bomb have one
        /// texture each; Stone also stops the Die(color) chain after it dies.
        /// </summary>
        public enum BlockColor
        {
            Blue,
            Green,
            Pink,
            Turq,
            Red,
            Orange,
            Yellow,
            Stone,
            Bomb
        }

        /// <summary>
        /// Falling means the grid slot has already moved one row and only the drawn position is
        /// catching up.
        /// </summary>
        public enum DropStates
        {
            Static,
            Falling
        }

        /// <summary>
        /// The scroll, squeeze, rise and mix states each drive their own slide in Update; Static
        /// means the drawing rests on the cell.
        /// </summary>
        public enum ScrollState
        {
            Static,
            Right,
            Left
        }

        public enum SqueezeStates
        {
            Static,
            SqueezingLeft,
            SqueezingRight
        }

        public enum RiseState
        {
            Static,
            RisingUp,
            RisingDown
        }

        public enum MixState
        {
            Static,
            Mixing
        }

        /// <summary>
        /// Pixel origin of cell (0,0); cells are 45 px apart, so cell (2,3) rests at (301+90,
        /// 114+135) = (391, 249).
        /// </summary>
        private const int M_XOFFSET = 301, M_YOFFSET = 114;
        /// <summary>
        /// Static, so all blocks draw from one generator for texture variants and explosion speed.
        /// </summary>
        private static Random m_rand = new Random();
        private List<Block> m_grid;
        public int m_x;
        public int m_y;
        public int m_gridWidth;
        public int m_gridHeight;
        private Sprite m_blockTexture;
        private Sprite m_explodeTexture;
        private DropStates m_dropState = DropStates.Static;
        private ScrollState m_scrollState = ScrollState.Static;
        private SqueezeStates m_squeezeState = SqueezeStates.Static;
        private RiseState m_riseState = RiseState.Static;
        private MixState m_mixState = MixState.Static;
        private BlockColor m_color = BlockColor.Blue;
        /// <summary>
        /// Drawn position; during any slide it differs from the cell position given by m_x and m_y.
        /// </summary>
        protected Vector2 m_absPos = Vector2.Zero;
        public bool m_alive = true;
        private bool m_exploding = false;
        private bool m_killNeighbors = false;
        /// <summary>
        /// While true, ManageDropping does nothing; ManageScrolling sets it after a wrap and
        /// nothing in this class clears it.
        /// </summary>
        public bool m_waitToDrop = false;
        /// <summary>
        /// The bool argument is true only when raised from Die(color); Die() and KillNeighbors pass
        /// false.
        /// </summary>
        public event BlockDiesDelegate m_blockDies;

        public Block(BlockColor color, int x, int y, int gridWidth, int gridHeight, List<Block> grid)
        {
            m_color = color;
            m_x = x;
            m_y = y;
            m_gridWidth = gridWidth;
            m_gridHeight = gridHeight;
            m_grid = grid;
            m_absPos = new Vector2(m_x * 45 + M_XOFFSET, m_y * 45 + M_YOFFSET);
            RandomTexture();
            // Each block gets its own explosion sprite from Sprite.Copy, and ManageExploding
            // updates it every frame.
            m_explodeTexture = Sprite.Copy(BlockTextures.m_explode);
            m_explodeTexture.Play(0);
        }

        private void RandomTexture()
        {
            // Next(3) gives 0, 1 or 2, one of the three variants of the block's colour; Stone and
            // Bomb ignore it.
            int rand = m_rand.Next(3);
            switch (m_color)
            {
                case BlockColor.Blue:
                    if (rand == 0) m_blockTexture = Sprite.Copy(BlockTextures.m_blueBlock1);
                    if (rand == 1) m_blockTexture = Sprite.Copy(BlockTextures.m_blueBlock2);
                    if (rand == 2) m_blockTexture = Sprite.Copy(BlockTextures.m_blueBlock3);
                    break;
                case BlockColor.Green:
                    if (rand == 0) m_blockTexture = Sprite.Copy(BlockTextures.m_greenBlock1);
                    if (rand == 1) m_blockTexture = Sprite.Copy(BlockTextures.m_greenBlock2);
                    if (rand == 2) m_blockTexture = Sprite.Copy(BlockTextures.m_greenBlock3);
                    break;
                case BlockColor.Pink:
                    if (rand == 0) m_blockTexture = Sprite.Copy(BlockTextures.m_pinkBlock1);
                    if (rand == 1) m_blockTexture = Sprite.Copy(BlockTextures.m_pinkBlock2);
                    if (rand == 2) m_blockTexture = Sprite.Copy(BlockTextures.m_pinkBlock3);
                    break;
                case BlockColor.Turq:
                    if (rand == 0) m_blockTexture = Sprite.Copy(BlockTextures.m_turqBlock1);
                    if (rand == 1) m_blockTexture = Sprite.Copy(BlockTextures.m_turqBlock2);
                    if (rand == 2) m_blockTexture = Sprite.Copy(BlockTextures.m_turqBlock3);
                    break;
                case BlockColor.Red:
                    if (rand == 0) m_blockTexture = Sprite.Copy(BlockTextures.m_redBlock1);
                    if (rand == 1) m_blockTexture = Sprite.Copy(BlockTextures.m_redBlock2);
                    if (rand == 2) m_blockTexture = Sprite.Copy(BlockTextures.m_redBlock3);
                    break;
                case BlockColor.Orange:
                    if (rand == 0) m_blockTexture = Sprite.Copy(BlockTextures.m_orangeBlock1);
                    if (rand == 1) m_blockTexture = Sprite.Copy(BlockTextures.m_orangeBlock2);
                    if (rand == 2) m_blockTexture = Sprite.Copy(BlockTextures.m_orangeBlock3);
                    break;
                case BlockColor.Yellow:
                    if (rand == 0) m_blockTexture = Sprite.Copy(BlockTextures.m_yellowBlock1);
                    if (rand == 1) m_blockTexture = Sprite.Copy(BlockTextures.m_yellowBlock2);
                    if (rand == 2) m_blockTexture = Sprite.Copy(BlockTextures.m_yellowBlock3);
                    break;
                case BlockColor.Stone:
                    m_blockTexture = Sprite.Copy(BlockTextures.m_stone);
                    break;
                case BlockColor.Bomb:
                    m_blockTexture = Sprite.Copy(BlockTextures.m_bomb);
                    break;
            }
        }

        /// <summary>
        /// Each manager acts only in its own non-Static state. Only a Bomb's texture is animated
        /// here.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            ManageScrolling(gameTime);
            ManageDropping(gameTime);
            ManageSqueezing(gameTime);
            ManageRising(gameTime);
            ManageExploding(gameTime);
            ManageMixing(gameTime);
            if (m_color == BlockColor.Bomb)
                m_blockTexture.Update(gameTime);
        }

        private void ManageDropping(GameTime gameTime)
        {
            if (m_waitToDrop)
                return;
            // Monkify.gravityDirection picks the direction: true drops toward higher rows, false
            // toward row 0.
            if (Monkify.gravityDirection)
                DropDown(gameTime);
            else
                DropUp(gameTime);
        }

        private void DropDown(GameTime gameTime)
        {
            // Rows and columns are fixed at 12 high and 15 wide here rather than read from the
            // grid size, so toIndex = index + 15 is the cell one row below.
            if (m_y < 11 && m_x < 15 && m_x > -1)
            {
                int fromIndex = m_y * m_gridWidth + m_x;
                int toIndex = (m_y * m_gridWidth + m_x) + 15;

                // A resting block starts a fall only into an empty cell below, but a falling block
                // keeps sliding whatever is below, since its slot has already moved.
                if (m_grid[toIndex] == null || m_dropState == DropStates.Falling)
                {
                    // The slot moves a whole row at once; the drawing then steps 10 px per Update,
                    // so a 45 px row takes five calls (10, 20, 30, 40, then 50 clamped to 45).
                    if (m_dropState == DropStates.Static)
                    {
                        m_dropState = DropStates.Falling;
                        m_y++;
                        m_grid[toIndex] = this;
                        m_grid[fromIndex] = null;
                    }
                    else
                    {
                        m_absPos.Y += 10;
                        if (m_absPos.Y >= m_y * 45 + M_YOFFSET)
                        {
                            m_absPos.Y = m_y * 45 + M_YOFFSET;
                            m_dropState = DropStates.Static;
                            // The landing sound plays only if a block lies beneath. If the cell
                            // below is empty, the block goes Static and the next Update starts
                            // another one-row fall.
                            if (m_grid[(m_y * m_gridWidth + m_x) + 15] != null)
                                GameManager.audio.PlaySound("Rock");
                        }
                    }
                }
            }
            else
            {
                // On the bottom row, or with a column outside 0..14, no new fall starts, but a
                // slide already under way still finishes and plays its own sound.
                if (m_dropState == DropStates.Falling)
                {
                    m_absPos.Y += 10;
                    if (m_absPos.Y >= m_y * 45 + M_YOFFSET)
                    {
                        m_absPos.Y = m_y * 45 + M_YOFFSET;
                        m_dropState = DropStates.Static;
                        GameManager.audio.PlaySound("Wood 2");
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of DropDown for reversed gravity: the row stride of 15 is subtracted and row 0 is
        /// the floor.
        /// </summary>
        private void DropUp(GameTime gameTime)
        {
            if (m_y > 0 && m_x < 15 && m_x > -1)
            {
                int fromIndex = m_y * m_gridWidth + m_x;
                // Computed only after the guard above has ensured m_y > 0, so the index cannot go
                // below the start of the list.
                int toIndex = (m_y * m_gridWidth + m_x) - 15;

                if (m_grid[toIndex] == null || m_dropState == DropStates.Falling)
                {
                    if (m_dropState == DropStates.Static)
                    {
                        m_dropState = DropStates.Falling;
                        m_y--;
                        m_grid[toIndex] = this;
                        m_grid[fromIndex] = null;
                    }
                    else
                    {
                        m_absPos.Y -= 10;
                        if (m_absPos.Y <= m_y * 45 + M_YOFFSET)
                        {
                            m_absPos.Y = m_y * 45 + M_YOFFSET;
                            m_dropState = DropStates.Static;
                            if (m_grid[(m_y * m_gridWidth + m_x) - 15] != null)
                                GameManager.audio.PlaySound("Rock");
                        }
                    }
                }
            }
            else
            {
                if (m_dropState == DropStates.Falling)
                {
                    m_absPos.Y -= 10;
                    if (m_absPos.Y <= m_y * 45 + M_YOFFSET)
                    {
                        m_absPos.Y = m_y * 45 + M_YOFFSET;
                        m_dropState = DropStates.Static;
                        GameManager.audio.PlaySound("Wood 2");
                    }
                }
            }
        }

        /// <summary>
        /// A scroll stops once the drawing reaches the cell; a block whose column went past an
        /// edge, and whose slot Scroll already moved to the other end of its row, is then drawn
        /// there.
        /// </summary>
        private void ManageScrolling(GameTime gameTime)
        {
            if (m_scrollState == ScrollState.Left)
            {
                m_absPos.X -= 10;
                if (m_absPos.X <= m_x * 45 + M_XOFFSET)
                {
                    m_absPos.X = m_x * 45 + M_XOFFSET;
                    m_scrollState = ScrollState.Static;
                    GameManager.audio.PlaySound("Rock");
                    // A column below 0 means Scroll wrapped this block, so the drawing has slid
                    // off the left edge. With width 15, it slid to x = 256, then jumps to column
                    // 14 at x = 931 and is held from dropping.
                    if (m_x < 0)
                    {
                        m_grid[m_y * m_gridWidth + (m_gridWidth - 1)] = this;
                        m_x = m_gridWidth - 1;
                        m_absPos.X = m_x * 45 + M_XOFFSET;
                        m_waitToDrop = true;
                    }
                }
            }
            if (m_scrollState == ScrollState.Right)
            {
                m_absPos.X += 10;
                if (m_absPos.X >= m_x * 45 + M_XOFFSET)
                {
                    m_absPos.X = m_x * 45 + M_XOFFSET;
                    m_scrollState = ScrollState.Static;
                    GameManager.audio.PlaySound("Rock");
                    // The same wrap for the right edge: the block moves to column 0 and is drawn
                    // at x = 301.
                    if (m_x > m_gridWidth - 1)
                    {
                        m_grid[m_y * m_gridWidth] = this;
                        m_x = 0;
                        m_absPos.X = m_x * 45 + M_XOFFSET;
                        m_waitToDrop = true;
                    }
                }
            }
        }

        /// <summary>
        /// Finishes the one-column slides started by MoveLeft and MoveRight.
        /// </summary>
        private void ManageSqueezing(GameTime gameTime)
        {
            if (m_squeezeState == SqueezeStates.SqueezingRight)
            {
                m_absPos.X += 10;
                if (m_absPos.X >= m_x * 45 + M_XOFFSET)
                {
                    m_absPos.X = m_x * 45 + M_XOFFSET;
                    m_squeezeState = SqueezeStates.Static;
                    GameManager.audio.PlaySound("Rock");
                }
            }
            if (m_squeezeState == SqueezeStates.SqueezingLeft)
            {
                m_absPos.X -= 10;
                if (m_absPos.X <= m_x * 45 + M_XOFFSET)
                {
                    m_absPos.X = m_x * 45 + M_XOFFSET;
                    m_squeezeState = SqueezeStates.Static;
                    GameManager.audio.PlaySound("Rock");
                }
            }
        }

        /// <summary>
        /// Finishes the one-row slides started by MoveUp and MoveDown; unlike a drop, no sound
        /// plays on arrival.
        /// </summary>
        private void ManageRising(GameTime gameTime)
        {
            if (m_riseState == RiseState.RisingUp)
            {
                m_absPos.Y -= 10;
                if (m_absPos.Y <= m_y * 45 + M_YOFFSET)
                {
                    m_absPos.Y = m_y * 45 + M_YOFFSET;
                    m_riseState = RiseState.Static;
                }
            }
            if (m_riseState == RiseState.RisingDown)
            {
                m_absPos.Y += 10;
                if (m_absPos.Y >= m_y * 45 + M_YOFFSET)
                {
                    m_absPos.Y = m_y * 45 + M_YOFFSET;
                    m_riseState = RiseState.Static;
                }
            }
        }

        private void ManageExploding(GameTime gameTime)
        {
            // The explosion sprite advances every frame, even when the block is not exploding.
            m_explodeTexture.Update(gameTime);

            if (m_exploding)
            {
                // After Explode calls Play(1), this branch runs Die once the sprite's LoopNumber
                // reads 0 while m_exploding is set.
                if (m_explodeTexture.LoopNumber == 0)
                {
                    GameManager.audio.PlaySound("Explosion");
                    Die();
                    // KillNeighbors raises m_blockDies for this block a second time before killing
                    // the eight surrounding blocks.
                    if (m_killNeighbors)
                        KillNeighbors();
                }
            }
        }

        /// <summary>
        /// MixUp has already swapped the cells, so each mixing block heads for its new cell 25
        /// units per call and snaps onto it on arrival.
        /// </summary>
        private void ManageMixing(GameTime gameTime)
        {
            if (m_mixState == MixState.Mixing)
            {
                Vector2 target = new Vector2(m_x * 45 + M_XOFFSET, m_y * 45 + M_YOFFSET);
                m_absPos = Movement.MoveTarget(m_absPos, target, 25);
                if (Movement.IsAtTarget(m_absPos, target, 25))
                {
                    m_absPos = new Vector2(m_x * 45 + M_XOFFSET, m_y * 45 + M_YOFFSET);
                    m_mixState = MixState.Static;
                    GameManager.audio.PlaySound("Rock");
                }
            }
        }

        /// <summary>
        /// Raises the death event without a connection check and marks the block dead; the event has
        /// no null check, so a handler must be attached before any block dies.
        /// </summary>
        public void Die()
        {
            m_blockDies(this, false);
            m_alive = false;
        }

        /// <summary>
        /// Flood-kills orthogonal neighbours. m_alive is cleared before recursing, so the alive
        /// check stops a chain from coming back to this block. Neighbours are compared with the
        /// parameter, and each match is called with this block's own colour. For example,
        /// a.Die(Blue) on a blue block kills every blue block connected to it edge to edge.
        /// </summary>
        public void Die(BlockColor color)
        {
            m_blockDies(this, true);
            m_alive = false;

            if (m_color == BlockColor.Stone)
            {
                return;
            }

            // The m_x > 0 guard keeps index - 1 from reaching the last cell of the row above; the
            // other guards bound the remaining three directions the same way.
            if (m_x > 0)
            {
                int index = (m_y * m_gridWidth + m_x) - 1;
                if (m_grid[index] != null && m_grid[index].m_alive && m_grid[index].m_color == color)
                {
                    m_grid[index].Die(m_color);
                }
            }

            if (m_y > 0)
            {
                int index = ((m_y * m_gridWidth + m_x) - m_gridWidth);
                if (m_grid[index] != null && m_grid[index].m_alive && m_grid[index].m_color == color)
                {
                    m_grid[index].Die(m_color);
                }
            }

            if (m_x < m_gridWidth - 1)
            {
                int index = (m_y * m_gridWidth + m_x) + 1;
                if (m_grid[index] != null && m_grid[index].m_alive && m_grid[index].m_color == color)
                {
                    m_grid[index].Die(m_color);
                }
            }

            if (m_y < m_gridHeight - 1)
            {
                int index = ((m_y * m_gridWidth + m_x) + m_gridWidth);
                if (m_grid[index] != null && m_grid[index].m_alive && m_grid[index].m_color == color)
                {
                    m_grid[index].Die(m_color);
                }
            }
        }

        /// <summary>
        /// FPS grows by 0 to 4 on each call, so blocks exploded together finish their animations on
        /// different frames.
        /// </summary>
        public void Explode(bool killNeighbors)
        {
            m_killNeighbors = killNeighbors;
            m_exploding = true;
            m_explodeTexture.Play(1);
            m_explodeTexture.FPS += m_rand.Next(5);
        }

        /// <summary>
        /// Kills up to eight surrounding live blocks with plain Die, so the kill does not spread
        /// further. The column guards keep corner indices from wrapping into the neighbouring row.
        /// </summary>
        public void KillNeighbors()
        {
            m_blockDies(this, false);
            m_alive = false;

            if (m_x > 0)
            {
                int index = (m_y * m_gridWidth + m_x) - 1;
                if (m_grid[index] != null && m_grid[index].m_alive)
                {
                    m_grid[index].Die();
                }
            }

            if (m_x > 0 && m_y > 0)
            {
                int index = ((m_y * m_gridWidth + m_x) - m_gridWidth) - 1;
                if (m_grid[index] != null && m_grid[index].m_alive)
                {
                    m_grid[index].Die();
                }
            }

            if (m_y > 0)
            {
                int index = ((m_y * m_gridWidth + m_x) - m_gridWidth);
                if (m_grid[index] != null && m_grid[index].m_alive)
                {
                    m_grid[index].Die();
                }
            }

            if (m_x < m_gridWidth - 1 && m_y > 0)
            {
                int index = ((m_y * m_gridWidth + m_x) - m_gridWidth) + 1;
                if (m_grid[index] != null && m_grid[index].m_alive)
                {
                    m_grid[index].Die();
                }
            }

            if (m_x < m_gridWidth - 1)
            {
                int index = (m_y * m_gridWidth + m_x) + 1;
                if (m_grid[index] != null && m_grid[index].m_alive)
                {
                    m_grid[index].Die();
                }
            }

            if (m_x < m_gridWidth - 1 && m_y < m_gridHeight - 1)
            {
                int index = ((m_y * m_gridWidth + m_x) + m_gridWidth) + 1;
                if (m_grid[index] != null && m_grid[index].m_alive)
                {
                    m_grid[index].Die();
                }
            }

            if (m_y < m_gridHeight - 1)
            {
                int index = ((m_y * m_gridWidth + m_x) + m_gridWidth);
                if (m_grid[index] != null && m_grid[index].m_alive)
                {
                    m_grid[index].Die();
                }
            }

            if (m_x > 0 && m_y < m_gridHeight - 1)
            {
                int index = ((m_y * m_gridWidth + m_x) + m_gridWidth) - 1;
                if (m_grid[index] != null && m_grid[index].m_alive)
                {
                    m_grid[index].Die();
                }
            }
        }

        /// <summary>
        /// Restores only the alive flag; the grid slot, position and animation states are left as
        /// they are.
        /// </summary>
        public void Revive()
        {
            m_alive = true;
        }

        /// <summary>
        /// Moves the grid slot now, and a block leaving one end of its row takes the slot at the
        /// other end; its column stays past the edge until the slide ends in ManageScrolling. A
        /// slot is only emptied while it still holds this block, so the blocks of a row can be
        /// scrolled in any order.
        /// </summary>
        public void Scroll(ScrollState direction)
        {
            if (direction == ScrollState.Left)
            {
                int fromIndex = m_y * m_gridWidth + m_x;
                int toIndex = (m_y * m_gridWidth + (m_x - 1));
                --m_x;
                // With width 15 and m_x = 0, m_x becomes -1 and the block takes slot y*15+14 while
                // its drawing slides off the left edge.
                if (m_x < 0) toIndex = m_y * m_gridWidth + (m_gridWidth - 1);
                m_grid[toIndex] = this;
                if (m_grid[fromIndex] == this) m_grid[fromIndex] = null;
                m_scrollState = ScrollState.Left;
            }
            if (direction == ScrollState.Right)
            {
                int fromIndex = m_y * m_gridWidth + m_x;
                int toIndex = (m_y * m_gridWidth + (m_x + 1));
                ++m_x;
                if (m_x > m_gridWidth - 1) toIndex = m_y * m_gridWidth;
                m_grid[toIndex] = this;
                if (m_grid[fromIndex] == this) m_grid[fromIndex] = null;
                m_scrollState = ScrollState.Right;
            }
            // Static cancels a scroll slide and leaves the drawing wherever it stopped.
            if (direction == ScrollState.Static)
            {
                m_scrollState = ScrollState.Static;
            }
        }

        /// <summary>
        /// Uses a fixed row stride of 15. From (3,5), for example, it moves slot 78 to 63. The
        /// block at the target slot is overwritten, so the caller must make sure that slot is free.
        /// </summary>
        public void MoveUp()
        {
            int fromIndex = m_y * m_gridWidth + m_x;
            int toIndex = (m_y * m_gridWidth + m_x) - 15;
            if (m_y > 0)
            {
                --m_y;
                m_grid[toIndex] = this;
                m_grid[fromIndex] = null;

                m_riseState = RiseState.RisingUp;
            }
        }

        public void MoveDown()
        {
            int fromIndex = m_y * m_gridWidth + m_x;
            int toIndex = (m_y * m_gridWidth + m_x) + 15;
            // Row 11 is treated as the bottom row, matching DropDown.
            if (m_y < 11)
            {
                ++m_y;
                m_grid[toIndex] = this;
                m_grid[fromIndex] = null;

                m_riseState = RiseState.RisingDown;
            }
        }

        /// <summary>
        /// The squeeze moves one column if not already at the right edge; as with the vertical
        /// moves, the target slot is assigned without an emptiness check.
        /// </summary>
        public void MoveRight()
        {
            int fromIndex = m_y * m_gridWidth + m_x;
            int toIndex = (m_y * m_gridWidth + (m_x + 1));

            if (m_x < m_gridWidth - 1)
            {
                ++m_x;
                m_grid[toIndex] = this;
                m_grid[fromIndex] = null;

                m_squeezeState = SqueezeStates.SqueezingRight;
            }
        }

        public void MoveLeft()
        {
            int fromIndex = m_y * m_gridWidth + m_x;
            int toIndex = (m_y * m_gridWidth + (m_x - 1));

            if (m_x > 0)
            {
                --m_x;
                m_grid[toIndex] = this;
                m_grid[fromIndex] = null;

                m_squeezeState = SqueezeStates.SqueezingLeft;
            }
        }

        /// <summary>
        /// Swaps the grid slots and coordinates of two blocks only when neither is mixing. Both
        /// then slide in ManageMixing and are drawn only by DrawMixing until they arrive.
        /// </summary>
        public void MixUp(Block mixWith)
        {
            if (m_mixState == MixState.Static && mixWith.m_mixState == MixState.Static)
            {
                m_mixState = MixState.Mixing;
                mixWith.m_mixState = MixState.Mixing;
                
                m_grid[mixWith.m_y * m_gridWidth + mixWith.m_x] = this;
                m_grid[m_y * m_gridWidth + m_x] = mixWith;

                int oldX = m_x;
                int oldY = m_y;
                m_x = mixWith.m_x;
                m_y = mixWith.m_y;
                mixWith.m_x = oldX;
                mixWith.m_y = oldY;
            }
        }

        /// <summary>
        /// Skips dead and mixing blocks; mixing blocks are drawn by DrawMixing, so a caller can
        /// draw them in a separate pass.
        /// </summary>
        public virtual void Draw(SpriteBatch sprBatch, Color color)
        {
            if (m_alive && m_mixState == MixState.Static)
                m_blockTexture.Draw(sprBatch, m_absPos, color);
        }

        public virtual void Draw(SpriteBatch sprBatch, Vector2 offset, Color color)
        {
            if (m_alive && m_mixState == MixState.Static)
                m_blockTexture.Draw(sprBatch, m_absPos + offset, color);
        }

        public void DrawMixing(SpriteBatch sprBatch, Color color)
        {
            if (m_alive && m_mixState == MixState.Mixing)
                m_blockTexture.Draw(sprBatch, m_absPos, color);
        }

        /// <summary>
        /// Depends on m_exploding rather than m_alive, so the explosion is still drawn after Die
        /// has cleared m_alive.
        /// </summary>
        public void DrawExplode(SpriteBatch sprBatch, Color color)
        {
            if (m_exploding)
                m_explodeTexture.Draw(sprBatch, m_absPos, color);
        }

        /// <summary>
        /// Hit when both axis distances, truncated to int, are under 23 px. With the block at
        /// (391,249), (410,260) gives -19 and -11, a hit, while (415,260) gives -24, a miss.
        /// </summary>
        public bool TestHit(Vector2 pos)
        {
            int dx = (int)(m_absPos.X - pos.X);
            int dy = (int)(m_absPos.Y - pos.Y);
            if (Math.Abs(dx) < 23 && Math.Abs(dy) < 23)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Snaps the drawing onto the cell, but any slide state stays set and resumes from there.
        /// </summary>
        public void SetAbsPos()
        {
            m_absPos = new Vector2(m_x * 45 + M_XOFFSET, m_y * 45 + M_YOFFSET);
        }

        public bool IsFalling()
        {
            if (m_dropState == DropStates.Falling)
                return true;
            else
                return false;
        }

        public BlockColor GetColor()
        {
            return m_color;
        }

        /// <summary>
        /// Also picks a new random texture variant for the new colour.
        /// </summary>
        public void ChangeColor(BlockColor newColor)
        {
            m_color = newColor;
            RandomTexture();
        }
    }
}
