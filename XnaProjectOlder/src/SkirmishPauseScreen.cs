using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// Pause popup for a battle with resume, controls, restart and quit. Restart and quit each ask
    /// for confirmation first.
    /// </summary>
    class SkirmishPauseScreen : MenuScreen
    {
        string missionText;
        GameScreen screen;
        Texture2D backingTexture;
        Texture2D barTexture;

        public SkirmishPauseScreen(GameScreen screen, string missionText)
            : base("Paused")
        {
            // As a popup, the paused battle stays beneath this menu and is darkened in Draw rather
            // than replaced.
            IsPopup = true;
            // Kept so a confirmed restart reloads this same screen instance.
            this.screen = screen;
            this.missionText = missionText;
            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game", missionText);
            MenuEntry controlsMenuEntry = new MenuEntry("Controls", "Remind yourself of the controls");
            MenuEntry restartGameMenuEntry = new MenuEntry("Restart", "Restart the battle?");
            MenuEntry quitGameMenuEntry = new MenuEntry("Return to Menu", "Go back to the skirmish menu");

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += OnCancel;
            controlsMenuEntry.Selected += ControlsMenuEntrySelected;
            restartGameMenuEntry.Selected += RestartGameMenuEntrySelected;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            // Entries appear in the order added: resume, controls, restart, quit.
            MenuEntries.Add(controlsMenuEntry);
            
            MenuEntries.Add(restartGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
            
        }

        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// Whenever a subsequent PauseMenuScreen tries to load this same content,
        /// it will just get back another reference to the already loaded data.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            ContentManager content = ScreenManager.Game.Content;

            backingTexture = AssetManager.GetTexture("Textures/Hud/backing");
            barTexture = AssetManager.GetTexture("Textures/Icons/HealthBarWhite");
        }

        void ControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ControlsScreen(), ControllingPlayer);
        }

        void RestartGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Tell the player that they will loose progress in the event they confirm the action
            const string message = "Are you sure you want to\nrestart the battle?";

            // Restart uses custom button labels, while quit keeps the box's defaults.
            ExitBoxScreen confirmRestartExitBoxScreen = new ExitBoxScreen(message, "Yes", "No Way");

            confirmRestartExitBoxScreen.Accepted += ConfirmRestartBoxAccepted;

            ScreenManager.AddScreen(confirmRestartExitBoxScreen, ControllingPlayer);
        }

        void ConfirmRestartBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // The restart loads slowly, so the loading screen shows, and keeps the confirming
            // player in control.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, screen);
        }

        protected void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Tell the player that they will loose progress in the event they confirm the action
            const string message = "Are you sure you want to quit this game?";

            ExitBoxScreen confirmQuitMessageBoxScreen = new ExitBoxScreen(message);

            confirmQuitMessageBoxScreen.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBoxScreen, ControllingPlayer);
        }

        protected void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Music stops before the screens are exited and the menus are loaded.
            AudioManager.StopMusic();

            // No controlling player is passed, and the versus player menu is listed last, after
            // the background and main menu.
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen(),
                                new VersusPlayerMenuScreen());
        }

        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            Rectangle backingRect = new Rectangle((int)Hud.Center.X, 150, 400, 350);
            backingRect.X = backingRect.X - backingRect.Width / 2;

            spriteBatch.End();

           

            // Drawn after the fade so the menu entries sit on top of the darkened screens.
            base.Draw(gameTime);
        }


    }
}
