namespace XnaLibrary
{
    /// <summary>
    /// Winning rule of a battle, read from the level's Rules string. The two skirmish screens call
    /// their rule ZoneControl and Invasion; both mean "kill all enemies or capture all zones".
    /// </summary>
    public enum GameRules
    {
        DefeatAll,
        Domination,
        Time,
        Zones,
        Checkpoint,
        Scoretime,
        ZoneControl,
        Invasion = ZoneControl
    }
}
