/*
 * Runs a two-player local skirmish: the player commander fields the cavemen at index 0 of every
 * per-side array, and the second commander p2 fields the aliens at index 1. CreateWorld loads the
 * level, its zones, both armies and the HUD, places zone soldiers and shares both base positions,
 * then leaves the screen in the Intro state. Each frame HandleInput pauses, ends the intro or
 * forwards input to both commanders, and UpdateGame runs a five-second start countdown before the
 * match clock, updates commanders, zones and pickups, then calls LevelCompleted. An end state
 * makes GameEnded push the results screen. Draw renders into a render target in four sprite
 * batches and copies it to the back buffer.
 */
#region using directives

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using XnaLibrary;

#endregion

namespace XnaProject
{
    public class SkirmishHumanScreen : LevelScreen
    {
        /// <summary>
        /// Default armies, kept only when the path-only constructor is used; the other constructors
        /// replace both.
        /// </summary>
        private XnaLibrary.ArmyData p1Army = new ArmyData();
        private XnaLibrary.ArmyData p2Army = new ArmyData();

        /// <summary>
        /// Second commander, controlling the alien side (index 1) against the player commander.
        /// </summary>
        private XnaLibrary.Commander p2 = new Commander();
        /// <summary>
        /// Reason line for the results screen, such as which side took full zone control.
        /// </summary>
        private string completionText;
        /// <summary>
        /// Headline for the results screen, set only when gameState is Win, Lose or Tied.
        /// </summary>
        private string resultText;
        /// <summary>
        /// Zone score totals, rebuilt on every LevelCompleted call and read by GameEnded to turn
        /// them into percentages.
        /// </summary>
        private int cavemenPoints;
        private int alienPoints;
        private bool showEntireLevel = true;
        /// <summary>
        /// Pad index handed to p2.LoadMultiplayer; it defaults to 1 when no lobby pad is given.
        /// </summary>
        private int p2ControllingPlayer = 1;

        public SkirmishHumanScreen(string filePath)
            : base(filePath)
        {
        }

        public SkirmishHumanScreen(string filePath, ArmyData p1Army, ArmyData p2Army)
            : base(filePath)
        {
            this.p1Army = p1Army;
            this.p2Army = p2Army;
        }

        /// <summary>
        /// Player two plays on the pad that joined in the lobby.
        /// </summary>
        public SkirmishHumanScreen(string filePath, ArmyData p1Army, ArmyData p2Army, int p2ControllingPlayer)
            : this(filePath, p1Army, p2Army)
        {
            // The chained constructor has already stored both armies, so only the pad index is set
            // here.
            this.p2ControllingPlayer = p2ControllingPlayer;
        }

