using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace XnaLibrary
{
    /// <summary>
    /// Plays the sound cues of one XACT project at a time. Screens load their own project with
    /// Initialize, which replaces the one loaded before. Songs are played by SongManager, from a
    /// bank of its own.
    /// </summary>
    public static class AudioManager
    {
        #region Fields
        /// <summary>
        /// The XACT category that holds music cues; StopMusic stops it.
        /// </summary>
        const string musicCategory = "Music";

        static AudioEngine audioEngine;
        static WaveBank waveBank;
        static SoundBank soundBank;
        #endregion

        #region Initialization
        /// <summary>
        /// Loads an XACT project: its settings (.xgs), wave bank (.xwb) and sound bank (.xsb).
        /// The paths are relative to the game's folder; backslashes work on every platform,
        /// because the XACT classes open files through TitleContainer. The project loaded before
        /// is disposed, which stops its sounds.
        /// </summary>
        /// <param name="settingsFile">path of the .xgs file</param>
        /// <param name="waveBankFile">path of the .xwb file</param>
        /// <param name="soundBankFile">path of the .xsb file</param>
        public static void Initialize(string settingsFile, string waveBankFile, string soundBankFile)
        {
            if (soundBank != null)
                soundBank.Dispose();
            if (waveBank != null)
                waveBank.Dispose();
            if (audioEngine != null)
                audioEngine.Dispose();

            audioEngine = new AudioEngine(settingsFile);
            waveBank = new WaveBank(audioEngine, waveBankFile);
            soundBank = new SoundBank(audioEngine, soundBankFile);
        }
        #endregion

        #region Playback
        /// <summary>
        /// Plays a cue of the loaded sound bank once. Does nothing before Initialize.
        /// </summary>
        /// <param name="name">name of the cue</param>
        public static void PlayCue(string name)
        {
            if (soundBank != null)
                soundBank.PlayCue(name);
        }

        /// <summary>
        /// Returns a new cue of the loaded sound bank, ready to play. Needs Initialize first.
        /// </summary>
        /// <param name="name">name of the cue</param>
        /// <returns>the cue, not yet playing</returns>
        public static Cue GetCue(string name)
        {
            return soundBank.GetCue(name);
        }

        /// <summary>
        /// Stops the music: the loaded project's music cues and the song SongManager is playing.
        /// </summary>
        public static void StopMusic()
        {
            if (audioEngine != null)
                audioEngine.GetCategory(musicCategory).Stop(AudioStopOptions.Immediate);
            SongManager.Stop();
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates the audio engine; called once a frame. Does nothing before Initialize.
        /// </summary>
        /// <param name="gameTime">Snapshot of timing values.</param>
        public static void Update(GameTime gameTime)
        {
            if (audioEngine != null)
                audioEngine.Update();
        }
        #endregion
    }
}
