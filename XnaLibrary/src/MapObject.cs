using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class MapObject
    {
        public MapObject() { }
        public void Draw(SpriteBatch p0) { throw new NotImplementedException(); }
        public void LoadContent(ContentManager p0) { throw new NotImplementedException(); }
        public Vector2 Pos1 { get; set; }
        public Vector2 Pos2 { get; set; }
        public Vector2 Pos3 { get; set; }
        public Vector2 Position { get; set; }
        public void Reset() { throw new NotImplementedException(); }
        public void Update(float p0) { throw new NotImplementedException(); }
        public float t { get; set; }
    }
}
