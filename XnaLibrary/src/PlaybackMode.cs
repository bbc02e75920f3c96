namespace XnaLibrary
{
    /// <summary>
    /// What SongManager does with the current song.
    /// PlaySingleLoop, STREAMED, Unsynchronized and Menu repeat it when it ends.
    /// Single and Intro play it once; when it ends the music stops.
    /// ShuffleLoop follows it with another song picked at random.
    /// Pause, Hold and Invalid hold it paused where it is until another mode is set.
    /// Background repeats it at a lowered volume.
    /// </summary>
    public enum PlaybackMode
    {
        Invalid,
        PlaySingleLoop,
        Single,
        ShuffleLoop,
        Intro,
        Menu,
        STREAMED,
        Unsynchronized,
        Background,
        Pause,
        Hold,
    }
}
