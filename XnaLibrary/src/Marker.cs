using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Marker
    {
        public Marker(int p0, string p1, string p2, string p3, Vector2 p4, Vector2 p5) { }
        public bool Collide(BoundingSphere p0) { throw new NotImplementedException(); }
        public string Description { get; set; }
        public void Draw(SpriteBatch p0, Texture2D p1) { throw new NotImplementedException(); }
        public string FilePath { get; set; }
        public int Id { get; set; }
        public bool IsBoss { get; set; }
        public string Name { get; set; }
        public int NumSoldiers { get; set; }
        public Vector2 Position { get; set; }
    }
}
