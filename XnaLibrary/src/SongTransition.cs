namespace XnaLibrary
{
    /// <summary>
    /// How SongManager changes from the current song to the next.
    /// CROSSFADE fades the old song out while the new one fades in; every other member stops the
    /// old song at once and starts the new one at full volume.
    /// </summary>
    public enum SongTransition
    {
        None,
        Cut,
        Immediate,
        Play,
        HiHatTransition,
        CROSSFADE,
    }
}
