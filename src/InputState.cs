/*
 * Keeps two snapshots per player slot, last frame's and this frame's, so that a press counts only
 * on the frame a key or button goes from up to down. Update must run once per frame before screens
 * ask about input. The query methods then scan slots 0 to 3 and, when a controlling player is
 * given, look only at that slot. The menu queries combine key and button checks, and the ones with
 * an out parameter report the player whose press ended the check.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// Reads the keyboard and the four gamepads once a frame, keeping the last frame's states, and tells
    /// which menu actions were just pressed. The keyboard counts for every player.
    /// </summary>
    class InputState
    {
        public const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];

        public readonly KeyboardState[] LastKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] LastGamePadStates = new GamePadState[MaxInputs];

        public readonly bool[] GamePadWasConnected = new bool[MaxInputs];

        public void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                // The old states must be copied before the new read, or Last and Current would
                // match and no press would ever be new. On the first call Last holds default
                // states with nothing down, so a key held at start-up counts as pressed.
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                // Keyboard.GetState takes no player, so every slot gets the same reading, and a
                // key press therefore matches whichever controlling player is asked about.
                CurrentKeyboardStates[i] = Keyboard.GetState();
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

                // Nothing here clears the flag, so it stays true after the pad is unplugged.
                if (CurrentGamePadStates[i].IsConnected)
                    GamePadWasConnected[i] = true;
            }
        }

        /// <summary>
        /// Whether the key was pressed this frame, by the controlling player or, when that is null, by
        /// any player; playerIndex tells who.
        /// </summary>
        public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                playerIndex = (PlayerIndex)i;
                // With controllingPlayer null the loop stops at the first slot that shows the
                // press; for a key that is slot 0, since every slot holds the same keyboard state,
                // so playerIndex comes back as PlayerIndex.One.
                if ((controllingPlayer == null || controllingPlayer == playerIndex) &&
                    CurrentKeyboardStates[i].IsKeyDown(key) && LastKeyboardStates[i].IsKeyUp(key))
                    return true;
            }
            // The out parameter must be assigned even when nothing matched; callers go by the
            // false result, not this value.
            playerIndex = PlayerIndex.One;
            return false;
        }

        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                playerIndex = (PlayerIndex)i;
                if ((controllingPlayer == null || controllingPlayer == playerIndex) &&
                    CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button))
                    return true;
            }
            playerIndex = PlayerIndex.One;
            return false;
        }

        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // The || chain stops at the first check that succeeds, so playerIndex comes from that
            // check. Keys are checked before buttons, so with a null controllingPlayer a Space
            // press reports player One even if a pad pressed A in the same frame.
            return IsNewKeyPress(Keys.Space, controllingPlayer, out playerIndex) ||
                   IsNewKeyPress(Keys.Enter, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.A, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex);
        }

        public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewKeyPress(Keys.Escape, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.B, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex);
        }

        public bool IsMenuUp(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewKeyPress(Keys.Up, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.DPadUp, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.LeftThumbstickUp, controllingPlayer, out playerIndex);
        }

        public bool IsMenuDown(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewKeyPress(Keys.Down, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.DPadDown, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.LeftThumbstickDown, controllingPlayer, out playerIndex);
        }

        /// <summary>Escape or Back pauses; Start is kept for continuing a round.</summary>
        public bool IsPauseGame(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            // Escape also counts as a menu cancel, so a screen that asks both questions in one
            // frame sees a single press as both.
            return IsNewKeyPress(Keys.Escape, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex);
        }
    }
}
