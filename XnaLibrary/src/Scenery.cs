using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// A decoration of the level: bases, trees, rocks. Layer below 0 is drawn under the zones,
    /// layer 0 is sorted with the soldiers by its bottom edge, and layer 1 and above is drawn over
    /// everything.
    /// </summary>
    public class Scenery
    {
        Texture2D texture;

        /// <summary>
        /// Texture asset, e.g. "Textures/Scenery/base_right".
        /// </summary>
        public string TextureAsset { get; set; }

        /// <summary>
        /// Top-left corner in the world.
        /// </summary>
        public Vector2 Position { get; set; }

        public int Layer { get; set; }

        /// <summary>
        /// Draws the texture at its position; the texture is fetched the first time.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (texture == null)
            {
                texture = AssetManager.GetTexture(TextureAsset);
            }

            float depth;
            if (Layer < 0)
            {
                depth = 1f;
            }
            else if (Layer == 0)
            {
                depth = 1f / (Position.Y + texture.Height + 2);
            }
            else
            {
                depth = 0.0001f;
            }

            spriteBatch.Draw(texture, Position, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, depth);
        }
    }
}
