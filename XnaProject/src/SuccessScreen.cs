#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
#endregion

namespace XnaProject
{  
    /// <summary>
    /// Level results popup. Constructing it writes the rewards into Session.Data at once, so
    /// building it twice counts the gold and soldiers twice.
    /// </summary>
    class SuccessScreen : MenuScreen
    {
        // The result string of the game, "You Won!" or "Mission Failed!"
        string result = "";

        // Rising texture of the result screen
        Texture2D backTexture, goldTexture;

        // Defines the colour of the layered textures
        Color fadeColor, rewardColor;

        // Vector 2 for the main backTexture to draw in, which changes whether
        // the user wins or loses
        Vector2 backOrigin, backPosition, textRewardPosition;

        // Point for the cutscene to play
        Point cutscene = Point.Zero;

        // Cutscene song
        SongEnum cutsceneSong = SongEnum.WalkingWithAButterflyOnYourHead;

        int level; // The level this result screen is being displayed in
        int goldReward; // The gold rewarded for this level
        int goldAmount;
        int soldiersLeft;
        int soldiersLost;
        int alienKills;

        // Reference to the player commander
        Commander player;

        // Current Previous Gold Amount
        int previousGoldAmount = Session.Data.Gold;

        // Heads-up-display
        Hud hud;

        // Defines whether the screen has finished transitioning on
        bool allowInput = false;

        // Sparkler Emitter
        Texture2D starTexture;
        SparkleEmitter sparkleEmitter;

        // Defines whether the gold reward if finished its transition offscreen
        bool goldTransition = false;

        // Defines is how long the screen will be up before allowing input
        TimeSpan time = TimeSpan.FromSeconds(5);

        // The rotation of the rising stars
        float starRotation = 0f;

        /// <summary>
        /// Constructor for class. Defines a "You Won!" or "Mission Failed!" 
        /// Popup screen
        /// </summary>
        public SuccessScreen(string result, int level, int goldReward, Commander player)
            : base("You Win!")
        {
            Load(result, level, goldReward, player);
        }

        /// <summary>
        /// Constructor for class. Defines a "You Won!" or "Mission Failed!" 
        /// Popup screen
        /// </summary>
        public SuccessScreen(string result, int level, int goldReward, Commander player, Point cutscene, SongEnum cutsceneSong)
            : base("You Win!")
        {
            // A non-zero cutscene makes Continue load a cutscene instead of returning to the
            // session.
            this.cutscene = cutscene;
            this.cutsceneSong = cutsceneSong;

            Load(result, level, goldReward, player);
        }

        /// <summary>
        /// The load method used by all constructors
        /// </summary>
        void Load(string result, int level, int goldReward, Commander player)
        {
            // Displayed as a popup screen
            IsPopup = true;

            // Sets the result of the game exitted
            this.result = result;

            // The level number this game screen is in
            this.level = level;

            // Public gold rewareded after game screen sucessfully exitted
            this.goldReward = goldReward;

            // The commander used in this game play
            this.player = player;

            // Passes all commander information
            alienKills = player.EnemyKillCount;
            soldiersLost = player.SoldiersLost;
            soldiersLeft = player.SoldiersLeft;

            // Adds the total gold the user has earned
            Session.Data.Gold += goldReward;

            // Sets the completed flag for this level to true
            Session.Data.Level[level].completed = true;

            // Adds the soldiers that have been successfully survived onto
            // the active soldiers amounts of the session data
            Session.Data.ActiveSoldiers += soldiersLeft;

            // A negative loss count is clamped to zero before it is stored and shown.
            if (soldiersLost < 0)
                soldiersLost = 0;

            // Records the number of survived, died
            Session.Data.Level[level].survived = soldiersLeft;
            Session.Data.Level[level].died = soldiersLost;

            // Taken after the reward is added, so this is the target the gold counter counts up
            // to.
            goldAmount = Session.Data.Gold;
        }

        /// <summary>
        /// Load graphics content for the menu entries.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            // Creates the new HUD for the GameScreen
            hud = new Hud(content);

            // Loads the textures into the content manager
            backTexture = AssetManager.GetTexture("Textures/Hud/results_slab");
            goldTexture = AssetManager.GetTexture("Textures/Icons/PickUps/Gold");
            starTexture = AssetManager.GetTexture("Textures/Icons/Star");

            // Defines the origin and the position of the results slab
            backOrigin = new Vector2(backTexture.Width / 2, backTexture.Height / 2);
            backPosition = GameConstants.ScreenCenter;
            // The slab sits 50 px above the screen centre; the sparkle area is built from its
            // top-left corner.
            backPosition.Y-=50;

            // Loads a new sparkle emitter
            sparkleEmitter = new SparkleEmitter(content, 100, backTexture.Width, backTexture.Height, backPosition-backOrigin);

