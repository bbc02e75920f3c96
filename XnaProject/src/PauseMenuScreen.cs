using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseMenuScreen()
            : base("Paused")
        {
            // Flag that there is no need for the game to transition
            // off when the pause menu is on top of it.
            IsPopup = true;

            // Create our menu entries.

            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game");
            // "Return to Map" goes through a confirmation box instead of leaving directly.
            MenuEntry quitGameMenuEntry = new MenuEntry("Return to Map");

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += OnCancel;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;
            
            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }
        public override void LoadContent()
        {
            // Base runs first so the cursors and fonts exist before this screen's textures load.
            base.LoadContent();

            backingTexture = AssetManager.GetTexture(@"Textures/Hud/backing");

            aButtonTexture = AssetManager.GetTexture(@"Textures/Icons/button_a");
            bButtonTexture = AssetManager.GetTexture(@"Textures/Icons/button_b");
        }
        

        /// <summary>
        /// Event handler for when the user selects "Return to Map". Asks the
        /// user to confirm before leaving the game.
        /// </summary>
        protected void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            const string message = "Are you sure you want to quit this game?";

            // Only Accepted is hooked, so declining simply closes the box and leaves the pause
            // menu open.
            ExitBoxScreen confirmQuitMessageBox = new ExitBoxScreen(message);

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
        
            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }
        protected void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Music stops before loading so it does not keep playing over the loading screen.
            AudioManager.StopMusic();
            // Loads Session.Instance with no loading pause and no controlling player.
            LoadingScreen.Load(ScreenManager, false, null, Session.Instance);
        }

        #region Hud Variables

        private Texture2D backingTexture;

        #endregion

        /// <summary>
        /// Draws the pause menu screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);


            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Calculate the size of the menu texture.
            Vector2 backingLocation =
                new Vector2((backingTexture.Width / 2), (backingTexture.Height / 2));

            // Calculate the top center of the safe area. This is the upper
            // center of the screen with some padding on top. We'll center our
            // text here.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle titleSafeArea = viewport.TitleSafeArea;
            Vector2 topCenter = new Vector2(
                titleSafeArea.X,
                titleSafeArea.Y);

            // Calculate the center of the safe area.
            Vector2 titleSafePosition = new Vector2(
                titleSafeArea.X + titleSafeArea.Width / 2f,
                titleSafeArea.Y + titleSafeArea.Height / 2f);

            spriteBatch.Begin();

            spriteBatch.End();

            // The base draws entries, title and cursors over the dimmed back buffer.
            base.Draw(gameTime);
        }
        

      
    }
}
