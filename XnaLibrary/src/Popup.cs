using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Popup
    {
        public Popup(string p0) { }
        public bool IsActive { get; set; }
        public void Load(ContentManager p0) { throw new NotImplementedException(); }
    }
}