        protected override void CreateWorld()
        {
            this.overlayMissions = new List<string>();
            this.LoadWorld();

            this.gameRule =GameRules.Invasion;
            this.LoadOverlay();

            this.LoadGraphics();

            gameState = GameState.Intro;
            worldBounds = new Rectangle(0, 0, (int)level.ScreenSize.X, (int)level.ScreenSize.Y);

            Name = level.Name;
            Description = "Kill all enemies or capture all zones";
            Difficulty = "";
            Reward = 0;

            // Match length comes from VersusOptions, overriding the level's own value; 0 later
            // means no time limit.
            level.Time = VersusOptions.Time;

            // Load zone data
            foreach (Zone z in level.Zones)
            {
                z.LoadContent(ScreenManager.GraphicsDevice);
                ZoneTemplate template = Session.GetZone(z.TextureGrassAsset);
                z.LoadPositions(content, template);
            }

            // Both commanders receive the same value, twice the zone count, so a three-zone level
            // passes 6 to each.
            player.LoadCampaign(content, level, level.Zones.Count * 2, p1Army);

            p2.LoadMultiplayer(content, level, p2Army, level.Zones.Count * 2, p2ControllingPlayer);

            // This first count covers only each commander's own soldiers;
            // CalculateSoldiersRemaining later adds zone and ship soldiers.
            soldiersRemaining[0] = player.Soldiers.Count;
            soldiersRemaining[1] = p2.Soldiers.Count;

            hud = new Hud();
            // Reads MaximumPoints from the first zone, so the level must contain at least one
            // zone.
            hud.LoadContent(content, level.Zones.Count, level.Zones[0].MaximumPoints);

            // Setup Timer
            if (level.Time == 0)
            {
                hasTimeLimit = false;
            }
            else
            {
                timeRemaining = TimeSpan.FromMinutes(level.Time);
                hasTimeLimit = true;
            }
            // The five-second pre-match countdown runs whether or not there is a time limit.
            timeCountdown = TimeSpan.FromSeconds(5);

            for (int i = 0; i < 2; i++)
            {
                foreach (Zone z in level.Zones)
                {
                    for (int j = 0; j < z.SoldierPositions[i].Count; j++)
                    {
                        for (int k = 0; k < z.Soldiers[i].Count; k++)
                        {
                            // Puts each zone soldier of side i onto the stored position with the
                            // same index, so each zone needs at least as many positions per side
                            // as soldiers.
                            z.Soldiers[i][k].Position = z.SoldierPositions[i][k];
                        }
                    }
                }
            }
            // Slot 0 holds the player's base and slot 1 p2's; both commanders get the same array,
            // and the intro end later snaps each commander to its slot.
            basePositions[0] = player.BasePosition;
            basePositions[1] = p2.BasePosition;
            player.SetBasePositions(basePositions);
            p2.SetBasePositions(basePositions);
            // The intro is loaded last, after zones, armies and bases are in place.
            LoadIntro();
        }

        protected override void UpdateGame(GameTime gameTime)
        {
            // Seconds is the whole-second component, so the match clock starts once less than one
            // second of countdown is left: from 5s, about 4.0s of frames leave 0.99s, Seconds
            // reads 0 and timeRemaining begins to fall.
            if (timeCountdown.Seconds <= 0)
            {
                // This also runs with no time limit; LevelCompleted and DrawHud only act on
                // timeRemaining when hasTimeLimit is set.
                this.timeRemaining -= gameTime.ElapsedGameTime;
            }
            else
            {
                this.timeCountdown -= gameTime.ElapsedGameTime;
                if (timeCountdown < TimeSpan.Zero)
                {
                    // Clamping keeps the countdown from going negative, so the Seconds checks
                    // settle at 0.
                    timeCountdown = TimeSpan.Zero;
                }
            }

            // Both commanders are told whether the countdown has finished.
            player.Update(gameTime, level, timeCountdown.Seconds <= 0);
            p2.Update(gameTime, level, timeCountdown.Seconds <= 0);
            effectManager.RemoveDust(p2.Position);

            // Zone Bursts
            foreach (Zone z in level.Zones)
            {
                z.Update(gameTime, player.ClonedArnie);
                // Only alien soldiers that die while carrying a pickup drop it back into the level
                // here.
                foreach (Soldier s in z.Soldiers[1])
                {
                    if (s.PickUp != null && s.IsDeadOrDying)
                    {
                        DropItem(s);
                    }
                }
            }

            // Beacon pulse
            if (beacon!=null)
            {
                beacon.Update(gameTime, 100, null);
            }

            // When the player's ship at index 3 holds a pickup but is still aimed at a pickup's
            // position, it is sent back to its start position in the Returning state.
            if (player.Ships[3].PickUp != null)
            {
                foreach (PickUp p in level.PickUps)
                {
                    if (player.Ships[3].TargetPosition == p.Position)
                    {
                        player.Ships[3].TargetPosition = player.Ships[3].StartPosition;
                        player.Ships[3].State = ShipState.Returning;
                    }
                }
            }

            // LevelCompleted runs last, after zones, soldier counts and pickups have been updated
            // for this frame.
            hud.Update(level.Zones);

            CalculateSoldiersRemaining();
            UpdatePickUps(gameTime);
            UpdateAudio(gameTime);
            UpdateCamera(gameTime);
            LevelCompleted();
        }

