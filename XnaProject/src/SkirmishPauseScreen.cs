/*
 * Pause menu for a skirmish battle, shown as a popup with entries to resume, view controls,
 * restart or return to the menus. It keeps the battle screen it was opened from, so a confirmed
 * restart can load that same screen again. The multiplayer flag decides which versus menu the
 * player lands on after quitting. Restart and quit each open a confirmation box first, and Draw
 * dims the screens behind before drawing the menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{	
	class SkirmishPauseScreen : MenuScreen
	{    
        String missionText;
        GameScreen screen;
        Texture2D backingTexture;
        Texture2D barTexture;
        bool isMultiplayer; // for the quit function
		public SkirmishPauseScreen(GameScreen screen, string missionText, bool isMultiplayer)
			: base("Paused")
		{
			IsPopup = true;
            this.screen = screen;
            this.missionText = missionText;
            this.isMultiplayer = isMultiplayer;

            // The mission text passed in becomes the description shown for the resume entry.
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game", missionText);
            MenuEntry controlsMenuEntry = new MenuEntry("Controls", "Remind yourself of the controls");
            MenuEntry restartGameMenuEntry = new MenuEntry("Restart", "Restart the battle?");
			MenuEntry exitMenuEntry = new MenuEntry("Return to Menu", "Go back to the skirmish menu");

            resumeGameMenuEntry.Selected += OnCancel;
			controlsMenuEntry.Selected += ControlsMenuEntrySelected;
			restartGameMenuEntry.Selected += RestartGameMenuEntrySelected;
			exitMenuEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(resumeGameMenuEntry);
			MenuEntries.Add(controlsMenuEntry);
			MenuEntries.Add(restartGameMenuEntry);
			MenuEntries.Add(exitMenuEntry);
		}
        public override void LoadContent()
        {
            base.LoadContent();
            ContentManager content = ScreenManager.Game.Content;
            backingTexture = AssetManager.GetTexture("Textures/Hud/backing");
            barTexture = AssetManager.GetTexture("Textures/Icons/HealthBarWhite");
                        

        }

		/// <summary>
		/// The controls screen is pushed above this menu, which stays in the stack beneath it.
		/// </summary>
		void ControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
            ScreenManager.AddScreen(new ControlsScreen(), ControllingPlayer);
		}

		void RestartGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
            ExitBoxScreen confirmRestartMessageBox = new ExitBoxScreen("Are you sure you want to\nrestart the battle?", "Yes", "No Way");

            confirmRestartMessageBox.Accepted += ConfirmRestartBoxAccepted;

            ScreenManager.AddScreen(confirmRestartMessageBox, ControllingPlayer);
		}

        void ConfirmRestartBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Reloads the screen object given to the constructor instead of building a new one,
            // for the player who accepted the box.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, screen);
        }

		protected void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
            ExitBoxScreen confirmQuitMessageBox = new ExitBoxScreen("Are you sure you want to quit this game?");

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
		}

        /// <summary>
        /// Music stops before the loading screen replaces the battle with the background, main menu
        /// and a versus menu. Single-player skirmishes return to the single versus menu,
        /// multiplayer ones to the versus player menu.
        /// </summary>
        protected void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            AudioManager.StopMusic();
            if (!isMultiplayer)
                LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreen(), new MainMenuScreen(), new SingleVersusMenuScreen());
            else
                LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreen(), new MainMenuScreen(), new VersusPlayerMenuScreen());
        }
		

        public override void Draw(GameTime gameTime)
        {
            // Two thirds of the transition alpha dims the battle behind; at 255 that is 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            Rectangle backingRect = new Rectangle((int)Hud.Center.X, 150, 400, 350);
            backingRect.X -= backingRect.Width / 2;
            spriteBatch.End();
            base.Draw(gameTime);

        }      
		
	}
}
