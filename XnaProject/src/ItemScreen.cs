/*
 * Lays out a menu as a grid of item tiles. LoadContent builds one ItemEntry per menu entry from
 * its texture and places them row by row into a rows by cols array. Each frame the cursor is
 * tested against the tiles' bounding rectangles to find the highlighted tile, and pressing A over
 * a filled tile forwards the choice to the entry at the same index in menuEntries. Derived screens
 * must set rows and cols and fill menuEntries before LoadContent, because the arrays are sized and
 * filled there. Back or B removes the screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using XnaLibrary;


namespace XnaProject
{
    internal abstract class ItemScreen :  MenuScreen
    {
        #region Fields & Properties

        
        /// <summary>
        /// Pixel offset of the grid's top-left cell from the screen origin.
        /// </summary>
        protected float xOffset = 500, yOffset = 200;
        /// <summary>
        /// Every tile occupies one imgWidth by imgHeight cell; GetPosition and the grid size
        /// properties use these.
        /// </summary>
        protected int imgWidth = 100, imgHeight = 100;

        protected SpriteFont menuFont;
        protected SpriteFont smallFont;
        protected SpriteFont mediumFont;
        protected SpriteFont largeFont;


        protected Texture2D buttonATexture, buttonBTexture, buttonStartTexture;
                
        /// <summary>
        /// Grid dimensions stay zero until a derived class sets them, in which case LoadContent
        /// builds empty arrays.
        /// </summary>
        protected int rows, cols;
        protected float GetGridWidth { get { return imgWidth * cols; } }
        protected float GetGridHeight { get { return imgHeight * rows; } }
        Rectangle screenBounds;

        protected List<ItemEntry> menuEntries = new List<ItemEntry>();
        protected IList<ItemEntry> MenuEntries { get { return menuEntries; } }
        /// <summary>
        /// currentRow and currentCol form a pad cursor that SetEntry turns into a row-major index.
        /// </summary>
        protected int currentRow = 0, currentCol = 0;
        int lastRow, lastCol, lastColRow;
        protected int count = 0;
        /// <summary>
        /// Cells past the last menu entry stay null, and every loop over the grid checks for that.
        /// </summary>
        protected ItemEntry[,] itemEntries;
        protected int[,] selected;
        /// <summary>
        /// A value of -1 means no tile is highlighted.
        /// </summary>
        protected int selectedEntry = -1;
        protected ItemEntry[,] ItemEntries { get { return itemEntries; } }

        protected string menuTitle;

        Texture2D backgroundTexture;

        /// <summary>
        /// Position in menuEntries reached while filling the grid.
        /// </summary>
        int index;

        #endregion

        #region Initialization

        /// <summary>
        /// Passes an empty title to MenuScreen and keeps the real one here; an empty menuTitle also
        /// switches Draw to the background-and-shifted-tiles layout.
        /// </summary>
        public ItemScreen(string menuTitle)
            : base("")
        {
            this.menuTitle = menuTitle;
            
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        #endregion

        #region Load Content

        public override void LoadContent()
        {
            // Both arrays take their size from rows and cols as they stand at this call.
            itemEntries = new ItemEntry[rows, cols];
            selected = new int[rows, cols];

            // Screen-sized rectangle handed to the cursor's input handling each frame.
            screenBounds = new Rectangle(0, 0, Hud.Viewport.Width, Hud.Viewport.Height);

            ContentManager content = ScreenManager.Game.Content;

            menuFont = Fonts.MenuFont;
            smallFont = Fonts.DescriptionFont;
            mediumFont = Fonts.MediumFont;
            largeFont = Fonts.BigFont;

            buttonATexture = AssetManager.GetTexture(@"Textures/Icons/button_a");
            buttonBTexture = AssetManager.GetTexture(@"Textures/Icons/button_b");
            buttonStartTexture = AssetManager.GetTexture(@"Textures/Icons/button_start");
            backgroundTexture = AssetManager.GetTexture(@"Textures/Store");

            // count is captured once here; entries added to menuEntries later get no tile and
            // cannot be selected.
            count = menuEntries.Count;
                        
            lastRow = rows -1;
            lastCol = cols -1;

            //Loading some tamplate configather
            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < cols; x++)
                {
                    // Cells fill in row-major order: with 3 columns and 4 entries, entries 0 to 2
                    // fill row 0 and entry 3 lands at row 1, column 0, leaving the rest of row 1
                    // null. While lastColRow is still zero, each empty cell on the last row stores
                    // its column minus one.
                    if (index<count)
                    {
                        selected[y, x] = 0;//last altered

                        // The tile takes only the entry's texture; selection is routed back to
                        // menuEntries by index.
                        itemEntries[y, x] = new ItemEntry(menuEntries[index].Texture);
                        index++;
                    }
                    else
                        if (
                            y == lastRow &&
                            itemEntries[y, x] == null &&
                            lastColRow == 0
                        )
                        lastColRow = x-1;
                }
            }

            base.LoadContent();
        }

        #endregion

        #region InputSystem

        public override void HandleInput(InputManager input)
        {            
            // The cursor is updated before the hit test so the test sees this frame's position.
            MenuScreen.cursor.HandleInput(input, screenBounds);

            HandleInputCursor(input);

            // Reading Value throws InvalidOperationException when ControllingPlayer is null, so
            // this screen needs a controlling player.
            PlayerIndex playerIndex = ControllingPlayer.Value;

            // Leave the screen if the back button is pressed
            if(input.IsButtonPressed(ControllingPlayer, Buttons.Back ))
            {
                // Back and B both end in RemoveScreen, with no transition.
                OnBack(ControllingPlayer.Value);
            }

            if (input.IsButtonPressed(ControllingPlayer, Buttons.B))
            {
                OnCancel(ControllingPlayer.Value);
            }
        }

        private void HandleInputCursor(InputManager input)
        {
            // Scans every cell in row-major index order; the first non-null tile under the cursor
            // wins and stops the scan, and when none is hit selectedEntry ends at -1.
            for (int i = 0; i < itemEntries.Length; i++)
            {
                ItemEntry entry = GetEntry(i);
                if(entry != null && MenuScreen.cursor.Intersects(entry.BoundingRectangle)){
                    selectedEntry = i;
                    break;
                }
                else
                    selectedEntry = -1;
            }

            // The check against count keeps the index inside menuEntries.
            if (selectedEntry >= 0 &&
                input.IsButtonPressed(ControllingPlayer, Buttons.A)&&
                selectedEntry<count
            )
            {
                OnSelectEntry(selectedEntry, (PlayerIndex)ControllingPlayer);
            }
        }

        private void HandleInputButtons(InputManager input)
        {
            // Each direction moves the pad cursor one step and wraps at the edges: left from
            // column 0 goes to lastCol, down from the last row returns to row 0.
            if (input.IsButtonPressed(ControllingPlayer, Buttons.DPadLeft))
            {
                currentCol--;
                if (currentCol < 0)
                {
                    currentCol = lastCol;
                }
            }

            if (input.IsActionTriggered(Actions.MenuRight, PlayerIndex.One))
            {
                currentCol++;
                if (currentCol >= cols)
                {
                    currentCol = 0;
                }
            }

            if (input.IsActionTriggered(Actions.MenuUp, PlayerIndex.One))
            {
                currentRow--;
                if (currentRow < 0)
                {
                    currentRow = lastRow;
                }

            }

            if (input.IsActionTriggered(Actions.MenuDown, PlayerIndex.One))
            {
                currentRow++;
                if (currentRow >= rows)
                {
                    currentRow = 0;
                }
            }
        }

        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            // Looks up menuEntries by the field selectedEntry, which is the same value
            // HandleInputCursor passes as entryIndex.
            menuEntries[selectedEntry].OnSelectEntry(playerIndex);
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            ScreenManager.RemoveScreen(this);
        }

        protected override void OnBack(PlayerIndex playerIndex)
        {
            ScreenManager.RemoveScreen(this);
        }

        #endregion

        #region Draw System

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // A tile is passed as selected only while the screen is active and the cursor overlaps
            // its rectangle.
            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < cols; x++)
                {
                    bool isSelected = false;
                    if (IsActive && itemEntries[y, x] != null)
                    {
                        if (MenuScreen.cursor.Intersects(itemEntries[y, x].BoundingRectangle))
                            isSelected = true;
                    }

                    if(itemEntries[y,x]!= null)
                        itemEntries[y, x].Update(this, isSelected, gameTime);
                }
            }

            // selectedEntry is recalculated from currentRow and currentCol here, replacing the
            // value found by the cursor scan.
            SetEntry();
            InputManager.ResetMousePosition();

        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            Vector2 position = new Vector2(100, 150);

            // Squaring TransitionPosition eases the slide: halfway through a transition the factor
            // is 0.25, an offset of 64 pixels left on transition-on or 128 pixels right otherwise.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            spriteBatch.Begin();

            // An empty title selects the store layout: the full-screen background is drawn and
            // every tile is shifted 50 pixels left and 25 up.
            if (menuTitle == "")
            {
                spriteBatch.Draw(backgroundTexture, Vector2.Zero, Color.White);
            }

            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < cols; x++)
                {
                    if (itemEntries[y, x] != null)
                    {
                        ItemEntry entry = itemEntries[y, x];

                        bool isSelected = false;
                        // Each tile's position comes from its cell; column 2, row 1 lands at (700,
                        // 300) with the default 100-pixel cells and 500/200 offsets.
                        position = GetPosition(x, y);

                        if (menuTitle == "")
                        {
                            position.X -= 50;
                            position.Y -= 25;
                        }

                        if (IsActive)
                        {
                            if (MenuScreen.cursor.Intersects(entry.BoundingRectangle))
                                isSelected = true;
                        }

                        entry.Draw(this, position, isSelected, gameTime);
                    }
                }
            }

            // Copies grid positions back onto menuEntries so each entry's Position matches its
            // tile; an entry with no cell gets Vector2.Zero.
            for (int i = 0; i < menuEntries.Count; i++)
            {

                menuEntries[i].Position = GetPosition(i);
            }

            Vector2 titlePosition = new Vector2(Hud.TopCenter.X, Hud.TopCenter.Y + 70);
            // Using half the measured size as the origin centers the title on titlePosition.
            Vector2 titleOrigin =ScreenManager.Font.MeasureString(menuTitle) /2f;
            // Scales white by TransitionAlpha over 255; an alpha of 128 gives about half opacity.
            Color titleColor = new Color(255, 255, 255) * (TransitionAlpha / 255f);
            float titleScale = 1.25f;

            Hud.DrawShadowedString(spriteBatch, ScreenManager.Font, menuTitle, titlePosition, titleColor, 0f, titleOrigin, titleScale, SpriteEffects.None, 0);

            spriteBatch.End();
        }

        /// <summary>
        /// Converts a column and row to the cell's top-left pixel position.
        /// </summary>
        public Vector2 GetPosition(int x, int y)
        {
            return new Vector2(x * imgWidth + xOffset, y * imgHeight + yOffset);
        }

        /// <summary>
        /// Linear search for the cell whose row-major index equals i; Vector2.Zero comes back when
        /// i is outside the grid.
        /// </summary>
        public Vector2 GetPosition(int i)
        {
            Vector2 position = Vector2.Zero;

            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < cols; x++)
                {
                    if (GetEntry(y, x) == i)
                    {
                        position = GetPosition(x, y);
                    }
                }
            }

            return position;
        }

        /// <summary>
        /// Row-major index of the pad cursor; row 1, column 2 with 3 columns gives 5.
        /// </summary>
        public void SetEntry()
        {
            selectedEntry = currentCol + currentRow * cols;

            
        }

        public int GetEntry(int row, int col)
        {
            // The result is row * cols + column; with 4 columns, row 1 column 3 gives 7.
            return col + row * cols;
        }

        /// <summary>
        /// Same search as GetPosition, returning the tile, or null for indexes outside the grid and
        /// for unfilled cells.
        /// </summary>
        public ItemEntry GetEntry(int i)
        {
            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < cols; x++)
                {
                    if (GetEntry(y, x) == i)
                    {
                        return ItemEntries[y, x];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The A icon sits at the title-safe width minus 60, minus two icon widths, plus 10, and
        /// 100 pixels above the safe height; with width 1152 and a 40-pixel icon that is x 1022.
        /// The text ends three icon widths before that width, 20 pixels lower.
        /// </summary>
        protected void SetButtonA(SpriteBatch spriteBatch, string message)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            int titleSafeWitdh = viewport.TitleSafeArea.Width;
            int titleSafeHeight = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Height;
            int positionY = 20;
            int marginButton = 60;

            float textWitdh = mediumFont.MeasureString(message).X;

            spriteBatch.Draw(buttonATexture, new Vector2(titleSafeWitdh  - marginButton-buttonATexture.Width*2+10, titleSafeHeight-100), Color.White);
            spriteBatch.DrawString(mediumFont, message, new Vector2(titleSafeWitdh - textWitdh-buttonATexture.Width*3, titleSafeHeight - 100 + positionY), Color.White);
        }

        /// <summary>
        /// Mirrors the A prompt on the left of the title-safe area: the icon sits one icon width
        /// past a 60-pixel margin, and the text starts three icon widths plus 10 in.
        /// </summary>
        protected void SetButtonB(SpriteBatch spriteBatch, string message)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 titleSafeArea = new Vector2(viewport.TitleSafeArea.X, ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Y);
            int titleSafeWitdh = viewport.TitleSafeArea.Width;
            int titleSafeHeight = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Height;
            int positionY = 20;
            int marginButton = 60;

            float textWitdh = mediumFont.MeasureString(message).X;            

            spriteBatch.Draw(buttonBTexture, new Vector2(titleSafeArea.X +marginButton+ buttonBTexture.Width, titleSafeHeight - 100), Color.White);
            spriteBatch.DrawString(mediumFont, message, new Vector2(titleSafeArea.X + buttonBTexture.Width*3+10, titleSafeHeight - 100 + positionY), Color.White);
        }

        /// <summary>
        /// Same layout as the B prompt, but the Start icon sits 15 pixels lower, at the safe height
        /// minus 85, while its text stays at minus 80.
        /// </summary>
        protected void SetButtonStart(SpriteBatch spriteBatch, string message)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 titleSafeArea = new Vector2(viewport.TitleSafeArea.X, ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Y);
            int titleSafeWitdh = viewport.TitleSafeArea.Width;
            int titleSafeHeight = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Height;
            int positionY = 20;
            int marginButton = 60;

            float textWitdh = mediumFont.MeasureString(message).X;

            spriteBatch.Draw(buttonStartTexture, new Vector2(titleSafeArea.X + marginButton + buttonStartTexture.Width, titleSafeHeight - 85), Color.White);
            spriteBatch.DrawString(mediumFont, message, new Vector2(titleSafeArea.X + buttonStartTexture.Width*3 +10, titleSafeHeight - 100 + positionY), Color.White);
        }
        #endregion
    }
}
