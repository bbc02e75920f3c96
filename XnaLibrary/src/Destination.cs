using Microsoft.Xna.Framework;

namespace XnaLibrary
{
    /// <summary>
    /// One stop of a ship's round: the zone to fly to and, for the ships that carry soldiers, the
    /// soldier to drop there or to pick up. ZoneID and SoldierID are -1 for an item lying in the
    /// level; SoldierID is -1 for the medic's and the supplies' stops.
    /// </summary>
    public class Destination
    {
        public Destination(int zoneID, int soldierID, Vector2 position)
        {
            ZoneID = zoneID;
            SoldierID = soldierID;
            Position = position;
        }

        public int ZoneID { get; private set; }

        public int SoldierID { get; private set; }

        /// <summary>
        /// Where the ship flies to. The level screen keeps a pick-up stop on its moving soldier.
        /// </summary>
        public Vector2 Position { get; private set; }

        /// <summary>
        /// True for an item lying in the level.
        /// </summary>
        public bool IsItem
        {
            get { return ZoneID == -1 && SoldierID == -1; }
        }

        public void SetPosition(Vector2 position)
        {
            Position = position;
        }
    }
}
