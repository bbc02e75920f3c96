using Microsoft.Xna.Framework;

namespace XnaProject
{
    /// <summary>
    /// Menu of five demo levels plus a return entry; each level entry builds its own LevelScreen
    /// only when chosen.
    /// </summary>
    class DemoSelectScreen : MenuScreen
    {
        /// <summary>
        /// Creates the Screen
        /// </summary>
        public DemoSelectScreen()
            : base("Demo Selection")
        {
            MenuEntry demo1 = new MenuEntry("The Beach");
            MenuEntry demo2 = new MenuEntry("The Forest");
            MenuEntry demo3 = new MenuEntry("The Desert");
            MenuEntry demo4 = new MenuEntry("The Mountains");
            MenuEntry demo5 = new MenuEntry("Space");
            MenuEntry cancelMenuEntry = new MenuEntry("Return to Main Menu");

            // Each entry gets its own handler, so the wiring of handlers to entries decides which
            // level an entry opens.
            demo1.Selected += Level01Selected;
            demo2.Selected += Level02Selected;
            demo3.Selected += Level03Selected;
            demo4.Selected += Level04Selected;
            demo5.Selected += Level05Selected;
            // Subscribes to the OnCancel name, so the return entry follows the same cancel path
            // this class overrides.
            cancelMenuEntry.Selected += OnCancel;

            // The order of these adds is the order of the list, so the return entry sits after the
            // five levels.
            MenuEntries.Add(demo1);
            MenuEntries.Add(demo2);
            MenuEntries.Add(demo3);
            MenuEntries.Add(demo4);
            MenuEntries.Add(demo5);
            MenuEntries.Add(cancelMenuEntry);
        }
        /// <summary>
        /// Update Method
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>
        public override void Update(Microsoft.Xna.Framework.GameTime gameTime,
                                    bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            // Only forwards to the base menu, which keeps its own per-frame handling.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// event handler for when the first level is selected
        /// </summary>
        void Level01Selected(object sender, PlayerIndexEventArgs e)
        {
            // Passes the index of the player who made the choice, and the level path is fixed per
            // handler.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
          new LevelScreen("XmlLevels/demoBeach"));

        }
        /// <summary>
        /// event handler for when the second level is selected
        /// </summary>
        void Level02Selected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
          new LevelScreen("XmlLevels/demoForest"));

        }
        /// <summary>
        /// event handler for when the third level is selected
        /// </summary>
        void Level03Selected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
          new LevelScreen("XmlLevels/demoDesert"));

        }
        /// <summary>
        /// event handler for when the fourth level is selected
        /// </summary>
        void Level04Selected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
          new LevelScreen("XmlLevels/demoMountains"));

        }
        /// <summary>
        /// event handler for when the fifth level is selected
        /// </summary>
        void Level05Selected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
          new LevelScreen("XmlLevels/demoSpace"));

        }
        /// <summary>
        /// On Cancel, return to the main menu.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Exits this screen like the other menus that the main menu opens over itself, so the
            // main menu beneath is on top again.
            ExitScreen();

        }
    }
}
