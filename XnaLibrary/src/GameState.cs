namespace XnaLibrary
{
    /// <summary>
    /// State of a battle screen. The base LevelScreen and the screens built on it name the same
    /// states differently, so those names share one value: the intro (Intro, Starting,
    /// WaitingForStart), the battle (Play, Playing, Game, NotStarted), the cavemen's win
    /// (CavemenWin, Win, NextLevel, P1Won), the aliens' win (AliensWin, Lose, Lost, P2Won) and a
    /// draw (Tie, Tied).
    /// </summary>
    public enum GameState
    {
        Intro,
        Starting = Intro,
        WaitingForStart = Intro,

        Play,
        Playing = Play,
        Game = Play,
        NotStarted = Play,

        CavemenWin,
        Win = CavemenWin,
        NextLevel = CavemenWin,
        P1Won = CavemenWin,

        AliensWin,
        Lose = AliensWin,
        Lost = AliensWin,
        P2Won = AliensWin,

        Tie,
        Tied = Tie
    }
}
