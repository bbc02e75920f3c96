using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace XnaLibrary
{
    /// <summary>
    /// Plays the game's songs. Each song is a cue of the music project, which has its own audio
    /// engine, so the sound banks AudioManager switches between do not touch it. The playback mode
    /// decides what happens when a song ends, and whether it is held paused; the transition
    /// decides how one song gives way to the next. Without the music project loaded (before
    /// Initialise) the same state is kept, but nothing sounds.
    /// </summary>
    public static class SongManager
    {
        #region Fields
        const string settingsFile = "Content\\Audio\\Music\\Music.xgs";
        const string waveBankFile = "Content\\Audio\\Music\\Music.xwb";
        const string soundBankFile = "Content\\Audio\\Music\\Music.xsb";

        /// <summary>
        /// Cue variable (0 to 1) that the music project turns into the song's volume.
        /// </summary>
        const string volumeVariable = "MusicVolume";

        /// <summary>
        /// Global variable (0 to 4) that the music project turns into the songs' pitch.
        /// </summary>
        const string excitementVariable = "Excitement";

        /// <summary>
        /// Seconds a cross-fade takes.
        /// </summary>
        const float crossfadeTime = 2f;

        /// <summary>
        /// Volume of the song in Background mode.
        /// </summary>
        const float backgroundVolume = 0.25f;

        static AudioEngine audioEngine;
        static WaveBank waveBank;
        static SoundBank soundBank;

        static SongEnum currentSong = SongEnum.None;
        static Cue currentCue;
        static float currentVolume = 1f;

        /// <summary>
        /// The song that is fading out during a cross-fade.
        /// </summary>
        static SongEnum fadingSong = SongEnum.None;
        static Cue fadingCue;
        static float fadingVolume;

        static PlaybackMode playbackMode = PlaybackMode.PlaySingleLoop;
        static bool paused;
        static int gameExcitement;
        static readonly Random random = new Random();
        #endregion

        #region Properties
        /// <summary>
        /// Whether the music is held still, by TogglePause or by a holding mode.
        /// </summary>
        internal static bool IsHolding
        {
            get
            {
                return paused || playbackMode == PlaybackMode.Pause ||
                       playbackMode == PlaybackMode.Hold || playbackMode == PlaybackMode.Invalid;
            }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Loads the music project from Content/Audio/Music.
        /// </summary>
        public static void Initialise()
        {
            audioEngine = new AudioEngine(settingsFile);
            waveBank = new WaveBank(audioEngine, waveBankFile);
            soundBank = new SoundBank(audioEngine, soundBankFile);
            audioEngine.SetGlobalVariable(excitementVariable, gameExcitement);
        }
        #endregion

        #region Playback
        /// <summary>
        /// Plays a song, changing over without a transition.
        /// </summary>
        /// <param name="song">the song; None stops the music</param>
        public static void PlaySong(SongEnum song)
        {
            PlaySong(song, SongTransition.None);
        }

        /// <summary>
        /// Plays a song and lifts a pause made by TogglePause. A song that is already the
        /// current one goes on where it is.
        /// </summary>
        /// <param name="song">the song; None stops the music</param>
        /// <param name="transition">how the current song gives way to it</param>
        public static void PlaySong(SongEnum song, SongTransition transition)
        {
            paused = false;
            if (song != currentSong)
            {
                StopFading();
                if (transition == SongTransition.CROSSFADE)
                {
                    fadingSong = currentSong;
                    fadingCue = currentCue;
                    fadingVolume = currentVolume;
                    currentVolume = 0f;
                }
                else
                {
                    StopCue(currentCue);
                    currentVolume = 1f;
                }
                currentCue = null;
                currentSong = song;
                StartCue();
            }
            Apply();
        }

        /// <summary>
        /// Sets what happens to the current song; see PlaybackMode.
        /// </summary>
        /// <param name="mode">the playback mode</param>
        public static void SetPlaybackMode(PlaybackMode mode)
        {
            playbackMode = mode;
            Apply();
        }

        /// <summary>
        /// Sets how tense the game is, from 0 (calm) to 4. The music project raises the songs'
        /// pitch with it.
        /// </summary>
        /// <param name="excitement">excitement level</param>
        public static void SetGameExcitement(int excitement)
        {
            gameExcitement = excitement;
            if (audioEngine != null)
                audioEngine.SetGlobalVariable(excitementVariable, excitement);
        }

        /// <summary>
        /// Pauses the music, or resumes it if TogglePause paused it.
        /// </summary>
        public static void TogglePause()
        {
            paused = !paused;
            Apply();
        }

        /// <summary>
        /// Stops the music at once; used by AudioManager.StopMusic.
        /// </summary>
        internal static void Stop()
        {
            StopFading();
            StopCue(currentCue);
            currentCue = null;
            currentSong = SongEnum.None;
            currentVolume = 1f;
        }
        #endregion

        #region Update
        /// <summary>
        /// Moves the cross-fade on, updates the music engine and deals with a song that has
        /// ended. Called once a frame.
        /// </summary>
        /// <param name="gameTime">Snapshot of timing values.</param>
        public static void Update(GameTime gameTime)
        {
            if (!IsHolding)
            {
                Fade((float)gameTime.ElapsedGameTime.TotalSeconds);
            }
            Apply();

            if (audioEngine != null)
            {
                audioEngine.Update();
                if (fadingCue != null && fadingCue.IsStopped)
                {
                    StopFading();
                }
                if (currentCue != null && currentCue.IsStopped)
                {
                    SongFinished();
                }
            }
        }

        /// <summary>
        /// Raises the current song's volume and lowers the fading song's by the share of the
        /// cross-fade time that has passed.
        /// </summary>
        /// <param name="elapsed">seconds since the last update</param>
        internal static void Fade(float elapsed)
        {
            float step = elapsed / crossfadeTime;
            currentVolume = Math.Min(1f, currentVolume + step);
            if (fadingSong != SongEnum.None)
            {
                fadingVolume -= step;
                if (fadingVolume <= 0f)
                {
                    StopFading();
                }
            }
        }

        /// <summary>
        /// The current song has played to its end: the playback mode picks what comes next.
        /// </summary>
        internal static void SongFinished()
        {
            currentCue = null;
            switch (playbackMode)
            {
                case PlaybackMode.Single:
                case PlaybackMode.Intro:
                    currentSong = SongEnum.None;
                    break;
                case PlaybackMode.ShuffleLoop:
                    currentSong = OtherSong(currentSong);
                    StartCue();
                    break;
                default:
                    StartCue();
                    break;
            }
            Apply();
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Starts the current song's cue, if the music project is loaded.
        /// </summary>
        static void StartCue()
        {
            if (soundBank == null || currentSong == SongEnum.None)
                return;
            currentCue = soundBank.GetCue(currentSong.ToString());
            currentCue.SetVariable(volumeVariable, AudibleVolume(currentVolume));
            currentCue.Play();
        }

        /// <summary>
        /// Passes the volumes and the held state on to the cues.
        /// </summary>
        static void Apply()
        {
            bool hold = IsHolding;
            ApplyToCue(currentCue, currentVolume, hold);
            ApplyToCue(fadingCue, fadingVolume, hold);
        }

        static void ApplyToCue(Cue cue, float volume, bool hold)
        {
            if (cue == null)
                return;
            cue.SetVariable(volumeVariable, AudibleVolume(volume));
            if (hold && !cue.IsPaused)
                cue.Pause();
            else if (!hold && cue.IsPaused)
                cue.Resume();
        }

        static float AudibleVolume(float volume)
        {
            if (playbackMode == PlaybackMode.Background)
                return volume * backgroundVolume;
            return volume;
        }

        static void StopFading()
        {
            StopCue(fadingCue);
            fadingCue = null;
            fadingSong = SongEnum.None;
            fadingVolume = 0f;
        }

        static void StopCue(Cue cue)
        {
            if (cue != null)
                cue.Stop(AudioStopOptions.Immediate);
        }

        /// <summary>
        /// A song picked at random, other than None and the given one.
        /// </summary>
        static SongEnum OtherSong(SongEnum song)
        {
            SongEnum[] songs = (SongEnum[])Enum.GetValues(typeof(SongEnum));
            SongEnum next;
            do
            {
                next = songs[random.Next(songs.Length)];
            }
            while (next == SongEnum.None || next == song);
            return next;
        }
        #endregion
    }
}
