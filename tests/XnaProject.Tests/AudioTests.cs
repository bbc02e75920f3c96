/*
 * Checks SongManager's song changes by reading its private static fields by name through Peek. The
 * tests run in the shared Game collection.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using XnaLibrary;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// The sound banks the screens switch between, and how the music changes songs. They run
    /// while the game is up, which has opened the sound device and the music bank.
    /// </summary>
    [Collection("Game")]
    public class AudioTests
    {
        [Fact]
        public void CrossfadeHandsOverFromTheOldSongToTheNew()
        {
            SongManager.PlaySong(SongEnum.Menu, SongTransition.None);
            // After a crossfade the new song starts silent, and the old one is kept as the fading
            // song.
            SongManager.PlaySong(SongEnum.MAP, SongTransition.CROSSFADE);

            Assert.Equal(SongEnum.MAP, Peek.Static<SongEnum>(typeof(SongManager), "currentSong"));
            Assert.Equal(SongEnum.Menu, Peek.Static<SongEnum>(typeof(SongManager), "fadingSong"));
            Assert.Equal(0f, Peek.Static<float>(typeof(SongManager), "currentVolume"));

            // Fade advances the volumes by the given seconds. One second leaves the handover
            // partway, and five more end it and clear the fading song.
            SongManager.Fade(1f);
            Assert.True(Peek.Static<float>(typeof(SongManager), "currentVolume") > 0f && Peek.Static<float>(typeof(SongManager), "fadingVolume") < 1f);

            SongManager.Fade(5f);
            Assert.Equal(1f, Peek.Static<float>(typeof(SongManager), "currentVolume"));
            Assert.Equal(SongEnum.None, Peek.Static<SongEnum>(typeof(SongManager), "fadingSong"));

            // A cut leaves nothing fading.
            SongManager.PlaySong(SongEnum.LoseTheme, SongTransition.Cut);
            Assert.Equal(SongEnum.None, Peek.Static<SongEnum>(typeof(SongManager), "fadingSong"));
            Assert.Equal(1f, Peek.Static<float>(typeof(SongManager), "currentVolume"));
        }

        [Fact]
        public void TogglePausePausesAndResumesAndANewSongLiftsThePause()
        {
            // No transition is given, so the method's default applies.
            SongManager.PlaySong(SongEnum.ST3p);

            SongManager.TogglePause();
            Assert.True(Peek.Static<bool>(typeof(SongManager), "paused"));
            SongManager.TogglePause();
            Assert.False(Peek.Static<bool>(typeof(SongManager), "paused"));

            // Pausing first shows that PlaySong clears the pause.
            SongManager.TogglePause();
            SongManager.PlaySong(SongEnum.MAP, SongTransition.CROSSFADE);
            Assert.False(Peek.Static<bool>(typeof(SongManager), "paused"));
        }
    }
}
