/*
 * Plays a scripted scene of falling blocks, then sends the screen on to the cage drop. Random
 * coloured blocks rain down for 3.5 s. Then one larger killer block falls to y 300, which plays a
 * sound and the monkey animation. It then tumbles off in a rising and falling arc, with a flip
 * sound every 0.1 s, until it passes y 720 and the screen gets a CageDropBehavior. Enter must run
 * before Execute or Draw, because it creates the killer block that both of them use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    public class BlocksDropBehavior : Behavior
    {
        enum BlockState
        {
            DropRandomBlock,
            DropKiller,
            KillerSpins
        }

        /// <summary>
        /// Moves only forward, from DropRandomBlock to DropKiller to KillerSpins. The three state
        /// checks in Execute are separate ifs, so a change made in one branch is acted on by the
        /// next branch in the same frame.
        /// </summary>
        BlockState m_currState = BlockState.DropRandomBlock;

        Sprite killerBlock = null;
        MonkeyBeatScreen m_screen;

        /// <summary>
        /// Delay until the next random block. Each drop restarts it at 0 to 0.49 s, and a zero
        /// delay spawns another block on the next frame.
        /// </summary>
        TimeSpan timeTilNextBlock = TimeSpan.FromSeconds(.5);
        /// <summary>
        /// Total length of the random-block shower before the killer block starts to fall.
        /// </summary>
        TimeSpan timeTilKillerBlock = TimeSpan.FromSeconds(3.5);
        TimeSpan timeTilFlipSound = TimeSpan.FromSeconds(.1f);

        /// <summary>
        /// Starts the tumble moving right and upward; 5 is added to Y each frame, so it rises for
        /// five frames, holds on the sixth, then falls.
        /// </summary>
        Vector2 killerBlockVelocity = new Vector2(20, -30);
        /// <summary>
        /// Every random block spawned so far. None are removed, so all of them keep falling and
        /// being drawn until the behavior is replaced.
        /// </summary>
        List<Sprite> normalBlocks = new List<Sprite>();
        Random rand = new Random();


        public BlocksDropBehavior(MonkeyBeatScreen screen)
            : base()
        {
            m_screen = screen;
        }

        public override void Enter()
        {
            base.Enter();
            // killerBlock stays null until here. It reuses the second turquoise texture that
            // RandColor can also pick, and it starts above the top edge at x 700.
            killerBlock = Sprite.Copy(BlockTextures.m_turqBlock2);
            killerBlock.Position = new Vector2(700, -25);
            killerBlock.Scale = new Vector2(1.15f);
        }
        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            // The fall speed is per call and not scaled by elapsed time: each block moves 20
            // pixels every frame.
            for (int i = 0; i < normalBlocks.Count(); i++)
            {
                normalBlocks[i].Position+= new Vector2(0,20);
            }


            if (m_currState == BlockState.DropRandomBlock)
            {
                timeTilKillerBlock -= gameTime.ElapsedGameTime;
                if (timeTilKillerBlock <= TimeSpan.Zero)
                {
                    //time to drop killer block
                    m_currState = BlockState.DropKiller;
                }
                timeTilNextBlock -= gameTime.ElapsedGameTime;
                if (timeTilNextBlock <= TimeSpan.Zero)
                {
                    //time to drop new blocks
                    timeTilNextBlock = TimeSpan.FromSeconds(rand.Next(50)/100f);
                    // RandColor never returns null, so the property writes below are always on a
                    // real sprite.
                    Sprite block = RandColor();

                    // Spawns just above the top edge at a random x from 0 to 609.
                    block.Position = new Vector2(rand.Next(0,610), -15);
                    block.Rotation = rand.Next(360);
                    block.Scale = new Vector2(1.15f);

                    // The block is listed before it is shifted, and the shift still shows in the
                    // list. Sprite must be a reference type, since the in-place Position update on
                    // a list element above would not compile for a struct.
                    normalBlocks.Add(block);
                    //multi-row?
                    if (rand.Next(10) > 5)
                    {
                        // Reached when rand.Next(10) is 6 to 9, so 4 times in 10. x moves right by
                        // 190 to 669, and if it then lands between 610 and 800 it moves right
                        // again. Example: 500 + 200 = 700 is inside that band, so a second shift
                        // of 300 gives 1000.
                        block.Position += new Vector2(rand.Next(190,670), 0);
                        if(block.Position.X > 610f && block.Position.X < 800f)
                        {
                            block.Position += new Vector2(rand.Next(190, 670), 0); 
                        }
                    }
                }
            }

            if (m_currState == BlockState.DropKiller)
            {
                // This timer still counts down and is reset, but has no effect: the assignment
                // keeps the same state.
                timeTilNextBlock -= gameTime.ElapsedGameTime;
                if (timeTilNextBlock <= TimeSpan.Zero)
                {
                    //time to drop new blocks
                    timeTilNextBlock = TimeSpan.FromSeconds(.5f);
                    m_currState = BlockState.DropKiller;
                }
                // Falls 20 pixels a frame from y -25. It reaches 300 on the 17th frame (-25 + 17 ×
                // 20 = 315), and the spin starts in that same frame.
                killerBlock.Position += new Vector2(0,20);
                if (killerBlock.Position.Y >= 300)
                {
                    //time to spin
                    m_currState = BlockState.KillerSpins;

                    // The sound and the monkey call fire only once, because the state change keeps
                    // later frames out of this branch.
                    GameManager.audio.PlaySound("Squishy Boink");
                    m_screen.PlayMonkey();
                }
            }

            if (m_currState == BlockState.KillerSpins)
            {
                timeTilFlipSound -= gameTime.ElapsedGameTime;
                if (timeTilFlipSound <= TimeSpan.Zero)
                {
                    GameManager.audio.PlaySound("Block Flips");
                    timeTilFlipSound = TimeSpan.FromSeconds(.1f);
                }

                // Gravity is added before the move, so the first tumbling step is (20, -25), not
                // the starting velocity.
                killerBlockVelocity += new Vector2(0, 5);
                killerBlock.Position += killerBlockVelocity;
                killerBlock.Rotation += (float).9;

                // Once the block is below y 720, the screen is given a new CageDropBehavior. This
                // state has no other exit.
                if (killerBlock.Position.Y > 720)
                {
                    //time to drop the cage
                    m_screen.ChangeBehavior(new CageDropBehavior(m_screen));
                }
            }

        }

        /// <summary>
        /// Picks one of seven colours and one of three variants, giving 21 equally likely sprite
        /// copies. Every pair of type 0 to 6 and num 0 to 2 matches exactly one branch, so the
        /// result is never null.
        /// </summary>
        private Sprite RandColor()
        {
            Sprite temp = null;
            int type = rand.Next(7);
            int num = rand.Next(3);

            switch (type)
            {
                //blue block
                case 0:
                    if (num == 0)
                        temp = Sprite.Copy(BlockTextures.m_blueBlock1);
                    if (num == 1)
                        temp = Sprite.Copy(BlockTextures.m_blueBlock2);
                    if (num == 2)
                        temp = Sprite.Copy(BlockTextures.m_blueBlock3);
                    break;

                //green block
                case 1:
                    if (num == 0)
                        temp = Sprite.Copy(BlockTextures.m_greenBlock1);
                    if (num == 1)
                        temp = Sprite.Copy(BlockTextures.m_greenBlock2);
                    if (num == 2)
                        temp = Sprite.Copy(BlockTextures.m_greenBlock3);
                    break;

                //pink block
                case 2:
                    if (num == 0)
                        temp = Sprite.Copy(BlockTextures.m_pinkBlock1);
                    if (num == 1)
                        temp = Sprite.Copy(BlockTextures.m_pinkBlock2);
                    if (num == 2)
                        temp = Sprite.Copy(BlockTextures.m_pinkBlock3);
                    break;

                //turquoise block
                case 3:
                    if (num == 0)
                        temp = Sprite.Copy(BlockTextures.m_turqBlock1);
                    if (num == 1)
                        temp = Sprite.Copy(BlockTextures.m_turqBlock2);
                    if (num == 2)
                        temp = Sprite.Copy(BlockTextures.m_turqBlock3);
                    break;

                //red block
                case 4:
                    if (num == 0)
                        temp = Sprite.Copy(BlockTextures.m_redBlock1);
                    if (num == 1)
                        temp = Sprite.Copy(BlockTextures.m_redBlock2);
                    if (num == 2)
                        temp = Sprite.Copy(BlockTextures.m_redBlock3);
                    break;

                //orange block
                case 5:
                    if (num == 0)
                        temp = Sprite.Copy(BlockTextures.m_orangeBlock1);
                    if (num == 1)
                        temp = Sprite.Copy(BlockTextures.m_orangeBlock2);
                    if (num == 2)
                        temp = Sprite.Copy(BlockTextures.m_orangeBlock3);
                    break;

                //yellow block
                case 6:
                    if (num == 0)
                        temp = Sprite.Copy(BlockTextures.m_yellowBlock1);
                    if (num == 1)
                        temp = Sprite.Copy(BlockTextures.m_yellowBlock2);
                    if (num == 2)
                        temp = Sprite.Copy(BlockTextures.m_yellowBlock3);
                    break;
            }

            return temp;
        }

        /// <summary>
        /// Draws the random blocks first so that the killer block appears on top of them. It relies
        /// on Enter having created killerBlock.
        /// </summary>
        public void Draw(SpriteBatch sprBatch)
        {
            for (int i = 0; i < normalBlocks.Count(); i++)
                normalBlocks[i].Draw(sprBatch, Color.White);

            killerBlock.Draw(sprBatch, Color.White);
        }
    }
}
