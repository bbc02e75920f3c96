using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class MapShop
    {
        public MapShop(ContentManager p0, World p1) { }
        public Rectangle BoundingRectangle { get; set; }
        public void Draw(SpriteBatch p0) { throw new NotImplementedException(); }
        public Vector2 Position { get; set; }
    }
}
