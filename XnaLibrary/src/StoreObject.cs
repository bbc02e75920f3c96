namespace XnaLibrary
{
    /// <summary>
    /// The figure the store shows beside an item: the caveman for soldier upgrades, or the
    /// pterodactyl whose job the item improves (Fire is the red pick-up pterodactyl).
    /// </summary>
    public enum StoreObject
    {
        Caveman,
        Fire,
        Medic,
        Reinforcement,
        Supply
    }
}
