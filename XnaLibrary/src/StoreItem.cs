using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// One upgrade of a store, loaded from a List of StoreItem (Xml/ItemsList, Xml/StoreCavemen,
    /// Xml/StoreAliens). Name picks the stat the purchase raises, so it must be one of the names
    /// the stores switch on.
    /// </summary>
    public class StoreItem
    {
        #region Properties

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Base price in gold; the campaign store doubles it for every level already bought.
        /// </summary>
        public int Price { get; set; }

        /// <summary>
        /// How many times the item can be bought.
        /// </summary>
        public int Limit { get; set; }

        /// <summary>
        /// Texture asset of the item's icon.
        /// </summary>
        public string AssetName { get; set; }

        /// <summary>
        /// The figure the campaign store shows while the item is selected.
        /// </summary>
        public StoreObject StoreCharacter { get; set; }

        /// <summary>
        /// The icon named by AssetName. Not part of the data.
        /// </summary>
        [ContentSerializerIgnore]
        public Texture2D Texture
        {
            get { return AssetManager.GetTexture(AssetName); }
        }

        #endregion
    }
}