        protected override void UpdatePickUpShip()
        {
            // Keeps each pickup-ship destination on its target soldier as the soldier moves: the
            // zone ID, side and soldier ID pick the soldier, and a destination whose soldier is no
            // longer found keeps its last position.
            for (int i = 0; i < player.Red.Destinations.Count; i++)
            {
                Destination destination = player.Red.Destinations[i];
                if (GetSoldier(destination.ZoneID, 0, destination.SoldierID) != null)
                {
                    player.Red.Destinations[i].SetPosition(GetSoldier(destination.ZoneID, 0, destination.SoldierID).Position);
                }
            }
            // The same refresh for p2's ship, looking soldiers up on side 1.
            for (int i = 0; i < p2.Red.Destinations.Count; i++)
            {
                Destination destination = p2.Red.Destinations[i];
                if (GetSoldier(destination.ZoneID, 1, destination.SoldierID) != null)
                {
                    p2.Red.Destinations[i].SetPosition(GetSoldier(destination.ZoneID, 1, destination.SoldierID).Position);
                }
            }
        }

        protected override void LevelCompleted()
        {
            // Both sides being wiped out is a tie and skips every other outcome check.
            if (AllHumansDefeated && AllAliensDefeated)
            {
                gameState = GameState.Tied;
                completionText = "Tie!";
            }
            else
            {
                // These checks run in order and a later match overwrites an earlier one: if all
                // cavemen are dead but the cavemen hold every zone, the result is Win with the
                // full-zone-control text.
                if (AllHumansDefeated)
                {
                    gameState = GameState.Lose;
                    completionText = "The Aliens Have Defeated All Cavemen!";
                }
                if (AllAliensDefeated)
                {
                    gameState = GameState.Win;
                    completionText = "The Cavemen Have Defeated All Aliens!";
                }
                if (AllControlWithAliens)
                {
                    gameState = GameState.Lose;
                    completionText = "The Aliens Have Full Zone Control";
                }
                if (AllControlWithHumans)
                {
                    gameState = GameState.Win;
                    completionText = "The Cavemen Have Full Zone Control";
                }
            }

            // Totals are rebuilt from zero on each call, so they always reflect the current zone
            // scores.
            cavemenPoints = 0;
            alienPoints = 0;

            for (int i = 0; i < level.Zones.Count; i++)
            {
                cavemenPoints += level.Zones[i].ScorePoints[0];
                alienPoints += level.Zones[i].ScorePoints[1];
            }

            // A finished clock overrides any result set above; with a tie in points, the live
            // soldier counts from ActiveCavemen and ActiveAliens decide, and equal counts give a
            // tie.
            if (timeRemaining <= TimeSpan.Zero && hasTimeLimit)
            {
                if (cavemenPoints > alienPoints)
                {
                    gameState = GameState.Win;
                    completionText = "The Cavemen Have More Control";
                }
                else if (alienPoints > cavemenPoints)
                {
                    gameState = GameState.Lose;
                    completionText = "The Aliens Have More Control";
                }
                else
                {
                    // If there is a tie in percentages, check soldier count
                    if (ActiveCavemen().Count > ActiveAliens().Count)
                    {
                        gameState = GameState.Win;
                        completionText = "There Are More Cavemen Left Standing";
                    }
                    else if (ActiveAliens().Count > ActiveCavemen().Count)
                    {
                        gameState = GameState.Lose;
                        completionText = "There Are More Aliens Left Standing";
                    }
                    else
                    {
                        gameState = GameState.Tied;
                        completionText = "Same soldier count and same zone percentage captured!";
                    }
                }
            }

            // Non-ending states such as Play or Intro leave resultText unchanged.
            switch (gameState)
            {
                case GameState.Lose:
                    resultText = "The Aliens Win!";
                    break;
                case GameState.Win:
                    resultText = "The Cavemen Win!";
                    break;
                case GameState.Tied:
                    resultText = "DRAW";
                    break;
            }

            // LevelCompleted runs every frame, so this hands off to the results screen as soon as
            // an end state is set.
            if (gameState == GameState.Win || gameState == GameState.Lose || gameState == GameState.Tied)
            {
                GameEnded();
            }
        }

