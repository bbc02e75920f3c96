namespace XnaLibrary
{
    /// <summary>
    /// What an army has bought: the soldier upgrades and, per ship, the speed, capacity and
    /// loading upgrades. Ship 0 is the reinforcements, 1 the medic, 2 the supplies and 3 the
    /// pick-up ship. Every level starts at 0.
    /// </summary>
    public class ArmyData
    {
        /// <summary>
        /// The number of ships an army has.
        /// </summary>
        public const int shipCount = 4;

        public int Seeker { get; set; }
        public SoldierData Soldier { get; set; }
        public ShipData[] Ship { get; set; }

        public ArmyData()
        {
            Soldier = new SoldierData();
            Ship = new ShipData[shipCount];
            for (int i = 0; i < shipCount; i++)
            {
                Ship[i] = new ShipData();
            }
        }

        /// <summary>
        /// Copies every level of the other army into this one, leaving the two independent.
        /// </summary>
        public void Clone(ArmyData other)
        {
            Seeker = other.Seeker;

            Soldier.Health = other.Soldier.Health;
            Soldier.Ammo = other.Soldier.Ammo;
            Soldier.Meat = other.Soldier.Meat;

            for (int i = 0; i < shipCount; i++)
            {
                Ship[i].Speed = other.Ship[i].Speed;
                Ship[i].Capacity = other.Ship[i].Capacity;
                Ship[i].Loading = other.Ship[i].Loading;
            }
        }
    }
}
