/*
 * Shows a grid of store items, loaded as a list from content, where one player's cursor picks
 * entries and spends or refunds star points to raise or lower upgrade levels in an ArmyData. The
 * constructor only records layout, so LoadContent must run before HandleInput or Draw, because it
 * fills the entries, cellSize and text positions they use. HandleInput sets each entry's
 * IsSelected flag and the isSelected summary, and Draw reads both to pulse the hovered icon and
 * show its details or a prompt. OnSelectEntry, OnCancelEntry and GetCurrentLevel all switch on the
 * same item-name strings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System;
using System.Collections.Generic;
using XnaLibrary;

namespace XnaProject
{
    class GridScreen
    {

        /// <summary>
        /// Receives every purchase and refund, and the levels Draw shows are read back from it.
        /// </summary>
        protected ArmyData army;
        public ArmyData Army
        {
            get { return army; }
        }

        protected List<StoreItem> storeItems;
        protected string assetName;
        /// <summary>
        /// Indexed [row, col] and filled in row-major order by LoadContent, so the entry at (row,
        /// col) takes store item row * cols + col; with 3 columns, (1, 2) gets item 5.
        /// </summary>
        protected GridEntry[,] entries;

        protected int cols, rows;
        protected Point offset = Point.Zero;
        protected Point spacing = Point.Zero;
        /// <summary>
        /// Taken from the first entry's texture plus spacing, so every cell is spaced as if its
        /// icon had that texture's size.
        /// </summary>
        protected Point cellSize;
        /// <summary>
        /// Offsets from a cell's anchor for the small level stars drawn under each icon, filled at
        /// the end of LoadContent.
        /// </summary>
        protected Vector2[] starPositions = new Vector2[5];
        protected Vector2 position;
        protected int playerIndex;


        /// <summary>
        /// Scale for the detail-line stars and the star counter; smallStarScale is used for the
        /// per-cell level stars.
        /// </summary>
        public const float starScale = 0.2f;
        const float smallStarScale = 0.1f;

        SpriteFont font;
        Texture2D starTexture;
        Vector2 namePosition;
        Vector2 descriptionPosition;
        Vector2 starPosition;
        Vector2 starCountPosition;
        int smallStarTextureSize;
        Color color;


        // True if one of the store items is currently being touched
        protected bool isSelected;

        /// <summary>
        /// Star points left to spend: a select takes one and a cancel gives one back.
        /// </summary>
        int stars;
        public int Stars
        {
            get { return stars; }
            set { stars = value; }
        }

        /// <summary>
        /// Spacing between detail text lines: the measured height of a sample string plus 10
        /// pixels.
        /// </summary>
        float textHeight;

        /// <summary>
        /// Only stores layout and creates an empty entries array and a fresh ArmyData; nothing is
        /// positioned until LoadContent runs.
        /// </summary>
        public GridScreen(int rows, int cols, Point offset, Point spacing, int stars, int playerIndex, Vector2 position, string assetName)
        {
            this.cols = cols;
            this.rows = rows;
            this.offset = offset;
            this.spacing = spacing;
            this.stars = stars;
            this.playerIndex = playerIndex;
            this.position = position;
            this.assetName = assetName;

            this.entries = new GridEntry[rows, cols];
            army = new ArmyData();
        }

        public void LoadContent(ContentManager content)
        {
            // The loaded list must hold at least rows * cols items, since the loop below reads one
            // per cell in order.
            storeItems = content.Load<List<StoreItem>>(assetName);
            font = Fonts.StoreFont;
            starTexture = AssetManager.GetTexture("Textures/Icons/star");

            int count = 0;

            for (int row = 0; row < rows; ++row)
            {
                for (int col = 0; col < cols; ++col)
                {
                    // count walks the store list in row-major order, so it also serves as each
                    // entry's ID.
                    entries[row, col].ID = count;
                    entries[row, col].Description = storeItems[count].Description;
                    entries[row, col].Name = storeItems[count].Name;
                    entries[row, col].Price = storeItems[count].Price;
                    entries[row, col].Texture = AssetManager.GetTexture(storeItems[count].AssetName);
                    entries[row, col].Limit = storeItems[count].Limit;

                    if (row == 0 && col == 0)
                    {
                        // Set at the first cell, before any later cell calls GetPosition, which
                        // multiplies by cellSize; a 64x64 texture with spacing (10, 10) gives
                        // 74x74 cells.
                        cellSize = new Point(entries[0, 0].Texture.Width + spacing.X, entries[0, 0].Texture.Height + spacing.Y);
                    }

                    entries[row, col].Origin = Hud.GetTextureOrigin(entries[row, col].Texture);


                    Vector2 pos = GetPosition(col, row);

                    // Cursor hit box: the texture's full size, placed so that Origin lands on the
                    // cell anchor, matching where Draw puts the icon.
                    entries[row, col].BoundingRectangle = new Rectangle(
                            (int)(pos.X - entries[row, col].Origin.X),
                            (int)(pos.Y - entries[row, col].Origin.Y),
                            entries[row, col].Texture.Width,
                            entries[row, col].Texture.Height);

                    count++;
                }
            }

            // Name, description and limit stars are stacked this far apart.
            textHeight = font.MeasureString("test").Y + 10;

            // The detail text starts from GetBottomPosition, moved left by the first entry's
            // origin and up 100 pixels.
            namePosition = GetBottomPosition();
            namePosition.X -= entries[0,0].Origin.X;
            namePosition.Y -= 100;

            descriptionPosition = namePosition;
            descriptionPosition.Y += textHeight;


            starPosition = descriptionPosition;
            starPosition.Y += textHeight;

            // Player 0's counter uses column 0 in red and player 1's uses column rows + 1 in blue;
            // any other index leaves the position at zero (then 70 up) with the default colour.
            if (playerIndex == 0)
            {
                starCountPosition = GetPosition(0, 0);
                color = Color.Red;
            }
            if (playerIndex == 1)
            {
                starCountPosition = GetPosition(rows + 1, 0);
                color = Color.Blue;
            }

            starCountPosition.Y -= 70;
            // Offset k is (-(k+1) * starWidth + 10k) / 2, so a starWidth of 20 gives -10, -15,
            // -20, -25 and -30, each star 5 pixels further left and overlapping the last.
            float starWidth = (starTexture.Width * smallStarScale);
            starPositions[0] = (new Vector2(starWidth * -1, 0)) / 2;
            starPositions[1] = (new Vector2(starWidth * -2 + 10, 0)) / 2;
            starPositions[2] = (new Vector2(starWidth * -3 + 20, 0)) / 2;
            starPositions[3] = (new Vector2(starWidth * -4 + 30, 0)) / 2;
            starPositions[4] = (new Vector2(starWidth * -5 + 40, 0)) / 2;

        }

        /// <summary>
        /// Tests every cell against the cursor on each call, so a cell stays flagged only while the
        /// cursor is over it. Select and Cancel act on the hovered cell, and both run if both fire
        /// in the same call.
        /// </summary>
        public void HandleInput(InputManager input, Cursor cursor)
        {
            for(int i = 0; i < cols; i++)
            {
                for (int j = 0; j < rows; j++)
                {
                    if (cursor.Intersects(entries[j, i].BoundingRectangle))
                    {
                        entries[j, i].IsSelected = true;

                        if (input.IsActionTriggered(Actions.Select, cursor.PlayerIndex))
                        {
                            OnSelectEntry(entries[j, i]);
                        }

                        if (input.IsActionTriggered(Actions.Cancel, cursor.PlayerIndex))
                        {
                            OnCancelEntry(entries[j, i]);
                        }

                    }
                    else
                    {
                        entries[j, i].IsSelected = false;
                    }

                }
            }

            // Summarises the flags for Draw, which shows the ready prompt only when no cell is
            // hovered.
            isSelected = IsSelected(cursor);
        }

        /// <summary>
        /// Buying needs a spare star and a level below the item's Limit. The star is taken before
        /// the switch raises the matching army level.
        /// </summary>
        void OnSelectEntry(GridEntry item)
        {
            if (stars > 0 && !IsItemFull(item))
            {
                stars--;
                // Ship[0] to Ship[3] are the Reinforcements, Medic, Supplies and Pickup ships;
                // names ending in Recovery and in Loading both change Loading.
                switch (item.Name)
                {

                    case "Health Upgrade":
                        army.Soldier.Health++;
                        break;

                    case "Ammo Upgrade":
                        army.Soldier.Ammo++;
                        break;

                    case "Meat":
                        army.Soldier.Meat++;
                        break;

                    case "Reinforcements Speed Upgrade":
                        army.Ship[0].Speed++;
                        break;

                    case "Reinforcements Capacity Upgrade":
                        army.Ship[0].Capacity++;
                        break;

                    case "Reinforcements Recovery Upgrade":
                        army.Ship[0].Loading++;
                        break;

                    case "Medic Speed Upgrade":
                        army.Ship[1].Speed++;
                        break;

                    case "Medic Capacity Upgrade":
                        army.Ship[1].Capacity++;
                        break;

                    case "Medic Loading Upgrade":
                        army.Ship[1].Loading++;
                        break;

                    case "Supplies Speed Upgrade":
                        army.Ship[2].Speed++;
                        break;

                    case "Supplies Capacity Upgrade":
                        army.Ship[2].Capacity++;
                        break;

                    case "Supplies Loading Upgrade":
                        army.Ship[2].Loading++;
                        break;

                    case "Pickup Speed Upgrade":
                        army.Ship[3].Speed++;
                        break;

                    case "Pickup Capacity Upgrade":
                        army.Ship[3].Capacity++;
                        break;

                    case "Pickup Recovery Upgrade":
                        army.Ship[3].Loading++;
                        break;

                }
            }
        }

        /// <summary>
        /// Refunds one star and lowers the matching level, but only when that level is above zero,
        /// so a level never goes negative here.
        /// </summary>
        void OnCancelEntry(GridEntry item)
        {

            if (GetCurrentLevel(item) > 0)
            {
                stars++;

                switch (item.Name)
                {

                    case "Health Upgrade":
                        army.Soldier.Health--;
                        break;

                    case "Ammo Upgrade":
                        army.Soldier.Ammo--;
                        break;

                    case "Meat":
                        army.Soldier.Meat--;
                        break;

                    case "Reinforcements Speed Upgrade":
                        army.Ship[0].Speed--;
                        break;

                    case "Reinforcements Capacity Upgrade":
                        army.Ship[0].Capacity--;
                        break;

                    case "Reinforcements Recovery Upgrade":
                        army.Ship[0].Loading--;
                        break;

                    case "Medic Speed Upgrade":
                        army.Ship[1].Speed--;
                        break;

                    case "Medic Capacity Upgrade":
                        army.Ship[1].Capacity--;
                        break;

                    case "Medic Loading Upgrade":
                        army.Ship[1].Loading--;
                        break;

                    case "Supplies Speed Upgrade":
                        army.Ship[2].Speed--;
                        break;

                    case "Supplies Capacity Upgrade":
                        army.Ship[2].Capacity--;
                        break;

                    case "Supplies Loading Upgrade":
                        army.Ship[2].Loading--;
                        break;

                    case "Pickup Speed Upgrade":
                        army.Ship[3].Speed--;
                        break;

                    case "Pickup Capacity Upgrade":
                        army.Ship[3].Capacity--;
                        break;

                    case "Pickup Recovery Upgrade":
                        army.Ship[3].Loading--;
                        break;
                }
            }
        }

        /// <summary>
        /// For each cell, draws the level stars under the icon and then the icon itself; a hovered
        /// icon pulses and shows its name, description and limit stars. After the grid come the
        /// ready prompt, when nothing is hovered, and the player's star counter.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

            for (int i = 0; i < cols; ++i)
            {
                for (int j = 0; j < rows; ++j)
                {
                    Vector2 pos = GetPosition(i, j);

                    // Shifts the level stars down from the cell anchor by the entry's origin Y.
                    pos.Y += entries[j, i].Origin.Y;

                    int current = GetCurrentLevel(entries[j, i]);

                    // One small star per level bought, placed with the five offsets from
                    // LoadContent.
                    for (int k = 0; k < current; k++)
                    {
                        spriteBatch.Draw(
                            starTexture,
                            pos + starPositions[k],
                            null, Color.White,
                            0f, Vector2.Zero,
                            smallStarScale, SpriteEffects.None, 0f);

                    }


                    if (entries[j, i].IsSelected)
                    {
                        float scale = 1;
                        double time = gameTime.TotalGameTime.TotalSeconds;
                        // sin(t * 6) + 1 runs from 0 to 2 with a period of about 1.05 s, so the
                        // scale swings between 1 and 1.5; at t = 0 it is 1.25.
                        float pulsate = (float)Math.Sin(time * 6) + 1;
                        scale = 1 + pulsate * 0.25f * 1;

                        spriteBatch.Draw(entries[j, i].Texture, GetPosition(i, j), null, Color.White,
                            0, Hud.GetTextureOrigin(entries[j, i].Texture), scale, SpriteEffects.None, 0f);





                        // The details share their positions with the ready prompt, which is drawn
                        // only when no cell is hovered, so the two never overlap.
                        spriteBatch.DrawString(font, entries[j, i].Name, namePosition, Color.Yellow);

                        spriteBatch.DrawString(font, entries[j, i].Description, descriptionPosition, Color.White);

                        starPosition = new Vector2(descriptionPosition.X, descriptionPosition.Y + textHeight);
                        // One star per possible level: stars below the current level are solid and
                        // the rest half transparent, so Limit 3 at level 1 gives one solid star
                        // and two faded.
                        for (int n = 0; n < entries[j, i].Limit; n++)
                        {
                            if (GetCurrentLevel(entries[j, i]) <= n)
                            {
                                spriteBatch.Draw(starTexture, starPosition, null, new Color(Color.White, 0.5f),
                                0, Vector2.Zero, starScale, SpriteEffects.None, 0f);
                            }
                            else
                            {
                                spriteBatch.Draw(starTexture, starPosition, null, Color.White,
                                0, Vector2.Zero, starScale, SpriteEffects.None, 0f);
                            }


                            // Steps right by the scaled star width plus a 10 pixel gap.
                            starPosition.X += (starTexture.Width * starScale) + 10;
                        }


                    }
                    else
                    {
                        spriteBatch.Draw(entries[j, i].Texture, GetPosition(i, j), null, Color.White, 0,
                            Hud.GetTextureOrigin(entries[j, i].Texture), 1, SpriteEffects.None, 0f);
                    }

                }
            }

            if (!isSelected)
            {
                spriteBatch.DrawString(font, "Press X to mark yourself READY", namePosition, Color.Yellow);
                spriteBatch.DrawString(font, "You have " + stars.ToString() + " star points left to use!", descriptionPosition, Color.White);
            }

            // The counter star takes the player colour, and the remaining count is drawn over it
            // with a shadow.
            spriteBatch.Draw(starTexture, starCountPosition, null, color, 0, Hud.GetTextureOrigin(starTexture), starScale, SpriteEffects.None, 0f);
            Hud.DrawShadowedString(spriteBatch, font, stars.ToString(), starCountPosition, Color.White, 0,
               Hud.GetTextOrigin(font, stars.ToString()), 1, SpriteEffects.None, 0f);
        }


        /// <summary>
        /// Clears every hover flag; isSelected keeps its old value until the next HandleInput.
        /// </summary>
        public void SetInActive()
        {
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                    entries[i,j].IsSelected = false;
        }

        /// <summary>
        /// True when any entry is flagged by the last HandleInput or SetInActive.
        /// </summary>
        protected bool IsSelected(Cursor cursor)
        {
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (entries[i, j].IsSelected)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Position of the cell in column 0 at row index cols - 1; with offset (100, 200), 74-pixel
        /// cells and 3 columns this is (100, 348).
        /// </summary>
        protected Vector2 GetBottomPosition()
        {
            return GetPosition(0, cols - 1);
        }

        /// <summary>
        /// Takes the column first, then the row. Column 2, row 1 with 74x74 cells and offset (100,
        /// 200) gives (248, 274).
        /// </summary>
        public Vector2 GetPosition(int col, int row)
        {
            return new Vector2(col * cellSize.X + offset.X, row * cellSize.Y + offset.Y);
        }








        /// <summary>
        /// The item returns the level from the current player's army
        /// </summary>
        protected int GetCurrentLevel(GridEntry item)
        {
            // Names must match the store data exactly, and the same strings appear in
            // OnSelectEntry and OnCancelEntry.
            switch (item.Name)
            {
                case "Health Upgrade":
                    return army.Soldier.Health;

                case "Ammo Upgrade":
                    return army.Soldier.Ammo;

                case "Meat":
                    return army.Soldier.Meat;

                case "Reinforcements Speed Upgrade":
                    return army.Ship[0].Speed;

                case "Reinforcements Capacity Upgrade":
                    return army.Ship[0].Capacity;

                case "Reinforcements Recovery Upgrade":
                    return army.Ship[0].Loading;

                case "Medic Speed Upgrade":
                    return army.Ship[1].Speed;

                case "Medic Capacity Upgrade":
                    return army.Ship[1].Capacity;

                case "Medic Loading Upgrade":
                    return army.Ship[1].Loading;

                case "Supplies Speed Upgrade":
                    return army.Ship[2].Speed;

                case "Supplies Capacity Upgrade":
                    return army.Ship[2].Capacity;

                case "Supplies Loading Upgrade":
                    return army.Ship[2].Loading;

                case "Pickup Speed Upgrade":
                    return army.Ship[3].Speed;

                case "Pickup Capacity Upgrade":
                    return army.Ship[3].Capacity;

                case "Pickup Recovery Upgrade":
                    return army.Ship[3].Loading;

                // Unknown names report level 0, so Draw shows no level stars for them.
                default:
                    return 0;
            }             
        }

        /// <summary>
        /// A Limit of 0 or less makes the item always full, so it can never be bought.
        /// </summary>
        private bool IsItemFull(GridEntry item)
        {
            if (GetCurrentLevel(item) >= item.Limit)
                return true;

            return false;
        }
    }
}
