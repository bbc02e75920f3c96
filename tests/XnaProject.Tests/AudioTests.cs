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
            SongManager.PlaySong(SongEnum.MAP, SongTransition.CROSSFADE);

            Assert.Equal(SongEnum.MAP, SongManager.CurrentSong);
            Assert.Equal(SongEnum.Menu, SongManager.FadingSong);
            Assert.Equal(0f, SongManager.CurrentVolume);

            SongManager.Fade(1f);
            Assert.True(SongManager.CurrentVolume > 0f && SongManager.FadingVolume < 1f);

            SongManager.Fade(5f);
            Assert.Equal(1f, SongManager.CurrentVolume);
            Assert.Equal(SongEnum.None, SongManager.FadingSong);

            // A cut leaves nothing fading.
            SongManager.PlaySong(SongEnum.LoseTheme, SongTransition.Cut);
            Assert.Equal(SongEnum.None, SongManager.FadingSong);
            Assert.Equal(1f, SongManager.CurrentVolume);
        }

        [Fact]
        public void TogglePausePausesAndResumesAndANewSongLiftsThePause()
        {
            SongManager.PlaySong(SongEnum.ST3p);

            SongManager.TogglePause();
            Assert.True(SongManager.IsPaused);
            SongManager.TogglePause();
            Assert.False(SongManager.IsPaused);

            SongManager.TogglePause();
            SongManager.PlaySong(SongEnum.MAP, SongTransition.CROSSFADE);
            Assert.False(SongManager.IsPaused);
        }
    }
}
