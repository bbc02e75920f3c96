/*
 * Runs one playable battle level. It loads a Level asset and builds zones, both commanders, the
 * HUD, item notices and effects from it. Each frame it then advances either an intro camera tour
 * or the battle, and decides the outcome. LoadContent calls CreateWorld, whose loaders must run in
 * order because later ones need the world type, textures and mission lines set by earlier ones.
 * During play, UpdateGame advances the timers and both commanders, grants award progress from
 * before/after counts, moves pick-ups and the camera, and ends with LevelCompleted. Draw renders
 * through four sprite batches into an off-screen target that ScreenShake copies to the back
 * buffer, and the soldier totals from CalculateSoldiersRemaining feed the awards, HUD and win
 * rules.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using XnaLibrary;

namespace XnaProject
{
    public class LevelScreen : GameScreen
    {
        #region Fields
        /// <summary>
        /// Speaker that exists only on level 16 and stays null elsewhere, so each use of it sits
        /// behind a level 16 check.
        /// </summary>
        protected Speaker cornelious;
        /// <summary>
        /// Lines handed to the Cornelious speaker when LoadContent creates it.
        /// </summary>
        List<string> corneliousScript = new List<string>
        {
            "Get your asses up here!",
            "The gate is complete!"
        };
        /// <summary>
        /// Set in LoadContent for a fixed list of level ids; HandleInput lets the triggers change
        /// the zoom target only while it is true.
        /// </summary>
        protected bool canZoom;
        public bool shake;
        /// <summary>
        /// Set by UpdateAwards once the matching ship gets a destination, or up front by LoadWorld
        /// on level 1 and in Space; UpdateEndAwards grants Green Peace or Mellow Yellow only if the
        /// flag is still false at the win.
        /// </summary>
        bool deployGreen;
        bool deployYellow;

        protected ContentManager content;
        protected SpriteBatch spriteBatch;
        protected string filePath = "";

        protected World world;
        protected Rectangle worldBounds;
        protected Color backgroundColor = Color.White;

        protected GameRules gameRule;
        protected ProtectCharacter protectCharacter;
        /// <summary>
        /// At or below this much time left, the clock flashes red and UpdateAudio raises the music
        /// excitement to 4.
        /// </summary>
        protected static readonly TimeSpan WarningTime = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Copied from level.Horde; while true, UpdateHorde calls RespawnSoldiers on any frame with
        /// no aliens left.
        /// </summary>
        protected bool isHorde;
        /// <summary>
        /// Lets the time-up reinforcements be added once; LoadRuleSet clears it.
        /// </summary>
        protected bool hasAddedEnemies;

        /// <summary>
        /// Starts as Intro, becomes Play on the Select action, and is set to CavemenWin or
        /// AliensWin by the outcome checks.
        /// </summary>
        protected GameState gameState;
        /// <summary>
        /// Pre-battle countdown starting at five seconds; its Seconds component decides whether the
        /// commanders may act and which Ready/Set/Battle overlay is drawn.
        /// </summary>
        protected TimeSpan timeCountdown;
        /// <summary>
        /// Battle clock built from level.Time minutes; it keeps falling below zero after expiry,
        /// and UpdateTimeUp steps through those negative seconds.
        /// </summary>
        protected TimeSpan timeRemaining;
        /// <summary>
        /// False when level.Time is zero, which turns off the clock display, the time-up
        /// reinforcements and the low-time music.
        /// </summary>
        protected bool hasTimeLimit;
        /// <summary>
        /// True for a positive KillCount; the HUD then shows the kills still needed instead of the
        /// alien total.
        /// </summary>
        protected bool hasKillCount;

        protected Level level;
        protected List<Zone> zones = new List<Zone>();
        protected CommanderAI enemy = new CommanderAI();
        protected Commander player = new Commander();

        protected Hud hud;
        /// <summary>
        /// Totals per side: CalculateSoldiersRemaining fills the Green slot for the player's side
        /// and the Red slot for the enemy's, counting zones, ships and each commander's own list.
        /// </summary>
        protected int[] soldiersRemaining = new int[2];
        /// <summary>
        /// Intermediate sums that CalculateSoldiersRemaining rebuilds from zero on every call.
        /// </summary>
        protected int[] soldiersInZones = new int[2];
        protected int[] soldiersInShips = new int[2];
        protected int[] soldiersBases = new int[2];

        /// <summary>
        /// Built in LoadRuleSet for every rule except Zones and Domination; it stays null
        /// otherwise, so its update and draw are null-checked.
        /// </summary>
        protected BaseArea beacon;

        protected Vector2 cursorStartPosition;
        /// <summary>
        /// Two anchors, the player's first and the enemy's second, handed to both commanders; the
        /// intro's Select action moves the player to the first.
        /// </summary>
        protected Vector2[] basePositions = new Vector2[2];
        /// <summary>
        /// Soldier count from the hunt constructor; zero means the campaign army is loaded without
        /// an explicit count.
        /// </summary>
        protected int countSoldiers;

        protected Texture2D overlayItemHuntTexture;
        protected Texture2D arrowDownTexture;
        /// <summary>
        /// Guide buttons drawn in the order X, A, Y, B; the matching showButtons flags light them
        /// for one frame only, because DrawGuideButtons clears each flag after drawing.
        /// </summary>
        protected Texture2D[] overlayButtons = new Texture2D[4];
        protected bool[] showButtons = new bool[4];

        /// <summary>
        /// Set only for Beach levels; turns on the guide button hints in UpdateGame and DrawHud.
        /// </summary>
        protected bool isEarly;
        #region Overlay
        protected Texture2D overlayAlienTexture;
        protected Texture2D overlayCavemanTexture;
        protected Texture2D overlayZoneTexture;
        protected Texture2D overlayCorneliousTexture;
        protected SpriteFont smallFont;
        protected SpriteFont mediumFont;
        protected SpriteFont largeFont;

        protected Texture2D backgroundTexture;

        protected Texture2D iconCaveyHeadTexture;
        protected Texture2D iconAlienHeadTexture;

        protected Texture2D overlayReadyTexture;
        protected Texture2D overlaySetTexture;
        protected Texture2D overlayBattleTexture;

        /// <summary>
        /// Parallel lists indexed by PickUp.Id: entry i of each list describes the same item, so
        /// entries are always appended to both together.
        /// </summary>
        protected List<Transition> overlayStrings = new List<Transition>();
        protected List<Transition> overlayTextures = new List<Transition>();
        protected List<string> overlayMissions = new List<string>();

        /// <summary>
        /// The whole scene is drawn into this target each frame, and ScreenShake then copies it to
        /// the back buffer.
        /// </summary>
        protected RenderTarget2D renderTarget;
        protected Texture2D SceneTexture;

        protected EffectManager effectManager;
        protected CloudShadows cloudShadows;

        /// <summary>
        /// Music intensity passed to SongManager; it rises to 4 when little time is left and drops
        /// to 0 when the level ends.
        /// </summary>
        protected int excitementLevel;
        #endregion


        List<string> scriptArnieDeath = new List<string>
        {
            "MY ONLY SON!!!",
            "How could you let him die?!\nYou should've been protecting him!",
            "WHYYYYYYYYYYYYYYYYYY!"
        };
        List<string> scriptGateCompleted = new List<string>
        {
            "Cavemen, get your asses up here!",
            "And turn into the elite!"
        };

        protected bool showButton = false;
        /// <summary>
        /// Step of the intro tour in UpdateIntro: 0 moves right, 1 down, 2 left with the start
        /// prompt, 3 up, and then the tour restarts at 0.
        /// </summary>
        protected int scroll = 0;
        protected bool hasZoneCountIncreased = false;
        protected bool hasZoneCountDecreased = false;

        protected Transition buttonTransition;
        protected Transition pressTextTransition;
        protected Transition toStartTextTransition;

        protected Texture2D buttonATexture;

        int previousKillCount;


        protected Vector2 screenSize;

        protected Vector2 cursorSpeed = new Vector2(0, 0);
        protected Vector2 cursorMaxSpeed = new Vector2(10.0f, 10.0f);
        protected float cursorSpeedDecay = 0.9f;

        /// <summary>
        /// World point at the middle of the view; UpdateCamera eases it toward the cursor and
        /// clamps it so the view stays inside the level.
        /// </summary>
        protected Vector2 cameraCentrePosition = Vector2.Zero;
        protected Vector2 cameraSpeed = Vector2.Zero;
        protected Vector2 cameraMaxSpeed = new Vector2(8.0f, 8.0f);
        /// <summary>
        /// Share of the remaining distance to the cursor covered each frame; at 0.99 the camera
        /// almost snaps to its target.
        /// </summary>
        protected float cameraSpeedDecay = 0.99f;

        protected float cameraMinScale = 0.5f;
        /// <summary>
        /// Zoom that eases toward cameraTargetScale; values below 1 show more of the level because
        /// ViewportSize divides the screen size by it.
        /// </summary>
        protected float cameraCurrentScale = 1.0f;
        protected float cameraTargetScale = 1.0f;
        protected float cameraOldScale;
        /// <summary>
        /// Multiplied by the frame time to give the lerp factor; at 60 frames per second that
        /// closes about a third of the remaining zoom gap per frame.
        /// </summary>
        protected float cameraZoomSpeed = 20f;

        /// <summary>
        /// Largest pixel offset applied to the scene image in each direction while shake is set.
        /// </summary>
        protected int shakeRange = 10;

        /// <summary>
        /// Seconds accumulated while the level 16 speaker is drawn.
        /// </summary>
        protected float textDuration;

        // Game state variables.
        protected readonly string aliensDefeatedString = "All of the aliens have been wiped out!";
        protected readonly string beaconsCreatedString = "Looks like the beacons have been built.";
        protected readonly string firesCreatedString = "Fires have been built on all zones!";
        protected readonly string cavemenDefeatedString = "Your cavemen have been defeated...";
        protected readonly string timeExceededString = "Looks like you were too slow to defeat them.";
        /// <summary>
        /// GameLost compares its message against this string to choose the failure screen that
        /// carries Arnie's death script.
        /// </summary>
        protected readonly string colinDiedString = "Nooooooo! Colin has died!";
        protected readonly string corneliusDiedString = "Cornelious has perished!";
        protected readonly string timeSurvivedString = "You survived the battle!";
        protected readonly string hordeKillString = "The enemies have fled!";
        protected readonly string youWinString = "The cavemen win the battle!";

        /// <summary>
        /// Message passed to GameWon or GameLost; the last check in a frame that sets a result also
        /// sets this text.
        /// </summary>
        protected string endingText = "";

        protected Vector2 previousPosition = Vector2.Zero;
        protected bool hasDrawnBubble;
        #endregion

        #region Properties
        public ContentManager Content
        {
            get { return content; }
        }

        public ProtectCharacter ProtectCharacter
        {
            get { return protectCharacter; }
        }

        public TimeSpan TimeCountdown
        {
            get { return timeCountdown; }
        }

        public TimeSpan TimeRemaining
        {
            get { return timeRemaining; }
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public string Difficulty { get; set; }
        public int Reward { get; set; }
        #endregion


        #region Initialization
        //Constructors

        //constructor called from a menu item
        public LevelScreen(string filePath)
        {
            // Asset path that LoadContent later loads as a Level through the content manager.
            this.filePath = filePath;

            // Animations of the enter/exit transition
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        //constructor called from a hunt menu item
        public LevelScreen(string filePath, int numSoldiers)
        {
            this.filePath = filePath;
            // A non-zero count makes CreateWorld use the LoadCampaign overload that takes a
            // soldier number.
            countSoldiers = numSoldiers;

            // Animations of the enter/exit transition
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        //constructor called from the free play menu item
        public LevelScreen(int id)
        {
            // Free play picks the level by its index in the saved level list and takes its file
            // name.
            filePath = Session.Data.Level[id].fileName;

            // Animations of the enter/exit transition
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
        public override void LoadContent()
        {
            // The content manager is created once and reused if LoadContent runs again;
            // UnloadContent releases everything it loaded.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            spriteBatch = ScreenManager.SpriteBatch;

            // ResetElapsedTime stops the game loop from catching up on the time spent loading, so
            // the first frames after the load don't get a large elapsed time.
            System.Threading.Thread.Sleep(1);
            ScreenManager.Game.ResetElapsedTime();


            // The level must be loaded before CreateWorld, which reads all of its settings from
            // it.
            level = content.Load<Level>(filePath);
            CreateWorld();
            
            // Fixed 1280 by 720 screen; the camera starts centred on that area, and ViewportSize
            // is derived from it.
            screenSize.X = 1280f;
            screenSize.Y = 720f;
            cameraCentrePosition.X = screenSize.X / 2f;
            cameraCentrePosition.Y = screenSize.Y / 2f;



            //for zooming screen in and out on the world
            if (level.Id == 4 || level.Id == 6 || level.Id == 8 || level.Id == 10 || level.Id == 11 || level.Id == 12 ||
                level.Id == 13 ||
                level.Id == 14 || level.Id == 15 || level.Id == 16)
            {
                canZoom = true;
            }

            // Only level 16 gets the Cornelious speaker; HandleInput activates it once the player
            // holds zone 0.
            if (level.Id == 16)
            {
                cornelious = new Speaker(SpeakingCharacter.Cornelious, SpeakingPosition.Right, corneliousScript, false);
                cornelious.LoadContent(content);
            }

            // Bloom is on during the battle and is turned off again in UnloadContent, GameWon and
            // GameLost.
            ScreenManager.bloom.Visible = true;

            //start playing the correct background music
            ScreenManager.bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[5];
            // Music switches to unsynchronized playback at the current excitement, then the
            // world's song from GetMusic starts.
            SongManager.SetPlaybackMode(PlaybackMode.Unsynchronized);
            SongManager.SetGameExcitement(excitementLevel);

            SongManager.PlaySong(GetMusic(), SongTransition.Play);

            // In zone order, each zone's base position plus a fixed offset is given to the effect
            // manager as a per-zone anchor.
            Vector2 offset = new Vector2(36, 25);
            List<Vector2> baseWorldPositions = new List<Vector2>();
            foreach (Zone zone in level.Zones)
            {
                baseWorldPositions.Add(zone.BaseArea.Position + offset);
            }
            effectManager = new EffectManager(Content, ScreenManager.GraphicsDevice,
                    new Point((int) level.ScreenSize.X, (int) level.ScreenSize.Y),
                    baseWorldPositions);

            PresentationParameters pp = ScreenManager.GraphicsDevice.PresentationParameters;
            // Off-screen target the size of the back buffer with no depth buffer; Draw renders
            // into it so ScreenShake can redraw the finished frame with an offset.
            renderTarget = new RenderTarget2D(ScreenManager.GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, false,
                                              ScreenManager.GraphicsDevice.DisplayMode.Format, DepthFormat.None);

            // The audio engine is set up from its XACT global settings, wave bank and sound bank
            // files.
            AudioManager.Initialize("Content\\Audio\\Cavemen and Aliens\\Cavemen_and_ Aliens.xgs", 
                "Content\\Audio\\Cavemen and Aliens\\Cavemen_and_ Aliens.xwb", 
                "Content\\Audio\\Cavemen and Aliens\\Cavemen_and_ Aliens.xsb");

            base.LoadContent();
        }

        protected virtual void CreateWorld()
        {
            // Cleared first because LoadRuleSet and LoadCharacterToProtect append mission lines to
            // it.
            overlayMissions = new List<string>();

            // Order matters: LoadWorld sets world, which LoadGraphics needs for the background
            // path, and LoadRuleSet and LoadOverlay load through the content manager.
            LoadWorld();
            LoadRuleSet();
            LoadCharacterToProtect();
            LoadOverlay();

            // Every level starts in the intro tour; HandleInput switches it to Play.
            gameState = GameState.Intro;
            worldBounds = new Rectangle(0, 0, (int) level.ScreenSize.X, (int) level.ScreenSize.Y);

            // Must run before LoadIntro, which measures buttonATexture.
            LoadGraphics();


            Name = level.Name;
            Description = level.Description;
            Difficulty = level.Difficulty;
            Reward = level.Reward;

            // Each zone builds its graphics, then takes its spawn positions from the zone template
            // that matches its grass texture.
            foreach (Zone zone in level.Zones)
            {
                zone.LoadContent(ScreenManager.GraphicsDevice);
                ZoneTemplate template = Session.GetZone(zone.TextureGrassAsset);
                zone.LoadPositions(content, template);
            }
            if (countSoldiers == 0)
            {
                player.LoadCampaign(content, level, Session.Data.Army);
            }
            else
            {
                player.LoadCampaign(content, level, countSoldiers, Session.Data.Army);
            }

            enemy.Load(content, level);


            // Provisional totals from the commanders' own lists only; the
            // CalculateSoldiersRemaining call below replaces them with full counts.
            soldiersRemaining[0] = player.Soldiers.Count;
            soldiersRemaining[1] = enemy.Soldiers.Count;

            // Create the hud.
            hud = new Hud();
            // The HUD takes the zone count and the first zone's maximum points, so a level needs
            // at least one zone.
            hud.LoadContent(content, level.Zones.Count, level.Zones[0].MaximumPoints);

            // A zero time means no limit; otherwise minutes are converted, so 2.5 becomes 2:30.
            if (level.Time == 0.0f)
            {
                hasTimeLimit = false;
            }
            else
            {
                timeRemaining = TimeSpan.FromMinutes(level.Time);
                hasTimeLimit = true;
            }


            // Create the countdown.
            timeCountdown = TimeSpan.FromSeconds(5);


            if (level.KillCount > 0)
            {
                hasKillCount = true;
            }

            // Places each zone soldier of both teams at the spawn position with the same index in
            // that zone's SoldierPositions list.
            for (int teamIndex = 0; teamIndex < 2; teamIndex++)
            {
                foreach (Zone zone in level.Zones)
                {
                    for (int i = 0; i < zone.SoldierPositions[teamIndex].Count; i++)
                    {
                        for (int j = 0; j < zone.Soldiers[teamIndex].Count; j++)
                        {
                            zone.Soldiers[teamIndex][j].Position = zone.SoldierPositions[teamIndex][j];
                        }
                    }
                }
            }
            // The cursor's starting point is remembered as the player's base position.
            cursorStartPosition = player.BasePosition;

            LoadIntro();


            // Only the protected character gets a health bar shown above it in the world.
            if (protectCharacter == ProtectCharacter.Arnie)
            {
                GetArnie().ShowHealthBar = true;
            }
            if (protectCharacter == ProtectCharacter.Cornelious)
            {
                GetCornelious().ShowHealthBar = true;
            }

            // Outside Space, each side's anchor is its commander's base. In Space the first and
            // last path nodes are used instead, and with no path nodes both anchors stay at the
            // zero vector.
            if (level.Location != World.Space)
            {
                basePositions[0] = player.BasePosition;
                basePositions[1] = enemy.BasePosition;

                player.SetBasePositions(basePositions);
                enemy.SetBasePositions(basePositions);
            }
            else if (level.PathNodes.Count > 0)
            {
                basePositions[0] = level.PathNodes[0];
                basePositions[1] = level.PathNodes[level.PathNodes.Count - 1];

                player.SetBasePositions(basePositions);
                enemy.SetBasePositions(basePositions);
            }
            CalculateSoldiersRemaining();

            // Recorded after the full count, so it includes aliens in zones and ships; the HUD and
            // GameWon measure kills against it.
            enemy.StartingSoldierCount = soldiersRemaining[1];
        }

        protected void LoadIntro()
        {
            Vector2 centerPosition = GameConstants.ScreenCenter;

            // The A button sits at screen centre. 'Press' is placed half a button width plus 10
            // pixels to its left and 'to Start!' half a button width to its right;
            // DrawIntroduction right-aligns the first and left-aligns the second so the text wraps
            // around the button.
            buttonTransition = new Transition(.01f, buttonATexture, centerPosition);

            Vector2 textPosition = centerPosition;
            textPosition.X -= buttonATexture.Width / 2 + 10;
            pressTextTransition = new Transition(.01f, "Press", textPosition);

            textPosition = centerPosition;
            textPosition.X += buttonATexture.Width / 2;
            toStartTextTransition = new Transition(.01f, "to Start!", textPosition);
        }

        protected void LoadGraphics()
        {
            // The background path is built from the world's enum name, so LoadWorld must have set
            // world first.
            backgroundTexture = AssetManager.GetTexture("Textures/Scenery/" + world.ToString() + "/background");
            buttonATexture = AssetManager.GetTexture("Textures/Icons/button_a");

            iconAlienHeadTexture = AssetManager.GetTexture("Textures/Icons/head_alien");
            iconCaveyHeadTexture = AssetManager.GetTexture("Textures/Icons/head_caveman");

            overlayReadyTexture = AssetManager.GetTexture("Textures/Hud/OverlayReady");
            overlaySetTexture = AssetManager.GetTexture("Textures/Hud/OverlaySet");
            overlayBattleTexture = AssetManager.GetTexture("Textures/Hud/OverlayBattle");

            overlayAlienTexture = AssetManager.GetTexture("Textures/Icons/head_alien");
            overlayCavemanTexture = AssetManager.GetTexture("Textures/Icons/head_caveman");
            overlayCorneliousTexture = AssetManager.GetTexture("Textures/Icons/head_cornelious");
            overlayZoneTexture = AssetManager.GetTexture("Textures/Icons/zones");

            overlayButtons[0] = AssetManager.GetTexture("Textures/Hud/ButtonX");
            overlayButtons[1] = AssetManager.GetTexture("Textures/Hud/ButtonA");
            overlayButtons[2] = AssetManager.GetTexture("Textures/Hud/ButtonY");
            overlayButtons[3] = AssetManager.GetTexture("Textures/Hud/ButtonB");

            arrowDownTexture = AssetManager.GetTexture("Textures/Icons/red_arrow");

            smallFont = Fonts.SmalFont;
            mediumFont = Fonts.MediumFont;
            largeFont = Fonts.BigFont;
        }

        protected void LoadOverlay()
        {
            // Item notices appear below the HUD centre: the icon 70 pixels down and the caption 60
            // pixels below the icon.
            Vector2 textureOffset = new Vector2(Hud.Area.Center.X, Hud.Area.Center.Y + 70);
            Vector2 textOffset = new Vector2(Hud.Area.Center.X, textureOffset.Y + 60);

            // Level pick-ups get ids 0 to n-1 here, matching the indexes of their new overlay
            // entries; each notice lasts five seconds.
            for (int i = 0; i < level.PickUps.Count; i++)
            {
                level.PickUps[i].Id = i;
                overlayStrings.Add(new Transition());
                overlayTextures.Add(new Transition());
                overlayTextures[i].LoadTextureContent(content, level.PickUps[i].AssetName, TimeSpan.FromSeconds(5), textureOffset);

                // The caption is the gold value, a space and the name, so an item N worth 50 reads
                // '50 N'; with no gold value it is the name after a leading space.
                string value = "";
                
                if (level.PickUps[i].GoldValue > 0)
                {
                    value = level.PickUps[i].GoldValue.ToString();
                }
                overlayStrings[i].LoadTextContent(content, value + " " + level.PickUps[i].Name, TimeSpan.FromSeconds(5), textOffset);

                if (level.ItemHunt != null || level.ItemHunt != "")
                {
                    // Keeps the icon of the item named as the level's hunt target; the HUD draws
                    // it later beside 'GET'.
                    if (level.PickUps[i].Name == level.ItemHunt)
                    {
                        overlayItemHuntTexture = overlayTextures[i].Texture;
                    }
                }


            }
            // Items carried by enemy soldiers are numbered after the level pick-ups, taking the
            // current list count as id, so with 4 level items the first carried item gets id 4.
            // Their notices last three seconds and end with ' Collected'.
            for (int i = 0; i < level.Soldiers2.Count; i++)
            {
                if (level.Soldiers2[i].PickUp != null)
                {
                    int id = overlayStrings.Count;
                    level.Soldiers2[i].PickUp.Id = id;

                    overlayStrings.Add(new Transition());
                    overlayTextures.Add(new Transition());

                    string value = "";

                    if (level.Soldiers2[i].PickUp.GoldValue > 0)
                    {
                        value = level.Soldiers2[i].PickUp.GoldValue.ToString();
                    }

                    overlayTextures[id].LoadTextureContent(content, level.Soldiers2[i].PickUp.AssetName,
                                                           TimeSpan.FromSeconds(3), textureOffset);
                    overlayStrings[id].LoadTextContent(content, value + " " + level.Soldiers2[i].PickUp.Name + " Collected",
                                                       TimeSpan.FromSeconds(3), textOffset);

                    if (level.ItemHunt != null || level.ItemHunt != "")
                    {
                        if (level.Soldiers2[i].PickUp.Name == level.ItemHunt)
                        {
                            overlayItemHuntTexture = overlayTextures[id].Texture;
                        }
                    }

                }
            }
        }

        protected void LoadCharacterToProtect()
        {
            // Maps the level's protect setting to the enum and adds a mission line; an unknown
            // name falls back to None and adds no mission.
            switch (level.Protect)
            {
                case "None":
                    protectCharacter = ProtectCharacter.None;
                    break;
                case "Arnie":
                    protectCharacter = ProtectCharacter.Arnie;
                    overlayMissions.Add("Protect Colin from enemies");
                    break;
                case "Cornelious":
                    protectCharacter = ProtectCharacter.Cornelious;
                    overlayMissions.Add("Protect Cornelious from enemies");
                    break;
                default:
                    protectCharacter = ProtectCharacter.None;
                    break;
            }

        }

        protected void LoadWorld()
        {
            // An unrecognised world name leaves world unchanged.
            switch (level.World)
            {
                case "Beach":
                    world = World.Beach;
                    // Beach is the only world that sets isEarly.
                    isEarly = true;
                    break;
                case "Cave":
                    world = World.Cave;
                    break;
                case "Desert":
                    world = World.Desert;
                    break;
                case "Forest":
                    world = World.Forest;
                    // One cloud shadow per 64 pixels of level width, so a 2560 pixel level gets
                    // 40; it is created only for Forest, which matches the Forest checks before
                    // its Update and Draw.
                    cloudShadows = new CloudShadows((int)(level.ScreenSize.X / 64), new Vector2(level.ScreenSize.X, level.ScreenSize.Y));
                    break;
                case "Mountains":
                    world = World.Mountains;
                    break;
                case "Space":
                    world = World.Space;
                    break;
            }

            // Clear colour of the render target, which shows wherever the background tiles don't
            // reach.
            switch (world)
            {
                case World.Beach:
                    backgroundColor = new Color(24, 107, 154);
                    break;
                case World.Cave:
                    backgroundColor = new Color(118, 118, 118);
                    break;
                case World.Desert:
                    backgroundColor = new Color(251, 232, 134);
                    break;
                case World.Forest:
                    backgroundColor = new Color(77, 177, 134);
                    break;
                case World.Mountains:
                    backgroundColor = new Color(118, 118, 118);
                    break;
                case World.Space:
                    backgroundColor = new Color(131, 114, 148);
                    break;
            }

            // Marks both ship colours as deployed on level 1 and in Space, so Green Peace and
            // Mellow Yellow can't be earned there.
            if (level.Id == 1 || world == World.Space)
            {
                deployYellow = true;
                deployGreen = true;
            }
        }

        protected void LoadRuleSet()
        {
            // Two spellings are accepted for DefeatAll. Each rule sets gameRule and adds the
            // mission text shown on the pause screen; an unmatched name leaves gameRule unchanged
            // and adds no mission.
            switch (level.Rules)
            {
                case "DefeatAll":
                case "Defeat All":
                    gameRule = GameRules.DefeatAll;
                    if (level.KillCount > 0)
                    {
                        overlayMissions.Add("Kill " + level.KillCount + " Aliens");
                    }
                    else
                    {
                        overlayMissions.Add("Kill all aliens");
                    }

                    break;
                case "Domination":
                    gameRule = GameRules.Domination;
                    if (level.KillCount > 0)
                    {
                        overlayMissions.Add("Kill " + level.KillCount + " Aliens or capture all zones");
                    }
                    else
                    {
                        overlayMissions.Add("Kill all aliens or capture all zones");
                    }

                    break;
                case "Time":
                    gameRule = GameRules.Time;
                    // For example, level.Time 5 gives 'Survive for 5 minutes'.
                    overlayMissions.Add("Survive for " + level.Time + " minutes");
                    break;
                case "Zones":
                    gameRule = GameRules.Zones;
                    overlayMissions.Add("Take control of all zones");
                    break;
                case "Checkpoint":
                    gameRule = GameRules.Checkpoint;
                    overlayMissions.Add("Aid your team to the finish line");
                    break;
            }
            // An item hunt adds its own mission on top of the rule's mission.
            if (level.ItemHunt != "")
            {
                overlayMissions.Add("Find " + level.ItemHunt);
            }

            if (level.Horde)
                isHorde = true;
            else
                isHorde = false;


            // Zones and Domination levels have no beacon. Otherwise the beacon goes 200 pixels
            // right of and 100 pixels above the last scenery item that uses the right-hand base
            // texture, or at the origin if there is none.
            if (gameRule != GameRules.Zones && gameRule != GameRules.Domination)
            {
                Vector2 position = Vector2.Zero;
                foreach (Scenery scenery in level.Sceneries)
                {
                    if (scenery.TextureAsset == "Textures/Scenery/base_right")
                    {
                        position = scenery.Position;
                        position.Y -= 100;
                        position.X += 200;
                    }
                }
                beacon = new BaseArea(Base.Beacon, position);
                beacon.LoadContent(content);
            }

            // Cleared so the time-up reinforcements can be added once in this run.
            hasAddedEnemies = false;
        }

        protected SongEnum GetMusic()
        {
            // Beach and Cave share a track; any other world value falls through to the default
            // song.
            switch (world)
            {
                case World.Beach:
                    return SongEnum.HackingMcLamers;
                case World.Cave:
                    return SongEnum.HackingMcLamers;
                case World.Desert:
                    return SongEnum.JungleRoll;
                case World.Forest:
                    return SongEnum.Iciness;
                case World.Mountains:
                    return SongEnum.ShermansMarch;
                case World.Space:
                    return SongEnum.Pixelspace;
            }
            return SongEnum.DailyRoad;
        }




        #endregion
        #region Unload/Update/Input
        /// <summary>
        /// Unloads graphics content for this screen.
        /// </summary>
        public override void UnloadContent()
        {
            ScreenManager.bloom.Visible = false;
            content.Unload();
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                // Tests the level's world string, as LoadWorld does, because cloudShadows is
                // created only for Forest.
                if (level.World == "Forest")
                {
                    cloudShadows.Update();
                }
                // The effect manager's camera depends on the state: in the intro it sits half a
                // screen up and left of the player's position at scale 1, and during play it uses
                // the view's top-left corner and the current zoom.
                if (gameState == GameState.Intro)
                {
                    effectManager.gameTime = gameTime;
                    effectManager.cursorPosition = new Vector2(0, 0);
                    effectManager.camPosition = new Vector2(player.Position.X - 640, player.Position.Y - 360);
                    effectManager.scale = 1.0f;

                    UpdateIntro(gameTime);
                    buttonTransition.Update();
                    pressTextTransition.Update();
                    toStartTextTransition.Update();
                }
                else 
                {
                    effectManager.gameTime = gameTime;
                    effectManager.cursorPosition = player.Cursor.Position;
                    effectManager.camPosition = ViewportMinPos;
                    effectManager.scale = cameraCurrentScale;
                    UpdateGame(gameTime);
                }
                
                InputManager.ResetMousePosition();
            }

            // Runs even while the screen is inactive; a zone counts as controlled for the effects
            // only when its ControlPoints is exactly 100.
            List<bool> hasControl = new List<bool>();
            for (int i = 0; i < level.Zones.Count; i++)
            {
                if (level.Zones[i].ControlPoints == 100)
                {
                    hasControl.Add(true);
                }
                else
                {
                    hasControl.Add(false);
                }
            }

            effectManager.Update(level.Id, world.ToString(), hasControl);
            // Also runs every frame, so the red ships' targets keep following their soldiers while
            // the screen is inactive.
            UpdatePickUpShip();
        }

        protected virtual void UpdateIntro(GameTime gameTime)
        {
            // Moves the tour point one velocity step per frame around the level, half a screen in
            // from each edge: right until x reaches width minus 640, down until y reaches height
            // minus 360, back left to 640, then up to 360.
            float x = player.Cursor.Position.X;
            float y = player.Cursor.Position.Y;

            switch (scroll)
            {
                case 0:
                    x += player.Cursor.Velocity.X;
                    if (x >= level.ScreenSize.X - 640)
                    {
                        scroll++;
                    }
                    break;
                case 1:
                    y += player.Cursor.Velocity.Y;
                    if (y >= level.ScreenSize.Y - 360)
                    {
                        scroll++;
                    }
                    break;
                case 2:
                    // From the return leg on, the start prompt stays visible, and each prompt
                    // transition is set to Normal every frame unless it is already fading in.
                    showButton = true;

                    if (buttonTransition.CurrentTransition != TransitionState.FadeIn)
                    {
                        buttonTransition.CurrentTransition = TransitionState.Normal;
                    }
                    if (buttonTransition.CurrentTransition != TransitionState.FadeIn)
                    {
                        buttonTransition.CurrentTransition = TransitionState.Normal;
                    }
                    if (pressTextTransition.CurrentTransition != TransitionState.FadeIn)
                    {
                        pressTextTransition.CurrentTransition = TransitionState.Normal;
                    }
                    if (pressTextTransition.CurrentTransition != TransitionState.FadeIn)
                    {
                        pressTextTransition.CurrentTransition = TransitionState.Normal;
                    }
                    if (toStartTextTransition.CurrentTransition != TransitionState.FadeIn)
                    {
                        toStartTextTransition.CurrentTransition = TransitionState.Normal;
                    }
                    if (toStartTextTransition.CurrentTransition != TransitionState.FadeIn)
                    {
                        toStartTextTransition.CurrentTransition = TransitionState.Normal;
                    }

                    x -= player.Cursor.Velocity.X;
                    if (x <= 640)
                    {
                        scroll++;
                    }
                    break;
                case 3:
                    y -= player.Cursor.Velocity.Y;
                    if (y <= 360)
                    {
                        scroll++;
                    }
                    break;
                // When step 3 finishes, scroll becomes 4 and this branch restarts the tour at step
                // 0 on the next frame.
                default:
                    scroll = 0;
                    break;
            }

            // The new coordinates go to player.SetPosition; IntroScreenMatrix centres the view on
            // player.Cursor.Position.
            player.SetPosition(x, y);
        }

        protected virtual void UpdateGame(GameTime gameTime)
        {
            // Update the time remaining.
            if (timeCountdown.Seconds > 0)
            {
                // The countdown runs only while its whole-seconds part is positive: from 5 s it
                // ticks down until it falls below 1 s, say to 0.98 s, where Seconds is 0. From
                // then on only timeRemaining decreases, and the commanders are told the battle has
                // started.
                timeCountdown -= gameTime.ElapsedGameTime;
                if (timeCountdown < TimeSpan.Zero)
                    timeCountdown = TimeSpan.Zero;
            }
            else
            {
                timeRemaining -= gameTime.ElapsedGameTime;
            }
            // Counts are taken before anything moves this frame, so UpdateAwards can compare them
            // with the totals after the updates.
            int previousEnemyCount = soldiersRemaining[1];
            int previousZoneCount = GetNumberOfBases(0);

            // The third argument turns true once the countdown's seconds reach zero.
            player.Update(gameTime, level, timeCountdown.Seconds <= 0);
            enemy.Update(gameTime, level, timeCountdown.Seconds <= 0);



            // Arnie's kill count before the zones update. The "Colin!" award fires when it rises
            // this frame.
            if (world == World.Forest && GetArnie() != null)
            {
                previousKillCount = GetArnie().KillCount;
            }
            foreach (Zone zone in level.Zones)
            {
                zone.Update(gameTime, player.ClonedArnie);

                // On Beach levels, the guide buttons for the zone under the cursor are lit from
                // ship and zone state; the flags last only until DrawGuideButtons draws and clears
                // them.
                if (isEarly && player.HoveredZone == zone.Id)
                {
                    if ((player.HasSoldier && player.Blue.State == ShipState.Idle) ||
                        (player.Blue.Destinations.Count < player.Blue.Soldiers.Count && zone.Soldiers[0].Count < 10))
                    {
                        showButtons[0] = true;
                    }
                    if (zone.HasSoldier(0))
                    {
                        showButtons[1] = player.Ships[1].Capacity > 0;
                        showButtons[2] = player.Ships[2].Capacity > 0;
                        showButtons[3] = !player.Ships[(int)SoldierColor.White].IsFull;
                    }
                }
                // An alien that carries an item drops it once it is dead or dying; DropItem clears
                // the soldier's item, so the drop happens once.
                foreach (Soldier soldier in zone.Soldiers[1])
                {
                    if (soldier.PickUp != null && soldier.IsDeadOrDying)
                    {
                        DropItem(soldier);
                    }
                }

            }
            if (beacon != null)
            {
                beacon.Update(gameTime, 100, null);
            }

            // If the white ship carries an item while still heading for a pick-up's position, it
            // is turned back toward its start.
            if (player.Ships[(int)SoldierColor.White].PickUp != null)
            {
                foreach (PickUp pickUp in level.PickUps)
                {
                    if (player.Ships[(int)SoldierColor.White].TargetPosition == pickUp.Position)
                    {
                        player.Ships[(int) SoldierColor.White].TargetPosition =
                            player.Ships[(int) SoldierColor.White].StartPosition;
                        player.Ships[(int) SoldierColor.White].State = ShipState.Returning;
                    }
                }
            }

            hud.Update(level.Zones);

            // Recounted before the awards so the kill and zone differences use this frame's
            // totals, and again after UpdateHorde so any change it makes is counted before
            // LevelCompleted.
            CalculateSoldiersRemaining();
            UpdateAwards(previousEnemyCount, previousZoneCount);
            UpdateHorde();

            CalculateSoldiersRemaining();

            // Time-up handling runs every frame from the last second before zero until the clock
            // is a full minute negative.
            if (IsTimeUp())
            {
                UpdateTimeUp(gameTime);
            }

            UpdatePickUps(gameTime);

            UpdateAudio(gameTime);
            UpdateCamera(gameTime);
            // Outcome checks run last, after every count and timer for the frame is final.
            LevelCompleted();
        }

        protected virtual void UpdatePickUpShip()
        {
            // Keeps each red ship destination on its soldier's current position, so the ship
            // follows a soldier who moves; the player's ship looks up Green soldiers and the
            // enemy's looks up Red ones. A destination whose soldier isn't found, or whose zone id
            // is -1, keeps its old position.
            for (int j = 0; j < player.Red.Destinations.Count; j++)
            {
                Destination destination = player.Red.Destinations[j];
                if (GetSoldier(destination.ZoneID, (int)SoldierColor.Green, destination.SoldierID) != null)
                {
                    player.Red.Destinations[j].SetPosition(
                        GetSoldier(destination.ZoneID, (int)SoldierColor.Green, destination.SoldierID).Position);
                }
            }

            for (int j = 0; j < enemy.Red.Destinations.Count; j++)
            {
                Destination destination = enemy.Red.Destinations[j];
                if (GetSoldier(destination.ZoneID, (int)SoldierColor.Red, destination.SoldierID) != null)
                {
                    enemy.Red.Destinations[j].SetPosition(
                        GetSoldier(destination.ZoneID, (int)SoldierColor.Red, destination.SoldierID).Position);
                }
            }

        }

        protected void UpdatePickUps(GameTime gameTime)
        {
            // Advances every item notice; both overlay lists have the same length.
            for (int i = 0; i < overlayStrings.Count; i++)
            {
                overlayStrings[i].Update(gameTime);
                overlayTextures[i].Update(gameTime);
            }

            Ship ship = player.Ships[(int) SoldierColor.White];
            
            for (int i = 0; i < level.PickUps.Count; i++)
            {
                // The white ship collects an item when it sits exactly on the item's position and
                // its first destination has SoldierID -1, meaning it isn't tied to a soldier. The
                // item is cloned into the ship, removed from the level, and that destination is
                // consumed.
                if (ship.Destinations.Count > 0 &&
                    ship.Position == level.PickUps[i].Position && ship.Destinations[0].SoldierID == -1)
                {
                    ship.PickUp = new PickUp();
                    ship.PickUp.Clone(level.PickUps[i]);
                    
                    level.PickUps.Remove(level.PickUps[i]);

                    ship.Destinations.RemoveAt(0);
                }

                
            }


            // Once the carried item reaches its destination, it is cloned into the player's
            // inventory and its notice is retargeted and restarted by setting both transitions to
            // Normal. Its effect then applies, and the ship is emptied so the item is handled
            // once.
            if (ship.PickUp != null && ship.PickUp.DestinationReached)
            {
                //move to cavemen inventory
                PickUp pickUp = new PickUp();
                pickUp.Clone(ship.PickUp);
                player.AddPickUp(pickUp);
                overlayStrings[ship.PickUp.Id].Text = pickUp.Description;
                overlayTextures[ship.PickUp.Id].Texture = pickUp.Texture;

                overlayStrings[ship.PickUp.Id].CurrentTransition = TransitionState.Normal;
                overlayTextures[ship.PickUp.Id].CurrentTransition = TransitionState.Normal;

                ActivatePickUp(ship.PickUp.Name);

                //remove carried item
                ship.PickUp = null;
            }
            
        }

        protected void ActivatePickUp(string pickUpName)
        {
            // Health and Ammo refill every caveman in the zones, with the commander and in both
            // ships; other item names have no immediate effect.
            switch (pickUpName)
            {
                case "Health":
                    foreach (Soldier soldier in ActiveCavemen())
                    {
                        soldier.Health = soldier.MaxHealth;
                    }
                    break;
                case "Ammo":
                    foreach (Soldier soldier in ActiveCavemen())
                    {
                        soldier.Ammo = soldier.MaxAmmo;
                    }
                    break;
            }
        }

        protected void DropItem(Soldier soldier)
        {
            // The copy starts where the soldier fell and targets the white ship's start; it joins
            // level.PickUps, so UpdatePickUps and Draw treat it like any placed item.
            PickUp copy = new PickUp();
            copy.Clone(soldier.PickUp);
            copy.Position = soldier.Position;
            copy.TargetPosition = player.Ships[(int) SoldierColor.White].StartPosition;
            level.PickUps.Add(copy);
            soldier.PickUp = null;
        }

        protected void UpdateAwards(int previousEnemyCount, int previousZoneCount)
        {
            string playerName = Session.Data.Gamertag;

            // Checked every frame, so progress is added on each frame that the dust stays cleared.
            if (world == World.Desert)
            {
                if (effectManager.HasRemovedAllDust())
                {
                    Session.Data.Awards.AddAwardProgress("Who Ya Gonna Call", playerName, 1);
                }
            }

            // Any fall in the alien total counts as kills: going from 12 to 9 adds 3 to
            // EnemyKillCount and 3 Alien Assassin steps.
            if (previousEnemyCount > soldiersRemaining[1])
            {
                int amount = previousEnemyCount - soldiersRemaining[1];
                for (int i = 0; i < amount; i++)
                {
                    player.EnemyKillCount += 1;
                    Session.Data.Awards.AddAwardProgress("Alien Assassin", playerName, 1);
                }
            }

            // SoldiersHelped is reported and then reset, so each help is counted once.
            if (player.SoldiersHelped > 0)
            {
                Session.Data.Awards.AddAwardProgress("A friend in need", playerName, player.SoldiersHelped);
            }
            player.SoldiersHelped = 0;

            // One King of the Hills step per zone gained this frame; going from 1 to 3 held zones
            // adds 2.
            if (previousZoneCount < GetNumberOfBases(0))
            {
                int zones = GetNumberOfBases(0) - previousZoneCount;
                for (int i = 0; i < zones; i++)
                {
                    Session.Data.Awards.AddAwardProgress("King of the Hills", playerName, 1);
                }
            }

            // Every zone with a HoldTime of 60 or more adds a step on each frame that this holds.
            foreach (Zone zone in level.Zones)
            {
                if (zone.HoldTime >= 60)
                {
                    Session.Data.Awards.AddAwardProgress("Lazy Hog", playerName, 1);
                }
            }

            // Progress is added only if Arnie's kill count grew during this frame's zone updates.
            if (world == World.Forest)
            {
                if (GetArnie() != null)
                {
                    if (GetArnie().KillCount > previousKillCount)
                    {
                        Session.Data.Awards.AddAwardProgress("Colin!", playerName, 1);
                    }
                }
            }

            // A destination on ship slot 1 marks green as deployed, and one on slot 2 marks
            // yellow, for the end-of-level awards.
            if (player.Ships[1].Destinations.Count > 0)
            {
                deployGreen = true;
            }
            if (player.Ships[2].Destinations.Count > 0)
            {
                deployYellow = true;
            }
        }

        protected void UpdateHorde()
        {
            if (isHorde)
            {
                // In horde mode, RespawnSoldiers runs on any frame with no aliens in the zones,
                // with the enemy commander or in its ships.
                if (ActiveAliens().Count == 0)
                {
                    enemy.RespawnSoldiers();
                }
            }
        }

        protected void UpdateAudio(GameTime gameTime)
        {
            SongManager.SetPlaybackMode(PlaybackMode.Unsynchronized);
            // Once a timed level is at 30 seconds or less, excitement stays at 4 until
            // UpdateSharedRules resets it to 0 when the level ends.
            if (hasTimeLimit && timeRemaining <= WarningTime)
            {
                excitementLevel = 4;
            }
            SongManager.SetGameExcitement(excitementLevel);
        }

        protected virtual void UpdateTimeUp(GameTime gameTime)
        {
            // Steps through the clock's last seconds: under one second left switches bloom to
            // preset 6, at -1 s the reinforcements are added once, and from -2 s preset 5 returns,
            // as at load.
            if (timeRemaining.Seconds == 0)
            {
                ScreenManager.bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[6];
            }
            if (timeRemaining.Seconds == -1 && !hasAddedEnemies)
            {
                AddEnemies();
                hasAddedEnemies = true;
            }
            if (timeRemaining.Seconds <= -2)
            {
                ScreenManager.bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[5];
            }

            // While time is up, every alien in a zone is refuelled each frame.
            foreach (Zone zone in level.Zones)
            {
                foreach (Soldier alien in zone.Soldiers[1])
                {
                    alien.Refuel();
                }
            }
        }

        protected void AddEnemies()
        {
            foreach (Zone zone in level.Zones)
            {
                // Tops each zone up to its maximum alien count, using the spawn slot with the same
                // index, so a zone holding 3 of 8 gets 5 new soldiers at positions 3 to 7. Each
                // soldier is cloned from the enemy's template, so SoldierPositions[1] needs at
                // least MaxSoldierCount entries.
                for (int i = zone.Soldiers[1].Count; i < zone.MaxSoldierCount; i++)
                {
                    Soldier soldier = new Soldier();
                    soldier.CloneNew(enemy.ClonedSoldier);
                    soldier = new Soldier(soldier, zone.SoldierPositions[1][i],
                                          zone.SoldierPositions[1][i]);
                    zone.Soldiers[(int) SoldierColor.Red].Add(soldier);
                }
            }
        }

        protected void RefreshSoldiers(Zone zone)
        {
            if (zone.ControlPoints <= -100)
            {
                foreach (Soldier soldier in zone.Soldiers[0])
                {
                    if (soldier.State == SoldierState.AtBase)
                    {
                        if (soldier.Health < soldier.MaxHealth)
                        {
                            soldier.IsRefreshing = true;
                        }
                        else
                        {
                            soldier.IsRefreshing = false;
                        }
                        soldier.Health += soldier.RefuelHealthRate;
                    }
                    else
                    {
                        soldier.IsRefreshing = false;
                    }
                }
            }
            if (zone.ControlPoints >= 100)
            {
                foreach (Soldier soldier in zone.Soldiers[1])
                {
                    if (soldier.State == SoldierState.AtBase)
                    {
                        if (soldier.Health < soldier.MaxHealth)
                        {
                            soldier.IsRefreshing = true;
                        }
                        else
                        {
                            soldier.IsRefreshing = false;
                        }
                        soldier.Health += soldier.RefuelHealthRate;
                    }
                    else
                    {
                        soldier.IsRefreshing = false;
                    }
                }
            }
        }

        protected Vector2 ViewportSize
        {
            // Size of the visible world area: 1280 by 720 at scale 1 and 2560 by 1440 at scale
            // 0.5.
            get { return screenSize/cameraCurrentScale; }
        }

        protected Vector2 ViewportMinPos
        {
            get
            {
                // Top-left world corner of the view; it is also passed to the effect manager as
                // the camera position.
                return new Vector2(cameraCentrePosition.X - ViewportSize.X / 2f, cameraCentrePosition.Y - ViewportSize.Y / 2f);
            }
        }

        protected Vector2 ViewportMaxPos
        {
            get
            {
                return new Vector2(cameraCentrePosition.X + ViewportSize.X / 2f, cameraCentrePosition.Y + ViewportSize.Y / 2f);
            }
        }

        protected void UpdateCamera(GameTime gameTime)
        {
            Vector2 target = player.Cursor.Position;

            // Zoom eases toward its target before the viewport is measured, so the clamps below
            // use this frame's scale.
            cameraCurrentScale = MathHelper.Lerp(cameraCurrentScale, cameraTargetScale, cameraZoomSpeed * (float) gameTime.ElapsedGameTime.TotalSeconds);

            // Moves the centre 99 percent of the way to the cursor: from 640 toward a cursor at
            // 740 the step is 99, so the centre ends at 739.
            cameraSpeed.X = target.X - cameraCentrePosition.X;
            cameraSpeed.Y = target.Y - cameraCentrePosition.Y;

            cameraSpeed *= cameraSpeedDecay;

            cameraCentrePosition += cameraSpeed;

            // Pushes the view back inside the level. At scale 1, a centre x of 500 puts the left
            // edge at -140, so the centre moves to 640; in a level 2000 wide, a centre of 1500
            // puts the right edge at 2140, so the centre moves to 1360.
            if (ViewportMinPos.X < 0)
            {
                cameraCentrePosition.X -= ViewportMinPos.X;
            }
            if (ViewportMinPos.Y < 0)
            {
                cameraCentrePosition.Y -= ViewportMinPos.Y;
            }
            if (ViewportMaxPos.X > level.ScreenSize.X)
            {
                cameraCentrePosition.X += level.ScreenSize.X - ViewportMaxPos.X;
            }
            if (ViewportMaxPos.Y > level.ScreenSize.Y)
            {
                cameraCentrePosition.Y += level.ScreenSize.Y - ViewportMaxPos.Y;
            }
            cameraOldScale = cameraCurrentScale;
        }

        public virtual Matrix ViewTransformationMatrix()
        {
            // Moves the camera centre to the origin, scales by the zoom, then moves the origin to
            // the viewport's middle; at scale 1 in a 1280 by 720 viewport, the centre (1000, 600)
            // lands on (640, 360). The intro uses its own matrix instead.
            if (gameState != GameState.Intro)
            {
                Vector3 cameraPositionTransform = new Vector3(cameraCentrePosition, 0.0f);
                Vector3 cameraCenterOnScreen =
                    new Vector3(new Vector2(Hud.Viewport.Width / 2, Hud.Viewport.Height / 2), 0.0f);

                return Matrix.CreateTranslation(-cameraPositionTransform) *
                       Matrix.CreateScale(cameraCurrentScale, cameraCurrentScale, 1.0f) *
                       Matrix.CreateTranslation(cameraCenterOnScreen);
            }
            else
            {
                return IntroScreenMatrix();
            }
        }
        public virtual Matrix FullScreenViewMatrix()
        {
            Vector2 playerPosition = player.Position;
            float scale = player.ScreenZoom;

            Vector2 center = new Vector2(640, 360);
            Vector2 cameraFocusPoint = new Vector2(-playerPosition.X, -playerPosition.Y);

            Matrix cameraCenterOnScreen = Matrix.CreateTranslation(center.X, center.Y, 0.0f);
            Matrix cameraPositionTransform = Matrix.CreateTranslation(cameraFocusPoint.X, cameraFocusPoint.Y, 0.0f);
            Matrix cameraUntransform = Matrix.CreateTranslation(-cameraFocusPoint.X, -cameraFocusPoint.Y, 0.0f);
            Matrix cameraScale = Matrix.CreateScale(scale);

            Vector2 viewportSize = center * scale; //viewport size is 1280, 720

            Vector2 levelSize = new Vector2(level.ScreenSize.X * scale, level.ScreenSize.Y * scale);

            if (playerPosition.X < viewportSize.X)
            {
                playerPosition.X = viewportSize.X;
            }
            if (playerPosition.Y < viewportSize.Y)
            {
                playerPosition.Y = viewportSize.Y;
            }
            if (playerPosition.X > (levelSize.X - viewportSize.X))
            {
                playerPosition.X = levelSize.X - viewportSize.X;
            }
            if (playerPosition.Y > (levelSize.Y - viewportSize.Y))
            {
                playerPosition.Y = levelSize.Y - viewportSize.Y;
            }

            playerPosition.X = playerPosition.X - viewportSize.X;
            playerPosition.Y = playerPosition.Y - viewportSize.Y;

            Matrix playerPositionInScreen = Matrix.CreateTranslation(-playerPosition.X, -playerPosition.Y, 0.0f);


            Matrix viewTransformationMatrix;
            float x = 0f;
            float y = 0f;

            // The returned matrix is only this scale, which fits the whole level into 1280 by 720;
            // a 2560 by 1440 level gives 0.5 on both axes.
            x = (640f / (level.ScreenSize.X / 2f));
            y = (360f / (level.ScreenSize.Y / 2f));

            Matrix scaleMatrix = Matrix.CreateScale(x, y, 1);
            viewTransformationMatrix = scaleMatrix;
            
            return viewTransformationMatrix;
        }
        public Matrix IntroScreenMatrix()
        {
            // Centres the view on the tour point: the first three matrices scale by ScreenZoom
            // about that point, and the last translation moves the clamped point, less half a
            // scaled screen, to the origin.
            Vector2 playerPosition = player.Cursor.Position;
            float scale = player.ScreenZoom;

            Vector2 center = new Vector2(640, 360);
            Vector2 cameraFocusPoint = new Vector2(-playerPosition.X, -playerPosition.Y);

            Matrix cameraCenterOnScreen = Matrix.CreateTranslation(center.X, center.Y, 0.0f);
            Matrix cameraPositionTransform = Matrix.CreateTranslation(cameraFocusPoint.X, cameraFocusPoint.Y, 0.0f);
            Matrix cameraUntransform = Matrix.CreateTranslation(-cameraFocusPoint.X, -cameraFocusPoint.Y, 0.0f);
            Matrix cameraScale = Matrix.CreateScale(scale);

            Vector2 viewportSize = center * scale; //viewport size is 1280, 720

            Vector2 levelSize = new Vector2(worldBounds.Width * scale, worldBounds.Height * scale);

            // Clamping keeps the view inside the level: at scale 1 a point at (300, 200) is raised
            // to (640, 360), giving no shift, while (1000, 500) in a 2560 by 1440 level shifts the
            // scene by (-360, -140) so the point lands at screen centre.
            if (playerPosition.X < viewportSize.X)
            {
                playerPosition.X = viewportSize.X;
            }
            if (playerPosition.Y < viewportSize.Y)
            {
                playerPosition.Y = viewportSize.Y;
            }
            if (playerPosition.X > (levelSize.X - viewportSize.X))
            {
                playerPosition.X = levelSize.X - viewportSize.X;
            }
            if (playerPosition.Y > (levelSize.Y - viewportSize.Y))
            {
                playerPosition.Y = levelSize.Y - viewportSize.Y;
            }

            playerPosition.X = playerPosition.X - viewportSize.X;
            playerPosition.Y = playerPosition.Y - viewportSize.Y;

            Matrix playerPositionInScreen = Matrix.CreateTranslation(-playerPosition.X, -playerPosition.Y, 0.0f);

            Matrix viewTransformationMatrix;

            viewTransformationMatrix = cameraPositionTransform * cameraScale * cameraUntransform *
                               playerPositionInScreen;

            return viewTransformationMatrix;
        }

        /// <summary>
        /// Responds to user input.
        /// </summary>
        public override void HandleInput(InputManager input)
        {
            #region Error checks

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            #endregion
            // Look up inputs for the active player profile.
            effectManager.oldGamePadState = input.LastGamePadStates[0];
            // Keyboard and gamepad are read for the controlling player, while the effect manager
            // always gets pad 0's previous state.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            // The game pauses either if the user presses the pause button, or if
            // they unplug the active gamepad. This requires us to keep track of
            // whether a gamepad was ever plugged in, because we don't want to pause
            // on PC if they are playing with a keyboard and have no gamepad at all!
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];
            // A cheat input ends the level as a win through the normal GameWon path, which
            // includes the end awards and gold.
            if (input.IsCheating(ControllingPlayer))
            {
                GameWon("YOU CHEATED! I'M TELLING MUMMY!");
            }
            if ((input.IsPauseGame(ControllingPlayer)) || (gamePadDisconnected))
            {
                SongManager.SetPlaybackMode(PlaybackMode.Pause);
                // Music pauses, and a pause screen opens with the level description and mission
                // list.
                ScreenManager.AddScreen(new PauseGameScreen(this, level.Description,overlayMissions),
                                        ControllingPlayer);
            }
            else
            {
                // Bloom is switched on again on every input pass that doesn't pause.
                ScreenManager.bloom.Visible = true;
                if (gameState == GameState.Intro)
                {
                    player.ShowEntireLevel = false;
                    // Select ends the tour: play starts, and the player is moved to its own anchor
                    // in basePositions.
                    if (input.IsActionTriggered(Actions.Select, playerIndex))
                    {
                        gameState = GameState.Play;
                        player.SetPosition(basePositions[0]);
                    }
                }
                else
                {
                    if (level.Id == 16)
                    {
                        // Once the player holds zone 0, the speaker becomes active and stays
                        // active, reading input and advancing each frame.
                        if (level.Zones[0].HasControl[0])
                        {
                            cornelious.IsActive = true;
                        }
                        if (cornelious.IsActive)
                        {
                            cornelious.HandleInput(input);
                            cornelious.Update();
                        }
                    }
                    // The player receives the countdown's seconds, which stay positive until less
                    // than one second is left.
                    player.HandleInput(input, level, timeCountdown.Seconds);
                    enemy.HandleInput();
                    ToggleDebug(input);

                    if (canZoom)
                    {
                        HandleInputCamera(input, playerIndex);
                    }
                    if (Session.Data.Army.Seeker == 1)
                    {
                        Vibrate(input, playerIndex);
                    }


                    // While the protected character is dead or dying, the player is moved onto it
                    // on every input pass.
                    if (protectCharacter == ProtectCharacter.Arnie)
                    {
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
        public void HandleInputCamera(InputManager input, int playerIndex)
        {
            // Holding either trigger zooms out to cameraMinScale, clamped to 0..1, and releasing
            // both returns the zoom to 1; UpdateCamera eases between the two.
            if (input.LeftTriggerValue(playerIndex) > 0 || input.RightTriggerValue(playerIndex) > 0)
            {
                cameraTargetScale = cameraMinScale;
                cameraTargetScale = MathHelper.Clamp(cameraTargetScale, 0.0f, 1.0f);
            }
            else
            {
                cameraTargetScale = 1.0f;
            }
        }

        protected void ToggleDebug(InputManager input)
        {
            input.IsGamePadLeftShoulderTriggered(0);
        }

        protected void Vibrate(InputManager input, int playerIndex)
        {
        }
        #endregion
        #region Rendering
        public override void Draw(GameTime gameTime)
        {
            // The whole frame is built in renderTarget, cleared to the world's colour, and
            // ScreenShake later copies it out.
            ScreenManager.GraphicsDevice.SetRenderTarget(renderTarget);
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, backgroundColor, 0, 0);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                              ViewTransformationMatrix());

            DrawBackground(spriteBatch);
            player.DrawZoneGlow(spriteBatch, level.Zones);

            // Scenery with a negative Layer is drawn in this first pass, beneath everything else.
            foreach (Scenery scenery in level.Sceneries)
            {
                if (scenery.Layer < 0)
                {
                    scenery.Draw(spriteBatch);
                }
            }




            spriteBatch.End();

            // The second pass sorts by layer depth, so zones, soldiers, upper scenery and pick-ups
            // are ordered by depth rather than by call order.
            spriteBatch.Begin(
                SpriteSortMode.BackToFront,
                BlendState.AlphaBlend,
                null, null, null, null,
                ViewTransformationMatrix()
                );

            if (level.World == "Beach")
            {
                effectManager.DrawWaves(spriteBatch);
            }
            
            foreach (Zone zone in level.Zones)
            {
                zone.Draw(gameTime, spriteBatch);
            }

            DrawPickUpSoldiers(gameTime);

            if (beacon != null)
            {
                beacon.Draw(spriteBatch, false);
            }

            foreach (Scenery scenery in level.Sceneries)
            {
                if (scenery.Layer >= 0)
                {
                    scenery.Draw(spriteBatch);
                }
            }
            player.Draw(gameTime, spriteBatch, level.Zones);
            enemy.Draw(gameTime, spriteBatch, level.Zones);


            foreach (PickUp pickUp in level.PickUps)
            {
                pickUp.Draw(gameTime, spriteBatch);
                pickUp.DrawArrow(gameTime, spriteBatch);
            }


            // Only the first caveman that intersects the player shows a health bar; the loop stops
            // there.
            foreach (Soldier soldier in ActiveCavemen())
            {
                if (player.Intersects(soldier.BoundingRect))
                {
                    soldier.DrawHealthBar(spriteBatch);
                    break;
                }
            }
            foreach (Soldier soldier in ActiveAliens())
            {
                if (soldier.HasPickUp)
                {
                    soldier.DrawHealthBar(spriteBatch);
                }
            }

            if (level.World == "Forest")
            {
                cloudShadows.Draw(spriteBatch);
            }


            spriteBatch.End();

            // Effects are drawn between the world passes and the overlay pass.
            effectManager.DrawAll(spriteBatch, level.Id, world.ToString());

            // The third pass is still in world space: input wheel, cursor after the intro, and
            // health bars for the protected character and for enemy item carriers.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                              ViewTransformationMatrix());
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
                    if (GetCornelious() != null)
                    {
                        if (GetCornelious().State != SoldierState.Hidden)
                        {
                            GetCornelious().DrawHealthBar(spriteBatch);
                        }
                    }
                    break;
            }

            foreach (Soldier soldier in enemy.Soldiers)
            {
                if (soldier.HasPickUp)
                {
                    soldier.DrawHealthBar(spriteBatch);
                }
            }
            foreach (Zone zone in level.Zones)
            {
                foreach (Soldier soldier in zone.Soldiers[1])
                {
                    if (soldier.HasPickUp)
                    {
                        soldier.DrawHealthBar(spriteBatch);
                    }
                }
            }
            spriteBatch.End();

            //Draw text
            spriteBatch.Begin();

            // The last pass has no transform, so the intro text, HUD and item notices use screen
            // coordinates.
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
                // Notices whose transition has reached Destructor are skipped.
                if (overlayStrings[i].CurrentTransition != TransitionState.Destructor)
                {
                    overlayStrings[i].DrawText(spriteBatch, Fonts.HudFont);
                    overlayTextures[i].DrawTexture(spriteBatch);
                }
            }
            spriteBatch.End();
            // The fade is drawn while renderTarget is still bound, so it is part of the image that
            // ScreenShake copies.
            if (TransitionPosition > 0)
            {
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
            }

            ScreenShake();
        }

        protected virtual void ScreenShake()
        {
            // Unbinds the render target and draws it opaque onto the back buffer at 1280 by 720;
            // while shake is set, each frame moves the image by a random offset of up to
            // shakeRange pixels on each axis.
            if (shake)
            {
                ScreenManager.GraphicsDevice.SetRenderTarget(null);
                SceneTexture = renderTarget;

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
                spriteBatch.Draw(SceneTexture, new Rectangle(Helper.Random.Next(-shakeRange, shakeRange),
                    Helper.Random.Next(-shakeRange, shakeRange), 1280, 720), Color.White);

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

        protected void DrawBackground(SpriteBatch spriteBatch)
        {
            // Tiles the background rightward from x = 0 a whole number of times: a level 2560 wide
            // with a texture 1024 wide gets 2 tiles, and the remaining 512 pixels show the clear
            // colour.
            float times = (level.ScreenSize.X)/backgroundTexture.Width;

            for (int i = 0; i < (int)times; i++)
            {
                spriteBatch.Draw(backgroundTexture, new Vector2(i * backgroundTexture.Width, 0), null, Color.White, 0f,
                                 Vector2.Zero, 1f, SpriteEffects.None, 1f);
            }
        }


        protected void DrawIntroduction(GameTime gameTime)
        {
            Vector2 position = new Vector2(GameConstants.ScreenCenter.X, GameConstants.TitleSafeArea.Height - 100);

            if (showButton)
            {
                double time = gameTime.TotalGameTime.TotalSeconds;

                // The prompt scale pulses between 1.0 and 1.1 with a period of about 1.05 seconds
                // (2π/6).
                float pulsate = (float)Math.Sin(time * 6) + 1;

                float scale = 1 + pulsate * 0.05f;

                Vector2 buttonPosition = new Vector2(buttonATexture.Width/2, buttonATexture.Height/2);

                // An origin at full width and half height right-aligns 'Press' so it ends at its
                // position; with X set back to 0, 'to Start!' starts at its position.
                Vector2 fontOrigin = Fonts.TitleFont.MeasureString(pressTextTransition.Text);
                fontOrigin.Y = fontOrigin.Y/2;

                pressTextTransition.DrawShadowedString(spriteBatch, Fonts.TitleFont, Color.White,
                                   fontOrigin);

                fontOrigin.X = 0;

                toStartTextTransition.DrawShadowedString(spriteBatch, Fonts.TitleFont, Color.White, fontOrigin);

                buttonTransition.Draw(spriteBatch, 0, scale, buttonPosition);
            }

            // The level description sits 100 pixels above the bottom of the title-safe area.
            Hud.DrawShadowedString(spriteBatch, Fonts.HudFont, level.Description, position, Color.White , Hud.GetTextOrigin(Fonts.HudFont, level.Description));
        }
        protected virtual void DrawHud(GameTime gameTime)
        {
            Vector2 center = new Vector2(Hud.Area.Center.X, Hud.Area.Top);

            string cavemenCount = soldiersRemaining[0].ToString();
            string enemyCount = soldiersRemaining[1].ToString();

            // With a kill target, the alien figure shows the kills still needed, so a target of 20
            // with 8 kills shows 12.
            if (hasKillCount)
            {
                int remaining = level.KillCount - player.EnemyKillCount;
                enemyCount = remaining.ToString();
            }

            hud.Draw(spriteBatch, level.Zones, player.Position, cavemenCount, enemyCount);

            #region TimeRemaining
            if (hasTimeLimit)
            {
                // Shows minutes and two-digit seconds, so 65 seconds reads 1:05; at 30 seconds or
                // less it turns red on odd seconds, alternating colour each second.
                string timeString = timeRemaining.Minutes.ToString("0") + ":" + timeRemaining.Seconds.ToString("00");
                Color timeColor;
                if (timeRemaining > WarningTime || (timeRemaining.Seconds % 2) == 0)
                {
                    timeColor = Color.White;
                }
                else
                {
                    timeColor = Color.Red;
                }
                // Nothing is drawn once the clock is negative.
                if (timeRemaining.Seconds >= 0 && timeRemaining.Minutes >= 0)
                {
                    Hud.DrawShadowedString(spriteBatch, Fonts.TitleFont, timeString, center, timeColor,
                                              Hud.GetTextOrigin(Fonts.TitleFont, timeString));
                }
            }
            #endregion

            string killText = "";
            string zoneText = "";
            Texture2D killIcon = null;
            Texture2D zoneIcon = null;
            // The counters depend on the rule. Horde DefeatAll shows kills only with a kill
            // target, and plain DefeatAll shows kills against the target or the starting alien
            // count. Domination shows both kills and zones, Zones shows only zones, and Time and
            // Checkpoint show neither.
            switch (gameRule)
            {
                case GameRules.DefeatAll:
                    if (isHorde)
                    {
                        if (level.KillCount > 0)
                        {
                            killText = player.EnemyKillCount.ToString() + "/" + level.KillCount.ToString();
                        }
                    }
                    else
                    {
                        if (level.KillCount == 0)
                        {
                            killText = player.EnemyKillCount.ToString() + "/" + enemy.StartingSoldierCount.ToString();
                        }
                        else
                        {
                            killText = player.EnemyKillCount.ToString() + "/" + level.KillCount.ToString();
                        }
                    }

                    if (killText != "")
                    {
                        killIcon = overlayAlienTexture;
                    }
                    break;
                case GameRules.Domination:
                    killText = player.EnemyKillCount.ToString() + "/" + enemy.StartingSoldierCount.ToString();
                    killIcon = overlayAlienTexture;
                    zoneText = GetCapturedZones(0).ToString() + "/" + level.Zones.Count;
                    zoneIcon = overlayZoneTexture;

                    break;
                case GameRules.Zones:
                    zoneText = GetCapturedZones(0) + "/" + level.Zones.Count;
                    zoneIcon = overlayZoneTexture;
                    break;
            }

            // Kill text is left-aligned after its icon at the top left; zone text has a full-width
            // origin, so it ends just left of its icon at the top right.
            Vector2 killOrigin = Fonts.HudFont.MeasureString(killText) / 2;
            killOrigin.X = 0;

            Vector2 completedOrigin = Fonts.HudFont.MeasureString(zoneText);
            completedOrigin.Y = completedOrigin.Y / 2;

            Vector2 iconOffset = Vector2.Zero;

            if (killIcon != null)
            {
                iconOffset.X = killIcon.Width + 5;
                Vector2 killIconOrigin = new Vector2(0, killIcon.Height/2);
                spriteBatch.Draw(killIcon, Hud.TopLeft, null, Color.White, 0f, killIconOrigin, 1f, SpriteEffects.None, 0);
            }
            Hud.DrawShadowedString(spriteBatch, Fonts.HudFont, killText, Hud.TopLeft + iconOffset, Color.White,
                                      killOrigin);

            Vector2 zoneIconOffset = Vector2.Zero;
            if (zoneIcon != null)
            {
                zoneIconOffset.X = zoneIcon.Width + 5;
                Vector2 zoneIconOrigin = new Vector2(zoneIcon.Width, zoneIcon.Height/2);
                spriteBatch.Draw(zoneIcon, Hud.TopRight, null, Color.White, 0f, zoneIconOrigin, 1f, SpriteEffects.None, 0);
            }
            Hud.DrawShadowedString(spriteBatch, Fonts.HudFont, zoneText, Hud.TopRight - zoneIconOffset, Color.White,
                                      completedOrigin);


            // The protected character's icon is drawn at the bottom left, with its health bar 5
            // pixels right of the icon.
            if(protectCharacter == ProtectCharacter.Arnie)
            {
                if (GetArnie() != null)
                {
                    iconOffset = new Vector2(overlayCavemanTexture.Width + 5, 0);

                    Vector2 arnieOrigin = Hud.BottomLeft;
                    arnieOrigin.Y -= overlayCavemanTexture.Height / 2;
                    Vector2 cavemanIconOrigin = new Vector2(0, overlayCavemanTexture.Height / 2);
                    spriteBatch.Draw(overlayCavemanTexture, arnieOrigin, null, Color.White, 0f, cavemanIconOrigin, 1f,
                                     SpriteEffects.None, 0);
                    GetArnie().DrawHealthBar(arnieOrigin + iconOffset, spriteBatch);
                }
            }

            if(protectCharacter == ProtectCharacter.Cornelious)
            {
                if (GetCornelious() != null)
                {
                    iconOffset = new Vector2(overlayCavemanTexture.Width + 5, 0);

                    Vector2 arnieOrigin = Hud.BottomLeft;
                    arnieOrigin.Y -= overlayCavemanTexture.Height / 2;
                    Vector2 cavemanIconOrigin = new Vector2(0, overlayCorneliousTexture.Height / 2);
                    spriteBatch.Draw(overlayCorneliousTexture, arnieOrigin, null, Color.White, 0f, cavemanIconOrigin, 1f,
                                     SpriteEffects.None, 0);
                    GetCornelious().DrawHealthBar(arnieOrigin + iconOffset, spriteBatch);
                }
            }

            // Until the hunted item is in the inventory, its icon is drawn at half size at the
            // bottom right, with 'GET' right-aligned just before it.
            if (level.ItemHunt != null && level.ItemHunt != "" && !player.FindPickUp(level.ItemHunt))
            {
                completedOrigin = Fonts.HudFont.MeasureString("GET");
                completedOrigin.Y = completedOrigin.Y / 2;

                float scale = 0.5f;
                iconOffset = new Vector2(overlayItemHuntTexture.Width * scale + 5, 0);

                Vector2 offset = new Vector2(overlayItemHuntTexture.Width, overlayItemHuntTexture.Height/2);


                spriteBatch.Draw(overlayItemHuntTexture, Hud.BottomRight, null, Color.White, 0f, offset, scale, SpriteEffects.None, 0);
                Hud.DrawShadowedString(spriteBatch, Fonts.HudFont, "GET", Hud.BottomRight - iconOffset, Color.White, completedOrigin);
            }

            // Ready, Set and Battle overlays appear during the last three whole seconds of the
            // countdown.
            if (timeCountdown.Seconds > 0)
            {
                DrawCountdown(spriteBatch, timeCountdown.Seconds);
            }
            // Large seconds appear during the last five seconds of a timed level.
            if ((timeRemaining.Minutes == 0) && (timeRemaining.Seconds > 0 && timeRemaining.Seconds <= 5) && (hasTimeLimit))
            {
                DrawTimeRunningOut(timeRemaining.Seconds);
            }

            DrawIndividualLevels(gameTime);

            if (isEarly)
            {
                DrawGuideButtons(spriteBatch);
            }
        }

        protected void DrawIndividualLevels(GameTime gameTime)
        {
            // On level 16, the Cornelious speaker is drawn once for each Elder base zone whose
            // ControlPoints are -100 or lower while Cornelious is present, and textDuration grows
            // each time.
            switch (level.Id)
            {
                case 16:
                    foreach (Zone zone in level.Zones)
                    {
                        if (zone.BaseBuild == Base.Elder)
                        {
                            if (zone.ControlPoints <= -100 && ActiveCornelious())
                            {
                                Vector2 newPosition = new Vector2(GetCornelious().Position.X, GetCornelious().Position.Y + 100);
                                textDuration += (float) gameTime.ElapsedGameTime.TotalSeconds;
                                cornelious.Draw(gameTime, spriteBatch);
                            }
                        }
                    }
                    break;
            }
        }

        protected void DrawKillCount(SpriteBatch spriteBatch)
        {
            int alienCount = level.KillCount - player.EnemyKillCount;
            string count = alienCount.ToString();

            Vector2 iconOrigin = Hud.GetTextureOrigin(iconAlienHeadTexture);
            Vector2 iconPosition = new Vector2(Hud.Area.X + iconOrigin.X, Hud.Area.Center.Y);

            Vector2 countOrigin = mediumFont.MeasureString(count) / 2;

            Vector2 countPosition = new Vector2(iconPosition.X + iconAlienHeadTexture.Width + 10, iconPosition.Y);

            spriteBatch.Draw(iconAlienHeadTexture, iconPosition, null, Color.White, 0, iconOrigin, 1, SpriteEffects.None, 0);
            Hud.DrawShadowedString(spriteBatch, mediumFont, count, countPosition, Color.White, countOrigin);
        }

        protected void DrawCountdown(SpriteBatch spriteBatch, int seconds)
        {
            Vector2 origin = Hud.GetTextureOrigin(overlayReadyTexture);

            // The overlays stack: at 3 only Ready, at 2 Ready and Set, at 1 all three, all centred
            // with Ready's origin; any other value draws nothing.
            switch (seconds)
            {
                case 3:
                    spriteBatch.Draw(overlayReadyTexture, Hud.Center, null, Color.White, 0.0f, origin, 1.0f,
                                     SpriteEffects.None,
                                     0);
                    break;
                case 2:
                    spriteBatch.Draw(overlayReadyTexture, Hud.Center, null, Color.White, 0.0f, origin, 1.0f,
                                     SpriteEffects.None,
                                     0);
                    spriteBatch.Draw(overlaySetTexture, Hud.Center, null, Color.White, 0.0f, origin, 1.0f,
                                     SpriteEffects.None,
                                     0);
                    break;
                case 1:
                    spriteBatch.Draw(overlayReadyTexture, Hud.Center, null, Color.White, 0.0f, origin, 1.0f,
                                     SpriteEffects.None,
                                     0);
                    spriteBatch.Draw(overlaySetTexture, Hud.Center, null, Color.White, 0.0f, origin, 1.0f,
                                     SpriteEffects.None,
                                     0);
                    spriteBatch.Draw(overlayBattleTexture, Hud.Center, null, Color.White, 0.0f, origin, 1.0f,
                                     SpriteEffects.None,
                                     0);
                    break;
            }
        }

        protected void DrawGuideButtons(SpriteBatch spriteBatch)
        {
            Vector2 position = Hud.BottomRight;
            position.X -= overlayButtons[0].Width;
            position.Y -= overlayButtons[0].Height;

            // Lit buttons are drawn opaque and the rest at 30 percent; each flag is cleared here,
            // so UpdateGame must set it again on the next frame.
            for (int i = 0; i < showButtons.Length; i++)
            {
                if (showButtons[i])
                {
                    spriteBatch.Draw(overlayButtons[i], position, Color.White);
                }
                else
                {
                    spriteBatch.Draw(overlayButtons[i], position, Color.White * 0.3f);
                }
                showButtons[i] = false;
            }
        }

        /// <summary>
        /// Gets the string for the current second left in the countdown.
        /// </summary>
        protected string GetCountdownString(int second)
        {
            string countString = "";
            switch (second)
            {
                case 3:
                    countString = "READY";
                    break;
                case 2:
                    countString = "SET";
                    break;
                case 1:
                    countString = "BATTLE!";
                    break;
            }
            return countString;
        }

        protected void DrawTimeRunningOut(int second)
        {
            string secondText = second.ToString();
            Vector2 position = Hud.Center;
            Vector2 origin = Fonts.TitleFont.MeasureString(secondText) / 2;

            // The seconds are drawn at the HUD centre in the title font.
            Hud.DrawShadowedString(spriteBatch, Fonts.TitleFont, Color.White, secondText, position);
        }

        protected virtual void DrawPickUpSoldiers(GameTime gameTime)
        {
            float previous = 0;

            foreach (Zone zone in level.Zones)
            {
                foreach(Soldier soldier in zone.Soldiers[0])
                {
                    // A caveman named by any red ship destination is flagged for pick-up.
                    foreach(Destination destination in player.Red.Destinations)
                    {
                        if(destination.SoldierID == soldier.ID)
                        {
                            soldier.IsGettingPickedUp = true;
                        }
                    }

                    if (soldier.IsGettingPickedUp)
                    {
                        // Each flagged soldier's marker value drops by 1/MaxCapacity from the one
                        // before, so with capacity 4 the values run 1, 0.75, 0.5, 0.25.
                        soldier.DrawPickUp(spriteBatch, gameTime, arrowDownTexture, 1f - previous);
                        previous += 1f/player.Red.MaxCapacity;
                    }

                    // Flags clear when the ship is idle or full, and are set again next frame
                    // while a destination still names the soldier.
                    if (player.Red.State == ShipState.Idle || player.Red.IsFull)
                    {
                        soldier.IsGettingPickedUp = false;
                    }
                }
            }
        }

        protected virtual void LevelCompleted()
        {
            // Shared rules run first, and the rule-specific and protected-character checks can
            // overwrite their result, so losing the protected character ends in a loss even in a
            // frame where another rule set a win.
            UpdateSharedRules();

            switch (gameRule)
            {
                case GameRules.Time:
                    if (timeRemaining <= TimeSpan.Zero)
                    {
                        gameState = GameState.CavemenWin;
                        endingText = timeSurvivedString;
                    }
                    break;
                case GameRules.Domination:
                case GameRules.Zones:
                    // Holding every zone wins; alien control of every zone loses.
                    if (AllControlWithHumans)
                    {
                        gameState = GameState.CavemenWin;
                        endingText = firesCreatedString;
                    }
                    else if (AllControlWithAliens)
                    {
                        gameState = GameState.AliensWin;
                    }
                    break;
                case GameRules.Checkpoint:
                    // Reaching the end wins while any caveman remains, with the survivor count in
                    // the message.
                    if (HasReachedEnd())
                    {
                        if (!AllHumansDefeated)
                        {
                            gameState = GameState.CavemenWin;
                            endingText = player.Soldiers.Count + " have survived the alien's defenses";
                        }
                    }
                    break;
            }
            switch (protectCharacter)
            {
                case ProtectCharacter.Arnie:
                    if (!ActiveArnie())
                    {
                        gameState = GameState.AliensWin;
                        endingText = colinDiedString;
                    }
                    break;
                case ProtectCharacter.Cornelious:
                    if (!ActiveElder())
                    {
                        gameState = GameState.AliensWin;
                        endingText = corneliusDiedString;
                    }
                    break;
                case ProtectCharacter.None:
                break;
            }

            // On an item-hunt level a win ends the level only once the item is found; until then
            // the state stays CavemenWin and the check repeats every frame.
            switch (gameState)
            {
                case GameState.AliensWin:
                    GameLost(endingText);
                    break;
                case GameState.CavemenWin:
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
                case GameState.Intro:
                    break;
            }
        }

        protected virtual bool HasReachedEnd()
        {
            // This version never reports the end, so a Checkpoint win depends on an override
            // returning true.
            return false;
        }

        protected virtual void UpdateSharedRules()
        {
            // Checks run in order, and later ones overwrite earlier ones: if every caveman falls
            // in the same frame that the kill target is reached, the result is a win with the
            // horde message.
            if (AllHumansDefeated)
            {
                gameState = GameState.AliensWin;
                endingText = cavemenDefeatedString;
            }
            else if (AllAliensDefeated)
            {
                // Clearing all aliens wins, except on Checkpoint and Zones levels.
                if (gameRule != GameRules.Checkpoint)
                {
                    if (gameRule != GameRules.Zones)
                    {
                        gameState = GameState.CavemenWin;
                        endingText = aliensDefeatedString;
                    }
                }
            }

            // Alien control of every zone sets a loss unless a later check in this method sets a
            // win.
            if (AllControlWithAliens)
            {
                gameState = GameState.AliensWin;
                endingText = beaconsCreatedString;
            }

            if (hasTimeLimit)
            {
                if (timeRemaining <= TimeSpan.Zero)
                {
                    if (gameRule == GameRules.Time)
                    {
                        gameState = GameState.CavemenWin;
                        endingText = timeSurvivedString;
                    }
                }
            }

            if (level.KillCount > 0)
            {
                if (player.EnemyKillCount >= level.KillCount)
                {
                    gameState = GameState.CavemenWin;
                    endingText = hordeKillString;
                }
            }

            // Ending the level drops the music excitement to 0.
            if (gameState == GameState.AliensWin || gameState == GameState.CavemenWin)
            { 
                excitementLevel = 0;
            }

            
        }

        private void UpdateEndAwards()
        {
            // Losing no soldier since the start earns Indestructible.
            if (player.StartingSoldierCount == soldiersRemaining[0])
            {
                Session.Data.Awards.AddAwardProgress("Indestructible", Session.Data.Gamertag, 1);
            }
            // Each listed level has its own survivor threshold for Pigs Might Fly.
            if ((level.Id == 4 && player.SoldiersLeft >= 25) || (level.Id == 8 && player.SoldiersLeft >= 30) ||
                (level.Id == 12 && player.SoldiersLeft >= 30) || (level.Id == 16 && player.SoldiersLeft >= 30))
            {
                Session.Data.Awards.AddAwardProgress("Pigs Might Fly", Session.Data.Gamertag, 1);
            }
            // Level gold is added to the saved total before the 300 check, so Funny Money can come
            // from gold earned across levels.
            Session.Data.Gold += player.Gold;
            if (Session.Data.Gold >= 300)
            {
                Session.Data.Awards.AddAwardProgress("Funny Money", Session.Data.Gamertag, 1);
            }
            if (!deployGreen)
            {
                Session.Data.Awards.AddAwardProgress("Green Peace", Session.Data.Gamertag, 1);
            }
            if (!deployYellow)
            {
                Session.Data.Awards.AddAwardProgress("Mellow Yellow", Session.Data.Gamertag, 1);
            }
        }

        protected virtual void GameWon(string message)
        {
            // Counts are recomputed so the awards and result screen use this frame's numbers:
            // soldiers lost is the starting count minus those remaining, and enemies defeated is
            // the enemy's starting count minus the aliens remaining.
            CalculateSoldiersRemaining();

            player.SoldiersLeft = soldiersRemaining[0];
            player.SoldiersLost = player.StartingSoldierCount - soldiersRemaining[0];
            player.EnemiesDefeated = enemy.StartingSoldierCount - soldiersRemaining[1];

            UpdateEndAwards();

            ScreenManager.bloom.Visible = false;

            // The success screen gets the level id, reward, the player's commander and the level's
            // cutscene settings.
            ScreenManager.AddScreen(new SuccessScreen(message, level.Id, level.Reward,
                player,
                level.Cutscene, level.CutsceneMusicClip), PlayerIndex.One);
        }

        protected virtual void GameLost(string message)
        {
            // The player's kill count is reset to zero on a loss.
            player.EnemyKillCount = 0;
            ScreenManager.bloom.Visible = false;
            // Level 18 sets a cutscene range before the usual failure screen; on other levels,
            // Colin's death message gets the failure screen that carries the death script.
            if (level.Id != 18)
            {
                if (message == colinDiedString)
                {
                    ScreenManager.AddScreen(new FailureScreen(scriptArnieDeath, message, largeFont, this), PlayerIndex.One);
                }
                else
                {
                    ScreenManager.AddScreen(new FailureScreen(message, largeFont, this), PlayerIndex.One);
                }
            }
            else
            {
                level.SetCutscene(20, 24);
                ScreenManager.AddScreen(new FailureScreen(message, largeFont, this), PlayerIndex.One);
            }
        }

        #region Util
        protected virtual void CalculateSoldiersRemaining()
        {
            // Zone and ship sums are rebuilt from zero on each call, so calling this several times
            // per frame never double counts.
            soldiersInZones[(int) SoldierColor.Green] = 0;
            soldiersInZones[(int) SoldierColor.Red] = 0;
            soldiersInShips[(int) SoldierColor.Green] = 0;
            soldiersInShips[(int) SoldierColor.Red] = 0;

            for (int i = 0; i < level.Zones.Count; i++)
            {
                soldiersInZones[(int) SoldierColor.Green] += level.Zones[i].Soldiers[(int) SoldierColor.Green].Count;
                soldiersInZones[(int) SoldierColor.Red] += level.Zones[i].Soldiers[(int) SoldierColor.Red].Count;
            }
            // Both the green and the white ship add to a side's total: 3 with the commander, 2 in
            // the green ship, 1 in the white ship and 10 in zones give 16.
            if (player.Ships[(int)SoldierColor.Green].Soldiers.Count > 0)
            {
                soldiersInShips[(int) SoldierColor.Green] += player.Ships[(int) SoldierColor.Green].Soldiers.Count;
            }
            if (player.Ships[(int) SoldierColor.White].Soldiers.Count > 0)
            {
                soldiersInShips[(int)SoldierColor.Green] += player.Ships[(int) SoldierColor.White].Soldiers.Count;
            }

            if (enemy.Ships[(int)SoldierColor.Green].Soldiers.Count > 0)
            {
                soldiersInShips[(int)SoldierColor.Red] += enemy.Ships[(int)SoldierColor.Green].Soldiers.Count;
            }
            if (enemy.Ships[(int) SoldierColor.White].Soldiers.Count > 0)
            {
                soldiersInShips[(int) SoldierColor.Red] += enemy.Ships[(int) SoldierColor.White].Soldiers.Count;
            }


            soldiersRemaining[(int) SoldierColor.Green] = player.Soldiers.Count + soldiersInShips[(int)SoldierColor.Green] + soldiersInZones[(int)SoldierColor.Green];
            soldiersRemaining[(int) SoldierColor.Red] = enemy.Soldiers.Count + soldiersInShips[(int)SoldierColor.Red] + soldiersInZones[(int)SoldierColor.Red];

        }
        protected int GetNumberOfBases(int playerNumber)
        {
            // Counts the zones whose HasControl flag is set for the given side; UpdateAwards
            // compares this count before and after a frame.
            int count = 0;

            for (int i = 0; i < level.Zones.Count; i++)
            {
                if (level.Zones[i].HasControl[playerNumber])
                {
                    count++;
                }
            }

            return count;
        }

        //Getters
        protected bool AllAliensDefeated
        {
            get { return soldiersRemaining[(int)SoldierColor.Red] <= 0; }
        }
        protected bool AllHumansDefeated
        {
            get { return soldiersRemaining[(int)SoldierColor.Green] <= 0; }
        }
        protected bool AllControlWithAliens
        {
            // True only when the side holds as many zones as the level has.
            get { return GetNumberOfBases(1) == level.Zones.Count; }
        }
        protected bool AllControlWithHumans
        {
            get { return GetNumberOfBases(0) == level.Zones.Count; }
        }

        protected virtual List<Soldier> ActiveAliens()
        {
            // Builds a new list on every call from the zones, the enemy commander and its green
            // and white ships.
            List<Soldier> enemies = new List<Soldier>();
            foreach (Zone zone in level.Zones)
            {
                foreach (Soldier soldier in zone.Soldiers[(int) SoldierColor.Red])
                {
                    enemies.Add(soldier);
                }
            }
            foreach (Soldier soldier in enemy.Soldiers)
            {
                enemies.Add(soldier);
            }
            foreach (Soldier soldier in enemy.Ships[(int)SoldierColor.Green].Soldiers)
            {
                enemies.Add(soldier);
            }
            foreach (Soldier soldier in enemy.Ships[(int) SoldierColor.White].Soldiers)
            {
                enemies.Add(soldier);
            }
            return enemies;
        }
        protected List<Soldier> ActiveCavemen()
        {
            // Builds a new list on every call, so each GetArnie, ActiveArnie or GetCornelious call
            // walks every caveman again.
            List<Soldier> cavemen = new List<Soldier>();
            foreach (Zone zone in level.Zones)
            {
                foreach (Soldier soldier in zone.Soldiers[(int) SoldierColor.Green])
                {
                    cavemen.Add(soldier);
                }
            }
            foreach (Soldier soldier in player.Soldiers)
            {
                cavemen.Add(soldier);
            }
            foreach (Soldier soldier in player.Ships[(int)SoldierColor.Green].Soldiers)
            {
                cavemen.Add(soldier);
            }
            foreach (Soldier soldier in player.Ships[(int) SoldierColor.White].Soldiers)
            {
                cavemen.Add(soldier);
            }
            return cavemen;
        }

        protected bool ActiveArnie()
        {
            // Arnie counts as present while he is in any caveman list, even when dying;
            // LevelCompleted sets a loss only once he is gone from all of them.
            foreach (Soldier cavemen in ActiveCavemen())
            {
                if (cavemen.Type == SoldierType.Arnie)
                {
                    return true;
                }
            }

            return false;
        }
        protected bool ActiveCornelious()
        {
            foreach (Soldier cavemen in ActiveCavemen())
            {
                if (cavemen.Type == SoldierType.Cornelious)
                {
                    return true;
                }
            }

            return false;
        }

        protected bool IsArnieDying()
        {
            // True while Arnie is still listed but dead or dying; HandleInput then keeps moving
            // the player onto him.
            foreach (Soldier cavemen in ActiveCavemen())
            {
                if (cavemen.Type == SoldierType.Arnie)
                {
                    if (cavemen.IsDeadOrDying)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        protected bool IsCorneliousDying()
        {
            foreach (Soldier cavemen in ActiveCavemen())
            {
                if (cavemen.Type == SoldierType.Cornelious)
                {
                    if (cavemen.IsDeadOrDying)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        protected Soldier GetArnie()
        {
            // Returns the first Arnie found, or null when he is in no caveman list.
            foreach (Soldier soldier in ActiveCavemen())
            {
                if (soldier.Type == SoldierType.Arnie)
                {
                    return soldier;
                }
            }
            return null;
        }
        protected Soldier GetCornelious()
        {
            foreach (Soldier soldier in ActiveCavemen())
            {
                if (soldier.Type == SoldierType.Cornelious)
                {
                    return soldier;
                }
            }
            return null;
        }

        protected bool ActiveElder()
        {
            // Same test as ActiveCornelious; LevelCompleted uses it for the Cornelious loss.
            List<Soldier> cavemen = ActiveCavemen();
            foreach (Soldier caveman in cavemen)
            {
                if (caveman.Type == SoldierType.Cornelious)
                {
                    return true;
                }
            }

            return false;
        }
        protected bool AllAreArnie()
        {
            int count = 0;
            foreach (Soldier cavemen in ActiveCavemen())
            {
                if (cavemen.Type == SoldierType.Arnie)
                {
                    count += 1;
                }
            }
            if (count == (ActiveCavemen().Count - 1))
            {
                return true;
            }

            return false;
        }

        protected Soldier GetSoldier(int index, int id)
        {
            if (index == (int)SoldierColor.Green)
            {
                foreach (Soldier soldier in ActiveCavemen())
                {
                    if (soldier.ID == id)
                    {
                        return soldier;
                    }
                }
            }
            else if (index == (int)SoldierColor.Red)
            {
                foreach (Soldier soldier in ActiveAliens())
                {
                    if (soldier.ID == id)
                    {
                        return soldier;
                    }
                }
            }

            return null;
        }
        protected Soldier GetSoldier(int zoneID, int index, int id)
        {
            // A zone id of -1 returns null; otherwise only that zone's list for the given side is
            // searched, and the first soldier with the id is returned.
            if (zoneID != -1)
            {
                if (index == (int) SoldierColor.Green)
                {
                    foreach (Soldier soldier in level.Zones[zoneID].Soldiers[(int) SoldierColor.Green])
                    {
                        if (soldier.ID == id)
                        {
                            return soldier;
                        }
                    }
                }
                else if (index == (int) SoldierColor.Red)
                {
                    foreach (Soldier soldier in level.Zones[zoneID].Soldiers[(int) SoldierColor.Red])
                    {
                        if (soldier.ID == id)
                        {
                            return soldier;
                        }
                    }
                }
            }

            return null;
        }

        protected int GetCapturedZones(int playerIndex)
        {
            // Same count as GetNumberOfBases; used for the HUD zone counter.
            int result = 0;

            foreach (Zone zone in level.Zones)
            {
                if (zone.HasControl[playerIndex])
                {
                    result++;
                }
            }

            return result;
        }

        protected bool IsTimeUp()
        {
            // True from the last second before zero until the clock is a full minute negative:
            // true at 0.5 s and at -30 s, false at 1.2 s and at -61 s.
            return hasTimeLimit && timeRemaining.Minutes == 0 && !(timeRemaining.Seconds > 0);
        }

        protected void DrawSpeechBubble(string message, float seconds, float timeLimit, Vector2 newPosition)
        {
            if (seconds >= timeLimit)
            {
                player.SetPosition(previousPosition);
            }
            else
            {
                if (!hasDrawnBubble)
                {
                    previousPosition = player.Cursor.Position;
                    hasDrawnBubble = true;
                }
                else
                {
                    player.SetPosition(newPosition);

                    Vector2 position = new Vector2(Hud.Center.X, Hud.Center.Y + 100);
                    Hud.DrawShadowedString(spriteBatch, mediumFont, Color.White, message, position);
                }
            }
        }

        #endregion
        #endregion
    }
}
