#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using EasyStorage;
using XnaLibrary;
using System;
#endregion


namespace XnaProject
{
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>

    class PauseCampaignScreen : MenuScreen
    {
        #region Fields

        Texture2D backingTexture;

        Texture2D buttonATexture;
        Texture2D buttonBTexture;
        /// <summary>
        /// Enum name of the stage before the current one. It is worked out once, when the menu is
        /// built, and used in the entry text and the confirmation message.
        /// </summary>
        string previousStage;

        /// <summary>
        /// Answers a disconnected save device with Force, so the player has to choose a device.
        /// </summary>
        static readonly EventHandler<SaveDeviceEventArgs> forceReselection = delegate(Object s, SaveDeviceEventArgs e)
        {
            e.Response = SaveDeviceEventResponse.Force;
        };
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseCampaignScreen() : base("Paused")
        {
            // A popup leaves the gameplay screen drawn beneath it; Draw darkens it.
            this.IsPopup = true;

            //Save some return text for now so that accessing the game
            //object is kept to LoadContent
            previousStage = (Session.Data.CurrentStage - 1).ToString();

            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game", "Continue on your adventure");
            MenuEntry challengesMenuEntry = new MenuEntry("Challenges", "Look at your outstanding challenges");
            MenuEntry saveGameMenuEntry = new MenuEntry("Save Progress", "Save your current progress");
            MenuEntry restartGameMenuEntry = new MenuEntry("Restart Stage", "Restart the current Area");
            MenuEntry restartGameBackMenuEntry = new MenuEntry("Restart " + previousStage, "Restart the " + previousStage + " stage");
            MenuEntry returnToMainMenuEntry = new MenuEntry("Return to Menu", "Go back to the main menu");

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += OnCancel;
            challengesMenuEntry.Selected += AchievementsMenuEntrySelected;
            saveGameMenuEntry.Selected += SaveMenuEntrySelected;
            restartGameMenuEntry.Selected += RestartMenuEntrySelected;
            restartGameBackMenuEntry.Selected += RestartBackMenuEntrySelected;
            returnToMainMenuEntry.Selected += QuitGameMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            // Entries appear in the order they are added.
            MenuEntries.Add(challengesMenuEntry);
            // Saving is not offered in trial mode.
            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                MenuEntries.Add(saveGameMenuEntry);
            }

            //  Don't allow restart stage for World 1
            if (Session.Data.CurrentStage != XnaLibrary.World.World1)
            {
                // Both restart entries are left out on World1, so previousStage text is only ever
                // shown for a stage after World1.
                MenuEntries.Add(restartGameMenuEntry);
                MenuEntries.Add(restartGameBackMenuEntry);
            }

            MenuEntries.Add(returnToMainMenuEntry);
        }


        /// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            ContentManager content = ScreenManager.Game.Content;
            backingTexture = AssetManager.GetTexture("Textures/Hud/backing");

