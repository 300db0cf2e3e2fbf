/*
 * Plays the unlock animation for one reward chosen at construction, then hands the game screen
 * back to grid filling. Enter starts and shows the object for m_currType and plays a sound,
 * Execute updates all seven objects each frame, and Draw paints only those flagged visible. Each
 * object's gone event drives what happens next: for the two-power types the first handler sets its
 * Monkify flag and starts the second object, while every other handler replaces this behavior with
 * a FillGridGameScreenBehavior using the screen's m_startLines.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace JungleJam
{
    /// <summary>
    /// Plays the unlock animation for one reward, then returns the game screen to filling the grid
    /// with its starting lines.
    /// </summary>
    public class UnlockableObjectGameScreenBehavior : Behavior
    {
        /// <summary>
        /// Five reward kinds; the last two each cover a pair of powers shown one after the other.
        /// </summary>
        public enum UnlockableTypes
        {
            PinkBlocks,
            TurqBlocks,
            GreenBlocks,
            StoneAndSpeedMonkify,
            BlackOutAndInverseMonkify,
        }

        /// <summary>
        /// Fixed in the constructor and read only in Enter, so one instance plays exactly one
        /// unlock sequence.
        /// </summary>
        private UnlockableTypes m_currType;
        private GameScreen m_gameScreen;

        /// <summary>
        /// Every object is built but hidden; only the ones started from Enter or from a chained
        /// handler become visible.
        /// </summary>
        private UnlockableObject m_pink = new UnlockableObject(Sprite.Copy(NewObjectTextures.pinkBlocks), new Vector2(617, 600));
        private UnlockableObject m_turq = new UnlockableObject(Sprite.Copy(NewObjectTextures.turqBlocks), new Vector2(617, 600));
        private UnlockableObject m_green = new UnlockableObject(Sprite.Copy(NewObjectTextures.greenBlocks), new Vector2(617, 600));
        /// <summary>
        /// Monkify icons form a column at x 1072, spaced 50 apart in y (470.5, 520.5, 570.5, 620.5)
        /// and drawn at 1.5 scale; the three block rewards share one spot at (617, 600).
        /// </summary>
        private UnlockableObject m_stone = new UnlockableObject(Sprite.Copy(MonkeyTextures.m_stoneTexture), new Vector2(1072f, 470.5f), new Vector2(1.5f));
        private UnlockableObject m_speed = new UnlockableObject(Sprite.Copy(MonkeyTextures.m_speedTexture), new Vector2(1072f, 520.5f), new Vector2(1.5f));
        private UnlockableObject m_blackOut = new UnlockableObject(Sprite.Copy(MonkeyTextures.m_blackOutTexture), new Vector2(1072f, 570.5f), new Vector2(1.5f));
        private UnlockableObject m_inverse = new UnlockableObject(Sprite.Copy(MonkeyTextures.m_inverseTexture), new Vector2(1072f, 620.5f), new Vector2(1.5f));

        public UnlockableObjectGameScreenBehavior(GameScreen gameScreen, UnlockableTypes type)
        {
            m_gameScreen = gameScreen;
            m_currType = type;

            // Hooked once per object here; because every handler either starts another object or
            // swaps this behavior out, these events are what move the sequence forward.
            m_pink.m_objGone += new ObjectGone(m_pink_m_objGone);
            m_turq.m_objGone += new ObjectGone(m_turq_m_objGone);
            m_green.m_objGone += new ObjectGone(m_green_m_objGone);
            m_stone.m_objGone += new ObjectGone(m_stone_m_objGone);
            m_speed.m_objGone += new ObjectGone(m_speed_m_objGone);
            m_blackOut.m_objGone += new ObjectGone(m_blackOut_m_objGone);
            m_inverse.m_objGone += new ObjectGone(m_inverse_m_objGone);

            // Hidden until started, so Draw skips them and only the started object or chained
            // partner appears.
            m_pink.m_drawTexture = false;
            m_turq.m_drawTexture = false;
            m_green.m_drawTexture = false;
            m_stone.m_drawTexture = false;
            m_speed.m_drawTexture = false;
            m_blackOut.m_drawTexture = false;
            m_inverse.m_drawTexture = false;
            // Only the four monkify icons get rotation 0; the block objects keep their constructed
            // rotation.
            m_stone.SetRotation(0);
            m_speed.SetRotation(0);
            m_blackOut.SetRotation(0);
            m_inverse.SetRotation(0);
        }

        /// <summary>
        /// Last link of the black-out chain: the inverse flag is set before ChangeBehavior replaces
        /// this behavior, so the power is enabled when grid filling resumes.
        /// </summary>
        void m_inverse_m_objGone()
        {
            Monkify.inverseEnabled = true;
            m_gameScreen.ChangeBehavior(new FillGridGameScreenBehavior(m_gameScreen, m_gameScreen.m_startLines));
        }

        /// <summary>
        /// The two-power unlocks chain: black-out finishing starts inverse, and only inverse
        /// finishing hands control back.
        /// </summary>
        void m_blackOut_m_objGone()
        {
            Monkify.blackOutEnabled = true;
            m_inverse.Start(false);
            m_inverse.m_drawTexture = true;
            GameManager.audio.PlaySound("Magic Wand");
        }

        /// <summary>
        /// Last link of the stone chain, mirroring the inverse handler: enable speed, then refill
        /// the grid from m_startLines.
        /// </summary>
        void m_speed_m_objGone()
        {
            Monkify.speedEnabled = true;
            m_gameScreen.ChangeBehavior(new FillGridGameScreenBehavior(m_gameScreen, m_gameScreen.m_startLines));
        }

        /// <summary>
        /// Stone finishing starts speed in the same way; speed finishing ends the sequence.
        /// </summary>
        void m_stone_m_objGone()
        {
            Monkify.stoneEnabled = true;
            m_speed.Start(false);
            m_speed.m_drawTexture = true;
            GameManager.audio.PlaySound("Magic Wand");
        }

        /// <summary>
        /// Block rewards set no Monkify flag here; finishing only returns the screen to grid
        /// filling.
        /// </summary>
        void m_green_m_objGone()
        {
            m_gameScreen.ChangeBehavior(new FillGridGameScreenBehavior(m_gameScreen, m_gameScreen.m_startLines));
        }

        void m_turq_m_objGone()
        {
            m_gameScreen.ChangeBehavior(new FillGridGameScreenBehavior(m_gameScreen, m_gameScreen.m_startLines));
        }

        void m_pink_m_objGone()
        {
            m_gameScreen.ChangeBehavior(new FillGridGameScreenBehavior(m_gameScreen, m_gameScreen.m_startLines));
        }

        /// <summary>
        /// At most one branch runs, since m_currType holds a single value; for the paired types
        /// only the first object starts here and the second is started by its predecessor's gone
        /// handler.
        /// </summary>
        public override void Enter()
        {
            base.Enter();


            if (m_currType == UnlockableTypes.PinkBlocks)
            {
                // Block rewards pass true to Start while every monkify icon passes false, both
                // here and in the chained handlers.
                m_pink.Start(true);
                m_pink.m_drawTexture = true;
                GameManager.audio.PlaySound("Magic Wand");
            }
            if (m_currType == UnlockableTypes.TurqBlocks)
            {
                m_turq.Start(true);
                m_turq.m_drawTexture = true;
                GameManager.audio.PlaySound("Magic Wand");
            }
            if (m_currType == UnlockableTypes.GreenBlocks)
            {
                m_green.Start(true);
                m_green.m_drawTexture = true;
                GameManager.audio.PlaySound("Magic Wand");
            }
            if (m_currType == UnlockableTypes.StoneAndSpeedMonkify)
            {
                m_stone.Start(false);
                m_stone.m_drawTexture = true;
                GameManager.audio.PlaySound("Magic Wand");
            }
            if (m_currType == UnlockableTypes.BlackOutAndInverseMonkify)
            {
                m_blackOut.Start(false);
                m_blackOut.m_drawTexture = true;
                GameManager.audio.PlaySound("Magic Wand");
            }
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            // All objects are updated every frame; hidden ones that were never started run their
            // NullBehavior, which does nothing.
            m_pink.Update(gameTime);
            m_turq.Update(gameTime);
            m_green.Update(gameTime);
            m_stone.Update(gameTime);
            m_speed.Update(gameTime);
            m_blackOut.Update(gameTime);
            m_inverse.Update(gameTime);
        }

        /// <summary>
        /// No Begin or End is called here, so the caller must supply a batch already begun; block
        /// rewards use the "New Color" label and powers use "New Monkify".
        /// </summary>
        public void Draw(SpriteBatch sprBatch)
        {
            if (m_pink.m_drawTexture)
                m_pink.Draw(sprBatch, "New Color", Color.White);
            if (m_turq.m_drawTexture)
                m_turq.Draw(sprBatch, "New Color", Color.White);
            if (m_green.m_drawTexture)
                m_green.Draw(sprBatch, "New Color", Color.White);
            if (m_stone.m_drawTexture)
                m_stone.Draw(sprBatch, "New Monkify", Color.White);
            if (m_speed.m_drawTexture)
                m_speed.Draw(sprBatch, "New Monkify", Color.White);
            if (m_blackOut.m_drawTexture)
                m_blackOut.Draw(sprBatch, "New Monkify", Color.White);
            if (m_inverse.m_drawTexture)
                m_inverse.Draw(sprBatch, "New Monkify", Color.White);
        }
    }
}
