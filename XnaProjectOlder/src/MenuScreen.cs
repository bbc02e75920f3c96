using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// A menu whose entries are picked by pointing a cursor at them. The cursors are static, so
    /// every menu screen shares them and they keep their positions between menus.
    /// </summary>
    internal abstract class MenuScreen : GameScreen
    {
        #region Fields

        //Private Fields
        private List<MenuEntry> menuEntries = new List<MenuEntry>();

        //protected fields
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        protected SpriteFont smallFont, mediumFont, bigFont, resultFont;
        /// <summary>
        /// -1 means no entry is under the cursor.
        /// </summary>
        protected int selectedEntry = -1;


        //fixed fields
        private string menuTitle;
        protected static Cursor cursor, cursorP2;

        #endregion

        #region Constructors

        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(.5f);
            TransitionOffTime = TimeSpan.FromSeconds(.5f);
            if (ScreenManager != null)
                ScreenManager.bloom.Visible = false;
        }
        #endregion

        #region Load, Draw, Update
        /// <summary>
        /// Load graphics content and set value/position of class variables
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            //Cursors Init
            if (cursor.Texture == null)
            {
                // The cursor is created only while the shared one has no texture, so later menus
                // reuse it where it was left. It starts 150 px below the top centre.
                cursor = new Cursor(content, Hud.Center);

                Vector2 pos = Hud.TopCenter;
                pos.Y = pos.Y + 150;
                cursor.SetPosition(pos);
            }

            if (cursorP2.Texture == null)
            {
                Vector2 pos = Hud.TopCenter;
                // The player two cursor starts at the same spot with its own texture and blue
                // tint, and stays hidden until something shows it.
                cursorP2 = new Cursor(content, pos, "Textures/Icons/CursorAlien", Color.Blue);

                pos.Y = pos.Y + 150;
                cursorP2.SetPosition(pos);
                cursorP2.IsVisible = false;
            }
            #region Fonts
            smallFont = Fonts.SmalFont;
            mediumFont = Fonts.MediumFont;
            bigFont = Fonts.BigFont;
            resultFont = Fonts.ResultFont;
            #endregion

            base.LoadContent();
            if(ScreenManager!=null)
              ScreenManager.bloom.Visible = false;
        }
        #endregion

        #region HandleInput
        /// <summary>
        /// Handle user input
        /// Screen activates selected entry and/or cursors
        /// </summary>
        public override void HandleInput(InputManager input)
        {
            // Locking to player one keeps the casts of ControllingPlayer below from throwing on a
            // null nullable.
            if ((null == ControllingPlayer))
            {
                ControllingPlayer = PlayerIndex.One;
            }

            // Handle cursor
            HandleCursorInput(input);
            HandleCursorP2Input(input);

            //Select the entry under the cursor
            if (input.IsActionTriggered(Actions.Select, (int)ControllingPlayer) && selectedEntry >= 0)
            {
                OnSelectEntry(selectedEntry, (PlayerIndex)ControllingPlayer);
            }
            else if (input.IsActionTriggered(Actions.PauseExit, (int)ControllingPlayer))
            {
                OnCancel((PlayerIndex)ControllingPlayer);
            }

            //Go to next entry
            if (input.IsActionTriggered(Actions.NextEntry, (int)ControllingPlayer))
            {
                OnNextEntry((PlayerIndex)ControllingPlayer);
            }

            //Back to previous screen if the back button is triggered
            if (input.IsGamePadBackTriggered((int)ControllingPlayer))
            {
                OnBack((PlayerIndex)ControllingPlayer);
            }
        }

        /// <summary>
        /// Handle player one cursor input
        /// </summary>
        /// <param name="input"></param>
        protected void HandleCursorInput(InputManager input)
        {
            // handle cursor
            cursor.HandleInput(input, Hud.Viewport.TitleSafeArea);

            // Each miss resets the selection to -1 and the first hit stops the loop, so
            // overlapping entries resolve to the lowest index. An empty list leaves selectedEntry
            // unchanged.
            for (int i = 0; i < menuEntries.Count; i++)
            {

                if (cursor.Intersects(menuEntries[i].BoundingRectangle))
                {
                    selectedEntry = i;
                    break;
                }
                selectedEntry = -1;
            }
        }

        /// <summary>
        /// Handle player two cursor input
        /// </summary>
        /// <param name="input"></param>
        protected void HandleCursorP2Input(InputManager input)
        {
            // handle cursor
            cursorP2.HandleInput(input, Hud.Viewport.TitleSafeArea);
        }

        /// <summary>
        /// Handle specified cursor
        /// </summary>
        /// <param name="input"></param>
        /// <param name="cursor"></param>
        protected void HandleCursorInput(InputManager input, Cursor cursor)
        {
            // handle cursor
            cursor.HandleInput(input, Hud.Viewport.TitleSafeArea);

            // Same hit test as above but for the given cursor. HandleInput only lets player one's
            // cursor change the selection.
            for (int i = 0; i < menuEntries.Count; i++)
            {

                if (cursor.Intersects(menuEntries[i].BoundingRectangle))
                {
                    selectedEntry = i;
                    break;
                }
                selectedEntry = -1;
            }
        }

        private void HandleButtonInput(InputManager input)
        {
            if (input.IsMenuUp(ControllingPlayer))
            {
                selectedEntry--;

                if (selectedEntry < 0)
                {
                    selectedEntry = menuEntries.Count - 1;
                }
            }

            if (input.IsMenuDown(ControllingPlayer))
            {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                {
                    selectedEntry = 0;
                }
            }
        }
        /// <summary>
        /// Activate selected entry
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[selectedEntry].OnSelectEntry(playerIndex);
        }

        /// <summary>
        /// Exit current screen
        /// </summary>
        /// <param name="playerIndex"></param>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Go to next entry
        /// </summary>
        /// <param name="playerIndex"></param>
        protected virtual void OnNextEntry(PlayerIndex playerIndex)
        {
            // By default NextEntry leaves the screen just like cancel and back. Overrides give it
            // another meaning.
            ExitScreen();
        }

        /// <summary>
        /// Come back to previous screen
        /// </summary>
        /// <param name="playerIndex"></param>
        protected virtual void OnBack(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Event-handler form that forwards to OnCancel for events carrying a PlayerIndexEventArgs.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }
        #endregion

        #region Update, Draw

        /// <summary>
        /// Updates the screen transition, the bloom settings and each menu entry.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update runs in every screen state, so this preset is reassigned each frame even
            // while hidden or exiting.
            ScreenManager.bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[5];

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Only an active screen highlights an entry, so nothing is highlighted during a
                // fade-out.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }

        /// <summary>
        /// Draws the screen --> Drawing of cursor, Highlightning of actual selected entry and printing title of screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Vector2 position = new Vector2(100, 150);

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // The squared position eases the slide. At position 0.5 the offset is 0.25: 64 px left
            // while fading in, 128 px right while fading out.
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            // Draw each menu entry in turn.
            spriteBatch.Begin();

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, position, isSelected, gameTime);

                // Entries stack downward from y 150, each advancing by its own height.
                position.Y += menuEntry.GetHeight(this);
            }

            // Draw Title
            Rectangle titleSafeArea = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea;
            Vector2 hudLocation = new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f, titleSafeArea.Y + titleSafeArea.Height / 2f);
            Vector2 centre = new Vector2(hudLocation.X, 150);
            // Half the measured size as origin centres the title on the middle of the title safe
            // area at y 150.
            Vector2 titleOrigin = Fonts.TitleFont.MeasureString(menuTitle) / 2;
            Color titleColor = new Color(Color.White, TransitionAlpha);
            Vector2 titleShadowPosition = new Vector2(centre.X + 3, centre.Y + 3);
            Color titleColorSh = new Color(Color.Black, TransitionAlpha);

            const float titleScale = 1.25f;
            // The title and its shadow, offset 3 px, are drawn only while the screen is active.
            if (IsActive)
            {
                spriteBatch.DrawString(Fonts.TitleFont, menuTitle, titleShadowPosition, titleColorSh, 0, titleOrigin, titleScale, SpriteEffects.None, 0);
                spriteBatch.DrawString(Fonts.TitleFont, menuTitle, centre, titleColor, 0, titleOrigin, titleScale, SpriteEffects.None, 0);
            }
            // Draw the Cursor
            cursor.Draw(spriteBatch);
            cursorP2.Draw(spriteBatch);

            spriteBatch.End();

        }
        #endregion
    }
}
