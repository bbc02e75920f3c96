namespace XnaLibrary
{
    /// <summary>
    /// Caveman who must survive the battle, read from the level's Protect string. Cornelius is the
    /// spelling of the final level screen for the same elder.
    /// </summary>
    public enum ProtectCharacter
    {
        None,
        Arnie,
        Cornelious,
        Cornelius = Cornelious
    }
}