            // Laods the caption content
            base.LoadContent();

            // Play the starting song
            SongManager.PlaySong(SongEnum.WalkingWithAButterflyOnYourHead, SongTransition.Immediate);
        }

        #region Input
        /// <summary>
        /// Responds to user input, changing from one screen to other
        /// </summary>
        public override void HandleInput(InputManager input)
        {
            // Registers the input from a controlling player and checks to see if
            // the cursor is touching anything
            SuccessScreen.cursor.SetControllingPlayer((int)ControllingPlayer);
            SuccessScreen.cursor.HandleInput(input, Hud.Viewport.TitleSafeArea);

            // If the screen is allowing input, after playing the intro screen sequence
            if (allowInput)
            {
                // If 'Start' is pressed, then the user continues
                if (input.IsButtonPressed(ControllingPlayer, Buttons.Start))
                {
                    // Cutscene must be changed, this changes the stage and/or plays the next cutscene
                    if(cutscene != Point.Zero)
                    {
                        // Increases the current world by one
					    int world = (int)Session.Data.CurrentStage + 1;

                        // If the world doesn't overflow from the maximum number of worlds
                        if (world < (int)World.World6)
                        {
                            // Clones the current army to be one world further forward
                            Session.Data.ArmyRecords[world].Clone(Session.Data.Army);
                            Session.Data.GoldAmounts[world] = Session.Data.Gold;
                        }

                        // If the level is the last level on the last world, play that cutscene
                        if (level == 19)
                        {
                            Session.Data.CurrentStage = World.World6;
                            LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new CutsceneScreen(Play.End, cutscene, cutsceneSong));
                        }
                        else
                            LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new CutsceneScreen(Play.Map, cutscene, cutsceneSong ));
                    }
                    else
                        LoadingScreen.Load(ScreenManager, false, ControllingPlayer, Session.Instance);
                }

