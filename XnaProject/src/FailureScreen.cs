using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;


namespace XnaProject
{
    /// <summary>
    /// Popup shown after a loss. It plays an optional dialogue first, then offers Try Again or
    /// Quit.
    /// </summary>
    class FailureScreen : MenuScreen
    {
        private SpriteFont sfResult;
        private string sResult = "";
        private GameScreen screen;
        private Speaker elder;
        private List<string> script;

        #region Constructor 
        /// <summary>
        /// script may be null, in which case no dialogue runs.
        /// </summary>
        public FailureScreen(List<string> script, string result, SpriteFont sfResult, GameScreen screen)
            : base(result)
        {
            IsPopup = true;

            this.script = script;
            sResult = result;
            this.sfResult = sfResult;

            this.screen = screen;

            {
                MenuEntry playAgainMenuEntry = new MenuEntry("Try Again?");
                MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game");

                playAgainMenuEntry.Selected += RestartGameMenuEntrySelected;
                quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

                MenuEntries.Add(playAgainMenuEntry);
                MenuEntries.Add(quitGameMenuEntry);
            }
            // Music is stopped here, and LoadContent then starts the lose theme.
            AudioManager.StopMusic();
        }
        /// <summary>
        /// Constructor for a screen without dialogue
        /// </summary>
        /// <param name="result"></param>
        /// <param name="sfResult"></param>
        /// <param name="screen"></param>
        public FailureScreen( string result, SpriteFont sfResult, GameScreen screen)
            : base(result)
        {
            IsPopup = true;

            sResult = result;
            this.sfResult = sfResult;

            this.screen = screen;

            {
                MenuEntry playAgainMenuEntry = new MenuEntry("Try Again?");
                MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game");

                playAgainMenuEntry.Selected += RestartGameMenuEntrySelected;
                quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

                MenuEntries.Add(playAgainMenuEntry);
                MenuEntries.Add(quitGameMenuEntry);
            }
            AudioManager.StopMusic();
        }
        #endregion

        #region Loading

        public override void LoadContent()
        {
            base.LoadContent();
           

            // A Speaker is created only when there is a script. Otherwise elder stays null and the
            // screen behaves as a plain menu.
            if (script != null)
            {
                elder = new Speaker(SpeakingCharacter.Elder,
                    SpeakingPosition.TopLeft, script, true);
                elder.LoadContent(ScreenManager.Game.Content);
            }

            // Cut switches straight to the lose theme without a blend.
            SongManager.PlaySong(SongEnum.LoseTheme, SongTransition.Cut);
        }
        #endregion
        #region Input

        /// <summary>
        /// Key and Cursor functionality for FailureScreen.
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(InputManager input)
        {
            /// Sets the controlling player by their controller index.

            cursor.SetControllingPlayer((int)ControllingPlayer.Value);


            // If the script exists, allow the script to play.
            // If not, skip to normal MenuScreen functionality.
            if (elder != null)
            {
                /// Code inside this pertains to Speaker/Script interaction
                if (elder.IsActive)
                {
                    /// Provides button input and updates.
                    elder.HandleInput(input, (int)ControllingPlayer.Value);
                    // While the dialogue is active, the menu receives no input at all.
                    elder.Update();
                }
                else
                {
                    // Once the dialogue has ended, normal menu input takes over.
                    base.HandleInput(input);
                }

            }
            else
            {
                base.HandleInput(input);
            }

        }
        #endregion      

        #region On Selected

        /// <summary>
        /// Event handler for when the user selects "Restart Game".
        /// </summary>
        void RestartGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Reloads the failed screen with the loading pause, for the player who chose to retry.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, screen);
        }
        /// <summary>
        /// Event handler for when the user selects "Quit Game".
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            const string message = "Are you sure you want to quit this game?";

            ExitBoxScreen confirmQuitMessageBox = new ExitBoxScreen(message);

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }

        /// <summary>
        /// Functionality for the Quit Message Box confirmation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Goes back to the session using the controlling player.
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer,  Session.Instance);
        }

        /// <summary>
        /// Cancelling does nothing on this screen.
        /// </summary>
        /// <param name="playerIndex"></param>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
        }

        #endregion

        #region Draw
        /// <summary>
        /// Functionality for MenuScreen draw and Speaker draw.
        /// If these classes were not used, and a regular dramatic breaking point dialogue is present,
        /// the MenuScreen function will become active.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // The menu and the dialogue are never drawn together. The menu appears only once the
            // dialogue ends.
            if (elder != null)
            {
                /// Calls the draw function for the MenuScreen class.
                if (!elder.IsActive)
                    base.Draw(gameTime);
                else
                {
                    /// Draws the Speaker/Script.
                    SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

                    spriteBatch.Begin();

                    elder.Draw(gameTime, spriteBatch);

                    spriteBatch.End();
                }
            }
            else
            {
                base.Draw(gameTime);
            }
        }
        #endregion
  
    }
}
