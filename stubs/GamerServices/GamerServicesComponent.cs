// Stands in for Microsoft.Xna.Framework.GamerServices.GamerServicesComponent (Xbox Live), which
// MonoGame lacks. The guide here needs no pumping; instead, on a machine without a game
// controller, the component attaches two virtual ones and presses them from the keyboard.
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Gives a machine without a game controller two, for PlayerIndex.One and PlayerIndex.Two, each
    /// pressed from its own keys every frame.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        #region Keys

        /// <summary>
        /// The keys of the first controller (PlayerIndex.One).
        /// </summary>
        static readonly Dictionary<Keys, Buttons> PlayerOneKeys = new Dictionary<Keys, Buttons>
        {
            { Keys.Up, Buttons.LeftThumbstickUp },
            { Keys.Down, Buttons.LeftThumbstickDown },
            { Keys.Left, Buttons.LeftThumbstickLeft },
            { Keys.Right, Buttons.LeftThumbstickRight },
            { Keys.I, Buttons.RightThumbstickUp },
            { Keys.K, Buttons.RightThumbstickDown },
            { Keys.J, Buttons.RightThumbstickLeft },
            { Keys.L, Buttons.RightThumbstickRight },
            { Keys.Home, Buttons.DPadUp },
            { Keys.End, Buttons.DPadDown },
            { Keys.Delete, Buttons.DPadLeft },
            { Keys.PageDown, Buttons.DPadRight },
            { Keys.Enter, Buttons.A },
            { Keys.Escape, Buttons.B },
            { Keys.X, Buttons.X },
            { Keys.Y, Buttons.Y },
            { Keys.Tab, Buttons.Start },
            { Keys.Back, Buttons.Back },
            { Keys.Q, Buttons.LeftShoulder },
            { Keys.E, Buttons.RightShoulder },
            { Keys.Z, Buttons.LeftTrigger },
            { Keys.C, Buttons.RightTrigger },
            { Keys.O, Buttons.LeftStick },
            { Keys.P, Buttons.RightStick },
        };

        /// <summary>
        /// The keys of the second controller (PlayerIndex.Two).
        /// </summary>
        static readonly Dictionary<Keys, Buttons> PlayerTwoKeys = new Dictionary<Keys, Buttons>
        {
            { Keys.W, Buttons.LeftThumbstickUp },
            { Keys.S, Buttons.LeftThumbstickDown },
            { Keys.A, Buttons.LeftThumbstickLeft },
            { Keys.D, Buttons.LeftThumbstickRight },
            { Keys.NumPad8, Buttons.RightThumbstickUp },
            { Keys.NumPad5, Buttons.RightThumbstickDown },
            { Keys.NumPad4, Buttons.RightThumbstickLeft },
            { Keys.NumPad6, Buttons.RightThumbstickRight },
            { Keys.D7, Buttons.DPadUp },
            { Keys.D8, Buttons.DPadDown },
            { Keys.D9, Buttons.DPadLeft },
            { Keys.D0, Buttons.DPadRight },
            { Keys.F, Buttons.A },
            { Keys.G, Buttons.B },
            { Keys.R, Buttons.X },
            { Keys.T, Buttons.Y },
            { Keys.D1, Buttons.Start },
            { Keys.D2, Buttons.Back },
            { Keys.D3, Buttons.LeftShoulder },
            { Keys.D4, Buttons.RightShoulder },
            { Keys.D5, Buttons.LeftTrigger },
            { Keys.D6, Buttons.RightTrigger },
            { Keys.V, Buttons.LeftStick },
            { Keys.N, Buttons.RightStick },
        };

        #endregion

        VirtualGamePad[] virtualPads;

        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Attaches the two virtual controllers if no game controller is connected. MonoGame's
        /// GamePad takes them up from SDL's device-added events, in order, as PlayerIndex.One and
        /// PlayerIndex.Two.
        /// </summary>
        public override void Initialize()
        {
            if (!IsGameControllerConnected())
            {
                virtualPads = new VirtualGamePad[]
                {
                    new VirtualGamePad(PlayerOneKeys),
                    new VirtualGamePad(PlayerTwoKeys),
                };
            }

            base.Initialize();
        }

        /// <summary>
        /// Presses the virtual controllers from the keys held this frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (virtualPads != null)
            {
                KeyboardState keyboard = Keyboard.GetState();

                foreach (VirtualGamePad pad in virtualPads)
                    pad.Update(keyboard);
            }

            base.Update(gameTime);
        }

        static bool IsGameControllerConnected()
        {
            int count = SdlJoystick.NumJoysticks();

            for (int i = 0; i < count; i++)
            {
                if (SdlJoystick.IsGameController(i) != 0)
                    return true;
            }

            return false;
        }
    }
}
