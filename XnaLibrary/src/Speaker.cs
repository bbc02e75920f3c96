using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Speaker
    {
        public Speaker(SpeakingCharacter p0, SpeakingPosition p1, List<string> p2, bool p3) { }
        public Speaker(SpeakingPosition p0) { }
        public int AmountOfMouthMoves { get; set; }
        public int CurrentIndex { get; set; }
        public List<string> Dialogue { get; set; }
        public void Draw(GameTime p0, SpriteBatch p1) { throw new NotImplementedException(); }
        public void Draw(SpriteBatch p0, string p1) { throw new NotImplementedException(); }
        public void DrawButton(GameTime p0, SpriteBatch p1) { throw new NotImplementedException(); }
        public void HandleInput(InputManager p0, int p1) { throw new NotImplementedException(); }
        public void HandleInput(InputManager p0) { throw new NotImplementedException(); }
        public bool IsActive { get; set; }
        public void LoadContent(ContentManager p0) { throw new NotImplementedException(); }
        public void Update() { throw new NotImplementedException(); }
    }
}
