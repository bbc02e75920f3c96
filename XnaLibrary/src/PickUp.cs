using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class PickUp : WorldObject
    {
        public PickUp() { }
        public string AssetName { get; set; }
        public void Clone(PickUp p0) { throw new NotImplementedException(); }
        public string Description { get; set; }
        public bool DestinationReached { get; set; }
        public void Draw(GameTime p0, SpriteBatch p1) { throw new NotImplementedException(); }
        public void DrawArrow(GameTime p0, SpriteBatch p1) { throw new NotImplementedException(); }
        public int GoldValue { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public Vector2 TargetPosition { get; set; }
        public Texture2D Texture { get; set; }
    }
}
