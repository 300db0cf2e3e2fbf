/*
 * Drops the cage from above the view to a resting height, waits three seconds, then swaps the
 * monkey-beat screen to "Closing". Execute advances a two-state machine: CageDrop moves the
 * sprite, then Delay counts down the timer.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    public class CageDropBehavior : Behavior
    {
        private MonkeyBeatScreen m_screen;

        private CageState m_currState = CageState.CageDrop;
        private TimeSpan timeTilSwap = TimeSpan.FromSeconds(3);

        private Sprite cage = Sprite.Copy(MiscTextures.m_cage);

        public CageDropBehavior(MonkeyBeatScreen screen)
        {
            m_screen = screen;
            // The cage starts at y = -250, so it enters from the top.
            cage.Position = new Vector2(700, -250);
        }

        public override void Enter()
        {
            base.Enter();
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            if (m_currState == CageState.CageDrop)
            {
                // At 30 pixels per pass from -250, the 25th pass reaches 500, which is past 470
                // and is clamped back to 470.
                cage.Position += new Vector2(0, 30);
                if (cage.Position.Y > 470)
                {
                    cage.Position = new Vector2(700, 470);
                    m_currState = CageState.Delay;
                }
            }

            if (m_currState == CageState.Delay)
            {
                // Counts real elapsed game time, so the three-second wait does not depend on the
                // frame rate.
                timeTilSwap -= gameTime.ElapsedGameTime;
                if (timeTilSwap <= TimeSpan.Zero)
                {
                    // Swaps once: the screen still updates while it slides off, so the timer is
                    // pushed out of reach (swapping again each update kept it from ever leaving).
                    GameManager.screens.SwapScreen(m_screen.myName, "Closing");
                    timeTilSwap = TimeSpan.MaxValue;
                }
            }
        }

        public void Draw(SpriteBatch sprBatch)
        {
            cage.Draw(sprBatch, Color.White);
        }
        private enum CageState
        {
            CageDrop,
            Delay
        }
    }
}
