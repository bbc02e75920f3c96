using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// Huggy's hut on the campaign map. Each stage has its own hut, near that stage's battles
    /// and inside the part of the map the cursor may reach there.
    /// </summary>
    public class MapShop
    {
        #region Fields

        Texture2D texture;

        #endregion

        #region Properties

        /// <summary>
        /// Centre of the hut on the map.
        /// </summary>
        public Vector2 Position { get; private set; }

        /// <summary>
        /// The hut's area on the map; the cursor enters the shop inside it.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                return new Rectangle(
                    (int)(Position.X - texture.Width / 2f),
                    (int)(Position.Y - texture.Height / 2f),
                    texture.Width, texture.Height);
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Loads the hut of the given stage and places it.
        /// </summary>
        public MapShop(ContentManager content, World stage)
        {
            switch (stage)
            {
                case World.Start:
                case World.beach:
                    texture = content.Load<Texture2D>("Textures/Map/HutBeach");
                    Position = new Vector2(2300, 2440);
                    break;

                case World.forest:
                    texture = content.Load<Texture2D>("Textures/Map/HutForest");
                    Position = new Vector2(2300, 2300);
                    break;

                case World.desert:
                    texture = content.Load<Texture2D>("Textures/Map/HutDesert");
                    Position = new Vector2(2300, 1800);
                    break;

                default:
                    texture = content.Load<Texture2D>("Textures/Map/HutMountains");
                    Position = new Vector2(2300, 1300);
                    break;
            }
        }

        #endregion

        #region Draw

        public void Draw(SpriteBatch spriteBatch)
        {
            Vector2 origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            spriteBatch.Draw(texture, Position, null, Color.White, 0f, origin, 1f, SpriteEffects.None, 0f);
        }

        #endregion
    }
}
