using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Animation
    {
        public Animation(Vector2 p0, float p1, float p2, float p3) { }
        public Animation(Animation p0) { }
        public Animation() { }
        public void Clone(Animation p0) { throw new NotImplementedException(); }
        public float Depth { get; set; }
        public void DrawFrame(SpriteBatch p0, Vector2 p1, SpriteEffects p2, Color p3, float p4, float p5) { throw new NotImplementedException(); }
        public void DrawFrame(SpriteBatch p0, Vector2 p1) { throw new NotImplementedException(); }
        public void DrawFrame(SpriteBatch p0, Vector2 p1, SpriteEffects p2, byte p3) { throw new NotImplementedException(); }
        public void DrawFrame(SpriteBatch p0, Vector2 p1, Vector2 p2, SpriteEffects p3, byte p4) { throw new NotImplementedException(); }
        public void DrawFrame(SpriteBatch p0, Vector2 p1, SpriteEffects p2, float p3) { throw new NotImplementedException(); }
        public int Height { get; set; }
        public void Load(ContentManager p0, string p1, int p2, int p3) { throw new NotImplementedException(); }
        public Texture2D Texture { get; set; }
        public void UpdateFrame(float p0) { throw new NotImplementedException(); }
        public int Width { get; set; }
    }
}
