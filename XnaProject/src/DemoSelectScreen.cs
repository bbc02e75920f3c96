using Microsoft.Xna.Framework;

namespace XnaProject
{
    /// <summary>
    /// Implements demo level select screen
    /// </summary>
    class DemoSelectScreen : MenuScreen
    {
        #region Initialization


        /// <summary>
        /// Constructs ADemoSelectScreen
        /// </summary>
        public DemoSelectScreen()
            : base("Demo Selection")
        {
            // add menu entries
            MenuEntry demoBeach = new MenuEntry("The Beach");
            // Each entry below is wired to its handler and then added in the same order, so the
            // on-screen order is the order of the MenuEntries.Add calls.
            MenuEntry demoForest = new MenuEntry("The Forest");
            MenuEntry demoDesert = new MenuEntry("The Desert");
            MenuEntry demoMountains = new MenuEntry("The Mountains");
            MenuEntry demoSpace = new MenuEntry("Space");
            MenuEntry menuBack = new MenuEntry("Return to Main Menu");

            // hook up menu event handlers
            demoBeach.Selected += Level01Selected;
            demoForest.Selected += Level02Selected;
            demoDesert.Selected += Level03Selected;
            demoMountains.Selected += Level04Selected;
            demoSpace.Selected += Level05Selected;
            // Picking the last entry runs the same path as pressing cancel, so both go back to the
            // main menu.
            menuBack.Selected += OnCancel;


            // add entries to menu
            MenuEntries.Add(demoBeach);
            MenuEntries.Add(demoForest);
            MenuEntries.Add(demoDesert);
            MenuEntries.Add(demoMountains);
            MenuEntries.Add(demoSpace);
            MenuEntries.Add(menuBack);
            
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the demo selection screen
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Update each nested MenuEntry object.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        #endregion
        
        #region Event Handlers


        void Level01Selected(object sender, PlayerIndexEventArgs e)
        {
            // Each level handler loads a LevelScreen through the loading screen, keyed by a path
            // under XmlLevels, and passes on the index of the player who made the choice.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new LevelScreen("XmlLevels/demoBeach"));
        }

        void Level02Selected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new LevelScreen("XmlLevels/demoForest"));
        }

        void Level03Selected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new LevelScreen("XmlLevels/demoDesert"));
        }

        void Level04Selected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new LevelScreen("XmlLevels/demoMountains"));
        }

        void Level05Selected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new LevelScreen("XmlLevels/demoSpace"));
        }
        
        /// <summary>
        /// Responds to user cancelling, returning to the main menu.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Exits this screen like the other menus that the main menu opens over itself, so the
            // main menu beneath is on top again.
            ExitScreen();
        }
        #endregion
    }
}
