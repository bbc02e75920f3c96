namespace XnaLibrary
{
    /// <summary>
    /// Kind of soldier. Arnie is Colin, the chieftain's son; Cornelious is the elder.
    /// </summary>
    public enum SoldierType
    {
        Caveman,
        Alien,
        Arnie,
        Cornelious
    }
}
