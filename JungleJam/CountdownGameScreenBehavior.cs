/*
 * Runs a three-second countdown before play. Execute takes each frame's elapsed time off the
 * remaining span and, at zero or below, switches its game screen to a new PlayGameScreenBehavior.
 * Draw shows the seconds left.
 */
using System;

using XNALibrary;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace JungleJam
{
    public class CountdownGameScreenBehavior : Behavior 
    {
        GameScreen m_gameScreen = null;

        
        TimeSpan m_countdown = TimeSpan.FromSeconds(3f);

        public CountdownGameScreenBehavior(GameScreen gameScreen)
        {
            m_gameScreen = gameScreen;


        }

        public override void Execute(GameTime gameTime)
        {
            m_countdown -= gameTime.ElapsedGameTime;
            if (m_countdown <= TimeSpan.Zero)
                m_gameScreen.ChangeBehavior(new PlayGameScreenBehavior(m_gameScreen));

        }

        public void Draw(SpriteBatch sprBatch)
        {
            // Seconds truncates, so 1 is added: with 2.4 s left it shows 3, and with 0.5 s left it
            // shows 1.
            GameManager.gameText["Countdown"].Draw((m_countdown.Seconds + 1).ToString(), new Vector2(617, 270), new Vector2(.5f), Color.White, 0, Text.Justification.Center);

        }

    }
}
