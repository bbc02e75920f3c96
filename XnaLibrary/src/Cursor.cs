using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Cursor
    {
        public Cursor(ContentManager p0, Vector2 p1) { }
        public Cursor(ContentManager p0, Vector2 p1, string p2, Color p3) { }
        public int ControllingPlayer { get; set; }
        public void Draw(SpriteBatch p0) { throw new NotImplementedException(); }
        public void HandleInput(InputManager p0, Rectangle p1) { throw new NotImplementedException(); }
        public bool Intersects(Rectangle p0) { throw new NotImplementedException(); }
        public bool IsVisible { get; set; }
        public int PlayerIndex { get; set; }
        public string PlayerName { get; set; }
        public Vector2 Position { get; set; }
        public void SetControllingPlayer(int p0) { throw new NotImplementedException(); }
        public void SetPosition(Vector2 p0) { throw new NotImplementedException(); }
        public Texture2D Texture { get; set; }
        public Vector2 Velocity { get; set; }
    }
}
