/*
 * Animates an unlocked object in two phases. While scaling up, its text is shown and its scale
 * grows by 0.004 per call until the X scale reaches the final scale. Then the text is hidden, and
 * on each call the object optionally shrinks by 0.03, turns by 0.5 and moves 15 units toward the
 * final target. On arrival its texture is hidden and Finish is called. With the default final
 * scale of One, an object starting at scale 1 reaches 1.004 on the first call, so it switches to
 * Flyoff and moves in that same call.
 */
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
    public class UnlockableObjectBehavior : Behavior
    {
        private enum ObjectState
        {
            ScaleUp,
            Flyoff,
            None
        }

        private UnlockableObject m_myObject;
        /// <summary>
        /// Stays false with the two-argument constructor, so the object then keeps its full size
        /// while it flies off.
        /// </summary>
        private bool m_scaleDown;
        private Vector2 m_finTarget = Vector2.Zero;
        private Vector2 m_finScale = Vector2.One;
        private ObjectState m_currState = ObjectState.ScaleUp;

        public UnlockableObjectBehavior(UnlockableObject obj, Vector2 finalTarget) :
            base(obj)
        {
            m_myObject = obj;
            m_finTarget = finalTarget;
        }

        public UnlockableObjectBehavior(UnlockableObject obj, Vector2 finalTarget, Vector2 finalScale, bool scaleDown)
            : base(obj)
        {
            m_myObject = obj;
            m_finTarget = finalTarget;
            m_finScale = finalScale;
            m_scaleDown = scaleDown;
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
            if (m_currState == ObjectState.ScaleUp)
            {
                m_myObject.m_drawString = true;
                // Growing from scale 0.5 to a final scale of 1, for example, takes 125 calls.
                m_myObject.SetScale(m_myObject.GetScale() + new Vector2(0.004f));
                if (m_myObject.GetScale().X >= m_finScale.X)
                {
                    m_currState = ObjectState.Flyoff;
                }
            }
            if (m_currState == ObjectState.Flyoff)
            {
                m_myObject.m_drawString = false;
                if (m_scaleDown)
                    m_myObject.SetScale(m_myObject.GetScale() - new Vector2(0.03f));
                m_myObject.m_position = Movement.MoveTarget(m_myObject.m_position, m_finTarget, 15);
                m_myObject.SetRotation(m_myObject.GetRotation() + 0.5f);
                if (Movement.IsAtTarget(m_myObject.m_position, m_finTarget, 15))
                {
                    // None matches neither branch, so after Finish only base.Execute runs.
                    m_currState = ObjectState.None;
                    m_myObject.m_drawTexture = false;
                    m_myObject.Finish();
                }
            }
        }
    }
}