        private void GameEnded()
        {
            CalculateSoldiersRemaining();
            // Kills are worked out from the opponent's starting count minus what is left: p2
            // starting with 20 soldiers and 12 remaining gives the player 8.
            player.EnemiesDefeated = p2.StartingSoldierCount - soldiersRemaining[1];
            p2.EnemiesDefeated = player.StartingSoldierCount - soldiersRemaining[0];
            player.ZonesCaptured = GetCapturedZones(0);
            p2.ZonesCaptured = GetCapturedZones(1);

            float[] percentages = new float[2];
            // Each zone counts as 100 possible points, and the float divisor keeps the division
            // fractional: 3 zones and 150 cavemen points give 150 / 300 * 100 = 50 percent.
            float possiblePoints = level.Zones.Count * 100;
            percentages[0] = (cavemenPoints / possiblePoints) * 100;
            percentages[1] = (alienPoints / possiblePoints) * 100;

            ScreenManager.bloom.Visible = false;
            // Neither string is set when the game ends through the cheat path without an end
            // state, so they default to empty before reaching the results screen.
            if (completionText == null) { completionText = ""; }
            if (resultText == null) { resultText = ""; }
            ScreenManager.AddScreen(new SkirmishResultsScreen(this, resultText, completionText, player, p2, percentages), ControllingPlayer);
        }

