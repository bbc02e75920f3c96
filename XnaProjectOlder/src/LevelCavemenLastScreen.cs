/*
 * Runs one level in which the player's cavemen and an alien army move over a fixed graph of path
 * nodes taken from the level. LoadContent takes the node list from the level and builds a
 * thirteen-node adjacency table. Each UpdateGame passes both to the player's and the enemy's
 * FindPath, then updates zones, turrets, timers and the shared end rules. LevelCompleted comes
 * last and turns the resulting game state into a win or a loss. HandleInput moves the game from
 * the intro into play and feeds the cavemen's controls. Draw renders through the camera into
 * renderTarget in several sprite batches, with a screen-space batch for the HUD.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XnaLibrary;

namespace XnaProject
{
    public class LevelCavemenLastScreen : LevelScreen
    {
        /// <summary>
        /// Plain texture, used only by DrawDebugNode to mark nodes.
        /// </summary>
        private Texture2D blackTexture;
        private Rectangle screenBounds = new Rectangle();
        /// <summary>
        /// LoadPath replaces this empty list with level.PathNodes itself, so an index here is the
        /// same node index that pathConnections and the soldiers' node IDs use.
        /// </summary>
        private List<Vector2> pathNodes = new List<Vector2>();
        /// <summary>
        /// Adjacency table: entry i holds the indices of the nodes one step away from node i.
        /// </summary>
        private List<List<int>> pathConnections = new List<List<int>>();
        private Vector2 finalNode = Vector2.Zero;
        public Vector2 FinalNode
        {
            get { return finalNode; }
            set { finalNode = value; }
        }


        public LevelCavemenLastScreen ( string filePath )
            : base ( filePath )
        {
        }

        public LevelCavemenLastScreen ( string filePath, int numSoldiers )
            : base ( filePath, numSoldiers )
        {
        }

        public override void LoadContent ()
        {
            base.LoadContent ();
            // LoadPath must come before the zone loop below, because until it runs pathNodes is
            // still the empty list that GetNodeID would receive.
            LoadPath ();

            // Screen-sized rectangle taken from the level, handed to the turrets on every update.
            screenBounds
                = new Rectangle ( 0, 0, ( int ) level.ScreenSize.X, ( int ) level.ScreenSize.Y );

            blackTexture = content.Load<Texture2D> ( @"Textures/black" );

            foreach ( Zone zone in level.Zones )
                zone.GetNodeID ( pathNodes );

            // The player gets the last path node as the enemy position, the same node LoadPath
            // stores in finalNode.
            player.SetEnemyPosition ( level.PathNodes [ level.PathNodes.Count - 1 ] );

            PresentationParameters pp
                = ScreenManager.GraphicsDevice.PresentationParameters;
            // Off-screen target the size of the back buffer, with one mip level and the display's
            // format; Draw renders the whole frame into it.
            renderTarget
                = new RenderTarget2D ( ScreenManager.GraphicsDevice,
                pp.BackBufferWidth, pp.BackBufferHeight, 1, ScreenManager.GraphicsDevice.DisplayMode.Format );
        }

        public void LoadPath ()
        {
            // pathNodes and level.PathNodes are now the same list object, so a change through
            // either shows in both; an empty list makes the next line throw.
            pathNodes = level.PathNodes;
            finalNode = pathNodes [ pathNodes.Count - 1 ];

            // Player and enemy are given the same node list.
            player.LoadPathNodes ( pathNodes );
            enemy.LoadPathNodes ( pathNodes );

            // The table is fixed at thirteen nodes, 0 to 12, whatever level.PathNodes holds, and
            // this loop appends to pathConnections without clearing it.
            for ( int i = 0; i < 13; i++ )
                pathConnections.Add ( new List<int> () );

            // Every link is listed from both ends (0 lists 1 and 1 lists 0), so the graph is
            // undirected; keep both entries when adding or removing a link. Node 5 has one
            // neighbour, 12.
            pathConnections [ 0 ].Add ( 1 );
            pathConnections [ 0 ].Add ( 2 );

            pathConnections [ 1 ].Add ( 0 );
            pathConnections [ 1 ].Add ( 9 );

            pathConnections [ 2 ].Add ( 0 );
            pathConnections [ 2 ].Add ( 3 );
            pathConnections [ 2 ].Add ( 8 );

            pathConnections [ 3 ].Add ( 2 );
            pathConnections [ 3 ].Add ( 4 );
            pathConnections [ 3 ].Add ( 11 );

            pathConnections [ 4 ].Add ( 3 );
            pathConnections [ 4 ].Add ( 11 );

            pathConnections [ 5 ].Add ( 12 );

            pathConnections [ 6 ].Add ( 7 );
            pathConnections [ 6 ].Add ( 12 );

            pathConnections [ 7 ].Add ( 6 );
            pathConnections [ 7 ].Add ( 9 );

            pathConnections [ 8 ].Add ( 9 );
            pathConnections [ 8 ].Add ( 2 );
            pathConnections [ 8 ].Add ( 10 );

            pathConnections [ 9 ].Add ( 1 );
            pathConnections [ 9 ].Add ( 7 );
            pathConnections [ 9 ].Add ( 8 );

            pathConnections [ 10 ].Add ( 8 );
            pathConnections [ 10 ].Add ( 11 );
            pathConnections [ 10 ].Add ( 12 );

            pathConnections [ 11 ].Add ( 3 );
            pathConnections [ 11 ].Add ( 4 );
            pathConnections [ 11 ].Add ( 10 );

            pathConnections [ 12 ].Add ( 10 );
            pathConnections [ 12 ].Add ( 5 );
            pathConnections [ 12 ].Add ( 6 );
        }

        protected override void UpdateGame ( GameTime gameTime )
        {
            // The countdown is read as a whole, so one of a minute or more is not taken as over.
            if ( timeCountdown.TotalSeconds < 1 )
            {
                // The level clock runs only once the start countdown is under one second; a 3 s
                // countdown at 60 updates per second holds timeRemaining for roughly 120 updates.
                timeRemaining -= gameTime.ElapsedGameTime;
            }
            else
            {
                // Clamping at zero keeps the countdown from going negative, so the test above
                // stays true from then on.
                timeCountdown -= gameTime.ElapsedGameTime;
                if ( timeCountdown < TimeSpan.Zero )
                    timeCountdown = TimeSpan.Zero;
            }

            // Taken before anything moves, so UpdateAwards can compare the side-1 soldier count
            // and side-0 base count from before this update with the new ones.
            int lastSoldiers = soldiersRemaining [ 1 ];
            int lastBaseCount = GetNumberOfBases ( 0 );

            // Both armies plan over the same nodes and links before they update; the bool tells
            // them whether the countdown has finished.
            player.FindPath ( level, pathNodes, pathConnections );
            player.UpdateCavemen ( gameTime, level, timeCountdown.TotalSeconds < 1 );

            enemy.FindPath ( level, pathNodes, pathConnections );
            // ActiveAliens().Count is read before the aliens update.
            enemy.UpdateAliens ( gameTime, level,  timeCountdown.TotalSeconds < 1, ActiveAliens ().Count );

            foreach ( Zone zone in level.Zones )
            {
                zone.Update ( gameTime, player.ClonedArnie );
                RefreshSoldiers ( zone );

                // A side-1 soldier that is dead or dying while holding a pickup is passed to
                // DropItem.
                foreach ( Soldier soldier in zone.Soldiers [ 1 ] )
                {
                    if ( soldier.PickUp != null && soldier.IsDeadOrDying )
                        DropItem ( soldier );
                }

                // Only zones whose base is a turret update one, against the active cavemen and
                // within screenBounds.
                if ( zone.BaseBuild == Base.Turret )
                    zone.BaseArea.UpdateTurret ( gameTime, zone.ControlPoints,
                        ActiveCavemen (), screenBounds );
            }
            // With n zones, capturing n−1 (say 4 of 5) clears zone 1's build restrictions;
            // otherwise "Arnie" goes back in, but only into an empty list, so it is never added
            // twice.
            if ( GetCapturedZones ( 0 ) >= level.Zones.Count - 1 )
                level.Zones [ 1 ].CannotBuild.Clear ();
            else if ( level.Zones [ 1 ].CannotBuild.Count == 0 )
                level.Zones [ 1 ].CannotBuild.Add ( "Arnie" );

            // Shake strength follows the number of captured zones; this method only ever sets
            // shake to true, never back to false.
            shakeRange = GetCapturedZones ( 0 );
            if ( shakeRange > 0 )
                shake = true;

            hud.Update ( level.Zones );

            // Counts are recomputed before UpdateAwards compares them with the snapshots, and
            // again after UpdateHorde, so the checks that follow see any changes it made.
            CalculateSoldiersRemaining ();
            UpdateAwards ( lastSoldiers, lastBaseCount );
            UpdateHorde ();

            CalculateSoldiersRemaining ();

            // UpdateTimeUp runs only while IsTimeUp holds.
            if ( IsTimeUp () )
                UpdateTimeUp ( gameTime );

            UpdatePickUps ( gameTime );
            UpdateAudio ( gameTime );
            UpdateCamera ( gameTime );
            // Runs last, so it judges the state left by every other update in this frame.
            LevelCompleted ();
        }

        protected override void UpdateTimeUp ( GameTime gameTime )
        {
            // TimeSpan.Seconds is only the seconds part, from −59 to 59: at −0.4 s it is 0 and
            // preset 6 applies, from −2.0 s it is −2 or lower and preset 5 applies, at −1.5 s
            // neither matches and the settings stay, and at −60 s it is 0 again.
            if ( timeRemaining.Seconds == 0 )
                ScreenManager.bloom.Settings
                    = BloomPostprocess.BloomSettings.PresetSettings [ 6 ];
            if ( timeRemaining.Seconds <= -2 )
                ScreenManager.bloom.Settings
                    = BloomPostprocess.BloomSettings.PresetSettings [ 5 ];
        }

        protected override void LevelCompleted ()
        {
            UpdateSharedRules ();

            // Checked after the shared rules, so losing the protected character overrides any win
            // set there.
            switch ( protectCharacter )
            {
                case ProtectCharacter.Arnie:
                    if ( !ActiveArnie () )
                    {
                        gameState = GameState.Lost;
                        endingText = colinDiedString;
                    }
                    break;
                case ProtectCharacter.Cornelius:
                    if ( !ActiveElder () )
                    {
                        gameState = GameState.Lost;
                        endingText = corneliusDiedString;
                    }
                    break;
                case ProtectCharacter.None:
                    break;
            }

            switch ( gameState )
            {
                case GameState.Lost:
                    {
                        GameLost ( endingText );
                        break;
                    }
                case GameState.Won:
                    {
                        // In an item-hunt level a win only ends the game once the player holds the
                        // named pickup; until then gameState stays Won and this is tried again on
                        // each update.
                        if ( level.ItemHunt != "" && level.ItemHunt != null )
                        {
                            if ( player.FindPickUp ( level.ItemHunt ) )
                            {
                                GameWon ( "You found the " + level.ItemHunt + " and\n"
                                    + endingText );
                            }
                        }
                        else
                            GameWon ( endingText );

                        break;
                    }
            }
        }

        /// <summary>
        /// Rules run in order, and each later match overwrites gameState and endingText, so
        /// reaching the end or the kill count beats a loss set above; reaching the end needs a
        /// caveman left.
        /// </summary>
        protected override void UpdateSharedRules ()
        {
            // Loser Rules 1 -------------------------------------------------------
            if ( AllHumansDefeated )
            {
                gameState = GameState.Lost;
                endingText = cavemenDefeatedString;
            }

            // WinnerRule 1 -------------------------------------------------------
            if ( AllControlWithHumans )
            {
                gameState = GameState.Won;
                endingText = "All alien bases have been obliterated!";
            }

            // Loser Rules 2: ------------------------------------------------------
            if ( hasTimeLimit &&
                timeRemaining <= TimeSpan.Zero &&
                gameRule == GameRules.Race )
            {
                gameState = GameState.Lost;
                endingText = "Too slow";
            }

            // Winner Rule 2 --------------------------------------------------------
            if ( level.KillCount > 0 &&
                player.EnemyKillCount >= level.KillCount )
            {
                gameState = GameState.Won;
                endingText = hordeKillString;
            }
            if ( HasReachedEnd () && !AllHumansDefeated )
            {
                gameState = GameState.Won;
                endingText
                    = player.Soldiers.Count.ToString () + " have survived the alien's defenses";
            }

            if ( gameState == GameState.Lost ||
                gameState == GameState.Won )
                excitementLevel = 0;
        }

        public override void HandleInput ( InputManager input )
        {
            if ( input == null )
                throw new ArgumentNullException ( "input" );

            // ControllingPlayer must have a value; its index picks this player's keyboard and pad
            // states.
            int playerIndex = ( int ) ControllingPlayer.Value;
            KeyboardState keyboardState = input.CurrentKeyboardStates [ playerIndex ];
            GamePadState gamePadState = input.CurrentGamePadStates [ playerIndex ];
            // True only when the pad is not connected now and GamePadWasConnected is set for it,
            // so a player who never had a pad is not paused.
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                input.GamePadWasConnected [ playerIndex ];

            // The cheat win does not return, so the rest of the input is still handled this frame.
            if ( input.IsCheating ( ControllingPlayer ) )
                GameWon ( "YOU CHEATED! I'M TELLING MUMMY!" );

            if ( input.IsPauseGame ( ControllingPlayer ) || gamePadDisconnected )
            {
                // Music is paused and the pause screen pushed, and no gameplay input is read in
                // that frame.
                SongManager.SetPlaybackMode ( PlaybackMode.Paused );
                ScreenManager.AddScreen ( new PauseGameScreen ( this, level.Description ),
                    ControllingPlayer );
            }
            else
            {
                if ( gameState == GameState.Intro )
                {
                    player.ShowEntireLevel = false;

                    // Leaving the intro also puts the player at the first base position.
                    if ( input.IsActionTriggered ( Actions.Accept, playerIndex ) )
                    {
                        gameState = GameState.Playing;
                        player.SetPosition ( basePositions [ 0 ] );
                    }
                }
                else
                {
                    // The countdown is passed as whole seconds, truncated, so 2.7 s becomes 2.
                    player.HandleInputCavemen ( input, level, (int)timeCountdown.TotalSeconds );
                    HandleInputCamera ( input, playerIndex );
                    ToggleDebug ( input );
                    // Vibration happens only when the army's Seeker value is exactly 1.
                    if ( Session.Data.Army.Seeker == 1 )
                        Vibrate ( input, playerIndex );

                    // While the protected character is dying, the player position is set to it on
                    // every update.
                    if ( protectCharacter == ProtectCharacter.Arnie && IsArnieDying () )
                        player.SetPosition ( GetArnie ().Position );
                    if ( protectCharacter == ProtectCharacter.Cornelius && IsCorneliousDying () )
                        player.SetPosition ( GetCornelious ().Position );
                }
            }
        }

        public override void Draw ( GameTime gameTime )
        {
            // Everything this method draws goes into renderTarget on slot 0.
            ScreenManager.GraphicsDevice.SetRenderTarget
                ( 0, renderTarget );

            // ClearOptions.Target clears only the colour buffer, so the depth and stencil values
            // passed have no effect.
            ScreenManager.GraphicsDevice.Clear ( ClearOptions.Target,
                backgroundColor, 0, 0 );

            //
            // Draw Background and Sceneries below zones
            //
            spriteBatch.Begin ( SpriteBlendMode.AlphaBlend,
                SpriteSortMode.Deferred, SaveStateMode.None, ViewTransformationMatrix () );
            // Deferred mode keeps call order: background, then zone glow, then scenery with a
            // negative layer, all beneath the next batch.
            DrawBackground ( spriteBatch );

            player.DrawZoneGlow ( spriteBatch, level.Zones );

            foreach ( Scenery scenery in level.Sceneries )
            {
                if ( scenery.Layer < 0.0f )
                    scenery.Draw ( spriteBatch );
            }
            spriteBatch.End ();

            //
            // Draw Everything Except Influences and other those in the dialogue below
            //
            spriteBatch.Begin ( SpriteBlendMode.AlphaBlend,
                SpriteSortMode.BackToFront, SaveStateMode.None, ViewTransformationMatrix () );
            // This batch sorts back to front by each sprite's own layer depth, so loop order here
            // does not decide overlap.
            foreach ( Zone zone in level.Zones )
            {
                zone.Draw ( gameTime, spriteBatch );
            }
            // Scenery is split by Layer: below 0 in the first batch, then exactly 0, exactly 1 and
            // above 1 here; a layer strictly between 0 and 1 matches none of these tests.
            foreach ( Scenery scenery in level.Sceneries )
            {
                if ( scenery.Layer == 0.0f )
                    scenery.Draw ( spriteBatch );
            }

            player.DrawWithoutShips ( spriteBatch );
            enemy.DrawWithoutShips ( spriteBatch );

            foreach ( Scenery scenery in level.Sceneries )
            {
                if ( scenery.Layer == 1.0f )
                    scenery.Draw ( spriteBatch );
            }
            // The layers above 1, which the passes above leave out.
            foreach ( Scenery scenery in level.Sceneries )
            {
                if ( scenery.Layer > 1.0f )
                    scenery.Draw ( spriteBatch );
            }

            foreach ( PickUp pickUp in level.PickUps )
            {
                pickUp.Draw ( gameTime, spriteBatch );
                pickUp.DrawArrow ( gameTime, spriteBatch );
            }

            // Only the first active caveman under the player's cursor gets a health bar.
            foreach ( Soldier caveman in ActiveCavemen () )
            {
                if ( player.Intersects ( caveman.BoundingRect ) )
                {
                    caveman.DrawHealthBar ( spriteBatch );
                    break;
                }
            }

            spriteBatch.End ();

            // Effects draw between the world batch and the batches that follow, outside any Begin
            // here.
            effectManager.DrawAll ( spriteBatch, level.Id, world.ToString () );

            //
            // Draw Influences Last
            //
            spriteBatch.Begin ();
            // This batch has no matrix, so the intro, HUD and overlays are placed in screen
            // coordinates and ignore the camera.
            if ( gameState == GameState.Intro )
                DrawIntroduction ( gameTime );
            else
                DrawHud ( gameTime );

            // overlayStrings and overlayTextures are read by the same index, so the texture list
            // must be at least as long; entries whose transition is Done are skipped.
            for ( int i = 0; i < overlayStrings.Count; i++ )
            {
                if ( overlayStrings [ i ].CurrentTransition != TransitionState.Done )
                {
                    overlayStrings [ i ].DrawText ( spriteBatch, mediumFont );
                    overlayTextures [ i ].DrawTexture ( spriteBatch );
                }
            }
            spriteBatch.End ();

            //
            // Draw Hud
            //
            spriteBatch.Begin ( SpriteBlendMode.AlphaBlend,
            SpriteSortMode.Deferred, SaveStateMode.None, ViewTransformationMatrix () );
            // The camera matrix is back on so the wheel, cursor and health bars line up with world
            // positions; the cursor stays hidden during the intro.
            player.InputWheel.Draw ( spriteBatch );
            if ( gameState != GameState.Intro )
                player.DrawCursor ( spriteBatch );

            switch ( ProtectCharacter )
            {
                case ProtectCharacter.Arnie:
                    if ( GetArnie () != null )
                        GetArnie ().DrawHealthBar ( spriteBatch );
                    break;
                case ProtectCharacter.Cornelius:
                    // Cornelius's bar is also hidden once he is dead, while Arnie's only needs him
                    // to exist.
                    if ( GetCornelious () != null &&
                        GetCornelious ().State != SoldierState.Dead )
                        GetCornelious ().DrawHealthBar ( spriteBatch );
                    break;
            }

            // Aliens carrying a pickup show a health bar, whether they are in the enemy army or in
            // a zone's side-1 list.
            foreach ( Soldier alien in enemy.Soldiers )
                if ( alien.HasPickUp )
                    alien.DrawHealthBar ( spriteBatch );
            foreach ( Zone zone in level.Zones )
                foreach ( Soldier alien in zone.Soldiers [ 1 ] )
                    if ( alien.HasPickUp )
                        alien.DrawHealthBar ( spriteBatch );

            spriteBatch.End ();

            // Screen fades
            if ( TransitionPosition > 0 )
                ScreenManager.FadeBackBufferToBlack ( 255 - TransitionAlpha );

            // Shake screen
            ScreenShake ();
        }

        private void DrawCurrentScore ( SpriteBatch spriteBatch )
        {
            if ( hasTimeLimit )
            {
                string time;
                // Minutes are unpadded and seconds padded to two digits, so 125 s left reads
                // "2:05".
                time = timeRemaining.Minutes.ToString ( "0" ) + ":" + timeRemaining.Seconds.ToString ( "00" );

                // Below WarningTime, for example, 0:07 is drawn red and 0:06 white.
                Color timerColor;
                // The timer stays white above WarningTime; below it, it blinks red on every odd
                // second.
                if ( timeRemaining > WarningTime
                    || timeRemaining.Seconds % 2 == 0
                    )
                    timerColor = Color.White;
                else
                    timerColor = Color.Red;

                // Hidden once either part is negative, as at −1.2 s where the seconds part is −1;
                // at −0.5 s both parts are 0 and "0:00" still shows.
                if ( timeRemaining.Seconds >= 0 && timeRemaining.Minutes >= 0 )
                    Hud.DrawShadowedString ( spriteBatch,
                        Fonts.HudFont, time,
                        Hud.TopCenter, timerColor,
                        Hud.GetTextOrigin ( Fonts.HudFont, time ) );
            }
        }

        private void DrawDebug ( SpriteBatch spriteBatch )
        {
            // i starts at −1 and is raised first, so it equals the soldier's index in
            // player.Soldiers, counting the ones skipped.
            int i = -1;
            foreach ( Soldier soldier in player.Soldiers )
            {
                i++;

                // Only the first soldier under the player's cursor is described, at the batch's
                // origin.
                if ( player.Intersects ( soldier.BoundingRect ) )
                {
                    float zX = soldier.NextPosition.X;
                    float zY = soldier.NextPosition.Y;

                    float tX = soldier.TargetPosition.X;
                    float tY = soldier.TargetPosition.Y;

                    float cX = soldier.Position.X;
                    float cY = soldier.Position.Y;

                    int currentNode = soldier.CurrentNodeID;
                    int nextNode = soldier.NextNodeID;

                    string draw = "Soldier ID: " + i.ToString () + "\nNode ID: " +
                        currentNode.ToString () +
                        "\nNext ID: " + nextNode.ToString () + "\n\n" +
                        "Current Position: (" + cX.ToString () + ", " + cY.ToString () + ")\n" +
                        "Target Position: (" + tX.ToString () + ", " + tY.ToString () + ")\n" +
                        "Zone Target Pos: (" + zX.ToString () + ", " + zY.ToString () + ")";
                    spriteBatch.DrawString ( smallFont, draw, Vector2.Zero, Color.White );
                    break;
                }
            }
        }

        private void DrawDebugNode ( SpriteBatch spriteBatch )
        {
            // Each node gets a 10×10 black square with its top-left at the node and its index 10
            // pixels above, the same index pathConnections uses.
            int i = 0;
            foreach ( Vector2 node in pathNodes )
            {
                Rectangle r = new Rectangle ( ( int ) node.X,
                    ( int ) node.Y, 10, 10 );

                Vector2 stringLoc = new Vector2 ( node.X, node.Y - 10 );
                // Draw the node the node
                spriteBatch.DrawString ( smallFont, i.ToString (), stringLoc, Color.Black );
                spriteBatch.Draw ( blackTexture, r, Color.Black );
                i++;
            }
        }

        protected override bool HasReachedEnd ()
        {
            // Passing pathNodes.Count (one past the last index) must match how NrOfSoldiersOnNode
            // counts; the end is reached when every active caveman is counted. With no active
            // cavemen and a count of zero, this is true, so UpdateSharedRules also checks
            // AllHumansDefeated.
            int count = player.NrOfSoldiersOnNode ( pathNodes.Count );
            if ( count == ActiveCavemen().Count )
                return true;

            return false;
        }

        public string GetCurrentScore ()
        {
            // Same count as HasReachedEnd; 3 cavemen counted out of 5 active reads "3 of 5".
            int count = player.NrOfSoldiersOnNode ( pathNodes.Count );
            return count.ToString() + " of " + ActiveCavemen ().Count.ToString ();
        }
    }
}
