/*
 * Holds an option's text, asset name, optional file path and the texture fetched from AssetManager
 * by asset name at construction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using XnaLibrary;       

namespace XnaProject
{
    public struct Option
    {
        public string Text;
        public string AssetName;
        public string FilePath;

        public Texture2D Texture;


        public Option(string assetName, string text)
        {
            this.AssetName = assetName;
            // A struct constructor must assign every field, so FilePath gets a value even when
            // none is passed.
            this.FilePath = "";
            this.Text = text;
            
            Texture = AssetManager.GetTexture(assetName);
        }

        public Option(string assetName, string text, string filePath)
        {
            this.AssetName = assetName;
            this.FilePath = filePath;
            this.Text = text;

            Texture = AssetManager.GetTexture(assetName);
        }
    }
}