            buttonATexture =
                AssetManager.GetTexture("Textures/Icons/button_a");
            buttonBTexture =
                AssetManager.GetTexture("Textures/Icons/button_b");

        }


        #endregion

        #region Handle Input

        /// <summary>
        /// Event handler for when the Challenges menu entry is 
        /// selected.
        /// </summary>
        void AchievementsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ChallengesScreen(), e.PlayerIndex);
        }


        /// <summary>
        /// Event handler for when the Save Game menu entry is selected.
        /// </summary>
        void SaveMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {

            // This needs a controlling player; reading Value on a null PlayerIndex throws. The
            // lookup gives null when nobody is signed in at that index.
            SignedInGamer gamer = Gamer.SignedInGamers[ControllingPlayer.Value];
            // The sign-in guide opens and nothing is saved this time. The player has to choose
            // Save again once signed in.
            if (gamer == null)
                Guide.ShowSignIn(1, false);

            // Save data when a signed-in gamer selects the save option.
            if (gamer != null)
            {

                // A failed save sends the player to pick a storage device, and no saved message
                // is shown.
                try
                {
                    Session.Instance.SaveDevice.Save(Session.Instance.FileName, XnaProjectGame.Save);
                }
                catch
                {
                    PromptForSaveDevice();
                    return;
                }

                OneButtonScreen message = new OneButtonScreen("Progress Saved!");

                ScreenManager.AddScreen(message, ControllingPlayer);
            }
        }

        /// <summary>
        /// Registers a handler that answers DeviceDisconnected with Force, then asks the player to
        /// choose a storage device.
        /// </summary>
        private void PromptForSaveDevice()
        {
            // The save device outlives this screen; taking the handler off first keeps a single
            // copy of it however many saves fail.
            Session.Instance.SaveDevice.DeviceDisconnected -= forceReselection;
            Session.Instance.SaveDevice.DeviceDisconnected += forceReselection;

            Session.Instance.SaveDevice.PromptForDevice();
        }


        /// <summary>
        /// Event handler for when the Restart Stage menu entry is selected.
        /// </summary>
        void RestartMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            const string message = "Do you want to restart the stage?\nAll current progress will be lost.";
            ExitBoxScreen confirmRestartMessageBox = new ExitBoxScreen(message, "Yes", "Nope");
            confirmRestartMessageBox.Accepted += ConfirmRestartMessageBoxAccepted;
            ScreenManager.AddScreen(confirmRestartMessageBox, ControllingPlayer);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "confirm restart" message box.
        /// </summary>
        void ConfirmRestartMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // The music stops before the loading screen, so it does not play over the reload.
            XnaLibrary.AudioManager.StopMusic();
            Session.RestartStage();
            // The same session screen is reloaded after its stage has been reset.
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new GameScreen[] { Session.Instance });
        }

        /// <summary>
        /// Event handler for when the restart previous stage menu entry is selected.
        /// </summary>
        void RestartBackMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            string message = "Do you want to restart the " + previousStage + " stage?\nAll current progress will be lost.";
            ExitBoxScreen confirmRestartMessageBox = new ExitBoxScreen(message, "Yes", "Nope");
            confirmRestartMessageBox.Accepted += ConfirmRestartBackMessageBoxAccepted;
            ScreenManager.AddScreen(confirmRestartMessageBox, ControllingPlayer);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "confirm restart" message box.
        /// </summary>
        void ConfirmRestartBackMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            XnaLibrary.AudioManager.StopMusic();
            Session.RestartStage();
            // The current stage is reset first, then the stage steps back one and is reset again,
            // so play resumes at the start of the previous stage. This entry is never offered at
            // World1, so the value does not drop below it.
            Session.Data.CurrentStage--;
            Session.RestartStage();
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new GameScreen[] { Session.Instance });
        }


        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ExitBoxScreen confirmQuitMessageBox = new ExitBoxScreen("Return to the menu?");

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to quit" message box. This uses the loading screen to
        /// transition from the game back to the main menu screen.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            XnaLibrary.AudioManager.StopMusic();
            // Quitting loads a new background screen in place of the game screens.
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new GameScreen[] { new BackgroundScreen(true) });
        }



        #endregion

        #region Draw

        /// <summary>
        /// Draws the pause menu screen.
        /// This darkens down the gameplay screen that is underneath us, and
        /// then chains to the base MenuScreen implementation to draw the actual menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);


            // Center the backing texture
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;


            //Center all HUD elements between infobox and top edge
            Vector2 backingOrigin = new Vector2(
                backingTexture.Width / 2,
                backingTexture.Height / 2);

            // Create a Rectangle representing the title safe area of the graphics device.
            Rectangle titleSafeArea = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea;

            // Calculate start of the title safe area.
            Vector2 viewportOriginCrnr =
                new Vector2(titleSafeArea.X, titleSafeArea.Y);

            Vector2 viewportCenter = new Vector2(
                        titleSafeArea.X + titleSafeArea.Width / 2f,
                        titleSafeArea.Y + titleSafeArea.Height / 2f);

            spriteBatch.Begin();

            spriteBatch.End();

            base.Draw(gameTime);


        }

        #endregion
    }
}
