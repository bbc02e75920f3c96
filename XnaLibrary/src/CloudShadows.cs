using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class CloudShadows
    {
        public CloudShadows(int p0, Vector2 p1) { }
        public void Draw(SpriteBatch p0) { throw new NotImplementedException(); }
        public void Update() { throw new NotImplementedException(); }
    }
}
