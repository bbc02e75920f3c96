using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public static class SongManager
    {
        public static void Initialise() { throw new NotImplementedException(); }
        public static void PlaySong(SongEnum p0, SongTransition p1) { throw new NotImplementedException(); }
        public static void PlaySong(SongEnum p0) { throw new NotImplementedException(); }
        public static void SetGameExcitement(int p0) { throw new NotImplementedException(); }
        public static void SetPlaybackMode(PlaybackMode p0) { throw new NotImplementedException(); }
        public static void TogglePause() { throw new NotImplementedException(); }
        public static void Update(GameTime p0) { throw new NotImplementedException(); }
    }
}
