/*
 * Runs the campaign's overworld map screen. It reads the shared player progress record, chooses
 * per-stage rules for how levels may be entered, and places markers, boats, map cavemen and
 * dialogue to match which levels are completed. LoadContent builds everything in a fixed order:
 * markers from level assets, then stage rules, then speakers, then commander, shop, squad sizes
 * and map soldiers, and finally the cursor. That order matters because each later step reads
 * markers, accessType or the commander's cursor set by an earlier one. Each frame, Update animates
 * boats and soldiers and may advance the stage by handing the static Instance back to the loading
 * screen; HandleInput moves the cursor, shifts cavemen between bank and groups, and opens level
 * popups or the shop; Draw renders the tiled map through a camera matrix, then dialogue, HUD and
 * button hints. State shared with other screens lives in the static instance and zone list, and
 * the PlayerData reached through them is changed in place.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using XnaLibrary;
using XnaProject.Components;

#endregion

namespace XnaProject
{
    /// <summary>
    /// Methods read progress through instance.data rather than this.data, so they act on whichever
    /// Session is stored in Instance. LoadContent therefore needs Instance to be set and to hold
    /// player data before it runs.
    /// </summary>
    public sealed class Session : GameScreen
    {
        #region --------------CONSTANTS-------------

        /// <summary>
        /// Index into groupPositions and the Id given to map soldiers that belong to no level.
        /// Slots 0 to 2 are the three level groups and slot 3 the boss marker, so the bank takes
        /// slot 4, the last of the five in groupPositions.
        /// </summary>
        const int bankId = 4;
        /// <summary>
        /// Set by ChangeStage on each load. Automatic keeps squad sizes fixed. Choose lets the
        /// player move cavemen between the bank and the three level groups with X and B. Boss
        /// applies once every earlier level is done, and CanEnterDestination always lets it
        /// through.
        /// </summary>
        public enum AccessType { Automatic, Choose, Boss }

        #endregion

        #region --------------FIELDS-------------

        //map textures
        Point mapSize = new Point(2560, 3072);
        /// <summary>
        /// Nine 1024-pixel tiles. Draw uses the first index as the column and the second as the
        /// row, so [2,0] sits at x 2048, y 0.
        /// </summary>
        Texture2D[,] mapTexture = new Texture2D[3, 3];
        /// <summary>
        /// mapVolcanoTexture is drawn over the boats' starting shore until a beach level is
        /// completed; volcanoTexture is drawn only after one is.
        /// </summary>
        Texture2D mapVolcanoTexture, volcanoTexture;
        /// <summary>
        /// Drawn only in the forest stage, side by side at y 2533, with the right piece starting
        /// where the left one ends.
        /// </summary>
        Texture2D mapRocksTextureLeft, mapRocksTextureRight;

        /// <summary>
        /// Read by HandleLevel, CanEnterDestination, the icon setup in LoadContent and the button
        /// hints in Draw. The beach stage only assigns it under some conditions, so otherwise it
        /// keeps the value from the previous load.
        /// </summary>
        AccessType accessType;

        //local storage
        private static Session instance;
        /// <summary>
        /// Static, so it survives across Session objects and content unloads. LoadContent fills it
        /// once from "Xml/Zones" when it is null, and GetZone searches it.
        /// </summary>
        private static List<ZoneTemplate> zones;   //great for score carrying
        public EasyStorage.SaveDevice SaveDevice;
        public bool Loaded;
        /// <summary>
        /// The progress record that every stage rule reads and writes; other code reaches it
        /// through the static Data property.
        /// </summary>
        private PlayerData data;

        //game content
        protected ContentManager content;
        /// <summary>
        /// Borrowed from the ScreenManager and shared with other screens; this class only begins
        /// and ends batches on it.
        /// </summary>
        protected SpriteBatch spriteBatch;
        private SpriteFont font;

        //miscellaneous textures
        private Texture2D markerOldTexture, markerNewTexture, blankTexture;
        /// <summary>
        /// The pulsing beam drawn above every reachable, uncompleted marker by DrawBeam.
        /// </summary>
        private Texture2D beamTexture;

        //icons
        Animation spriteBankIcon, spriteMoneyIcon, spriteGateIcon;

        //caveman soldiers
        Animation spriteMoving, spriteDying, spriteCelebrating, spriteStanding;
        /// <summary>
        /// Templates copied for each map soldier in GenerateMapSoldiers. They are kept apart from
        /// spriteStanding and spriteMoving, which the tooltip uses, so per-soldier copies don't
        /// share their frame state.
        /// </summary>
        Animation spriteCavemanStood, spriteCavemanMoving;

        //arnie animations
        Animation arnieMovingSprite, arnieStandingSprite, arnieDancingSprite;

        //entities
        MapCommander player;
        /// <summary>
        /// The full 2560 x 3072 map, used only to clamp the camera. The commander's own movement
        /// bounds are narrowed per stage in SetCursor.
        /// </summary>
        Rectangle worldBounds;
        /// <summary>
        /// One marker per entry in data.Level, built in index order, so markers[i], levels[i] and
        /// data.Level[i] all describe the same level and markers[i].Id equals i.
        /// </summary>
        Marker[] markers;
        /// <summary>
        /// The level assets loaded in CreateMarkers; HandleLevel reads their Soldiers2 and Zones
        /// counts for the popup.
        /// </summary>
        public Level[] levels;
        Hud hud;
        MapShop shop;
        /// <summary>
        /// Soldiers1.Count of the level under the cursor, refreshed every frame in HandleLevel.
        /// DrawMarkerSoldiers uses it to choose between drawing cavemen one by one and drawing a
        /// number.
        /// </summary>
        int maxSoldierCount;
        /// <summary>
        /// True only while a forest or desert stage has none of its three levels complete. When it
        /// is false, CanEnterDestination lets those stages through whatever the group sizes are.
        /// </summary>
        bool isAmountAdjustable;
        /// <summary>
        /// Marker index cycled by the shoulder buttons. LoadContent starts it at AccessibleLevel
        /// minus one.
        /// </summary>
        int currentMarkerId;
        bool allLevelsOccupied;

        /// <summary>
        /// Three path-following objects. CreateCharacters gives them paths only in the beach stage,
        /// and UpdateBoats moves them.
        /// </summary>
        List<MapObject> boats = new List<MapObject>();
        /// <summary>
        /// HUD entries handed to hud.DrawLeftIcon. Index 0 is always gold; index 1, banked cavemen,
        /// exists only in Choose stages.
        /// </summary>
        List<Icon> icons = new List<Icon>();
        /// <summary>
        /// The marker most recently found under the cursor in HandleLevel. HandleSoldierCount maps
        /// its Id to a group index.
        /// </summary>
        Marker currentMarker;
        /// <summary>
        /// Each soldier's Id is a group index from 0 to 2, or bankId. It decides which
        /// groupPositions entry it walks to and which group HandleSoldierCount takes it from.
        /// </summary>
        List<MapSoldier> soldiers = new List<MapSoldier>();
        /// <summary>
        /// Rebuilt in CreateMapSoldiers on each load, but only updated and drawn in the forest
        /// stage.
        /// </summary>
        MapArnie mapArnie;
        /// <summary>
        /// Slots 0 to 2 hold the three level groups, slot 3 the boss marker and slot 4 (bankId) the
        /// unassigned cavemen.
        /// </summary>
        Vector2[] groupPositions = new Vector2[5];

        //characters
        Speaker cornelius, chieftain;
        /// <summary>
        /// Dialogue lists filled once in the constructor and handed to speakers by CreateElder.
        /// Each entry is one step of a speaker's CurrentIndex, which Draw compares with the list's
        /// Count.
        /// </summary>
        List<string> scriptStart = new List<string>();
        List<string> scriptUpgrade = new List<string>();
        List<string> scriptForest = new List<string>();
        List<string> scriptForest2 = new List<string>();
        List<string> scriptForest3 = new List<string>();
        List<string> scriptDesert = new List<string>();
        List<string> scriptMountain = new List<string>();
        List<string> scriptSpace = new List<string>();

        /// <summary>
        /// Integer copy of ControllingPlayer. HandleInput restores the property from it when the
        /// property is null; it starts at 0, the first player index.
        /// </summary>
        int controllingPlayer;

        #endregion

        #region --------------PROPERTIES-------------

        /// <summary>
        /// Static so other screens and the static RestartStage and Data members can reach the live
        /// map screen and its progress record.
        /// </summary>
        public static Session Instance
        {
            get { return Session.instance; }
            set { Session.instance = value; }
        }

        /// <summary>
        /// Exposes the static zone list that LoadContent fills once.
        /// </summary>
        public static List<ZoneTemplate> Zones
        {
            get { return Session.zones; }
            set { Session.zones = value; }
        }

        /// <summary>
        /// The getter returns null while no Session exists. The setter dereferences instance, so it
        /// needs one to have been assigned.
        /// </summary>
        public static PlayerData Data
        {
            get { return instance == null ? null : instance.data; }
            set { instance.data = value; }
        }

        /// <summary>
        /// The save file name is the player's gamertag followed by ".xml".
        /// </summary>
        public string FileName { get { return Data.Gamertag + ".xml"; } }

        /// <summary>
        /// Tests the shop against a 1 x 1 rectangle at the cursor, so only the single pixel under
        /// the truncated cursor position counts, not the commander's bounding circle.
        /// </summary>
        bool IsCollidingShop { get { return shop.BoundingRectangle.Intersects(new Rectangle((int)player.CursorPosition.X, (int)player.CursorPosition.Y, 1,1)); } }

        /// <summary>
        /// While true, Update freezes boats, soldiers and icons, HandleInput sends input only to
        /// the speakers, and Draw hides the HUD and button hints.
        /// </summary>
        bool isSpeaking { get { return cornelius.IsActive || chieftain.IsActive; } }

        #endregion

        #region --------------METHODS-------------

        /// <summary>
        /// Constructor.
        /// </summary>
        public Session()
        {
            // A "\n" inside an entry splits it across lines in the speech box. Each Add is one
            // step of the conversation.
            scriptStart.Add("Welcome to Gondwanaland...");
            scriptStart.Add("I am Cornelious; the elder of this village");
            scriptStart.Add("This map will allow you to access different\n" +
                " parts of Gondawanaland");
            scriptStart.Add("Please Press A on the highlighted marker to\n" +
                " begin your quest");

            // Shown on the beach stage when exactly one of its three tutorial levels is complete,
            // which is the same moment SetCursor moves the cursor onto the shop.
            scriptUpgrade.Add("For successfully beating the opponents,\n" +
                "you are rewarded with gold");
            scriptUpgrade.Add("Use this gold to upgrade your team,\n" +
                "and prepare yourself for the next battle");
            scriptUpgrade.Add("You can purchase goods from Huggy's Hut.\n" +
                "Don't go spending your gold in one go now will ya");

            // Played once the beach boss is beaten and before any forest level; the chieftain's
            // lines in scriptForest2 follow, then scriptForest3 (see Draw).
            scriptForest.Add("It is time for you to explore the forest");
            scriptForest.Add("I have supplied 30 fresh new\ncavemen who are all under your command");
            scriptForest.Add("Explore the available battles and decide\nhow many soldiers you want to deploy to each battle");
            scriptForest.Add("Press X to send a caveman to a battle.\n" +
                "If you think you've made a mistake\n" +
                "press B to remove a caveman");
            scriptForest.Add("You cannot proceed until all caveman\n" +
                "have been assigned to a mission");
            scriptForest.Add("Choose your numbers wisely...");

            scriptForest2.Add("Wait! You can have my son... Colin");
            scriptForest2.Add("Please keep him safe.\nI don't want my only son to die.");

            scriptForest3.Add("Thankyou Master Chieftain");
            scriptForest3.Add("I'm sure the commander will do all possible\nto ensure you son's safety");
            scriptForest3.Add("You have our word...");
            scriptForest3.Add("Commander; Colin is much stronger\nthan your other cavemen.");
            scriptForest3.Add("Use his strength to your advantage\nin troublesome situations");

            scriptDesert.Add("30 cavemen will be going to the desert");
            scriptDesert.Add("By sending cavemen to different locations\nwe'll increase the chances of finding Colin");
            scriptDesert.Add("Assign each caveman to a mission\nby pressing X or Y to remove them");
            scriptDesert.Add("You can proceed once all cavemen\nare assigned a mission");

            scriptMountain.Add("A total of 30 cavemen are moving up the mountains");
            scriptMountain.Add("No more cavemen will be able to assist\nthe battle after this stage so be careful");
            scriptMountain.Add("Colin is still recovering from his injuries\nso he won't be with you until the next stage");
            scriptMountain.Add("Within the mountains are magical rocks\nthe aliens use to create their gate,\nthat transforms their grunts into...");
            scriptMountain.Add("elite robotic aliens!");
            scriptMountain.Add("If we are to succeed,\nwe too need to use these rocks...");
            scriptMountain.Add("and transform our cavemen\ninto uber cavemen!");
            scriptMountain.Add("Find 3 rock fragments along your travel\nto the top of the mountain where I'll be waiting.");

            scriptSpace.Add("I can't believe we are in space!");
            scriptSpace.Add("Your 'beefed-up' cavemen have all it takes\nto defeat the evil aliens!");
            scriptSpace.Add("Don't let yourself or your cavemen down.\nThis is the last hurdle");
            scriptSpace.Add("Finish with a bang!");



            // Used by the base screen's transition logic; Draw fades the back buffer using
            // TransitionAlpha while TransitionPosition is above zero.
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

        }

        /// <summary>
        /// Load graphics content for the full game engine.
        /// </summary>
        public override void LoadContent()
        {
            // The manager is created only once and reused on later loads of this screen.
            // UnloadContent unloads its assets but keeps the manager itself.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
          
            spriteBatch = ScreenManager.SpriteBatch;

            Thread.Sleep(1);
            // Resets the game clock's elapsed time so the time spent loading this screen is not
            // reported as one long frame on the next update.
            ScreenManager.Game.ResetElapsedTime();

            // Zones are loaded once per run, because the static list outlives content unloads and
            // Session objects.
            if (Session.zones == null)
            {
                zones = content.Load<List<ZoneTemplate>>("Xml/Zones");
            }

            font = Fonts.SpeechFont;
            blankTexture = AssetManager.GetTexture("Textures/black");
            beamTexture = AssetManager.GetTexture("Textures/MapBeam");
            markerOldTexture = AssetManager.GetTexture("Textures/Icons/MarkerComplete");
            markerNewTexture = AssetManager.GetTexture("Textures/Icons/MarkerNew");

            mapTexture[0, 0] = AssetManager.GetTexture("Textures/Map/map_0_0");
            mapTexture[0, 1] = AssetManager.GetTexture("Textures/Map/map_0_1");
            mapTexture[0, 2] = AssetManager.GetTexture("Textures/Map/map_0_2");
            mapTexture[1, 0] = AssetManager.GetTexture("Textures/Map/map_1_0");
            mapTexture[1, 1] = AssetManager.GetTexture("Textures/Map/map_1_1");
            mapTexture[1, 2] = AssetManager.GetTexture("Textures/Map/map_1_2");
            mapTexture[2, 0] = AssetManager.GetTexture("Textures/Map/map_2_0");
            mapTexture[2, 1] = AssetManager.GetTexture("Textures/Map/map_2_1");
            mapTexture[2, 2] = AssetManager.GetTexture("Textures/Map/map_2_2");

            mapRocksTextureLeft = AssetManager.GetTexture("Textures/Map/RocksLeft");
            mapRocksTextureRight = AssetManager.GetTexture("Textures/Map/RocksRight");
            mapVolcanoTexture = AssetManager.GetTexture("Textures/Map/Volcano");

            volcanoTexture = AssetManager.GetTexture("Textures/Scenery/Beach/scenery_volcano");

            // Matches mapSize, so the camera clamp in GetCameraTransform covers the whole 2560 x
            // 3072 map.
            worldBounds = new Rectangle(0, 0, mapSize.X, mapSize.Y);

            // pickup sprites
            spriteBankIcon = new Animation(new Vector2(20, 20), 0F, 1F, 0F);
            // The bank icon reuses the caveman walking sheet, so the banked-cavemen counter shows
            // a walking caveman.
            spriteBankIcon.Load(content, "Textures/Characters/caveman_walk", 8, 8);

            spriteMoneyIcon = new Animation(new Vector2(20, 20), 0F, 1F, 0F);
            spriteMoneyIcon.Load(content, "Textures/Icons/PickUps/Gold", 1, 1);

            spriteGateIcon = new Animation(new Vector2(125, 92), 0F, 1F, 0F);
            // Loaded here but not referenced again in this class.
            spriteGateIcon.Load(content, "Textures/Scenery/Mountains/StarGateBuild", 23, 23);

            spriteMoving = new Animation(new Vector2(20, 20), 0F, 1F, 0F);
            spriteMoving.Load(content, "Textures/Characters/caveman_walk", 8, 8);

            spriteDying = new Animation(new Vector2(20, 20), 0F, 1F, 0F);
            spriteDying.Load(content, "Textures/Characters/caveman_death", 10, 10);

            spriteCelebrating = new Animation(new Vector2(20, 20), 0F, 1F, 0F);
            spriteCelebrating.Load(content, "Textures/Characters/caveman_celebration", 11, 11);

            spriteStanding = new Animation(new Vector2(20, 20), 0F, 1f, 0F);
            spriteStanding.Load(content, "Textures/Characters/caveman_standing", 3, 3);

            spriteCavemanMoving = new Animation(new Vector2(20, 20), 0F, 1f, 0F);
            spriteCavemanMoving.Load(content, "Textures/Characters/caveman_walk", 8, 8);

            spriteCavemanStood = new Animation(new Vector2(20, 20), 0F, 1f, 0F);
            spriteCavemanStood.Load(content, "Textures/Characters/caveman_standing", 3, 3);

            arnieStandingSprite = new Animation(new Vector2(30, 30), 0F, 1f, 0F);
            arnieStandingSprite.Load(content, "Textures/Characters/arnie_stand", 6, 6);

            arnieMovingSprite = new Animation(new Vector2(30, 30), 0F, 1f, 0F);
            arnieMovingSprite.Load(content, "Textures/Characters/arnie_walk", 12, 12);

            // The dancing sprite uses a caveman sheet, and no code in this class draws or updates
            // it.
            arnieDancingSprite = new Animation(new Vector2(20, 20), 0F, 1F, 0F);
            arnieDancingSprite.Load(content, "Textures/Characters/caveman_dance2", 10, 10);

            // create our retro map marker points
            CreateMarkers();
            ChangeStage();
            CreateElder();

            // the hero of this game
            player = new MapCommander(content, mapSize);
            shop = new MapShop(content, instance.data.CurrentStage);

            // head's up display
            hud = new Hud(content);

            // Squad sizes must be written into data.Group before CreateMapSoldiers turns them into
            // marker counts and map cavemen. InitSoldierAmount can also move the mountain stage to
            // MountainPeak2 and queue a cutscene.
            InitSoldierAmount();
            CreateMapSoldiers();

            // The money icon must be index 0, so it is added only when the list is empty.
            if (icons.Count == 0)
            {
                icons.Add(new Icon(spriteMoneyIcon, IconType.Money));
            }

            // The bank icon is present only in Choose stages. With the list holding [money] in a
            // Choose stage it becomes [money, bank]; with [money, bank] in any other stage it goes
            // back to [money].
            if (icons.Count == 1 && accessType == AccessType.Choose)
            {
                icons.Add(new Icon(spriteBankIcon, IconType.Soldier));
            }

            if (icons.Count == 2 && accessType != AccessType.Choose)
            {
                icons.RemoveAt(1);
            }

            // The icons outlive the content unloaded when this screen last left, so they take the
            // sprites loaded above.
            icons[0].sprite = spriteMoneyIcon;
            if (icons.Count == 2)
                icons[1].sprite = spriteBankIcon;

            // When AccessibleLevel is 0 (after RestartStage on the Start stage) this is -1. Either
            // shoulder button then brings it back to 0 before it is used as an index.
            currentMarkerId = instance.data.AccessibleLevel - 1;

            // Runs last, after every other step, so the cursor placement and movement bounds it
            // sets are what the player starts with.
            SetCursor();

            SongManager.SetPlaybackMode(PlaybackMode.STREAMED);
            SongManager.PlaySong(SongEnum.MAP, SongTransition.CROSSFADE);

            // Bloom is switched off for the map screen.
            ScreenManager.bloom.Visible = false;   

            base.LoadContent();
        }

        /// <summary>
        /// Sums the survivors of the three levels just before id. For id 8 it adds levels 5, 6 and
        /// 7, so survivors of 4, 6 and 9 give 19. id must be at least 3 to stay inside the list.
        /// </summary>
        private int GetTotal(int id)
        {
            int total = 0;
 
            for (int i = id - 3; i < id; i++)
            {
                total += instance.data.Level[i].survived;
            }

            return total;
        }

        /// <summary>
        /// Picks accessType and advances the stage from completion flags. A stage promoted inside
        /// this switch (Start to beach, MountainPeak to MountainPeak2, MountainPeak2 to SpaceStage)
        /// does not run its own case until the next load, because the switch is evaluated once.
        /// </summary>
        private void ChangeStage()
        {
            switch (instance.data.CurrentStage)
            {
                case World.Start:
                    soldiers.Clear();
                    boats.Clear();

                    accessType = AccessType.Automatic;

                    // Entering the Start stage replaces every army snapshot with a fresh ArmyData;
                    // RestartStage later restores the army from these records.
                    for (int i = 0; i < instance.data.ArmyRecords.Length; i++)
                    {
                        instance.data.ArmyRecords[i] = new ArmyData();
                    }

                    if (instance.data.Level[0].completed)
                        instance.data.CurrentStage = World.beach;

                    break;

                case World.beach:
                    if (!instance.data.Level[1].completed && !instance.data.Level[2].completed
                        && !instance.data.Level[3].completed)
                    {
                        accessType = AccessType.Automatic;
                    }

                    // When levels 0 to 3 are all complete, the beach boss marker carries every
                    // tutorial survivor and becomes the highest reachable level.
                    if (TestCompletion(4))
                    {
                        accessType = AccessType.Boss;
                        markers[4].NumSoldiers = GetTotal(4);
                        instance.data.AccessibleLevel = 4;
                    }
                    break;

                case World.forest:
                    // Before any forest level is played, the player distributes cavemen freely.
                    // Once one is played, the split is locked and entry is automatic.
                    if (!instance.data.Level[5].completed && !instance.data.Level[6].completed
                        && !instance.data.Level[7].completed)
                    {
                        accessType = AccessType.Choose;
                        isAmountAdjustable = true;
                    }
                    else
                    {
                        accessType = AccessType.Automatic;
                        isAmountAdjustable = false;
                    }

                    if (TestCompletion(8))
                    {
                        accessType = AccessType.Boss;
                        
                        // The forest boss gets the three forest survivors minus 3. Survivors of
                        // 10, 8 and 7 total 25, so 22 are shown.
                        markers[8].NumSoldiers = GetTotal(8) - 3;
                        instance.data.AccessibleLevel = 8;
                    }
                    break;

                case World.desert:
                    if (!instance.data.Level[9].completed && !instance.data.Level[10].completed
                        && !instance.data.Level[11].completed)
                    {
                        accessType = AccessType.Choose;
                        isAmountAdjustable = true;
                    }
                    else
                    {
                        accessType = AccessType.Automatic;
                        isAmountAdjustable = false;
                    }

                    if (TestCompletion(12))
                    {
                        accessType = AccessType.Boss;
                        markers[12].NumSoldiers = GetTotal(12);
                        instance.data.AccessibleLevel = 12;
                    }
                    break;

                case World.MountainPeak:
                    if (!instance.data.Level[13].completed)
                    {
                        accessType = AccessType.Automatic;
                    }

                    // Completing level 16 finishes the first mountain part. The case for the new
                    // stage runs only on the next load.
                    if (instance.data.Level[16].completed)
                    {
                        instance.data.CurrentStage = World.MountainPeak2;
                    }

                    break;

                case World.MountainPeak2:
                    if (!instance.data.Level[17].completed)
                    {
                        accessType = AccessType.Automatic;
                    }

                    if (instance.data.Level[19].completed)
                    {
                        instance.data.CurrentStage = World.SpaceStage;
                    }

                    break;
            }

            // reloads the character sprites
            if (instance.data.CurrentStage != World.Start)
            {
                CreateCharacters();
            }
        }

        /// <summary>
        /// Finds the first marker, in index order, that is reachable and not completed, falling
        /// back to marker 0. SetCursor repeats the same search inline.
        /// </summary>
        private Marker GetFirstActiveMarker()
        {
            foreach (Marker m in markers)
            {
                if (m.Id <= instance.data.AccessibleLevel && !instance.data.Level[m.Id].completed)
                    return m;
            }

            return markers[0];
        }

        private void SetCursor()
        {
            // Marker 0 is the fallback when every reachable level is done. The loop stops at the
            // first reachable, uncompleted marker.
            Vector2 pos = markers[0].Position;

            foreach (Marker m in markers)
            {
                if (m.Id <= instance.data.AccessibleLevel && !instance.data.Level[m.Id].completed)
                {
                    pos = m.Position;
                    break;
                }

            }

            // The cursor starts 100 pixels to the right of that marker.
            pos.X += 100;
            player.CursorPosition = pos;

            Rectangle levelBounds = new Rectangle();
            // levelBounds is still empty here, so height is simply mapSize.Y. The cursor may move
            // within a width of 2560 minus the cursor width.
            int width = mapSize.X - player.CursorTexture.Width;
            int height = mapSize.Y - levelBounds.Y;

            switch (Data.CurrentStage)
            {
                //This is so you can access the shop on the map screen.. in correct position
                case World.Start:
                case World.beach:
                    // Beach movement is limited to the strip from y 2322 down. When exactly one of
                    // levels 1, 2 or 3 is complete, the cursor starts on the shop, matching the
                    // upgrade dialogue CreateElder plays in the same state.
                    levelBounds = new Rectangle(0, 2322, width, height);

                    if ((instance.data.Level[1].completed && !instance.data.Level[2].completed && !instance.data.Level[3].completed)
                        || (!instance.data.Level[1].completed && instance.data.Level[2].completed && !instance.data.Level[3].completed)
                        || (!instance.data.Level[1].completed && !instance.data.Level[2].completed && instance.data.Level[3].completed))
                    {
                        player.CursorPosition = shop.Position;
                    }

                    break;

                case World.desert:
                    levelBounds = new Rectangle(0, 1700, width, height);
                    break;

                case World.forest:
                    levelBounds = new Rectangle(0, 2200, width, height);
                    break;

                case World.MountainPeak:
                    levelBounds = new Rectangle(0, 1200, width, height);
                    break;

                case World.MountainPeak2:
                    levelBounds = new Rectangle(0, 0, width, height);
                    break;

                default:
                    // Covers SpaceStage and any other stage value, allowing the full map width
                    // from the top.
                    levelBounds = new Rectangle(0, 0, width, height);
                    break;
            }

            player.WorldBounds = levelBounds;
        }

        /// <summary>
        /// Chooses the elder's script from the stage and completion flags. Each script is tied to
        /// the moment just before its stage's first level: for example, the desert script plays
        /// only when level 8 is done and levels 9 to 11 are not.
        /// </summary>
        private void CreateElder()
        {
            cornelius = null;

            switch (instance.data.CurrentStage)
            {
                case World.Start:

                    cornelius = new Speaker(SpeakingCharacter.Elder, SpeakingPosition.Left, scriptStart, true);
                    break;

                case World.beach:

                    if ((instance.data.Level[1].completed && !instance.data.Level[2].completed && !instance.data.Level[3].completed)
                        || (!instance.data.Level[1].completed && instance.data.Level[2].completed && !instance.data.Level[3].completed)
                        || (!instance.data.Level[1].completed && !instance.data.Level[2].completed && instance.data.Level[3].completed))
                    {
                        cornelius = new Speaker(SpeakingCharacter.Elder, SpeakingPosition.Left, scriptUpgrade, true);
                    }

                    break;

                case World.forest:

                    // The forest script and the chieftain's lines appear only right after the
                    // beach boss (level 4) and before any forest level is played.
                    if (instance.data.Level[4].completed && !instance.data.Level[5].completed && !instance.data.Level[6].completed
                        && !instance.data.Level[7].completed)
                    {
                        cornelius = new Speaker(SpeakingCharacter.Elder, SpeakingPosition.Left, scriptForest, true);
                        chieftain = new Speaker(SpeakingCharacter.Chieftain, SpeakingPosition.Right, scriptForest2, false);
                    }

                    break;

                case World.desert:

                    if (instance.data.Level[8].completed && !instance.data.Level[9].completed 
                        && !instance.data.Level[10].completed && !instance.data.Level[11].completed)
                    {
                        cornelius = new Speaker(SpeakingCharacter.Elder, SpeakingPosition.Left, scriptDesert, true);
                    }

                    break;

                case World.MountainPeak:

                    if (instance.data.Level[12].completed && !instance.data.Level[13].completed && 
                        !instance.data.Level[14].completed && !instance.data.Level[15].completed)
                    {
                        cornelius = new Speaker(SpeakingCharacter.Elder, SpeakingPosition.Left, scriptMountain, true);
                    }

                    break;

                case World.MountainPeak2:

                    if (instance.data.Level[16].completed && !instance.data.Level[17].completed &&
                        !instance.data.Level[18].completed && !instance.data.Level[19].completed)
                    {
                        cornelius = new Speaker(SpeakingCharacter.Elder, SpeakingPosition.Left, scriptSpace, true);
                    }

                    break;
            }

            // When no script applies, both speakers become speakers with only a position. This
            // also replaces any chieftain kept from an earlier load.
            if (cornelius == null)
            {
                cornelius = new Speaker(SpeakingPosition.Left);
                chieftain = new Speaker(SpeakingPosition.Right);
            }

            if (cornelius != null)
                cornelius.LoadContent(content);

            // A scripted elder outside the forest leaves chieftain as it was, which is null on the
            // first load. Creating it here means chieftain is never null when this method returns,
            // so Update, Draw and HandleInput can call it.
            if (chieftain == null)
            {
                chieftain = new Speaker(SpeakingPosition.Right);
            }

            chieftain.LoadContent(content);
        }

        /// <summary>
        /// Sets the squad sizes for the current stage before map soldiers are generated. Beach and
        /// mountain keep fixed or carried-over squads; forest and desert hand all cavemen to the
        /// bank for the player to distribute.
        /// </summary>
        private void InitSoldierAmount()
        {
            switch (instance.data.CurrentStage)
            {
                case World.beach:

                    // set the starting groups until every level of this stage is done
                    if (!instance.data.Level[1].completed || !instance.data.Level[2].completed
                        || !instance.data.Level[3].completed)
                    {
                        instance.data.Group[0] = 5;
                        instance.data.Group[1] = 10;
                        instance.data.Group[2] = 10;
                    }

                    break;

                case World.forest:

                    // Only before any of the three levels is played are the groups emptied and the
                    // bank filled, so a split the player has already played is not undone by a
                    // reload.
                    if (!instance.data.Level[5].completed && !instance.data.Level[6].completed 
                        && !instance.data.Level[7].completed)
                    {
                        instance.data.EmptyGroups();
                        instance.data.FillUpBank();
                    }

                    break;

                case World.desert:

                    if (!instance.data.Level[9].completed && !instance.data.Level[10].completed 
                        && !instance.data.Level[11].completed)
                    {
                        instance.data.EmptyGroups();
                        instance.data.FillUpBank();
                    }

                    break;

                // The mountain levels are played in a chain by a single squad in Group[0]. Each
                // later test overrides the earlier ones, so Group[0] ends up as the survivors of
                // the last completed level. For example, with 13 done and 12 survivors, Group[0]
                // becomes 12 and AccessibleLevel becomes 14.
                case World.MountainPeak:

                    if (!instance.data.Level[13].completed && !instance.data.Level[14].completed
                        && !instance.data.Level[15].completed)
                    {
                        instance.data.FillGroups();
                        instance.data.EmptyBank();
                    }

                    if (instance.data.Level[13].completed && !instance.data.Level[14].completed
                        && !instance.data.Level[15].completed)
                    {
                        instance.data.Group[0] = instance.data.Level[13].survived;
                        instance.data.AccessibleLevel = 14;
                    }

                    if (instance.data.Level[13].completed && instance.data.Level[14].completed
                        && !instance.data.Level[15].completed)
                    {
                        instance.data.Group[0] = instance.data.Level[14].survived;
                        instance.data.AccessibleLevel = 15;
                    }

                    if (instance.data.Level[13].completed && instance.data.Level[14].completed
                        && instance.data.Level[15].completed)
                    {
                        instance.data.Group[0] = instance.data.Level[15].survived;
                        instance.data.AccessibleLevel = 16;
                    }

                    // Finishing level 16 moves straight to the upper mountain. It carries that
                    // level's survivors forward and queues a cutscene through the loading screen.
                    if (instance.data.Level[16].completed)
                    {
                        instance.data.CurrentStage = World.MountainPeak2;
                        instance.data.AccessibleLevel = 17;
                        instance.data.Group[0] = instance.data.Level[16].survived;
                        LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                            new CutsceneScreen(Play.Map, 1));
                    }

                    break;

                case World.MountainPeak2:

                    if (instance.data.Level[16].completed && !instance.data.Level[17].completed
                        && !instance.data.Level[18].completed && !instance.data.Level[19].completed)
                    {
                        instance.data.AccessibleLevel = 17;
                        instance.data.Group[0] = instance.data.Level[16].survived;
                    }

                    if (instance.data.Level[17].completed && !instance.data.Level[18].completed
                        && !instance.data.Level[19].completed)
                    {
                        instance.data.AccessibleLevel = 18;
                        instance.data.Group[0] = instance.data.Level[17].survived;
                    }

                    if (instance.data.Level[17].completed && instance.data.Level[18].completed
                        && !instance.data.Level[19].completed)
                    {
                        instance.data.AccessibleLevel = 19;
                        instance.data.Group[0] = instance.data.Level[18].survived;
                    }

                    // After level 19 the stage becomes SpaceStage; UpdateBoatMovement then sends
                    // the game to the end screen.
                    if (instance.data.Level[19].completed)
                    {
                        instance.data.CurrentStage = World.SpaceStage;
                        instance.data.Group[0] = instance.data.Level[19].survived;
                    }

                    break;
            }
        }

        /// <summary>
        /// Rebuilds the boats and gives them paths for the beach stage. Every stage clears the
        /// soldier list here, and CreateMapSoldiers refills it later.
        /// </summary>
        private void CreateCharacters()
        {
            boats.Clear();
            soldiers.Clear();

            // create a new boat for each trip
            if (instance.boats.Count < 3)
            {
                for (int i = 0; i < 3; i++)
                {
                    boats.Add(new MapObject());
                    boats[i].LoadContent(content);
                }
            }

            switch (instance.data.CurrentStage)
            {
                case World.beach:

                    if (!instance.data.Level[1].completed && !instance.data.Level[2].completed && !instance.data.Level[3].completed)
                    {
                        // first time boat visual
                        boats[0].Pos1 = new Vector2(373, 2654);
                        boats[0].Pos3 = new Vector2(403, 2928);
                        boats[0].Pos2 = new Vector2(482, 2792);

                        boats[1].Pos1 = boats[0].Pos1;
                        boats[1].Pos3 = new Vector2(1550, 2747);
                        boats[1].Pos2 = new Vector2(1142, 2639);

                        boats[2].Pos1 = boats[0].Pos1;
                        boats[2].Pos3 = new Vector2(1991, 2995);
                        boats[2].Pos2 = new Vector2(1197, 2647);
                    }

                    // destination
                    if (!instance.data.Level[4].completed)
                    {
                        if (instance.data.Level[1].completed || instance.data.Level[2].completed
                            || instance.data.Level[3].completed)
                        {
                            boats[0].Position = new Vector2(403, 2928);
                            boats[1].Position = new Vector2(1550, 2747);
                            boats[2].Position = new Vector2(1991, 2995);
                        }
                    }

                    // return visual
                    if (TestCompletion(4))
                    {
                        boats[0].Pos1 = new Vector2(403, 2928);
                        boats[0].Pos2 = new Vector2(684, 2854);
                        boats[0].Pos3 = new Vector2(944, 2854);

                        boats[1].Pos1 = new Vector2(1611, 2725);
                        boats[1].Pos2 = new Vector2(1488, 2771);
                        boats[1].Pos3 = new Vector2(1448, 2821);

                        boats[2].Pos1 = new Vector2(1991, 2995);
                        boats[2].Pos2 = new Vector2(1785, 2905);
                        boats[2].Pos3 = new Vector2(1620, 2932);
                    }

                    // destination
                    if (instance.data.Level[4].completed)
                    {
                        boats[0].Pos1 = new Vector2(944, 2854);
                        boats[0].Pos2 = new Vector2(743, 2746);
                        boats[0].Pos3 = new Vector2(481, 2643);

                        boats[1].Pos1 = new Vector2(1448, 2821);
                        boats[1].Pos2 = new Vector2(1396, 2673);
                        boats[1].Pos3 = new Vector2(1260, 2589);

                        boats[2].Pos1 = new Vector2(1620, 2932);
                        boats[2].Pos2 = new Vector2(1837, 2750);
                        boats[2].Pos3 = new Vector2(2093, 2674);
                    }

                    break;
            }

            // reset all boats
            foreach (MapObject m in boats)
                m.Reset();
        }

        /// <summary>
        /// Loads every level asset named in the progress record and makes one marker per level,
        /// with the level's position and the shared (43, 16) offset. Each marker's id is its index.
        /// </summary>
        private void CreateMarkers()
        {
            Vector2 offset = new Vector2(43, 16);

            levels = new Level[instance.data.Level.Count];
            markers = new Marker[instance.data.Level.Count];

            // loop through each level in the level list
            for (int i = 0; i < instance.data.Level.Count; i++)
            {
                // load the data from the level file
                levels[i] = content.Load<Level>(instance.data.Level[i].fileName);

                // create a marker at the right position
                markers[i] = new Marker(i, levels[i].Name, levels[i].Description, instance.data.Level[i].fileName, levels[i].Position, offset);
            }

            // define the current selected marker
            currentMarker = markers[0];
        }

        /// <summary>
        /// Fills groupPositions and turns the group sizes into marker counts and map cavemen for
        /// the current stage. Every caveman in a group spawns at that group's position.
        /// </summary>
        private void CreateMapSoldiers()
        {
            // markerId ends as the highest completed mountain level plus one. It stays 0 when
            // nothing has set it, and then marker 0's count is used.
            int markerId = 0;

            Rectangle startArea = new Rectangle(433, 2485, 1597, 75);
            Vector2 center = new Vector2(1231, 2522);

            mapArnie = new MapArnie(startArea, arnieStandingSprite, arnieMovingSprite, center, 
                player.CursorPosition);

            switch (instance.data.CurrentStage)
            {
                case World.beach:

                    // the number equals the soldiers left after that level
                    markers[1].NumSoldiers = instance.data.Group[0] - instance.data.Level[1].died;
                    markers[2].NumSoldiers = instance.data.Group[1] - instance.data.Level[2].died;
                    markers[3].NumSoldiers = instance.data.Group[2] - instance.data.Level[3].died;

                    // before the boats arrive, the visual has cavemen at the opposite shore
                    if (instance.data.Level[1].completed || instance.data.Level[2].completed
                        || instance.data.Level[3].completed)
                    {
                        groupPositions[0] = markers[1].Position;
                        groupPositions[1] = markers[2].Position;
                        groupPositions[2] = markers[3].Position;
                    }

                    // the boats visual
                    else
                    {
                        groupPositions[0] = boats[0].Position;
                        groupPositions[1] = boats[1].Position;
                        groupPositions[2] = boats[2].Position;
                    }

                    // when you reach the boss level, the same amount of cavemen that survide the past levels
                    // are sent to fight the boss on the final level
                    groupPositions[3] = markers[4].Position;

                    // amount sent to tutorial
                    GenerateMapSoldiers(markers[1].NumSoldiers, 0);
                    GenerateMapSoldiers(markers[2].NumSoldiers, 1);
                    GenerateMapSoldiers(markers[3].NumSoldiers, 2);

                    // amount sent to boss
                    if (TestCompletion(4))
                    {
                        foreach (MapSoldier m in soldiers)
                            m.MoveTo(groupPositions[3]);
                    }

                    break;

                case World.forest:

                    // the number equals the soldiers left after that level
                    markers[5].NumSoldiers = instance.data.Group[0] - instance.data.Level[5].died;
                    markers[6].NumSoldiers = instance.data.Group[1] - instance.data.Level[6].died;
                    markers[7].NumSoldiers = instance.data.Group[2] - instance.data.Level[7].died;

                    // set the positions of the groups
                    groupPositions[0] = markers[5].Position;
                    groupPositions[1] = markers[6].Position;
                    groupPositions[2] = markers[7].Position;
                    groupPositions[3] = markers[8].Position;
                    // Banked cavemen wait at a fixed spot on the forest map until
                    // HandleSoldierCount sends them to a level.
                    groupPositions[bankId] = new Vector2(1273, 2524);

                    // amount sent to tutorial
                    GenerateMapSoldiers(markers[5].NumSoldiers, 0);
                    GenerateMapSoldiers(markers[6].NumSoldiers, 1);
                    GenerateMapSoldiers(markers[7].NumSoldiers, 2);
                    GenerateMapSoldiers(instance.data.BankedSoldiers, bankId);

                    // amount sent to boss
                    if (TestCompletion(8))
                    {
                        foreach (MapSoldier m in soldiers)
                            m.MoveTo(groupPositions[3]);
                    }

                    break;

                case World.desert:

                    // the number equals the soldiers left after that level
                    markers[9].NumSoldiers = instance.data.Group[0] - instance.data.Level[9].died;
                    markers[10].NumSoldiers = instance.data.Group[1] - instance.data.Level[10].died;
                    markers[11].NumSoldiers = instance.data.Group[2] - instance.data.Level[11].died;

                    // set the positions of the groups
                    groupPositions[0] = markers[9].Position;
                    groupPositions[1] = markers[10].Position;
                    groupPositions[2] = markers[11].Position;
                    groupPositions[3] = markers[12].Position;
                    groupPositions[bankId] = new Vector2(1653, 2128);

                    // amount sent to tutorial
                    GenerateMapSoldiers(markers[9].NumSoldiers, 0);
                    GenerateMapSoldiers(markers[10].NumSoldiers, 1);
                    GenerateMapSoldiers(markers[11].NumSoldiers, 2);
                    GenerateMapSoldiers(instance.data.BankedSoldiers, bankId);

                    // amount sent to boss
                    if (TestCompletion(12))
                    {
                        foreach (MapSoldier m in soldiers)
                            m.MoveTo(groupPositions[3]);
                    }

                    break;

                case World.MountainPeak:

                    // the number equals the soldiers left after that level
                    markers[13].NumSoldiers = instance.data.Group[0] - instance.data.Level[13].died;
                    markers[14].NumSoldiers = instance.data.Group[0] - instance.data.Level[14].died;
                    markers[15].NumSoldiers = instance.data.Group[0] - instance.data.Level[15].died;
                    markers[16].NumSoldiers = instance.data.Level[15].survived;


                    // set the positions of the groups
                    if (instance.data.Level[12].completed)
                    {
                        groupPositions[0] = markers[13].Position;
                        markerId = 13;
                    }
                    if (instance.data.Level[13].completed)
                    {
                        groupPositions[0] = markers[14].Position;
                        markerId = 14;
                    }
                        
                    if (instance.data.Level[14].completed)
                    {
                        groupPositions[0] = markers[15].Position;
                        markerId = 15;
                    }

                    if (instance.data.Level[15].completed)
                    {
                        groupPositions[0] = markers[16].Position;
                        markerId = 16;
                    }

                    GenerateMapSoldiers(markers[markerId].NumSoldiers, 0);

                    break;
                    
                case World.MountainPeak2:

                    // the number equals the soldiers left after that level
                    markers[17].NumSoldiers = instance.data.Group[0] - instance.data.Level[17].died;
                    markers[18].NumSoldiers = instance.data.Group[0] - instance.data.Level[18].died;
                    markers[19].NumSoldiers = instance.data.Group[0] - instance.data.Level[19].died;

                    // set the positions of the groups
                    if (instance.data.Level[16].completed)
                    {
                        groupPositions[0] = markers[17].Position;
                        markerId = 17;
                    }
                    if (instance.data.Level[17].completed)
                    {
                        groupPositions[0] = markers[18].Position;
                        markerId = 18;
                    }

                    if (instance.data.Level[18].completed)
                    {
                        groupPositions[0] = markers[19].Position;
                        markerId = 19;
                    }

                    GenerateMapSoldiers(markers[markerId].NumSoldiers, 0);

                    break;
            }
        }

        /// <summary>
        /// Adds soldierCount cavemen to the given group; a count of zero or less adds none. Each
        /// gets its own animation copies, so they animate independently. Start and target are both
        /// the group's position, so they stand still until told to move.
        /// </summary>
        private void GenerateMapSoldiers(int soldierCount, int id)
        {
            for (int i = 0; i < soldierCount; i++)
            {
                Animation standing, moving;

                // load animation shells
                standing = new Animation(spriteCavemanStood);
                standing.Clone(spriteCavemanStood);

                // The moving shell is built from spriteCavemanMoving and then cloned from
                // spriteMoving; both were loaded from the same walking sheet.
                moving = new Animation(spriteCavemanMoving);
                moving.Clone(spriteMoving);

                soldiers.Add(new MapSoldier(standing, moving, id, groupPositions[id], groupPositions[id]));
            }
        }
        
        /// <summary>
        /// Unload graphics content used by the game screen.
        /// </summary>
        public override void UnloadContent()
        {
            // Unloads every asset loaded through this manager. Objects that outlive it, such as
            // the icons, get fresh sprites in the next LoadContent.
            content.Unload();
        }
        
        #region -----MAIN UPDATE-----

        /// <summary>
        /// Update the game time state.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update runs first so IsActive reflects this frame's focus and transition
            // state.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

                // While anyone is speaking, boats, soldiers, icons and stage advances all wait,
                // because UpdateBoatMovement is also where the stage moves on.
                if (!isSpeaking)
                {
                    UpdateBoatMovement(elapsed);

                    // The tooltip animations advance only while the cursor touches a marker, and
                    // once per touched marker in the same frame.
                    foreach (Marker m in markers)
                    {
                        if (m.Collide(player.BoundingCircle))
                        {
                            spriteMoving.UpdateFrame(elapsed);
                            spriteDying.UpdateFrame(elapsed);
                            spriteCelebrating.UpdateFrame(elapsed);
                        }
                    }

                    // Icon values are refreshed every frame from gold and banked cavemen, so shop
                    // purchases and X/B presses show at once.
                    for (int i = 0; i < icons.Count; i++)
                    {
                        icons[i].sprite.UpdateFrame(elapsed);

                        switch (icons[i].type)
                        {
                            case IconType.Money:
                                icons[i].value = instance.data.Gold;
                                break;

                            case IconType.Soldier:
                                icons[i].value = instance.data.BankedSoldiers;
                                break;
                        }
                    }
                }

                // reset the touch/mouse pointer
                InputManager.ResetMousePosition();
            }

            // The speakers are updated even when this screen is inactive or covered.
            cornelius.Update();

            if (chieftain != null)
            {
                chieftain.Update();
            }
        }

        /// <summary>
        /// Moves map soldiers and boats and checks whether the stage is finished. When a stage is
        /// done, it writes the next stage and reachable level and loads Instance again, which
        /// rebuilds the map for the new stage.
        /// </summary>
        public void UpdateBoatMovement(float elapsed)
        {
            foreach (MapSoldier soldier in soldiers)
                soldier.Update(elapsed);

            
            switch (instance.data.CurrentStage)
            {
                case World.beach:
                   
                    // before turotiral
                    if (!instance.data.Level[1].completed && !instance.data.Level[2].completed && !instance.data.Level[3].completed)
                    {
                        UpdateBoats(elapsed);

                        // update the map soldiers
                        foreach (MapSoldier soldier in soldiers)
                        {
                            for (int i = 0; i < boats.Count; i++)
                            {
                                if (soldier.Id == i)
                                {
                                    if (boats[i].Position == boats[i].Pos3)
                                    {
                                        if (soldier.CurrentState == ObjectState.Moving && !soldier.DestinationReached)
                                        {
                                            soldier.MoveTo(markers[i + 1].Position);
                                        }

                                        else
                                        {
                                            soldier.DestinationReached = true;
                                        }
                                    }

                                    else if (soldier.Id == i)
                                    {
                                        soldier.Position = boats[i].Position;
                                    }
                                }
                            }
                        }
                    }

                    // destination
                    if (!instance.data.Level[4].completed)
                    {
                        if (instance.data.Level[1].completed || instance.data.Level[2].completed
                            || instance.data.Level[3].completed)
                        {
                            boats[0].Position = new Vector2(403, 2928);
                            boats[1].Position = new Vector2(1550, 2747);
                            boats[2].Position = new Vector2(1991, 2995);
                        }
                    }

                    // On the return trip, cavemen are forced into the Moving state while they
                    // ride. That way the landing branch sends them on to the boss marker instead
                    // of marking them as arrived on the spot.
                    if (TestCompletion(4))
                    {
                        UpdateBoats(elapsed);

                        // update the map soldiers
                        foreach (MapSoldier soldier in soldiers)
                        {
                            for (int i = 0; i < boats.Count; i++)
                            {
                                if (soldier.Id == i)
                                {
                                    if (boats[i].Position == boats[i].Pos3)
                                    {
                                        if (soldier.CurrentState == ObjectState.Moving && !soldier.DestinationReached)
                                        {
                                            soldier.MoveTo(markers[4].Position);
                                        }

                                        else
                                        {
                                            soldier.DestinationReached = true;
                                        }
                                    }

                                    else if (soldier.Id == i)
                                    {
                                        soldier.Position = boats[i].Position;
                                        soldier.CurrentState = ObjectState.Moving;
                                    }
                                }
                            }
                        }
                    }

                    // the level has been surpassed, so move to next stage
                    if (instance.data.Level[4].completed)
                    {
                        // Beating the beach boss opens the forest with levels up to 7 reachable,
                        // and reloads the screen so LoadContent rebuilds it for the forest.
                        instance.data.CurrentStage = World.forest;
                        instance.data.AccessibleLevel = 7;

                        LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                            Instance);
                    }

                    break;

                case World.forest:
                
                    // if arnie gets lost, this will represent the chieftain
                    mapArnie.Pos2 = player.CursorPosition;
                    mapArnie.Update(elapsed, player.CursorPosition);

                    if (instance.data.Level[5].completed && instance.data.Level[6].completed
                        && instance.data.Level[7].completed)
                    {
                        instance.data.AccessibleLevel = 8;
                    }

                    // the level has been surpassed, so move to next stage
                    if (instance.data.Level[8].completed)
                    {
                        instance.data.CurrentStage = World.desert;
                        // Adds 3 to the reachable level, so 8 after the forest becomes 11, the
                        // last desert level before its boss.
                        instance.data.AccessibleLevel += 3;

                        LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                            Instance);
                    }

                    break;

                case World.desert:
                    // Forces the chieftain silent in every stage after the forest.
                    chieftain.IsActive = false;

                    if (instance.data.Level[9].completed && instance.data.Level[10].completed
                        && instance.data.Level[11].completed)
                    {
                        instance.data.AccessibleLevel = 12;
                    }

                    // the level has been surpassed, so move to next stage
                    if (instance.data.Level[12].completed)
                    {
                        instance.data.CurrentStage = World.MountainPeak;
                        instance.data.AccessibleLevel = 13;

                        LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                            Instance);
                    }

                    break;

                case World.MountainPeak:
                    chieftain.IsActive = false;

                    // the level has been surpassed, so move to next stage
                    if (instance.data.Level[16].completed)
                    {
                        instance.data.CurrentStage = World.MountainPeak2;
                    }

                    break;

                case World.MountainPeak2:

                    chieftain.IsActive = false;

                    // the level has been surpassed, so move to next stage
                    if (instance.data.Level[19].completed)
                    {
                        instance.data.CurrentStage = World.SpaceStage;
                    }

                    break;

                case World.SpaceStage:

                    // Reaching SpaceStage hands control to the end-game screen through the loading
                    // screen, with no controlling player.
                    LoadingScreen.Load(ScreenManager, false, null, new EndGameScreen());

                    break;
            }
        }

        /// <summary>
        /// Advances each boat while its progress t is at most 1. After that it pins the boat
        /// exactly to Pos3, which the equality tests in UpdateBoatMovement need in order to land
        /// the cavemen.
        /// </summary>
        private void UpdateBoats(float elapsed)
        {
           foreach (MapObject m in boats)
            {
                if (m.t <= 1)
                {
                    m.Update(elapsed);
                }
                else
                {
                    m.Position = m.Pos3;
                }
            }

        }

        #endregion

        #region -----INPUT-----

        /// <summary>
        /// Respond to user input.
        /// </summary>
        public override void HandleInput(InputManager input)
        {
            // A null input manager is rejected before any speaker or player state is touched.
            if (input == null)
                throw new ArgumentNullException("input");

            // The chieftain only speaks in the forest, so it is switched off in every other stage
            // before input is routed.
            if (Data.CurrentStage != World.forest)
            {
                chieftain.IsActive = false;
            }

            // Keeps the property and the integer copy in step. If the base screen has no
            // controlling player, the last known index (initially 0) is restored.
            if (ControllingPlayer == null)
            {
                ControllingPlayer = (PlayerIndex)controllingPlayer;
            }
            else
            {
                controllingPlayer = (int)ControllingPlayer;
            }

            int playerIndex = (int)ControllingPlayer;

            GamePadState currentGamePadState = input.CurrentGamePadStates[playerIndex];
            GamePadState wasGamePadState = input.GamePadWasConnected[playerIndex] ? input.LastGamePadStates[playerIndex] : new GamePadState();

            // player wants to pause
            if (input.IsButtonPressed(ControllingPlayer, Buttons.Start) && !cornelius.IsActive)
            {
                ScreenManager.AddScreen(new PauseCampaignScreen(), ControllingPlayer);
            }

            else
            {
                // During dialogue, only the active speakers receive input; the commander and level
                // selection are frozen.
                if (!isSpeaking)
                {
                    this.player.HandleInput(input, playerIndex);
                    HandleLevel(input);
                
                }

                else
                {
                    if(cornelius.IsActive)
                         cornelius.HandleInput(input, (int)ControllingPlayer);

                    if(chieftain.IsActive)
                        chieftain.HandleInput(input, (int)ControllingPlayer);
                }
            }
        }

        /// <summary>
        /// Uses the D-pad to change progress directly. Left lowers AccessibleLevel and clears the
        /// level below it; right raises it and completes the level below. For example, at 5, right
        /// makes it 6 and marks level 5 complete. Up completes the current stage and moves to the
        /// next; down clears it and steps back.
        /// </summary>
        private void Cheat(InputManager input)
        {
            if (input.IsDpadLeft(ControllingPlayer))
            {
                if (instance.data.AccessibleLevel > 1)
                {
                    instance.data.AccessibleLevel--;
                    instance.data.Level[instance.data.AccessibleLevel - 1].completed = false;
                }
            }

            if (input.IsDpadRight(ControllingPlayer))
            {
                instance.data.AccessibleLevel++;
                instance.data.Level[instance.data.AccessibleLevel - 1].completed = true;
            }

            if (input.IsDpadUp(ControllingPlayer))
            {
                switch (instance.data.CurrentStage)
                {
                    case World.Start:

                        instance.data.Level[0].completed = true;
                        instance.data.AccessibleLevel = 4;
                        instance.data.CurrentStage = World.beach;

                        break;

                    case World.beach:

                        // complete all levels in the beach stage
                        for (int i = 1; i <= 4; i++)
                        {
                            instance.data.Level[i].completed = true;
                        }

                        // free access to the boss
                        instance.data.AccessibleLevel = 7;
                        instance.data.CurrentStage = World.forest;

                        break;

                    case World.forest:

                        // complete all levels in the forest stage
                        for (int i = 5; i <= 8; i++)
                        {
                            instance.data.Level[i].completed = true;
                        }

                        // free access to the boss
                        instance.data.AccessibleLevel = 11;
                        instance.data.CurrentStage = World.desert;
                        
                        break;

                    case World.desert:

                        // complete all levels in the desert stage
                        for (int i = 9; i <= 12; i++)
                        {
                            instance.data.Level[i].completed = true;
                        }

                        // free access to the boss
                        instance.data.AccessibleLevel = 13;
                        instance.data.CurrentStage = World.MountainPeak;

                        break;

                    case World.MountainPeak:

                        for (int i = 13; i <= 16; i++)
                        {
                            instance.data.Level[i].completed = true;
                        }

                        instance.data.AccessibleLevel = 21;
                        instance.data.CurrentStage = World.MountainPeak2;

                        break;
                }
            }

            if (input.IsDpadDown(ControllingPlayer))
            {
                switch (instance.data.CurrentStage)
                {
                    case World.beach:

                        // reset all levels in the beach stage
                        for (int i = 1; i <= 4; i++)
                        {
                            instance.data.Level[i].completed = false;
                        }

                        // step back to the previous stage
                        instance.data.AccessibleLevel = 1;
                        instance.data.CurrentStage = World.Start;

                        break;

                    case World.forest:

                        // reset all levels in the forest stage
                        for (int i = 5; i <= 8; i++)
                        {
                            instance.data.Level[i].completed = false;
                        }

                        // step back to the previous stage
                        instance.data.AccessibleLevel = 5;
                        instance.data.CurrentStage = World.beach;

                        break;

                    case World.desert:

                        // reset all levels in the desert stage
                        for (int i = 9; i <= 12; i++)
                        {
                            instance.data.Level[i].completed = false;
                        }

                        // step back to the previous stage
                        instance.data.AccessibleLevel = 9;
                        instance.data.CurrentStage = World.forest;

                        break;

                    case World.MountainPeak:

                        // reset all levels in the mountain stage
                        for (int i = 13; i <= 16; i++)
                        {
                            instance.data.Level[i].completed = false;
                        }

                        // step back to the previous stage
                        instance.data.AccessibleLevel = 13;
                        instance.data.CurrentStage = World.desert;

                        break;

                    case World.MountainPeak2:
                        instance.data.AccessibleLevel = 17;
                        instance.data.CurrentStage = World.desert;
                        break;
                }
            }
        }

        /// <summary>
        /// For every marker under the commander, the level asset is fetched again each frame to
        /// read its Soldiers1 count. ContentManager returns its cached copy after the first load,
        /// so this does not reload from disk.
        /// </summary>
        private void HandleLevel(InputManager input)
        {
            foreach (Marker m in markers)
            {
                // which level are you colliding
                if (m.Collide(player.BoundingCircle))
                {
                    // load the soldier count of the level
                    currentMarker = m;
                    maxSoldierCount = content.Load<Level>(m.FilePath).Soldiers1.Count;
                    
                    // Add more/less soliders if allowed
                    if (accessType == AccessType.Choose)
                    {
                        HandleSoldierCount(input);
                    }

                    // Refreshes the marker count from its group so the tooltip follows X/B changes
                    // made in the same frame.
                    GetNumSoldiers(m);

                    // player has decided to go onto next level
                    if (input.IsButtonPressed(ControllingPlayer, Buttons.A) && m.Id <= instance.data.AccessibleLevel)
                    {
                        if (input.IsButtonPressed(ControllingPlayer, Buttons.A))
                        {
                            currentMarkerId = m.Id;

                            LevelDisplayScreen popup = new LevelDisplayScreen(m, levels[m.Id].Soldiers2.Count,
                                levels[m.Id].Zones.Count);

                            ScreenManager.AddScreen(popup, ControllingPlayer);
                            popup.CanProceed = CanEnterDestination();
                        }
                    }
                }
            }

            // enter the shop
            if (IsCollidingShop && input.IsButtonPressed(ControllingPlayer, Buttons.A))
            {
                ScreenManager.AddScreen(new StoreScreen(true), ControllingPlayer);
            }

            // Steps back through markers, stopping at 0. The cursor jumps to the marker itself,
            // not 100 pixels to the right as SetCursor places it.
            if (input.IsButtonPressed(ControllingPlayer, Buttons.LeftShoulder))
            {
                if (currentMarkerId > 0)
                {
                    currentMarkerId--;
                }
                else
                {
                    currentMarkerId = 0;
                }

                player.CursorPosition = markers[currentMarkerId].Position;
            }

            // Steps forward up to AccessibleLevel. With AccessibleLevel 7 and the index already at
            // 7, the else branch keeps it at 7. With AccessibleLevel 0, the index stays where it
            // is.
            if (input.IsButtonPressed(ControllingPlayer, Buttons.RightShoulder))
            {
                if (currentMarkerId < instance.data.AccessibleLevel)
                {
                    currentMarkerId++;
                }

                else
                {
                    if (instance.data.AccessibleLevel >= 1)
                    {
                        currentMarkerId = instance.data.AccessibleLevel;
                    }
                }

               player.CursorPosition = markers[currentMarkerId].Position;
            }
        }

        private void LoadPopUp(Marker marker)
        {
        }

        /// <summary>
        /// Decides whether the selected destination may be entered. Boss, beach, Start and both
        /// mountain stages always pass. In forest and desert, while the split is adjustable, every
        /// group needs at least one caveman and the bank must be empty: groups of 10, 10 and 9 with
        /// 1 banked fail. SpaceStage falls through to false.
        /// </summary>
        private bool CanEnterDestination()
        {
            switch (accessType)
            {
                case AccessType.Boss: return true;
                
                case AccessType.Automatic:
                case AccessType.Choose:

                    if (instance.data.CurrentStage == World.beach)
                        return true;

                    if (instance.data.CurrentStage == World.Start)
                        return true;

                    if (instance.data.CurrentStage == World.desert)
                    {
                        if (instance.data.Group[0] > 0 && instance.data.Group[1] > 0
                        && instance.data.Group[2] > 0 && instance.data.BankedSoldiers == 0)
                        {
                            return true;
                        }

                        else if (!isAmountAdjustable)
                            return true;
                    }

                    if (instance.data.CurrentStage == World.forest)
                    {
                        if (instance.data.Group[0] > 0 && instance.data.Group[1] > 0
                        && instance.data.Group[2] > 0 && instance.data.BankedSoldiers == 0)
                        {
                            return true;
                        }

                        else if (!isAmountAdjustable)
                            return true;
                    }

                    if (instance.data.CurrentStage == World.MountainPeak)
                        return true;

                    if (instance.data.CurrentStage == World.MountainPeak2)
                        return true;
                    
                    break;
            }
            
            return false;
        }

        /// <summary>
        /// Maps a marker id to its group: the first group (ids 1, 5, 9) and every mountain id from
        /// 13 to 20 read Group[0]; second and third groups read Group[1] and Group[2]. Boss markers
        /// (0, 4, 8, 12) are untouched, so the counts set by ChangeStage stay.
        /// </summary>
        private void GetNumSoldiers(Marker marker)
        {
            switch (marker.Id)
            {
                case 1:
                case 5:
                case 9:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                    marker.NumSoldiers = instance.data.Group[0];
                    break;

                case 2:
                case 6:
                case 10:
                    marker.NumSoldiers = instance.data.Group[1];
                    break;

                case 3:
                case 7:
                case 11:
                    marker.NumSoldiers = instance.data.Group[2];
                    break;
            }

           
        }

        /// <summary>
        /// Moves one caveman between the bank and the group of the marker under the cursor. Markers
        /// 5/9, 6/10 and 7/11 map to groups 0, 1 and 2; any other marker leaves the group index at
        /// 0.
        /// </summary>
        private void HandleSoldierCount(InputManager input)
        {
            int id = 0;
            
            if (currentMarker.Id == 5 || currentMarker.Id == 9)
                id = 0;
            if (currentMarker.Id == 6 || currentMarker.Id == 10)
                id = 1;
            if (currentMarker.Id == 7 || currentMarker.Id == 11)
                id = 2;

            // get the current amount of soldiers for that stage
            int amount = instance.data.Group[id];
            int maxTotal = PlayerData.soldiersPerStage;

            #region -----ADD-----

            // X takes the first banked map caveman, gives it the group's id and walks it to the
            // marker, then lowers the bank count. The group total goes up even when no banked map
            // caveman is found.
            if (instance.data.BankedSoldiers > 0 && currentMarker.NumSoldiers >= 0)
            {
                if (input.IsButtonPressed(ControllingPlayer, Buttons.X))
                {
                    amount++;

                    foreach (MapSoldier m in soldiers)
                    {
                        if (m.Id == bankId)
                        {
                            m.Id = id;
                            m.MoveTo(currentMarker.Position);

                            break;
                        }
                    }

                    instance.data.BankedSoldiers--;
                }
            }

            #endregion

            #region -----REMOVE-----

            // B moves the first caveman of this group back to the bank position, as long as the
            // bank is below the stage total and the marker shows at least one caveman. Pressing X
            // and B in the same frame cancels out.
            if (instance.data.BankedSoldiers < maxTotal && currentMarker.NumSoldiers > 0)
            {
                if (input.IsButtonPressed(ControllingPlayer, Buttons.B))
                {
                    amount--;

                    foreach (MapSoldier m in soldiers)
                    {
                        if (m.Id == id)
                        {
                            m.Id = bankId;
                            m.MoveTo(groupPositions[bankId]);

                            break;
                        }
                    }

                    instance.data.BankedSoldiers++;
                }

            }

            #endregion

            // The new total is written back and the marker count refreshed, so CanEnterDestination
            // and the tooltip see it at once.
            instance.data.Group[id] = amount;

            GetNumSoldiers(currentMarker);
        }

        /// <summary>
        /// Restores the current stage to how it began. The army is copied back from the snapshot
        /// for this stage's index, and gold from the matching saved amount. Then every level of the
        /// stage is cleared of completion and counts, and the reachable level is set to the stage's
        /// first point of entry.
        /// </summary>
        public static void RestartStage()
        {
            int index = (int)instance.data.CurrentStage;
            
            if (index >= 0)
            {
                instance.data.Army.Clone(instance.data.ArmyRecords[index]);
                instance.data.Gold = instance.data.GoldAmounts[index];
            }

            switch (instance.data.CurrentStage)
            {
                case World.Start:
                    
                    // Start also clears the gold restored above and makes no level reachable.
                    instance.data.Gold = 0;
                    instance.data.AccessibleLevel = 0;
                    instance.data.Level[0].completed = false;
                    instance.data.Level[0].survived = 0;
                    instance.data.Level[0].died = 0;
                    
                    break;

                case World.beach:

                    instance.data.AccessibleLevel = 3;

                    // reset all levels in the beach stage
                    for (int i = 1; i <= 4; i++)
                    {
                        instance.data.Level[i].completed = false;
                        instance.data.Level[i].survived = 0;
                        instance.data.Level[i].died = 0;
                    }

                    break;

                case World.forest:

                    instance.data.AccessibleLevel = 7;

                    // reset all levels in the forest stage
                    for (int i = 5; i <= 8; i++)
                    {
                        instance.data.Level[i].completed = false;
                        instance.data.Level[i].survived = 0;
                        instance.data.Level[i].died = 0;

                        // move soldiers from the group to the bank
                        instance.data.BankedSoldiers = PlayerData.soldiersPerStage;
                    }

                    break;

                case World.desert:

                    instance.data.AccessibleLevel = 11;

                    // reset all levels in the desert stage
                    for (int i = 9; i <= 12; i++)
                    {
                        instance.data.Level[i].completed = false;
                        instance.data.Level[i].survived = 0;
                        instance.data.Level[i].died = 0;

                        // move soldiers from the group to the bank
                        instance.data.BankedSoldiers = PlayerData.soldiersPerStage;
                    }

                    break;

                case World.MountainPeak:

                    instance.data.AccessibleLevel = 13;

                    // reset all levels in the mountain stage
                    for (int i = 13; i <= 16; i++)
                    {
                        instance.data.Level[i].completed = false;
                        instance.data.Level[i].survived = 0;
                        instance.data.Level[i].died = 0;
                    }
                    
                    break;

                case World.MountainPeak2:

                    instance.data.AccessibleLevel = 16;

                    // reset all levels in the upper mountain stage
                    for (int i = 17; i <= 19; i++)
                    {
                        instance.data.Level[i].completed = false;
                        instance.data.Level[i].survived = 0;
                        instance.data.Level[i].died = 0;
                    }

                    break;
            }
        }

        #endregion

        #region -----DRAW-----

        /// <summary>
        /// Builds the map camera from the cursor position and zoom, for a 1280 x 720 view centred
        /// at (640, 360). At zoom 1 the cursor's X is clamped to the range 640 to 1920 (2560 minus
        /// 640), then reduced by 640 to give the view's left edge, so the view never leaves the
        /// map.
        /// </summary>
        public Matrix GetCameraTransform()
        {
            Vector2 cameraPosition = player.CursorPosition;
            float cameraZoom = player.ScreenZoom;
            Vector2 screenCenter = new Vector2(640, 360);
            Vector2 thisOffset = new Vector2(-cameraPosition.X, -cameraPosition.Y);

            Matrix m_screenCenterTranslation = Matrix.CreateTranslation(new Vector3(screenCenter, 0.0f));
            Matrix m_translateRelativeToCamera = Matrix.CreateTranslation(new Vector3(thisOffset, 0.0f));
            Matrix m_translateBackFromCamera = Matrix.CreateTranslation(new Vector3(-thisOffset, 0.0f));

            Matrix m_scale = Matrix.CreateScale(cameraZoom);

            Vector2 topLeftCameraBounds = screenCenter * cameraZoom;
            Vector2 bottomRightCameraBounds = new Vector2((worldBounds.Width) * cameraZoom, (worldBounds.Height) * cameraZoom);
			if (cameraPosition.X < topLeftCameraBounds.X) { cameraPosition.X = topLeftCameraBounds.X; }
			if (cameraPosition.Y < topLeftCameraBounds.Y) { cameraPosition.Y = topLeftCameraBounds.Y; }
			if (cameraPosition.X > bottomRightCameraBounds.X - topLeftCameraBounds.X) { cameraPosition.X = bottomRightCameraBounds.X - topLeftCameraBounds.X; }
			if (cameraPosition.Y > bottomRightCameraBounds.Y - topLeftCameraBounds.Y) { cameraPosition.Y = bottomRightCameraBounds.Y - topLeftCameraBounds.Y; }
            cameraPosition.X -= topLeftCameraBounds.X;
            cameraPosition.Y -= topLeftCameraBounds.Y;
            Matrix m_translateCamera = Matrix.CreateTranslation(new Vector3(-cameraPosition.X, -cameraPosition.Y, 0.0f));

            Matrix m_transform = new Matrix();
            // XNA multiplies row vectors, so these transforms apply left to right. The first three
            // scale the map about the unclamped cursor; the last shifts by the clamped view
            // corner.
            m_transform = m_translateRelativeToCamera
                * m_scale
                * m_translateBackFromCamera
                * m_translateCamera;

            return m_transform;
        }

        public override void Draw(GameTime gameTime)
        {
            // This game has a blue background.
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, new Color(24, 107, 154, 255), 0, 0);

            #region -----START-----

            // World-space pass: everything up to End is drawn through the camera transform, in the
            // order it is drawn.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,
                null, null, null, null, GetCameraTransform());

            Vector2 previousPos = Vector2.Zero;

            // The outer loop is the row and the inner loop the column, each stepping 1024 pixels,
            // so the nine tiles cover 3072 x 3072 from the origin.
            for (int i = 0; i < 3; i++)
            {
                previousPos.X = 0;

                for (int j = 0; j < 3; j++)
                {
                    spriteBatch.Draw(mapTexture[j, i], previousPos, Color.White);
                    previousPos.X += 1024;
                }

                previousPos.Y += 1024;
            }

            shop.Draw(spriteBatch);

            if (instance.data.Level[1].completed || instance.data.Level[2].completed ||
                instance.data.Level[3].completed)
            {
                spriteBatch.Draw(volcanoTexture, new Vector2(1107, 2730), Color.White);
            }

            DrawMarkers(spriteBatch, gameTime);

            DrawCharacters(spriteBatch);


            // The forest rocks are drawn after the characters, so they cover cavemen and mapArnie
            // beneath them.
            if (instance.data.CurrentStage == World.forest)
            {
                spriteBatch.Draw(mapRocksTextureLeft, new Vector2(0, 2533), Color.White);
                spriteBatch.Draw(mapRocksTextureRight, new Vector2(mapRocksTextureLeft.Width, 2533), Color.White);
            }

            // cover boat
            if (!instance.data.Level[1].completed && !instance.data.Level[2].completed && 
                !instance.data.Level[3].completed)
            {
                spriteBatch.Draw(mapVolcanoTexture, new Vector2(321, 2731), Color.White);
            }

            DrawHighlightedMarker(gameTime, spriteBatch);

            // The commander cursor is hidden while the elder speaks, matching the frozen input.
            if (!cornelius.IsActive)
                player.Draw(spriteBatch);

            spriteBatch.End();

            #endregion
            
            // 2d sprites
            spriteBatch.Begin();
            
            // Hands the forest dialogue from elder to chieftain once the elder has passed the last
            // scriptForest line and the chieftain has not begun.
            if (cornelius.CurrentIndex >= scriptForest.Count && chieftain.CurrentIndex == 0 && 
                Data.CurrentStage == World.forest)
            {
                chieftain.IsActive = true;
            }

            // override current index
            if (chieftain.CurrentIndex >= scriptForest2.Count)
            {
                chieftain.IsActive = false;

                if (cornelius.Dialogue == scriptForest)
                {
                    cornelius.CurrentIndex = 0;
                    cornelius.IsActive = true;
                    cornelius.Dialogue = scriptForest3;
                }
            }
            
            if (!isSpeaking)
                hud.DrawLeftIcon(spriteBatch, icons);
      
            cornelius.Draw(gameTime, spriteBatch);

            if (chieftain.IsActive)
                chieftain.Draw(gameTime, spriteBatch);

            spriteBatch.End();

            // tooltips
            if (!isSpeaking && !otherScreenHasFocus)
            {
                if (IsCollidingShop)
                {
                    DrawButton(Buttons.A, Position.BottomRight, "Enter Huggy's Hut");
                }
                
                foreach (var marker in markers)
                {
                    if (marker.Collide(player.BoundingCircle) && marker.Id <= instance.data.AccessibleLevel &&
                        !instance.data.Level[marker.Id].completed)
                    {

                        if (CanEnterDestination())
                        {
                            DrawButton(Buttons.A, Position.BottomRight, "Go to destination");
                        }

                        // Add and Remove hints follow the same limits HandleSoldierCount uses: X
                        // needs banked cavemen, B needs cavemen at the marker.
                        if (accessType == AccessType.Choose)
                        {
                            if (instance.data.BankedSoldiers > 0)
                            {
                                DrawButton(Buttons.X, Position.BottomCenterRight, "Add Caveman", gameTime);
                            }

                            if (marker.NumSoldiers > 0)
                            {
                                DrawButton(Buttons.B, Position.BottomCenterLeft, "Remove Caveman", gameTime);
                            }
                        }
                    }
                }
            }

            // fades
            if (TransitionPosition > 0)
            {
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
            }
        }

        /// <summary>
        /// Boats are drawn before soldiers so riding cavemen appear on top of their boat.
        /// </summary>
        private void DrawCharacters(SpriteBatch batch)
        {
            foreach (MapObject m in boats)
                m.Draw(batch);

            foreach (MapSoldier soldier in soldiers)
                soldier.Draw(batch);

            if (instance.data.CurrentStage == World.forest)
                mapArnie.Draw(batch);
        }

        /// <summary>
        /// Only reachable markers are drawn. Uncompleted ones get the new-marker texture and a
        /// beam; completed ones get the completed texture.
        /// </summary>
        private void DrawMarkers(SpriteBatch batch, GameTime gameTime)
        {
            foreach (Marker marker in markers)
            {
                if (marker.Id <= instance.data.AccessibleLevel)
                {
                    if (!instance.data.Level[marker.Id].completed)
                    {
                        marker.Draw(batch, markerNewTexture);
                        DrawBeam(batch, gameTime, marker.Position);
                    }

                    else
                    {
                        marker.Draw(batch, markerOldTexture);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the tooltip for each reachable marker under the cursor, except while the elder is
        /// speaking.
        /// </summary>
        private void DrawHighlightedMarker(GameTime gameTime, SpriteBatch spriteBatch)
        {
            foreach (Marker marker in markers)
            {
                if (marker.Id <= instance.data.AccessibleLevel && !cornelius.IsActive)
                {
                    if (marker.Collide(player.BoundingCircle))
                        DrawHoveredMarker(gameTime, spriteBatch, marker);
                }
            }
        }

        /// <summary>
        /// Sizes a tooltip box from the description's width and the combined height of name and
        /// description, plus 20 pixels of padding on each side, then keeps it inside the map. If
        /// its bottom reaches 100 pixels from the map's bottom, box and text move up 100.
        /// </summary>
        private void DrawHoveredMarker(GameTime gameTime, SpriteBatch spriteBatch, Marker marker)
        {
            int offset = 20;

            Vector2 pos = new Vector2(marker.Position.X + 100, marker.Position.Y);
            float x = font.MeasureString(marker.Description).X;
            float y = font.MeasureString(marker.Name).Y + font.MeasureString(marker.Description).Y;

            Rectangle tooltip = new Rectangle((int)pos.X - offset, (int)pos.Y - offset,
                (int)x + (offset * 2), (int)y + (offset * 2));

            int maxY = mapSize.Y - 100;

            if (tooltip.Y + tooltip.Height >= maxY)
            {
                tooltip.Y -= 100;
                pos.Y -= 100;
            }

            int maxX = mapSize.X - 20;

            // dist is negative here. A right edge at 2600 against maxX 2540 gives dist -60, so box
            // and text move 160 pixels left.
            if (tooltip.X + tooltip.Width >= maxX)
            {
                int dist = maxX - (tooltip.X + tooltip.Width);
                tooltip.X += dist - 100;
                pos.X += dist - 100;
            }

            // The box is drawn before the cavemen and the text so both appear on top of it.
            spriteBatch.Draw(blankTexture, tooltip, Color.White * 0.5f);

            // calculate distances for soldiers
            Vector2 leftPos = new Vector2(tooltip.X + 20, tooltip.Y);
            Vector2 rightPos = new Vector2(tooltip.X + tooltip.Width - 20, tooltip.Y);

            // draw the amount of soldiers on each marker
            DrawMarkerSoldiers(gameTime, spriteBatch, marker, leftPos, rightPos);

            // draw the resepctive texts
            spriteBatch.DrawString(font, marker.Name, pos, Color.Orange);
            spriteBatch.DrawString(font, marker.Description, new Vector2(pos.X, pos.Y + 20), Color.White);
        }


        /// <summary>
        /// alpha is sin(2t) + 1, from 0 to 2, so the beam fades out and back over about 3.14
        /// seconds. Its scale swings between 1 and 1.1 about three times faster.
        /// </summary>
        private void DrawBeam(SpriteBatch batch, GameTime gameTime, Vector2 position)
        {
            double time = gameTime.TotalGameTime.TotalSeconds;
            float alpha = (float)Math.Sin(time * 2) + 1;

            Color c = Color.White * alpha;

            float t = (float)Math.Sin(time * 6) + 1;
            float scale = 1f + t * 0.05f;

            // draw the beam
            Vector2 origin = new Vector2(beamTexture.Width / 2, 580);
            Vector2 offset = new Vector2(position.X, position.Y - 30);

            batch.Draw(beamTexture, offset, null, c, 0, origin, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Shows a level's cavemen in its tooltip. Up to 10 are drawn one by one, 20 pixels apart
        /// leftward from the right edge. For more, a single icon with a number is used.
        /// maxSoldierCount comes from the level last seen under the cursor in HandleLevel.
        /// </summary>
        private void DrawMarkerSoldiers(GameTime gameTime, SpriteBatch batch, Marker marker, Vector2 leftPos, Vector2 rightPos)
        {
            int id = marker.Id;
            int survived = instance.data.Level[marker.Id].survived;
            int died = instance.data.Level[marker.Id].died;

            // few soldiers are drawn one by one
            if (maxSoldierCount <= 10)
            {
                for (int i = 0; i < maxSoldierCount; i++)
                {
                    Vector2 newSpot = new Vector2(rightPos.X - (i * 20), rightPos.Y);

                    // For a completed level, the first survived slots celebrate and the rest play
                    // the dying animation, so a level of 8 with 5 survivors shows 5 celebrating
                    // and 3 dying.
                    if (instance.data.Level[id].completed)
                    {
                        if (i < survived)
                            spriteCelebrating.DrawFrame(batch, newSpot, SpriteEffects.FlipHorizontally,
                                Color.White, 1f, 0.7f);

                        else
                            spriteDying.DrawFrame(batch, newSpot, SpriteEffects.FlipHorizontally,
                                Color.White, 0.5f, 0.7f);
                    }

                    // level uncomplete
                    else
                    {
                        spriteMoving.DrawFrame(batch, newSpot, SpriteEffects.FlipHorizontally,
                                Color.White, 1f, 0.7f);
                    }
                }
            }

            else
            {
                string survivedString = survived.ToString();
                string diedString = died.ToString();

                Vector2 survivedNumberPos = new Vector2(rightPos.X - font.MeasureString(survivedString).X -
                   (spriteCelebrating.Width / 2), rightPos.Y);

                Vector2 diedNumberPos = new Vector2(leftPos.X + font.MeasureString(diedString).X +
                    (spriteDying.Width / 2), leftPos.Y);

                // With more than 10 soldiers, a completed level of 12 with 9 survivors and 3
                // deaths shows a celebrating icon with "9" on the right and a dying icon with "3"
                // on the left. The deaths appear only when above 0.
                if (instance.data.Level[marker.Id].completed)
                {
                    spriteCelebrating.DrawFrame(batch, rightPos, SpriteEffects.FlipHorizontally,
                                Color.White, 1f, 0.7f);

                    batch.DrawString(font, survivedString, survivedNumberPos, Color.White);

                    if (died > 0)
                    {
                        spriteDying.DrawFrame(batch, leftPos, SpriteEffects.FlipHorizontally,
                                Color.White, 0.5f, 0.7f);

                        batch.DrawString(font, diedString, diedNumberPos, Color.White);
                    }
                }

                else
                {
                    // An uncompleted level shows its current marker count, one by one up to 10,
                    // otherwise as a single walking icon with the number.
                    if (marker.NumSoldiers <= 10)
                    {
                        for (int i = 0; i < marker.NumSoldiers; i++)
                        {
                            Vector2 newSpot = new Vector2(rightPos.X - (i * 20), rightPos.Y);

                            spriteMoving.DrawFrame(batch, newSpot, SpriteEffects.FlipHorizontally,
                                Color.White, 1f, 0.7f);
                        }
                    }

                    else
                    {
                        spriteMoving.DrawFrame(batch, rightPos, SpriteEffects.FlipHorizontally,
                                Color.White, 1f, 0.7f);

                        survivedNumberPos.X = rightPos.X - font.MeasureString(marker.NumSoldiers.ToString()).X -
                            (spriteCelebrating.Width / 2);
                        batch.DrawString(font, marker.NumSoldiers.ToString(),
                            survivedNumberPos, Color.White);
                    }
                }
            }
        }

        #endregion

        #region -----TEST-----

        /// <summary>
        /// Returns a copy of the zone whose asset name matches, so callers can change it without
        /// touching the shared list. When nothing matches, the AssetName of the new template is
        /// still null and the first zone is copied instead. Needs the zone list to be loaded.
        /// </summary>
        public static ZoneTemplate GetZone(string assetName)
        {
            ZoneTemplate zone = new ZoneTemplate();

            foreach (ZoneTemplate z in Session.zones)
            {
                if (assetName == z.AssetName)
                {
                    zone.Clone(z);
                    break;
                }
            }

            if (zone.AssetName == null)
                zone.Clone(Session.zones[0]);

            return zone;
        }

        /// <summary>
        /// True when every level below levelID is completed; TestCompletion(4) checks levels 0 to
        /// 3, and 0 always gives true. The stage boss checks use it to require every earlier level,
        /// Start included.
        /// </summary>
        private bool TestCompletion(int levelID)
        {
            for (int i = 0; i < levelID; i++)
            {
                if (!instance.data.Level[i].completed)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Counts the map soldiers whose Id equals id; bankId counts the cavemen waiting at the
        /// bank.
        /// </summary>
        private int GetSoldierCount(int id)
        {
            int total = 0;

            for (int i = 0; i < soldiers.Count; i++)
            {
                if (soldiers[i].Id == id)
                    total++;
            }

            return total;
        }

        #endregion

        #region ----LocalStorage----

        public bool WriteToXMLFile()
        {
            return true;
        }

        #endregion

        #endregion
    }
}