        public override void HandleInput(InputManager input)
        {
            if (input == null) throw new ArgumentNullException("input");

            // Stores the previous pad state of the controlling player for the effect manager
            // before this frame's input is handled.
            effectManager.oldGamePadState = input.LastGamePadStates[(int)ControllingPlayer];
            int index = (int)ControllingPlayer;

            KeyboardState keyboardState = input.CurrentKeyboardStates[index];
            GamePadState gamePadState = input.CurrentGamePadStates[index];

            // This flag is true on the frame a gamepad that was connected is
            // found disconnected, which pauses the game.
            bool gamePadDisconnected = !gamePadState.IsConnected && input.GamePadWasConnected[index];

            // The cheat input opens the results screen at once without setting an end state; the
            // point totals are whatever the last LevelCompleted call computed.
            if (input.IsCheating(ControllingPlayer)) { GameEnded(); }

            // Only the controlling player's pause input or pad disconnect pauses the match; music
            // is paused before the pause screen is pushed.
            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                ScreenManager.bloom.Visible = false;
                SongManager.SetPlaybackMode(PlaybackMode.Pause);
                ScreenManager.AddScreen(new SkirmishPauseScreen(this, level.Description, true), ControllingPlayer);
            }
            else
            {
                ScreenManager.bloom.Visible = true;
                if (gameState == GameState.Intro)
                {
                    // ShowEntireLevel is turned off on every intro frame, and the Menu action ends
                    // the intro by moving both commanders onto their bases.
                    player.ShowEntireLevel = false;
                    if (input.IsActionTriggered(Actions.Menu, index))
                    {
                        gameState = GameState.Play;
                        player.SetPosition(basePositions[0]);
                        p2.SetPosition(basePositions[1]);
                    }
                }
                else
                {
                    // Both commanders receive the whole input manager plus the countdown seconds
                    // once play has started.
                    player.HandleInput(input, level, timeCountdown.Seconds);
                    p2.HandleInput(input, level, timeCountdown.Seconds);
                    ToggleDebug(input);

                    // The zoom target is forced to the minimum scale, then clamped to the range 0
                    // to 1, so a minimum of 1.3 becomes 1.0.
                    cameraTargetScale = cameraMinScale;
                    cameraTargetScale = MathHelper.Clamp(cameraTargetScale, 0, 1.0f);

                    // Pad vibration runs only when Session.Data.Army.Seeker equals 1.
                    if (Session.Data.Army.Seeker == 1)
                    {
                        Vibrate(input, index);
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // All drawing goes into renderTarget first so the finished frame can be copied, and
            // optionally shaken, at the end.
            ScreenManager.GraphicsDevice.SetRenderTarget(renderTarget);
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, backgroundColor, 0, 0);
            // Background
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, ViewTransformationMatrix());
            DrawBackground(spriteBatch);
            player.DrawZoneGlow(spriteBatch, level.Zones);
            p2.DrawZoneGlow(spriteBatch, level.Zones);
            // Scenery with a negative layer is drawn in this first batch, behind zones and
            // soldiers.
            for (int i = 0; i < level.Sceneries.Count; i++)
            {
                if (level.Sceneries[i].Layer < 0)
                {
                    level.Sceneries[i].Draw(spriteBatch);
                }
            }
            // The water
            spriteBatch.End();
            // This batch sorts back to front by layer depth, so the draw order below does not fix
            // the stacking on its own.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, ViewTransformationMatrix());
            if (level.World == "Beach")
            {
                effectManager.DrawWaves(spriteBatch);
            }
            // Zones
            foreach (Zone zone in level.Zones)
            {
                zone.Draw(gameTime, spriteBatch);
            }
            // Soldiers
            DrawPickUpSoldiers(gameTime);

            // Pick up beacon
            if (beacon!=null)
            {
                beacon.Draw(spriteBatch, false);
            }

            // If layer is equal to or greater than 0, draw after soldiers
            for (int i = 0; i < level.Sceneries.Count; i++)
            {
                if (level.Sceneries[i].Layer >= 0)
                {
                    level.Sceneries[i].Draw(spriteBatch);
                }
            }

            // Draw character(s)
            player.Draw(gameTime, spriteBatch, level.Zones);
            p2.Draw(gameTime, spriteBatch, level.Zones);

            // Draw pickup artifacts
            foreach (PickUp p in level.PickUps)
            {
                p.Draw(gameTime, spriteBatch);
                p.DrawArrow(gameTime, spriteBatch);
            }
            // Health bars
            foreach (Soldier s in ActiveCavemen())
            {
                // The break limits health bars to one per side: the first soldier overlapping that
                // side's commander.
                if (player.Intersects(s.BoundingRect))
                {
                    s.DrawHealthBar(spriteBatch);
                    break;
                }
            }
            foreach (Soldier s in ActiveAliens())
            {
                if (p2.Intersects(s.BoundingRect))
                {
                    s.DrawHealthBar(spriteBatch);
                    break;
                }
            }
            // Draw trails
            spriteBatch.End();
            // Effects are drawn between batches, after the world batch has ended.
            effectManager.DrawAll(spriteBatch, level.Id, world.ToString());

            // This batch has no view transform, so intro text, the HUD and overlays are placed in
            // screen space.
            spriteBatch.Begin();
            // Writing (i.e. mission strings)
            if (gameState == GameState.Intro)
            {
                DrawIntroduction(gameTime);
            }
            else
            {
                DrawHud(gameTime);
            }

            for (int i = 0; i < overlayStrings.Count; i++)
            {
                if (overlayStrings[i].CurrentTransition != TransitionState.End)
                {
                    overlayStrings[i].DrawText(spriteBatch, mediumFont);
                    // overlayTextures is read with the same index as overlayStrings, so it must be
                    // at least as long; entries whose transition has reached End are skipped.
                    overlayTextures[i].DrawTexture(spriteBatch);
                }
            }
            spriteBatch.End();
            // World space again, so cursors and the protected character's health bar follow the
            // camera.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, ViewTransformationMatrix());
            if (gameState != GameState.Intro)
            {
                player.DrawCursor(spriteBatch);
                p2.DrawCursor(spriteBatch);
            }
            switch (ProtectCharacter)
            {
                case ProtectCharacter.Arnie:
                    if (GetArnie() != null)
                    {
                        GetArnie().DrawHealthBar(spriteBatch);
                    }
                    break;
                case ProtectCharacter.Cornelious:
                    // Cornelious's bar is hidden once he is dead, while Arnie's shows whenever
                    // GetArnie returns a soldier.
                    if (GetCornelious() != null && GetCornelious().State != SoldierState.Dead)
                    {
                        GetCornelious().DrawHealthBar(spriteBatch);
                    }
                    break;
                default:
                    break;
            }
            spriteBatch.End();

            // Fade from black on start up
            if (TransitionPosition > 0)
            {
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
            }

            if (shake)
            {
                // The render target is unbound before its texture is drawn to the back buffer at
                // 1280x720; while shaking, the picture is offset by a random amount of up to about
                // 10 pixels in each direction.
                ScreenManager.GraphicsDevice.SetRenderTarget(null);
                SceneTexture = renderTarget;
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
                spriteBatch.Draw(SceneTexture, new Rectangle(Helper.Random.Next(-10, 10), Helper.Random.Next(-10, 10), 1280, 720), Color.White);
                spriteBatch.End();
            }
            else
            {
                ScreenManager.GraphicsDevice.SetRenderTarget(null);
                SceneTexture = renderTarget;
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
                spriteBatch.Draw(SceneTexture, new Rectangle(0, 0, 1280, 720), Color.White);
                spriteBatch.End();
            }
        }

