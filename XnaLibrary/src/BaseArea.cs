using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class BaseArea
    {
        public BaseArea(Base p0, Vector2 p1) { }
        public void Draw(SpriteBatch p0, bool p1) { throw new NotImplementedException(); }
        public void LoadContent(ContentManager p0) { throw new NotImplementedException(); }
        public Vector2 Position { get; set; }
        public void Update(GameTime p0, int p1, object p2) { throw new NotImplementedException(); }
        public void UpdateTurret(GameTime p0, int p1, List<Soldier> p2, Rectangle p3) { throw new NotImplementedException(); }
    }
}
