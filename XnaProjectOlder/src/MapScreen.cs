using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// Masters the animations and decisions for the map and selecting levels to enter.
    /// </summary>
    internal class MapScreen : GameScreen
    {
        #region Fields

        // ~~~ Constants ~~~

        /// <summary>
        /// The id of the bank in the hud.
        /// </summary>
        const int bankId = 4;

        // ~~~ Features ~~~

        SpriteFont font;

        /// <summary>
        /// This is the animation that recreates the money icon at the bottom right of the screen.
        /// </summary>
        Animation spriteBankIcon;

        /// <summary>
        /// This is the animation that recreates the money icon at the left of the upgrade screens.
        /// </summary>
        Animation spriteMoneyIcon;

        //Not Used
        Animation spriteGateIcon;

        /// <summary>
        /// This is the animation that recreates the walk cycle of the caveman sprite whilst out in the map.
        /// </summary>
        Animation cavemanWalkSprite;

        /// <summary>
        /// This is the animation that recreates the dying cycle of the caveman sprite whilst out in the map.
        /// </summary>
        Animation cavemanDieSprite;

        /// <summary>
        /// This is the animation that recreates the celebrating cycle of the caveman sprite whilst out in the map.
        /// </summary>
        Animation cavemanCelebratingSprite;

        /// <summary>
        /// This is the animation that recreates the standing cycle of the caveman sprite whilst out in the map.
        /// </summary>
        Animation cavemanStandSprite;

        /// <summary>
        /// This is the animation that recreates the walk cycle of the arnie sprite whilst out in the map.
        /// </summary>
        Animation arnieWalkSprite;

        /// <summary>
        /// This is the animation that recreates the standing cycle of the arnie sprite whilst out in the map.
        /// </summary>
        Animation arnieStandSprite;

        /// <summary>
        /// This is the animation for the arnie dancing
        /// </summary>
        Animation arnieDanceSprite;
 
        /// <summary>
        /// This is the animation of the boat sprite for exploring each map.
        /// </summary>
        Animation boatSprite;
        
        /// <summary>
        /// Asset refernce to the cursor that is used to select targets.
        /// </summary>
        MapCommander player;

        /// <summary>
        /// The bounds for the current map that prevents the cursor from going out of map.
        /// </summary>
        Rectangle worldBounds;

        /// <summary>
        /// The backdrop markers that are placed on each target for the levels.
        /// </summary>
        Marker[] markers;

        /// <summary>
        /// The level targets for each map.
        /// </summary>
        Level[] levels;

        /// <summary>
        /// The heads up display.
        /// </summary>
        XnaLibrary.Hud hud;

        /// <summary>
        /// The shop target where Huggy appears to the left of the screen.
        /// </summary>
        MapShop shop;

        /// <summary>
        /// The maximum number of soldiers that are allowed to be deployed.
        /// </summary>
        int maxSoldierCount;

        /// <summary>
        /// To tell if the number of solider or soldier status changed then to show the icons above
        /// the level entry boxes.
        /// </summary>
        bool isAmountAdjustable;

        /// <summary>
        /// The current id of the marker the player is waiting for.
        /// </summary>
        int currentMarkerId;

        /// <summary>
        /// Checks wether all levels are occupied.
        /// </summary>
        bool allLevelsOccupied;

        /// <summary>
        /// The collection of boats on the map.
        /// </summary>
        List<MapObject> boats;

        /// <summary>
        /// The current marker.
        /// </summary>
        Marker currentMarker;

        /// <summary>
        /// The collection of current on screen icon sprites.
        /// </summary>
        List<Icon> icons;

        /// <summary>
        /// The collection of soldiers that go across the map.
        /// </summary>
        List<MapSoldier> soldiers;

        /// <summary>
        /// The character asset of Arnie.
        /// </summary>
        MapArnie mapArnie;

        /// <summary>
        /// The positions of the soldiers when they reach the break part in the map screen.
        /// </summary>
        Vector2[] groupPositions;

        /// <summary>
        /// The speaker reference for Cornelius.
        /// </summary>
        Speaker cornelius;

        /// <summary>
        /// The speaker reference for the Chieftain.
        /// </summary>
        Speaker chieftain;

        // ~~ Script ~~

        /// <summary>
        /// Script for when you go into the game for the first time.
        /// </summary>
        List<string> scriptStart;

        /// <summary>
        /// Script for when you go into upgrade screen the first time.
        /// </summary>
        List<string> scriptUpgrade;

        /// <summary>
        /// Script for when the player arrives on the forest screen.
        /// </summary>
        List<string> scriptForest;

        /// <summary>
        /// Script for when the player has assigned their soldiers and are being asked the question.
        /// </summary>
        List<string> scriptForest2;

        /// <summary>
        /// Script for when the player has successfuly saved the son, committing to the quest.
        /// </summary>
        List<string> scriptForest3;

        /// <summary>
        /// Script for the screen where the player has to decide the sacrifice.
        /// </summary>
        List<string> scriptDesert;

        /// <summary>
        /// Script for the screen where the player goes to the mountains.
        /// </summary>
        List<string> scriptMountain;

        /// <summary>
        /// Script for the screen where the player goes to outer space.
        /// </summary>
        List<string> scriptSpace;

        // ~~ Textures ~~

        /// <summary>
        /// The backdrop for when the speech pops up and the right of the screen.
        /// </summary>
        private Texture2D backgroundTexture;

        /// <summary>
        /// The backdrop to the entire map.
        /// </summary>
        private Texture2D mapTexture;

        /// <summary>
        /// The backdrop image for the marker that indicates a level has been finished.
        /// </summary>
        Texture2D markerOldTexture;

        /// <summary>
        /// The backdrop image for the marker that indicates the next level/target to go to.
        /// </summary>
        Texture2D markerNewTexture;

        /// <summary>
        /// The icon texture as a flashing yellow square to indicate that a level is clickable.
        /// </summary>
        Texture2D beamTexture;

        #endregion

        #region Properties

        /// <summary>
        /// Checks wether the cursor of the player is over the shop, to display the
        /// flashing yellow cube beam.
        /// </summary>
        private bool IsCollidingShop
        {
            get
            {
                // The cursor is treated as a 1x1 rectangle, so the shop counts as hovered only
                // when the cursor's exact point lies inside it.
                Rectangle playerRect = new Rectangle((int)player.CursorPosition.X, (int)player.CursorPosition.Y, 1, 1);
                return shop.BoundingRectangle.Intersects(playerRect);
            }
        }

        /// <summary>
        /// Lets the other methods know whether the speakers are in their active state.
        /// </summary>
        private bool isSpeaking
        {
            get
            {
                return cornelius.IsActive || chieftain.IsActive;
            }
        }

        #endregion

        #region Initialization

        public MapScreen()
        {
            soldiers = new List<MapSoldier>();
            groupPositions = new Vector2[5];

            scriptStart = new List<string>();
            scriptStart.Add("Welcome to Gondwanaland...");
            scriptStart.Add("Here you will send your cavemen to battle.\nPress A on a highlighted target to send them there.");

            scriptUpgrade = new List<string>();
            scriptUpgrade.Add("For successfully beating the opponents,\nyou are rewarded with gold.");
            scriptUpgrade.Add("Use this gold to upgrade your team,\nand prepare yourself for the next battle.");
            scriptUpgrade.Add("You can purchase goods from Huggy's Hut.\nDon't go spending your gold in one go now will ya.");

            scriptForest = new List<string>();
            scriptForest.Add("It is time for you to explore the forest.");
            scriptForest.Add("I have supplied 30 fresh new\ncavemen who are all under your command.");
            scriptForest.Add("Explore the available battles and decide\nhow many soldiers you want to deploy to each battle.");
            scriptForest.Add("Press X to deploy a caveman\nto a specific battle. If you think you've\nmade a mistake then press Y\nto remove a caveman from the battle.");
            scriptForest.Add("I will not let you proceed until all of your soldiers have been\nassigned to a mission. Choose your numbers wisely...");

            scriptForest2 = new List<string>();
            scriptForest2.Add("Wait. You can have my son... Colin");
            scriptForest2.Add("Please keep him safe.\nI don't want my only son to die.");

            scriptForest3 = new List<string>();
            scriptForest3.Add("Thankyou Master Chieftain.");
            scriptForest3.Add("I'm sure our cavemen and commander will do all possible\nto ensure you son is kept safe.");
            scriptForest3.Add("You have our word.");
            scriptForest3.Add("Commander; Colin's strength is much better than your other cavemen.\nUse his strength to your advantage.");

            scriptDesert = new List<string>();
            scriptDesert.Add("Here are 30 fresh new cavemen again.");
            scriptDesert.Add("Assign a desired number of soldiers to each battle.\nYou can continue once all soldiers are assigned to a mission.");

            scriptMountain = new List<string>();
            scriptMountain.Add("You're progressing nicely!\nI have supplied another 30 cavemen for you.");
            scriptMountain.Add("Unfortunately this is the last batch of cavemen\nI could find, so make sure you command them wisely.");
            scriptMountain.Add("It's time for your cavemen to experience the coldest of weathers.\nI hope they aren't scared of heights...");

            scriptSpace = new List<string>();
            scriptSpace.Add("I can't believe we are in space!\n");
            scriptSpace.Add("Your 'beefed-up' cavemen have all it takes to defeat\nthe evil aliens!");
            scriptSpace.Add("Don't let yourself or your cavemen down.\nThis is the last hurdle.");
            scriptSpace.Add("Finish with a bang!");
        }

        /// <summary>
        /// Used to initialize textures for the screen.
        /// </summary>
        /// <param name="content">The content manager used to load the content from the disk</param>
        public void LoadContent(ContentManager content)
        {
            backgroundTexture = content.Load<Texture2D>(@"Textures/Map/background");
        }

        /// <summary>
        /// Used to initialize world objects for the screen.
        /// </summary>
        /// <param name="content">The content manager used to load the content from the disk</param>
        public void LoadObjects(ContentManager content)
        {
        }

        /// <summary>
        /// Used to initialize markers objects for the screen.
        /// </summary>
        /// <param name="content">The content manager used to load the content from the disk</param>
        public void LoadMarkers(ContentManager content)
        {
        }

        /// <summary>
        /// Handles the linking of all textures/data to their relative areas in the world and game.
        /// </summary>
        private void InitWorld()
        {
            // The cursor starts 100 pixels to the right of the next marker, so it does not cover
            // that marker.
            Vector2 position = GetNextMarker().Position;
            position.X += 100;
            player.CursorPosition = position;

            Rectangle rect = new Rectangle();

            // The bound width leaves out the cursor's own width, so the whole cursor stays on the
            // map.
            int width = mapTexture.Width - player.CursorTexture.Width;
            // rect is still empty at this point, so rect.Y is 0 and this value is the full map
            // height.
            int height = mapTexture.Height - rect.Y;

            // Each stage sets how far down the map the cursor area starts. Stage 0 uses the Forest
            // bound. Boss and any stage without a case may use the whole map.
            switch (Session.Data.CurrentStage)
            {
                    
                case 0:
                case XnaLibrary.World.Forest:
                    rect = new Rectangle(0, 2322, width, height);
                    break;
                case XnaLibrary.World.Mountain:
                    rect = new Rectangle(0, 1700, width, height);
                    break;
                case XnaLibrary.World.Desert:
                    rect = new Rectangle(0, 2200, width, height);
                    break;
                case XnaLibrary.World.Space:
                    rect = new Rectangle(0, 1200, width, height);
                    break;
                case XnaLibrary.World.Boss:
                    rect = new Rectangle(0, 0, width, height);
                    break;
                default:
                    rect = new Rectangle(0, 0, width, height);
                    break;
                    
            }

            player.WorldBounds = rect;
        }

        #endregion

        #region Draw

        /// <summary>
        /// Internal use only.
        /// </summary>
        /// <param name="spriteBatch">A reference to the spritebatch
        /// that is handling all the drawing for this screen.</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(backgroundTexture, Vector2.Zero, Color.White);
        }

        #endregion

        #region Mechanics

        /// <summary>
        /// Look up the total amount of soldiers assigned ot this specific level.
        /// </summary>
        /// <param name="id">The marker id to look up the target level the soldiers are assigned to.</param>
        /// <returns>Returns the total amount of soldiers assigned to this battle marker.</returns>
        public int GetSoldierCount(int id)
        {
            // This adds up the survivors of the three level slots just before id. For id 5 it sums
            // levels 2, 3 and 4, so id must be at least 3.
            int total = 0;

            for (int i = id - 3; i < id; i++)
            {
                total += Session.Data.Level[i].survived;
            }

            return total;
        }

        /// <summary>
        /// Gets the first accessible marker whose level is not yet completed.
        /// </summary>
        /// <returns>Returns the marker about to go onto the next level.</returns>
        Marker GetNextMarker()
        {
            // Markers are checked in array order. The first one that can be reached and is not yet
            // completed is the one chosen.
            foreach (Marker marker in markers)
            {
                if (marker.Id <= Session.Data.AccessibleLevel && !Session.Data.Level[marker.Id].completed)
                {
                    return marker;
                }
            }
            // When every reachable level is complete, the first marker is used, so markers must
            // not be empty.
            return markers[0];
        }

        #endregion
    }
}
