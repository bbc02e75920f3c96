/*
 * Runs one player's upgrade store as a grid of icons, where star points are spent to raise and
 * refunded to lower the soldier and ship stats held in an ArmyData. LoadContent must run before
 * the other methods: it fills the grid from a content list of StoreItem, sizes every cell from the
 * first icon, and fixes the text, star and star-count positions. After that, HandleInput marks the
 * entry under the cursor and applies select or cancel through OnSelectEntry and OnCancelEntry.
 * Draw reads the highlight flags and the isSelected field it leaves, and asks GetCurrentLevel for
 * each entry's level. The three name switches must list the same item names as the store asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using XnaLibrary;

namespace XnaProject
{
    class GridScreen
    {
        #region Fields

        /// <summary>
        /// Scale for the large stars in the detail row and the star-count badge.
        /// </summary>
        public const float starScale = 0.2f;
        /// <summary>
        /// Scale for the small level stars drawn under each grid icon.
        /// </summary>
        private const float smallStarScale = 0.1f;

        /// <summary>
        /// Holds the purchased levels. Every change to stars is paired with a change here, so the
        /// total stays fixed.
        /// </summary>
        ArmyData army;
        protected List<StoreItem> storeItems;
        protected string assetName;
        /// <summary>
        /// Indexed [row, col], while GetPosition takes the column first.
        /// </summary>
        protected GridEntry[,] entries;
        protected int cols;
        protected int rows;
        protected Point offset = Point.Zero;
        protected Point spacing = Point.Zero;
        protected Point cellSize;
        protected Vector2 position;
        protected int playerIndex;
        /// <summary>
        /// Offsets, relative to the bottom of an icon, for up to five small level stars.
        /// </summary>
        Vector2[] starPositions = new Vector2[5];
        SpriteFont font;
        Texture2D starTexture;
        Vector2 namePosition;
        Vector2 descriptionPosition;
        Vector2 starPosition;
        Vector2 starCountPosition;
        int smallStarTextureSize;
        Color color;
        protected bool isSelected;
        /// <summary>
        /// Unspent star points; spending decrements it and a refund increments it.
        /// </summary>
        int stars;
        float textHeight;

        public ArmyData Army { get { return army; } }
        public int Stars { get { return stars; } set { stars = value; } }

        #endregion

        #region Initialization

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
            // Cells stay empty until LoadContent fills them.
            entries = new GridEntry[rows, cols];

            army = new ArmyData();
        }

        public void LoadContent(ContentManager content)
        {
            // The asset must hold at least rows * cols items, which are taken in order.
            storeItems = content.Load<List<StoreItem>>(assetName);
            font = Fonts.StoreFont;
            starTexture = AssetManager.GetTexture("Textures/Icons/star");

            // Items are assigned row by row, so for 5 columns item 7 lands in row 1, column 2 with
            // ID 7.
            int i = 0;
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    entries[row, col].ID = i;
                    entries[row, col].Description = storeItems[i].Description;
                    entries[row, col].Name = storeItems[i].Name;
                    entries[row, col].Price = storeItems[i].Price;
                    entries[row, col].Texture = AssetManager.GetTexture(storeItems[i].AssetName);
                    entries[row, col].Limit = storeItems[i].Limit;

                    // Every cell uses the first icon's size plus spacing, so icons of other sizes
                    // still sit on this pitch. This runs before GetPosition in the same pass,
                    // which needs cellSize.
                    if (row == 0 && col == 0)
                    {
                        cellSize = new Point(entries[0, 0].Texture.Width + spacing.X, entries[0, 0].Texture.Height + spacing.Y);
                    }

                    entries[row, col].Origin = Hud.GetTextureOrigin(entries[row, col].Texture);
                    Vector2 position = GetPosition(col, row);
                    // The hit box covers the icon where Draw places it at scale 1: the grid point
                    // minus the origin passed to Draw, at the texture's full size.
                    entries[row, col].BoundingRectangle = new Rectangle((int)(position.X - entries[row, col].Origin.X), (int)(position.Y - entries[row, col].Origin.Y), entries[row, col].Texture.Width, entries[row, col].Texture.Height);
                    i++;
                }
            }

            // One line of text plus a 10-pixel gap; the name, description and star rows are
            // stacked at this step.
            textHeight = font.MeasureString("test").Y + 10;
            // The detail text sits 100 pixels above the anchor from GetBottomPosition and lines up
            // with the left edge of the first column's icons.
            namePosition = GetBottomPosition();
            namePosition.X -= entries[0, 0].Origin.X;
            namePosition.Y -= 100;

            descriptionPosition = namePosition;
            descriptionPosition.Y += textHeight;

            starPosition = descriptionPosition;
            starPosition.Y += textHeight;

            // Player 0 puts the badge over the first cell in red. Player 1 puts it in blue at
            // column rows + 1, to the right of the grid. Any other index leaves the position at
            // zero and the color at its default.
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

            // Lifts the badge 70 pixels above the top row.
            starCountPosition.Y -= 70;

            // Calculate star positions
            float width = starTexture.Width * smallStarScale;
            // Each offset is ((-(k+1)) * width + 10k) / 2. For a small star 20 pixels wide that
            // gives -10, -15, -20, -25 and -30, so the stars step left by (width - 10) / 2 and
            // overlap.
            starPositions[0] = new Vector2(width * -1, 0) / 2;
            starPositions[1] = new Vector2(width * -2 + 10, 0) / 2;
            starPositions[2] = new Vector2(width * -3 + 20, 0) / 2;
            starPositions[3] = new Vector2(width * -4 + 30, 0) / 2;
            starPositions[4] = new Vector2(width * -5 + 40, 0) / 2;
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Checks every cell against the cursor on each call. A press only reaches the cell under
        /// the cursor, and cells not under it lose their highlight.
        /// </summary>
        public void HandleInput(InputManager input, Cursor cursor)
        {
            for (int col = 0; col < cols; col++)
            {
                for (int row = 0; row < rows; row++)
                {
                    if (cursor.Intersects(entries[row, col].BoundingRectangle))
                    {
                        entries[row, col].IsSelected = true;
                        if (input.IsActionTriggered(Actions.Select, cursor.ControllingPlayer))
                        {
                            OnSelectEntry(entries[row, col]);
                        }
                        if (input.IsActionTriggered(Actions.Cancel, cursor.ControllingPlayer))
                        {
                            OnCancelEntry(entries[row, col]);
                        }
                    }
                    else entries[row, col].IsSelected = false;
                }
            }

            // Remembered so Draw can show the instructions when nothing is hovered.
            isSelected = IsSelected(cursor);
        }

        void OnSelectEntry(GridEntry item)
        {
            // A purchase needs a spare star and a level below the item's Limit. Otherwise nothing
            // changes.
            if (stars > 0 && !IsItemFull(item))
            {
                stars--;
                // Ship[0] to Ship[3] hold reinforcements, medic, supplies and pickup, in the same
                // order in all three switches.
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

        void OnCancelEntry(GridEntry item)
        {
            // Refunds only while the level is above zero, so levels and stars never go negative
            // through this path.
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

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            for (int col = 0; col < cols; col++)
            {
                for (int row = 0; row < rows; row++)
                {
                    // Small stars hang from the bottom of the icon, one per purchased level. A
                    // level above five would step past starPositions.
                    Vector2 starsPos = GetPosition(col, row) + new Vector2(0, entries[row, col].Origin.Y);
                    int current = GetCurrentLevel(entries[row, col]);

                    for (int i = 0; i < current; i++)
                    {
                        spriteBatch.Draw(starTexture, starsPos + starPositions[i], null, Color.White, 0, Vector2.Zero, smallStarScale, SpriteEffects.None, 0);
                    }

                    if (entries[row, col].IsSelected)
                    {
                        double time = gameTime.TotalGameTime.TotalSeconds;
                        // Sin plus 1 runs from 0 to 2, so the scale swings between 1 and 1.5, with
                        // a period of about 1.05 seconds.
                        float pulsate = (float)Math.Sin(time * 6) + 1;
                        float scale = 1 + pulsate * 0.25f * 1;
                        spriteBatch.Draw(entries[row, col].Texture, GetPosition(col, row), null, Color.White, 0,
                                    Hud.GetTextureOrigin(entries[row, col].Texture), scale, 0, 0);
                        spriteBatch.DrawString(font, entries[row, col].Name, namePosition, Color.Yellow);
                        spriteBatch.DrawString(font, entries[row, col].Description, descriptionPosition, Color.White);
                        // Reset on every draw, because the loop below moves it right one star at a
                        // time.
                        starPosition = new Vector2(descriptionPosition.X, descriptionPosition.Y + textHeight);

                        // Draws Limit stars. Bought levels are opaque and the rest half
                        // transparent, so a level of 2 with a limit of 4 shows two bright and two
                        // faded stars.
                        for (int i = 0; i < entries[row, col].Limit; i++)
                        {
                            if (GetCurrentLevel(entries[row, col]) <= i)
                            {
                                spriteBatch.Draw(starTexture, starPosition, null, Color.White * 0.5f, 0, Vector2.Zero, starScale, 0, 0);
                            }
                            else
                                spriteBatch.Draw(starTexture, starPosition, null, Color.White, 0, Vector2.Zero, starScale, 0, 0);

                            // Each step is one large star's width plus a 10-pixel gap.
                            starPosition.X += ((starTexture.Width * starScale) + 10);
                        }
                    }
                    else
                        spriteBatch.Draw(entries[row, col].Texture, GetPosition(col, row), null, Color.White, 0,
                                        Hud.GetTextureOrigin(entries[row, col].Texture), 1, 0, 0);
                }
            }

            // The instructions use the same slots as the name and description, so they only show
            // when no entry is hovered.
            if (!isSelected)
            {
                spriteBatch.DrawString(font, "Press X to mark yourself READY", namePosition, Color.Yellow);
                spriteBatch.DrawString(font, "You have " + stars.ToString() + " star points left to use!", descriptionPosition, Color.White);
            }

            spriteBatch.Draw(starTexture, starCountPosition, null, color, 0, Hud.GetTextureOrigin(starTexture), starScale, 0, 0);
            // The remaining star count is drawn centered on the tinted badge star.
            Hud.DrawShadowedString(spriteBatch, font, stars.ToString(), starCountPosition, Color.White, 0, Hud.GetTextOrigin(font, stars.ToString()), 1, 0, 0);
        }

        /// <summary>
        /// Clears only the entry flags. The isSelected field keeps its value until the next
        /// HandleInput.
        /// </summary>
        public void SetInActive()
        {
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    entries[row, col].IsSelected = false;
                }
            }
        }

        /// <summary>
        /// True as soon as any entry is flagged, in row-major order.
        /// </summary>
        protected bool IsSelected(Cursor cursor)
        {
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    if (entries[row, col].IsSelected)
                        return true;
                }
            }
            return false;
        }
        #endregion
        #region Position properties
        protected Vector2 GetBottomPosition()
        {
            // The anchor for the detail text: the first column, cols - 1 cells down. For the
            // store's 3 by 5 grids that is two cells below the last row, so the text sits under
            // the grid.
            return GetPosition(0, cols - 1);
        }
        /// <summary>
        /// The first argument, the column, moves along X and the second, the row, along Y.
        /// </summary>
        public Vector2 GetPosition(int col, int row)
        {
            // For example, column 2, row 1 with a cell of (100, 80) and an offset of (50, 60)
            // gives (250, 140).
            return new Vector2(col * cellSize.X + offset.X, row * cellSize.Y + offset.Y);
        }
        #endregion

        #region private functions

        /// <summary>
        /// Maps an item name to the ArmyData stat it controls. Any name not listed counts as level
        /// 0.
        /// </summary>
        protected int GetCurrentLevel(GridEntry item)
        {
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
            }
            return 0;
        }

        /// <summary>
        /// With a Limit of 0, an item counts as full at once and cannot be bought.
        /// </summary>
        bool IsItemFull(GridEntry item)
        {
            if (GetCurrentLevel(item) >= item.Limit)
                return true;
            else return false;
        }
        #endregion
    }
}
