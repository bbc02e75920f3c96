namespace XnaLibrary
{
    /// <summary>
    /// The campaign stages and the level themes. The stages come first and in the order they are
    /// played, because the game steps through them with CurrentStage + 1 and - 1; names for the
    /// same stage share its value. The themes name a level's look and music and have values of
    /// their own, so each one's name (used in texture paths) is the one ToString gives.
    /// </summary>
    public enum World
    {
        // Campaign stages.
        Start,
        Valley = Start,
        World1 = Start,
        beach,
        forest,
        desert,
        MountainPeak,
        MountainPeak2,
        SpaceStage,
        World6 = SpaceStage,
        Completedlevel1 = SpaceStage,

        // Level themes.
        Beach,
        Cave,
        Desert,
        End,
        Forest,
        Mountains,
        Space,
        Tutorial
    }
}
