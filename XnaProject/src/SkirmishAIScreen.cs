/*
 * Runs a zone-control skirmish between the player's cavemen and an enemy side of aliens on a level
 * named by a file path. CreateWorld builds the level, zones, both armies, the HUD and the optional
 * time limit, then leaves the match in WaitingForStart. HandleInput leaves that state when Accept
 * is pressed and then passes input on to the player and the enemy. Each frame, UpdateGame runs a
 * five-second countdown before the play clock, updates both sides, the zones, pickups, audio and
 * camera, and ends with LevelCompleted. LevelCompleted fills gameState, completionText and
 * resultText, and any ending state makes GameEnded push the results screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using CutscenesLibrary;
using XnaLibrary;


namespace XnaProject
{
    /// <summary>
    /// Skirmish level played against an AI opponent.
    /// </summary>
    public class SkirmishAIScreen : LevelScreen
    {
       bool areBothHumanPlayers = false;

       /// <summary>
       /// Both texts stay null until LevelCompleted picks an ending. GameEnded passes them to the
       /// results screen, replacing null with an empty string first.
       /// </summary>
       string completionText;
       string resultText;
       /// <summary>
       /// Filled at the end of CreateWorld by breaking the level description into lines that fit
       /// the HUD width.
       /// </summary>
       List<string> descriptionText;
       /// <summary>
       /// Both point totals are zeroed and summed again from every zone's ScorePoints on each
       /// LevelCompleted call, index 0 for cavemen and 1 for aliens. They decide a time-out and
       /// give the capture percentages in GameEnded.
       /// </summary>
       int cavemenPoints;
       int alienPoints;

       /// <summary>
       /// Both start as fresh ArmyData objects. The two-argument constructor replaces both with the
       /// one object it is given, so the two sides then load from the same army data.
       /// </summary>
       ArmyData p1Army = new ArmyData();
       ArmyData p2Army = new ArmyData();

       /// <summary>
       /// This constructor keeps the default ArmyData for both sides.
       /// </summary>
       public SkirmishAIScreen(string filePath): base(filePath)
       {

       }
        /// <summary>
       /// seperated method used to build world, called by initialize
       /// </summary>
        protected override void CreateWorld()
        {
            overlayMissions = new List<string>();

            LoadWorld();

            gameRule = GameRules.ZoneControl;

            LoadOverlay();

            LoadGraphics();

            // HandleInput keeps the match here, showing the normal view, until the controlling
            // player presses Accept.
            this.gameState = GameState.WaitingForStart;

            // The level's screen size is truncated to whole pixels, for example 1280.6 wide
            // becomes 1280.
            this.worldBounds = new Rectangle(0, 0,
                (int)this.level.ScreenSize.X, (int)this.level.ScreenSize.Y);

            this.Name = level.Name;
            this.Description = "Kill all enemies or capture all zones";
            this.Difficulty = "";
            this.Reward = 0;                      

            // The level's own time is replaced by the versus option, read later as minutes, where
            // 0 means no limit.
            this.level.Time = VersusOptions.Time;

            ZoneTemplate template;

            // Each zone loads its graphics and then its positions from the zone template found by
            // its grass texture asset.
            for (int i = 0; i < this.level.Zones.Count; i++)
            {
              
                this.level.Zones[i].LoadContent(this.ScreenManager.GraphicsDevice);
                template = Session.GetZone(this.level.Zones[i].TextureGrassAsset);
                this.level.Zones[i].LoadPositions(this.content, template);
            }

            // Each side may have up to two soldiers per zone, for example 8 with 4 zones.
            int maxSoldierCount = this.level.Zones.Count * 2;

            // The player loads through LoadCampaign with p1Army, and the enemy through Load with
            // p2Army.
            this.player.LoadCampaign(this.content, this.level, maxSoldierCount, this.p1Army);

            this.enemy.Load(this.content, this.level, maxSoldierCount, this.p2Army);

            // The remaining counts start from each side's loaded soldier count, with index 0 for
            // cavemen and 1 for aliens.
            this.soldiersRemaining[0] = player.Soldiers.Count;
            this.soldiersRemaining[1] = enemy.Soldiers.Count;

            this.hud = new Hud();
            // The HUD takes its scale from the first zone's MaximumPoints, so the level needs at
            // least one zone.
            this.hud.LoadContent(this.content, this.level.Zones.Count,
                this.level.Zones[0].MaximumPoints);

            if (level.Time == 0)
            {
                hasTimeLimit = false;
            }
            else
            {
                this.timeRemaining = TimeSpan.FromMinutes(this.level.Time);
                hasTimeLimit = true;
            }
            
            // UpdateGame drains this five seconds before the play clock starts, and DrawHud shows
            // it while whole seconds remain.
            this.timeCountdown = TimeSpan.FromSeconds(5.0);

            // For each side p, soldier w in every zone is placed at SoldierPositions[p][w]. A zone
            // with at least one position therefore needs as many positions as it has soldiers of
            // that side.
            for (int p = 0; p < 2; p++)
            {
                foreach (Zone z in this.level.Zones)
                {
                    for (int s = 0; s < z.SoldierPositions[p].Count; s++)
                    {
                        for (int w = 0; w < z.Soldiers[p].Count; w++)
                        {
                            z.Soldiers[p][w].Position = z.SoldierPositions[p][w];
                        }
                    }
                }
            }

            // Index 0 holds the player's base and 1 the enemy's. Both sides receive the same
            // array.
            this.basePositions[0] = this.player.BasePosition;
            this.basePositions[1] = this.enemy.BasePosition;

            this.player.SetBasePositions(this.basePositions);
            this.enemy.SetBasePositions(this.basePositions);
            
            this.LoadIntro();

            player.ControllingPlayer = (int)this.ControllingPlayer;

            // wrap the description text if there are line breaks in it
            descriptionText = Fonts.BreakTextIntoList(level.Description,
                Fonts.HudFont, Hud.Area.Width);
        }

        /// <summary>
        /// Used when an army is supplied. CreateWorld later loads both sides from this one
        /// ArmyData.
        /// </summary>
        public SkirmishAIScreen(string filePath,ArmyData p1Army)
            :base(filePath)
        {
            this.p1Army = p1Army;
            this.p2Army = p1Army;
        }

        /// <summary>
        /// update zones, player info, check level complete, update songs
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void UpdateGame(GameTime gameTime)
        {           

            // Seconds is only the whole-second part, so the countdown stops draining once under
            // one second. For example, at 0.4 s left Seconds is 0, and from then on only
            // timeRemaining decreases while timeCountdown stays at 0.4 s.
            if (timeCountdown.Seconds <= 0)
            {
                // The clock runs even without a limit. Only LevelCompleted and DrawHud check
                // hasTimeLimit.
                timeRemaining -= gameTime.ElapsedGameTime;
            }
            else
            {
                timeCountdown -= gameTime.ElapsedGameTime;
                if (timeCountdown < TimeSpan.Zero)
                    timeCountdown = TimeSpan.Zero;
            }

            // The last argument tells each side whether the countdown has finished.
            player.Update(gameTime, level, timeCountdown.Seconds <= 0);

            enemy.Update(gameTime, level, (timeCountdown.Seconds <= 0));
       
            // After each zone updates, any alien soldier in it that is dead or dying and still
            // holds a pickup drops it.
            foreach (Zone z in this.level.Zones)
            {
                z.Update(gameTime, player.ClonedArnie);

                foreach (Soldier s in z.Soldiers[1])
                {
                    if (s.PickUp != null && s.IsDeadOrDying)
                    {
                        DropItem(s);
                    }
                }
            }

            if (beacon != null)
            {
                beacon.Update(gameTime, 100, null);
            }

            // Ship index 3, while it carries a pickup, is sent back to its start position in the
            // Leave state once its target matches a level pickup's position. Ships must have at
            // least four entries.
            if (player.Ships[3].PickUp != null)
            {
                foreach (PickUp p in level.PickUps)
                {
                    if (player.Ships[3].TargetPosition == p.Position)
                    {
                        player.Ships[3].TargetPosition = player.Ships[3].StartPosition;
                        player.Ships[3].State = ShipState.Leave;
                    }
                }
            }            
            
            hud.Update(level.Zones);

            // The counts are refreshed both before and after UpdateHorde, so the end checks and
            // the HUD use counts taken after it runs.
            CalculateSoldiersRemaining();

            UpdateHorde();

            CalculateSoldiersRemaining();

            UpdatePickUps(gameTime);

            UpdateAudio(gameTime);

            UpdateCamera(gameTime);

            // This runs last so the winner checks see this frame's zones, counts and clock.
            LevelCompleted();


        }
        /// <summary>
        /// detect if all zones are captured or time is out
        /// </summary>
        protected override void LevelCompleted()
        {
            // When both sides are wiped out it is a tie. Otherwise the following checks run in
            // order and a later match overwrites an earlier one. For example, if all cavemen are
            // dead but the cavemen hold every zone, the result is P1Won because human zone control
            // is checked last.
            if (AllHumansDefeated && AllAliensDefeated)
            {

                this.gameState = GameState.Tie;
                this.completionText = "Tie!";
                this.resultText = "Looks like no one won";

            }
            else
            {
                if (AllHumansDefeated)
                {

                    this.gameState = GameState.P2Won;
                    this.completionText = "The Aliens Have Defeated All Cavemen!";
                    this.resultText = "The Aliens Win!";

                }
                if (AllAliensDefeated)
                {

                    this.gameState = GameState.P1Won;
                    this.completionText = "The Cavemen Have Defeated All Aliens!";
                    this.resultText = "The Cavemen Win!";

                }
                if (AllControlWithAliens)
                {

                    this.gameState = GameState.P2Won;
                    this.completionText = "The Aliens Have Full Zone Control";
                    this.resultText = "The Aliens Win!";

                }
                if (AllControlWithHumans)
                {

                    this.gameState = GameState.P1Won;
                    this.completionText = "The Cavemen Have Full Zone Control";
                    this.resultText = "The Cavemen Win!";

                }

                
            }

            //now, before exiting - store score points
            this.cavemenPoints = 0;
            this.alienPoints = 0;

            for (int i = 0; i < level.Zones.Count; i++)
            {
                this.cavemenPoints += this.level.Zones[i].ScorePoints[0];
                this.alienPoints += this.level.Zones[i].ScorePoints[1];
            }


            // When a set limit runs out, this decision replaces any outcome chosen above in the
            // same call. Points come first, for example 150 against 120 gives the cavemen the win.
            // Equal points fall back to the number of active soldiers, and equal counts give a
            // tie.
            if (timeRemaining <= TimeSpan.Zero && hasTimeLimit)
            {

                if (this.cavemenPoints > this.alienPoints)
                {
                    this.gameState = GameState.P1Won;
                    this.completionText = "The Cavemen Have More Control";
                    this.resultText = "The Cavemen Win!";
                }
                else if (this.alienPoints > this.cavemenPoints)
                {
                    this.gameState = GameState.P2Won;
                    this.completionText = "The Aliens Have More Control";
                    this.resultText = "The Aliens Win!";
                }
                else
                {
                    //forget the zone, go with soldier count
                    if (this.ActiveCavemen().Count > this.ActiveAliens().Count)
                    {
                        this.gameState = GameState.P1Won;
                        this.completionText = "There Are More Cavemen Left Standing";
                        this.resultText = "The Cavemen Win!";
                    }
                    else if (this.ActiveAliens().Count > this.ActiveCavemen().Count)
                    {
                        this.gameState = GameState.P2Won;
                        this.completionText = "There Are More Aliens Left Standing";
                        this.resultText = "The Aliens Win!";
                    }
                    else
                    {
                        this.gameState = GameState.Tie;
                        this.completionText = "Same soldier count and same zone percentage captured!";
                        this.resultText = "Looks like no one won";
                    }

                }
            }

            //have to poll again for a change in state
                if (this.gameState == GameState.P2Won || this.gameState == GameState.P1Won || gameState == GameState.Tie)
                {

                    // Any ending state, whether from defeat, zone control or time-out, leads
                    // straight into the results screen.
                    this.GameEnded();

                }
            
        }

        private void GameEnded()
        {
            CalculateSoldiersRemaining();

            // Each side's kills are the opponent's starting count minus the opponent's remaining
            // soldiers, for example 10 - 3 = 7.
            this.player.EnemiesDefeated = this.enemy.StartingSoldierCount - this.soldiersRemaining[1];
            this.enemy.EnemiesDefeated = this.player.StartingSoldierCount - this.soldiersRemaining[0];

            this.player.ZonesCaptured = GetCapturedZones(0);
            this.enemy.ZonesCaptured = GetCapturedZones(1);

            float[] zoneCapPerc = new float[2];

            // Each zone is counted as worth 100 points. For example, 3 zones give a maximum of
            // 300, so 150 cavemen points is 50 percent.
            float maxScore = ((this.level.Zones.Count) * 100);

            zoneCapPerc[0] = (((float)this.cavemenPoints / maxScore) * 100);
            zoneCapPerc[1] = (((float)this.alienPoints / maxScore) * 100);
            
            // turn off glow
            this.ScreenManager.bloom.Visible = false;

            // A text that no ending has set is turned into an empty string before it reaches the
            // results screen.
            if (this.completionText == null)
            {
                this.completionText = "";
            }
            if (this.resultText == null)
            {
                this.resultText = "";
            }


            // Go to results screen
            this.ScreenManager.AddScreen(new SkirmishResultsScreen(
                this,
                this.resultText,
                this.completionText,
                this.player,
                this.enemy,
                zoneCapPerc), this.ControllingPlayer);

        }

        /// <summary>
        /// A null input manager throws ArgumentNullException before any state changes.
        /// </summary>
        public override void HandleInput(InputManager input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            int playerIndex = (int)this.ControllingPlayer;
            // Read the input for the selected player

            // Remember last frame's pad state
            
                
                this.effectManager.oldGamePadState = input.LastGamePadStates[playerIndex];

            // Only the controlling player's pad is read, indexed by its PlayerIndex as an int.
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            

            // A disconnect counts only when the pad is not connected now but was connected before,
            // so a pad that was never connected does not pause the game.
            bool gamePadDisconnected = !gamePadState.IsConnected && input.GamePadWasConnected[playerIndex];

            // the player has paused the game, the game has paused itself, or a gamepad has been disconnected
            if (input.IsPauseGame(this.ControllingPlayer) || gamePadDisconnected)
            {
                // turn off glow
                this.ScreenManager.bloom.Visible = false;
                // don't let the player accidentally resume playing the level
                SongManager.SetPlaybackMode(PlaybackMode.Hold);
                // ask the player which way we can continue
          
                    this.ScreenManager.AddScreen(new SkirmishPauseScreen(
                                    this,
                                    this.level.Description,
                                    false),
                                    this.ControllingPlayer);
              
                

            }
            else
            {
                // turn on glow
                this.ScreenManager.bloom.Visible = true;
                // Until the match starts, the player is held in normal view. Accept moves the
                // state to NotStarted and places the player at base position 0.
                if (this.gameState == GameState.WaitingForStart)
                {
                    // make sure that we always return to normal view
                    this.player.ShowEntireLevel = false;

                    if (input.IsActionTriggered(Actions.Accept, playerIndex))
                    {
                        this.gameState = GameState.NotStarted;
                        this.player.SetPosition(this.basePositions[0]);
                    }
                }
                else
                {
                    
                    // The player gets the countdown's whole seconds with its input. The enemy's
                    // HandleInput takes no input.
                    this.player.HandleInput(input, this.level, this.timeCountdown.Seconds);
                    this.enemy.HandleInput();
                    ToggleDebug(input);
                    // update camera zoom
                    if (canZoom)
                    {
                        // Zooming is handled only while canZoom is set.
                        HandleInputCamera(input, playerIndex);
                    }
                    // controller vibration
                    if (Session.Data.Army.Seeker == 1)
                    {
                        // Vibration runs only when the session army's Seeker value is 1.
                        Vibrate(input, playerIndex);
                    }
                    
                }

                
            }





        }

        /// <summary>
        /// draw hud stuff, level name, time and calculate soldier counts
        /// </summary>
        protected override void DrawHud(GameTime gameTime)
        {

            // Text is anchored at the horizontal center of the top edge of the HUD area.
            Vector2 position = new Vector2(Hud.Area.Center.X, Hud.Area.Top);

            string caveSoldierCount = this.soldiersRemaining[0].ToString();                        
            string aliensSoldierCount = this.soldiersRemaining[1].ToString();
            // With a kill count, the alien figure shows the kills still needed, for example
            // KillCount 20 minus 7 kills shows 13.
            if (hasKillCount)
            {
                int enemyCounter = level.KillCount - player.EnemyKillCount;
                aliensSoldierCount = enemyCounter.ToString();
            }

            this.hud.Draw(this.spriteBatch, this.level.Zones, player.Position, caveSoldierCount, aliensSoldierCount);

            if (hasTimeLimit)
            {
                // Draw the time limit. If the time is almost out, we draw it in red.
                string time = "";

                            
                // Only the Minutes and Seconds parts are formatted, so 125 seconds shows as 2:05.
                time = timeRemaining.Minutes.ToString("0") + ":" +
                (timeRemaining.Seconds).ToString("00");
                Color color;
                // Once inside the warning time, the clock blinks: white on even whole seconds,
                // red on odd ones.
                if (timeRemaining > WarningTime ||
                    timeRemaining.Seconds % 2 == 0)
                {
                    color = Color.White;
                }
                else
                {
                    color = Color.Red;
                }

                // Negative parts hide the clock after time is up. For example, at -0.5 s both
                // parts are 0 and 0:00 is still drawn, but at -1.2 s Seconds is -1 and the clock
                // is not drawn.
                if (timeRemaining.Seconds >= 0 && timeRemaining.Minutes >= 0)
                {
                    Hud.DrawShadowedString(this.spriteBatch, Fonts.TitleFont, time, position,
                        color, Hud.GetTextOrigin(Fonts.TitleFont, time));
                }
            }

            // draw countdown timer
            if (timeCountdown.Seconds > 0)
            {
                // The countdown is drawn only while at least one whole second remains, so the
                // stuck fraction under a second is never shown.
                this.DrawCountdown(this.spriteBatch, timeCountdown.Seconds);
            }

            // draw time running out
            if (timeRemaining.Minutes == 0 && timeRemaining.Seconds > 0 && timeRemaining.Seconds <= 5 && hasTimeLimit)
            {
                // The warning appears only for the last 1 to 5 whole seconds of a set limit, when
                // no minutes are left.
                DrawTimeRunningOut(timeRemaining.Seconds);
            }

  

           
        }
        


    }
}