                // Checked after Start, so both buttons pressed in one frame trigger both actions.
                if (input.IsButtonPressed(ControllingPlayer, Buttons.A))
                    ShopGameMenuEntrySelected();
            }
                // Otherwise skip the intro sequence if 'A' is pressed
            else if (input.IsButtonPressed(ControllingPlayer, Buttons.A))
            {
                // Skipping sets the timer to zero, so every tally and both buttons show on the
                // next draw.
                time = TimeSpan.Zero;
                allowInput = true;
            }

            // Bloom is hidden on every input pass while this screen handles input.
            ScreenManager.bloom.Visible = false;
        }

        /// <summary>
        /// Opens the shop screen.
        /// </summary>
        void ShopGameMenuEntrySelected()
        {
            ScreenManager.AddScreen(new StoreScreen(cutscene, cutsceneSong), ControllingPlayer);
        }

        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Creates a new exit box screen for the controlling player
            ExitBoxScreen confirmQuitMessageBox = new ExitBoxScreen(
                    "Are you sure you want to quit this game?");

            // Event handling system to determine what will happen if the user
            // decides to click yes
            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            // Adds the exit box screen to the game screen list in the ScreenManager
            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }

        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Exits the game and returns to the session screen
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, Session.Instance);
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            ExitBoxScreen confirmQuitMessageBox = new ExitBoxScreen(
                "Are you sure you want to quit this game?");
            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the result screen of the game
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Fade the back buffer of the menu to black
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Defines the colour of the background
            fadeColor = Color.White * (TransitionAlpha / 255f);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            DrawResults(spriteBatch);
            DrawGoldAmount(spriteBatch, gameTime);

            // Draws the stars rising as a success gesture
            if (soldiersLost == 0)
            {
                sparkleEmitter.Position = backPosition;

                sparkleEmitter.Update(gameTime);
                sparkleEmitter.Draw(spriteBatch);
            }

            // The intro timer counts down inside Draw, so it only moves on frames this screen
            // draws.
            time -= gameTime.ElapsedGameTime;

            // Draws the cursors
            SuccessScreen.cursor.Draw(spriteBatch);
            spriteBatch.End();

            // Finished the transition screen
            if (time <= TimeSpan.Zero)
            {
                time = TimeSpan.Zero;
                allowInput = true;

                // Buttons are only drawn while this screen is active, so they are hidden when the
                // shop covers it.
                if (IsActive)
                {
                    // Draws the button to enter the shop
                    DrawButton(Buttons.A, Position.BottomRight, "Enter Huggy's Hut");

                    // Draws "Continue"
                    DrawButton(Buttons.Start, Position.BottomLeft, "Continue");
                }
            }

            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws the total amount of gold the user has collected
        /// </summary>
        /// <param name="spriteBatch"></param>
        void DrawGoldAmount(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // Defines the gold reward icon and the text beside it 
            Vector2 goldPosition = new Vector2(GameConstants.ScreenCenter.X - goldTexture.Width / 2, GameConstants.ScreenCenter.Y + 200);
            Vector2 goldTextPosition = new Vector2(goldPosition.X + goldTexture.Width + 10, goldPosition.Y + goldTexture.Height / 4);

            // If the user has won, and a value greater than 0, scroll the numbers until this gold amount
            if (goldAmount > previousGoldAmount)
            {
                // As the user has looked at the results screen for a while - increase the gold reward
                // quicker than before
                if (time <= TimeSpan.FromSeconds(1))
                    previousGoldAmount += 1;

                // Reset the position to be the desired gold amount
                textRewardPosition = goldTextPosition;
            }
            // Else bubble upwards the +Gold amount in a seperate draw call and fade to oblivion
            else if (!goldTransition)
            {
                // Slowly ascend until -100 the gold reward value
                textRewardPosition.Y -= 1;

                float yDifference = goldTextPosition.Y - textRewardPosition.Y;
                // The fade is 10 divided by the distance risen: 1 at 10 px, 0.1 at 100 px.
                float fade = 10f / yDifference;

                // Resets the text once it has moved far off
                if (textRewardPosition.Y < goldTextPosition.Y - 100)
                {
                    // Once the "+gold" text passes 100 px it is hidden for good.
                    goldTransition = true;
                    textRewardPosition = goldTextPosition;
                    // Overwritten by the colour set just after this block.
                    rewardColor.A = 1;
                }

                rewardColor = Color.White * fade;

                spriteBatch.DrawString(resultFont, "+" + goldReward, textRewardPosition, rewardColor);
            }

            spriteBatch.Draw(goldTexture, goldPosition, fadeColor);
            hud.DrawShadowedString(spriteBatch, resultFont, previousGoldAmount.ToString(), goldTextPosition, fadeColor);
        }

        /// <summary>
        /// Draws the result of the game
        /// </summary>
        void DrawResults(SpriteBatch spriteBatch)
        {
            Color color = Color.White * (TransitionAlpha / 255f);
            Color resultColor = new Color(Color.Black, TransitionAlpha);
            
            // Slab texture is orange if no soldiers were lost
            if (soldiersLost == 0)
            {
                color = Color.Orange * (TransitionAlpha / 255f);
                resultColor = Color.White * (TransitionAlpha / 255f);
            }

            // Draws the backTexture and the result message
            spriteBatch.Draw(backTexture, backPosition, null, color, 0, backOrigin, 1, SpriteEffects.None, 0);

            // Draw positions are relative to the slab
            Vector2 slabPosition = backPosition - backOrigin;

            // The text origin is based off the position of the slab and offset with the origin of the
            // message text that will be drawn onto it
            Vector2 messageOffset = new Vector2(Hud.Area.Center.X, slabPosition.Y + 120);

            // Slab message of the results
            Vector2 messageOrigin = Hud.GetTextOrigin(resultFont, result);
            spriteBatch.DrawString(resultFont, result, messageOffset, Color.DarkGreen * (TransitionAlpha / 255f),
                0, messageOrigin, 1, SpriteEffects.None, 0);

            // Sets up the positions of the caption text
            Vector2[] positions = new Vector2[3];
            // The captions are 60 px apart, starting 200 px below the slab's top edge.
            positions[0] = new Vector2(100, 200) + slabPosition;
            positions[1] = new Vector2(100, 260) + slabPosition;
            positions[2] = new Vector2(100, 320) + slabPosition;

            if (time <= TimeSpan.FromSeconds(4))
                spriteBatch.DrawString(resultFont, "Cavemen Remaining", positions[0], resultColor);

            if (time <= TimeSpan.FromSeconds(3))
                spriteBatch.DrawString(resultFont, "Cavemen Lost", positions[1], resultColor);

            if (time <= TimeSpan.FromSeconds(2))
                spriteBatch.DrawString(resultFont, "Aliens Killed", positions[2], resultColor);

            // Just so the numbers are in line with the slab
            for (int i = 0; i < positions.Length; i++)
                positions[i].X += 485;

            if (time <= TimeSpan.FromSeconds(4))
                spriteBatch.DrawString(resultFont, soldiersLeft.ToString(), positions[0], resultColor);

            if (time <= TimeSpan.FromSeconds(3))
                spriteBatch.DrawString(resultFont, soldiersLost.ToString(), positions[1], resultColor);

            if (time <= TimeSpan.FromSeconds(2))
                spriteBatch.DrawString(resultFont, alienKills.ToString(), positions[2], resultColor);
        }
        #endregion
    }
}
