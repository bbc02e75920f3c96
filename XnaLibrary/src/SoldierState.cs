namespace XnaLibrary
{
    /// <summary>
    /// What a soldier is doing. Idle: standing or walking. AtBase: arrived at its place in a zone.
    /// Bored: waiting at home with nothing to do. Hidden: inside a building (the elder in his hut),
    /// out of the fight. Dead: dying; the soldier is removed once the death animation ends.
    /// </summary>
    public enum SoldierState
    {
        Idle,
        AtBase,
        Bored,
        Hidden,
        Dead
    }
}
