using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public static class AudioManager
    {
        public static Cue GetCue(string p0) { throw new NotImplementedException(); }
        public static void Initialize(string p0, string p1, string p2) { throw new NotImplementedException(); }
        public static void PlayCue(string p0) { throw new NotImplementedException(); }
        public static void StopMusic() { throw new NotImplementedException(); }
        public static void Update(GameTime p0) { throw new NotImplementedException(); }
    }
}
