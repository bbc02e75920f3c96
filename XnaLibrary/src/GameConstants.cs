using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public static class GameConstants
    {
        public static bool AccessedMenu { get; set; }
        public static Vector2 ScreenCenter { get; set; }
        public static Rectangle TitleSafeArea { get; set; }
        public static int viewBottom { get; set; }
        public static int viewLeft { get; set; }
        public static int viewRight { get; set; }
        public static int viewTop { get; set; }
    }
}
