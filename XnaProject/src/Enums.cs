/*
 * Declares shared screen enums: Position sets where a button prompt is drawn, such as BottomLeft
 * for "Exit", and Play sets what a cutscene leads into, such as Map or End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaProject
{
    #region Screen Enums
    public enum Position
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        BottomCenter,
        BottomCenterLeft,
        BottomCenterRight,
    }
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }

    public enum Play
    {
        Level,
        Map,
        Cutscene,
        Menu,
        Shop,
        End,
    }
    #endregion
}
