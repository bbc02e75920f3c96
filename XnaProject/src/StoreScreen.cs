/*
 * Runs the between-levels store, a popup grid of upgrade items loaded from content. Each item's
 * level is read from and written to fields of Session.Data.Army, chosen by matching the item's
 * name, and its price doubles with each level already owned. Selecting an entry spends
 * Session.Data.Gold and raises that field. Drawing shows stars for the selected item's level, a
 * random shopkeeper line when nothing is selected, and a gold counter that steps toward the real
 * balance one unit per frame. LoadContent must run first, because it starts the XACT audio that
 * every later cue call uses and creates the batch that Draw writes to.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using XnaLibrary;

namespace XnaProject
{
    class StoreScreen : ItemScreen
    {
        /// <summary>
        /// Soldier level needed on health, ammo and meat before Update adds progress to "The
        /// Terminator" award.
        /// </summary>
        private const int maximumLevel = 5;

        private Animation soldierSprite;
        private Animation[] shipSprite = new Animation[4];
        private Animation currentSprite;

        private Texture2D starTexture;

        private Texture2D goldTexture;
        private Texture2D backgroundTexture;

        public List<StoreItem> StoreItems;

        /// <summary>
        /// Chooses what NextLevelEntrySelected does: true closes this popup, false starts the
        /// session through the loading screen.
        /// </summary>
        bool fromMap = false;

        Vector2 backgroundPosition = Vector2.Zero;

        /// <summary>
        /// Point.Zero means no cutscene follows the store, and HandleInput picks its branch on that
        /// value.
        /// </summary>
        Point cutscene = Point.Zero;
        SongEnum cutsceneMusic = SongEnum.None;

        private Hud hud;

        // The store draws in its own batch, since the base grid and the buttons open and close
        // the screen manager's batch while this one is open.
        private SpriteBatch spriteBatch;

        Vector2[] positions;
        // Mascot variables
        int goldBefore;
        /// <summary>
        /// Non-empty list of shopkeeper lines loaded from content; GetHuggyText picks one of them
        /// at random.
        /// </summary>
        List<string> shopKeeperDialogue = new List<string>();
        string currentShopKeeperText;
        Texture2D shopKeeperTexture;
        Vector2 offsetPosition = new Vector2(-50, -50);
        float elapsedTalk = 0.0f;

        /// <summary>
        /// Reads and writes Session.Data.Gold directly, so a purchase changes the saved balance
        /// immediately.
        /// </summary>
        private int gold
        {
            get { return Session.Data.Gold; }
            set { Session.Data.Gold = value; }
        }

        /// <summary>
        /// Last cue fetched for a buy or refusal, kept only so it can be played.
        /// </summary>
        Cue cue;
        
        public StoreScreen()
            : base("")
        {
            IsPopup = true;
        }

        public StoreScreen(bool fromMap)
            : base("")
        {
            IsPopup = true;
            this.fromMap = fromMap;
        }

        /// <summary>
        /// Used when a cutscene follows the store; pressing Ready then loads a CutsceneScreen with
        /// this point and song.
        /// </summary>
        public StoreScreen(Point cutscene, SongEnum cutsceneMusic)
            : base("")
        {
            IsPopup = true;

            this.fromMap = false;
            this.cutscene = cutscene;
            this.cutsceneMusic = cutsceneMusic;
        }

        public override void LoadContent()
        {
            // A 3 by 5 grid, set before the entries are added and before base.LoadContent runs at
            // the end of this method.
            rows = 3;
            cols = 5;

            ContentManager content = ScreenManager.Game.Content;

            shopKeeperDialogue = content.Load<List<string>>("Xml/Huggy");
            // The list must hold at least one line, or this index throws.
            currentShopKeeperText = shopKeeperDialogue[0];
            shopKeeperTexture = AssetManager.GetTexture("Textures/Characters/HuggyHead");

            backgroundTexture = AssetManager.GetTexture("Textures/Store");

            // Starts the shown counter at the actual balance, so the store opens without a
            // count-up.
            goldBefore = gold;

            hud = new Hud(content);
            spriteBatch = new SpriteBatch(ScreenManager.GraphicsDevice);
            StoreItems = content.Load<List<StoreItem>>("Xml/ItemsList");

            starTexture = AssetManager.GetTexture("Textures/Icons/star");

            foreach (StoreItem item in StoreItems)
            {
                MenuEntries.Add(new ItemEntry(item.Texture));
            }
            // Hook up menu event handlers
            foreach (ItemEntry entry in MenuEntries)
            {
                entry.Selected += ItemEntrySelected;
            }

            // Create animated ship sprite objects
            for (int i = 0; i < shipSprite.Length; i++)
            {
                shipSprite[i] = new Animation(new Vector2(125f, 125f), 0f, 1.0f, 0f);
            }
            shipSprite[0].Load(content, "Textures/Characters/PterodactylLargeBlue", 12, 12);
            shipSprite[1].Load(content, "Textures/Characters/PterodactylLargeGreen", 12, 12);
            shipSprite[2].Load(content, "Textures/Characters/PterodactylLargeYellow", 12, 12);
            shipSprite[3].Load(content, "Textures/Characters/PterodactylLargeRed", 12, 12);

            // Create animated soldier sprite object
            soldierSprite = new Animation(new Vector2(125f, 125f), 0f, 1.0f, 0f);
            soldierSprite.Load(content, "Textures/Characters/CavemanLarge", 6, 6);

            // Goldtexture to display how much gold the user has
            goldTexture = AssetManager.GetTexture("Textures/Icons/PickUps/Gold");

            // The starting sprite is built from the soldier animation; Draw replaces it with one
            // of the loaded sprites once an entry is selected.
            currentSprite = new Animation(soldierSprite);

            positions = new Vector2[StoreItems.Count];

            base.LoadContent();

            // Start playing the music.
            SongManager.SetPlaybackMode(PlaybackMode.ShuffleLoop);
            // Loads the shopkeeper's XACT engine, wave bank and sound bank; every later PlayCue
            // and GetCue call in this screen depends on this.
            AudioManager.Initialize(@"Content\Audio\Huggie\Huggie.xgs", @"Content\Audio\Huggie\Huggie.xwb", @"Content\Audio\Huggie\Huggie.xsb");
            AudioManager.PlayCue("Welcome");
        }

        /// <summary>
        /// Buys whichever entry is currently selected rather than using the sender. The price is
        /// taken before the level rises, so the player pays the current level's price. For example,
        /// a base price of 50 at level 2 costs 200 and raises the level to 3. If the item is
        /// already maxed or the player is short of gold, only the "Expensive" cue plays.
        /// </summary>
        void ItemEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (gold >= GetItemPrice(selectedEntry) && !IsMaximumLevel())
            {
                gold -= GetItemPrice(selectedEntry);

                // Each name maps to one field: Soldier for the first three names, and Ship[0] to
                // Ship[3] for reinforcements, medic, supplies and pickup. GetItemLevel reads the
                // same fields, so the two switches must be kept in step.
                switch (StoreItems[selectedEntry].Name)
                {
                    case "Health Upgrade":
                        Session.Data.Army.Soldier.Health++;
                        break;
                    case "Ammo Upgrade":
                        Session.Data.Army.Soldier.Ammo++;
                        break;
                    case "Meat":
                        Session.Data.Army.Soldier.Meat++;
                        break;
                    case "Reinforcements Speed Upgrade":
                        Session.Data.Army.Ship[0].Speed++;
                        break;
                    case "Reinforcements Capacity Upgrade":
                        Session.Data.Army.Ship[0].Capacity++;
                        break;
                    case "Reinforcements Recovery Upgrade":
                        Session.Data.Army.Ship[0].Loading++;
                        break;
                    case "Medic Speed Upgrade":
                        Session.Data.Army.Ship[1].Speed++;
                        break;
                    case "Medic Capacity Upgrade":
                        Session.Data.Army.Ship[1].Capacity++;
                        break;
                    case "Medic Loading Upgrade":
                        Session.Data.Army.Ship[1].Loading++;
                        break;
                    case "Supplies Speed Upgrade":
                        Session.Data.Army.Ship[2].Speed++;
                        break;
                    case "Supplies Capacity Upgrade":
                        Session.Data.Army.Ship[2].Capacity++;
                        break;
                    case "Supplies Loading Upgrade":
                        Session.Data.Army.Ship[2].Loading++;
                        break;
                    case "Pickup Speed Upgrade":
                        Session.Data.Army.Ship[3].Speed++;
                        break;
                    case "Pickup Capacity Upgrade":
                        Session.Data.Army.Ship[3].Capacity++;
                        break;
                    case "Pickup Recovery Upgrade":
                        Session.Data.Army.Ship[3].Loading++;
                        break;
                }
                cue = AudioManager.GetCue("Buy");
                cue.Play();
            }
            else
            {
                cue = AudioManager.GetCue("Expensive");
                cue.Play();
            }
        }

        /// <summary>
        /// When opened from the map, the popup simply closes; otherwise the session is loaded
        /// through the loading screen.
        /// </summary>
        void NextLevelEntrySelected(PlayerIndex playerIndex)
        {
            if (fromMap)
            {
                ExitScreen();
            }
            else
            {
                LoadingScreen.Load(ScreenManager, true, playerIndex, Session.Instance);
            }                
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);            

            elapsedTalk += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The soldier check runs only while this award's progress is below 1, so it stops
            // adding progress once that value reaches 1.
            if (Session.Data.Awards.Awards[7].Progress <1 )
            {
                if (Session.Data.Army.Soldier.Ammo >= maximumLevel && Session.Data.Army.Soldier.Health >= maximumLevel && Session.Data.Army.Soldier.Meat >= maximumLevel)
                {
                    Session.Data.Awards.AddAwardProgress("The Terminator", Session.Data.Gamertag, 1);
                }
            }        
        }

        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);
            
            // The tester's cheat adds one gold each time its chord is completed.
            if (input.IsCheating(this.ControllingPlayer))
            {
                Session.Data.Gold++;
            }

            // With a cutscene pending, Ready leaves the store for the cutscene; without one,
            // ViewStats plays the exit sound and restores single-song playback.
            if (cutscene != Point.Zero)
            {
                if (input.IsActionTriggered(Actions.Ready, 0))
                {
                    // Entries 0, 5 and 10 must all be at their limits for the award progress to be
                    // added.
                    if (this.IsItemMax(0) && this.IsItemMax(5) && this.IsItemMax(10))
                    {
                        Session.Data.Awards.AddAwardProgress("The Terminator", Session.Data.Gamertag, 1);
                    }
                    if (cutscene != Point.Zero)
                    {
                        LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new CutsceneScreen(Play.Map, cutscene, cutsceneMusic));
                    }
                }

            }
            else
            {
                if (input.IsActionTriggered(Actions.ViewStats, 0))
                {
                    if (this.IsItemMax(0) && this.IsItemMax(5) && this.IsItemMax(10))
                    {
                        Session.Data.Awards.AddAwardProgress("The Terminator", Session.Data.Gamertag, 1);
                    }
                    AudioManager.PlayCue("Exit");
                    SongManager.SetPlaybackMode(PlaybackMode.Single);
                }
            }
        }

        /// <summary>
        /// The award check comes after the base call, so it sees any level change made during that
        /// call.
        /// </summary>
        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            base.OnSelectEntry(entryIndex, playerIndex);

            if (this.IsItemMax(0) && this.IsItemMax(5) && this.IsItemMax(10))
            {
                Session.Data.Awards.AddAwardProgress("The Terminator", Session.Data.Gamertag, 1);
            }
        }

        protected override void OnBack(PlayerIndex playerIndex)
        {
            base.OnBack(playerIndex);
            AudioManager.PlayCue("Exit");
            // Undoes the ShuffleLoop mode set in LoadContent, so later screens play one song.
            SongManager.SetPlaybackMode(PlaybackMode.Single);

        }
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            base.OnCancel(playerIndex);
            AudioManager.PlayCue("Exit");
            SongManager.SetPlaybackMode(PlaybackMode.Single);
        }

        public override void UnloadContent()
        {
            // Frees the batch that LoadContent created for this screen.
            spriteBatch.Dispose();
            base.UnloadContent();
        }

        #region Helper methods

        string GetHuggyText()
        {
            // Random.Next(count) returns an index from 0 to count - 1, so any line in the list can
            // be chosen.
            return shopKeeperDialogue[Helper.Random.Next(shopKeeperDialogue.Count)];
        }
        bool IsMaximumLevel()
        {
            return GetItemLevel(selectedEntry) >= GetItem(selectedEntry).Limit;
        }

        bool IsMaximumLevel(int entry)
        {
            return GetItemLevel(selectedEntry) >= GetItem(selectedEntry).Limit;
        }

        /// <summary>
        /// Decides whether the Buy prompt is drawn, using the same gold rule as ItemEntrySelected.
        /// </summary>
        bool CanPurchase()
        {
            return (GetItemPrice(selectedEntry) <= gold && GetItemLevel(selectedEntry) != GetItem(selectedEntry).Limit);
        }

        private StoreItem GetItem(int entry)
        {
            return StoreItems[entry];
        }

        private bool IsItemMax(int entry)
        {
            if (GetItemLevel(entry) >= GetItem(entry).Limit)
                return true;
            else
                return false;
        }

        
        /// <summary>
        /// Linear search that returns the first item with a matching name, or null when none
        /// matches.
        /// </summary>
        private StoreItem GetItem(string name)
        {
            foreach (StoreItem item in StoreItems)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }
            return null;
        }
       
        private string GetItemName(int entry)
        {
            return StoreItems[entry].Name;
        }

        private string GetItemDescription(int entry)
        {
            return StoreItems[entry].Description;
        }

        private int GetItemOldPrice(int entry)
        {
            return StoreItems[entry].Price;
        }

        /// <summary>
        /// Doubles the base price once per level owned: base 100 at level 0 stays 100, and at level
        /// 3 it is 100 × 2 × 2 × 2 = 800.
        /// </summary>
        private int GetItemPrice(int entry)
        {
            int price = GetItemOldPrice(entry);
            int level = GetItemLevel(entry);
            if (level > 0)
            {
                for (int i = 0; i < level; i++)
                {
                    price = price * 2;
                }
            }    
            return price;        
        }

        /// <summary>
        /// Names not in this switch give level 0, so those items show their base price and no
        /// filled stars.
        /// </summary>
        private int GetItemLevel(int entry)
        {
            switch (GetItemName(entry))
            {
                case "Health Upgrade":
                    return Session.Data.Army.Soldier.Health;
                case "Ammo Upgrade":
                    return Session.Data.Army.Soldier.Ammo;
                case "Meat":
                    return Session.Data.Army.Soldier.Meat;
                case "Reinforcements Speed Upgrade":
                    return Session.Data.Army.Ship[0].Speed;
                case "Reinforcements Capacity Upgrade":
                    return Session.Data.Army.Ship[0].Capacity;
                case "Reinforcements Recovery Upgrade":
                    return Session.Data.Army.Ship[0].Loading;
                case "Medic Speed Upgrade":
                    return Session.Data.Army.Ship[1].Speed;
                case "Medic Capacity Upgrade":
                    return Session.Data.Army.Ship[1].Capacity;
                case "Medic Loading Upgrade":
                    return Session.Data.Army.Ship[1].Loading;
                case "Supplies Speed Upgrade":
                    return Session.Data.Army.Ship[2].Speed;
                case "Supplies Capacity Upgrade":
                    return Session.Data.Army.Ship[2].Capacity;
                case "Supplies Loading Upgrade":
                    return Session.Data.Army.Ship[2].Loading;
                case "Pickup Speed Upgrade":
                    return Session.Data.Army.Ship[3].Speed;
                case "Pickup Capacity Upgrade":
                    return Session.Data.Army.Ship[3].Capacity;
                case "Pickup Recovery Upgrade":
                    return Session.Data.Army.Ship[3].Loading;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Updates the money that appears in the store.
        /// The money amount goes up or down until it's equal to the total currency the user has.
        /// </summary>
        void UpdateMoney()
        {
            // Called once per frame from DrawGold, so the counter moves one unit per frame. For
            // example, going from 200 to 150 after a purchase takes 50 frames.
            if (goldBefore == gold)
            {
                return;
            }
            else if (goldBefore < gold)
            {
                goldBefore++;
            }
            else if (goldBefore > gold)
            {
                goldBefore--;
            }
        }   

        #endregion
 
        #region Drawing

        public override void Draw(GameTime gameTime)
        {
            // Dims the screens behind this popup to two thirds of the transition alpha before the
            // store is drawn over them.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The frame advances on the sprite chosen last frame, before the switch below may swap
            // in another one.
            currentSprite.UpdateFrame(elapsed);

            if (selectedEntry >= 0)
            {
                // Picks the large character shown for the selected item; StoreCharacter values not
                // listed fall back to the caveman.
                switch (GetItem(selectedEntry).StoreCharacter)
                {
                    case StoreObject.Caveman:
                        currentSprite = soldierSprite; 
                        break;
                    case StoreObject.Fire:
                        currentSprite = shipSprite[3]; 
                        break;
                    case StoreObject.Reinforcement:
                        currentSprite = shipSprite[0];
                        break;
                    case StoreObject.Medic:
                        currentSprite = shipSprite[1];
                        break;
                    case StoreObject.Supply:
                        currentSprite = shipSprite[2];
                        break;
                    default:
                        currentSprite = soldierSprite;
                        break;
                }
            }

            int index;

            int xOffset = 60; // Used to place the selections a little bit from the left of the screen

            Vector2 viewport = new Vector2(ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.X, ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Y);
            float viewportWidth = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Width;
            float viewportHeight = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Height;


            float scale = .22f;

            // The star row sits 175 pixels below the first grid cell, and the character sprite is
            // drawn 225 pixels left of it and 50 pixels below.
            Vector2 starPosition = GetPosition(0);
            starPosition.Y += 175;
            Vector2 starBasePosition = starPosition;

            Vector2 shipPosition = GetPosition(0);
            shipPosition.X -= 225;
            shipPosition.Y += 50;
                       
            // A negative selectedEntry means nothing is selected, so the shopkeeper's line is
            // shown in place of item details.
            if (selectedEntry >= 0)
            {
                // First draws one half-transparent star for every level up to the limit, then
                // draws full stars over them for levels owned. With limit 5 and level 2, five
                // faded stars sit at x = 150 to 350 and full stars cover x = 150 and 200.
                for (index = 0; index < GetItem(selectedEntry).Limit; ++index)
                {
                    starPosition.X = index * 50 + 150;
                    spriteBatch.Draw(starTexture, starPosition, null, Color.White * (0.5f), 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                }

                if (selectedEntry < count)
                {
                    if (GetItemLevel(selectedEntry) >= GetItem(selectedEntry).Limit)
                    {
                        spriteBatch.DrawString(smallFont, GetItemName(selectedEntry) + " - MAXED OUT!", new Vector2(GetPosition(0, 0).X - 350, 430), Color.Yellow);
                    }
                    else
                    {
                        spriteBatch.DrawString(smallFont, GetItemName(selectedEntry) + " -" + GetItemPrice(selectedEntry) + "-", new Vector2(GetPosition(0, 0).X - 350, 430), Color.Yellow);
                    }
                    spriteBatch.DrawString(smallFont, GetItemDescription(selectedEntry), new Vector2(GetPosition(0, 0).X - 350, 460), Color.White);
                                       
                    for (index = 0; index < GetItemLevel(selectedEntry); ++index)
                    {
                        starBasePosition.X = index * 50 + 150;
                        spriteBatch.Draw(starTexture, starBasePosition, null, Color.White, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                    }
                }
                else
                {
                    spriteBatch.DrawString(menuFont, "???", new Vector2(viewport.X + xOffset, 550), Color.White);
                }
                // A new random line is picked on every frame that has a selection, so the line
                // shown after deselecting is the one picked on the last selected frame.
                currentShopKeeperText = GetHuggyText();
            }
            else
            {
                spriteBatch.DrawString(smallFont, "HUGGY:", new Vector2(GetPosition(0, 0).X - 350, 430), Color.Yellow);
                spriteBatch.DrawString(smallFont, currentShopKeeperText, new Vector2(GetPosition(0, 0).X - 350, 460), Color.White);                
            }
     
            // Writes the price, or MAX at exactly the limit, over each grid cell, 62.5 pixels left
            // of it, with a half-transparent black copy one pixel down and right as a shadow.
            for (index = 0; index < StoreItems.Count; ++index)
            {
                Vector2 indexPosition = GetPosition(index);
                indexPosition.X = indexPosition.X - 62.5f;
                indexPosition.Y = indexPosition.Y + 0f;

                if (GetItemLevel(index) == GetItem(index).Limit)
                {
                    spriteBatch.DrawString(smallFont, "MAX", new Vector2(indexPosition.X + 1, indexPosition.Y + 1), new Color(Color.Black, 0.5f));
                    spriteBatch.DrawString(smallFont, "MAX", indexPosition, Color.White);
                }
                else
                {
                    spriteBatch.DrawString(smallFont, GetItemPrice(index).ToString(), new Vector2(indexPosition.X + 1, indexPosition.Y + 1), new Color(Color.Black, 0.5f));
                    spriteBatch.DrawString(smallFont, GetItemPrice(index).ToString(), indexPosition, Color.White);
                }
            }
            // Entries the player cannot afford are tinted red on every frame.
            for (index = 0; index < StoreItems.Count; ++index)
            {
                if (GetItemPrice(index) > gold)
                {
                    GetEntry(index).color = Color.Red;
                }
            }

            DrawGold(spriteBatch);

            // The base grid is drawn between this batch's calls; the note on the spriteBatch field
            // explains why the store keeps its own batch.
            base.Draw(gameTime);

            if (selectedEntry >= 0)
            {
                currentSprite.DrawFrame(spriteBatch, shipPosition, SpriteEffects.None, 1.0f);
                // The Buy prompt appears only when CanPurchase holds; the Back prompt and the
                // cursor are always drawn last, above everything else.
                if (CanPurchase())
                {
                    DrawButton(Microsoft.Xna.Framework.Input.Buttons.A, Position.BottomRight, "Buy Item", gameTime);
                }
            }
            DrawButton(Microsoft.Xna.Framework.Input.Buttons.B, Position.BottomLeft, "Back");
            cursor.Draw(spriteBatch);
            spriteBatch.End();


        }

        // Draws the GUI for showing the player's gold
        void DrawGold(SpriteBatch spriteBatch)
        {
            // Steps the shown amount one unit toward the real balance before it is drawn.
            UpdateMoney();

            string shownGold = goldBefore.ToString();
            // Determine where we want to draw the gold and where we want to draw the number text.

            Vector2 goldPosition = GetPosition(0);
            // The gold readout sits left of and above the first grid cell, offset by the icon's
            // size plus 220 and 20 pixels.
            goldPosition.X = goldPosition.X - (goldTexture.Width + 220);
            goldPosition.Y = goldPosition.Y - (goldTexture.Height + 20);

            // X holds the full text width and Y holds half the text height.
            Vector2 halfStringSize = new Vector2(smallFont.MeasureString(shownGold).X, smallFont.MeasureString(shownGold).Y / 2);

            // Places the icon left of the number by the text width plus one icon width; the icon
            // is drawn around its centre.
            Vector2 goldTextureDrawPosition = new Vector2(goldPosition.X - halfStringSize.X - goldTexture.Width, goldPosition.Y);

            // Draw the gold icon.
            spriteBatch.Draw(
                goldTexture,
                goldTextureDrawPosition,
                null,
                Color.White,
                0.0f,
                new Vector2(goldTexture.Width / 2, goldTexture.Height / 2),
                1.0f,
                SpriteEffects.None,
                0.0f);

            // Draw the shaded number indicating how much gold.
            Hud.DrawShadowedString(spriteBatch, mediumFont, goldBefore.ToString(), goldPosition, Color.White, halfStringSize);

        }
        #endregion
    }
}
