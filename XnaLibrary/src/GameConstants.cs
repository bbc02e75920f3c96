using Microsoft.Xna.Framework;

namespace XnaLibrary
{
    /// <summary>
    /// Values the screens share once the graphics device exists. BackgroundScreen writes the
    /// title-safe area, its centre and whether the menu was reached; ScreenManager writes the
    /// view edges.
    /// </summary>
    public static class GameConstants
    {
        /// <summary>
        /// True once the title screen has been passed, so later background screens open straight
        /// on the menu.
        /// </summary>
        public static bool AccessedMenu;

        /// <summary>
        /// Centre of the title-safe area.
        /// </summary>
        public static Vector2 ScreenCenter;

        /// <summary>
        /// Title-safe area of the viewport.
        /// </summary>
        public static Rectangle TitleSafeArea;

        #region View edges
        /// <summary>
        /// Edges of the viewport's title-safe area, in pixels.
        /// </summary>
        public static int viewLeft;
        public static int viewTop;
        public static int viewRight;
        public static int viewBottom;
        #endregion
    }
}
