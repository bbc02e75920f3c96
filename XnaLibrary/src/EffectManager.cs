using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class EffectManager
    {
        public EffectManager(ContentManager p0, GraphicsDevice p1, Point p2, List<Vector2> p3) { }
        public void DrawAll(SpriteBatch p0, int p1, string p2) { throw new NotImplementedException(); }
        public void DrawWaves(SpriteBatch p0) { throw new NotImplementedException(); }
        public bool HasRemovedAllDust() { throw new NotImplementedException(); }
        public void RemoveDust(Vector2 p0) { throw new NotImplementedException(); }
        public void Update(int p0, string p1, List<bool> p2) { throw new NotImplementedException(); }
        public Vector2 camPosition { get; set; }
        public Vector2 cursorPosition { get; set; }
        public GameTime gameTime { get; set; }
        public GamePadState oldGamePadState { get; set; }
        public float scale { get; set; }
    }
}
