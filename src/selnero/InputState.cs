/*
 * Reads the keyboard, the mouse and the four pads in Update, shifting each current state into its
 * last slot first, so every check compares this frame with the one before; checks only read these
 * fields and never consume a press, so two checks in one frame both see the same press. Pad checks
 * scan players One to Four and record in lastPlayer whoever pressed. AddVibration starts the
 * motors and a countdown that Update runs down, stopping the motors when it ends or when the game
 * is paused. Update must run once a frame before any check.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace selnero
{
    /// <summary>
    /// Reads the keyboard, the mouse and the pads of players One to Four once a frame and keeps the
    /// previous frame's states, so every check is a new press: down now, up last frame. The keyboard
    /// and mouse count as the controlling player, or player One.
    /// </summary>
    public class InputState
    {
        /// <summary>
        /// Public and writable, so a caller can set both frames' states directly without calling
        /// Update, as the tests do.
        /// </summary>
        public KeyboardState CurrentKeyboardState;
        public KeyboardState LastKeyboardState;
        public MouseState CurrentMouseState;
        public MouseState LastMouseState;
        /// <summary>
        /// Slot i holds pad (PlayerIndex)i, so 0 to 3 are players One to Four.
        /// </summary>
        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[4];
        public readonly GamePadState[] LastGamePadStates = new GamePadState[4];

        /// <summary>
        /// The player whose input came last.
        /// </summary>
        public PlayerIndex lastPlayer = PlayerIndex.One;

        /// <summary>
        /// Milliseconds left on each pad's motors.
        /// </summary>
        readonly double[] vibrationTime = new double[4];

        public InputState(Game game)
        {
        }

        /// <summary>
        /// A second call in the same frame copies the current state into the last one, so a press
        /// seen this frame stops counting as new.
        /// </summary>
        public void Update(GameTime gameTime, bool isPause)
        {
            // Last is copied before the new read; the other order would leave both slots holding
            // this frame.
            LastKeyboardState = CurrentKeyboardState;
            CurrentKeyboardState = Keyboard.GetState();
            LastMouseState = CurrentMouseState;
            CurrentMouseState = Mouse.GetState();

            for (int i = 0; i < 4; i++)
            {
                LastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

                // A pad with no time left is skipped, so its motors are not set again each frame.
                if (vibrationTime[i] <= 0) continue;
                // Example: a duration of 500 at about 16.7 ms a frame reaches zero after 30
                // frames, and the motors stop.
                vibrationTime[i] -= gameTime.ElapsedGameTime.TotalMilliseconds;
                // Pausing zeroes the time rather than holding it, so vibration does not come back
                // after the pause.
                if (isPause || vibrationTime[i] <= 0)
                {
                    vibrationTime[i] = 0;
                    GamePad.SetVibration((PlayerIndex)i, 0, 0);
                }
            }
        }

        /// <summary>
        /// Duration is in milliseconds and replaces any time left. With zero or less, Update skips
        /// the pad, so left and right stay set until another call changes them.
        /// </summary>
        public void AddVibration(PlayerIndex player, int duration, float left, float right)
        {
            vibrationTime[(int)player] = duration;
            GamePad.SetVibration(player, left, right);
        }

        public Vector2 MousePosition
        {
            get { return new Vector2(CurrentMouseState.X, CurrentMouseState.Y); }
        }

        /// <summary>
        /// True only on the frame the button goes down; holding it gives false from the next frame.
        /// </summary>
        public bool OnPressMouseLeftButton()
        {
            return CurrentMouseState.LeftButton == ButtonState.Pressed
                && LastMouseState.LeftButton == ButtonState.Released;
        }

        /// <summary>
        /// A new key press, with Shift held (shift true) or not held (false).
        /// </summary>
        public bool OnPressShift(Keys key, bool shift)
        {
            PlayerIndex player;
            // Either Shift key counts.
            bool isShift = CurrentKeyboardState.IsKeyDown(Keys.LeftShift) || CurrentKeyboardState.IsKeyDown(Keys.RightShift);
            // When Shift does not match, onPress is not called, so lastPlayer is left as it was; a
            // match credits the key to player One.
            return isShift == shift && onPress(key, null, out player);
        }

        /// <summary>
        /// The keyboard has no player of its own: a press is credited to controllingPlayer, or One
        /// when it is null. playerIndex is set even when the result is false.
        /// </summary>
        public bool onPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            if (CurrentKeyboardState.IsKeyDown(key) && LastKeyboardState.IsKeyUp(key))
            {
                lastPlayer = playerIndex;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A new pad press by the controlling player, or by any player when it is null.
        /// </summary>
        public bool onPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // The first pad with a new press wins, so when two players press in the same frame the
            // lower index is reported.
            for (int i = 0; i < 4; i++)
            {
                playerIndex = (PlayerIndex)i;
                if (controllingPlayer.HasValue && controllingPlayer.Value != playerIndex) continue;

                if (CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button))
                {
                    lastPlayer = playerIndex;
                    return true;
                }
            }
            // With no press, playerIndex falls back the same way the key overload does, so the out
            // value is always set.
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return false;
        }

        public bool onPress(Buttons button)
        {
            PlayerIndex player;
            return onPress(button, null, out player);
        }

        /// <summary>
        /// Checks stop at the first true one and playerIndex comes from it; pad buttons are tried
        /// before keys, so a pad press in the same frame as Enter reports the pad's player.
        /// </summary>
        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return onPress(Buttons.A, controllingPlayer, out playerIndex)
                || onPress(Buttons.Start, controllingPlayer, out playerIndex)
                || onPress(Keys.Enter, controllingPlayer, out playerIndex)
                || onPress(Keys.Space, controllingPlayer, out playerIndex);
        }

        public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return onPress(Buttons.B, controllingPlayer, out playerIndex)
                || onPress(Buttons.Back, controllingPlayer, out playerIndex)
                || onPress(Keys.Escape, controllingPlayer, out playerIndex);
        }

        /// <summary>
        /// Start, Back and Escape also count for select or cancel, so a screen that checks both in
        /// one frame sees the same press twice.
        /// </summary>
        public bool IsPauseGame(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return onPress(Buttons.Start, controllingPlayer, out playerIndex)
                || onPress(Buttons.Back, controllingPlayer, out playerIndex)
                || onPress(Keys.Escape, controllingPlayer, out playerIndex);
        }

        /// <summary>
        /// The stick direction is read as a button, so pushing the stick counts only on the frame
        /// it first registers.
        /// </summary>
        public bool IsUp(PlayerIndex? controllingPlayer)
        {
            return IsDirection(Buttons.DPadUp, Buttons.LeftThumbstickUp, Keys.Up, controllingPlayer);
        }

        public bool IsDown(PlayerIndex? controllingPlayer)
        {
            return IsDirection(Buttons.DPadDown, Buttons.LeftThumbstickDown, Keys.Down, controllingPlayer);
        }

        public bool IsLeft(PlayerIndex? controllingPlayer)
        {
            return IsDirection(Buttons.DPadLeft, Buttons.LeftThumbstickLeft, Keys.Left, controllingPlayer);
        }

        public bool IsRight(PlayerIndex? controllingPlayer)
        {
            return IsDirection(Buttons.DPadRight, Buttons.LeftThumbstickRight, Keys.Right, controllingPlayer);
        }

        bool IsDirection(Buttons dpad, Buttons stick, Keys key, PlayerIndex? controllingPlayer)
        {
            // The player is thrown away, but onPress still updates lastPlayer.
            PlayerIndex player;
            return onPress(dpad, controllingPlayer, out player)
                || onPress(stick, controllingPlayer, out player)
                || onPress(key, controllingPlayer, out player);
        }
    }
}
