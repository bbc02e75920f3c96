using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Transition
    {
        public Transition(float p0, Texture2D p1, Vector2 p2) { }
        public Transition(float p0, string p1, Vector2 p2) { }
        public Transition() { }
        public TransitionState CurrentTransition { get; set; }
        public void Draw(SpriteBatch p0, float p1, float p2, Vector2 p3) { throw new NotImplementedException(); }
        public void DrawShadowedString(SpriteBatch p0, SpriteFont p1, Color p2, Vector2 p3) { throw new NotImplementedException(); }
        public void DrawText(SpriteBatch p0, SpriteFont p1) { throw new NotImplementedException(); }
        public void DrawTexture(SpriteBatch p0) { throw new NotImplementedException(); }
        public void LoadTextContent(ContentManager p0, string p1, TimeSpan p2, Vector2 p3) { throw new NotImplementedException(); }
        public void LoadTextureContent(ContentManager p0, string p1, TimeSpan p2, Vector2 p3) { throw new NotImplementedException(); }
        public string Text { get; set; }
        public Texture2D Texture { get; set; }
        public void Update() { throw new NotImplementedException(); }
        public void Update(GameTime p0) { throw new NotImplementedException(); }
    }
}
