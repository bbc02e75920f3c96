namespace XnaLibrary
{
    /// <summary>
    /// What a ship is doing. Idle (Ready): parked at its start position, loading. Back: out on its
    /// round, flying from destination to destination. Returning (Leave): flying home to its start
    /// position. MoveToStart: flying to a newly given start position, then Idle.
    /// </summary>
    public enum ShipState
    {
        Idle,
        Ready = Idle,
        Back,
        Returning,
        Leave = Returning,
        MoveToStart
    }
}
