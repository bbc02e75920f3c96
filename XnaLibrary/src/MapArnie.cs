using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class MapArnie
    {
        public MapArnie(Rectangle p0, Animation p1, Animation p2, Vector2 p3, Vector2 p4) { }
        public void Draw(SpriteBatch p0) { throw new NotImplementedException(); }
        public Vector2 Pos2 { get; set; }
        public void Update(float p0, Vector2 p1) { throw new NotImplementedException(); }
    }
}
