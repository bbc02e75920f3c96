using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class LevelStatistics
    {
        public LevelStatistics(bool p0, int p1, int p2, string p3) { }
        public bool completed { get; set; }
        public int died { get; set; }
        public string fileName { get; set; }
        public int survived { get; set; }
    }
}
