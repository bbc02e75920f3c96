/*
 * Shows the player's awards as a popup grid of icons. Under the grid it shows the selected award's
 * name, description and progress, plus a count of completed awards. LoadContent fixes the grid at
 * 3 rows by 4 columns and builds one ItemEntry per award, using the award's own icon when it is
 * unlocked and a padlock icon otherwise. Draw paints a dark backing panel and the award text
 * first, then lets the base ItemScreen draw, then adds the Back button and finally the cursor on
 * top. Cancel and Back both close the screen, and selecting an icon does nothing.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using XnaProject.Components;
using XnaLibrary;
#endregion

namespace XnaProject
{
    /// <summary>
    /// Displays a grid of the player's challenges.
    /// </summary>
    class ChallengesScreen : ItemScreen
    {


        #region Fields

        Vector2[] positions;
        /// <summary>
        /// Icon drawn in place of any award that is not yet unlocked.
        /// </summary>
        Texture2D lockedTexture;
        /// <summary>
        /// A single texture, tinted differently each time, used for the black backing panel, the
        /// progress bar frame and the green fill.
        /// </summary>
        Texture2D barTexture;

        /// <summary>
        /// After LoadContent this is the same list object as Awards.Awards, so one index picks the
        /// same award in either.
        /// </summary>
        public List<Award> ScreenItems { get; set; } 

        /// <summary>
        /// Reads through Session on every access, so it follows the current session's award data.
        /// </summary>
        AwardsComponent Awards
        {
            get { return Session.Data.Awards; }
        }
        /// <summary>
        /// Replaced in LoadContent by a Hud built with the game's content manager.
        /// </summary>
        Hud hud = new Hud();

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChallengesScreen() : base("Challenges")
        {
            this.IsPopup = true;
        }

        #endregion

        #region Load Content

        public override void LoadContent()
        {
            // A 3 by 4 grid gives 12 slots.
            rows = 3;
            cols = 4;

            ContentManager content = ScreenManager.Game.Content;
            hud = new Hud(content);



            ScreenItems = Awards.Awards;

          
            lockedTexture =
                AssetManager.GetTexture("Textures/Icons/Awards/lock01");
            barTexture =
                AssetManager.GetTexture("Textures/Icons/HealthBarWhite");

            // One entry is added per award, in list order, so entry i stands for award i, and its
            // icon is chosen here from the award's unlocked state.
            for (int i = 0; i < ScreenItems.Count; i++)
            {
                if (Session.Data.Awards.Awards[i].IsUnlocked())
                {
                    MenuEntries.Add(new ItemEntry(ScreenItems[i].Texture));
                }
                else
                {
                    MenuEntries.Add(new ItemEntry(lockedTexture));
                }
            }

            // Every entry gets the same handler, which is empty here and can be overridden.
            foreach (ItemEntry entry in MenuEntries)
                entry.Selected += ItemEntrySelected;

            // Specific items
            positions = new Vector2[ScreenItems.Count];



            // Called after MenuEntries holds every award entry, so the base setup sees the full
            // list.
            base.LoadContent();

        }

        #endregion


        #region Handle Input


        protected virtual void ItemEntrySelected(object sender, PlayerIndexEventArgs e)
        {
        }


        /// <summary>
        /// Selecting an award does nothing, because the screen only displays information.
        /// </summary>
        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
        }


        /// <summary>
        /// Cancel and Back both just remove this popup, uncovering the screen underneath.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {

            ScreenManager.RemoveScreen(this);
        }

        protected override void OnBack(PlayerIndex playerIndex)
        {
            ScreenManager.RemoveScreen(this);
        }
        #endregion

        #region Draw
        /// <summary>
        /// Walks the rows by cols grid in row-major order and skips empty slots. Each entry is
        /// drawn at GetPosition(x, y) and is highlighted when the screen is active and the cursor
        /// overlaps it. When the title is empty, every icon moves 50 left and 25 up. The method
        /// then repositions the menu entries, draws the title, and draws the cursor last so it sits
        /// above the icons.
        /// </summary>
        public void DrawIcons(GameTime gameTime, SpriteBatch spriteBatch)
        {
            SpriteFont font = ScreenManager.Font;

            Vector2 position = new Vector2(100, 150);

            // Offset based on the menu's state
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // TransitionPosition is squared, so the offset eases. For example, a position of 0.5
            // gives 0.25, which is 64 px left while transitioning on and 128 px right otherwise.
            if (this.ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            spriteBatch.Begin();

            // Display a grid of the awards
            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < cols; x++)
                {
                    if (itemEntries[y, x] != null)
                    {
                        // Get the current award entry
                        ItemEntry itemEntry = itemEntries[y, x];

                     


                        bool selected = false;

                        position = GetPosition(x, y);
                        if (menuTitle == "")
                        {
                            position.X -= 50;
                            position.Y -= 25;
                        }

                        if (IsActive && MenuScreen.cursor.Intersects(itemEntry.BoundingRectangle))
                        {
                            selected = true;
                        }

                        // Draw the award entry
                        itemEntry.Draw(this, position, selected, gameTime);
                    }
                }
            }

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].Position =
                    GetPosition(i); ;
            }


            // DRAW TITLE
            Vector2 titlePosition = new Vector2(426, 80);
            // Half the measured size is used as the origin, so titlePosition marks the centre of
            // the text, and the 1.25 scale grows around that centre.
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            // TransitionAlpha is scaled to the range 0 to 1, so the light grey title fades in and
            // out with the screen transition.
            Color titleColor = new Color(192, 192, 192) * (TransitionAlpha / 255f);
            float titleScale = 1.25f;


            spriteBatch.DrawString(font, menuTitle,
                                   titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);


            // DRAW CURSOR
            MenuScreen.cursor.Draw(spriteBatch);

            spriteBatch.End();

        }

        /// <summary>
        /// Draws the challenges screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Centres the grid on the HUD area. With a centre X of 640 and a grid width of 400,
            // gridLeft is 440 and xOffset is 440 + imgWidth / 2, the middle of the first column.
            // xOffset is set before any GetPosition call in this method.
            float gridLeft = Hud.Area.Center.X;
            
                gridLeft -= GetGridWidth / 2f;
           

            xOffset = gridLeft + imgWidth / 2;

            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            // The backing panel, award details and total go into this first batch, which ends
            // before base.Draw. Anything base.Draw paints therefore lands on top of the panel.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

          
            // Dark backing
            Rectangle backing = new Rectangle((int)Hud.Center.X, (int)Hud.Center.Y, 450, 500);
            // Shifts the 450 by 500 rectangle by half its size so it is centred on Hud.Center. A
            // centre of (640, 360) gives a top-left of (415, 110).
            backing.X -= backing.Width / 2;
            backing.Y -= backing.Height / 2;

            // Black at alpha 100 out of 255 darkens what lies behind the panel, and this alpha is
            // not scaled by TransitionAlpha.
            spriteBatch.Draw(
                barTexture,
                backing,
                null,
                new Color(Microsoft.Xna.Framework.Color.Black, 100),
                0,
                Vector2.Zero,
                SpriteEffects.None,
                0);


            // The name and description start 50 px left of the first grid cell, at 90 and 120 px
            // below the HUD centre, so they are 30 px apart.
            Vector2 pos = new Vector2(GetPosition(0, 0).X - 50, Hud.Center.Y + 90);
            Vector2 descPos = new Vector2(GetPosition(0, 0).X - 50, Hud.Center.Y + 120);

            // The completed total sits 20 px in from the panel's left edge and 50 px above its
            // bottom.
            Vector2 awardTotalPos = new Vector2(backing.X + 20, backing.Bottom - 50);

            // Details appear only while an entry is selected. selectedEntry indexes both
            // Awards.Awards and ScreenItems, which are the same list.
            if (selectedEntry >= 0)
            {
                // Award progress (if any)
                int progress = Awards.Awards[selectedEntry].Progress;
                int progressNeeded = Awards.Awards[selectedEntry].ProgressNeeded;
                // Clamping keeps the text and bar in range, so progress of 7 against 5 needed
                // shows "5 of 5" and a full bar.
                if (progress > progressNeeded)
                {
                    progress = progressNeeded;
                }

                string progressString = progress.ToString() + " of " + progressNeeded.ToString();


                Hud.DrawShadowedString(
                    spriteBatch,
                    smallFont,
                    ScreenItems[selectedEntry].Name,
                    pos,
                    Color.Yellow * (TransitionAlpha / 255f),
                    0,
                    Vector2.Zero,
                    1,
                    SpriteEffects.None,
                    0,
                    TransitionAlpha);
                Hud.DrawShadowedString(
                    spriteBatch,
                    smallFont,
                    ScreenItems[selectedEntry].Description,
                    descPos,
                    Color.White * (TransitionAlpha / 255f),
                    0,
                    Vector2.Zero,
                    1,
                    SpriteEffects.None,
                    0,
                    TransitionAlpha);


                // Award progress bar
                if (progressNeeded > 1)
                {
                    // This block runs only for awards that need more than one step. Single-step
                    // awards show just their name and description.
                    int barWidth = 200;
                    int barHeight = 20;

                    Vector2 barPos = pos;
                    barPos.X += 200;

                    Vector2 barCenter = new Vector2(barWidth / 2, 0);

                    // Uses integer division. With 3 steps each chunk is 66 px, so 2 of 3 fills 132
                    // px and a complete award fills 198 of the 200 px. Above 200 steps the chunk
                    // is 0 and the fill stays empty.
                    int chunkSize = barWidth / progressNeeded;

                    float fillWidth = progress * chunkSize;

                    // The frame starts 2 px left of the fill and is 4 px larger in each dimension,
                    // while the fill sits 2 px lower. This leaves a 2 px black border on every
                    // side.
                    Rectangle bar = new Rectangle((int)barPos.X - 2, (int)barPos.Y, barWidth + 4, barHeight + 4);
                    Rectangle barFill = new Rectangle((int)barPos.X, (int)barPos.Y + 2, (int)fillWidth, barHeight);

                    spriteBatch.Draw(
                        barTexture,
                        bar,
                        null,
                        new Color(Microsoft.Xna.Framework.Color.Black, TransitionAlpha),
                        0,
                        Vector2.Zero,
                        SpriteEffects.None,
                        0);

                    spriteBatch.Draw(
                        barTexture,
                        barFill,
                        null,
                        Color.Green * (TransitionAlpha / 255f),
                        0,
                        Vector2.Zero,
                        SpriteEffects.None,
                        0);

                    // The text is anchored at the middle of the full 200 px bar, 100 across and 10
                    // down from the fill's corner, rather than on the filled part.
                    Vector2 progressStringPos = new Vector2(barFill.X + barCenter.X,
                        barFill.Y + barHeight / 2);
                    Vector2 progressStringOrigin = Hud.GetTextOrigin(smallFont, progressString);

                    spriteBatch.DrawString(
                        smallFont,
                        progressString,
                        progressStringPos,
                        Color.White * (TransitionAlpha / 255f),
                        0,
                        progressStringOrigin,
                        1,
                        SpriteEffects.None,
                        0);
                }
            }

            // Total Awards
            string totalString = Awards.GetAwardsUnlocked() + " of " 
                + Awards.Awards.Count + " completed";
            // Drawn whether or not anything is selected, for example "3 of 12 completed".
            Hud.DrawShadowedString(
                spriteBatch,
                smallFont,
                totalString,
                awardTotalPos,
                Color.Yellow * (TransitionAlpha / 255f),
                0,
                Vector2.Zero,
                1,
                SpriteEffects.None,
                0);

            spriteBatch.End();


            // base.Draw runs only after the first batch has ended, and then the Back hint is drawn
            // at the bottom left.
            base.Draw(gameTime);
               DrawButton(
                Microsoft.Xna.Framework.Input.Buttons.B,
                Position.BottomLeft,
                "Back");
            // The cursor gets its own batch after everything else, so it appears above the grid,
            // the text and the button.
            spriteBatch.Begin();

            // DRAW CURSOR
            MenuScreen.cursor.Draw(spriteBatch);
            spriteBatch.End();

        }


        /// <summary>
        /// Draws the window containing the grid of menu entries.
        /// </summary>
        private void DrawGrid(GameTime gameTime)
        {
            // Works like DrawIcons, but picks each icon at draw time: unlocked awards use the
            // entry's own texture and locked ones use lockedTexture.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            Vector2 viewport = new Vector2(
                (float)Hud.Area.Center.X,
                (float)Hud.Area.Center.Y);

            Vector2 position = new Vector2(1000, 150);



            // Offset based on the menu's state
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (this.ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            spriteBatch.Begin();

            // Display a grid of the awards
            int j = 0;
            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < cols; x++)
                {
                    if (itemEntries[y, x] != null)
                    {
                        // j counts the non-null slots visited in row-major order, so j - 1 is the
                        // award index for this slot. For example, the third filled slot reads
                        // Awards[2].
                        j++;
                        // Get the current award entry
                        ItemEntry itemEntry = itemEntries[y, x];

                        bool selected = false;

                        position = GetPosition(x, y);

                        if (IsActive && MenuScreen.cursor.Intersects(itemEntry.BoundingRectangle))
                        {
                            selected = true;
                        }




                        if (Awards.Awards[j - 1].IsUnlocked())
                        {
                            itemEntry.Draw(this, position, selected, gameTime);
                        }
                        else
                        {
                            itemEntry.Draw(this, position, selected, lockedTexture, gameTime);
                        }

                    }
                }
            }


            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].Position =
                    GetPosition(i); ;
            }


            // DRAW TITLE
            Vector2 titlePosition = new Vector2(426, 80);
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            Color titleColor = new Color(192, 192, 192) * (TransitionAlpha / 255f);
            float titleScale = 1.25f;


            // The title is drawn centred at (426, 80) at 1.25 scale, fading with TransitionAlpha.
            spriteBatch.DrawString(font, menuTitle,
                                   titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);


            spriteBatch.End();
        }
        #endregion
    }
}
