/*
 * Drives InputState with no game by writing both frames' states directly and never calling Update,
 * so no device is read. The constructor's body is empty, so null is enough to build one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace selnero.Tests
{
    public class InputStateTests
    {
        readonly InputState input = new InputState(null);

        /// <summary>
        /// Last is the earlier frame and now the current one; a key counts as a new press only when
        /// it is in now and not in last.
        /// </summary>
        void Keyboard(Keys[] last, Keys[] now)
        {
            input.LastKeyboardState = new KeyboardState(last);
            input.CurrentKeyboardState = new KeyboardState(now);
        }

        [Fact]
        public void OnlyANewPressCountsAndSaysWhoseItWas()
        {
            PlayerIndex player;
            // Enter held in both frames is not a new press.
            Keyboard(new[] { Keys.Enter }, new[] { Keys.Enter });
            Assert.False(input.IsMenuSelect(null, out player));

            // Pad three has A down now and nothing last frame, since the last states still hold
            // their defaults.
            input.CurrentGamePadStates[2] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.A);
            // Restricted to player One, pad three's press is not seen.
            Assert.False(input.IsMenuSelect(PlayerIndex.One, out player));
            Assert.True(input.IsMenuSelect(null, out player));
            Assert.Equal(PlayerIndex.Three, player);
            Assert.Equal(PlayerIndex.Three, input.lastPlayer);
        }

        [Fact]
        public void DirectionsComeFromPadStickAndArrows()
        {
            // A left stick at (0, 1) is pushed up.
            input.CurrentGamePadStates[0] = new GamePadState(new Vector2(0, 1), Vector2.Zero, 0, 0, new Buttons[0]);
            Assert.True(input.IsUp(null));
            Assert.False(input.IsDown(null));

            Keyboard(new Keys[0], new[] { Keys.Left });
            Assert.True(input.IsLeft(null));
            Assert.False(input.IsRight(null));
        }

        [Fact]
        public void PadButtonsIgnoreKeysAndShiftIsChecked()
        {
            PlayerIndex player;
            Keyboard(new Keys[0], new[] { Keys.Y, Keys.H });
            // The Y key does not count as the pad's Y button.
            Assert.False(input.onPress(Buttons.Y));
            Assert.True(input.onPress(Keys.Y, null, out player));
            // Shift is not held, so asking for a press with Shift fails.
            Assert.False(input.OnPressShift(Keys.H, true));

            Keyboard(new Keys[0], new[] { Keys.LeftShift, Keys.H });
            Assert.True(input.OnPressShift(Keys.H, true));
            // With Shift held, asking for a press without it fails.
            Assert.False(input.OnPressShift(Keys.H, false));
        }
    }
}
