/*
 * Value struct holding one grid item's ID, text, level, limit, price, texture, origin, box and
 * selection flag; changing a copy's fields, such as IsSelected, leaves the original entry
 * unchanged.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaProject
{
    public struct GridEntry
    {
        public int ID;
        public String Name;
        public String Description;
        public int Level;
        public int Limit;
        public int Price;
        public Texture2D Texture;
        public Rectangle BoundingRectangle;
        public bool IsSelected;
        public Vector2 Origin;
    }
}
