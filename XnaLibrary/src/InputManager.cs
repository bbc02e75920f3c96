using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class InputManager
    {
        public InputManager() { }
        public GamePadState[] CurrentGamePadStates { get; set; }
        public KeyboardState[] CurrentKeyboardStates { get; set; }
        public MouseState CurrentMouseState { get; set; }
        public bool[] GamePadWasConnected { get; set; }
        public Vector2 GetLeftThumbstick(int p0) { throw new NotImplementedException(); }
        public Vector2 GetRightThumbstick(int p0) { throw new NotImplementedException(); }
        public bool IsActionTriggered(Actions p0, int p1) { throw new NotImplementedException(); }
        public bool IsActionTriggered(Actions p0, PlayerIndex p1) { throw new NotImplementedException(); }
        public bool IsActiveController(PlayerIndex? p0) { throw new NotImplementedException(); }
        public bool IsButtonPressed(PlayerIndex? p0, Buttons p1) { throw new NotImplementedException(); }
        public bool IsButtonPressed(int p0, Buttons p1) { throw new NotImplementedException(); }
        public bool IsCheating(PlayerIndex? p0) { throw new NotImplementedException(); }
        public bool IsDpadDown(PlayerIndex? p0) { throw new NotImplementedException(); }
        public bool IsDpadLeft(PlayerIndex? p0) { throw new NotImplementedException(); }
        public bool IsDpadRight(PlayerIndex? p0) { throw new NotImplementedException(); }
        public bool IsDpadUp(PlayerIndex? p0) { throw new NotImplementedException(); }
        public bool IsGamePadBackTriggered(int p0) { throw new NotImplementedException(); }
        public bool IsGamePadLeftShoulderTriggered(int p0) { throw new NotImplementedException(); }
        public bool IsMenuCancel(PlayerIndex? p0, out PlayerIndex p1) { p1 = default; throw new NotImplementedException(); }
        public bool IsMenuDown(PlayerIndex? p0) { throw new NotImplementedException(); }
        public bool IsMenuSelect(PlayerIndex? p0, out PlayerIndex p1) { p1 = default; throw new NotImplementedException(); }
        public bool IsMenuUp(PlayerIndex? p0) { throw new NotImplementedException(); }
        public bool IsMouseButtonPress(MouseButtons p0) { throw new NotImplementedException(); }
        public bool IsPauseGame(PlayerIndex? p0) { throw new NotImplementedException(); }
        public GamePadState[] LastGamePadStates { get; set; }
        public MouseState LastMouseState { get; set; }
        public float LeftTriggerValue(int p0) { throw new NotImplementedException(); }
        public static void ResetMousePosition() { throw new NotImplementedException(); }
        public void ResetVibration(PlayerIndex p0) { throw new NotImplementedException(); }
        public float RightTriggerValue(int p0) { throw new NotImplementedException(); }
        public void Update(GameTime p0) { throw new NotImplementedException(); }
    }
}
