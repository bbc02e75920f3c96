/*
 * Runs a versus match against an AI enemy on top of `LevelScreen`. `CreateWorld` loads the level,
 * its zones, both armies, the HUD and the timers, and sets `gameState` to `Start`. After that,
 * each frame `UpdateGame` advances a five-second countdown and then the match clock, updates both
 * sides, the zones and the pickups, and ends with `LevelCompleted`. `LevelCompleted` picks a win,
 * loss or tie and hands off to `GameEnded`, which pushes a `SkirmishResultsScreen`. `HandleInput`
 * routes pause, the start-state pass and in-game controls, and `DrawHud` shows soldier counts, the
 * clock and the countdown messages.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
public class SkirmishAIScreen : LevelScreen
{
    #region Variables
    bool areBothHumanPlayers;
    /// <summary>
    /// These hold the headline and verdict set by `LevelCompleted` and passed to the results
    /// screen. They stay null until a result or the cheat path fills them.
    /// </summary>
    string completionText;
    string resultText;

    /// <summary>
    /// These are the sums of each team's zone `ScorePoints`, recomputed on every `LevelCompleted`
    /// call. They are used for the time-out decision and for the result percentages.
    /// </summary>
    int cavemenPoints;
    int alienPoints;

    ArmyData p1Army = new ArmyData();
    ArmyData p2Army = new ArmyData();
    #endregion

    #region Constructors
    /// <summary>
    /// With this constructor both armies stay as the freshly created `ArmyData` instances.
    /// </summary>
    public SkirmishAIScreen(string filePath) : base(filePath)
    {
    }

    public SkirmishAIScreen(string filePath, ArmyData p1Army) : base(filePath)
    {
        this.p1Army = p1Army;
        this.p2Army = p1Army;
    }
    #endregion

    ///<summary>
    ///Creates world
    ///</summary>
    protected override void CreateWorld()
    {
        // The overlay mission list is cleared before `LoadOverlay` fills it.
        overlayMissions = new List<string>();

        LoadWorld();
        gameRule = GameRules.Skirmish;
        LoadOverlay();
        LoadGraphics();
        gameState = GameState.Start;

        // The world bounds start at the origin and span the level's `ScreenSize`.
        worldBounds = new Rectangle(0, 0, (int)level.ScreenSize.X, (int)level.ScreenSize.Y);

        Name = level.Name;
        Description = "Kill all enemies or capture all zones";
        Difficulty = "";
        Reward = 0;

        // override vs set time
        level.Time = VersusOptions.Time;

        // load the zone textures
        foreach (Zone zone in level.Zones)
        {
            zone.LoadContent(ScreenManager.GraphicsDevice);
            // Each zone's positions come from the `ZoneTemplate` found by its grass texture asset
            // name.
            ZoneTemplate template = Session.GetZone(zone.TextureGrassAsset);
            zone.LoadPositions(content, template);
        }

        //our player is the first team, the enemy is the second team
        int maxSoldierCount = level.Zones.Count * 2;
        player.LoadCampaign(content, level, maxSoldierCount, p1Army);
        enemy.Load(content, level, maxSoldierCount, p2Army);

        // save the amount of soldiers remaining
        soldiersRemaining[0] = player.Soldiers.Count;
        soldiersRemaining[1] = enemy.Soldiers.Count;

        hud = new Hud();
        hud.LoadContent(content, level.Zones.Count, level.Zones[0].MaximumPoints);

        if (level.Time == 0)
        {
            hasTimeLimit = false;
        }
        else
        {
            // `level.Time` is read as minutes. For example, 5 starts the clock at 5:00.
            timeRemaining = TimeSpan.FromMinutes(level.Time);
            hasTimeLimit = true;
        }

        // Neither side's `Update` is allowed to act until this countdown's whole seconds reach
        // zero.
        timeCountdown = TimeSpan.FromSeconds(5);

        //move soldiers to their initial positions (faster at the start of the game)
        for (int team = 0; team < 2; team++)
        {
            foreach (Zone zone in level.Zones)
            {
                for (int i = 0; i < zone.SoldierPositions[team].Count; i++)
                {
                    for (int j = 0; j < zone.Soldiers[team].Count; j++)
                    {
                        // Each soldier snaps straight to the position with the same index in its
                        // zone and team. This relies on `SoldierPositions[team]` having at least
                        // as many entries as `Soldiers[team]`.
                        zone.Soldiers[team][j].Position = zone.SoldierPositions[team][j];
                    }
                }
            }
        }

        //decide for what team zone counts if the are base or neutral
        basePositions[0] = player.BasePosition;
        // Both sides get the same pair of base positions: index 0 is the player and index 1 is the
        // enemy.
        basePositions[1] = enemy.BasePosition;
        player.SetBasePositions(basePositions);
        enemy.SetBasePositions(basePositions);

        LoadIntro();
    }

    ///<summary>
    ///Updates the game logic
    ///PRE: HandleInput has been called
    ///POST: NONE
    ///</summary>
    protected override void UpdateGame(GameTime gameTime)
    {
        //decrease the countdown timer
        if (timeCountdown.Seconds <= 0)
        {
            // This tests the `Seconds` component, not the total time, so the match clock starts as
            // soon as less than a whole second of countdown is left. For example, 0.9 s left gives
            // `Seconds` 0.
            timeRemaining -= gameTime.ElapsedGameTime;
        }
        else
        {
            timeCountdown -= gameTime.ElapsedGameTime;
            // Clamping at zero keeps the countdown from going negative, which would otherwise make
            // `Seconds` negative while the countdown branch keeps running.
            if (timeCountdown < TimeSpan.Zero) timeCountdown = TimeSpan.Zero;
        }

        // The last argument becomes true once the countdown's whole seconds hit zero, and it lets
        // each side start acting.
        player.Update(gameTime, level, timeCountdown.Seconds <= 0);
        enemy.Update(gameTime, level, timeCountdown.Seconds <= 0);

        foreach (Zone zone in level.Zones)
        {
            zone.Update(gameTime, player.ClonedArnie);

            // soldiers may drop their items when dying
            foreach (Soldier soldier in zone.Soldiers[1])
            {
                if (soldier.PickUp != null && soldier.IsDeadOrDying) DropItem(soldier);
            }
        }

        if (beacon != null) beacon.Update(gameTime, 100, null);


        // This relies on the player having at least four ships. When ship 3 carries a pickup and
        // its target matches any pickup position, it is sent back to its start position in the
        // `Leaving` state.
        if (player.Ships[3].PickUp != null)
        {
            foreach (PickUp pickUp in level.PickUps)
            {
                if (player.Ships[3].TargetPosition == pickUp.Position)
                {
                    player.Ships[3].TargetPosition = player.Ships[3].StartPosition;
                    player.Ships[3].State = ShipState.Leaving;
                }
            }
        }

        hud.Update(level.Zones);

        CalculateSoldiersRemaining();
        UpdateHorde();
        // Counts are recomputed after `UpdateHorde`, so the pickups and the completion check see
        // any soldiers it changed.
        CalculateSoldiersRemaining();
        UpdatePickUps(gameTime);
        UpdateAudio(gameTime);
        UpdateCamera(gameTime);
        // This runs last, so the result is judged on the state this frame has just produced.
        LevelCompleted();
    }

    ///<summary>
    ///Checks logic to conclude if level is completed or not
    ///PRE: game is updated
    ///POST: NONE
    ///</summary>
    protected override void LevelCompleted()
    {
        // battle tie-breaks
        if (this.AllHumansDefeated && AllAliensDefeated)
        {
            // When both sides are wiped out it is a tie, and `GameState.Mission` is the state used
            // to mark it.
            gameState = GameState.Mission;
            completionText = "Tie!";
            resultText = "Looks like no one won";
        }
        else
        {
            if (AllHumansDefeated)
            {
                gameState = GameState.Lose;
                completionText = "The Aliens Have Defeated All Cavemen!";
                resultText = "The Aliens Win!";
            }

            if (AllAliensDefeated)
            {
                gameState = GameState.Win;
                completionText = "The Cavemen Have Defeated All Aliens!";
                resultText = "The Cavemen Win!";
            }

            // These checks run in sequence, and the last one that holds sets the state. For
            // example, if all aliens are defeated (`Win`) but the aliens still hold every zone
            // (`Lose`), and the humans do not hold every zone, the result is `Lose`.
            if (AllControlWithAliens)
            {
                gameState = GameState.Lose;
                completionText = "The Aliens Have Full Zone Control";
                resultText = "The Aliens Win!";
            }

            if (AllControlWithHumans)
            {
                gameState = GameState.Win;
                completionText = "The Cavemen Have Full Zone Control";
                resultText = "The Cavemen Win!";
            }
        }

        // Calculate points
        cavemenPoints = 0;
        alienPoints = 0;
        for (int i = 0; i < level.Zones.Count; i++)
        {
            // For example, zone scores of [60, 40] and [100, 0] give the cavemen 160 and the
            // aliens 40.
            cavemenPoints += level.Zones[i].ScorePoints[0];
            alienPoints += level.Zones[i].ScorePoints[1];
        }

        // The time-out outcome overrides the checks above.
        if (timeRemaining <= TimeSpan.Zero && hasTimeLimit)
        {
            // Once time has run out under a limit, the comparison of zone points decides the
            // match.
            if (cavemenPoints > alienPoints)
            {
                gameState = GameState.Win;
                completionText = "The Cavemen Have More Control";
                resultText = "The Cavemen Win!";
            }
            else if (alienPoints > cavemenPoints)
            {
                gameState = GameState.Lose;
                completionText = "The Aliens Have More Control";
                resultText = "The Aliens Win!";
            }
            else
            {
                //compare by soldiers left standing
                if (ActiveCavemen().Count > ActiveAliens().Count)
                {
                    gameState = GameState.Win;
                    completionText = "There Are More Cavemen Left Standing";
                    resultText = "The Cavemen Win!";
                }
                else if (ActiveAliens().Count > ActiveCavemen().Count)
                {
                    gameState = GameState.Lose;
                    completionText = "There Are More Aliens Left Standing";
                    resultText = "The Aliens Win!";
                }
                else
                {
                    gameState = GameState.Mission;
                    completionText = "Same soldier count and same zone percentage captured!";
                    resultText = "Looks like no one won";
                }
            }
        }

        // end the game on win, lose or tie
        if (gameState == GameState.Lose || gameState == GameState.Win || gameState == GameState.Mission)
        {
            // `Win`, `Lose` and `Mission` (the tie) all count as finished and trigger the results.
            GameEnded();
        }
    }

    private void GameEnded()
    {
        CalculateSoldiersRemaining();
        // Each side's defeated count is the opponent's starting soldiers minus those still
        // standing. For example, an enemy that started with 10 and has 3 left gives the player 7.
        player.EnemiesDefeated = enemy.StartingSoldierCount - soldiersRemaining[1];
        enemy.EnemiesDefeated = player.StartingSoldierCount - soldiersRemaining[0];

        player.ZonesCaptured = GetCapturedZones(0);
        enemy.ZonesCaptured = GetCapturedZones(1);

        float[] points = new float[2];
        // `totalPoints` is a float, so the division is not truncated. For example, with 3 zones
        // and 150 cavemen points the result is 150 / 300 × 100 = 50.
        float totalPoints = level.Zones.Count * 100;
        points[0] = cavemenPoints / totalPoints * 100f;
        points[1] = alienPoints / totalPoints * 100f;
        ScreenManager.bloom.Visible = false;

        // The cheat path in `HandleInput` can reach this before any result text has been set, so
        // nulls become empty strings for the results screen.
        if (completionText == null) completionText = "";
        if (resultText == null) resultText = "";

        // add results screen
        ScreenManager.AddScreen(new SkirmishResultsScreen(this, resultText, completionText, player, enemy, points), ControllingPlayer);
    }

    ///<summary>
    /// Handle input
    /// PRE: NONE
    /// POST: NONE
    ///</summary>
    /// <param name="input"> the input the player is using</param>
    public override void HandleInput(InputManager input)
    {
        if (input == null) throw new ArgumentNullException("input");

        // The effect manager always takes its previous gamepad state from slot 0, whatever the
        // controlling player is.
        effectManager.oldGamePadState = input.LastGamePadStates[0];

        // `ControllingPlayer` must have a value here, because `.Value` on an empty nullable
        // throws.
        int playerIndex = (int)ControllingPlayer.Value;

        KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
        GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

        // A disconnect is a pad that was connected last frame and is not now. It pauses the game
        // the same way the pause input does.
        bool gamePadDisconnected = !gamePadState.IsConnected && input.GamePadWasConnected[playerIndex];

        // A cheat ends the match at once, and input handling carries on below in the same call.
        if (input.IsCheating(ControllingPlayer)) GameEnded();

        if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
        {
            ScreenManager.bloom.Visible = false;
            SongManager.SetPlaybackMode(PlaybackMode.ForwardSingle);
            // The pause screen is given this screen and the level description, after bloom is
            // hidden and the song mode switched.
            ScreenManager.AddScreen(new SkirmishPauseScreen(this, level.Description), ControllingPlayer);
        }
        else
        {
            ScreenManager.bloom.Visible = true;
            switch (gameState)
            {
                // In the start state the player's view is not the whole level. The Pass action
                // starts play and moves the player to its base.
                case GameState.Start:
                    player.ShowEntireLevel = false;

                    if (input.IsActionTriggered(Actions.Pass, playerIndex))
                    {
                        gameState = GameState.Game;
                        player.SetPosition(basePositions[0]);
                    }
                    break;
                // Every state other than `Start` routes input to the player, the enemy, the debug
                // toggle, the camera and optional vibration.
                default:
                    //menu
                    player.HandleInput(input, level, timeCountdown.Seconds);
                    enemy.HandleInput();

                    //camera
                    ToggleDebug(input);
                    if (canZoom) HandleInputCamera(input, playerIndex);

                    // Vibration only runs when the session army's `Seeker` value is 1.
                    if (Session.Data.Army.Seeker == 1)
                    {
                        Vibrate(input, playerIndex);
                    }

                    break;
            }
        }
    }

    #region Draw

    ///<summary>
    ///Draws the head up display
    /// PRE: spritebatch called begin
    /// POST: hud is drawn
    ///</summary>
    protected override void DrawHud(GameTime gameTime)
    {
        Vector2 textPosition = new Vector2(Hud.Area.Center.X, Hud.Area.Top);

        String numHumans = soldiersRemaining[0].ToString();
        String numAliens = soldiersRemaining[1].ToString();

        // With a kill count, the alien figure shows kills still needed instead. For example, a
        // `KillCount` of 20 with 12 kills shows "8".
        if (hasKillCount)
        {
            int remaining = this.level.KillCount - player.EnemyKillCount;
            numAliens = remaining.ToString();
        }

        //hud
        hud.Draw(spriteBatch, level.Zones, player.Position, numHumans, numAliens);

        // time remaining
        if (hasTimeLimit)
        {
            // The time is formatted as minutes and two-digit seconds, so 2 minutes 5 seconds reads
            // "2:05".
            String text;
            if (timeRemaining.Seconds < 0)
            {
                text = timeRemaining.Minutes.ToString("0") + ":" + timeRemaining.Seconds.ToString("00");
            }
            else if (timeRemaining.Minutes < 0)
            {
                text = timeRemaining.Minutes.ToString("0") + ":" + timeRemaining.Seconds.ToString("00");
            }
            else
            {
                text = timeRemaining.Minutes.ToString("0") + ":" + timeRemaining.Seconds.ToString("00");
            }

            Color timeColor;

            // Below `WarningTime` the clock is red on odd seconds and white on even ones, so it
            // flashes once per second.
            if (timeRemaining > WarningTime ||
                timeRemaining.Seconds % 2 == 0)
            {
                timeColor = Color.White;
            }
            else
            {
                timeColor = Color.Red;
            }

            // The clock is hidden once either time component goes negative, that is, after time
            // has run out.
            if (timeRemaining.Seconds >= 0 && timeRemaining.Minutes >= 0)
            {
                Hud.DrawShadowedString(spriteBatch, Fonts.TitleFont, text, textPosition,
                timeColor, Hud.GetTextOrigin(Fonts.TitleFont, text));
            }
        }

        // draw start of stage countdown message
        if (timeCountdown.Seconds > 0)
        {
            // The countdown message shows while whole seconds of the start countdown remain.
            DrawCountdown(spriteBatch, timeCountdown.Seconds);
        }

        // if time is running out
        if (timeRemaining.Minutes == 0 && timeRemaining.Seconds > 0 && timeRemaining.Seconds <= 5
            && hasTimeLimit)
        {
            // The warning shows for the last five seconds of the final minute under a limit. For
            // example, 0:03 passes 3.
            this.DrawTimeRunningOut(timeRemaining.Seconds);
        }
    }
    #endregion
}
}
