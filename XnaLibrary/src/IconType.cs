namespace XnaLibrary
{
    /// <summary>
    /// What a map icon counts: the player's gold or the banked cavemen.
    /// </summary>
    public enum IconType
    {
        Money,
        Soldier
    }
}
