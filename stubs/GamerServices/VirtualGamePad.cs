// Stands in for a game controller on a machine without one: a virtual game controller attached
// through SDL2's virtual joystick API and pressed from the keyboard (see GamerServicesComponent).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A virtual game controller whose buttons, sticks and triggers follow keys of the keyboard.
    /// </summary>
    internal sealed class VirtualGamePad
    {
        /// <summary>
        /// The controller's buttons in SDL_GameControllerButton order, which SDL numbers the
        /// buttons of a virtual game controller by.
        /// </summary>
        static readonly Buttons[] SdlButtons =
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight,
        };

        /// <summary>
        /// SDL_CONTROLLER_BUTTON_MAX: every standard button, so SDL maps the joystick as a game
        /// controller with all of them.
        /// </summary>
        const int buttonCount = 21;

        /// <summary>
        /// SDL_CONTROLLER_AXIS_MAX: left x, left y, right x, right y, left trigger, right trigger.
        /// </summary>
        const int axisCount = 6;

        readonly Dictionary<Keys, Buttons> keys;
        readonly IntPtr joystick;

        /// <summary>
        /// Attaches a virtual game controller driven by the given keys, each pressing one button,
        /// stick direction or trigger.
        /// </summary>
        public VirtualGamePad(Dictionary<Keys, Buttons> keys)
        {
            this.keys = keys;

            int deviceIndex = SdlJoystick.AttachVirtual(SdlJoystick.typeGameController, axisCount, buttonCount, 0);
            if (deviceIndex < 0)
                throw new InvalidOperationException("SDL could not attach a virtual game controller: " +
                    SdlJoystick.GetError());

            joystick = SdlJoystick.Open(deviceIndex);
        }

        /// <summary>
        /// Sets the controller from the keys held. SDL hands the values on when it next updates its
        /// joysticks, at the start of the next frame.
        /// </summary>
        public void Update(KeyboardState keyboard)
        {
            Buttons held = 0;
            foreach (KeyValuePair<Keys, Buttons> pair in keys)
            {
                if (keyboard.IsKeyDown(pair.Key))
                    held |= pair.Value;
            }

            for (int i = 0; i < SdlButtons.Length; i++)
                SdlJoystick.SetVirtualButton(joystick, i, (byte)((held & SdlButtons[i]) != 0 ? 1 : 0));

            // SDL's stick axes grow rightwards and downwards.
            SetStickAxis(0, held, Buttons.LeftThumbstickLeft, Buttons.LeftThumbstickRight);
            SetStickAxis(1, held, Buttons.LeftThumbstickUp, Buttons.LeftThumbstickDown);
            SetStickAxis(2, held, Buttons.RightThumbstickLeft, Buttons.RightThumbstickRight);
            SetStickAxis(3, held, Buttons.RightThumbstickUp, Buttons.RightThumbstickDown);

            // A virtual trigger's axis spans the full range, resting at its minimum.
            SetTriggerAxis(4, held, Buttons.LeftTrigger);
            SetTriggerAxis(5, held, Buttons.RightTrigger);
        }

        void SetStickAxis(int axis, Buttons held, Buttons negative, Buttons positive)
        {
            bool toNegative = (held & negative) != 0;
            bool toPositive = (held & positive) != 0;

            short value = 0;
            if (toNegative && !toPositive)
                value = short.MinValue;
            else if (toPositive && !toNegative)
                value = short.MaxValue;

            SdlJoystick.SetVirtualAxis(joystick, axis, value);
        }

        void SetTriggerAxis(int axis, Buttons held, Buttons trigger)
        {
            SdlJoystick.SetVirtualAxis(joystick, axis, (held & trigger) != 0 ? short.MaxValue : short.MinValue);
        }
    }
}
