using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Destination
    {
        public void SetPosition(Vector2 p0) { throw new NotImplementedException(); }
        public int SoldierID { get; set; }
        public int ZoneID { get; set; }
    }
}
