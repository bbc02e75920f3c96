/*
 * Shows a popup pause menu over a running game screen. Choosing an entry either resumes through
 * OnCancel, opens the challenges or controls screen, or asks for confirmation before restarting
 * the stored game screen or going back to the map through the loading screen. Draw dims the screen
 * below, may list mission lines near the bottom, and then lets the base menu draw its entries on
 * top. The single-argument constructor keeps no game screen and offers only Resume and Return to
 * Map.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>
    class PauseGameScreen : MenuScreen
    {
        /// <summary>
        /// Used as the description of the Resume entry in the two longer constructors.
        /// </summary>
        string missionText;
        /// <summary>
        /// The game screen reloaded on restart; the single-argument constructor leaves it null and
        /// adds no Restart entry.
        /// </summary>
        GameScreen screen;

        /// <summary>
        /// Stays empty unless the three-argument constructor replaces it with the caller's list.
        /// </summary>
        List<string> missionsText = new List<string>();

        Texture2D backingTexture;
        Texture2D barTexture;
        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseGameScreen(GameScreen screen, string missionText) : base("Paused")
        {
            // The order of the Add calls sets the menu order: Resume, Challenges, Controls,
            // Restart, Return to Map. Resume reuses the OnCancel handler.
            IsPopup = true; this.screen = screen; this.missionText = missionText; MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game",
                missionText);
            MenuEntry awardsGameMenuEntry = new MenuEntry("Challenges",
                "Look at your outstanding challenges");
            MenuEntry controlsGameMenuEntry = new MenuEntry("Controls",
                "Remind yourself of the controls");
            MenuEntry restartGameMenuEntry = new MenuEntry("Restart",
               "Try this level again?");
            MenuEntry quitGameMenuEntry = new MenuEntry("Return to Map",
                "Go back to the drawing board");
            resumeGameMenuEntry.Selected += OnCancel;
            awardsGameMenuEntry.Selected += AwardMenuEntrySelected;
            controlsGameMenuEntry.Selected += ControlsMenuEntrySelected;
            restartGameMenuEntry.Selected += RestartGameMenuEntrySelected;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(awardsGameMenuEntry);
            MenuEntries.Add(controlsGameMenuEntry);
            MenuEntries.Add(restartGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }

        /// <summary>
        /// Same entries and order as above, plus the mission lines; only the Challenges description
        /// differs.
        /// </summary>
        public PauseGameScreen(GameScreen screen, string missionText, List<string> missionsText) : base("Paused") { IsPopup = true; this.screen = screen; this.missionText = missionText; this.missionsText = missionsText;
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game",
                missionText);
            MenuEntry awardsGameMenuEntry = new MenuEntry("Challenges",
                "Look at your outstanding achievements");
            MenuEntry controlsGameMenuEntry = new MenuEntry("Controls",
                "Remind yourself of the controls");
            MenuEntry restartGameMenuEntry = new MenuEntry("Restart",
               "Try this level again?");
            MenuEntry quitGameMenuEntry = new MenuEntry("Return to Map",
                "Go back to the drawing board");
            resumeGameMenuEntry.Selected += OnCancel;
            awardsGameMenuEntry.Selected += AwardMenuEntrySelected;
            controlsGameMenuEntry.Selected += ControlsMenuEntrySelected;
            restartGameMenuEntry.Selected += RestartGameMenuEntrySelected;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(awardsGameMenuEntry);
            MenuEntries.Add(controlsGameMenuEntry);
            MenuEntries.Add(restartGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }

        /// <summary>
        /// A two-entry form with no stored screen, so Restart can't be reached from it.
        /// </summary>
        public PauseGameScreen(string missionText) : base("Paused") { IsPopup = true; this.missionText = missionText;
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game");
            MenuEntry quitGameMenuEntry = new MenuEntry("Return to Map");
            resumeGameMenuEntry.Selected += OnCancel;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            ContentManager content = ScreenManager.Game.Content;
            backingTexture = AssetManager.GetTexture("Textures/Hud/backing");
            barTexture = AssetManager.GetTexture("Textures/Icons/HealthBarWhite");
        }
        #endregion

        #region Handle Input
        
        /// <summary>
        /// Event handler for when the Controls menu entry is selected.
        /// </summary>
        void ControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ControlsScreen(), ControllingPlayer);
        }

        /// <summary>
        /// Event handler for when the Awards menu entry is selected.
        /// </summary>
        void AwardMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ChallengesScreen(), ControllingPlayer);
        }

        /// <summary>
        /// Event handler for when the Restart Game menu entry is selected.
        /// </summary>
        void RestartGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            string message = "Are you sure you want to\nrestart this mission?";

            ExitBoxScreen confirmRestartMessageBox = new ExitBoxScreen(
                message, "Yes", "No Way");

            confirmRestartMessageBox.Accepted += ConfirmRestartBoxAccepted;

            ScreenManager.AddScreen(confirmRestartMessageBox, ControllingPlayer);
        }

        /// <summary>
        /// Event handler for when the user selects ok on the "confirm restart"
        /// message box.
        /// </summary>
        void ConfirmRestartBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Restart loads the stored screen again through the loading screen, passing true where
            // the quit path passes false, along with the player who accepted.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, screen);                        
        }


        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        protected void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            string message = "Are you sure you want to quit this game?";

            ExitBoxScreen confirmQuitMessageBox = new ExitBoxScreen(message);

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "confirm end game"
        /// message box.
        /// </summary>
        protected void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Music is stopped before the session screen is loaded, with no controlling player
            // passed.
            AudioManager.StopMusic();
            LoadingScreen.Load(ScreenManager, false, null, Session.Instance);
        }
        #endregion

        #region Draw
        public override void Draw(GameTime gameTime)
        {            
                // The screen below is darkened to two thirds of the transition alpha; an alpha of
                // 255 gives 170.
                ScreenManager.FadeBackBufferToBlack(((TransitionAlpha * 2) / 3));
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                spriteBatch.Begin();
                Rectangle topRec = new Rectangle((int)Hud.Center.X, (150), (400), (350));
                topRec.X -= topRec.Width / 2;
                // Mission lines start 100 px above the HUD's bottom centre, and each following
                // line is moved down by the measured height of the line before it.
                Vector2 missionPosition = Hud.BottomCenter;
                missionPosition.Y -= 100;

                // The mission lines are only drawn when missionTransition is -1.
                if (missionTransition == -1)
                {
                    foreach (string msg in missionsText)
                    {
                        Hud.DrawShadowedString(spriteBatch, Fonts.HudFont, new Color(255, 229, 38), msg, missionPosition);
                        missionPosition.Y += Fonts.HudFont.MeasureString(msg).Y; 
                    }
                }
                spriteBatch.End();
                // base.Draw runs after the mission text, so the menu entries appear over it.
                base.Draw(gameTime);
        }

        /// <summary>
        /// Draws a black shadow 3 px down and to the right, then the text itself; both use
        /// TransitionAlpha as their alpha, so they fade with the screen.
        /// </summary>
        public void DrawShadowedString(SpriteBatch batch, SpriteFont font, string value, Vector2 position, Color color, Vector2 origin)
        {
            batch.DrawString(font, value, position + new Vector2(3, 3), new Color(Color.Black, TransitionAlpha),
                             0, origin, 1.0f, SpriteEffects.None, 0.0f);
            batch.DrawString(font, value, position, new Color(color, TransitionAlpha), 0,
                             origin, 1.0f, SpriteEffects.None, 0.0f);
        }
        #endregion
    }
}
