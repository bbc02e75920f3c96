namespace XnaLibrary
{
    /// <summary>
    /// The upgrade levels bought for every soldier of an army.
    /// </summary>
    public class SoldierData
    {
        public int Health { get; set; }
        public int Ammo { get; set; }
        public int Meat { get; set; }
    }
}
