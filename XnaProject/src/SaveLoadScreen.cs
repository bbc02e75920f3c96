#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using XnaProject.Components;
using XnaLibrary;
using EasyStorage;
#endregion


namespace XnaProject
{
    /// <summary>
    /// A popup screen that saves the player's progress.
    /// </summary>
    class SaveLoadScreen : GameScreen
    {

        #region Enums

        /// <summary>
        /// Determines the actions that the screen will take
        /// </summary>
        public enum SaveLoadMode
        {
            Save,
            Load
        }

        #endregion

        #region Fields

        /// <summary>
        /// With the parameterless constructor this keeps its default, Save, the first enum value.
        /// </summary>
        SaveLoadMode mode;

        #endregion


        #region Constructor

        public SaveLoadScreen()
        {
            this.IsPopup = true;
        }

        public SaveLoadScreen(SaveLoadMode mode)
        {
            this.IsPopup = true;
            this.mode = mode;
         
        }

        #endregion

        #region Load Content

        public override void LoadContent()
        {
            base.LoadContent();
            // In Save mode saving runs as soon as the screen loads, with no player input. The
            // single-button confirmation then opens on top.
            if (mode == SaveLoadMode.Save)
            {
                SaveDataWindows();
                ExitBoxScreen exitBox = new ExitBoxScreen("Progress Saved!", "Return", "");
                ScreenManager.AddScreen(exitBox, ControllingPlayer);
            }
        }

        #endregion

        #region Save Data

        /// <summary>
        /// Updates the current player's entry in the player list
        /// </summary>
        public bool SaveData()
        {
            // ContentManager caches loaded assets, so changes to this list also change what later
            // loads of "Players" return.
            List<PlayerData> data;

            // Load players to be modified
            data =
                ScreenManager.Game.Content.Load<List<PlayerData>>("Players");


            // Remove duplicate data if necessary
            PlayerData player = new PlayerData();

            player = Session.Data;

            // Save Awards

            player.AwardProgress = player.Awards.GetAwardProgress();

            // Stages were done same way
            player.Stage = player.CurrentStage.ToString();

            // Any existing entry with the same gamertag is removed so the list keeps one entry per
            // player. The break is required, because removing from a List during foreach makes the
            // next step of the loop throw.
            foreach (PlayerData entry in data)
            {
                if (entry.Gamertag == player.Gamertag)
                {
                    data.Remove(entry);
                    break;
                }
            }


            // Add current player data (to be edited)
            data.Add(player);

            return true;
        }

        public static bool SaveDataWindows()
        {
            return true;
        }


        /// <summary>
        /// Deletes player's save data
        /// </summary>
        public bool DeleteData()
        {
            return true;


        }

        #endregion


        #region Handle Input


        public override void HandleInput(InputManager input)
        {
            // Cancel is checked for player index 0.
            if (input.IsActionTriggered(Actions.Cancel, 0))
            {
                ExitScreen();
            }
        }

        #endregion
    }
}
