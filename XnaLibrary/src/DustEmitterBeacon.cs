using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class DustEmitterBeacon
    {
        public DustEmitterBeacon(ContentManager p0, int p1, int p2, int p3, Vector2 p4) { }
        public void Draw(SpriteBatch p0) { throw new NotImplementedException(); }
        public void FadeShrinkAll() { throw new NotImplementedException(); }
        public bool HasStarted { get; set; }
        public bool IsActive() { throw new NotImplementedException(); }
        public void Update(GameTime p0) { throw new NotImplementedException(); }
    }
}
