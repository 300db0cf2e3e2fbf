/*
 * Drives the monkey that randomly triggers monkify effects and draws the column of monkify buttons
 * with their countdowns. Update shifts a short position history, keeps the active button pulsating
 * and, while Monkify is enabled, runs RandomMonkify. That method counts down a 20–29 second timer:
 * in the last second it rolls once for a popup or a warning sound, and at zero it picks an effect
 * whose range depends on the unlocked Monkify flags. Draw reads the current behavior to choose the
 * waving or jumping sprite. Reset restarts the timer and clears the behavior.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    public class Monkey : XNALibrary.Actor
    {
        /// <summary>
        /// The starting position lies far below the 720-pixel-high view until a behavior moves the
        /// monkey.
        /// </summary>
        public Vector2 m_position = new Vector2(0, 4000);
        /// <summary>
        /// Only the most recently chosen button pulsates; a new monkify replaces it.
        /// </summary>
        private MonkifyButtonPulsateBehavior m_buttonBehavior;//This var is used so that we can pulsate the current monkify button activated

        private Random rand = new Random();

        public bool monkeyEnabled = true;//This let's us control whether the monkey can monkify
        
        //Normally to create sprites you use the Load Content in the game class, we can not do that here
        //It is not in the game class.  We can call this only when the game starts and
        //we need to find a way to do it in the constructor.  Here we want to call the static method copy
        //That allows us to fully make a copy of m_monkeyWaveTexture in the texture bank and give it a unique
        //identity.  Copy allows us the needed function.
        public Sprite m_waving;
        public Sprite m_jumping;
        public Sprite m_blackOut;
        public Sprite m_gravity;
        public Sprite m_inverse;
        public Sprite m_mixUp;
        public Sprite m_speed;
        public Sprite m_stone;
        public Sprite m_highlight;

        /// <summary>
        /// These two fields, with m_position, hold the last three positions, which Draw uses for
        /// the jumping trail.
        /// </summary>
        public Vector2 m_firstPrevPos;
        public Vector2 m_secondPrevPos;

        /// <summary>
        /// Zero means no roll has been made yet in this cycle; 1 to 7 means the warning sound was
        /// chosen, and any value above 7 is reset to 0 after a popup.
        /// </summary>
        private int m_monkeyAction = 0;

        public TimeSpan timeTilMonkify; // since the function of our game is so large, we cannot monkify on every time the count hits 0

        public Monkey()
        {
            m_waving = Sprite.Copy(MonkeyTextures.m_monkeyWaveTexture);
            m_waving.Scale = new Vector2(.777f);

            m_jumping = Sprite.Copy(MonkeyTextures.m_monkeyJumpTexture);
            m_jumping.Scale = new Vector2(.777f);

            m_blackOut = Sprite.Copy(MonkeyTextures.m_blackOutTexture);
            m_gravity = Sprite.Copy(MonkeyTextures.m_gravityTexture);            
            m_inverse = Sprite.Copy(MonkeyTextures.m_inverseTexture);            
            m_mixUp = Sprite.Copy(MonkeyTextures.m_mixUpTexture);            
            m_speed = Sprite.Copy(MonkeyTextures.m_speedTexture);            
            m_stone = Sprite.Copy(MonkeyTextures.m_stoneTexture);

            m_highlight = Sprite.Copy(MonkeyTextures.m_highlight);
            m_highlight.Scale = new Vector2(1.3f);
            // Random.Next excludes its upper bound, so the first wait is 20 to 29 whole seconds.
            timeTilMonkify = TimeSpan.FromSeconds(rand.Next(20, 30));
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);


            m_secondPrevPos = m_firstPrevPos;
            m_firstPrevPos = m_position;

            // The pulsate behavior runs even when Monkify is disabled, so a chosen button keeps
            // animating.
            if (m_buttonBehavior != null) m_buttonBehavior.Execute(gameTime);

            // When Monkify is disabled, the timer stops and the waving and jumping animations do
            // not advance.
            if (Monkify.enabled)
            {
                RandomMonkify(gameTime);

                //Since we created a copy we need to update it as well
                m_waving.Update(gameTime);
                m_jumping.Update(gameTime);
            }
        }

        private void RandomMonkify(GameTime gameTime)
        {
            if (monkeyEnabled)
            {
                timeTilMonkify -= gameTime.ElapsedGameTime;
                // The roll happens only once per cycle because m_monkeyAction must still be 0, but
                // a roll of 0 leaves it at 0, so the roll repeats on the next pass.
                if (timeTilMonkify <= TimeSpan.FromSeconds(1) && m_monkeyAction == 0)
                {
                    m_monkeyAction = rand.Next(10);
                    // Rolls of 8 or 9 (two in ten) show the popup and restart the timer, so this
                    // cycle ends with no monkify.
                    if (m_monkeyAction > 7)
                    {
                        timeTilMonkify = TimeSpan.FromSeconds(rand.Next(20, 30));
                        m_monkeyAction = 0;// disable the ability to monkify without actually seeing a monkify
                        ChangeBehavior(new MonkeyPopupBehavior(this));
                    }
                    else if (m_monkeyAction != 0)
                    {
                        if (!GameManager.audio.IsSoundPlaying("Monkey")) GameManager.audio.PlaySound("Monkey");
                    }
                }

                // When the timer reaches zero, an effect is always chosen and the timer is
                // restarted.
                if (timeTilMonkify <= TimeSpan.Zero)
                {
                    GameManager.audio.PlaySound("Net Swishes");
                    timeTilMonkify = TimeSpan.FromSeconds(rand.Next(20, 30));
                    m_monkeyAction = 0;// disable the ability to monkify without actually seeing a monkify
                    // The range comes from the last enabled flag in this order; for example, with
                    // only speedEnabled set the roll is 0–3, which includes case 2 (Stone).
                    int monkifyType = rand.Next(2);
                    if (Monkify.stoneEnabled)
                    {
                        monkifyType = rand.Next(3);
                    }
                    if (Monkify.speedEnabled)
                    {
                        monkifyType = rand.Next(4);
                    }
                    if (Monkify.blackOutEnabled)
                    {
                        monkifyType = rand.Next(5);
                    }
                    if (Monkify.inverseEnabled)
                    {
                        monkifyType = rand.Next(6);
                    }
                    // Each case sets both the monkey's behavior and the button to pulsate, so the
                    // effect and its highlighted button always match.
                    switch (monkifyType)
                    {
                        case 0:
                            ChangeBehavior(new MonkifyBehavior(this, MonkifyBehavior.MonkifyType.Gravity));
                            m_buttonBehavior = new MonkifyButtonPulsateBehavior(m_gravity);
                            break;
                        case 1:
                            ChangeBehavior(new MonkifyBehavior(this, MonkifyBehavior.MonkifyType.MixUp));
                            m_buttonBehavior = new MonkifyButtonPulsateBehavior(m_mixUp);
                            break;
                        case 2:
                            ChangeBehavior(new MonkifyBehavior(this, MonkifyBehavior.MonkifyType.Stone));
                            m_buttonBehavior = new MonkifyButtonPulsateBehavior(m_stone);
                            break;
                        case 3:
                            ChangeBehavior(new MonkifyBehavior(this, MonkifyBehavior.MonkifyType.Speed));
                            m_buttonBehavior = new MonkifyButtonPulsateBehavior(m_speed);
                            break;
                        case 4:
                            ChangeBehavior(new MonkifyBehavior(this, MonkifyBehavior.MonkifyType.BlackOut));
                            m_buttonBehavior = new MonkifyButtonPulsateBehavior(m_blackOut);
                            break;
                        case 5:
                            ChangeBehavior(new MonkifyBehavior(this, MonkifyBehavior.MonkifyType.Inverse));
                            m_buttonBehavior = new MonkifyButtonPulsateBehavior(m_inverse);
                            break;
                    }
                }
            }
        }

        public void Draw(SpriteBatch sprBatch, Vector2 offset, Color color)
        {
            DrawMonkify(sprBatch, color);
            // Only the popup sprite uses the offset; the three jumping frames below are drawn at
            // their raw positions.
            if (currBehavior is MonkeyPopupBehavior) m_waving.Draw(sprBatch, m_position + offset, color);

            if (currBehavior is MonkifyBehavior)
            {
                m_jumping.Draw(sprBatch, m_secondPrevPos, color);
                m_jumping.Draw(sprBatch, m_firstPrevPos, color);
                m_jumping.Draw(sprBatch, m_position, color);
            }
        }
        
        /// <summary>
        /// Slots sit at x = 1072 and step down by 50 pixels from y = 370.5, with the countdown text
        /// at x = 1129; a slot shows a question mark until its effect is unlocked.
        /// </summary>
        private void DrawMonkify(SpriteBatch sprBatch, Color color)
        {
            int seconds;
            if (Monkify.gravityActivated)
            {
                seconds = 0;
                // Each remaining repeat adds 5 seconds; for example, 2 repeats with 3 seconds left
                // shows 13.
                for (int i = 0; i < Monkify.gravityRepeatLeft; i++)
                {
                    seconds += 5;
                    
                }
                // TimeSpan.Seconds is the seconds part (0–59), not the total, so a time of a
                // minute or more would show only that part.
                seconds += Monkify.gravityTimeLeft.Seconds;
                m_gravity.Draw(sprBatch, new Vector2(1072, 370.5f), color);
                GameManager.gameText["Arial"].Draw(seconds.ToString(), new Vector2(1129, 370.5f), Color.Black);
            }
            else m_gravity.Draw(sprBatch, new Vector2(1072, 370.5f), color);

            if (Monkify.mixActivated)
            {
                seconds = 0;
                for (int i = 0; i < Monkify.mixRepeatLeft; i++)
                {
                    seconds += 5;

                }
                
                seconds += Monkify.mixTimeLeft.Seconds;
                m_mixUp.Draw(sprBatch, new Vector2(1072, 420.5f), color);
                GameManager.gameText["Arial"].Draw(seconds.ToString(), new Vector2(1129, 420.5f), Color.Black);
            }
            else m_mixUp.Draw(sprBatch, new Vector2(1072, 420.5f), color);

            // Stone, speed, blackout and inverse are drawn as question marks while locked, but
            // gravity and mix-up always show their icons.
            if (Monkify.stoneEnabled)
            {
                if (Monkify.stoneActivated)
                {
                    m_stone.Draw(sprBatch, new Vector2(1072, 470.5f), color);
                    GameManager.gameText["Arial"].Draw(Monkify.stoneTimeLeft.Seconds.ToString(), new Vector2(1129, 470.5f), Color.Black);
                }
                else m_stone.Draw(sprBatch, new Vector2(1072, 470.5f), color);
            }
            else MonkeyTextures.m_question.Draw(sprBatch, new Vector2(1072, 470.5f), color);

            if (Monkify.speedEnabled)
            {
                if (Monkify.speedActivated)
                {
                    m_speed.Draw(sprBatch, new Vector2(1072, 520.5f), color);
                    GameManager.gameText["Arial"].Draw(Monkify.speedTimeLeft.Seconds.ToString(), new Vector2(1129, 520.5f), Color.Black);
                }
                else m_speed.Draw(sprBatch, new Vector2(1072, 520.5f), color);
            }
            else MonkeyTextures.m_question.Draw(sprBatch, new Vector2(1072, 520.5f), color);

            if (Monkify.blackOutEnabled)
            {
                if (Monkify.blackOutActivated)
                {
                    m_blackOut.Draw(sprBatch, new Vector2(1072, 570.5f), color);
                    GameManager.gameText["Arial"].Draw(Monkify.blackOutTimeLeft.Seconds.ToString(), new Vector2(1129, 570.5f), Color.Black);
                }
                else m_blackOut.Draw(sprBatch, new Vector2(1072, 570.5f), color);
            }
            else MonkeyTextures.m_question.Draw(sprBatch, new Vector2(1072, 570.5f), color);

            if (Monkify.inverseEnabled)
            {
                if (Monkify.inverseActivated)
                {
                    m_inverse.Draw(sprBatch, new Vector2(1072, 620.5f), color);
                    GameManager.gameText["Arial"].Draw(Monkify.inverseTimeLeft.Seconds.ToString(), new Vector2(1129, 620.5f), Color.Black);
                }
                else m_inverse.Draw(sprBatch, new Vector2(1072, 620.5f), color);
            }
            else MonkeyTextures.m_question.Draw(sprBatch, new Vector2(1072, 620.5f), color);
        }

        /// <summary>
        /// Reset the monkifications that activate on a game screen
        /// </summary>
        public void Reset()
        {
            timeTilMonkify = TimeSpan.FromSeconds(rand.Next(20, 30));
            m_monkeyAction = 0;
            // NullBehavior clears any popup or monkify, so Draw shows neither the waving nor the
            // jumping sprite.
            ChangeBehavior(new NullBehavior());
        }
    }
}
