namespace XnaLibrary
{
    /// <summary>
    /// The songs SongManager plays. Each member except None is a cue of the same name in the
    /// music sound bank.
    /// </summary>
    public enum SongEnum
    {
        None,
        intro,
        Menu,
        ST3p,
        MAP,
        GameMenu,
        Bone,
        LoseTheme,
        WalkingWithAButterflyOnYourHead,
        HackingMcLamers,
        JungleRoll,
        Iciness,
        ShermansMarch,
        Pixelspace,
        DailyRoad,
    }
}