        // Mission Text
        protected override void DrawHud(GameTime gameTime)
        {
            Vector2 top = new Vector2(Hud.Area.Center.X, Hud.Area.Top);
            string cavemenRem = soldiersRemaining[0].ToString();
            string alienRem = soldiersRemaining[1].ToString();
            if (hasKillCount)
            {
                // With a kill count goal, the alien figure becomes the kills still needed:
                // KillCount 30 with 12 player kills shows 18.
                int alienEnemyRemaining = level.KillCount - player.EnemyKillCount;
                alienRem = alienEnemyRemaining.ToString();
            }

            hud.Draw(spriteBatch, level.Zones, player.Position, cavemenRem, alienRem);
            // Draw the time remaining in mins and seconds
            if (hasTimeLimit)
            {
                string timerString;
                // Shows minutes and two-digit seconds, so 2 minutes 5 seconds reads "2:05".
                timerString = timeRemaining.Minutes.ToString("0") + ":" + timeRemaining.Seconds.ToString("00");

                Color timeColor;
                // Under WarningTime, the timer blinks between white on even and red on odd seconds.
                if (timeRemaining > WarningTime || timeRemaining.Seconds % 2 == 0)
                {
                    timeColor = Color.White;
                }
                else
                {
                    // Draw the time red when time is running out
                    timeColor = Color.Red;
                }
                // After the clock passes zero the components turn negative, which hides the timer.
                if (timeRemaining.Seconds >= 0 && timeRemaining.Minutes >= 0)
                {
                    Hud.DrawShadowedString(spriteBatch, Fonts.TitleFont, timerString, top, timeColor, Hud.GetTextOrigin(Fonts.TitleFont, timerString));
                }
            }
            if (timeCountdown.Seconds > 0)
            {
                DrawCountdown(spriteBatch, timeCountdown.Seconds);
            }
            // A separate warning appears during the last five whole seconds of a timed match.
            if (timeRemaining.Minutes == 0 && timeRemaining.Seconds > 0 && timeRemaining.Seconds <= 5 && hasTimeLimit)
            {
                DrawTimeRunningOut(timeRemaining.Seconds);
            }
        }

