using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public class StoreItem
    {
        public string AssetName { get; set; }
        public string Description { get; set; }
        public int Limit { get; set; }
        public string Name { get; set; }
        public int Price { get; set; }
        public StoreObject StoreCharacter { get; set; }
        public Texture2D Texture { get; set; }
    }
}
