using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// Loads textures by asset name from the game's ContentManager and keeps each one, so every
    /// screen asking for the same name gets the same texture.
    /// </summary>
    public static class AssetManager
    {
        static ContentManager content;
        static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        /// <summary>
        /// Sets the ContentManager that textures are loaded from. Called once at start-up.
        /// </summary>
        public static void Initialize(ContentManager contentManager)
        {
            content = contentManager;
        }

        /// <summary>
        /// Returns the texture with this asset name, loading it on first use.
        /// </summary>
        public static Texture2D GetTexture(string assetName)
        {
            Texture2D texture;

            if (!textures.TryGetValue(assetName, out texture))
            {
                texture = content.Load<Texture2D>(assetName);
                textures.Add(assetName, texture);
            }

            return texture;
        }

        /// <summary>
        /// Unloads every texture loaded through GetTexture and empties the cache. Later calls to
        /// GetTexture load the textures again.
        /// </summary>
        public static void UnloadContent()
        {
            content.UnloadAssets(new List<string>(textures.Keys));
            textures.Clear();
        }
    }
}
