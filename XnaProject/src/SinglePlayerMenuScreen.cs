using Microsoft.Xna.Framework;
using XnaLibrary;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace XnaProject
{
    class SinglePlayerMenuScreen : MenuScreen
    {
        public SinglePlayerMenuScreen()
            : base("Single Player")
        {
            // menu options
            MenuEntry adventureMenuEntry = new MenuEntry("Adventure", "Begin on a new adventure");
            // Continue is added only when saved progress exists, so entry positions change with
            // save state.
            MenuEntry continueAdventureMenuEntry = new MenuEntry("Continue", "Continue your mission to defeat the aliens");
            MenuEntry vsBotMenuEntry = new MenuEntry("Skirmish", "Battle against a bot", "Buy to unlock the option to fight bots");
            MenuEntry challengesMenuEntry = new MenuEntry("Challenges", "Look at your outstanding challenges");
            // optionsMenu is created but never added to the menu.
            MenuEntry optionsMenu = new MenuEntry("Options");
            // hook options up
            adventureMenuEntry.Selected += NewAdventureMenuEntrySelected;
            continueAdventureMenuEntry.Selected += AdventureMenuEntrySelected;
            vsBotMenuEntry.Selected += SkirmishMenuEntrySelected;
            challengesMenuEntry.Selected += ChallengesMenuEntrySelected;
            // Add entries to the menu.
            // if save data exists, allow player to continue game
            if (Session.Data.AccessedMap && Session.Data.CurrentStage != World.Completedlevel1)
                MenuEntries.Add(continueAdventureMenuEntry);
            MenuEntries.Add(adventureMenuEntry);
            MenuEntries.Add(vsBotMenuEntry);
            MenuEntries.Add(challengesMenuEntry);
        }

        #region Initialization

        /// <summary>
        /// Load graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
        }

        #endregion

        #region Update and Draw




        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // if player has purchased the game:
            if (!Guide.IsTrialMode)
            {
                // reset skirmish to non-trial description
                GetMenuEntry("Skirmish").Description = "Battle against a bot";
                // remove unlock entry (should be the only one...)
                for (int i = 0; i < MenuEntries.Count; i++)
                {
                    // No Unlock entry is added by this screen, so the loop usually finds nothing.
                    if (MenuEntries[i].Text == "Unlock")
                    {
                        MenuEntries.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);
            // in trial only the "buy" button alows the user to unlock
            if (Guide.IsTrialMode)
                if (input.IsButtonPressed(ControllingPlayer, Buttons.X))
                    if (CanPlayerBuyGame(ControllingPlayer.Value))
                        Guide.ShowMarketplace(ControllingPlayer.Value);
        }


        


        #endregion
        protected override void OnNextEntry(PlayerIndex playerIndex)
        {
        }
        #region Flow Control
        #region Skirmish
        /// <summary>
        /// In trial mode skirmish does nothing; the entry's unavailable text explains why.
        /// </summary>
        void SkirmishMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // unavailable in trial mode
            if (!Guide.IsTrialMode)
                ScreenManager.AddScreen(new SingleVersusMenuScreen(), e.PlayerIndex);
        }
        #endregion
        #region Controls
        void ControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // go to controls screen
            ScreenManager.AddScreen(new ControlsScreen(), e.PlayerIndex);
        }
        #endregion
        #region Adventure
        void AdventureMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // continue game that player has previously begun
            if (!Session.Data.AccessedMap)
            {
                // The map cutscene is played only before level 0 is complete; AccessedMap makes
                // later picks load the session itself.
                if (!Session.Data.Level[0].completed)
                    LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                        new CutsceneScreen(Play.Map, new Point(0, 5), SongEnum.ST3p));
                Session.Data.AccessedMap = true;
            }
            else
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer, Session.Instance);
        }


        void NewAdventureMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Progress is overwritten without asking only when none exists or the current stage is
            // Completedlevel1.
            if (!Session.Data.AccessedMap || Session.Data.CurrentStage == World.Completedlevel1)
            {
                // start new session
                Session.Data.Reset(Session.Data.Gamertag);
                if (!Session.Data.Level[0].completed)
                    LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                        new CutsceneScreen(Play.Map, new Point(0, 5), SongEnum.ST3p));
                Session.Data.AccessedMap = true;
            }
            else
            {
                // ask before overwriting current progress
                ExitBoxScreen ebs = new ExitBoxScreen("Are you sure you want\nto overwrite your current progress?", "Yes", "No");
                ebs.Accepted += ConfirmStartNewAdventureAccepted;
                ScreenManager.AddScreen(ebs, ControllingPlayer);
            }
        }

        void ConfirmStartNewAdventureAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Reset is called without the gamertag here, unlike the reset that runs without
            // confirmation.
            Session.Data.Reset();
            LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                new CutsceneScreen(Play.Map, new Point(0, 5), SongEnum.ST3p));
            Session.Data.AccessedMap = true;
        }
        #endregion


        #region Challenges
        void ChallengesMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ChallengesScreen(), e.PlayerIndex);
        }
        #endregion

        #region Quit

        /// <summary>
        /// When the user selects quit, ask if they want to exit the game.
        /// </summary>
        void QuitMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ExitBoxScreen ebs = new ExitBoxScreen("Are you sure you want to exit this game?");
            ebs.Accepted += ConfirmExitMessageBoxAccepted;
            ScreenManager.AddScreen(ebs, e.PlayerIndex);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            Fonts.UnloadContent();
            AssetManager.UnloadContent();
            ScreenManager.Game.Exit();
        }


        #endregion
        #endregion



        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // only draw selected button when there is a selected entry
            if (selectedEntry >= 0)
            {
                // In trial mode the Select prompt is left out for entries marked UnAvailable.
                if (!Guide.IsTrialMode || !MenuEntries[selectedEntry].UnAvailable)
                    DrawButton(Buttons.A, Position.BottomRight, "Select");
            }
            // Back is always shown because this screen, unlike the main menu, keeps the base back
            // handling.
            DrawButton(Buttons.B, Position.BottomLeft, "Back");
        }
    }
}
