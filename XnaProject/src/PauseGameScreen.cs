/*
 * Shows a pause menu over a running game: each constructor builds its menu entries and wires their
 * Selected events to handlers in this class. Restart and quit both open a confirmation box first,
 * and only that box's Accepted event hands control to LoadingScreen.Load. Draw dims whatever is
 * behind, stacks any mission lines near the bottom of the screen, then lets the base menu draw its
 * entries on top. The gameplay screen and mission lines given to a constructor are kept in fields
 * for the restart handler and Draw.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using System.Timers;
using XnaLibrary;

namespace XnaProject
{
    // The pause menu comes up over the top of the game,
    // giving the player options to resume or quit.
    class PauseGameScreen : MenuScreen
    {
        /// <summary>
        /// Set by the first constructor and shown there as the Resume entry's description; Draw
        /// does not read it.
        /// </summary>
        string missionText;
        /// <summary>
        /// Screen handed back to the loader on restart; it stays null with the single-string
        /// constructor, which offers no restart entry.
        /// </summary>
        GameScreen screen;
        /// <summary>
        /// Starts as an empty list so Draw's loop draws nothing when no mission lines are supplied.
        /// </summary>
        List<string> missionsText = new List<string>();
        Texture2D backingTexture, barTexture;

        /// <summary>
        /// Builds the full five-entry menu, using the mission text as the description shown for
        /// Resume Game.
        /// </summary>
        public PauseGameScreen(GameScreen screen, string missionText )
            : base("Paused")
        {
            IsPopup = true;

            this.screen = screen;
            this.missionText = missionText;
            MenuEntry pauseEntry = new MenuEntry("Resume Game", missionText);
            MenuEntry awardEntry = new MenuEntry("Challenges", "Look at your outstanding challenges");
            MenuEntry controlsEntry = new MenuEntry("Controls", "Remind yourself of the controls");
            MenuEntry restartEntry = new MenuEntry("Restart", "Try this level again?");
            MenuEntry quitEntry = new MenuEntry("Return to Map", "Go back to the drawing board");

            // Resume uses the menu's cancel handler, so choosing it and backing out leave the
            // pause menu the same way.
            pauseEntry.Selected += OnCancel;
            awardEntry.Selected += AwardMenuEntrySelected;
            controlsEntry.Selected += ControlsMenuEntrySelected;
            restartEntry.Selected += RestartGameMenuEntrySelected;
            quitEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(pauseEntry);
            MenuEntries.Add(awardEntry);
            MenuEntries.Add(controlsEntry);
            MenuEntries.Add(restartEntry);
            MenuEntries.Add(quitEntry);
        }

        /// <summary>
        /// Builds the full menu, taking a name for the Resume description and a list of mission
        /// lines that Draw prints.
        /// </summary>
        public PauseGameScreen(GameScreen screen, string name, List<string> missionsText)
            : base("Paused")
        {
            IsPopup = true;

            this.screen = screen;
            missionText = missionText;

            // The caller's list reference is kept rather than copied, so later changes to that
            // list show up in Draw.
            this.missionsText = missionsText;

            MenuEntry pauseEntry = new MenuEntry("Resume Game", name);
            MenuEntry awardEntry = new MenuEntry("Challenges", "Look at your outstanding achievements");
            MenuEntry controlsEntry = new MenuEntry("Controls", "Remind yourself of the controls");
            MenuEntry restartEntry = new MenuEntry("Restart", "Try this level again?");
            MenuEntry quitEntry = new MenuEntry("Return to Map", "Go back to the drawing board");


            pauseEntry.Selected += OnCancel;
            awardEntry.Selected += AwardMenuEntrySelected;
            controlsEntry.Selected += ControlsMenuEntrySelected;
            restartEntry.Selected += RestartGameMenuEntrySelected;
            quitEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(pauseEntry);
            MenuEntries.Add(awardEntry);
            MenuEntries.Add(controlsEntry);
            MenuEntries.Add(restartEntry);
            MenuEntries.Add(quitEntry);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseGameScreen(string missionText)
            : base("Paused")
        {
            IsPopup = true;

            this.missionText = missionText;

            // Reduced menu with only Resume and Return to Map; no screen is stored, so this form
            // cannot restart.
            MenuEntry pauseEntry = new MenuEntry("Resume Game");
            MenuEntry quitEntry = new MenuEntry("Return to Map");

            pauseEntry.Selected += OnCancel;
            quitEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(pauseEntry);
            MenuEntries.Add(quitEntry);
        }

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

        void AwardMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ChallengesScreen(), ControllingPlayer);
        }

        void RestartGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The newline splits the question over two lines inside the box.
            const string message = "Are you sure you want to\nrestart this mission?";

            ExitBoxScreen confirmBox = new ExitBoxScreen(message, "Yes", "No Way");

            confirmBox.Accepted += ConfirmRestartBoxAccepted;

            ScreenManager.AddScreen(confirmBox, ControllingPlayer);
        }

        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to restart" message box. This uses the loading screen to
        /// load the current mission again.
        /// </summary>
        void ConfirmRestartBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Reloads as a slow load, passing the screen given to the constructor and the player
            // who accepted the box.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, screen);
        }

        protected void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            const string message = "Are you sure you want to quit this game?";

            ExitBoxScreen confirmBox = new ExitBoxScreen(message);

            confirmBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmBox, ControllingPlayer);
        }

        protected void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Music is stopped before the load starts so it does not keep playing into the session
            // screen.
            AudioManager.StopMusic();

            // Loads the session screen as a fast load with no controlling player.
            LoadingScreen.Load(ScreenManager, false, null,
                               Session.Instance);
        }

        public override void Draw(GameTime gameTime)
        {
            // Dims what lies behind to two thirds of the transition alpha, so the game stays
            // faintly visible and the fade follows this popup's own transition.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            Rectangle positionBacking = new Rectangle((int)Hud.Center.X, 150, 400, 350);

            positionBacking.X = positionBacking.X - positionBacking.Width / 2;

            // Mission lines start 100 pixels above the HUD's bottom centre and move down by each
            // line's measured height.
            Vector2 position = Hud.BottomCenter;
            position.Y -= 100;

            // Mission lines are drawn only while Hud.DrawString equals -1.
            if (Hud.DrawString == -1)
            {
                foreach (string text in missionsText)
                {
                    Hud.DrawShadowedString(spriteBatch, Fonts.HudFont, new Color(255, 229, 38), text, position);


                    position.Y += Fonts.HudFont.MeasureString(text).Y;
                }
            }

            spriteBatch.End();

            // The base draw runs after End so the menu entries appear above the dimmed backdrop
            // and mission lines.
            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws the text twice, first in black offset 3 pixels right and down, then in the given
        /// colour at the position, both faded by TransitionAlpha so the shadow sits beneath.
        /// </summary>
        public void DrawShadowedString(SpriteBatch batch, SpriteFont font,
            string value, Vector2 position, Color color, Vector2 origin)
        {
            batch.DrawString(font, value, position + new Vector2(3.0f, 3.0f),
                             new Color(Color.Black, TransitionAlpha), 0,
                                 origin, 1.0f, SpriteEffects.None, 0);
            batch.DrawString(font, value, position, new Color(color,
                             TransitionAlpha), 0, origin,
                                1.0f, SpriteEffects.None, 0);
        }
    }
}