        protected override void DrawPickUpSoldiers(GameTime gameTime)
        {
            // Each counter runs across all zones of one side, so the value passed to DrawPickUp
            // starts at 1 and drops by 1 / MaxCapacity per soldier being collected: with capacity
            // 4 it is 1, 0.75, then 0.5.
            float cavemenCount = 0;
            float alienCount = 0;
            foreach (Zone z in level.Zones)
            {
                foreach (Soldier s in z.Soldiers[0])
                {
                    foreach (Destination d in player.Red.Destinations)
                    {
                        if (d.SoldierID == s.ID)
                        {
                            s.IsGettingPickedUp = true;
                        }
                    }
                    if (s.IsGettingPickedUp)
                    {
                        s.DrawPickUp(spriteBatch, gameTime, arrowDownTexture, 1 - cavemenCount);
                        cavemenCount += (1f / player.Red.MaxCapacity);
                    }
                    // The flag is cleared after that frame's drawing once the ship is idle or
                    // full, and a listed destination sets it again on the next frame.
                    if (player.Red.State == ShipState.Idle || player.Red.IsFull)
                    {
                        s.IsGettingPickedUp = false;
                    }
                }
                foreach (Soldier s in z.Soldiers[1])
                {
                    foreach (Destination d in p2.Red.Destinations)
                    {
                        if (d.SoldierID == s.ID)
                        {
                            s.IsGettingPickedUp = true;
                        }
                    }
                    if (s.IsGettingPickedUp)
                    {
                        s.DrawPickUp(spriteBatch, gameTime, arrowDownTexture, 1 - alienCount);
                        alienCount += (1f / p2.Red.MaxCapacity);
                    }
                    if (p2.Red.State == ShipState.Idle || p2.Red.IsFull)
                    {
                        s.IsGettingPickedUp = false;
                    }
                }
            }
        }

        protected override void CalculateSoldiersRemaining()
        {
            // Counters are reset first because they are rebuilt in full on each call.
            soldiersInZones[0] = 0;
            soldiersInZones[1] = 0;
            soldiersInShips[0] = 0;
            soldiersInShips[1] = 0;

            // Zone soldiers
            for (int i = 0; i < level.Zones.Count; i++)
            {
                soldiersInZones[0] += level.Zones[i].Soldiers[0].Count;
                soldiersInZones[1] += level.Zones[i].Soldiers[1].Count;
            }

            // Ship soldiers
            if (player.Ships[0].Soldiers.Count > 0)
            {
                soldiersInShips[0] += player.Ships[0].Soldiers.Count;
            }
            if (player.Ships[3].Soldiers.Count > 0)
            {
                soldiersInShips[0] += player.Ships[3].Soldiers.Count;
            }

            if (p2.Ships[0].Soldiers.Count > 0)
            {
                soldiersInShips[1] += p2.Ships[0].Soldiers.Count;
            }
            if (p2.Ships[3].Soldiers.Count > 0)
            {
                soldiersInShips[1] += p2.Ships[3].Soldiers.Count;
            }

            // Each side's total is its commander's soldiers plus ship and zone soldiers, the same
            // sources that ActiveAliens gathers for side 1.
            soldiersRemaining[0] = player.Soldiers.Count + soldiersInShips[0] + soldiersInZones[0];
            soldiersRemaining[1] = p2.Soldiers.Count + soldiersInShips[1] + soldiersInZones[1];
        }

        protected override List<Soldier> ActiveAliens()
        {
            // A new list is built on each call, so LevelCompleted's several calls during a
            // timed-out tie each rebuild it.
            List<Soldier> enemies = new List<Soldier>();
            foreach (Zone z in level.Zones)
            {
                foreach (Soldier s in z.Soldiers[1])
                {
                    enemies.Add(s);
                }
            }
            foreach (Soldier s in p2.Soldiers)
            {
                enemies.Add(s);
            }
            foreach (Soldier s in p2.Ships[0].Soldiers)
            {
                enemies.Add(s);
            }
            foreach (Soldier s in p2.Ships[3].Soldiers)
            {
                enemies.Add(s);
            }
            return enemies;
        }
    }
}
