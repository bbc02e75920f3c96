using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class MapSoldier
    {
        public MapSoldier(Animation p0, Animation p1, int p2, Vector2 p3, Vector2 p4) { }
        public ObjectState CurrentState { get; set; }
        public bool DestinationReached { get; set; }
        public void Draw(SpriteBatch p0) { throw new NotImplementedException(); }
        public int Id { get; set; }
        public void MoveTo(Vector2 p0) { throw new NotImplementedException(); }
        public Vector2 Position { get; set; }
        public void Update(float p0) { throw new NotImplementedException(); }
    }
}
