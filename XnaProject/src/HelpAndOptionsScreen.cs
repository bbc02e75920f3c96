/*
 * A menu screen with three entries whose handlers open other screens. The tutorial is started
 * through LoadingScreen, while the controls and credits screens are added on top of this one.
 * Cancel and back both close the screen, and Draw adds button prompts over the base menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// The help and options screen gives the user access to the
    /// tutorial, the controls reminder and the credits.
    /// </summary>
    class HelpAndOptionsScreen : MenuScreen
    {


        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public HelpAndOptionsScreen()
            : base("Help and Options")
        {
            // Create our menu entries.
            MenuEntry howToPlayMenuEntry = new MenuEntry("How To Play", "Cornelious teaches you the basics");
            // Each entry takes a title and a description string.
            MenuEntry controlsMenuEntry = new MenuEntry("Controls", "A quick reminder as to what button does what");
            MenuEntry creditsMenuEntry = new MenuEntry("Credits", "View the glorious people who created this game");
            


            // Hook up menu event handlers.
            howToPlayMenuEntry.Selected += HowToPlayMenuEntrySelected;
            controlsMenuEntry.Selected += ControlsMenuEntrySelected;
            creditsMenuEntry.Selected += CreditsMenuEntrySelected;


            // Add entries to the menu.
            MenuEntries.Add(howToPlayMenuEntry);
            // The order of these Add calls sets each entry's position in MenuEntries.
            MenuEntries.Add(controlsMenuEntry);
            MenuEntries.Add(creditsMenuEntry);
        }
        public override void LoadContent()
        {
            base.LoadContent();
        }


        #endregion
        #region Updating
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);


            
        }
        #endregion

        #region Menu Entries
        #region OnNextEntry
        /// <summary>
        /// An empty override, so no extra action runs here when the selection moves to the next
        /// entry.
        /// </summary>
        protected override void OnNextEntry(PlayerIndex playerIndex)
        {

        }
        #endregion




        void HowToPlayMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Goes through LoadingScreen, passing false as its second argument and the controlling
            // player, and starts the tutorial at 1.
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new TutorialScreen(1));
        }

        void CreditsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // AddScreen adds the credits screen for the player who chose the entry; this screen is
            // not exited, so it stays in the manager beneath it.
            ScreenManager.AddScreen(new CreditsScreen(), e.PlayerIndex);
        }

        void ControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ControlsScreen(), e.PlayerIndex);
        }
        
        #endregion
        #region Handle Input
        /// <summary>
        /// When the user cancels the menu, close this screen.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Cancel and back both just close the menu; neither handler uses the player index.
            ExitScreen();


        }

        protected override void OnBack(PlayerIndex playerIndex)
        {
            ExitScreen();
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the options screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            DrawButton(Buttons.B, Position.BottomLeft, "Back");
            // The Select prompt is drawn only while selectedEntry is zero or more, whereas the
            // Back prompt is drawn every frame.
            if (selectedEntry >= 0)
            {
                DrawButton(Buttons.A, Position.BottomRight, "Select");
            }
        }
        #endregion
    }
}
