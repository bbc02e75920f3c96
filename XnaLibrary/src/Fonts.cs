using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public static class Fonts
    {
        public static SpriteFont BigFont { get; set; }
        public static string BreakTextIntoLines(string p0, int p1, int p2) { throw new NotImplementedException(); }
        public static List<string> BreakTextIntoList(string p0, SpriteFont p1, int p2) { throw new NotImplementedException(); }
        public static SpriteFont DescriptionFont { get; set; }
        public static void DrawCenteredText(SpriteBatch p0, SpriteFont p1, string p2, Vector2 p3, Color p4) { throw new NotImplementedException(); }
        public static SpriteFont HudFont { get; set; }
        public static void LoadContent(ContentManager p0) { throw new NotImplementedException(); }
        public static SpriteFont MediumFont { get; set; }
        public static SpriteFont MenuFont { get; set; }
        public static SpriteFont ResultFont { get; set; }
        public static SpriteFont SmalFont { get; set; }
        public static SpriteFont SpeechFont { get; set; }
        public static SpriteFont StoreFont { get; set; }
        public static SpriteFont TitleFont { get; set; }
        public static void UnloadContent() { throw new NotImplementedException(); }
    }
}
