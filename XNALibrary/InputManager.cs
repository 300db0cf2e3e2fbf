/*
 * Polls the keyboard, four gamepads and the touch panel on each Update, and keeps current and
 * previous snapshots so queries can tell a new press from a held one. Update must run each frame
 * before any query. It moves every current state into its previous slot, then reads fresh states,
 * and every pressed, released or threshold-crossing test compares those two. Thumbstick position
 * helpers return Y negated, so pushing up gives a negative value. The timed D-pad and thumbstick
 * methods keep one counter per direction, shared by all players and overloads, which fires on the
 * first held call and then repeats at a fixed interval of calls.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace XNALibrary
{
    /// <summary>
    /// As a GameComponent its Update is driven by the game loop once it is in the game's
    /// Components, and every query reads whatever the last Update stored.
    /// </summary>
    public class InputManager : GameComponent
    {
        // Keeps track of the current and previous keyboard state
        private KeyboardState[] keyboardState;
        /// <summary>
        /// Each array has one slot per PlayerIndex, indexed by its integer value 0 to 3. The prev
        /// arrays hold the states from the Update before the latest one.
        /// </summary>
        private KeyboardState[] prevKeyboardState;

        // Keeps track of the current and previous controller state
        private GamePadState[] gamePads;
        private GamePadState[] prevGamePads;

        // Timers
        private int thumbStickUpTimer = 15, thumbStickDownTimer = 15, thumbStickLeftTimer = 15, thumbStickRightTimer = 15,
                    dPadUpTimer = 15, dPadDownTimer = 15, dPadLeftTimer = 15, dPadRightTimer = 15;

        public enum MouseButton
        {
            Left,
            Middle,
            Right
        }

        // Keeps track of the current touch states
        private TouchCollection touches;

        /// <summary>
        /// Constructs the component by initializing the arrays and the starting gamestates
        /// </summary>
        public InputManager(Game game)
            : base(game)
        {
            // Constructs a new controller
            gamePads = new GamePadState[4];
            prevGamePads = new GamePadState[4];

            // Only the previous arrays are filled here. keyboardState and gamePads keep default
            // values until the first Update, which copies those defaults into the previous slots
            // before polling.
            prevGamePads[0] = GamePad.GetState(PlayerIndex.One);
            prevGamePads[1] = GamePad.GetState(PlayerIndex.Two);
            prevGamePads[2] = GamePad.GetState(PlayerIndex.Three);
            prevGamePads[3] = GamePad.GetState(PlayerIndex.Four);

            // Constructs a new keyboard
            keyboardState = new KeyboardState[4];
            prevKeyboardState = new KeyboardState[4];

            // Keyboard status
            prevKeyboardState[0] = Keyboard.GetState(PlayerIndex.One);
            prevKeyboardState[1] = Keyboard.GetState(PlayerIndex.Two);
            prevKeyboardState[2] = Keyboard.GetState(PlayerIndex.Three);
            prevKeyboardState[3] = Keyboard.GetState(PlayerIndex.Four);
        }

        /// <summary>
        /// Updates the gamestates
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Current must be copied into previous before the new poll. In the other order both
            // slots would hold the same state, and every pressed or released test would return
            // false.
            prevKeyboardState[0] = keyboardState[0];
            prevKeyboardState[1] = keyboardState[1];
            prevKeyboardState[2] = keyboardState[2];
            prevKeyboardState[3] = keyboardState[3];

            keyboardState[0] = Keyboard.GetState(PlayerIndex.One);
            keyboardState[1] = Keyboard.GetState(PlayerIndex.Two);
            keyboardState[2] = Keyboard.GetState(PlayerIndex.Three);
            keyboardState[3] = Keyboard.GetState(PlayerIndex.Four);

            prevGamePads[0] = gamePads[0];
            prevGamePads[1] = gamePads[1];
            prevGamePads[2] = gamePads[2];
            prevGamePads[3] = gamePads[3];

            gamePads[0] = GamePad.GetState(PlayerIndex.One);
            gamePads[1] = GamePad.GetState(PlayerIndex.Two);
            gamePads[2] = GamePad.GetState(PlayerIndex.Three);
            gamePads[3] = GamePad.GetState(PlayerIndex.Four);

            // Update touch states
            touches = TouchPanel.GetState();

            base.Update(gameTime);
        }

        /// <summary>
        /// Reads the state from the last Update, so an unplugged controller still reports connected
        /// until Update runs again.
        /// </summary>
        public bool GamePadConnected(PlayerIndex playerIndex)
        {
            // Returns true if the controller is still connected.
            return gamePads[(int)playerIndex].IsConnected;
        }

        /// <summary>
        /// True only on the Update where the button went from up to down. Holding it returns false
        /// on later frames; IsButtonDown is the held-state check.
        /// </summary>
        public bool ButtonPressed(PlayerIndex playerIndex, Buttons button)
        {
            if (gamePads[(int)playerIndex].IsButtonDown(button) && prevGamePads[(int)playerIndex].IsButtonUp(button))
                return true;

            return false;
        }

        /// <summary>
        /// Level check on the latest state: true on every frame the button is held.
        /// </summary>
        public bool IsButtonDown(PlayerIndex playerIndex, Buttons button)
        {
            if (gamePads[(int)playerIndex].IsButtonDown(button))
                return true;

            return false;
        }

        /// <summary>
        /// Auto-repeat for a held D-pad direction. The timer rests at 15 while released, so the
        /// first held call raises it to 16, returns true at once and resets it to 0; it then takes
        /// 16 more held calls to pass 15 again. Held for 40 calls, it fires on calls 1, 17 and 33.
        /// The count advances per call, not per frame, and one timer serves every player and the
        /// duration overload.
        /// </summary>
        public bool DPadTimedUp(PlayerIndex playerIndex)
        {
            // Goes through the GameManager.input instance rather than this object, so the held
            // test uses that instance's stored states.
            if (GameManager.input.IsButtonDown(playerIndex, Buttons.DPadUp))
                dPadUpTimer++;
            else
                dPadUpTimer = 15;

            if (dPadUpTimer > 15)
            {
                dPadUpTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Same repeat scheme as DPadTimedUp, for DPadDown, using dPadDownTimer.
        /// </summary>
        public bool DPadTimedDown(PlayerIndex playerIndex)
        {
            if (GameManager.input.IsButtonDown(playerIndex, Buttons.DPadDown))
                dPadDownTimer++;
            else
                dPadDownTimer = 15;

            if (dPadDownTimer > 15)
            {
                dPadDownTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Same repeat scheme as DPadTimedUp, for DPadLeft, using dPadLeftTimer.
        /// </summary>
        public bool DPadTimedLeft(PlayerIndex playerIndex)
        {
            if (GameManager.input.IsButtonDown(playerIndex, Buttons.DPadLeft))
                dPadLeftTimer++;
            else
                dPadLeftTimer = 15;

            if (dPadLeftTimer > 15)
            {
                dPadLeftTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Same repeat scheme as DPadTimedUp, for DPadRight, using dPadRightTimer.
        /// </summary>
        public bool DPadTimedRight(PlayerIndex playerIndex)
        {
            if (GameManager.input.IsButtonDown(playerIndex, Buttons.DPadRight))
                dPadRightTimer++;
            else
                dPadRightTimer = 15;

            if (dPadRightTimer > 15)
            {
                dPadRightTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Like DPadTimedUp with duration in place of 15. Release resets the timer to duration, so
        /// the first held call fires; after that it repeats every duration + 1 calls. With duration
        /// 5, held calls 1, 7 and 13 return true.
        /// </summary>
        public bool DPadTimedUp(PlayerIndex playerIndex, int duration)
        {
            if (GameManager.input.IsButtonDown(playerIndex, Buttons.DPadUp))
                dPadUpTimer++;
            else
                dPadUpTimer = duration;

            if (dPadUpTimer > duration)
            {
                dPadUpTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Duration form of DPadTimedDown; it shares dPadDownTimer with the fixed overload.
        /// </summary>
        public bool DPadTimedDown(PlayerIndex playerIndex, int duration)
        {
            if (GameManager.input.IsButtonDown(playerIndex, Buttons.DPadDown))
                dPadDownTimer++;
            else
                dPadDownTimer = duration;

            if (dPadDownTimer > duration)
            {
                dPadDownTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Duration form of DPadTimedLeft; it shares dPadLeftTimer with the fixed overload.
        /// </summary>
        public bool DPadTimedLeft(PlayerIndex playerIndex, int duration)
        {
            if (GameManager.input.IsButtonDown(playerIndex, Buttons.DPadLeft))
                dPadLeftTimer++;
            else
                dPadLeftTimer = duration;

            if (dPadLeftTimer > duration)
            {
                dPadLeftTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Duration form of DPadTimedRight; it shares dPadRightTimer with the fixed overload.
        /// </summary>
        public bool DPadTimedRight(PlayerIndex playerIndex, int duration)
        {
            if (GameManager.input.IsButtonDown(playerIndex, Buttons.DPadRight))
                dPadRightTimer++;
            else
                dPadRightTimer = duration;

            if (dPadRightTimer > duration)
            {
                dPadRightTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns the stick from the latest state with Y negated, so pushing up gives a negative
        /// Y, while X is unchanged and right is positive. XNA sticks range from -1 to 1 on each
        /// axis.
        /// </summary>
        public Vector2 ThumbStickPosition(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return new Vector2(gamePads[(int)playerIndex].ThumbSticks.Right.X, -gamePads[(int)playerIndex].ThumbSticks.Right.Y);
            else
                return new Vector2(gamePads[(int)playerIndex].ThumbSticks.Left.X, -gamePads[(int)playerIndex].ThumbSticks.Left.Y);
        }

        public float ThumbStickPositionX(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return gamePads[(int)playerIndex].ThumbSticks.Right.X;
            else
                return gamePads[(int)playerIndex].ThumbSticks.Left.X;
        }

        /// <summary>
        /// Negated like ThumbStickPosition: a full push up returns -1.
        /// </summary>
        public float ThumbStickPositionY(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return -gamePads[(int)playerIndex].ThumbSticks.Right.Y;
            else
                return -gamePads[(int)playerIndex].ThumbSticks.Left.Y;
        }

        /// <summary>
        /// Same as ThumbStickPosition but read from the previous Update's state, for comparison
        /// with the current one.
        /// </summary>
        public Vector2 PrevThumbStickPosition(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return new Vector2(prevGamePads[(int)playerIndex].ThumbSticks.Right.X, -prevGamePads[(int)playerIndex].ThumbSticks.Right.Y);
            else
                return new Vector2(prevGamePads[(int)playerIndex].ThumbSticks.Left.X, -prevGamePads[(int)playerIndex].ThumbSticks.Left.Y);
        }

        public float PrevThumbStickPositionX(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return prevGamePads[(int)playerIndex].ThumbSticks.Right.X;
            else
                return prevGamePads[(int)playerIndex].ThumbSticks.Left.X;
        }

        public float PrevThumbStickPositionY(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return -prevGamePads[(int)playerIndex].ThumbSticks.Right.Y;
            else
                return -prevGamePads[(int)playerIndex].ThumbSticks.Left.Y;
        }

        /// <summary>
        /// Checks if a thumb stick moves above a certain tolerance
        /// </summary>
        /// <param name="playerIndex">Which player (controller) to check</param>
        /// <param name="isRightStick">If the player is controlling the right thumbstick</param>
        /// <param name="tolerance">The radius threshhold required</param>
        public bool ThumbStickUp(PlayerIndex playerIndex, bool isRightStick, float tolerance)
        {
            // The sign of the caller's tolerance is ignored, so -0.5 becomes 0.5, and anything
            // above 1 is clamped to 1.
            tolerance = Math.Abs(tolerance);
            tolerance = MathHelper.Clamp(tolerance, 0.0f, 1.0f);

            // Y is flipped back, so up is positive. This fires only on the frame it reaches the
            // threshold from below it. Staying past it returns false.
            if (-ThumbStickPositionY(playerIndex, isRightStick) >= tolerance &&
                 -PrevThumbStickPositionY(playerIndex, isRightStick) < tolerance)
            { 
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if a thumb stick moves below a certain tolerance
        /// </summary>
        /// <param name="playerIndex">Which player (controller) to check</param>
        /// <param name="isRightStick">If the player is controlling the right thumbstick</param>
        /// <param name="tolerance">The radius threshhold required</param>
        public bool ThumbStickDown(PlayerIndex playerIndex, bool isRightStick, float tolerance)
        {
            // Any tolerance becomes a negative threshold in [-1, 0]: 0.3 and -0.3 both become
            // -0.3.
            tolerance = -Math.Abs(tolerance);
            tolerance = MathHelper.Clamp(tolerance,-1.0f, 0.0f);

            // Y is flipped back, so down is negative. This fires only on the frame it reaches the
            // threshold from above it. Staying past it returns false.
            if (-ThumbStickPositionY(playerIndex, isRightStick) <= tolerance &&
                 -PrevThumbStickPositionY(playerIndex, isRightStick) > tolerance)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fires on the Update where X first reaches the negated tolerance from above. With
        /// tolerance 0.5, previous X -0.3 and current X -0.6 return true. A following frame at -0.7
        /// returns false because previous is already past.
        /// </summary>
        public bool ThumbStickLeft(PlayerIndex playerIndex, bool isRightStick, float tolerance)
        {
            tolerance = -Math.Abs(tolerance);
            tolerance = MathHelper.Clamp(tolerance, -1.0f, 0.0f);

            if (ThumbStickPositionX(playerIndex, isRightStick) <= tolerance &&
                 PrevThumbStickPositionX(playerIndex, isRightStick) > tolerance)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirror of ThumbStickLeft: tolerance becomes positive in [0, 1], and X must cross it from
        /// below on this frame.
        /// </summary>
        public bool ThumbStickRight(PlayerIndex playerIndex, bool isRightStick, float tolerance)
        {
            tolerance = Math.Abs(tolerance);
            tolerance = MathHelper.Clamp(tolerance, 0.0f, 1.0f);

            if (ThumbStickPositionX(playerIndex, isRightStick) >= tolerance &&
                 PrevThumbStickPositionX(playerIndex, isRightStick) < tolerance)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Repeat-timer test for an up push. Because Y is flipped, a value below -0.9 means the
        /// stick is pushed up past 0.9. Timing matches DPadTimedUp: it fires on the first call past
        /// the threshold and then every 16 calls, using the one thumbStickUpTimer.
        /// </summary>
        public bool ThumbStickTimedUp(PlayerIndex playerIndex, bool isRightStick)
        {
            if (ThumbStickPositionY(playerIndex, isRightStick) < -0.9f)
                thumbStickUpTimer++;
            else
                thumbStickUpTimer = 15;

            if (thumbStickUpTimer > 15)
            {
                thumbStickUpTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// In flipped units, Y above 0.9 means the stick is pushed down past 0.9.
        /// </summary>
        public bool ThumbStickTimedDown(PlayerIndex playerIndex, bool isRightStick)
        {
            if (ThumbStickPositionY(playerIndex, isRightStick) > 0.9f)
                thumbStickDownTimer++;
            else
                thumbStickDownTimer = 15;

            if (thumbStickDownTimer > 15)
            {
                thumbStickDownTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// X below -0.9 counts as held left; timing as in ThumbStickTimedUp.
        /// </summary>
        public bool ThumbStickTimedLeft(PlayerIndex playerIndex, bool isRightStick)
        {
            if (ThumbStickPositionX(playerIndex, isRightStick) < -0.9f)
                thumbStickLeftTimer++;
            else
                thumbStickLeftTimer = 15;

            if (thumbStickLeftTimer > 15)
            {
                thumbStickLeftTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// X above 0.9 counts as held right; timing as in ThumbStickTimedUp.
        /// </summary>
        public bool ThumbStickTimedRight(PlayerIndex playerIndex, bool isRightStick)
        {
            if (ThumbStickPositionX(playerIndex, isRightStick) > 0.9f)
                thumbStickRightTimer++;
            else
                thumbStickRightTimer = 15;

            if (thumbStickRightTimer > 15)
            {
                thumbStickRightTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Caller-set repeat interval. Reset and firing follow DPadTimedUp(playerIndex, duration),
        /// and it shares thumbStickUpTimer with the other ThumbStickTimedUp overloads.
        /// </summary>
        public bool ThumbStickTimedUp(PlayerIndex playerIndex, bool isRightStick, int duration)
        {
            if (ThumbStickPositionY(playerIndex, isRightStick) < -0.9f)
                thumbStickUpTimer++;
            else
                thumbStickUpTimer = duration;

            if (thumbStickUpTimer > duration)
            {
                thumbStickUpTimer = 0;
                return true;
            }
            else
                return false;
        }

        public bool ThumbStickTimedDown(PlayerIndex playerIndex, bool isRightStick, int duration)
        {
            if (ThumbStickPositionY(playerIndex, isRightStick) > 0.9f)
                thumbStickDownTimer++;
            else
                thumbStickDownTimer = duration;

            if (thumbStickDownTimer > duration)
            {
                thumbStickDownTimer = 0;
                return true;
            }
            else
                return false;
        }

        public bool ThumbStickTimedLeft(PlayerIndex playerIndex, bool isRightStick, int duration)
        {
            if (ThumbStickPositionX(playerIndex, isRightStick) < -0.9f)
                thumbStickLeftTimer++;
            else
                thumbStickLeftTimer = duration;

            if (thumbStickLeftTimer > duration)
            {
                thumbStickLeftTimer = 0;
                return true;
            }
            else
                return false;
        }

        public bool ThumbStickTimedRight(PlayerIndex playerIndex, bool isRightStick, int duration)
        {
            if (ThumbStickPositionX(playerIndex, isRightStick) > 0.9f)
                thumbStickRightTimer++;
            else
                thumbStickRightTimer = duration;

            if (thumbStickRightTimer > duration)
            {
                thumbStickRightTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Tolerance is used as given, in flipped-Y units, and is not normalized as in
        /// ThumbStickUp. An up threshold therefore needs a negative value: -0.5 counts a push past
        /// 0.5 upward, while 0.5 would also count a stick at rest as held.
        /// </summary>
        public bool ThumbStickTimedUp(PlayerIndex playerIndex, bool isRightStick, int duration, float tolerance)
        {
            if (ThumbStickPositionY(playerIndex, isRightStick) < tolerance)
                thumbStickUpTimer++;
            else
                thumbStickUpTimer = duration;

            if (thumbStickUpTimer > duration)
            {
                thumbStickUpTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Down is positive in flipped units, so a positive tolerance sets how far down counts as
        /// held.
        /// </summary>
        public bool ThumbStickTimedDown(PlayerIndex playerIndex, bool isRightStick, int duration, float tolerance)
        {
            if (ThumbStickPositionY(playerIndex, isRightStick) > tolerance)
                thumbStickDownTimer++;
            else
                thumbStickDownTimer = duration;

            if (thumbStickDownTimer > duration)
            {
                thumbStickDownTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// X is compared with less-than, so a negative tolerance sets how far left counts as held.
        /// </summary>
        public bool ThumbStickTimedLeft(PlayerIndex playerIndex, bool isRightStick, int duration, float tolerance)
        {
            if (ThumbStickPositionX(playerIndex, isRightStick) < tolerance)
                thumbStickLeftTimer++;
            else
                thumbStickLeftTimer = duration;

            if (thumbStickLeftTimer > duration)
            {
                thumbStickLeftTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// X must exceed tolerance, so a positive value sets how far right counts as held.
        /// </summary>
        public bool ThumbStickTimedRight(PlayerIndex playerIndex, bool isRightStick, int duration, float tolerance)
        {
            if (ThumbStickPositionX(playerIndex, isRightStick) > tolerance)
                thumbStickRightTimer++;
            else
                thumbStickRightTimer = duration;

            if (thumbStickRightTimer > duration)
            {
                thumbStickRightTimer = 0;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Change in stick position between the previous and latest Update. The X term is current
        /// minus previous. The Y term, -prev.Y - -cur.Y, reduces to current raw Y minus previous
        /// raw Y, so it is not flipped like ThumbStickPosition: raw Y moving from 0.2 to 0.5,
        /// upward, gives +0.3.
        /// </summary>
        public Vector2 ThumbStickSpeed(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
            {
                return new Vector2(gamePads[(int)playerIndex].ThumbSticks.Right.X - prevGamePads[(int)playerIndex].ThumbSticks.Right.X,
                                 -prevGamePads[(int)playerIndex].ThumbSticks.Right.Y - -gamePads[(int)playerIndex].ThumbSticks.Right.Y);
            }                                                  
            else                                               
            {                                                  
                return new Vector2(gamePads[(int)playerIndex].ThumbSticks.Left.X - prevGamePads[(int)playerIndex].ThumbSticks.Left.X,
                                 -prevGamePads[(int)playerIndex].ThumbSticks.Left.Y - -gamePads[(int)playerIndex].ThumbSticks.Left.Y);
            }
        }

        public float ThumbStickSpeedX(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
            {
                return gamePads[(int)playerIndex].ThumbSticks.Right.X - prevGamePads[(int)playerIndex].ThumbSticks.Right.X;
            }
            else
            {
                return gamePads[(int)playerIndex].ThumbSticks.Left.X - prevGamePads[(int)playerIndex].ThumbSticks.Left.X;
            }
        }

        /// <summary>
        /// Same Y difference as ThumbStickSpeed: positive when the stick moves up.
        /// </summary>
        public float ThumbStickSpeedY(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
            {
                return -prevGamePads[(int)playerIndex].ThumbSticks.Right.Y - -gamePads[(int)playerIndex].ThumbSticks.Right.Y;
            }
            else
            {
                return -prevGamePads[(int)playerIndex].ThumbSticks.Left.Y - -gamePads[(int)playerIndex].ThumbSticks.Left.Y;
            }
        }

        /// <summary>
        /// Returns how far the trigger is pulled in the latest state, from 0 when released to 1
        /// when fully pulled.
        /// </summary>
        public float TriggerPosition(PlayerIndex playerIndex, bool isRightTrigger)
        {
            if (isRightTrigger)
                return gamePads[(int)playerIndex].Triggers.Right;
            else if (!isRightTrigger)
                return gamePads[(int)playerIndex].Triggers.Left;
            else
                return 1.0f;
        }

        /// <summary>
        /// Checks if the player is pressing the specified key
        /// </summary>
        public bool IsKeyDown(Keys key)
        {
            // Keyboard overloads without a PlayerIndex read player one's slot.
            return IsKeyDown(PlayerIndex.One, key);
        }

        /// <summary>
        /// Checks if the specified player is pressing the specified key
        /// </summary>
        public bool IsKeyDown(PlayerIndex index, Keys key)
        {
            if (keyboardState[(int)index].IsKeyDown(key))
                return true;

            return false;
        }

        /// <summary>
        /// Checks if the specified key is being held
        /// </summary>
        public bool IsHoldingKey(Keys key)
        {
            return IsHoldingKey(PlayerIndex.One, key);
        }

        /// <summary>
        /// Checks if the specified player is holding down the specified key
        /// </summary>
        public bool IsHoldingKey(PlayerIndex index, Keys key)
        {
            // True on each later Update for as long as the key stays down. The Update on which it
            // is first pressed returns false.
            if (keyboardState[(int)index].IsKeyDown(key) &&
                prevKeyboardState[(int)index].IsKeyDown(key))
                return true;

            return false;
        }

        /// <summary>
        /// Checks if the player is pressing a new key
        /// </summary>
        public bool KeyPressed(Keys key)
        {
            return KeyPressed(PlayerIndex.One, key);
        }

        /// <summary>
        /// Checks if the current player is pressing a new key
        /// </summary>
        public bool KeyPressed(PlayerIndex index, Keys key)
        {
            // Edge test: down now and up on the previous Update, so it is true for one Update per
            // press.
            if (keyboardState[(int)index].IsKeyDown(key) &&
                prevKeyboardState[(int)index].IsKeyUp(key))
                return true;

            return false;
        }

        /// <summary>
        /// Checks if the player no longer pressing the key
        /// </summary>
        public bool KeyReleased(Keys key)
        {
            return KeyReleased(PlayerIndex.One, key);
        }

        /// <summary>
        /// Checks if the current player is no longer pressing the key
        /// </summary>
        public bool KeyReleased(PlayerIndex index, Keys key)
        {
            // True only on the one Update right after the key is let go.
            if (keyboardState[(int)index].IsKeyUp(key) &&
                prevKeyboardState[(int)index].IsKeyDown(key))
                return true;

            return false;
        }

        /// <summary>
        /// Counts touch locations in any state, from the TouchPanel.GetState call made in Update.
        /// </summary>
        public bool IsTouching()
        {
            if (touches.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// The index must be 0 to Count - 1, or the result is false. It is true only while that
        /// location's state is Pressed, which the touch panel reports for a new contact.
        /// </summary>
        public bool TouchPressed(int touch)
        {
            if (touches.Count > touch && touch >= 0)
            {
                if (touches[touch].State == TouchLocationState.Pressed)
                    return true;
                else
                    return false;
            }
            else
            return false;
        }

        public int TouchCount()
        {
            return (touches.Count);
        }

        /// <summary>
        /// Returns the collection stored by Update; it changes only when Update runs again.
        /// </summary>
        public TouchCollection GetTouches()
        {
            return touches;
        }

        /// <summary>
        /// Returns Vector2.Zero when the index is not less than Count.
        /// </summary>
        public Vector2 TouchPosition(int touch)
        {
            if (touches.Count > touch)
                return touches[touch].Position;
            else
                return Vector2.Zero;
        }

        /// <summary>
        /// Checks if a new touch is pressed inside the rectangle
        /// </summary>
        public bool TouchedButton(Rectangle hitTest)
        {
            // Returns true for the first Pressed touch found inside hitTest. Positions are
            // truncated to integers before Rectangle.Contains, so an X of 99.7 is tested as 99.
            for (int i = 0; i < touches.Count; i++)
            {
                if (touches[i].State == TouchLocationState.Pressed)
                    if (hitTest.Contains((int)(touches[i].Position.X), (int)(touches[i].Position.Y)))
                        return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if any touch is inside the rectangle
        /// </summary>
        public bool TouchedIn(Rectangle hitTest)
        {
            // Like TouchedButton but ignores touch state, so a finger that is held or moving
            // inside the rectangle also counts.
            for (int i = 0; i < touches.Count; i++)
            {
                    if (hitTest.Contains((int)(touches[i].Position.X), (int)(touches[i].Position.Y)))
                        return true;
            }

            return false;
        }
    }
}
