using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// An item lying in the level or carried by an alien. The player's pick-up ship collects it
    /// and brings it home, where it goes into the commander's inventory: "Health" and "Ammo"
    /// refill every caveman, gold is added to the battle's takings, and the item a level hunts for
    /// is one of these.
    /// </summary>
    public class PickUp : WorldObject
    {
        #region Fields

        Texture2D texture;
        static Texture2D arrowTexture;

        #endregion

        #region Properties

        /// <summary>
        /// Position in the level data (the base type's Position).
        /// </summary>
        [ContentSerializer(ElementName = "Position")]
        Vector2 DataPosition
        {
            get { return Position; }
            set { Position = value; }
        }

        /// <summary>
        /// Item name, e.g. "Health", "Ammo", "Gold" or the item a level hunts for.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Text shown when the item has been brought home.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Texture asset of the item's icon.
        /// </summary>
        public string AssetName { get; set; }

        /// <summary>
        /// Gold added to the commander when the item is brought home.
        /// </summary>
        public int GoldValue { get; set; }

        /// <summary>
        /// Where the item is to be taken; a carrying ship keeps it on its own start position.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public Vector2 TargetPosition { get; set; }

        /// <summary>
        /// Index of the item's collection overlay, set by the level screen.
        /// </summary>
        [ContentSerializerIgnore]
        public int Id { get; set; }

        /// <summary>
        /// True once the item has arrived at its target position.
        /// </summary>
        [ContentSerializerIgnore]
        public bool DestinationReached
        {
            get { return Position == TargetPosition; }
        }

        /// <summary>
        /// The icon, fetched the first time it is needed.
        /// </summary>
        [ContentSerializerIgnore]
        public Texture2D Texture
        {
            get
            {
                if (texture == null)
                {
                    texture = AssetManager.GetTexture(AssetName);
                }
                return texture;
            }
        }

        #endregion

        #region Methods

        public PickUp()
        {
            Name = "";
            Description = "";
            AssetName = "";
        }

        /// <summary>
        /// Takes over every value of pickUp.
        /// </summary>
        public void Clone(PickUp pickUp)
        {
            Position = pickUp.Position;
            Name = pickUp.Name;
            Description = pickUp.Description;
            AssetName = pickUp.AssetName;
            GoldValue = pickUp.GoldValue;
            TargetPosition = pickUp.TargetPosition;
            Id = pickUp.Id;
            texture = pickUp.texture;
        }

        /// <summary>
        /// Draws the icon centred on the position, sorted with the soldiers by its height.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            Vector2 origin = new Vector2(Texture.Width / 2, Texture.Height / 2);
            float depth = 1f / (Position.Y + Texture.Height / 2 + 2);

            spriteBatch.Draw(Texture, Position, null, Color.White, 0f, origin, 1f, SpriteEffects.None, depth);
        }

        /// <summary>
        /// Draws a red arrow bobbing above the item so it can be spotted from afar.
        /// </summary>
        public void DrawArrow(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (arrowTexture == null || arrowTexture.IsDisposed)
            {
                arrowTexture = AssetManager.GetTexture("Textures/Icons/red_arrow");
            }

            float bob = (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 5) * 6;
            Vector2 position = new Vector2(Position.X, Position.Y - Texture.Height / 2 - 10 + bob);
            Vector2 origin = new Vector2(arrowTexture.Width / 2, arrowTexture.Height);

            spriteBatch.Draw(arrowTexture, position, null, Color.White, 0f, origin, 1f, SpriteEffects.None, 0.0002f);
        }

        #endregion
    }
}
