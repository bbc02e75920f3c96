using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// A level's spot on the campaign map. Id is the level's index in the save data; the marker
    /// texture is drawn centred on Position, and the cursor selects the marker when it touches
    /// the marker's area around Position.
    /// </summary>
    public class Marker
    {
        #region Fields

        /// <summary>
        /// Half the marker's size: its area reaches this far on each side of Position.
        /// </summary>
        Vector2 offset;

        #endregion

        #region Properties

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Asset name of the level, e.g. "XmlLevels/04".
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Centre of the marker on the map.
        /// </summary>
        public Vector2 Position { get; set; }

        /// <summary>
        /// Set for the boss levels 4, 8 and 12, the last battle of the beach, forest and desert,
        /// which are fought by the survivors of the stage's three battles.
        /// </summary>
        public bool IsBoss { get; set; }

        /// <summary>
        /// Cavemen going into this level; the map keeps it up to date.
        /// </summary>
        public int NumSoldiers { get; set; }

        #endregion

        #region Initialization

        public Marker(int id, string name, string description, string filePath, Vector2 position, Vector2 offset)
        {
            Id = id;
            Name = name;
            Description = description;
            FilePath = filePath;
            Position = position;
            this.offset = offset;

            IsBoss = id == 4 || id == 8 || id == 12;
        }

        #endregion

        #region Methods

        /// <summary>
        /// True when the sphere (the map cursor) touches the marker's area.
        /// </summary>
        public bool Collide(BoundingSphere sphere)
        {
            BoundingBox area = new BoundingBox(
                new Vector3(Position - offset, 0),
                new Vector3(Position + offset, 0));

            return sphere.Intersects(area);
        }

        /// <summary>
        /// Draws the given marker texture (new or completed) centred on Position.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Texture2D texture)
        {
            Vector2 origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            spriteBatch.Draw(texture, Position, null, Color.White, 0f, origin, 1f, SpriteEffects.None, 0f);
        }

        #endregion
    }
}
