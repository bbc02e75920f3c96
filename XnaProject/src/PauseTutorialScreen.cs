/*
 * Pause menu for the tutorial, shown as a popup over the lesson with entries to resume, view
 * controls, restart or quit. Resume reuses the menu's cancel handling to close the menu. Restart
 * and quit each push a confirmation box, and that box's Accepted event triggers the real action
 * through LoadingScreen. Draw darkens everything behind before the menu draws itself.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
#endregion

namespace XnaProject
{
    class PauseTutorialScreen : MenuScreen
    {
        bool fromGame;
        /// <summary>
        /// Entries appear in the menu in the order they are added; the constructor taking fromGame
        /// builds the same four entries and also stores the flag.
        /// </summary>
        public PauseTutorialScreen()
            : base("Paused")
        {
            IsPopup = true;

            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game", "Continue the lesson");
            MenuEntry controlsMenuEntry = new MenuEntry("Controls", "Remind yourself of the controls");
            MenuEntry restartGameMenuEntry = new MenuEntry("Restart", "Try this level again?");
            MenuEntry exitMenuEntry = new MenuEntry("Exit", "Go back to the menu");


            resumeGameMenuEntry.Selected += OnCancel;
            controlsMenuEntry.Selected += ControlsMenuEntrySelected;
            restartGameMenuEntry.Selected += RestartGameMenuEntrySelected;
            exitMenuEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(controlsMenuEntry);
            MenuEntries.Add(restartGameMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }

        public PauseTutorialScreen(bool fromGame)
            : base("Paused")
        {
            IsPopup = true;

            this.fromGame = fromGame;

            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game", "Continue the lesson");
            MenuEntry controlsMenuEntry = new MenuEntry("Controls", "Remind yourself of the controls");
            MenuEntry restartGameMenuEntry = new MenuEntry("Restart", "Try this level again?");
            MenuEntry exitMenuEntry = new MenuEntry("Exit", "Go back to the menu");

            resumeGameMenuEntry.Selected += OnCancel;
            controlsMenuEntry.Selected += ControlsMenuEntrySelected;
            restartGameMenuEntry.Selected += RestartGameMenuEntrySelected;
            exitMenuEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(controlsMenuEntry);
            MenuEntries.Add(restartGameMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }

        void ControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The controls screen is pushed above this pause menu, which stays in the stack
            // beneath it.
            ScreenManager.AddScreen(new ControlsScreen(), ControllingPlayer);
        }

        void RestartGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ExitBoxScreen confirmRestartMessageBox = new ExitBoxScreen("Are you sure you want to\nrestart this mission?", "Yes", "No Way");

            confirmRestartMessageBox.Accepted += ConfirmRestartBoxAccepted;

            ScreenManager.AddScreen(confirmRestartMessageBox, ControllingPlayer);
        }

        void ConfirmRestartBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Restarts by loading a fresh tutorial screen constructed with 1, for the player who
            // accepted the box rather than the menu's controlling player.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new TutorialScreen(1));
        }

        protected void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ExitBoxScreen confirmQuitMessageBox = new ExitBoxScreen("Are you sure you want to quit this game?");

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }

        protected void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Music is stopped before the loading screen swaps the lesson out for a new background
            // screen.
            AudioManager.StopMusic();
            LoadingScreen.Load(ScreenManager, false, e.PlayerIndex,
                               new BackgroundScreen(true));
        }      

        public override void Draw(GameTime gameTime)
        {
            // Two thirds of the transition alpha dims the screens behind; at full alpha 255 that
            // gives 170, so the lesson stays faintly visible.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            

            base.Draw(gameTime);
        }

    }
}
