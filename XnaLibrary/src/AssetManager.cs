using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public static class AssetManager
    {
        public static Texture2D GetTexture(string p0) { throw new NotImplementedException(); }
        public static void Initialize(ContentManager p0) { throw new NotImplementedException(); }
        public static void UnloadContent() { throw new NotImplementedException(); }
    }
}
