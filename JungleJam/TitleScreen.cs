/*
 * Shows the title screen, where a 12 by 15 grid of blocks builds upward from the bottom row and a
 * start button then fades in. Update drives a 0.25 second timer. Each tick moves every existing
 * block up and writes a new row 11 until seven rows exist, with the middle columns blue for three
 * of those rows. A press of A, Enter or Start sends the toucan flying. When it passes the middle,
 * the toucan's event resets and swaps to the "CoverStory" screen. Draw positions the camera from
 * the transition state before drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using XNALibrary;

namespace JungleJam
{
    public class TitleScreen : Screen
    {
        private Sprite background = new Sprite("Title//Title page 2");
        private Sprite start = new Sprite("Title//start button");
        private Toucan m_toucan = new Toucan();

        /// <summary>
        /// Centred on (640, 360) at zoom 1 and rotation 0, but HandleTransitions overwrites the
        /// position on every Draw.
        /// </summary>
        private XNALibrary.Camera2D cam = new XNALibrary.Camera2D(new Vector2(640, 360), 1, 0);

        /// <summary>
        /// Flat grid of 12 rows by 15 columns holding row * 15 + column, where null means an empty
        /// cell.
        /// </summary>
        public List<Block> m_blocks = new List<Block>();
        Random m_rand = new Random();

        /// <summary>
        /// Counts down the fill ticks, and once it reaches zero the start button begins to fade in.
        /// </summary>
        private int m_linesLeft = 8;
        private TimeSpan m_fillTimer = TimeSpan.FromSeconds(.25);
        private float m_alpha = 0;

        public TitleScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            currentScreenState = ScreenState.TransitionOn;

            transitionOffTime = TimeSpan.FromSeconds(.8);
            transitionOnTime = TimeSpan.FromSeconds(.8);

            // The handler swaps screens once the toucan reports it has passed the middle of the
            // screen.
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        private void m_toucan_m_passedMid()
        {
            GameManager.screens.ResetScreen("CoverStory");
            // The reset comes before the swap, so the cover story starts fresh each time.
            GameManager.screens.SwapScreen(myName, "CoverStory", this.myName);
        }

        public override void Initialize()
        {
            base.Initialize();

            BuildLevel();
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent();

            background.LoadContent(content);
            m_toucan.LoadContent(content);
            start.LoadContent(content);
        }

        /// <summary>
        /// Fills all 180 slots with null so that the row writers can index by row * 15 + column.
        /// </summary>
        private void BuildLevel()
        {
            for (int row = 0; row < 12; row++)
            {
                for (int column = 0; column < 15; column++)
                {
                    m_blocks.Add(null); 
                }
            }
        }

        public override void HandleInput()
        {
            base.HandleInput();

            // Input is ignored during transitions, so a press cannot start the toucan while the
            // camera is sliding.
            if (currentScreenState != ScreenState.Active)
                return;

            // Checks controllers 0 to 2 only. The keyboard keys are tested on each pass, so the
            // loop stops at the first match and a key press sets controller one as the main player.
            for (int player = 0; player < 3; player++)
            {
                if (GameManager.input.KeyPressed(Keys.A) ||
                    GameManager.input.ButtonPressed((PlayerIndex)player, Buttons.A) ||
                    GameManager.input.KeyPressed(Keys.Enter) ||
                    GameManager.input.ButtonPressed((PlayerIndex)player, Buttons.Start))
                {
                    m_toucan.ChangeBehavior(new ToucanFlyRightBehavior(m_toucan));

                    GameManager.mainPlayer.Index = (PlayerIndex)player;
                    // Takes the trial mode flag from the platform guide at the moment the player
                    // starts.
                    Game.trial = Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode;
                    break;
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            m_toucan.Update(gameTime);

            cam.UpdateCamera(gameTime);

            if (m_linesLeft <= 0)
            {
                // Adds 0.01 per frame, so the button reaches full opacity after 100 updates.
                m_alpha += .01f;
                if (m_alpha > 1)
                    m_alpha = 1;
            }

            ManageBlocks(gameTime);

            m_fillTimer -= gameTime.ElapsedGameTime;
            // Worked ticks: after the decrement, values 7 and 6 give random rows, 5, 4 and 3 give
            // rows with a blue middle, 2 and 1 give random rows, and 0 adds nothing.
            if (m_fillTimer <= TimeSpan.Zero)
            {
                m_linesLeft--;

                if (m_linesLeft > 0)
                {
                    // Blocks are moved up before row 11 is overwritten, so the new row does not
                    // displace the previous bottom row.
                    for (int i = 0; i < m_blocks.Count<Block>(); i++)
                    {
                        if (m_blocks[i] != null)
                            m_blocks[i].MoveUp();
                    }

                    if(m_linesLeft < 6 && m_linesLeft > 2)
                        SetRowMiddleBlue(content, 11, 12, 0, 15);
                    else
                        SetRowRandom(content, 11, 12, 0, 15);

                    // The timer is only re-armed while rows remain, so after the last tick it
                    // stays at or below zero and the decrement runs on every later frame.
                    m_fillTimer = TimeSpan.FromSeconds(.25);
                    GameManager.audio.PlaySound("Start Wood");
                }
            }

            // Input is checked after the blocks update, inside Update, so the base HandleInput and
            // this check run once per Update.
            HandleInput();
        }

        public void ManageBlocks(GameTime gameTime)
        {
            // Walks backwards, so an update that removes the current entry does not skip the next
            // one.
            for (int i = m_blocks.Count - 1; i >= 0; i--)
            {
                if (m_blocks[i] != null)
                    m_blocks[i].Update(gameTime);
            }
        }

        /// <summary>
        /// The endRow and endColumn bounds are exclusive. The content argument is not read here.
        /// </summary>
        public void SetRowMiddleBlue(ContentManager content, int startRow, int endRow, int startColumn, int endColumn)
        {
            for (int row = startRow; row < endRow; row++)
            {
                for (int column = startColumn; column < endColumn; column++)
                {
                    Block newBlock = null;
                    // Columns 6 to 8 are the middle three of the 15, and they are always blue.
                    if (column >= 6 && column <= 8)
                    {
                        newBlock = new Block(Block.BlockColor.Blue, column, row, 15, 12, m_blocks);
                    }
                    else 
                    {
                        // Next(3) returns 0 to 2, so every case assigns a block.
                        switch (m_rand.Next(3))
                        {
                            case 0:
                                newBlock = new Block(Block.BlockColor.Pink, column, row, 15, 12, m_blocks);
                                break;
                            case 1:
                                newBlock = new Block(Block.BlockColor.Turq, column, row, 15, 12, m_blocks);
                                break;
                            case 2:
                                newBlock = new Block(Block.BlockColor.Red, column, row, 15, 12, m_blocks);
                                break;
                        }
                    }

                    // Worked example: row 11, column 7 writes index 172.
                    m_blocks[(row * 15 + column)] = newBlock;
                }
            }
        }

        public void SetRowRandom(ContentManager content, int startRow, int endRow, int startColumn, int endColumn)
        {
            for (int row = startRow; row < endRow; row++)
            {
                for (int column = startColumn; column < endColumn; column++)
                {
                    Block newBlock = null;

                    switch(m_rand.Next(3))
                    {
                        case 0:
                            newBlock = new Block(Block.BlockColor.Pink, column, row, 15, 12, m_blocks);
                            break;
                        case 1:
                            newBlock = new Block(Block.BlockColor.Turq, column, row, 15, 12, m_blocks);
                            break;
                        case 2:
                            newBlock = new Block(Block.BlockColor.Red, column, row, 15, 12, m_blocks);
                            break;
                    }

                    // Next(3) only returns 0 to 2, so every case assigns a block and newBlock is
                    // never left null.
                    m_blocks[(row * 15 + column)] = newBlock;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            base.Draw(spriteBatch, primBatch);

            // Runs before Begin, because cam.View has to reflect this frame's transition position.
            HandleTransitions();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, cam.View);

            background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);

            DrawBlocks(spriteBatch);

            // Multiplying the colour by m_alpha fades the whole sprite, which stays invisible
            // while m_alpha is 0.
            start.Draw(spriteBatch, new Vector2(640, 472), Color.White * m_alpha);

            spriteBatch.End();

            // A second batch without cam.View, so the toucan stays in screen space and does not
            // slide with the camera.
            spriteBatch.Begin();
            m_toucan.Draw(spriteBatch);
            spriteBatch.End();
        }

        private void DrawBlocks(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < m_blocks.Count; i++)
            {
                if (m_blocks[i] == null)
                    continue;

                if (m_blocks[i] != null)
                    m_blocks[i].Draw(spriteBatch, new Vector2(23, -4), Color.White);
            }
        }

        private void HandleTransitions()
        {
            // Both transition branches reduce to x = 1.5 * screenWidth - screenWidth *
            // TransitionPosition, which gives 1.5 widths at position 0 and half a width, the
            // centre, at position 1.
            if (currentScreenState == ScreenState.TransitionOn)
            {
                cam.Position = new Vector2(GameManager.screens.screenWidth + GameManager.screens.screenWidth/2 - GameManager.screens.screenWidth * TransitionPosition, GameManager.screens.screenHeight/2);
            }

            if (currentScreenState == ScreenState.TransitionOff)
            {
                cam.Position = new Vector2(GameManager.screens.screenWidth/2 + (GameManager.screens.screenWidth * (1 - TransitionPosition)), GameManager.screens.screenHeight/2);
            }

            if (currentScreenState == ScreenState.Active)
                cam.Position = new Vector2(GameManager.screens.screenWidth / 2, GameManager.screens.screenHeight / 2);
        }

        public override void Reset()
        {
            base.Reset();

            // A new Toucan starts with m_passedMidCalled false, so the swap can fire again. The
            // handler must be attached again because the old subscription belonged to the replaced
            // instance.
            m_toucan = new Toucan();
            m_toucan.LoadContent(this.content);
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }
    }
}
