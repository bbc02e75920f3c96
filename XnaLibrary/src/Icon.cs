using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Icon
    {
        public Icon(Animation p0, IconType p1) { }
        public Animation sprite { get; set; }
        public IconType type { get; set; }
        public int value { get; set; }
    }
}
