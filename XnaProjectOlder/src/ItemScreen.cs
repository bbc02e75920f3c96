/*
 * Lays out a screen's menu entries as a grid of item images. The pointer cursor can hover over an
 * item and pick it, and the grid is drawn with a title and button hints. LoadContent copies each
 * entry's texture into a new grid cell in row-major order, so cell (row, col) stands for menu
 * entry col + row * cols, and the list must be filled before it runs. Update and Draw walk the
 * same grid and decide hover by intersecting the cursor with each cell's bounds. HandleInput maps
 * the cursor to an index and passes selections to the matching menu entry, while back and cancel
 * remove the screen from the manager.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using XnaLibrary;
#endregion

namespace XnaProject
{

    #region ItemScreen

    //-----------------------------------------------------------------------------
    /// <summary>
    /// Base class for screens that show their menu entries as a grid of items.
    /// Subclasses fill the menu entries and can override the protected
    /// handlers to add custom behavior.
    /// </summary>
    internal abstract class ItemScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// Pixel origin of the grid and size of one cell; GetPosition places cell (col, row) at col
        /// * imgWidth + xOffset, row * imgHeight + yOffset.
        /// </summary>
        protected float xOffset = 500;
        protected float yOffset = 200;
        protected int imgWidth = 100;
        protected int imgHeight = 100;

        // The menu items
        protected List<ItemEntry> menuEntries = new List<ItemEntry>();


        // The selected menu items
        protected int selectedEntry = -1;

        // The menu fonts
        protected SpriteFont menuFont;
        protected SpriteFont smallFont;
        protected SpriteFont mediumFont;
        protected SpriteFont largeFont;



        // The menu textures
        protected Texture2D buttonATexture;
        protected Texture2D buttonBTexture;
        protected Texture2D buttonStartTexture;

        // The menu grid
        protected int rows = 4;
        /// <summary>
        /// Together with rows, read in LoadContent to size the grid arrays, so a subclass must set
        /// both before then; 4 by 4 gives 16 cells.
        /// </summary>
        protected int cols = 4;

        /// <summary>
        /// Full viewport rectangle, built in LoadContent and passed to the cursor's input handling
        /// each frame.
        /// </summary>
        private Rectangle screenBounds;

        protected int currentRow = 0;
        protected int currentCol = 0;

        /// <summary>
        /// Highest row and column indices, used as the wrap targets when the grid position moves
        /// past the top or left edge.
        /// </summary>
        private int lastRow;
        private int lastCol;
        private int lastColRow;

        /// <summary>
        /// Number of menu entries captured at load; cells beyond it stay null and a selection at or
        /// above it is ignored.
        /// </summary>
        protected int count = 0;
        protected ItemEntry[,] itemEntries;
        protected int[,] selected;

        protected string menuTitle;

        private Texture2D backgroundTexture;
        /// <summary>
        /// Running position in menuEntries while LoadContent fills the grid; as a field it is not
        /// reset at the start of that method.
        /// </summary>
        private int index;

        #endregion

        #region Initialization

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Constructor.
        /// </summary>
        public ItemScreen(string menuTitle)
            : base("")
        {
            // The base gets an empty title while this screen keeps and draws its own; an empty
            // title also turns on the background and the item offset in Draw.
            this.menuTitle = menuTitle;

            // Set Transition Onsets
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        
        }


        //-----------------------------------------------------------------------------
        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
            // set up the grid 
            itemEntries = new ItemEntry[rows, cols];
            // Both arrays are sized from rows and cols as they stand now, so changing those later
            // does not resize the grid.
            selected = new int[rows, cols];

            screenBounds = new Rectangle(0, 0, Hud.Viewport.Width, Hud.Viewport.Height);

            ContentManager content = ScreenManager.Game.Content;

            // load the fonts
            menuFont = Fonts.MenuFont;
            smallFont = Fonts.DescriptionFont;
            mediumFont = Fonts.MediumFont;
            largeFont = Fonts.BigFont;

            // load the textures
            buttonATexture = AssetManager.GetTexture("Textures/Icons/button_a");
            buttonBTexture = AssetManager.GetTexture("Textures/Icons/button_b");
            buttonStartTexture = AssetManager.GetTexture("Textures/Icons/button_start");
            backgroundTexture = AssetManager.GetTexture("Textures/Store");

            // Snapshot of the entry count; entries added after this point get no grid cell.
            count = menuEntries.Count;

            lastRow = rows - 1;
            lastCol = cols - 1;

            // set up array in the correct order
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {

                    // Cells are filled row by row until the entries run out: with 6 entries on a 4
                    // by 4 grid, row 0 holds entries 0-3, row 1 cols 0-1 hold 4 and 5, and the
                    // other ten cells stay null.
                    if (index < count)
                    {
                        selected[row, col] = 0;
                        itemEntries[row, col] = new ItemEntry(menuEntries[index].Texture);
                        index++;
                    }

                    else if (row == lastRow && itemEntries[row, col] == null && lastColRow == 0)
                    {
                        lastColRow = col - 1;
                    }
                }
            }





            base.LoadContent();
        }


        #endregion

        #region Handle Input


        //-----------------------------------------------------------------------------
        /// <summary>
        /// Responds to user input, changing the selected entry and accepting or
        /// cancelling the menu.
        /// </summary>
        public override void HandleInput(InputManager input)
        {
            // The cursor is updated first so the hit test that follows uses its newest position.
            cursor.HandleInput(input, screenBounds);
            HandleInputCursor(input);

            if (input.IsGamePadBackTriggered((int)ControllingPlayer))
                OnBack(ControllingPlayer.Value);

            if (input.IsGamePadBackTriggered((int)ControllingPlayer))
                OnCancel(ControllingPlayer.Value);
        }

        private void HandleInputCursor(InputManager input)
        {
            // Scans every cell index from 0 to rows*cols - 1, and GetEntry(i) maps each index back
            // to its cell. The first filled cell under the cursor wins. Each index checked without
            // a hit resets selectedEntry to -1, so it ends at -1 when nothing is under the cursor.
            for (int i = 0; i < itemEntries.Length; i++)
            {
                if (GetEntry(i) != null && cursor.Intersects(GetEntry(i).BoundingRectangle))
                {
                    selectedEntry = i;
                    break;
                }

                selectedEntry = -1;
            }

            // A selection needs a hit, a triggered select action and an index below count, so
            // empty cells never reach OnSelectEntry.
            if (selectedEntry >= 0 && input.IsActionTriggered(Actions.MenuSelect) && selectedEntry < count)
                OnSelectEntry(selectedEntry, (PlayerIndex)ControllingPlayer);
                
            if (input.IsActionTriggered(Actions.MenuCancel))
                OnCancel(ControllingPlayer.Value);
        }

        /// <summary>
        /// Moves the grid position one step for each triggered direction, wrapping at every edge.
        /// On a 4-column grid, moving left from col 0 goes to col 3, and moving down from the last
        /// row goes to row 0. Empty cells can be reached too.
        /// </summary>
        private void HandleInputButtons(InputManager input)
        {
            //move current grid position being hovered
            if (input.IsActionTriggered(Actions.CursorLeft))
            {
                currentCol--;

                if (currentCol < 0)
                {
                    currentCol = lastCol;
                }
            }
            if (input.IsActionTriggered(Actions.CursorRight))
            {
                currentCol++;
                if (currentCol >= cols)
                {
                    currentCol = 0;
                }
            }
            if (input.IsActionTriggered(Actions.CursorUp))
            {
                currentRow--;
                if (currentRow < 0)
                {
                    currentRow = lastRow;
                }
            }
            if (input.IsActionTriggered(Actions.CursorDown))
            {
                currentRow++;
                if (currentRow >= rows)
                {
                    currentRow = 0;
                }
            }
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            // Dispatches to the chosen menu entry's own handler, indexed by the selectedEntry
            // field set during input handling.
            menuEntries[selectedEntry].OnSelectEntry(playerIndex);
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Handler for when the user has chosen to exit
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Exit the screen
            ScreenManager.RemoveScreen(this);
        }

        /// <summary>
        /// Leaves the screen the same way cancel does.
        /// </summary>
        protected override void OnBack(PlayerIndex playerIndex)
        {
            ScreenManager.RemoveScreen(this);
        }

        #endregion

        #region Update and Draw

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    bool hover = false;
                    // Hover is reported only while IsActive is true, and empty cells are skipped
                    // both for the test and for the update.
                    if (IsActive && itemEntries[row, col] != null && cursor.Intersects(itemEntries[row, col].BoundingRectangle))
                        hover = true;
                    if (itemEntries[row, col] != null)
                        itemEntries[row, col].Update(this, hover, gameTime);
                }
            }

            // Rebuilds selectedEntry from the grid position each frame as currentCol + currentRow
            // * cols; at row 1, col 2 on a 4-column grid that is 6.
            SetEntry();

            InputManager.ResetMousePosition();
        }


        //-----------------------------------------------------------------------------
        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            //default position
            Vector2 position = new Vector2(100, 150);

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // TransitionPosition is squared, so at 0.5 the offset is 0.25, giving 64 pixels left
            // while transitioning on and 128 pixels right otherwise.
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;


            spriteBatch.Begin();



            // Draw background
            if (menuTitle == "")
                spriteBatch.Draw(backgroundTexture, Vector2.Zero, Color.White);

            // Draw each menu entry in turn.
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    if (itemEntries[row, col] != null)
                    {
                        // test if hover has been set
                        ItemEntry entry = itemEntries[row, col];


                        bool hover = false;

                        // Each item is drawn at its own grid cell; with the default offsets, cell
                        // col 2, row 1 lands at (700, 300).
                        position = GetPosition(col, row);

                        // With an empty title, items shift up and left by (50, 25), so that same
                        // cell is drawn at (650, 275).
                        if (menuTitle == "")
                        {
                            position.X -= 50;
                            position.Y -= 25;
                        }


                        if (IsActive && cursor.Intersects(entry.BoundingRectangle))
                            hover = true;



                        entry.Draw(this, position, hover, gameTime);
                    }

                }

            }
            // Copies each entry's grid position back into the entry, so menuEntries[i] and cell i
            // share one location; GetPosition returns Vector2.Zero for an index outside the grid.
            for (int i = 0; i < menuEntries.Count; i++)
                menuEntries[i].Position = GetPosition(i);





            // Draw the menu title.
            Vector2 titlePosition = new Vector2(Hud.TopCenter.X, Hud.TopCenter.Y + 70);
            // Using half the measured size as the origin centers the title on a point 70 pixels
            // below the HUD top center.
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            // The title alpha follows the transition, so the title fades in and out with the
            // screen.
            Color titleColor = new Color(255, 255, 255, TransitionAlpha);
            float titleScale = 1.25f;


            Hud.DrawShadowedString(spriteBatch, font, menuTitle, titlePosition, titleColor, 0.0f,
                titleOrigin, titleScale, SpriteEffects.None, 0.0f);

            spriteBatch.End();

        }
        #endregion

        #region getters

        protected float GetGridWidth
        {
            get
            {
                // Total grid width in pixels, 100 * 4 = 400 with the defaults; GetGridHeight gives
                // the height the same way from rows.
                return imgWidth * cols;


            }


        }

        protected float GetGridHeight
        {
            get
            {
                return imgHeight * rows;


            }


        }

        /// <summary>
        /// Here x is the column and y the row, the reverse of the (row, col) order taken by
        /// GetEntry.
        /// </summary>
        public Vector2 GetPosition(int x, int y)
        {
            return new Vector2(x * imgWidth + xOffset, y * imgHeight + yOffset);

        }

        /// <summary>
        /// Finds the cell whose row-major index equals i by scanning the whole grid; with 4
        /// columns, i = 9 is row 2, col 1, placed at (600, 400).
        /// </summary>
        public Vector2 GetPosition(int i)
        {
            Vector2 result = Vector2.Zero;
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    if (GetEntry(row, col) == i)
                    {
                        result = GetPosition(col, row);
                    }
                }
            }
            return result;

        }

        public void SetEntry()
        {
            selectedEntry = currentCol + currentRow * cols;
        }

        public int GetEntry(int row, int col)
        {
            // This is col + row * cols, the same row-major index that LoadContent uses to fill
            // the grid. Row 2, col 1 gives 1 + 2*4 = 9.
            return col + row * cols;
        }
        /// <summary>
        /// Returns the cell at row-major index i, which is null for unfilled cells and null when i
        /// lies outside 0 to rows*cols - 1.
        /// </summary>
        public ItemEntry GetEntry(int i)
        {

            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    if (GetEntry(row, col) == i)
                    {
                        return ItemEntries[row, col];
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// Read access to the list that subclasses fill before LoadContent runs.
        /// </summary>
        protected IList<ItemEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        protected ItemEntry[,] ItemEntries
        {
            get { return itemEntries; }
        }

        #endregion


        //setButton methods, generic to all screens!
        #region buttons


        protected void SetButtonA(SpriteBatch spriteBatch, string message)
        {
            // Uses the title-safe area's width and height as the bottom-right reference and places
            // the A icon 100 pixels above that height near the right side.
            int x = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Width;
            int y = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Height;
            int textOffSetY = 20;
            int textOffSetX = 60;
            float messageWidth = mediumFont.MeasureString(message).X;
            spriteBatch.Draw(buttonATexture, new Vector2(x - textOffSetX - buttonATexture.Width * 2 + 10, y - 100), Color.White);
            // The label is right-aligned so its right edge sits at the width minus three icon
            // widths, 20 pixels below the icon's top.
            spriteBatch.DrawString(mediumFont, message, new Vector2(x - messageWidth - buttonATexture.Width * 3, y - 100 + textOffSetY), Color.White);

        }

        protected void SetButtonB(SpriteBatch spriteBatch, string message)
        {
            // Mirrors the A hint on the left side, measured from the title-safe area's left edge.
            Vector2 topLeft = new Vector2(ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.X,
                    ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Y);
            int x = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Width;
            int y = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Height;
            int textOffSetY = 20;
            int textOffSetX = 60;
            float messageWidth = mediumFont.MeasureString(message).X;
            // The icon sits at X + 60 + one icon width, and the label starts at X + three icon
            // widths + 10.
            spriteBatch.Draw(buttonBTexture, new Vector2(topLeft.X + textOffSetX + buttonBTexture.Width, y - 100), Color.White);
            spriteBatch.DrawString(mediumFont, message, new Vector2(topLeft.X + buttonBTexture.Width * 3 + 10, y - 100 + textOffSetY), Color.White);
        }

        protected void SetButtonStart(SpriteBatch spriteBatch, string message)
        {
            Vector2 topLeft = new Vector2(ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.X,
                    ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Y);
            int x = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Width;
            int y = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Height;
            int textOffSetY = 20;
            int textOffSetX = 60;
            float messageWidth = mediumFont.MeasureString(message).X;
            // The Start icon is placed at height - 85, 15 pixels lower than the other icons, while
            // its label uses the same height - 80 line as theirs.
            spriteBatch.Draw(buttonStartTexture, new Vector2(topLeft.X + textOffSetX + buttonStartTexture.Width, y - 85), Color.White);
            spriteBatch.DrawString(mediumFont, message, new Vector2(topLeft.X + buttonStartTexture.Width * 3 + 10, y - 100 + textOffSetY), Color.White);
        }

        #endregion
    }

    #endregion
}
