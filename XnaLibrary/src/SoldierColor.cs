namespace XnaLibrary
{
    /// <summary>
    /// Side and ship index. Green (0) and Red (1) index the two sides in per-side arrays (cavemen
    /// and aliens). As an index into Commander.Ships, Green is the reinforcement ship (0) and White
    /// the pick-up ship (3), the two ships that carry soldiers.
    /// </summary>
    public enum SoldierColor
    {
        Green = 0,
        Red = 1,
        White = 3
    }
}
