/*
 * A popup menu shown when the player fails, titled with the result text and offering the choice to
 * retry or quit. With the constructor that takes a script, LoadContent builds a speaker that talks
 * first. Until the speaker finishes, input and drawing go to it, and the menu stays hidden and
 * idle. Both constructors stop the music, and LoadContent then starts the game-over song. Retrying
 * reloads the stored screen, and quitting asks for confirmation before loading the session screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnaLibrary;
using System.Collections.Generic;

namespace XnaProject
{
    class FailureScreen : MenuScreen
    {
        string sResult = "";
        SpriteFont sfResult;
        GameScreen screen;
        Speaker elder;
        List<string> script;
        /// <summary>
        /// result also goes to the base constructor as the menu title; screen is kept so that a
        /// retry can reload it.
        /// </summary>
        public FailureScreen(List<string> script, string result, SpriteFont sfResult, GameScreen screen)
            : base(result)
        {
            IsPopup = true;
            this.script = script;
            sResult = result;
            this.sfResult = sfResult;
            this.screen = screen;
            MenuEntry RestartGameMenuEntry = new MenuEntry(string.Format("Try Again?"));
            MenuEntry QuitGameMenuEntry = new MenuEntry(string.Format("Quit Game"));

            RestartGameMenuEntry.Selected += RestartGameMenuEntrySelected;
            QuitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(RestartGameMenuEntry);
            MenuEntries.Add(QuitGameMenuEntry);
            AudioManager.StopMusic();
        }

        /// <summary>
        /// Leaves script null, so LoadContent creates no speaker and the menu responds at once.
        /// </summary>
        public FailureScreen(string result, SpriteFont sfResult, GameScreen screen)
            : base(result)
        {
            IsPopup = true;
            sResult = result;
            this.sfResult = sfResult;
            this.screen = screen;
            MenuEntry RestartGameMenuEntry = new MenuEntry(string.Format("Try Again?"));
            MenuEntry QuitGameMenuEntry = new MenuEntry(string.Format("Quit Game"));

            RestartGameMenuEntry.Selected += RestartGameMenuEntrySelected;
            QuitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(RestartGameMenuEntry);
            MenuEntries.Add(QuitGameMenuEntry);

            
            AudioManager.StopMusic();
        }

        #region LoadContent
        public override void LoadContent()
        {
            base.LoadContent();
            if (script != null)
            {
                elder = new Speaker(SpeakingCharacter.Cornelious, SpeakingPosition.Left, script, true);
                elder.LoadContent(ScreenManager.Game.Content);
            }
            // Runs after the base content is loaded and the speaker is set up, and plays the
            // game-over song without a transition.
            SongManager.PlaySong(SongEnum.gameover, SongTransition.NoTransition);
            
        }
        #endregion

        public override void HandleInput(InputManager input)
        {
            if (elder == null)
            {
                base.HandleInput(input);
                return;
            }

            // The speaker is updated from HandleInput, so it only advances when input is handled;
            // once it is no longer active, the menu takes over input.
            if (elder.IsActive)
            {
                elder.HandleInput(input);
                elder.Update();
            }
            else
            {
                base.HandleInput(input);
            }
        }

        #region New game
        void RestartGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Reloads the screen stored at construction, passing true and the index of the player
            // who chose the entry.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, screen);


        }
        #endregion

        #region Quit Game Menu Entry Selected
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Quitting needs confirmation; only Accepted is handled, so cancelling the box leaves
            // this menu in place.
            ExitBoxScreen exitMessageBox = new ExitBoxScreen("Are you sure you want to quit this game?");
            exitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
            ScreenManager.AddScreen(exitMessageBox, ControllingPlayer);
        }
        #endregion

        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Loads the session instance with no controlling player.
            LoadingScreen.Load(ScreenManager, false, null, Session.Instance);
        }

        #region OnCancel
        /// <summary>
        /// An empty override, so a cancel press does not close this screen and the player has to
        /// pick an entry.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
        }
        #endregion

        #region Draw
        public override void Draw(GameTime gameTime)
        {

            // The dimming runs before either branch, so both the speaker and the menu appear over
            // a darkened scene.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            if (elder != null)
            {
                // While the speaker is active, only it is drawn, inside its own Begin and End
                // pair; the menu appears once the speaker finishes.
                if (elder.IsActive)
                {
                    SpriteBatch batch = ScreenManager.SpriteBatch;

                    batch.Begin();
                    elder.Draw(gameTime, batch);
                    batch.End();
                }
                else
                {
                    base.Draw(gameTime);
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
