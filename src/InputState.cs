using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace AvatarWorkOut
{
       /// <summary>
       /// Holds one keyboard and one gamepad state per player slot for this update and the previous
       /// one. "New" presses are the difference between the two.
       /// </summary>
       public class InputState
    {
        /// <summary>
        /// Four slots, indexed by casting 0..3 to PlayerIndex. A larger value would index past
        /// PlayerIndex.Four.
        /// </summary>
        public const int MaxInputs = 4;

        // Current and last state buffers for each input type.
        public readonly KeyboardState[] CurrentKeyboardStates;
        public readonly GamePadState[] CurrentGamePadStates;

        public readonly KeyboardState[] LastKeyboardStates;
        public readonly GamePadState[] LastGamePadStates;

        // Constructs a new input state.
        public InputState()
        {
            CurrentKeyboardStates = new KeyboardState[MaxInputs];
            CurrentGamePadStates = new GamePadState[MaxInputs];

            LastKeyboardStates = new KeyboardState[MaxInputs];
            LastGamePadStates = new GamePadState[MaxInputs];
        }


        // Helper for checking if a key was newly pressed during this update
        // by any player.
        public bool IsNewKeyPress(Keys key)
        {
            // Returns on the first player whose key went down. It does not report which player
            // pressed it.
            for (int i = 0; i < MaxInputs; i++)
            {
                if (IsNewKeyPress(key, (PlayerIndex)i))
                    return true;
            }
            return false;
        }

        // Helper for checking if a key was newly pressed during this update. The
        // playerIndex parameter specifies which player to read input for.
        public bool IsNewKeyPress(Keys key, PlayerIndex playerIndex)
        {
            // True only on the update where the key goes from up to down. A held key reads false
            // afterwards. Before the first Update, both states are defaults with no keys down.
            return (CurrentKeyboardStates[(int)playerIndex].IsKeyDown(key) &&
                    LastKeyboardStates[(int)playerIndex].IsKeyUp(key));
        }

        // Helper for checking if a button was newly pressed during this update
        // by any player.
        public bool IsNewButtonPress(Buttons button)
        {
            for (int i = 0; i < MaxInputs; i++)
                if (IsNewButtonPress(button, (PlayerIndex)i))
                    return true;

            return false;
        }

        // Helper for checking if a button was newly pressed during this update.
        // The playerIndex parameter specifies which player to read input for.
        public bool IsNewButtonPress(Buttons button, PlayerIndex playerIndex)
        {

                // Same edge rule as keys: true only on the update the button goes down.
                return (CurrentGamePadStates[(int)playerIndex].IsButtonDown(button) &&
                        LastGamePadStates[(int)playerIndex].IsButtonUp(button));
        }


        // Helper for checking if a button is held down on any player's gamepad.
        public bool IsButtonHeld(Buttons button)
        {
            for (int i = 0; i < MaxInputs; i++)
                if (CurrentGamePadStates[i].IsButtonDown(button))
                    return true;

            return false;
        }


        // Helper for checking if a control is the menu select button on either
        // keyboard or gamepad. The playerIndex parameter specifies which player
        // to read input for.
        public bool IsMenuSelect(PlayerIndex playerIndex)
        {

                // A new Space, Enter, A or Start press from this player counts as select.
                return IsNewKeyPress(Keys.Space, playerIndex) ||
                       IsNewKeyPress(Keys.Enter, playerIndex) ||
                       IsNewButtonPress(Buttons.A, playerIndex) ||
                       IsNewButtonPress(Buttons.Start, playerIndex);
        }


        // Helper for checking if a control is the menu cancel button on either
        // keyboard or gamepad. The playerIndex parameter specifies which player
        // to read input for.
        public bool IsMenuCancel(PlayerIndex playerIndex)
        {
                return IsNewKeyPress(Keys.Escape, playerIndex) ||
                       IsNewButtonPress(Buttons.B, playerIndex);
        }

        // Convenience function for reading the state of a destop key, 360 button,
        // and Zune directional pad
        #region Functions

        public bool MenuUp
        {
            get
            {
                return IsNewKeyPress(Keys.Up) |
                   IsNewButtonPress(Buttons.DPadUp) |
                   IsNewButtonPress(Buttons.LeftThumbstickUp);
            }
        }

        public bool MenuDown
        {
            get
            {
                return IsNewKeyPress(Keys.Down) |
                       IsNewButtonPress(Buttons.DPadDown) |
                       IsNewButtonPress(Buttons.LeftThumbstickDown);
            }
        }

        public bool MenuSelect
        {
            get
            {
                return IsNewKeyPress(Keys.Space) |
                       IsNewKeyPress(Keys.Enter) |
                       IsNewButtonPress(Buttons.A) |
                       IsNewButtonPress(Buttons.Start);
            }
        }

        public bool MenuCancel
        {
            get
            {
                return IsNewKeyPress(Keys.Escape) |
                       IsNewButtonPress(Buttons.B);
            }
        }

        /// <summary>
        /// Escape also satisfies MenuCancel and Start also satisfies MenuSelect, so one press can
        /// trigger both a pause and a menu action.
        /// </summary>
        public bool PauseGame
        {
            get
            {
                return IsNewKeyPress(Keys.Escape) |
                       IsNewButtonPress(Buttons.Start);
            }
        }
        #endregion
        /// <summary>
        /// Call once per frame before reading any query. Calling it twice in a frame makes every
        /// press look old.
        /// </summary>
        public void Update()
        {
            // Read every player's keyboard and gamepad state.
            for (int i = 0; i < MaxInputs; i++)
            {
                // Store the previous input values.
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                // Previous values must be saved before the new read. Reversing these steps would
                // make Last equal Current, so no new press would ever be seen.
                LastGamePadStates[i] = CurrentGamePadStates[i];

                // Read the current input values.
                CurrentKeyboardStates[i] = Keyboard.GetState((PlayerIndex)i);
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
           }

        }
    }
}
