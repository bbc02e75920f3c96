using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// backingTexture and logoTexture are fetched in LoadContent but not read by any code in
        /// this class.
        /// </summary>
        Texture2D backingTexture, logoTexture;
        /// <summary>
        /// Limit is the idle time allowed before the intro cutscene plays, and remainingTime counts
        /// down from it.
        /// </summary>
        TimeSpan remainingTime, Limit = TimeSpan.FromSeconds(60);
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen()
            : base("Main Menu")
        {
            // Saved data is read only once per session, because Loaded is set at the end of this
            // block and a later MainMenuScreen skips the load.
            string filename;
            // load session data
            if (Session.Instance.SaveDevice != null && !Session.Instance.Loaded)
            {
                // A missing save file is not an error: loading is skipped and the defaults already
                // in Session.Data are kept.
                filename = Session.Instance.FileName;
                if (Session.Instance.SaveDevice.FileExists(filename))
                    Session.Instance.SaveDevice.Load(filename, XnaProjectGame.Load);
                // set up challenges
                if (Session.Data.Awards == null)
                {
                    // The award list is attached only once, and stored progress is copied onto it
                    // by position, so AwardProgress[i] must belong to Awards[i].
                    Session.Data.Awards = XnaProjectGame.AwardsComponent;
                    // load in awardprogress
                    for (int i = 0; i < Session.Data.AwardProgress.Count; i++)
                    {
                        // This assumes the component has at least AwardProgress.Count awards, or
                        // the indexer throws.
                        Session.Data.Awards.Awards[i].Progress = Session.Data.AwardProgress[i];
                        // Any award whose restored progress meets its target is unlocked again for
                        // the saved gamertag.
                        if (Session.Data.Awards.Awards[i].Progress >= Session.Data.Awards.Awards[i].ProgressNeeded)
                            Session.Data.Awards.UnlockAward(Session.Data.Awards.Awards[i], Session.Data.Gamertag);
                    }
                }
                // Display is switched off so that awards unlocked again during loading are not
                // announced.
                Session.Data.Awards.Display = false;
                Session.Data.Awards.GamerTag = Session.Data.Gamertag;
                // This flag stays unset when there is no save device, so the load is tried again
                // the next time the menu is built.
                Session.Instance.Loaded = true;
            }
            // The idle countdown starts full each time the screen is built.
            remainingTime = Limit;
            // Create our menu entries.
            MenuEntry singlePlayerGameMenuEntry = new MenuEntry("Single Player", "Play alone in single player");
            // The third argument is the text shown in place of the description when the entry
            // cannot be used.
            MenuEntry vsPlayerGameMenuEntry = new MenuEntry("Multiplayer", "Battle against a friend", "Buy to unlock multiplayer battles!");
            MenuEntry helpAndOptionsMenuEntry = new MenuEntry("Help and Options", "Help is here if you need it");
            MenuEntry quitGameMenuEntry = new MenuEntry("Return To Dashboard", "Are you sure you want to leave the Cavemen alone?");

            // Hook up menu event handlers.
            singlePlayerGameMenuEntry.Selected += SinglePlayerMenuEntrySelected;
            vsPlayerGameMenuEntry.Selected += MultiplayerMenuEntrySelected;
            helpAndOptionsMenuEntry.Selected += HelpAndOptionsMenuEntrySelected;
            quitGameMenuEntry.Selected += QuitMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(singlePlayerGameMenuEntry);
            MenuEntries.Add(vsPlayerGameMenuEntry);
            MenuEntries.Add(helpAndOptionsMenuEntry);
            // in trial mode allow user to buy, otherwise remove option
            if (Guide.IsTrialMode)
            {
                // The entry is found again later by its text, so "Unlock" must match the check in
                // Update.
                MenuEntry unlockMenuEntry = new MenuEntry("Unlock", "Get the full Caveman experience!");
                unlockMenuEntry.Selected += UnlockMenuEntrySelected;
                MenuEntries.Add(unlockMenuEntry);
            }
            // Quit is added last so that it stays at the bottom whether or not Unlock is shown.
            MenuEntries.Add(quitGameMenuEntry);
        }

        #endregion

        /// <summary>
        /// Load graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            backingTexture = AssetManager.GetTexture("Textures/Hud/backing");
            logoTexture = AssetManager.GetTexture("Textures/logo");
            base.LoadContent();
        }


        #region Update and Draw


        /// <summary>
        /// Updates the menu. Counts down the idle time while the screen is
        /// active and plays the intro cutscene once it runs out.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                           bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // The countdown runs only while this screen has focus, so time spent in a submenu does
            // not trigger the cutscene.
            if (IsActive)
            {
                remainingTime -= gameTime.ElapsedGameTime;
                // The second player's cursor is hidden on this single-controller menu.
                cursorP2.IsVisible = false;
            }
            // This check is outside the IsActive test, so once time has run out the cutscene is
            // requested again on each update until this screen leaves.
            if (remainingTime <= TimeSpan.Zero)
            {
                LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                    new CutsceneScreen(Play.Menu, new Point(0, 5), SongEnum.ST3p));
            }
            // remove unlock if not in trial mode
            if (!Guide.IsTrialMode)
            {
                for (int i = 0; i < MenuEntries.Count; i++)
                {
                    if (MenuEntries[i].Text == "Unlock")
                    {
                        MenuEntries.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputManager input)
        {

            base.HandleInput(input);
            // Any input from the controlling pad starts the idle countdown again.
            if (input.IsActiveController(ControllingPlayer))
                remainingTime = Limit;
            if (Guide.IsTrialMode)
            {
                // X opens the marketplace in trial mode without going through the Unlock entry,
                // which matches the Unlock prompt that Draw shows.
                if (input.IsButtonPressed(ControllingPlayer, Buttons.X))
                {
                    // Only profiles allowed to buy the game get the marketplace; for others the
                    // press does nothing.
                    if (CanPlayerBuyGame(ControllingPlayer.Value))
                        Guide.ShowMarketplace(ControllingPlayer.Value);
                    
                }
            }

        }
        
        /// <summary>
        /// Left empty so that Start, which closes a menu by default, does not close the main menu.
        /// </summary>
        protected override void OnNextEntry(PlayerIndex playerIndex)
        {
        }
        #endregion
        #region Flow Control

        #region SinglePlayer
        void SinglePlayerMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // go to single player menu options
            ScreenManager.AddScreen(new SinglePlayerMenuScreen(), e.PlayerIndex);
        }

        #endregion


        #region Multilayer
        /// <summary>
        /// In trial mode this entry does nothing; its unavailable text explains why.
        /// </summary>
        void MultiplayerMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // if trial, they cannot play multiplayer
            if (!Guide.IsTrialMode)
                ScreenManager.AddScreen(new VersusPlayerMenuScreen(), e.PlayerIndex);
        }
        #endregion

        #region HelpAndOptions
        void HelpAndOptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // go to help and options screen
            ScreenManager.AddScreen(new HelpAndOptionsScreen(), e.PlayerIndex);
        }
        #endregion

        #region Unlock
        void UnlockMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // bring up marketplace to purchase game
            if (Guide.IsTrialMode)
                if (CanPlayerBuyGame(e.PlayerIndex))
                    Guide.ShowMarketplace(e.PlayerIndex);
        }
        #endregion

        #region TestStuff
        /// <summary>
        /// Zones are loaded only when not yet cached, and the level path is fixed.
        /// </summary>
        void TestLevelMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if(Session.Zones == null)
                Session.Zones = ScreenManager.Game.Content.Load<List<ZoneTemplate>>("Xml/Zones");
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new LevelCavemenScreen("XmlLevels/18"));
            
        }
        void CutsceneMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new CutsceneScreen(Play.Level, 1));
        }
        #endregion

        #region Adventure
        /// <summary>
        /// The first visit plays the map cutscene only while level 0 is not complete, and marks the
        /// map as seen either way.
        /// </summary>
        void AdventureMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // continue game that player has previously begun
            if (!Session.Data.AccessedMap)
            {
                if(!Session.Data.Level[0].completed)
                    LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                        new CutsceneScreen(Play.Map, new Point(0, 5), SongEnum.ST3p));
                Session.Data.AccessedMap = true;
            }
            else
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer, Session.Instance);
        }


        void NewAdventureMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // A new adventure starts right away when there is no progress to lose, or when the
            // current stage is Completedlevel1; otherwise the player is asked to confirm.
            if (!Session.Data.AccessedMap || Session.Data.CurrentStage == World.Completedlevel1)
            {
                // start new session
                Session.Data.Reset(Session.Data.Gamertag);
                if (!Session.Data.Level[0].completed)
                    LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                        new CutsceneScreen(Play.Map, new Point(0, 5), SongEnum.ST3p));
                Session.Data.AccessedMap = true;
            }
            else
            {
                // ask before overwriting current progress
                ExitBoxScreen ebs = new ExitBoxScreen("Are you sure you want\nto overwrite your current progress?","Yes","No");
                ebs.Accepted += ConfirmStartNewAdventureAccepted;
                ScreenManager.AddScreen(ebs, ControllingPlayer);
            }
        }

        void ConfirmStartNewAdventureAccepted(object sender, PlayerIndexEventArgs e)
        {
            // This Reset call passes no gamertag, unlike the one that runs without confirmation.
            Session.Data.Reset();
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                new CutsceneScreen(Play.Map, new Point(0, 5), SongEnum.ST3p));
            Session.Data.AccessedMap = true;
            
        }
        #endregion
        #region Options
        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // go to options screen
            ScreenManager.AddScreen(new HelpAndOptionsScreen(), e.PlayerIndex);
        }
        #endregion
        #region Quit
        void QuitMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ExitBoxScreen ebs = new ExitBoxScreen("Are you sure you want to exit this game?");
            ebs.Accepted += ConfirmExitMessageBoxAccepted;
            ScreenManager.AddScreen(ebs, e.PlayerIndex);
        }
        #endregion

        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Shared fonts and assets are unloaded before exit.
            Fonts.UnloadContent();
            AssetManager.UnloadContent();
            ScreenManager.Game.Exit();
        }
        /// <summary>
        /// Cancel and back are ignored so that the main menu cannot be closed this way; quitting
        /// goes through the confirmation box.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex) { }
        protected override void OnBack(PlayerIndex playerIndex) { }

        /// <summary>
        /// Draws the menu along with its select and unlock button prompts.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            if (selectedEntry >= 0)
            {
                // Select is shown for all entries in the full game, but in trial mode not for
                // entries marked UnAvailable.
                if (!Guide.IsTrialMode || !MenuEntries[selectedEntry].UnAvailable)
                    DrawButton(Buttons.A, Position.BottomRight, "Select");
            }
            if (Guide.IsTrialMode) DrawButton(Buttons.X, Position.BottomLeft, "Unlock");
        }

        #endregion
    }
}
