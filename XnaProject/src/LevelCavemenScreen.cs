/*
 * Runs one level in which the player steers cavemen along the level's chain of path nodes towards
 * the last node, past zones that can hold stun turrets. LoadContent must run before any update or
 * draw: it fills pathNodes from the level, hands that list to the player and every zone, and on
 * level 17 creates the Cornelious speaker that the intro, input and draw code all test for. After
 * the intro, HandleInput moves the screen into the game state, and each UpdateGame pass then runs
 * the countdown and clock, cavemen, zones, counts, awards, horde, pickups, audio and camera before
 * checking for completion. UpdateSharedRules turns counts and flags into a win or loss. Draw
 * renders the world in several sprite batches, then screen-space HUD and text, then cursor and
 * health bars on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using XnaLibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace XnaProject
{
    public class LevelCavemenScreen : LevelScreen
    {
        #region Fields

        /// <summary>
        /// Holds one separate copy of the Arnie idle animation for each player soldier, filled in
        /// CreateWorld.
        /// </summary>
        private List<Animation> sprites;
        /// <summary>
        /// Lines the Cornelious speaker says, in this order, during the intro; only used when the
        /// level id is 17. Line breaks inside a line are embedded as \n.
        /// </summary>
        private List<string> corneliousScript;

        /// <summary>
        /// Covers the level from (0,0) to the level's screen size once LoadContent has run, and is
        /// passed to stun turrets as their bounds.
        /// </summary>
        private Rectangle screenBounds;

        /// <summary>
        /// After LoadPath this is the level's own PathNodes list, not a copy, so its last entry is
        /// the goal node.
        /// </summary>
        private List<Vector2> pathNodes;
        private Vector2 finalNode;
        /// <summary>
        /// Drawn as the 10 by 10 node markers in DrawDebugNode.
        /// </summary>
        private Texture2D blackTexture;

        #endregion

        #region Properties
        public Vector2 FinalNode { get { return finalNode; } set { finalNode = value; } }
        #endregion

        #region Initialisation
        
        /// <summary>
        /// Both constructors build the same script and an empty path; the path is only filled when
        /// LoadContent calls LoadPath, so pathNodes is empty until then.
        /// </summary>
        public LevelCavemenScreen(string filePath) : base(filePath)
        {
            sprites = new List<Animation>();

            corneliousScript = new List<string>();
            corneliousScript.Add("We're coming close to the end...");
            corneliousScript.Add("No more pterodactyls means\n we need a different strategy");
            corneliousScript.Add("The aliens have used some un-earthly magic that\nre-energises soldiers when they have control on a zone");
            corneliousScript.Add("You will have to use this to\ngive health to your soldiers");
            corneliousScript.Add("You can still send and remove cavemen\nin the same manner");
            corneliousScript.Add("However you will have to make do with the rocks you have\nsince our yellow pterodactyl is not here");
            corneliousScript.Add("Get all of your cavemen past the alien's last defense lines");
            corneliousScript.Add("I know you can do it!");

            screenBounds = new Rectangle();   

            pathNodes = new List<Vector2>();
            finalNode = Vector2.Zero;
        }

        /// <summary>
        /// Differs from the other constructor only in passing numSoldiers on to the base screen.
        /// </summary>
        public LevelCavemenScreen(string filePath, int numSoldiers)
            : base(filePath, numSoldiers)
        {
            sprites = new List<Animation>();

            corneliousScript = new List<string>();
            corneliousScript.Add("We're coming close to the end...");
            corneliousScript.Add("No more pterodactyls means\n we need a different strategy");
            corneliousScript.Add("The aliens have used some un-earthly magic that\nre-energises soldiers when they have control on a zone");
            corneliousScript.Add("You will have to use this to\ngive health to your soldiers");
            corneliousScript.Add("You can still send and remove cavemen\nin the same manner");
            corneliousScript.Add("However you will have to make do with the rocks you have\nsince our yellow pterodactyl is not here");
            corneliousScript.Add("Get all of your cavemen past the alien's last defense lines");
            corneliousScript.Add("I know you can do it!");

            screenBounds = new Rectangle();

            pathNodes = new List<Vector2>();
            finalNode = Vector2.Zero;
        }

        #endregion

        #region Load Content

        public override void LoadContent()
        {
            base.LoadContent();
            // LoadPath runs first so every zone below receives the level's node list and not the
            // empty one from the constructor.
            LoadPath();

            screenBounds = new Rectangle(0, 0, (int)level.ScreenSize.X, (int)level.ScreenSize.Y);

            blackTexture = content.Load<Texture2D>("Textures/black");

            foreach (Zone zone in level.Zones)
            {
                zone.GetNodeID(pathNodes);                
            }

            // The last path node, the same point as finalNode, is passed to SetEnemyPosition.
            player.SetEnemyPosition(level.PathNodes[level.PathNodes.Count - 1]);


            // Only level 17 creates cornelious; the level-17 checks in UpdateIntro, HandleInput
            // and Draw depend on it being set here.
            if (level.Id == 17)
            {
                cornelious = new Speaker(SpeakingCharacter.Cornelious, SpeakingPosition.Left, corneliousScript, true);
                cornelious.LoadContent(content);
            }            
        }

        /// <summary>
        /// Shares the level's node list and takes its last entry as the goal. An empty PathNodes
        /// list would make the index -1 and the List indexer would throw.
        /// </summary>
        public void LoadPath()
        {
            //Path
            pathNodes = level.PathNodes;
            finalNode = pathNodes[pathNodes.Count - 1];

            player.LoadPathNodes(pathNodes);
        }

        protected override void CreateWorld()
        {
            base.CreateWorld();

            // The animation is loaded once and cloned per soldier, so each soldier gets its own
            // Animation object instead of sharing one instance.
            Animation idle = content.Load<SoldierAnimation>("Characters/Arnie").Idle;

            foreach (Soldier soldier in player.Soldiers)
            {
                Animation idleClone = new Animation();
                idleClone.Clone(idle);
                sprites.Add(idleClone);
            }
        }
        #endregion

        #region Update

        protected override void UpdateGame(GameTime gameTime)
        {
            // Seconds is only the seconds part of the TimeSpan, so with 0.4 s left it is already 0
            // and the level clock starts. Until then only the countdown runs, and it is clamped so
            // it never goes below zero.
            if (timeCountdown.Seconds <= 0)
            {
                timeRemaining -= gameTime.ElapsedGameTime;
            }
            else
            {
                timeCountdown -= gameTime.ElapsedGameTime;

                if (timeCountdown < TimeSpan.Zero)
                    timeCountdown = TimeSpan.Zero;
            }

            // Store the current soldiers remaining so we can check it
            // after update for any changes.
            int previousSoldierCount = soldiersRemaining[1];
            // Both counts are taken before anything moves, so UpdateAwards can compare them with
            // the values left after this pass.
            int previousZoneCount = GetNumberOfBases(0);
            /************************* UPDATE CAVEMEN ********************************/

            player.FollowPath(level, pathNodes);
            // The last argument uses the same zero-seconds test that starts the level clock, so
            // both sides are told at the same moment that play has begun.
            player.UpdateCavemen(gameTime, level, timeCountdown.Seconds <= 0);
            enemy.UpdateCavemen(gameTime, level, timeCountdown.Seconds <= 0);


            /************************* UPDATE ZONES ********************************/

            foreach (Zone zone in level.Zones)
            {
                zone.Update(gameTime, player.ClonedArnie, player.NrOfSoldiersHeadingTowardsAllZone());
                RefreshSoldiers(zone);

                //if the soldiers in a zone are dying and have a pickup, drop it at their feet

                foreach (Soldier daSoldier in zone.Soldiers[1])
                    if (daSoldier.PickUp != null)
                    {
                        // A zone soldier in the index 1 list that is dead or dying drops its
                        // pickup where it stands.
                        if (daSoldier.IsDeadOrDying)
                        {
                            DropItem(daSoldier);
                        }
                    }
                // Only zones whose built base is Stun run a turret, given the zone's control
                // points, the active cavemen and the level bounds.
                if (zone.BaseBuild == Base.Stun)
                {
                    zone.BaseArea.UpdateTurret(gameTime, zone.ControlPoints, ActiveCavemen(), screenBounds);
                }
            }

            hud.Update(level.Zones);

            // Counts are refreshed here so UpdateAwards sees this pass's losses, and again after
            // UpdateHorde so later steps see any change it made.
            CalculateSoldiersRemaining();

            UpdateAwards(previousSoldierCount, previousZoneCount);

            UpdateHorde();
            CalculateSoldiersRemaining();

            UpdatePickUps(gameTime);

            // Check after we have updated everything, to see if the state of the game has
            // changed.
       
            UpdateAudio(gameTime);

            UpdateCamera(gameTime);
            // LevelCompleted runs last, so it judges the state after every other update in this
            // pass.
            LevelCompleted();
        }

        protected override void UpdateIntro(GameTime gameTime)
        {
            // The speaker only advances while it is active on level 17; the base intro logic runs
            // on every level.
            if (level.Id == 17 && cornelious.IsActive)
            {
                cornelious.Update();
            }

            base.UpdateIntro(gameTime);
        }

        /// <summary>
        /// Each check can overwrite gameState and endingText, so the last one that holds wins:
        /// reaching the end beats a kill-count win, and both beat the two losses. For example, if
        /// every zone is held by aliens but all active cavemen are on the end node, the result is
        /// NextLevel.
        /// </summary>
        protected override void UpdateSharedRules()
        {
            if (AllHumansDefeated)
            {
                this.gameState = GameState.Lost;
                endingText = this.cavemenDefeatedString;
            }

            if (AllControlWithAliens)
            {
                this.gameState = GameState.Lost;
                endingText = this.beaconsCreatedString;
            }
            // A KillCount of 0 turns off the kill-count win.
            if (level.KillCount > 0 && player.EnemyKillCount >= level.KillCount)
            {
                this.gameState = GameState.NextLevel;
                endingText = this.hordeKillString;
            }
            if (HasReachedEnd() && !AllHumansDefeated)
            {
                this.gameState = GameState.NextLevel;
                // With 5 player soldiers the text reads "5 have survived the alien's defenses".
                string victoryPart = player.Soldiers.Count.ToString();
                endingText = string.Format(victoryPart + " have survived the alien's defenses", player.Soldiers.Count.ToString());
            }

            // Any ending state sets excitementLevel back to 0.
            if (gameState == GameState.Lost || gameState == GameState.NextLevel)
            {
                excitementLevel = 0;
            }
        }

        #endregion

        #region Handle Input


        public override void HandleInput(InputManager input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.

            int playerIndex = (int)ControllingPlayer.Value;

            // Both states are indexed by the controlling player, so ControllingPlayer must be set;
            // reading Value on an empty nullable throws.
            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            // The game pauses either if the user presses the pause button, or if
            // they unplug the active gamepad. This requires us to keep track of
            // whether a gamepad was ever plugged in, because we don't want to pause
            // on PC if they are playing with a keyboard and have no gamepad at all!
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            // A cheat ends the level as won, but input handling still goes on below in the same
            // call.
            if (input.IsCheating(ControllingPlayer))
            {
                GameWon("YOU CHEATED! I'M TELLING MUMMY!");
            }

            // Pausing switches music to background playback and pushes the pause popup, with the
            // level description as its resume text.
            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                SongManager.SetPlaybackMode(PlaybackMode.Background);
                ScreenManager.AddScreen(new PauseGameScreen(this, level.Description), ControllingPlayer);
            }
            else
            {
                if (gameState == GameState.Intro)
                {
                    player.ShowEntireLevel = false;
                    // On level 17 the intro ends only when the speaker has finished its script;
                    // play then starts and the player is moved to the first base position.
                    if (level.Id == 17)
                    {
                        cornelious.HandleInput(input);

                        if (!cornelious.IsActive)
                        {
                            gameState = GameState.Game;
                            player.SetPosition(basePositions[0]);
                        }
                    }
                    else
                    {
                        // Other levels leave the intro when the ScreenContinue action fires.
                        if (input.IsActionTriggered(Actions.ScreenContinue, playerIndex)&& gameState == GameState.Intro)
                        {
                            gameState = GameState.Game;
                            player.SetPosition(basePositions[0]);
                        }
                    }
                }
                else
                {
                    // The countdown's seconds part is passed along with the input, so cavemen
                    // input knows whether play has started.
                    player.HandleInputCavemen(input, level, timeCountdown.Seconds);      
                    HandleInputCamera(input, playerIndex);
                    ToggleDebug(input);

                    // Vibration only runs when the army's Seeker value is 1.
                    if (Session.Data.Army.Seeker == 1) // is upgraded
                    {
                        Vibrate(input, playerIndex);
                    }

                    if (protectCharacter == ProtectCharacter.Arnie)
                    {
                        // While the protected character is dying, the player position is set to
                        // that character on every input pass.
                        if (IsArnieDying())
                        {
                            player.SetPosition(GetArnie().Position);
                        }
                    }

                    if (protectCharacter == ProtectCharacter.Cornelious)
                    {                        
                        if (IsCorneliousDying())
                        {
                            player.SetPosition(GetCornelious().Position);
                        }
                    }
                }
            }
        }

            #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target,
                                               backgroundColor, 0, 0);


            // The first pass draws in call order with the camera matrix: background, zone glow,
            // then scenery with a negative Layer, so these sit under everything drawn later.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, ViewTransformationMatrix());

            DrawBackground(spriteBatch);

            player.DrawZoneGlow(spriteBatch, level.Zones);         
           
            foreach (Scenery scenery in level.Sceneries)
            {
                if (scenery.Layer < 0)
                    scenery.Draw(spriteBatch);
            }

            spriteBatch.End();

            // With BackToFront sorting, overlap inside this batch follows each draw's layer depth,
            // not the order of the calls below.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, ViewTransformationMatrix());
            
            foreach (Zone zone in level.Zones)
            {
                zone.Draw(gameTime, spriteBatch);
                
            }

            foreach (Scenery scenery in level.Sceneries)
            {
                if (scenery.Layer == 0)
                    scenery.Draw(spriteBatch);
            }
            
            player.DrawWithoutShips(spriteBatch);
            enemy.DrawWithoutShips(spriteBatch);
           
            foreach (Scenery scenery in level.Sceneries)
            {
                if (scenery.Layer == 1)
                    scenery.Draw(spriteBatch);

            }

            // Scenery above layer 1 is drawn over everything as well.
            foreach (Scenery scenery in level.Sceneries)
            {
                if (scenery.Layer > 1)
                    scenery.Draw(spriteBatch);               
            }

            foreach (PickUp pickUp in level.PickUps)
            {
                pickUp.Draw(gameTime, spriteBatch);
                pickUp.DrawArrow(gameTime, spriteBatch);
            }
            
            // Only the first active caveman whose rectangle meets the player's shows its health
            // bar.
            foreach (Soldier soldier in ActiveCavemen())
            {
                if (player.Intersects(soldier.BoundingRect))
                {
                    soldier.DrawHealthBar(spriteBatch);
                    break;
                }
            }
            
            spriteBatch.End();
            // Effects are drawn after the world batch has ended and before the screen-space batch
            // starts.
            effectManager.DrawAll(spriteBatch, level.Id, world.ToString());

            // A batch without the view matrix, so intro text, HUD, overlays, speaker and debug
            // text stay fixed on screen.
            spriteBatch.Begin();

            if (gameState == GameState.Intro)
            {
                // Level 17 skips the intro text because the speaker is drawn instead.
                if (level.Id != 17)
                {
                    DrawIntroduction(gameTime);
                }
            }
            else
            {
                DrawHud(gameTime);
            }

            // Overlay strings and textures share an index, so overlayTextures needs at least as
            // many entries as overlayStrings.
            for (int i = 0; i < overlayStrings.Count; ++i)
            {
                if (overlayStrings[i].CurrentTransition != TransitionState.Off)
                {
                    overlayStrings[i].DrawText(spriteBatch, mediumFont);
                    overlayTextures[i].DrawTexture(spriteBatch);
                }
            }
            
            if (level.Id == 17)
            {
                cornelious.Draw(gameTime, spriteBatch);
            }

            DrawDebug(spriteBatch);
            spriteBatch.End();

    
            // The last world-space pass puts the input wheel, cursor and health bars over
            // everything drawn before it.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, ViewTransformationMatrix());
            player.InputWheel.Draw(spriteBatch);
            if (gameState != GameState.Intro)
            {
                player.DrawCursor(spriteBatch);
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
                    // Cornelious's bar is hidden while he is idle.
                    if (GetCornelious() != null && GetCornelious().State != SoldierState.Idle)
                    {
                        GetCornelious().DrawHealthBar(spriteBatch);
                    }
                    break;
            }
                
            // Enemy soldiers carrying a pickup show a health bar, both those in the enemy list and
            // those inside zones.
            foreach (Soldier ai in enemy.Soldiers)
            {
                if(ai.HasPickUp)
                    ai.DrawHealthBar(spriteBatch);
            }

            foreach (Zone zone in level.Zones)
            {
                foreach (Soldier ai in zone.Soldiers[1])
                {
                    if (ai.HasPickUp)
                        ai.DrawHealthBar(spriteBatch);
                }
            } 
            spriteBatch.End();               

            // The fade value falls as TransitionAlpha rises; for example, an alpha of 200 gives
            // 55.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        protected override void DrawHud(GameTime gameTime)
        {
            Vector2 timePosition = new Vector2(Hud.Area.Center.X, Hud.Area.Top);
            
            string cavemenCount = soldiersRemaining[0].ToString();
            string numRemaining = soldiersRemaining[1].ToString();
            // With a kill target, the second number becomes the kills still needed; a target of 20
            // with 13 kills shows 7.
            if (hasKillCount)
            {
                int remaining = level.KillCount - player.EnemyKillCount;
                numRemaining = remaining.ToString();
            }
            hud.Draw(spriteBatch, level.Zones, player.Position, cavemenCount, numRemaining);

            if (hasTimeLimit)
            {
                string timeString;
                // Minutes are unpadded and seconds use two digits, so 1 minute 5 seconds shows
                // 1:05.
                timeString = "" + timeRemaining.Minutes.ToString("0") +
                       ":" + timeRemaining.Seconds.ToString("00");

                // At or below WarningTime, even seconds are white and odd seconds red.
                Color timeColor;
                // Below WarningTime the colour blinks on whole seconds.
                if (timeRemaining > WarningTime ||
                    timeRemaining.Seconds % 2 == 0)
                {
                    timeColor = Color.White;
                }
                else
                {
                    timeColor = Color.Red;
                }

                // Once the clock passes zero its parts turn negative and the timer text is no
                // longer drawn.
                if ((timeRemaining.Seconds >= 0) &&
                    (timeRemaining.Minutes >= 0))
                {
                    Hud.DrawShadowedString(spriteBatch, largeFont, timeString,
                                           timePosition, timeColor,
                                           Hud.GetTextOrigin(largeFont, timeString));
                }
            }
            else
            {
                // Without a time limit, the "n of m safe" score is drawn instead.
                DrawCurrentScore(spriteBatch);
            }

            
            if (timeCountdown.Seconds > 0)
            {
                DrawCountdown(spriteBatch, timeCountdown.Seconds);
            }

            // Shown only when minutes is 0 and seconds is 1 to 5; at exactly 0 it is no longer
            // drawn.
            if (timeRemaining.Minutes == 0 && timeRemaining.Seconds > 0 &&
                timeRemaining.Seconds <= 5 && hasTimeLimit)
            {
                DrawTimeRunningOut(timeRemaining.Seconds);
            }

            DrawIndividualLevels(gameTime);
        }

        /// <summary>
        /// The caveman icon is drawn at the HUD's top-left, centred vertically on that point. The
        /// text starts 5 px to the right of the icon, with its origin X set to 0 so it is
        /// left-aligned.
        /// </summary>
        private void DrawCurrentScore(SpriteBatch spriteBatch)
        {
            Vector2 position = Hud.TopLeft;

            string message = GetCurrentScore();
            message += " safe";
            Vector2 origin = Fonts.HudFont.MeasureString(message) / 2.0f;
            origin.X = 0;
            Vector2 padding = Vector2.Zero;
            padding.X = overlayCavemanTexture.Width + 5;
            Vector2 originCaveman = new Vector2(0, overlayCavemanTexture.Height / 2);
            spriteBatch.Draw(overlayCavemanTexture, Hud.TopLeft, null, Color.White, 0.0f, originCaveman, 1.0f, SpriteEffects.None, 0.0f);

            Hud.DrawShadowedString(spriteBatch, Fonts.HudFont, message,
                                          position + padding, Color.White,
                                          origin);
        }

        /// <summary>
        /// Prints node and position details for the first player soldier that meets the player's
        /// rectangle. i starts at -1 so that it equals that soldier's index in the list.
        /// </summary>
        private void DrawDebug(SpriteBatch spriteBatch)
        {
            int i = -1;
            foreach (Soldier soldier in player.Soldiers)
            {
                i++;
                if (player.Intersects(soldier.BoundingRect))
                {
                    float xx = soldier.NextPosition.X;
                    float yy = soldier.NextPosition.Y;

                    float xnew = soldier.TargetPosition.X;
                    float ynew = soldier.TargetPosition.Y;

                    float xpos = soldier.Position.X;
                    float ypos = soldier.Position.Y;

                    int currentID = soldier.CurrentNodeID;
                    int nextID = soldier.NextNodeID;

                    string strDebug = "Soldier ID: " + i + "\nNode ID: " + currentID + "\nNext ID: " + nextID +
                        "\n\nCurrent Position: (" + xpos + ", " + ypos + ")" + "\nTarget Position: (" + xnew + ", " + ynew + ")" + "\nZone Target Pos: (" + xx + ", " + yy + ")";

                    spriteBatch.DrawString(smallFont, strDebug, Vector2.Zero, Color.White);
                    break;
                }
            }
        }

        /// <summary>
        /// Marks each path node with a 10 by 10 black square at its position and writes its list
        /// index 10 px above it.
        /// </summary>
        private void DrawDebugNode(SpriteBatch spriteBatch)
        {
            int i = 0;
            foreach (Vector2 node in pathNodes)
            {
                Rectangle block = new Rectangle((int)node.X, (int)node.Y, 10, 10);
                Vector2 textPosition = new Vector2(node.X, node.Y - 10);
                spriteBatch.DrawString(smallFont, i.ToString(), textPosition, Color.Black);
                spriteBatch.Draw(blackTexture, block, Color.Black);
                i++;
            }
        }

        /// <summary>
        /// True when the number of player soldiers on node pathNodes.Count equals the number of
        /// active cavemen; 3 of 3 gives true. It is also true when both are 0, which is why
        /// UpdateSharedRules also checks AllHumansDefeated.
        /// </summary>
        protected override bool HasReachedEnd()
        {
            int numReachedEnd = player.NrOfSoldiersOnNode(pathNodes.Count);
            if (numReachedEnd == ActiveCavemen().Count)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Uses the same count as HasReachedEnd and gives, for example, "2 of 5"; DrawCurrentScore
        /// adds " safe".
        /// </summary>
        public string GetCurrentScore()
        {
            int numReachedEnd = player.NrOfSoldiersOnNode(pathNodes.Count);
            return  numReachedEnd.ToString() + " of " + ActiveCavemen().Count.ToString();
        }
        #endregion
    }
}
