/*
 * Runs a scripted tutorial level in which a stage counter, tutorialStage, moves forward one step
 * at a time, and the popup at that index shows the matching line of a loaded script through the
 * elder speaker. LoadContent builds the level, characters, HUD and popups, running CreateWorld and
 * then LoadTutorial. After that, Update advances the player, zones, HUD totals and, once they are
 * released, the aliens, while HandleInput feeds the cursor and then calls UpdateTutorial.
 * UpdateTutorial waits in each stage on a press or a game condition, unlocks the X, Y, A and B
 * actions in that order, and sends the player's ships to their start points through MoveShips. The
 * stage counter, the button flags, cursorControl, sendAlien and showButton are shared by input,
 * update and Draw, which renders two passes through GetCameraTransform and a final screen-space
 * pass for popups and cursor.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// This screen teaches the player the controls of the game,
    /// one tutorial stage at a time.
    /// </summary>
    internal class TutorialScreen : GameScreen
    {
        #region Fields

        const int interval = 10;

        /// <summary>
        /// Created in LoadContent if still null and emptied in UnloadContent; the level, script,
        /// zone templates, characters, HUD, speaker and dust effect are all loaded through it.
        /// </summary>
        protected ContentManager content;

        protected SpriteBatch spriteBatch;

        /// <summary>
        /// Character loaded from the Elder asset and placed beside the first zone; stage 9 turns it
        /// toward the alien ship, and Draw switches it to a dance while a press is awaited.
        /// </summary>
        private Character cornelious;
        // World
        private XnaLibrary.World world;
        private GameRules gameRules;
        private GameState gameResult;
        private Color backgroundColor = Color.White;
        /// <summary>
        /// Starts at zero and is only ever reduced in Update, so its Seconds component stays at or
        /// below zero and the checks on it in Update and DrawPopups pass whenever they run.
        /// </summary>
        private TimeSpan timeCountdown;
        /// <summary>
        /// Accumulates elapsed game time and is reset to zero by ShowNextMessage, so it measures
        /// the time spent in the current stage.
        /// </summary>
        private TimeSpan timeRemaining;

        protected List<Zone> zones = new List<Zone>();

        // Level
        protected Level level;
        /// <summary>
        /// The alien side; Update and Draw run it only after sendAlien is set in stage 7, and its
        /// first ship is slowed, sped up and tracked by the cursor during stages 7 to 9.
        /// </summary>
        protected CommanderAI enemy = new CommanderAI();
        /// <summary>
        /// The player's side; MoveShips and CalculateNumberOfSoldiersActive index its Ships from 0
        /// to 3, and its Red and Blue ships are read for pick-up markers and hover health bars.
        /// </summary>
        protected Commander player = new Commander();

        protected Hud hud;
        /// <summary>
        /// Draws the active script line; ShowNextMessage resets its AmountOfMouthMoves on every
        /// stage change.
        /// </summary>
        protected Speaker elder;

        private Vector2 cursorStartPosition;
        protected bool hasZoneCountIncreased;
        protected bool hasZoneCountDecreased;
        /// <summary>
        /// Cursor position captured at the end of loading; stage 4 waits until the cursor differs
        /// from it before setting cursorMoved.
        /// </summary>
        private Vector2 firstCursorPosition;
        private int excitementLevel;

        /// <summary>
        /// Per-side counters indexed by PlayerIndex: slot 0 (One) is the player and slot 1 (Two)
        /// the alien commander; CalculateNumberOfSoldiersActive rewrites the remaining, zone and
        /// ship counts each active frame.
        /// </summary>
        protected int[] soldiersRemaining = new int[2];
        protected int[] soldiersInZones = new int[2];
        protected int[] soldiersInShips = new int[2];
        protected int[] soldiersBases = new int[2];

        // Textures
        private Texture2D aButtonTexture;
        private Texture2D bButtonTexture;
        private Texture2D xButtonTexture;
        private Texture2D yButtonTexture;
        private Texture2D arrowDownTexture;

        // Fonts
        private SpriteFont smallFont;
        private SpriteFont mediumFont;
        private SpriteFont largeFont;

        protected Texture2D backgroundTexture;

        /// <summary>
        /// Index of the active popup and of the current case in UpdateTutorial; it only grows, one
        /// step per ShowNextMessage, and stage 18 ends the tutorial, so the script needs at least
        /// 19 lines for the popup at index 18 to exist.
        /// </summary>
        private int tutorialStage;
        /// <summary>
        /// Set once in stage 7; from then on Update runs the enemy commander and Draw draws it.
        /// </summary>
        protected bool sendAlien;
        private int allowButtonInput = 2;
        /// <summary>
        /// Starts true, but LoadTutorial clears it, so the cursor takes no input and is not drawn
        /// until the press that ends stage 3.
        /// </summary>
        protected bool showCursor = true;
        string[] textXbox = { "Welcome to the caves! You are watching your cavemen\npreparing for battle.",
                    "Your decisions will decide whether our race lives or\nbecomes extinct!",
                    "Tadaa! There's your cursor! Move it around with the\nleft thumbstick.",
                    "See your blue pterodactyl over there? He will fly\nyour cavemen to a specified zone.",
                    "Don't be shy. Hover over a zone and press [X] to\nsend your cavemen there. Send all cavemen to\ncapture that zone. ",
                    "Good. Now watch as your cavemen capture the zone and\nhinder the enemy's beacon from being built.",
                    "Oh no! Surprise attack! Listen to me carefully\non how to defeat these monsterous aliens!",
                    "Press [Y] on zone to give your cavemen ammo.\nKeep doing so to make sure they aren't\ndefenseless.",
                    "You're a natural leader. It seems your cavemen are\nweak. Send Greenie to that zone by pressing [A].",
                    "And here's Red. Reddie will pick up your cavemen\nfrom a zone. Just press [B] on a zone. Send all\ncavemen back to base.",
                    "Whilst your cavemen are at their base, their health &\nammo will be recovered gradually.",
                    "Each mission will usually require you to claim all\nzones, thus destroying the beacons or defeat\nall aliens.   ",
                    "I think you have learnt all I can teach you.\nIt is time for you to save our planet from the\naliens. Good luck.    ",
                    };
        string[] text;
        /// <summary>
        /// One popup per script line, parallel to script; ShowNextMessage deactivates the entry at
        /// tutorialStage before activating the next one.
        /// </summary>
        Popup[] textPopup;
        /// <summary>
        /// Action unlocks passed to the player's tutorial input and drawing: X from the end of
        /// stage 5, Y in stage 10, A from the end of stage 10 and B from the end of stage 11; none
        /// of them is ever cleared.
        /// </summary>
        bool buttonA;
        bool buttonB;
        bool buttonX;
        bool buttonY;
        /// <summary>
        /// While true, HandleInput places the cursor on the first alien ship instead of reading
        /// input, and Draw hides the cursor; it is set at the end of stage 8 and cleared once
        /// aliens reach the first zone.
        /// </summary>
        bool cursorControl;

        /// <summary>
        /// Effect placed up and to the left of the initial cursor; it is started in stage 4, faded
        /// once the cursor moves, and faded and stopped after stage 6.
        /// </summary>
        private DustEmitterBeacon dustEmitter;

        /// <summary>
        /// Only the int constructor can set this; it picks the main menu over ReturnToMap when
        /// leaving, and the tutorial pause screen over the game pause screen.
        /// </summary>
        bool fromMenu;
        /// <summary>
        /// Set by every IsButtonPress call during input handling and cleared at the end of
        /// DrawPopups, so during Draw it tells whether the current stage is waiting on a press.
        /// </summary>
        bool showButton;
        /// <summary>
        /// Latched true in stage 4; until then Update keeps putting the cursor back at Hud.Center
        /// after the player update.
        /// </summary>
        bool cursorMoved;

        string[] textWindows = { "Welcome to the caves! You are watching your cavemen\npreparing for battle.",
                    "Your decisions will decide whether our race lives or\nbecomes extinct!",
                    "Tadaa! There's your cursor! Move it\naround with your mouse.",
                    "See your blue pterodactyl over there? He will fly\nyour cavemen to a specified zone.",
                    "Don't be shy. Hover over a zone, press and hold the\nleft mouse button and drag over the blue part\nof the wheel to select the blue pterodactyl.\nRelease the mouse button when the counter gets\nto '3' to send all 3 cavemen to capture the zone.",
                    "Good. Now watch as your cavemen capture the zone &\nhinder the enemy's beacon from being built.",
                    "Oh no! Surprise attack! Listen to me carefully\non how to defeat these monsterous aliens!",
                    "Use the yellow part of the wheel whilst on a zone\nto give your cavemen ammo. Keep doing so\nto make sure they aren't defenseless.",
                    "You're a natural leader. It seems your cavemen are\nweak. Send Greenie to that zone by dragging over\nthe green part of the wheel.",
                    "And here's Red. Reddie will pick up your cavemen\nfrom a zone. Just use the red part of the wheel\non a zone. Send all cavemen back to base.\nThis works in the same way as the blue section.",
                    "Whilst your cavemen are at their base, their health &\nammo will be recovered gradually.",
                    "Each mission will usually require you to claim all\nzones, thus destroying the beacons or defeat\nall aliens.   ",
                    "I think you have learnt all I can teach you.\nIt is time for you to save our planet from the\naliens. Good luck.    ",
                    };

        /// <summary>
        /// Picks the gamepad script over the mouse script in CreateWorld; the int constructor
        /// leaves it at this default of true.
        /// </summary>
        private bool isButtonInput = true;
        /// <summary>
        /// Lines loaded from content in CreateWorld; its count sets the size of textPopup and the
        /// number of stages that can be shown.
        /// </summary>
        private List<string> script = new List<string>();
        /// <summary>
        /// Both arrays are indexed by ship id 0 to 3: the point each player ship is sent to by
        /// SetShipStartPosition, and whether it has landed exactly on that point.
        /// </summary>
        private bool[] destinationReached = new bool[4];
        private Vector2[] startingPositions = new Vector2[4];

        #endregion

        #region Properties

        public ContentManager Content
        {
            get { return content; }
        }

        public TimeSpan TimeCountdown { get { return timeCountdown; } }
        public TimeSpan TimeRemaining { get { return timeRemaining; } }

        public string Name { get; set; }
        public string Description { get; set; }
        public string Difficulty { get; set; }
        public int Reward { get; set; }

        private bool IsTimeUp
        {
            get { return timeRemaining.Seconds >= interval; }
        }

        #endregion

        #region Initialization



        /// <summary>
        /// Constructor.
        /// </summary>
        public TutorialScreen(bool isButtonInput)
        {
            // All three constructors set the same transitions: the screen fades in over 1.5
            // seconds and out over 0.5 seconds.
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            this.isButtonInput = isButtonInput;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TutorialScreen(int fromMenu)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            // Any value other than 1 leaves fromMenu false, so finishing or skipping goes through
            // ReturnToMap.
            if(fromMenu == 1)
                this.fromMenu = true;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TutorialScreen(ArmyData army, bool isButtonInput)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            this.isButtonInput = isButtonInput;
        }

        /// <summary>
        /// Load content.
        /// </summary>
        public override void LoadContent()
        {
            // A manager kept from an earlier load is reused; otherwise one is created under the
            // Content root from the game's services.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            spriteBatch = ScreenManager.SpriteBatch;

            // Drawn over soldiers queued for the red pick-up in DrawPickUpSoldiers.
            arrowDownTexture = AssetManager.GetTexture("Textures/Icons/red_arrow");

            //get around the visual occlusion glitch
            Thread.Sleep(1);

            //allows the game to run logic such as updating the world
            //as well as draw the scene.
            ScreenManager.Game.ResetElapsedTime();

            // Bloom is hidden for the tutorial and given the preset at index 7 of the shared
            // table; pausing and leaving from stage 18 hide it again.
            ScreenManager.bloom.Visible = false;
            ScreenManager.bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[7];

            // Needs content to be set first, since it loads the level, script, characters and
            // popups through it.
            CreateWorld();

            // Music starts in menu playback mode at the screen's excitement level; UpdateAudio
            // reapplies both every active frame.
            SongManager.SetGameExcitement(excitementLevel);
            SongManager.SetPlaybackMode(PlaybackMode.Menu);
            SongManager.PlaySong(SongEnum.GameMenu, SongTransition.HiHatTransition);
            AudioManager.Initialize("Content\\Audio\\Cavemen and Aliens\\Cavemen_and_ Aliens.xgs",
                                    "Content\\Audio\\Cavemen and Aliens\\Cavemen_and_ Aliens.xwb",
                                    "Content\\Audio\\Cavemen and Aliens\\Cavemen_and_ Aliens.xsb");
        }

        /// <summary>
        /// Create _world
        /// </summary>
        private void CreateWorld()
        {
            // The world is fixed to the tutorial one, and its enum name selects the background
            // texture folder.
            world = XnaLibrary.World.Tutorial;
            backgroundColor = new Color(118, 118, 118);
            backgroundTexture = AssetManager.GetTexture("Textures/Scenery/" + world.ToString() + "/background");

            // The gamepad and mouse scripts hold different instructions, so the constructor's
            // isButtonInput flag decides which lines the popups show.
            if (isButtonInput)
                script = content.Load<List<string>>("Characters/Tutorial");
            else
                script = content.Load<List<string>>("Characters/TutorialWindows");

            aButtonTexture = AssetManager.GetTexture("Textures/Icons/button_a");
            bButtonTexture = AssetManager.GetTexture("Textures/Icons/button_b");
            xButtonTexture = AssetManager.GetTexture("Textures/Icons/button_x");
            yButtonTexture = AssetManager.GetTexture("Textures/Icons/button_y");

            smallFont = Fonts.SmalFont;
            mediumFont = Fonts.MediumFont;
            largeFont = Fonts.BigFont;

            // Level 00 supplies the zones, sceneries, pick-ups and the player and alien setups;
            // its descriptive fields are copied into the public properties.
            level = content.Load<Level>("XmlLevels/00");
            Name = level.Name;
            Description = level.Description;
            Difficulty = level.Difficulty;
            Reward = level.Reward;

            // Zone templates are loaded once and cached on Session, so later loads reuse them.
            if (Session.Zones == null)
                Session.Zones = content.Load<List<ZoneTemplate>>("Xml/Zones");

            // Each zone gets its graphics, and its positions from the template keyed by its grass
            // texture asset.
            foreach (Zone zone in level.Zones)
            {
                zone.LoadContent(this.ScreenManager.GraphicsDevice);
                ZoneTemplate template = Session.GetZone(zone.TextureGrassAsset);
                zone.LoadPositions(content, template);// should do it only for the First zone
            }

            // The player's army comes from the saved session data, while the aliens come only from
            // the level.
            player.LoadCampaign(content, level, Session.Data.Army);
            enemy.Load(content, level);

            // Starting counts; CalculateNumberOfSoldiersActive replaces them on every active
            // frame.
            soldiersRemaining[0] = player.Soldiers.Count;
            soldiersRemaining[1] = enemy.Soldiers.Count;

            Vector2 cornelPosition;
            // Cornelious stands 360 pixels right of the first zone; for a zone at (400, 300) that
            // is (760, 300), drawn flipped.
            cornelPosition = level.Zones[0].Position;
            cornelPosition.X = cornelPosition.X + 360f;
            cornelious = new Character(cornelPosition, SpriteEffects.FlipHorizontally);
                cornelious.LoadContent(content, "Characters/Elder");

            hud = new Hud();
            // The HUD is sized by the zone count and the first zone's maximum points; Update
            // refreshes it from the zones each frame.
            hud.LoadContent(content, level.Zones.Count, level.Zones[0].MaximumPoints);

            elder = new Speaker(SpeakingPosition.Center);
            elder.LoadContent(content);


            // The dust effect sits 50 pixels left of and above the cursor's position at load time.
            Vector2 dustPosition = new Vector2(player.Cursor.Position.X - 50, player.Cursor.Position.Y - 50);
            dustEmitter = new DustEmitterBeacon(content, 40, 100, 100, dustPosition);

            // Runs last because it needs the loaded script and the player's cursor position.
            LoadTutorial();
        }

        /// <summary>
        /// Unload content.
        /// </summary>
        public override void UnloadContent()
        {
            // Releases everything loaded through this screen's manager, including the level and
            // script.
            content.Unload();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // the game has more logic than draw, so it should be basing
            // game state off of the elapsed time, not the total elapsed time(slow motion)
            if(IsActive)
            {

                // The frame time in seconds drives the character animation; the other systems take
                // the GameTime itself.
                float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
                timeCountdown -= gameTime.ElapsedGameTime;

                elder.Update();
                cornelious.Update(dt);

                // Before stage 6, every soldier the player still holds is forced back to Bored
                // each frame, overriding any state left by earlier updates.
                foreach (Soldier soldier in player.Soldiers)
                {
                    if (tutorialStage < 6)
                        soldier.State = SoldierState.Bored;
                }

                player.Update(gameTime, level, true);

                dustEmitter.Update(gameTime);
                // Until stage 4 records a cursor move, any cursor change from input is undone each
                // frame by putting the cursor back at Hud.Center.
                if (!cursorMoved)
                    player.SetPosition(Hud.Center);

                // Stage 4 keeps the dust running; once cursorMoved is set it is faded every frame,
                // and after stage 6 it is faded and stopped.
                if (tutorialStage == 4)
                    dustEmitter.HasStarted = true;

                if (cursorMoved)
                    dustEmitter.FadeShrinkAll();

                if (tutorialStage > 6)
                {
                    dustEmitter.FadeShrinkAll();
                    dustEmitter.HasStarted = false;
                }

                // zone stages
                foreach (Zone zone in level.Zones)
                {
                    zone.Update(gameTime, null);
                }

                //if time has run out begin to count down ai timeout
                if (timeCountdown.Seconds <= 0)
                    timeRemaining += gameTime.ElapsedGameTime;

                // HUD and soldier totals are refreshed after the zones update, so they reflect
                // this frame's zone changes.
                hud.Update(level.Zones);
                CalculateNumberOfSoldiersActive();

                // The aliens stay frozen until stage 7 sets sendAlien.
                if (sendAlien)
                    enemy.Update(gameTime, level, true);

                UpdateAudio(gameTime);

                // reset the orginial MousePosition to ensure it doesn't go off the screen
                InputManager.ResetMousePosition();

                // Runs after the player and zone updates, so red destinations follow where
                // soldiers ended up this frame.
                UpdatePickUpShip();
            }
        }

        // needed to be override for outposts
        protected virtual void UpdatePickUpShip()
        {
            //update redpositions
            for (int i = 0; i < player.Red.Destinations.Count; i++)
            {
                // Each red destination follows its soldier: the soldier is looked up by ID on the
                // player's side of the destination's zone, and when found its current position
                // becomes the destination; a zone ID of -1 or a soldier no longer there leaves the
                // destination unchanged.
                Destination d = player.Red.Destinations[i];
                if (GetSoldier(d.ZoneID, 0, d.SoldierID) != null)
                    player.Red.Destinations[i].SetPosition(GetSoldier(d.ZoneID, 0, d.SoldierID).Position);
            }
        }

        private void UpdateAudio(GameTime gameTime)
        {
            // Reapplies menu playback and the current excitement level each frame; the GameTime
            // argument is not read.
            SongManager.SetPlaybackMode(PlaybackMode.Menu);
            SongManager.SetGameExcitement(excitementLevel);
        }

        /// <summary>
        /// Handles user input.
        /// </summary>
        public override void HandleInput(InputManager input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // finde the in control player
            int playerIndex = (int)ControllingPlayer;
            // ControllingPlayer must be set: casting a null PlayerIndex? to int throws, and the
            // value indexes the keyboard and gamepad state arrays.
            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];
            // A pad that was connected last frame and is not connected now counts as a pause
            // request below.
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];
            // skip the rest of the tutorial
            if (input.IsCheating(ControllingPlayer))
            {
                // Skipping leaves the same way as finishing stage 18: to the main menu when opened
                // from the menu, otherwise through ReturnToMap.
                if (fromMenu)
                {
                    LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreen(), new MainMenuScreen());
                }
                else
                    ReturnToMap();
            }

            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                // Bloom is hidden before a pause screen is pushed; the tutorial pause screen is
                // used when opened from the menu, and the game pause screen with a lesson hint
                // otherwise.
                ScreenManager.bloom.Visible = false;
                //Add a pause Screen
                if(fromMenu)
                    ScreenManager.AddScreen(new PauseTutorialScreen(), ControllingPlayer);
                else
                    ScreenManager.AddScreen(new PauseGameScreen(this, "Complete the lesson"), ControllingPlayer);
            }
            else
            {
                // The whole-level view is cleared before the player's input is read each frame.
                player.ShowEntireLevel = false;
                enemy.HandleInput();

                // Input reaches the cursor only after stage 3; while cursorControl holds, the
                // cursor, and with it the camera, is placed on the first alien ship instead.
                if (showCursor)
                {
                    if (!cursorControl)
                        player.HandleInputTutorial(input, level.Zones, buttonA, buttonB, buttonX, buttonY);
                    else
                    {
                        player.SetPosition(enemy.Ships[0].Position);
                    }
                }

                // Stage logic runs after the cursor update, so stage 4 sees this frame's cursor
                // position.
                UpdateTutorial(input, ControllingPlayer);

                // Clears any vibration on the controlling pad every frame.
                Vibrate(input, playerIndex);
            }
        }

        /// <summary>
        /// Every call marks the frame as waiting for a press through showButton, which Draw uses
        /// for the prompt and for Cornelious's dance; a press is the Select action for player one
        /// or a left mouse press.
        /// </summary>
        bool IsButtonPress(InputManager input)
        {
            showButton = true;
            if (input.IsActionTriggered(Actions.Select, PlayerIndex.One) ||
                input.IsMouseButtonPress(MouseButtons.Left))
                return true;
            return false;
        }

        void Vibrate(InputManager input, int playerIndex)
        {
            input.ResetVibration((PlayerIndex)playerIndex);
        }

        /// <summary>
        /// Builds the matrix used by both world passes of Draw from the cursor, the player's zoom
        /// and the world bounds, for a 1280 by 720 screen centred at (640, 360).
        /// </summary>
        public Matrix GetCameraTransform()
        {
            Vector2 cursorPosition = player.Cursor.Position;
            float zoom = player.ScreenZoom;
            Vector2 screenCenter = new Vector2(640f, 360f);
            // Taken before clamping, so the zoom below pivots on the real cursor, while the final
            // shift uses the clamped one.
            Vector2 cursorDisplacement = new Vector2(-cursorPosition.X, -cursorPosition.Y);

            Matrix originTranslation = Matrix.CreateTranslation(screenCenter.X, screenCenter.Y, 0);
            Matrix cursorTranslation = Matrix.CreateTranslation(cursorDisplacement.X, cursorDisplacement.Y, 0);
            Matrix reverseCursorTranslation = Matrix.CreateTranslation(-cursorDisplacement.X, -cursorDisplacement.Y, 0);

            Matrix zoomMatrix = Matrix.CreateScale(zoom);

            Vector2 scaledScreenCenter = screenCenter * zoom;
            Vector2 scaledMapBounds = new Vector2(player.WorldBounds.Width * zoom, player.WorldBounds.Height * zoom);

            // The cursor is clamped so the view stays inside the world: with zoom 1 and bounds of
            // 1280 by 720 the only allowed point is (640, 360), giving no shift; with the stage 9
            // width of 2000, a cursor at X 1500 is clamped to 1360 and the view shifts left by
            // 720, showing X 720 to 2000.
            if (cursorPosition.X < scaledScreenCenter.X)
                cursorPosition.X = scaledScreenCenter.X;

            if (cursorPosition.Y < scaledScreenCenter.Y)
                cursorPosition.Y = scaledScreenCenter.Y;

            if (cursorPosition.X > scaledMapBounds.X - scaledScreenCenter.X)
                cursorPosition.X = scaledMapBounds.X - scaledScreenCenter.X;

            if (cursorPosition.Y > scaledMapBounds.Y - scaledScreenCenter.Y)
                cursorPosition.Y = scaledMapBounds.Y - scaledScreenCenter.Y;

            cursorPosition.X = cursorPosition.X - scaledScreenCenter.X;
            cursorPosition.Y = cursorPosition.Y - scaledScreenCenter.Y;

            Matrix cursorInScreen = Matrix.CreateTranslation(-cursorPosition.X, -cursorPosition.Y, 0);
            Matrix cameraTransform;
            float scalarWidth = 0;
            float scalarHeight = 0;
            Matrix scaleMatrix;

            // Whole-level mode ignores the cursor and scales each axis so the world fills the
            // screen; a 2000-wide world gets 640 / 1000 = 0.64 horizontally.
            if (player.ShowEntireLevel)
            {
                scalarWidth = screenCenter.X / (player.WorldBounds.Width / 2f);
                scalarHeight = screenCenter.Y / (player.WorldBounds.Height / 2f);
                scaleMatrix = Matrix.CreateScale(scalarWidth, scalarHeight, 1);
                cameraTransform = scaleMatrix;
            }
            else
            {
                // The matrices apply left to right: move the cursor to the origin, zoom, move
                // back, then apply the clamped screen shift.
                cameraTransform = cursorTranslation;
                cameraTransform *= zoomMatrix;
                cameraTransform *= reverseCursorTranslation;
                cameraTransform *= cursorInScreen;
            }

            return cameraTransform;
        }

        private void LoadTutorial()
        {
            // One popup per script line, each loaded through this screen's content; only the first
            // starts active, so an empty script leaves no entry 0 to activate.
            textPopup = new Popup[script.Count];
            for (int i = 0; i < script.Count; i++)
            {
                textPopup[i] = new Popup(script[i]);
                textPopup[i].Load(content);
            }
            textPopup[0].IsActive = true;
            // The cursor stays hidden and ignores input until stage 3 ends.
            showCursor = false;

            // Start points for player ships 0 to 3, used by SetShipStartPosition.
            startingPositions[0] = new Vector2(140, 200);
            startingPositions[1] = new Vector2(80, 300);
            startingPositions[2] = new Vector2(110, 250);
            startingPositions[3] = new Vector2(50, 350);

            //first move is different
            firstCursorPosition = player.Cursor.Position;
        }

        private void UpdateTutorial(InputManager input, PlayerIndex? controllingPlayer)
        {
            // In stage 9 the world widens to 2000 once the first alien ship reports
            // ShipState.Back, letting the clamped camera follow the ship past the screen edge; any
            // other stage, or aliens holding the first zone, resets it to 1280 by 720.
            if(tutorialStage == 9 && enemy.Ships[0].State == ShipState.Back)
                player.WorldBounds = new Rectangle(0, 0, 2000, 720);
            if (tutorialStage != 9 || level.Zones[0].HasAliens)
                player.WorldBounds = new Rectangle(0, 0, 1280, 720);

            // reset soldiers to no ammo & alien control
            if (tutorialStage < 10)
            {
                // Before stage 10, the ammo of soldiers held by the player and of those in the
                // first zone is zeroed every frame, so ammo only stays from the stage 10 lesson
                // on.
                foreach (Soldier soldier in player.Soldiers)
                {
                    soldier.Ammo = 0;
                }
                foreach (Soldier soldier in level.Zones[0].Soldiers[0])
                {
                    soldier.Ammo = 0;
                }
            }


            // Each case waits on its own condition and advances through ShowNextMessage, at most
            // one stage per call; stages 0 to 3, 5, 6, 12 and 14 to 17 just wait for a press.
            switch (tutorialStage)
            {
                case 0:
                    if (IsButtonPress(input))
                    {
                        ShowNextMessage();
                    }
                    break;

                case 1:
                    if (IsButtonPress(input))
                    {
                        ShowNextMessage();
                    }
                    break;

                case 2:
                    if (IsButtonPress(input))
                    {
                        ShowNextMessage();
                    }
                    break;

                case 3:
                    if (IsButtonPress(input))
                    {
                        ShowNextMessage();
                        // The press that ends stage 3 reveals the cursor and lets it take input.
                        showCursor = true;
                    }
                    break;

                case 4:
                    // The press only counts once the cursor has left its load-time position;
                    // setting cursorMoved also stops Update from pulling it back to Hud.Center.
                    if (player.Cursor.Position != firstCursorPosition)
                    {
                        cursorMoved = true;
                        if (IsButtonPress(input))
                        {
                            ShowNextMessage();
                        }
                    }
                    break;

                case 5:
                    if (IsButtonPress(input))
                    {
                        ShowNextMessage();
                        // Ending stage 5 unlocks the X action.
                        allowButtonInput = 1;
                        buttonX = true;
                    }
                    break;

                case 6:
                    if (IsButtonPress(input))
                    {
                        ShowNextMessage();
                    }
                    break;

                case 7:
                    // Stage 7 waits until exactly three player soldiers stand in the first zone,
                    // then releases the aliens with their first ship crawling at speed 0.01.
                    if(level.Zones[0].Soldiers[0].Count == 3)
                    {
                        ShowNextMessage();
                        sendAlien = true;
                        enemy.Ships[0].MovementSpeed = .01f;
                    }
                    break;

                case 8:
                    // Once the player controls the first zone, the alien ship moves at speed 5 and
                    // the cursor and camera lock onto it.
                    if (level.Zones[0].HasControl[0])
                    {
                        enemy.Ships[0].MovementSpeed = 5;
                        ShowNextMessage();
                        cursorControl = true;
                    }
                    break;

                case 9:
                    // Cornelious faces the ship: unflipped when it is to his right, flipped
                    // otherwise.
                    if (enemy.Ships[0].Position.X > cornelious.Position.X)
                        cornelious.Flip = SpriteEffects.None;
                    else
                        cornelious.Flip = SpriteEffects.FlipHorizontally;
                    // When the aliens reach the first zone, the player gets the cursor back and
                    // the stage ends.
                    if (level.Zones[0].HasAliens == true)
                        cursorControl = false;
                    if (level.Zones[0].HasAliens == true)
                    {
                        ShowNextMessage();
                    }
                    break;

                case 10:
                    // In stage 10 the Y action is open, and soldiers in the first zone get their
                    // health restored to maximum on every frame of the fight.
                    buttonY = true;
                    foreach (Soldier soldier in level.Zones[0].Soldiers[0])
                    {
                        soldier.Health = soldier.MaxHealth;
                    }
                    if (level.Zones[0].HasAliens == true)
                        cursorControl = false;
                    // The stage ends when no aliens remain in the first zone, which also unlocks
                    // A.
                    if (level.Zones[0].HasAliens == false)
                    {
                        ShowNextMessage();
                        buttonA = true;
                    }
                    break;

                case 11:
                if (level.Zones[0].HasHumans)
                {
                    // While humans hold the zone, soldiers at exactly 100 health drop to half, and
                    // any soldier above 50 then sets all of them to 99; with MaxHealth 100, the
                    // first frame takes 100 to 50, and once healing lifts one soldier to 60, all
                    // become 99.
                    if (level.Zones[0].Soldiers[0][0].Health == 100)
                        foreach (Soldier soldier in level.Zones[0].Soldiers[0])
                        {
                            soldier.Health = soldier.MaxHealth / 2;
                        }
                    foreach (Soldier soldier in level.Zones[0].Soldiers[0])
                    {
                        // Ammo is kept full throughout this stage.
                        soldier.Ammo = soldier.MaxAmmo;
                    }
                    for (int i = 0; i < level.Zones[0].Soldiers[0].Count; i++)
                    {
                        if (level.Zones[0].Soldiers[0][i].Health > 50)
                        {
                            for (int j = 0; j < level.Zones[0].Soldiers[0].Count; j++)
                            {
                                level.Zones[0].Soldiers[0][j].Health = 99;
                            }
                        }
                    }
                    // The stage ends when NeedsMedic reports false for the player's side of the
                    // zone, which also unlocks B.
                    if (level.Zones[0].NeedsMedic(0) == false)
                    {
                        ShowNextMessage();
                        buttonB = true;
                    }
                }
                    break;

                case 12:
                    if (IsButtonPress(input))
                    {
                        ShowNextMessage();
                    }
                    break;

                case 13:
                    // Stage 13 ends when no player soldier is left in the first zone.
                    if (level.Zones[0].Soldiers[0].Count == 0)
                    {
                        ShowNextMessage();
                        break;
                    }
                    break;
                
                case 14:
                    if (IsButtonPress(input))
                    {
                        ShowNextMessage();
                    }
                    break;

                case 15:
                    if (IsButtonPress(input))
                    {
                        ShowNextMessage();
                    }
                    break;
                
                case 16:
                    if (IsButtonPress(input))
                    {
                        ShowNextMessage();
                    }
                    break;

                case 17:
                    if (IsButtonPress(input))
                    {
                        ShowNextMessage();
                    }
                    break;

                case 18:
                    if (IsButtonPress(input))
                    {
                        // Stage 18 is the last: a press hides bloom and leaves, either to the main
                        // menu or through ReturnToMap, without changing the stage number.
                        ScreenManager.bloom.Visible = false;
                        if (fromMenu)
                        {
                            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreen(), new MainMenuScreen());
                        }
                        else
                            ReturnToMap();
                    }
                    break;
            }

            // Runs on every call after any stage change above, so a ship's threshold takes effect
            // on the same frame.
            MoveShips();
        }

        private void ResetAmmo()
        {
            if (level.Zones[0].HasHumans == true)
                foreach (Soldier soldier in level.Zones[0].Soldiers[0])
                {
                    soldier.Ammo = 0;
                }
        }

        /// <summary>
        /// Marks the tutorial level as completed with 3 survivors and opens access up to at least
        /// level 3, keeping any later level already open. A screen is loaded only when the level
        /// has a cutscene; otherwise nothing is loaded from here.
        /// </summary>
        private void ReturnToMap()
        {
            Session.Data.AccessibleLevel = Math.Max(Session.Data.AccessibleLevel, 3);
            Session.Data.Level[level.Id].completed = true;
            Session.Data.Level[level.Id].survived = 3;

            if (level.HasCutscene)
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                    new CutsceneScreen(Play.Map, level.Cutscene, level.CutsceneMusicClip));
        }

        private void GoToNextStage()
        {
            if (timeRemaining.Seconds >= interval)
                ShowNextMessage();
        }

        private void ShowNextMessage()
        {
            // The next index must exist in textPopup; resetting timeRemaining and the mouth count
            // gives the new line a fresh start.
            textPopup[tutorialStage].IsActive = false;
            tutorialStage++;
            textPopup[tutorialStage].IsActive = true;
            timeRemaining = TimeSpan.Zero;
            elder.AmountOfMouthMoves = 0;
        }

        private void MoveShips()
        {
            // Stage thresholds: ship 0 sets off at stage 5, ship 2 at stage 9, ship 1 at stage 11
            // and ship 3 at stage 12.
            SetShipStartPosition(0, 5);
            SetShipStartPosition(1, 11);
            SetShipStartPosition(2, 9);
            SetShipStartPosition(3, 12);
        }

        private void SetShipStartPosition(int shipId, int stage)
        {
            // Acts only once the stage has reached the threshold and before the ship has arrived;
            // once the ship sits exactly on its start point the flag latches and the ship is never
            // touched here again.
            if (tutorialStage >= stage && !destinationReached[shipId])
            {
                // A ship with queued destinations is left alone; an idle one is set to MoveToStart
                // toward its start point on every frame until it arrives.
                if (player.Ships[shipId].Destinations.Count < 1)
                {
                    player.Ships[shipId].State = ShipState.MoveToStart;
                    player.Ships[shipId].StartPosition = startingPositions[shipId];
                }
                if (player.Ships[shipId].Position == startingPositions[shipId])
                    destinationReached[shipId] = true;
            }
        }

        /// <summary>
        /// Draws the level.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // clear the background
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, backgroundColor, 0, 0);

            // set the camera transform
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, GetCameraTransform());

            // The first pass uses deferred order, so background, zone glow and scenery behind
            // layer 0 are drawn in call order.
            spriteBatch.Draw(backgroundTexture, Vector2.Zero, Color.White);

            // glowby for the zone needs to be drawn on it's own for flawless rendering in xbox
            player.DrawZoneGlow(spriteBatch, level.Zones);

            // Scenery with a negative layer is drawn behind everything; layer 0 and above waits
            // for the second pass.
            for (int i = 0; i < level.Sceneries.Count; i++)
            {
                if (level.Sceneries[i].Layer < 0)
                    level.Sceneries[i].Draw(spriteBatch);
            }

            spriteBatch.End();

            // The second pass, also through the camera, sorts by layer depth instead of call
            // order.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, GetCameraTransform());

            foreach (Zone zone in level.Zones)
            {
                zone.DrawTutorial(gameTime, spriteBatch, tutorialStage >= 10);
            }
            DrawPickUpSoldiers(gameTime);

            // draws the buttons when you need to press them
            DrawButtons(gameTime);

            for (int i = 0; i < level.Sceneries.Count; i++)
            {
                if (level.Sceneries[i].Layer >= 0)
                    level.Sceneries[i].Draw(spriteBatch);
            }

            // The unlock flags are passed in the order X, A, Y, B.
            bool[] buttons = { buttonX, buttonA, buttonY, buttonB };
            player.DrawTutorial(gameTime, spriteBatch, level.Zones, buttons);
            cornelious.Draw(spriteBatch);
            if (sendAlien)
                enemy.Draw(gameTime, spriteBatch, level.Zones);

            foreach (PickUp pickUp in level.PickUps)
            {
                pickUp.Draw(gameTime, spriteBatch);
                pickUp.DrawArrow(gameTime, spriteBatch);
            }

            // Only the first caveman under the cursor gets a health bar, so overlapping soldiers
            // never stack bars.
            foreach (Soldier caveman in GetCavemen())
            {
                if (player.Intersects(caveman.BoundingRect))
                {
                    caveman.DrawHealthBar(spriteBatch);
                    break;
                }
            }

            spriteBatch.End();

            // The third pass has no transform, so popups, the input wheel, the cursor and the dust
            // are placed in screen pixels.
            spriteBatch.Begin();
                // Cornelious's animation is chosen before DrawPopups clears showButton: he dances
                // while a press is awaited and idles otherwise.
                if (showButton)
                    cornelious.CurrentSprite = cornelious.Animations.Dance1;
                else
                    cornelious.CurrentSprite = cornelious.Animations.Idle;
                DrawPopups(gameTime, spriteBatch);

                //draws the circle wheel around the cursor
                player.InputWheel.Draw(spriteBatch);

                // draw the cursor controlled by the player
                if (showCursor && !cursorControl)
                {
                    player.DrawCursor(spriteBatch);
                }
                if (dustEmitter.IsActive())
                    dustEmitter.Draw(spriteBatch);
            spriteBatch.End();

            // During a transition, the back buffer fades toward black by the inverse of the
            // transition alpha.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        private void DrawBackground(SpriteBatch spriteBatch)
        {
            float amountToDraw = level.ScreenSize.X / backgroundTexture.Width;

            for (int i = 0; i < (int)amountToDraw; i++) 
            {
                spriteBatch.Draw(backgroundTexture, new Vector2(i * backgroundTexture.Width, 0), Color.White);
            }            
        }

        private void DrawPopups(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // stop it from writing over the top til time has elapsed properly
            if (timeCountdown.Seconds <= 0)
                for (int i = 0; i < script.Count; i++)
                {
                    // The active popup's script line is drawn through the elder speaker, with the
                    // button prompt when a press is awaited.
                    if (textPopup[i].IsActive)
                    {
                        elder.IsActive = true;
                        elder.Draw(spriteBatch, script[i]);
                    }
                    if (showButton)
                        elder.DrawButton(gameTime, spriteBatch);
                }
            // Cleared here, so the prompt only shows on frames where input handling asked for a
            // press.
            showButton = false;
        }

        private void DrawButtons(GameTime gameTime)
        {
            double totalSec = gameTime.TotalGameTime.TotalSeconds;
            // sin(6t) + 1 ranges from 0 to 2, so the scale swings between 1 and 1.1 about once a
            // second.
            float pulsate = (float)Math.Sin(totalSec * 6) + 1;

            // loop to make the buttons glow
            float scale = 1 + pulsate * 0.05f;

            //display the wacka wacka
            switch (tutorialStage)
            {
                // The icon over the first zone shows the action being taught: X in stage 7, Y in
                // 10, A in 11, and B in 12 and 13, the last three only while humans hold the zone.
                case 7:
                    DrawButton(scale, xButtonTexture);
                    break;
                
                case 10:
                    if (level.Zones[0].HasHumans)
                        DrawButton(scale, yButtonTexture);
                    break;
                case 11:
                    if (level.Zones[0].HasHumans)
                        DrawButton(scale, aButtonTexture);
                    break;
                case 12: case 13:
                    if (level.Zones[0].HasHumans)
                        DrawButton(scale, bButtonTexture);
                    break;
            }
        }

        private void DrawHud()
        {
            hud.Draw(spriteBatch, level.Zones, player.Cursor.Position, 
                soldiersRemaining[(int)PlayerIndex.One].ToString(), 
                soldiersRemaining[(int)PlayerIndex.Two].ToString());
        }

        private void DrawShadowedString(SpriteFont font, string value, Vector2 position, Color color)
        {
            spriteBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black);
            spriteBatch.DrawString(font, value, position, color);
        }

        private void DrawShadowedString(SpriteFont font, string value, Vector2 position, Color color, Vector2 origin)
        {
            spriteBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(font, value, position, color, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
        }

        private string GetCountdownString(int second)
        {
            string displayString = "";

            switch (second)
            {
                case 3:
                    displayString = "READY";
                    break;
                case 2:
                    displayString = "SET";
                    break;
                case 1:
                    displayString = "BATTLE!";
                    break;
            }

            return displayString;
        }

        private Vector2 GetTextOrigin(SpriteFont font, string text)
        {
            return font.MeasureString(text) / 2;
        }

        private void DrawButton(float scale, Texture2D texture)
        {
            //draw the button above the zone
            Vector2 drawPosition;
            Vector2 origin;
            drawPosition = level.Zones[0].Position;
            // With the origin at the texture's centre, the icon is centred on the first zone's
            // position and scales about that point.
            origin = new Vector2(texture.Width / 2, texture.Height / 2);

            spriteBatch.Draw(texture, drawPosition, null, Color.White, 0, origin, scale, SpriteEffects.None, 0);
        }

        // if they are pick up soldiers
        // needed to be override for foundries
        protected virtual void DrawPickUpSoldiers(GameTime gameTime)
        {
            // Counts marked soldiers across all zones as a fraction of the red ship's capacity;
            // with MaxCapacity 4, successive arrows get 1, 0.75, 0.5 and 0.25.
            float capacity = 0;
            foreach (Zone zone in level.Zones)
            {
                foreach (Soldier soldier in zone.Soldiers[(int)PlayerIndex.One])
                {
                    foreach (Destination destination in player.Red.Destinations)
                    {
                        // A soldier named by any red destination is marked for pick-up.
                        if (destination.SoldierID == soldier.ID)
                        {
                            soldier.IsGettingPickedUp = true;
                        }
                    }
                    if (soldier.IsGettingPickedUp)
                    {
                        //red ship pick up
                        soldier.DrawPickUp(spriteBatch, gameTime, arrowDownTexture, 1 - capacity);
                        capacity += 1f / player.Red.MaxCapacity;
                    }
                    // Marks are cleared once the red ship is Ready or full, after this frame's
                    // arrow has been drawn.
                    if (player.Red.State == ShipState.Ready || player.Red.IsFull)
                        soldier.IsGettingPickedUp = false;
                }
            }
        }

        protected void CalculateNumberOfSoldiersActive()
        {
            // All zone and ship counts are rebuilt from zero on each call.
            soldiersInZones[(int)PlayerIndex.One] = 0;
            soldiersInZones[(int)PlayerIndex.Two] = 0;
            soldiersInShips[(int)PlayerIndex.One] = 0;
            soldiersInShips[(int)PlayerIndex.Two] = 0;

            for (int i = 0; i < level.Zones.Count; i++)
            {
                soldiersInZones[(int)PlayerIndex.One] += level.Zones[i].Soldiers[(int)PlayerIndex.One].Count;
                soldiersInZones[(int)PlayerIndex.Two] += level.Zones[i].Soldiers[(int)PlayerIndex.Two].Count;
            }
            // Only ships 0 and 3 of each side are counted as carrying soldiers, and both sides
            // need at least four ships for these lookups.
            if (player.Ships[0].Soldiers.Count > 0)
                soldiersInShips[(int)PlayerIndex.One] += player.Ships[0].Soldiers.Count;
            if (player.Ships[3].Soldiers.Count > 0)
                soldiersInShips[(int)PlayerIndex.One] += player.Ships[3].Soldiers.Count;
            if (enemy.Ships[0].Soldiers.Count > 0)
                soldiersInShips[(int)PlayerIndex.Two] += enemy.Ships[0].Soldiers.Count;
            if (enemy.Ships[3].Soldiers.Count > 0)
                soldiersInShips[(int)PlayerIndex.Two] += enemy.Ships[3].Soldiers.Count;


            // Remaining means soldiers still held by the side plus those carried plus those in
            // zones; for example, 2 held, 3 in ship 0 and 4 in zones gives 9.
            soldiersRemaining[(int)PlayerIndex.One] = player.Soldiers.Count + 
                soldiersInShips[(int)PlayerIndex.One] + soldiersInZones[(int)PlayerIndex.One];
            soldiersRemaining[(int)PlayerIndex.Two] = enemy.Soldiers.Count +
                soldiersInShips[(int)PlayerIndex.Two] + soldiersInZones[(int)PlayerIndex.Two];
        }

        protected bool HasOwnedAllBases(int playerNumber)
        {
            if (GetNumberOfBases(playerNumber) == level.Zones.Count)
                return true;
            return false;
        }

        protected int GetNumberOfBases(int playerNumber)
        {
            int baseCount = 0;
            for (int i = 0; i < level.Zones.Count; i++)
            {
                if (level.Zones[i].HasControl[playerNumber])
                    baseCount++;
            }
            return baseCount;
        }

        protected Soldier GetSoldier(int zoneID, int index, int id)
        {
            // Index 0 searches the player's side of the zone and index 1 the aliens'; a zone ID of
            // -1, any other index, or no matching ID gives null.
            if (zoneID != -1)
            {
                if (index == 0)
                    foreach (Soldier soldier in level.Zones[zoneID].Soldiers[0])
                    {
                        if (soldier.ID == id)
                            return soldier;
                    }
                else if (index == 1)
                    foreach (Soldier soldier in level.Zones[zoneID].Soldiers[1])
                    {
                        if (soldier.ID == id)
                            return soldier;
                    }
            }
            return null;
        }

        private List<Soldier> GetCavemen()
        {
            // Gathers the player's held soldiers, those aboard the red and blue ships, and those
            // in the first zone only; Draw uses the list to find the caveman under the cursor.
            List<Soldier> soldiers = new List<Soldier>();
            foreach (Soldier soldier in player.Soldiers)
            {
                soldiers.Add(soldier);
            }
            foreach (Soldier soldier in player.Red.Soldiers)
            {
                soldiers.Add(soldier);
            }
            foreach (Soldier soldier in player.Blue.Soldiers)
            {
                soldiers.Add(soldier);
            }
            foreach (Soldier soldier in level.Zones[0].Soldiers[0])
            {
                soldiers.Add(soldier);
            }
            return soldiers;
        }

        #endregion

        #region Fields

        readonly static TimeSpan WarningTime = TimeSpan.FromSeconds(30);

        #endregion
    }
}
