using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace XnaLibrary
{
    /// <summary>
    /// Layout of a zone, one per zone texture ("Xml/Zones"): where the base stands and where each
    /// side's soldiers take their places, all relative to the zone's centre.
    /// </summary>
    public class ZoneTemplate
    {
        public ZoneTemplate()
        {
            CavemenPositions = new List<Vector2>();
            AlienPositions = new List<Vector2>();
        }

        /// <summary>
        /// Texture asset of the zone's ground; zones find their template by it.
        /// </summary>
        public string AssetName { get; set; }

        /// <summary>
        /// Offset of the base area from the zone's centre.
        /// </summary>
        public Vector2 BaseOffset { get; set; }

        /// <summary>
        /// Places of the cavemen, one per caveman the zone can hold.
        /// </summary>
        public List<Vector2> CavemenPositions { get; set; }

        /// <summary>
        /// Places of the aliens, one per alien the zone can hold.
        /// </summary>
        public List<Vector2> AlienPositions { get; set; }

        /// <summary>
        /// Takes over every value of template, with lists of its own.
        /// </summary>
        public void Clone(ZoneTemplate template)
        {
            AssetName = template.AssetName;
            BaseOffset = template.BaseOffset;
            CavemenPositions = new List<Vector2>(template.CavemenPositions);
            AlienPositions = new List<Vector2>(template.AlienPositions);
        }
    }
}
