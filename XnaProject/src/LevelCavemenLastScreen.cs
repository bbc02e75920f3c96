/*
 * Runs one level in which the player's cavemen move along a fixed graph of path nodes against an
 * alien side, using state and helpers inherited from LevelScreen. LoadContent has to run first. It
 * loads the base level, then LoadPath takes the level's nodes and builds the adjacency lists that
 * both sides' FindPath calls read on every update. UpdateGame advances the timers, characters,
 * zones, village rule, awards and audio each frame, then finishes with LevelCompleted, which
 * combines UpdateSharedRules with the protected-character checks into a win or a loss. Draw
 * renders the world into a render target in several sprite batches, then draws the HUD, overlays
 * and cursor on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework.Media;

using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// Level screen whose path graph, village rule and end condition are specific to this level;
    /// the rest comes from LevelScreen.
    /// </summary>
    public class LevelCavemenLastScreen : LevelScreen
    {
        #region Variables
        /// <summary>
        /// Loaded in LoadContent and used here only by DrawDebugNode, to mark each path node with a
        /// small square.
        /// </summary>
        private Texture2D blackTexture;

        Rectangle playerBase = new Rectangle();
        /// <summary>
        /// Spans the level's full screen size from the origin; built in LoadContent and handed to
        /// the land-mine turret updates.
        /// </summary>
        Rectangle screenBounds = new Rectangle();

        /// <summary>
        /// Returns the last path node as set by LoadPath; before LoadContent runs it is
        /// Vector2.Zero.
        /// </summary>
        public Vector2 FinalNode
        {
            get { return finalNode; }
            set { finalNode = value; }
        }
        #region Path
        /// <summary>
        /// Node IDs used throughout are indices into this list; LoadPath replaces it with the
        /// level's own list.
        /// </summary>
        List<Vector2> pathNodes = new List<Vector2>();
        /// <summary>
        /// Adjacency lists indexed by node ID: pathConnections[i] holds the IDs of the nodes
        /// directly reachable from node i.
        /// </summary>
        List<List<int>> pathConnections = new List<List<int>>();

        Vector2 finalNode = Vector2.Zero;
        #endregion
        #endregion

        #region Initialize

        #region Constructor
        /// <summary>
        /// Constructs a new gameplay screen. See the LevelScreen
        /// class for details about the construction process.
        /// </summary>
        /// <param name="filePath">The path of the level file.</param>
        public LevelCavemenLastScreen(string filePath)
            : base(filePath)
        { 
        }

        /// <summary>
        /// Same as the other constructor, but also passes a soldier count through to the base
        /// class.
        /// </summary>
        public LevelCavemenLastScreen(string filePath, int numSoldiers)
            : base(filePath, numSoldiers)
        {
        }
        #endregion

        /// <summary>
        /// This method is used to load the content.
        /// </summary>
        public override void LoadContent()
        {
            // The base load runs before anything below reads level, player or enemy.
            base.LoadContent();

            // The path must exist before the zones are given node IDs and before the enemy
            // position is taken from the last node.
            LoadPath();

            screenBounds = new Rectangle(0, 0, (int)level.ScreenSize.X, (int)level.ScreenSize.Y);

            blackTexture = content.Load<Texture2D>("Textures/black");
            // Each zone resolves its node IDs against the same list that the pathfinding uses.
            foreach (Zone zone in level.Zones)
            {
                zone.GetNodeID(pathNodes);
            }
            // The enemy position is the last path node, which is the same point LoadPath stores in
            // finalNode.
            player.SetEnemyPosition(level.PathNodes[level.PathNodes.Count - 1]);


            playerBase = new Rectangle(2, 1020, 264, 308);

            // Setup the render target
            PresentationParameters pp = ScreenManager.GraphicsDevice.PresentationParameters;
            // Draw renders into this target at back-buffer size with no depth buffer, so draw
            // order and sprite sorting alone decide overlap.
            renderTarget = new RenderTarget2D(ScreenManager.GraphicsDevice,
                    pp.BackBufferWidth,
                    pp.BackBufferHeight,
                    false,
                    ScreenManager.GraphicsDevice.DisplayMode.Format, DepthFormat.None);
        }

        /// <summary>
        /// Must be called after the level is loaded, because it indexes the last node; an empty
        /// PathNodes list would throw ArgumentOutOfRangeException.
        /// </summary>
        public void LoadPath()
        {
            // Assigns a reference rather than copying, so pathNodes and level.PathNodes are the
            // same list object.
            pathNodes = level.PathNodes;
            finalNode = pathNodes[pathNodes.Count - 1];

            player.LoadPathNodes(pathNodes);
            enemy.LoadPathNodes(pathNodes);

            // The graph is hard-coded for thirteen nodes with IDs 0 to 12, and these IDs index the
            // level's node list in order.
            for (int i = 0; i < 13; i++)
            {
                pathConnections.Add(new List<int>());
            }

            // Every link below appears in both nodes' lists (0 lists 1 and 1 lists 0, and so on),
            // so soldiers can travel any edge in either direction.
            pathConnections[0].Add(1);
            pathConnections[0].Add(2);

            pathConnections[1].Add(0);
            pathConnections[1].Add(9);

            pathConnections[2].Add(0);
            pathConnections[2].Add(3);
            pathConnections[2].Add(8);

            pathConnections[3].Add(2);
            pathConnections[3].Add(4);
            pathConnections[3].Add(11);

            pathConnections[4].Add(3);
            pathConnections[4].Add(11);
            
            // Node 5 has a single neighbour, node 12, so it is a dead end of the graph.
            pathConnections[5].Add(12);

            pathConnections[6].Add(7);
            pathConnections[6].Add(12);

            pathConnections[7].Add(6);
            pathConnections[7].Add(9);

            pathConnections[8].Add(9);
            pathConnections[8].Add(2);
            pathConnections[8].Add(10);

            pathConnections[9].Add(1);
            pathConnections[9].Add(7);
            pathConnections[9].Add(8);


            pathConnections[10].Add(8);
            pathConnections[10].Add(11);
            pathConnections[10].Add(12);

            pathConnections[11].Add(3);
            pathConnections[11].Add(4);
            pathConnections[11].Add(10);

            pathConnections[12].Add(10);
            pathConnections[12].Add(5);
            pathConnections[12].Add(6);
            
        }


        #endregion

        #region Update
        /// <summary>
        /// Updates the state of the game.
        /// </summary>
        protected override void UpdateGame(GameTime gameTime)
        {
            // timeCountdown is a start-up countdown. While it holds at least one second it ticks
            // down and is clamped at zero; once it falls below one second, timeRemaining starts to
            // fall instead. Example: a 3.5 s countdown runs for about 2.5 s before timeRemaining
            // moves.
            if (timeCountdown.TotalSeconds < 1)
            {
                timeRemaining -= gameTime.ElapsedGameTime;
            }
            else
            {
                timeCountdown -= gameTime.ElapsedGameTime;
                if (timeCountdown < TimeSpan.Zero)
                    timeCountdown = TimeSpan.Zero;
            }


            // Captured before the characters and zones update, so that UpdateAwards can compare
            // them with this frame's results.
            int prevArmySize = soldiersRemaining[(int)PlayerIndex.Two];
            int prevNrOfBases = GetNumberOfBases((int)PlayerIndex.One);

            #region Characters

            // Both sides plan routes on the same node graph before they move; the bool argument
            // tells each update whether the countdown is under one second.
            player.FindPath(level, pathNodes, pathConnections);
            player.UpdateCavemen(gameTime, level, timeCountdown.TotalSeconds < 1);

            enemy.FindPath(level, pathNodes, pathConnections);
            enemy.UpdateAliens(gameTime, level, timeCountdown.TotalSeconds < 1, ActiveAliens().Count);

            // Cavemen standing still on node 0 gain one ammo and one health per update up to their
            // maximums. IsRefreshing stays true while health is rising; for example, health 8 of
            // 10 takes two updates and turns false on the third.
            foreach (Soldier soldier in player.Soldiers)
            {
                if (soldier.CurrentNodeID == 0 && !soldier.IsMoving)
                {
                    if (soldier.Ammo < soldier.MaxAmmo)
                    {
                        soldier.Ammo += 1;
                    }
                    if (soldier.Health < soldier.MaxHealth)
                    {
                        soldier.Health += 1;
                        soldier.IsRefreshing = true;
                    }
                    else
                    {
                        soldier.IsRefreshing = false;
                    }
                }
            }
            #endregion

            #region Zones
            foreach (Zone zone in level.Zones)
            {
                zone.Update(gameTime, player.ClonedArnie);

                // Called after zone.Update, so refreshing works on the zone state from this frame.
                RefreshSoldiers(zone);

                // Aliens in this zone that are dead or dying and carry a pick-up drop it.
                foreach (Soldier soldier in zone.Soldiers[(int)PlayerIndex.Two])
                {
                    if (soldier.PickUp != null && soldier.IsDeadOrDying)
                    {
                        DropItem(soldier);
                    }
                }

                // Only land-mine bases run the turret update, which receives the zone's control
                // points, the active cavemen and the screen bounds.
                if (zone.BaseBuild == Base.LandMine) // Case: Land Mine
                {
                    zone.BaseArea.UpdateTurret(gameTime, zone.ControlPoints, ActiveCavemen(), screenBounds);
                }
            }
            #endregion

            #region Village 1
            // The zone at index 1 gets a build rule. While the player holds fewer than all zones
            // but one, "Arnie" is kept on its CannotBuild list, and the Count check means it is
            // added only once. With 6 zones, capturing 5 clears the list.
            if (GetCapturedZones((int)PlayerIndex.One) >= level.Zones.Count - 1)
            {
                level.Zones[(int)PlayerIndex.Two].CannotBuild.Clear();
            }
            else
            {
                if (level.Zones[(int)PlayerIndex.Two].CannotBuild.Count == 0)
                {
                    level.Zones[(int)PlayerIndex.Two].CannotBuild.Add("Arnie");
                }
            }

            #endregion

            #region Rumble
            // The shake range equals the number of zones captured; this method only ever turns
            // shake on.
            shakeRange = GetCapturedZones((int)PlayerIndex.One);
            if (shakeRange > 0)
            {
                shake = true;
            }
            #endregion

            #region HUD
            hud.Update(level.Zones);
            #endregion

            #region Soldiers Remaning
            CalculateSoldiersRemaining();
            #endregion
            
            #region Medals
            // Receives the pre-update army size and base count taken at the top of this method.
            UpdateAwards(prevArmySize, prevNrOfBases);
            #endregion

            #region Horde
            UpdateHorde();
            #endregion

            #region Soldiers Remaning
            CalculateSoldiersRemaining();
            #endregion

            #region Time-up
            // Time-up effects run only once IsTimeUp reports true.
            if (IsTimeUp())
            {
                UpdateTimeUp(gameTime);
            }
            #endregion

            #region Pick Up
            UpdatePickUps(gameTime);
            #endregion

            #region Audio
            UpdateAudio(gameTime);
            #endregion

            #region Camera
            UpdateCamera(gameTime);
            #endregion

            #region Level Complete
            // Runs last, so the win and loss checks see everything updated this frame.
            LevelCompleted();
            #endregion

        }

        /// <summary>
        /// Chooses a bloom preset from the Seconds component of the clock. That component is 0 when
        /// the clock hits zero and goes negative once timeRemaining falls below zero; at -2 or
        /// lower (for example -2.5 s) the second preset replaces the first.
        /// </summary>
        protected override void UpdateTimeUp(GameTime gameTime)
        {
            #region Red-Out

            if (timeRemaining.Seconds == 0)
            {
                ScreenManager.bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[6];
            }
            
            if (timeRemaining.Seconds <= -2)
            {
                ScreenManager.bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[5];
            }
            
            #endregion
        }

        /// <summary>
        /// UpdateSharedRules sets a provisional state first; losing the protected character then
        /// forces a loss, even when the shared rules chose a win.
        /// </summary>
        protected override void LevelCompleted()
        {
            UpdateSharedRules();

            switch (protectCharacter)
            {
                case ProtectCharacter.Arnie:
                    if (!ActiveArnie())
                    {
                        gameState = GameState.Lose;
                        endingText = colinDiedString;
                    }
                    break;
                case ProtectCharacter.Cornelius:
                    if (!ActiveElder())
                    {
                        gameState = GameState.Lose;
                        endingText = corneliusDiedString;
                    }
                    break;
                default:
                    break;
            }
            switch (gameState)
            {
                case GameState.Lose:
                    GameLost(endingText);
                    break;
                case GameState.Win:
                    // When an item hunt is set, a win ends the level only on a frame where the
                    // player holds that pick-up; otherwise GameWon is not called that frame.
                    if (level.ItemHunt != "" && level.ItemHunt != null)
                    {
                        if (player.FindPickUp(level.ItemHunt))
                        {
                            GameWon("You found the " + level.ItemHunt + " and\n" + endingText);
                        }
                    }
                    else
                    {
                        GameWon(endingText);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Checks run in order and a later match overwrites an earlier result.
        /// </summary>
        protected override void UpdateSharedRules()
        {
            // AllHumansDefeated is a loss, but any later rule that matches can still replace it.
            if (AllHumansDefeated)
            {
                gameState = GameState.Lose;
                endingText = cavemenDefeatedString;
            }

            if (AllControlWithHumans)
            {
                gameState = GameState.Win;
                endingText = "All alien bases have been obliterated!";
            }

            // Running out of time is a loss only under the Scoretime rule when the level has a
            // time limit.
            if (hasTimeLimit && timeRemaining <= TimeSpan.Zero && gameRule == GameRules.Scoretime)
            {
                gameState = GameState.Lose;
                endingText = "Too slow";
            }

            // A KillCount of zero turns the kill target off.
            if (level.KillCount > 0 && player.EnemyKillCount >= level.KillCount)
            {
                gameState = GameState.Win;
                endingText = hordeKillString;
            }
            
            // Reaching the end is checked last, so it overrides an earlier time-out loss; the
            // defeat guard stops it from winning when every caveman is gone.
            if (HasReachedEnd() && !AllHumansDefeated)
            {
                gameState = GameState.Win;
                endingText = player.Soldiers.Count.ToString() + " have survived the alien's defenses";
            }
            
            // Excitement is reset whenever the state is an ending, including one left from an
            // earlier frame.
            if (gameState == GameState.Lose || gameState == GameState.Win)
            {
                excitementLevel = 0;
            }
        }

        #endregion

        #region HandleInput
        /// <summary>
        /// Responds to user input during the level.
        /// </summary>
        public override void HandleInput(InputManager input)
        {
         
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            // A pad that was connected and no longer is gets treated the same as a pause request.
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                SongManager.SetPlaybackMode(PlaybackMode.Invalid);
                ScreenManager.AddScreen(new PauseGameScreen(this, level.Description),
                                                           ControllingPlayer);
                return;
            }
            // During the intro, only Select is handled. It starts play and moves the player to the
            // first base position, and no other input is read until then.
            if (gameState == GameState.Starting)
            {
                player.ShowEntireLevel = false;
                if (input.IsActionTriggered(Actions.SelectPressed, playerIndex))
                {
                    gameState = GameState.Playing;
                    player.SetPosition(basePositions[0]);
                }
                return;
            }

            // The countdown is passed as whole seconds, truncated toward zero.
            player.HandleInputCavemen(input, level, (int)timeCountdown.TotalSeconds);
            HandleInputCamera(input, playerIndex);
            ToggleDebug(input);                 

            if (Session.Data.Army.Seeker == 1) // Case: SEEKER
            {
                Vibrate(input, playerIndex);
            }

            // While the protected character is dying, the player position is moved onto it every
            // update, before its death is turned into a loss.
            if (protectCharacter == ProtectCharacter.Arnie)
            {
                if (IsArnieDying())
                {
                    player.SetPosition(GetArnie().Position);
                }
            }

            if (protectCharacter == ProtectCharacter.Cornelius)
            {
                if (IsCorneliousDying())
                {
                    player.SetPosition(GetCornelious().Position);
                }
            }
        }
        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            // The world is drawn into renderTarget in layered passes. The Deferred pass draws
            // background, zone glow and sceneries with Layer below 0 in call order; the later
            // BackToFront pass sorts its sprites by depth.
            ScreenManager.GraphicsDevice.SetRenderTarget(renderTarget);
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, backgroundColor, 0, 0);

            // Start in Some Mode
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, ViewTransformationMatrix());

            #region Draw Background
            DrawBackground(spriteBatch);
            #endregion
            
            #region Zone Glow
            player.DrawZoneGlow(spriteBatch, level.Zones);
            #endregion
            
            #region Draw Sceneries
            // Negative layers are drawn first, behind everything in the sorted pass.
            foreach (Scenery scenery in level.Sceneries)
            {
                if (scenery.Layer < 0)
                {
                    scenery.Draw(spriteBatch);
                }
            }
            #endregion

            // End in Some Mode
            spriteBatch.End();

            // Start in some mode
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, ViewTransformationMatrix());

            #region ReDraw Zones
            // In BackToFront mode, overlap follows the layer depth given by each draw call, not
            // the order of the loops below.
            foreach (Zone zone in level.Zones)
            {
                zone.Draw(gameTime, spriteBatch); 
            }
            #endregion

            #region Draw Sceneries
            foreach (Scenery scenery in level.Sceneries)
            {
                if (scenery.Layer == 0)
                {
                    scenery.Draw(spriteBatch);
                }
            }
            #endregion

            #region Draw Characters

            player.DrawWithoutShips(spriteBatch);
            enemy.DrawWithoutShips(spriteBatch);
            #endregion

            #region Draw Sceneries
            foreach (Scenery scenery in level.Sceneries)
            {
                if (scenery.Layer == 1)
                {
                    scenery.Draw(spriteBatch);
                }
            }

            // This pass draws the sceneries above layer 1, which the passes before leave out.
            foreach (Scenery scenery in level.Sceneries)
            {
                if (scenery.Layer > 1)
                {
                    scenery.Draw(spriteBatch);
                }
            }
            #endregion

            #region Draw Pickups
            foreach (PickUp pickUp in level.PickUps)
            {
                pickUp.Draw(gameTime, spriteBatch); 
                pickUp.DrawArrow(gameTime, spriteBatch);
            }
            #endregion
            
            #region Draw Health Bar
            // Only the first active caveman that player.Intersects reports gets a health bar.
            foreach (Soldier soldier in ActiveCavemen())
            {
                if (player.Intersects(soldier.BoundingRect))
                {
                    soldier.DrawHealthBar(spriteBatch);
                    break;
                }
            }

            #endregion

            // End in some mode
            spriteBatch.End();

            // Particles
            effectManager.DrawAll(spriteBatch, level.Id, world.ToString());

            // Start in screen mode
            spriteBatch.Begin();

            #region Draw Hud or Introduction
            // The HUD replaces the introduction once play has started.
            if (gameState == GameState.Starting)
            {
                DrawIntroduction(gameTime);
            }
            else
            {
                DrawHud(gameTime);
            }
            #endregion

            #region Draw Overlay
            // overlayStrings and overlayTextures are paired by index, so overlayTextures needs at
            // least as many entries as overlayStrings.
            for (int i = 0; i < overlayStrings.Count; i++)
            {
                if (overlayStrings[i].CurrentTransition != TransitionState.TransitionOff)
                {
                    overlayStrings[i].DrawText(spriteBatch, mediumFont);
                    overlayTextures[i].DrawTexture(spriteBatch);
                }
            } 
            #endregion

            // End in screen mode
            spriteBatch.End();

            // Start in some mode
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, ViewTransformationMatrix());

            player.InputWheel.Draw(spriteBatch);

            if (gameState != GameState.Starting)
            {
                player.DrawCursor(spriteBatch);
            }

            // Shows the protected character's health bar; Cornelius's bar is hidden once he is
            // dead.
            switch (ProtectCharacter)
            {
                case ProtectCharacter.Arnie:
                    if (GetArnie() != null)
                    {
                        GetArnie().DrawHealthBar(spriteBatch);
                    }
                    break;
                case ProtectCharacter.Cornelius:
                    if (GetCornelious() != null)
                    {
                        if (GetCornelious().State != SoldierState.Dead)
                        {
                            GetCornelious().DrawHealthBar(spriteBatch);
                        }
                    }
                    break;
            }

            // Aliens carrying a pick-up show health bars whether they are in the enemy's list or
            // in a zone's alien list.
            foreach (Soldier alien in enemy.Soldiers)
            {
                if (alien.HasPickUp)
                {
                    alien.DrawHealthBar(spriteBatch);
                }
            }

            foreach (Zone zone in level.Zones)
            {
                foreach (Soldier alien in zone.Soldiers[(int)PlayerIndex.Two])
                {
                    if (alien.HasPickUp)
                    {
                        alien.DrawHealthBar(spriteBatch);
                    }
                }            
            }

            // End in some mode
            spriteBatch.End();

            #region Fade When Transition

            // Fades toward black while the screen is transitioning, scaled by TransitionAlpha.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
            #endregion
            
            #region Screen-Shake

            // Shake runs after all drawing for the frame.
            ScreenShake();

            #endregion
        }

        /// <summary>
        /// Formats the clock as m:ss, for example 1:05. It is white above WarningTime; at or below
        /// that it is white only when TotalSeconds is an exact multiple of two and red otherwise.
        /// Nothing is drawn once either component is negative.
        /// </summary>
        private void DrawCurrentScore(SpriteBatch spriteBatch)
        {
            string timeBoard;
            if (hasTimeLimit)
            {
                #region Draw Time Seconds
                timeBoard = timeRemaining.Minutes.ToString("0") + ":" +
                            timeRemaining.Seconds.ToString("00");
                Color color = timeRemaining > WarningTime ||
                              timeRemaining.TotalSeconds % 2 == 0
                            ? Color.White : Color.Red;

                if (timeRemaining.Seconds >= 0 && timeRemaining.Minutes >= 0)
                {
                    Hud.DrawShadowedString(spriteBatch, Fonts.HudFont, timeBoard,
                        Hud.TopCenter, color, Hud.GetTextOrigin(Fonts.HudFont, timeBoard)); 
                }
                #endregion
            }
        }

        /// <summary>
        /// Writes the path state of the first caveman under the player's cursor at the top-left
        /// corner; charId is that caveman's index in player.Soldiers.
        /// </summary>
        private void DrawDebug(SpriteBatch spriteBatch)
        {
            #region Draw Debug
            int charId = -1;
            string debugString;
            float nX, nY, tX, tY, pX, pY;
            int currentNode, nextNode;
            foreach (Soldier cavemen in player.Soldiers)
            {
                charId++;

                if (player.Intersects(cavemen.BoundingRect))
                {
                    #region Initialize
                    nX = cavemen.NextPosition.X;
                    nY = cavemen.NextPosition.Y;

                    tX = cavemen.TargetPosition.X;
                    tY = cavemen.TargetPosition.Y;

                    pX = cavemen.Position.X;
                    pY = cavemen.Position.Y;

                    currentNode = cavemen.CurrentNodeID;
                    nextNode = cavemen.NextNodeID;
                    #endregion

                    debugString = "Soldier ID: " + charId.ToString() +
                                  "\nNode ID: " + currentNode.ToString() +
                                  "\nNext ID: " + nextNode.ToString() +
                                  "\n\nCurrent Position: (" + pX.ToString() + ", " + pY.ToString() + ")" +
                                  "\nTarget Position: (" + tX.ToString() + ", " + tY.ToString() + ")" +
                                  "\nZone Target Pos: (" + nX.ToString() + ", " + nY.ToString() + ")";

                    spriteBatch.DrawString(smallFont, debugString,
                                            Vector2.Zero, Color.White);
                    break;
                }
            }
            #endregion
        }   

        /// <summary>
        /// Labels each node with its ID, meaning its index in pathNodes, 10 pixels above a 10 by 10
        /// black square at the node's position.
        /// </summary>
        private void DrawDebugNode(SpriteBatch spriteBatch)
        {

            int i = 0;
            foreach (Vector2 node in pathNodes)
            {
                Rectangle nodeRect = new Rectangle((int)node.X, (int)node.Y, 10, 10);
                Vector2 pos = new Vector2(node.X, node.Y - 10);
                spriteBatch.DrawString(smallFont, i.ToString(), pos, Color.Black);
                spriteBatch.Draw(blackTexture, nodeRect, Color.Black);
                i++;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Passes pathNodes.Count as the node ID and returns true when the number of soldiers on it
        /// equals the active caveman count, for example 4 of 4.
        /// </summary>
        protected override bool HasReachedEnd()
        {
            int nrOnLastNode = player.NrOfSoldiersOnNode(pathNodes.Count);
            if (nrOnLastNode == ActiveCavemen().Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a score string such as "3 of 5", using the same node ID as HasReachedEnd.
        /// </summary>
        public string GetCurrentScore()
        {
            int nrOnLastNode = player.NrOfSoldiersOnNode(pathNodes.Count);
            return nrOnLastNode.ToString() + " of " + ActiveCavemen().Count.ToString();
        }


        #endregion
    }
}
