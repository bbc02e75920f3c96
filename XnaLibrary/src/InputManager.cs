using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    /// <summary>
    /// Reads the four game pads, the keyboard and the mouse once a frame and answers questions
    /// about them. A button is "pressed" or "triggered" on the frame it goes down: it is down now
    /// and was up the frame before, so holding it counts once. Where a player is given as a null
    /// PlayerIndex, any of the four pads counts.
    /// </summary>
    public class InputManager
    {
        #region Variables
        const int maxInputs = 4;

        /// <summary>
        /// The pad buttons of each action; any one of them does the action.
        /// </summary>
        static readonly Dictionary<Actions, Buttons[]> actionButtons = new Dictionary<Actions, Buttons[]>
        {
            { Actions.Accept, new[] { Buttons.A } },
            { Actions.Cancel, new[] { Buttons.B } },
            { Actions.LeftShoulder, new[] { Buttons.LeftShoulder } },
            { Actions.Menu, new[] { Buttons.A } },
            { Actions.MenuBack, new[] { Buttons.B } },
            { Actions.MenuDown, new[] { Buttons.DPadDown, Buttons.LeftThumbstickDown } },
            { Actions.MenuOK, new[] { Buttons.A } },
            { Actions.MenuRight, new[] { Buttons.DPadRight, Buttons.LeftThumbstickRight } },
            { Actions.MenuSelect, new[] { Buttons.A } },
            { Actions.MenuSwitchLeft, new[] { Buttons.DPadLeft, Buttons.LeftShoulder } },
            { Actions.MenuSwitchRight, new[] { Buttons.DPadRight, Buttons.RightShoulder } },
            { Actions.MenuUp, new[] { Buttons.DPadUp, Buttons.LeftThumbstickUp } },
            { Actions.Ready, new[] { Buttons.X } },
            { Actions.ScreenContinue, new[] { Buttons.A } },
            { Actions.Select, new[] { Buttons.A } },
            { Actions.SelectPressed, new[] { Buttons.A } },
            { Actions.SkipCutscene, new[] { Buttons.A } },
            { Actions.ViewStats, new[] { Buttons.Y } },
        };

        /// <summary>
        /// The tester's cheat: all of these held at once, completed by pressing the last one.
        /// No play uses both shoulders, both triggers and the right stick's click together.
        /// </summary>
        static readonly Buttons[] cheatButtons =
        {
            Buttons.LeftShoulder, Buttons.RightShoulder, Buttons.LeftTrigger, Buttons.RightTrigger, Buttons.RightStick
        };

        /// <summary>
        /// This frame's and the last frame's state of each pad, indexed by player.
        /// </summary>
        public GamePadState[] CurrentGamePadStates { get; private set; }
        public GamePadState[] LastGamePadStates { get; private set; }

        /// <summary>
        /// The keyboard, once per player index. A desktop machine has one keyboard, so all four
        /// hold the same state.
        /// </summary>
        public KeyboardState[] CurrentKeyboardStates { get; private set; }

        /// <summary>
        /// Whether each pad was connected on the last frame. A pad that is not connected now but
        /// was a frame ago has just been unplugged.
        /// </summary>
        public bool[] GamePadWasConnected { get; private set; }

        /// <summary>
        /// The mouse. ScreenManager sets the current state before Update and the last state after
        /// all screens have handled input.
        /// </summary>
        public MouseState CurrentMouseState { get; set; }
        public MouseState LastMouseState { get; set; }
        #endregion

        #region Initialization
        public InputManager()
        {
            CurrentGamePadStates = new GamePadState[maxInputs];
            LastGamePadStates = new GamePadState[maxInputs];
            CurrentKeyboardStates = new KeyboardState[maxInputs];
            GamePadWasConnected = new bool[maxInputs];
        }
        #endregion

        #region Update
        /// <summary>
        /// Reads every pad and the keyboard; the previous reading becomes the last state.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            KeyboardState keyboardState = Keyboard.GetState();

            for (int i = 0; i < maxInputs; i++)
            {
                LastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
                GamePadWasConnected[i] = LastGamePadStates[i].IsConnected;

                CurrentKeyboardStates[i] = keyboardState;
            }
        }
        #endregion

        #region Buttons
        /// <summary>
        /// True on the frame the button goes down on the player's pad, or on any pad for a null
        /// player.
        /// </summary>
        public bool IsButtonPressed(PlayerIndex? playerIndex, Buttons button)
        {
            PlayerIndex pressedBy;
            return IsNewButtonPress(button, playerIndex, out pressedBy);
        }

        public bool IsButtonPressed(int playerIndex, Buttons button)
        {
            return IsButtonPressed((PlayerIndex)playerIndex, button);
        }

        /// <summary>
        /// True on the frame any button of the action goes down on the player's pad.
        /// </summary>
        public bool IsActionTriggered(Actions action, int playerIndex)
        {
            foreach (Buttons button in actionButtons[action])
            {
                if (IsButtonPressed(playerIndex, button))
                    return true;
            }

            return false;
        }

        public bool IsActionTriggered(Actions action, PlayerIndex playerIndex)
        {
            return IsActionTriggered(action, (int)playerIndex);
        }

        public bool IsGamePadBackTriggered(int playerIndex)
        {
            return IsButtonPressed(playerIndex, Buttons.Back);
        }

        public bool IsGamePadLeftShoulderTriggered(int playerIndex)
        {
            return IsButtonPressed(playerIndex, Buttons.LeftShoulder);
        }

        #region D-pad
        public bool IsDpadUp(PlayerIndex? playerIndex)
        {
            return IsButtonPressed(playerIndex, Buttons.DPadUp);
        }

        public bool IsDpadDown(PlayerIndex? playerIndex)
        {
            return IsButtonPressed(playerIndex, Buttons.DPadDown);
        }

        public bool IsDpadLeft(PlayerIndex? playerIndex)
        {
            return IsButtonPressed(playerIndex, Buttons.DPadLeft);
        }

        public bool IsDpadRight(PlayerIndex? playerIndex)
        {
            return IsButtonPressed(playerIndex, Buttons.DPadRight);
        }
        #endregion

        /// <summary>
        /// True on the frame the button goes down. For a null player every pad is checked, and
        /// pressedBy is the first pad that pressed it.
        /// </summary>
        bool IsNewButtonPress(Buttons button, PlayerIndex? playerIndex, out PlayerIndex pressedBy)
        {
            if (playerIndex.HasValue)
            {
                pressedBy = playerIndex.Value;
                int i = (int)pressedBy;

                return CurrentGamePadStates[i].IsButtonDown(button) &&
                       LastGamePadStates[i].IsButtonUp(button);
            }

            for (int i = 0; i < maxInputs; i++)
            {
                if (IsNewButtonPress(button, (PlayerIndex)i, out pressedBy))
                    return true;
            }

            pressedBy = PlayerIndex.One;
            return false;
        }
        #endregion

        #region Menus
        /// <summary>
        /// Menu up: the d-pad or the left stick pushed up.
        /// </summary>
        public bool IsMenuUp(PlayerIndex? playerIndex)
        {
            PlayerIndex pressedBy;
            return IsNewButtonPress(Buttons.DPadUp, playerIndex, out pressedBy) ||
                   IsNewButtonPress(Buttons.LeftThumbstickUp, playerIndex, out pressedBy);
        }

        /// <summary>
        /// Menu down: the d-pad or the left stick pushed down.
        /// </summary>
        public bool IsMenuDown(PlayerIndex? playerIndex)
        {
            PlayerIndex pressedBy;
            return IsNewButtonPress(Buttons.DPadDown, playerIndex, out pressedBy) ||
                   IsNewButtonPress(Buttons.LeftThumbstickDown, playerIndex, out pressedBy);
        }

        /// <summary>
        /// Menu select: A or Start. pressedBy is the pad that pressed it.
        /// </summary>
        public bool IsMenuSelect(PlayerIndex? playerIndex, out PlayerIndex pressedBy)
        {
            return IsNewButtonPress(Buttons.A, playerIndex, out pressedBy) ||
                   IsNewButtonPress(Buttons.Start, playerIndex, out pressedBy);
        }

        /// <summary>
        /// Menu cancel: B or Back. pressedBy is the pad that pressed it.
        /// </summary>
        public bool IsMenuCancel(PlayerIndex? playerIndex, out PlayerIndex pressedBy)
        {
            return IsNewButtonPress(Buttons.B, playerIndex, out pressedBy) ||
                   IsNewButtonPress(Buttons.Back, playerIndex, out pressedBy);
        }

        /// <summary>
        /// Pause: Start or Back.
        /// </summary>
        public bool IsPauseGame(PlayerIndex? playerIndex)
        {
            PlayerIndex pressedBy;
            return IsNewButtonPress(Buttons.Start, playerIndex, out pressedBy) ||
                   IsNewButtonPress(Buttons.Back, playerIndex, out pressedBy);
        }
        #endregion

        #region Sticks and Triggers
        public Vector2 GetLeftThumbstick(int playerIndex)
        {
            return CurrentGamePadStates[playerIndex].ThumbSticks.Left;
        }

        public Vector2 GetRightThumbstick(int playerIndex)
        {
            return CurrentGamePadStates[playerIndex].ThumbSticks.Right;
        }

        /// <summary>
        /// How far the left trigger is pulled, from 0 to 1.
        /// </summary>
        public float LeftTriggerValue(int playerIndex)
        {
            return CurrentGamePadStates[playerIndex].Triggers.Left;
        }

        /// <summary>
        /// How far the right trigger is pulled, from 0 to 1.
        /// </summary>
        public float RightTriggerValue(int playerIndex)
        {
            return CurrentGamePadStates[playerIndex].Triggers.Right;
        }
        #endregion

        #region Other Checks
        /// <summary>
        /// True while the player's pad (any pad for a null player) is being used: a button held,
        /// a stick off centre or a trigger pulled.
        /// </summary>
        public bool IsActiveController(PlayerIndex? playerIndex)
        {
            if (playerIndex.HasValue)
            {
                GamePadState state = CurrentGamePadStates[(int)playerIndex.Value];

                return state.Buttons != new GamePadButtons() ||
                       state.DPad != new GamePadDPad() ||
                       state.ThumbSticks.Left != Vector2.Zero ||
                       state.ThumbSticks.Right != Vector2.Zero ||
                       state.Triggers.Left > 0 ||
                       state.Triggers.Right > 0;
            }

            for (int i = 0; i < maxInputs; i++)
            {
                if (IsActiveController((PlayerIndex)i))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The tester's cheat: true on the frame the player (any player for null) completes the
        /// chord of both shoulders, both triggers and the right stick's click.
        /// </summary>
        public bool IsCheating(PlayerIndex? playerIndex)
        {
            if (playerIndex.HasValue)
            {
                int i = (int)playerIndex.Value;

                return IsHeld(CurrentGamePadStates[i], cheatButtons) &&
                       !IsHeld(LastGamePadStates[i], cheatButtons);
            }

            for (int i = 0; i < maxInputs; i++)
            {
                if (IsCheating((PlayerIndex)i))
                    return true;
            }

            return false;
        }

        static bool IsHeld(GamePadState state, Buttons[] buttons)
        {
            foreach (Buttons button in buttons)
            {
                if (state.IsButtonUp(button))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True on the frame the mouse button goes down. Left is the only button the game asks
        /// about.
        /// </summary>
        public bool IsMouseButtonPress(MouseButtons button)
        {
            return CurrentMouseState.LeftButton == ButtonState.Pressed &&
                   LastMouseState.LeftButton == ButtonState.Released;
        }
        #endregion

        #region Output
        /// <summary>
        /// Stops the player's pad vibrating.
        /// </summary>
        public void ResetVibration(PlayerIndex playerIndex)
        {
            GamePad.SetVibration(playerIndex, 0, 0);
        }

        /// <summary>
        /// Puts the mouse pointer back in the middle of the HUD area. Cursors move by how far the
        /// mouse moved since the last frame, so re-centring it each frame keeps it from stopping
        /// at the window's edge.
        /// </summary>
        public static void ResetMousePosition()
        {
            Mouse.SetPosition((int)Hud.Center.X, (int)Hud.Center.Y);
        }
        #endregion
    }
}
