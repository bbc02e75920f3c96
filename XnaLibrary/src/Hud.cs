using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class Hud
    {
        public Hud() { }
        public Hud(ContentManager p0) { }
        public static Rectangle Area { get; set; }
        public static Vector2 BottomCenter { get; set; }
        public static Vector2 BottomLeft { get; set; }
        public static Vector2 BottomRight { get; set; }
        public static Vector2 Center { get; set; }
        public void Draw(SpriteBatch p0, List<Zone> p1, Vector2 p2, string p3, string p4) { throw new NotImplementedException(); }
        public void DrawButtonA(SpriteBatch p0, string p1) { throw new NotImplementedException(); }
        public static void DrawCenteredText(SpriteBatch p0, SpriteFont p1, string p2, Vector2 p3, Color p4) { throw new NotImplementedException(); }
        public void DrawLeftIcon(SpriteBatch p0, List<Icon> p1) { throw new NotImplementedException(); }
        public static void DrawShadowedString(SpriteBatch p0, SpriteFont p1, string p2, Vector2 p3, Color p4, float p5, Vector2 p6, float p7, SpriteEffects p8, float p9, byte p10) { throw new NotImplementedException(); }
        public static void DrawShadowedString(SpriteBatch p0, SpriteFont p1, string p2, Vector2 p3, Color p4, float p5, Vector2 p6, float p7, SpriteEffects p8, float p9) { throw new NotImplementedException(); }
        public static void DrawShadowedString(SpriteBatch p0, SpriteFont p1, string p2, Vector2 p3, Color p4, Vector2 p5) { throw new NotImplementedException(); }
        public static void DrawShadowedString(SpriteBatch p0, SpriteFont p1, Color p2, string p3, Vector2 p4) { throw new NotImplementedException(); }
        public void DrawShadowedString(SpriteBatch p0, SpriteFont p1, string p2, Vector2 p3, Color p4) { throw new NotImplementedException(); }
        public static int DrawString { get; set; }
        public static Vector2 GetTextOrigin(SpriteFont p0, string p1) { throw new NotImplementedException(); }
        public static Vector2 GetTextureOrigin(Texture2D p0) { throw new NotImplementedException(); }
        public void LoadContent(ContentManager p0, int p1, int p2) { throw new NotImplementedException(); }
        public static float Pulsate(GameTime p0) { throw new NotImplementedException(); }
        public static Vector2 TopCenter { get; set; }
        public static Vector2 TopLeft { get; set; }
        public static Vector2 TopRight { get; set; }
        public void Update(List<Zone> p0) { throw new NotImplementedException(); }
        public static Viewport Viewport { get; set; }
    }
}
