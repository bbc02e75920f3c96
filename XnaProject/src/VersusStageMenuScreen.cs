using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using Microsoft.Xna.Framework;

namespace XnaProject
{
    /// <summary>
    /// Versus setup screen for arena, time limit and star points. The choices are written to
    /// VersusOptions on every update.
    /// </summary>
    class VersusStageMenuScreen : OptionsScreen
    {

        #region Timer Variables
        /// <summary>
        /// Variables relating to the Timer switch.
        /// </summary>
        private bool isMultiplayer;
        private OptionSwitch timeSwitch;
        private List<string> timeOptions;
        #endregion

        #region Starpoint Variables
        /// <summary>
        /// Variables relating to the Starpoint switch.
        /// </summary>
        private OptionSwitch starsSwitch;
        private List<string> starOptions;
        #endregion

        #region Menu Logic
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="isMultiplayer"></param>
        public VersusStageMenuScreen(bool isMultiplayer) : base("Stage Select")
        {
            this.isMultiplayer = true;

            /// List containing the Timer switch options.
            timeOptions = new List<string> {
            "1:00",       
            "2:00",           
            "3:00",               
            "4:00",
            "5:00"
            };

            /// List containing the Starpoint switch options.
            starOptions = new List<string> {

            "0",
            "5",       
            "10",           
            "15",               
            "20",
            "25",
            "30",
            "35",
            "40"
            };
           	
            this.isMultiplayer = isMultiplayer;
        }
        #endregion

        #region Load Content

        /// <summary>
        /// Loads relevant content.
        /// </summary>

        public override void LoadContent()
        {   
            // Base runs first because it sets textPosition and builds a placeholder switch, which
            // is replaced below.
            base.LoadContent();
            
            ContentManager content = ScreenManager.Game.Content;

            /// List containing the stages of the game.
            List<string> stageNames = new List<string>()
            {
                "Beach Brawl",
                "Forest Fight",
                "Desert Duel",
                "Mountain Madness",
                "Random"
            };

            /// Creates a new OptionSwitch for the stage list.
            optionSwitch = new OptionSwitch(ScreenManager.Game.Content, 0, textPosition, stageNames);

            /// Adds the indicated stages to a List corresponding with the stage list.
            /// Out of 4 total stages.
            options.Add(new Option(@"Textures/Hud/SelectBeach", stageNames[0], "XmlLevels/m01"));
            options.Add(new Option(@"Textures/Hud/SelectForest", stageNames[1], "XmlLevels/m02"));
            options.Add(new Option(@"Textures/Hud/SelectDesert", stageNames[2], "XmlLevels/m03"));
            options.Add(new Option(@"Textures/Hud/SelectMountains", stageNames[3], "XmlLevels/m04"));
            /// Selects a random option from the previous 4 stages.
            /// Fills that option with Random's texture and file information.
            /// Adds it to the List corresponding with the stage list. Out of 5 total options.
            int rand = Helper.Random.Next(0, 4);
            
            string filePath = options[rand].FilePath;
            // Random reuses the chosen arena's file path but shows its own texture.
            options.Add(new Option(@"Textures/Hud/SelectRandom", stageNames[4], filePath));
            optionSwitch.SetArrowOffset(50);

            /// Creates an option switch for the Timer, and one for the Starpoint.
            timeSwitch = new OptionSwitch(content, 2, textPosition, timeOptions, "Time: ");
            // These offsets stack the time and star rows 50 and 100 pixels below the arena row.
            timeSwitch.SetPositionOffset(50);
            timeSwitch.SetArrowOffset(50);

            starsSwitch = new OptionSwitch(content, 2, textPosition, starOptions, "Stars: ");
            starsSwitch.SetPositionOffset(100);
            starsSwitch.SetArrowOffset(50);
        }

        /// <summary>
        /// Updates relevant information as stored in OptionSwitch Class.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            /// Sets the Timer's index to be updated with the OptionSwitch Class.
            VersusOptions.Time = timeSwitch.CurrentIndex + 1;
            // CurrentIndex is the static value set by the base input handler.
            VersusOptions.FileName = options[OptionsScreen.CurrentIndex].FilePath;
           
            // For example, index 3 gives 15 stars.
            VersusOptions.Stars = starsSwitch.CurrentIndex * 5;

        }
        #endregion

        #region Input

        /// <summary>
        /// Uses input to update the versus stage menu screen.
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);
            // The arena switch is handled in the base. These two switches use the same shared
            // cursor.
            timeSwitch.HandleInput(input, cursor);
            starsSwitch.HandleInput(input, cursor);
            
        }

        /// <summary>
        /// Handler for when the user continues to the next screen.
        /// </summary>
        /// <param name="playerIndex"></param>
        protected override void OnNextEntry(PlayerIndex playerIndex)
        {
           // Start adds the next screen on top without closing this one.
           ScreenManager.AddScreen(new VersusStoreScreen(isMultiplayer), ControllingPlayer);
        }
        /// <summary>
        /// Handler for when the user selects an entry.
        /// </summary>
        /// <param name="entryIndex"></param>
        /// <param name="playerIndex"></param>
        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {

        }
        /// <summary>
        /// Handler for when the user cancels the versus stage menu screen.
        /// </summary>
        /// <param name="playerIndex"></param>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            
        }
        /// <summary>
        /// Handler for when the user exits the versus stage menu screen.
        /// </summary>
        /// <param name="playerIndex"></param>
        protected override void OnBack(PlayerIndex playerIndex)
        {
            
            // Back is the only exit here, because cancel is overridden to do nothing.
            this.ExitScreen();
        }
        #endregion

        #region Draw
        /// <summary>
        /// Drawing the Textures on the VersusStageMenuScreen
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            // Nothing is drawn while another screen has focus.
            if (IsActive)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

                spriteBatch.Begin();

                /// Draws the switch and options of the Timer.
                timeSwitch.Draw(spriteBatch);
                /// Draws the switch and options of the StarPoint.
                starsSwitch.Draw(spriteBatch);

                spriteBatch.End();

                /// Depending on the mouse position relative to the textures, the appropriate 
                /// texture will be drawn.
                base.Draw(gameTime);
                // Each hovered switch draws its own prompt in the same spot. If more than one is
                // hovered, the last one drawn ends up on top.
                if (optionSwitch.hoverLeft || optionSwitch.hoverRight)
                {
                    this.DrawButton(Buttons.A, Position.BottomCenter, "Choose Arena");
                }
                if (starsSwitch.hoverLeft || starsSwitch.hoverRight)
                {
                    this.DrawButton(Buttons.A, Position.BottomCenter, "Choose Star Points");
                }
                if (timeSwitch.hoverLeft || timeSwitch.hoverRight)
                {
                    this.DrawButton(Buttons.A, Position.BottomCenter, "Choose Time Limit");
                }

                this.DrawButton(Buttons.Back, Position.BottomLeft, "Back");
                this.DrawButton(Buttons.Start, Position.BottomRight, "Continue");
            }
        }
        #endregion

       
    }
}
