namespace XnaLibrary
{
    /// <summary>
    /// The upgrade levels bought for one of an army's ships.
    /// </summary>
    public class ShipData
    {
        public int Speed { get; set; }
        public int Capacity { get; set; }
        public int Loading { get; set; }
    }
}
