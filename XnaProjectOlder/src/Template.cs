//Standard

//External
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

//Internal
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// Names the kinds of play the game can be in.
    /// </summary>
    public enum Play
    {
        Level,
        Map,
        Cutscene,
        Menu,
        Shop,
        End
    }

    /// <summary>
    /// Being a struct, a GridEntry read from a list or passed to a method is a copy, so setting
    /// IsSelected or BoundingRectangle on it leaves the stored entry unchanged unless it is written
    /// back.
    /// </summary>
    public struct GridEntry
    {
        public int ID;
        public string Name;
        public string Description;
        public int Level;
        public int Limit;
        public int Price;
        public Texture2D Texture;
        public Rectangle BoundingRectangle;
        public bool IsSelected;
        public Vector2 Origin;
    }

    /// <summary>
    /// Screen corners and bottom slots; the player select screen passes BottomLeft, BottomRight and
    /// BottomCenter to DrawButton to place controller prompts.
    /// </summary>
    public enum Position
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        BottomCenter,
        BottomCenterLeft,
        BottomCenterRight
    }
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }
}
