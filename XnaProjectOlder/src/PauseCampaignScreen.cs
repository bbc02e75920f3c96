#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace XnaProject
{
    internal class PauseCampaignScreen : MenuScreen
    {
        #region Fields

        Texture2D backingTexture;
        Texture2D buttonATexture;
        Texture2D buttonBTexture;

        private string previousStage;

        #endregion

        #region Initialization

        public PauseCampaignScreen()
            : base("Paused")
        {
            IsPopup = true;

            // The enum cast names the stage before the current one. At stage 0 it has no name, and
            // that is why the restart entries are added only for later stages.
            previousStage = ((XnaLibrary.World)(Session.Data.CurrentStage - 1)).ToString();

            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game", "Continue on your adventure");
            MenuEntry achievementsMenuEntry = new MenuEntry("Challenges", "Look at your outstanding challenges");
            MenuEntry saveGameMenuEntry = new MenuEntry("Save Progress", "Save your current progress");
            MenuEntry restartStageMenuEntry = new MenuEntry("Restart Stage", "Restart the current Area");
            MenuEntry restartBackStageMenuEntry = new MenuEntry("Restart " + previousStage, "Restart the " + previousStage + " stage");      
            MenuEntry quitGameMenuEntry = new MenuEntry("Return to Menu", "Go back to the main menu");

            // Resume uses the ordinary cancel path, so it closes the popup the same way the back
            // button does.
            resumeGameMenuEntry.Selected += OnCancel;
            achievementsMenuEntry.Selected += AchievementsMenuEntrySelected;
            saveGameMenuEntry.Selected += SaveMenuEntrySelected;
            restartStageMenuEntry.Selected += RestartMenuEntrySelected;
            restartBackStageMenuEntry.Selected += RestartBackMenuEntrySelected;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(achievementsMenuEntry);
            MenuEntries.Add(saveGameMenuEntry);

            // Stage 0 has no earlier stage to go back to, so both restart entries are left out and
            // the menu shows only resume, challenges, save and return.
            if (Session.Data.CurrentStage != 0)
            {
                MenuEntries.Add(restartStageMenuEntry);
                MenuEntries.Add(restartBackStageMenuEntry);
            }

            MenuEntries.Add(quitGameMenuEntry);
        }

        /// <summary>
        /// This is the magic sauce that actually initializes the assets required for this screens sprites, the menu entries will bring up a new screen
        /// when they are selected, that's how the menu transitions occur
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            ContentManager content = ScreenManager.Game.Content;

            backingTexture = XnaLibrary.AssetManager.GetTexture("Textures/Hud/backing");
            buttonATexture = XnaLibrary.AssetManager.GetTexture("Textures/Icons/button_a");
            buttonBTexture = XnaLibrary.AssetManager.GetTexture("Textures/Icons/button_b");
        }


        #endregion

        #region Handle Input
        
        /// <summary>
        /// Event handler for when the challenges menu entry is selected.
        /// </summary>
        void AchievementsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ChallengesScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the saves game menu entry is selected.
        /// </summary>
        void SaveMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new SaveLoadScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the restart game choice is selected.
        /// </summary>
        void RestartMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Restarting discards progress, so the restart only happens from the Accepted handler
            // of this confirmation box.
            ExitBoxScreen restartConfirmation = new ExitBoxScreen("Do you want to restart the stage?\nAll current progress will be lost.", "Yes", "Nope");
            restartConfirmation.Accepted += ConfirmRestartMessageBoxAccepted;
            ScreenManager.AddScreen(restartConfirmation, ControllingPlayer);
        }

        /// <summary>
        /// Event handler for when the restart game entry is selected.
        /// </summary>
        void ConfirmRestartMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Music is stopped before loading so the old stage's track does not keep playing under
            // the loading screen.
            XnaLibrary.AudioManager.StopMusic();

            Session.RestartStage();
            // The session instance is reloaded as the next screen, so it picks up the state that
            // RestartStage just reset.
            LoadingScreen.Load(ScreenManager, false, null, Session.Instance);
        }

        /// <summary>
        /// Event handler for when the restart back game entry is selected.
        /// </summary>
        void RestartBackMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            string message = "Do you want to restart the " + previousStage + " stage?\nAll current progress will be lost.";

            ExitBoxScreen restartConfirmation = new ExitBoxScreen(message, "Yes", "Nope");
            restartConfirmation.Accepted += ConfirmRestartBackMessageBoxAccepted;
            ScreenManager.AddScreen(restartConfirmation, ControllingPlayer);
        }

        /// <summary>
        /// Event handler for when the restart entry is selected.
        /// </summary>
        void ConfirmRestartBackMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            XnaLibrary.AudioManager.StopMusic();

            // The current stage is reset first, then the index is moved back one and that stage is
            // reset too. Both stages therefore start clean, and loading resumes at the earlier
            // one.
            Session.RestartStage();
            Session.Data.CurrentStage -= 1;
            Session.RestartStage();

            LoadingScreen.Load(ScreenManager, false, null, Session.Instance);
        }

        /// <summary>
        /// Event handler for when the quit game menu entry is selected.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ExitBoxScreen exitConfirmation = new ExitBoxScreen("Return to the menu?");
            exitConfirmation.Accepted += ConfirmQuitMessageBoxAccepted;
            ScreenManager.AddScreen(exitConfirmation, ControllingPlayer);
        }

        /// <summary>
        /// Event handler for when the quit game entry is selected.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            XnaLibrary.AudioManager.StopMusic();

            // The background is listed first so it sits beneath the main menu in the screen stack.
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
        }

        #endregion

        #region Handle Draw

        public override void Draw(GameTime gameTime)
        {
            // The screens behind are darkened to two thirds of the transition alpha, so the paused
            // game stays faintly visible.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            SpriteBatch batch = ScreenManager.SpriteBatch;

            Vector2 backingOrigin = new Vector2(backingTexture.Width / 2, backingTexture.Height / 2);

            Rectangle realViewport = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea;
            Vector2 topLeft = new Vector2(realViewport.X, realViewport.Y);
            Vector2 center = new Vector2(realViewport.X + realViewport.Width / 2f, realViewport.Y + realViewport.Height / 2f);

            batch.Begin();
            batch.End();

            base.Draw(gameTime);
        } 

        #endregion
    }
}
