using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Award
    {
        public string Description { get; set; }
        public bool IsUnlocked() { throw new NotImplementedException(); }
        public string Name { get; set; }
        public int Progress { get; set; }
        public int ProgressNeeded { get; set; }
        public Texture2D Texture { get; set; }
    }
}
