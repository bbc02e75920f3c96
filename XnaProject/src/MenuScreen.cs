/*
 * Provides the shared behaviour of popup and full menus: a list of entries that a mouse-style
 * cursor selects by hovering, gamepad buttons that fire select, cancel, next and back hooks, and
 * drawing of the entries under a centred title. Each frame, HandleInput moves the cursors and sets
 * selectedEntry from the first entry the cursor overlaps, Update passes that selection to every
 * entry, and Draw stacks the entries down the screen. The two cursors are static, so every menu
 * screen shares them and keeps their positions. LoadContent must run before input or drawing,
 * because it creates the cursors and fonts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XnaLibrary;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace XnaProject
{
    abstract class MenuScreen : GameScreen
    {


        /// <summary>
        /// Entry order fixes both the index selectedEntry refers to and the top-to-bottom drawing
        /// order; subclasses fill it through MenuEntries.
        /// </summary>
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        protected IList<MenuEntry> MenuEntries { get { return menuEntries; } }

        /// <summary>
        /// Filled from the shared Fonts class in LoadContent, so these are null until the screen
        /// has loaded.
        /// </summary>
        protected SpriteFont sfSmall;
        protected SpriteFont sfMedium;
        protected SpriteFont sfLarge;
        protected SpriteFont resultFont;


        /// <summary>
        /// Menu Variables
        /// </summary>
        #region Variables
        string menuTitle;
        #endregion

        #region Cursor Variables
        /// <summary>
        /// Static, so it is shared by every MenuScreen instance and created only once across
        /// screens.
        /// </summary>
        protected static Cursor cursor;
        protected static Cursor cursorP2;
        /// <summary>
        /// Minus one means no entry is under the cursor; the A button is ignored while it stays
        /// negative.
        /// </summary>
        protected int selectedEntry = -1;
        /// <summary>
        /// The rectangle passed to each cursor's HandleInput, sized to a 1280 by 720 screen.
        /// </summary>
        protected Rectangle bounds  = new Rectangle(0, 0, 1280, 720);
      
        #endregion
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;


            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            /// Determines whether a Bloom effect should appear after the 
            /// screen has loaded. Useful for menu screens, which do 
            /// not need to appear to bloom.
            if (ScreenManager != null)
            {
                // Bloom is switched off only when a ScreenManager is already set; LoadContent does
                // it again after the screen is attached.
                ScreenManager.bloom.Visible = false;
            }
        }
        #region LoadContent
        /// <summary>
        /// Loads menu content when the content manager is invoked.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            // A cursor with a texture is reused, keeping the position it had on the previous menu
            // screen.
            if (cursor.Texture == null)
            {
                cursor = new Cursor(content, Hud.Center);
                // Places the new cursor 150 pixels below the top centre, near the first menu
                // entry.
                Vector2 p = Hud.TopCenter;
                p.Y += 150;
                cursor.SetPosition(p);
                cursor.ControllingPlayer = (int)ControllingPlayer;
            }

            if (cursorP2.Texture == null)
            {
                Vector2 p = Hud.TopCenter;
                // The second cursor is built at the top centre with its own texture and blue tint,
                // then moved down 150 and hidden until something shows it.
                cursorP2 = new Cursor(content, p, 
                    @"Textures/Icons/CursorAlien", Color.Blue);
                p.Y += 150;
                cursorP2.SetPosition(p);
                cursorP2.IsVisible = false;
            }

            sfSmall = Fonts.SmalFont;
            sfMedium = Fonts.MediumFont;
            sfLarge = Fonts.BigFont;
            resultFont = Fonts.ResultFont;
            
            base.LoadContent();
            if (ScreenManager != null)
            {
                ScreenManager.bloom.Visible = false;
            }
        }

        #endregion


        public override void HandleInput(InputManager input)
        {
            HandleCursorInput(input);
            HandleCursorP2Input(input);

            // Reading Value requires a controlling player to be set; a null ControllingPlayer
            // throws here.
            PlayerIndex playerIndex = ControllingPlayer.Value;

           
                  // Fallback to Buttons
                if (input.IsButtonPressed(ControllingPlayer, Buttons.A) &&
                                   selectedEntry >= 0)
                {
                    // Fires only while a hover selection exists, and it takes priority over B in
                    // the same frame.
                    OnSelectEntry(selectedEntry, playerIndex);
                }
                else if (input.IsButtonPressed(ControllingPlayer, Buttons.B))
                {
                    OnCancel(playerIndex);
                }

                // Start and Back are checked on their own, so either can fire in the same frame as
                // A or B.
                if (input.IsButtonPressed(ControllingPlayer, Buttons.Start))
                {
                    OnNextEntry(playerIndex);

                }
                if (input.IsButtonPressed(ControllingPlayer, Buttons.Back))
                {
                    OnBack(playerIndex);
                }

        }

        /// <summary>
        /// Handles mouse cursor interaction with menu entries.
        /// </summary>

        protected void HandleCursorInput(InputManager input)
        {

            cursor.HandleInput(input, bounds);
            /// Invokes the intersects function of the Cursor class.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                if(cursor.Intersects(menuEntries[i].BoundingRectangle))
                {
                    selectedEntry = i;

                    return;
                }
                else
                {
                    selectedEntry = -1;
                }

            }
        }
        protected void HandleCursorP2Input(InputManager input)
        {
            // Only moves the second cursor; it never changes selectedEntry.
            cursorP2.HandleInput(input, bounds);
        }

        /// <summary>
        /// Handles the cursor interaction with the menu text. Takes a cursor as a parameter.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="cursor"></param>
        protected void HandleCursorInput(InputManager input, Cursor cursor)
        {

            cursor.HandleInput(input, bounds);
            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (cursor.Intersects(menuEntries[i].BoundingRectangle))
                {
                    selectedEntry = i;

                    return;
                }
                else
                {
                    selectedEntry = -1;
                }

            }
        }
        /// <summary>
        /// Handles button interaction with the menu text.
        /// </summary>
        /// <param name="input"></param>
        private void HandleButtonInput(InputManager input)
        {
            // Wraps around: moving up from entry 0 in a three-entry menu gives 2, and moving down
            // from 2 gives 0.
            if (input.IsMenuUp(ControllingPlayer))
            {
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            if (input.IsMenuDown(ControllingPlayer))
            {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }
        }

        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            // HandleInput only calls this with selectedEntry as entryIndex, so both name the same
            // entry; that entry raises its own Selected event.
            menuEntries[selectedEntry].OnSelectEntry(playerIndex);
        }

        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            // Cancel, next and back all close the screen unless a subclass overrides them.
            ExitScreen();
        }
        protected virtual void OnNextEntry(PlayerIndex playerIndex)
        {
            ExitScreen();
        }
        protected virtual void OnBack(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Applies bloom preset 5 on every update, overriding any settings another screen left.
            ScreenManager.bloom.Settings = XnaProject.BloomPostprocess.BloomSettings.PresetSettings[5];


            for (int i = 0; i < menuEntries.Count; i++)
            {
                // An entry counts as selected only while this screen is active, so covered menus
                // show no highlight.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            Vector2 position = new Vector2(100, 150);

            // Squaring gives ease-in movement: at TransitionPosition 0.5 the offset is 0.25,
            // shifting entries 64 pixels left while transitioning on, or 128 pixels right
            // otherwise.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            spriteBatch.Begin();

            
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, position, isSelected, gameTime);

                // Each entry's height pushes the next one down, starting from a Y of 150.
                position.Y += menuEntry.GetHeight(this);
            }

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle titleSafeArea = viewport.TitleSafeArea;
            Vector2 titleSafePosition = new Vector2(
                titleSafeArea.X + titleSafeArea.Width / 2f,
                titleSafeArea.Y + titleSafeArea.Height / 2f);


            // The title is centred horizontally in the title-safe area at a fixed height of 150.
            Vector2 titlePosition = new Vector2(titleSafePosition.X, 150.0f);
            // Half the unscaled string size used as origin centres the text on titlePosition; the
            // origin scales with the 1.25 factor, so it stays centred.
            Vector2 titleOrigin = Fonts.TitleFont.MeasureString(menuTitle) / 2;
            Color titleColor = Color.White * (TransitionAlpha / 255f);
            // The black copy drawn 3 pixels down and right first forms a drop shadow beneath the
            // white title.
            Vector2 dropShadowPositionTitle = new Vector2(titlePosition.X + 3, titlePosition.Y + 3);
            Color dropShadowColorTitle = new Color(Color.Black, TransitionAlpha);
            float titleScale = 1.25f;
            if (IsActive)
            {
                spriteBatch.DrawString(Fonts.TitleFont, menuTitle, dropShadowPositionTitle, dropShadowColorTitle, 0.0f, titleOrigin, titleScale, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(Fonts.TitleFont, menuTitle, titlePosition, titleColor, 0.0f, titleOrigin, titleScale, SpriteEffects.None, 0.0f);
            }

            // Cursors are drawn last, in the same batch, so they appear over the entries and
            // title.
            cursor.Draw(spriteBatch);
            cursorP2.Draw(spriteBatch);
            spriteBatch.End();

        }
        public static PlayerIndex GetPlayerIndex(string gamerTag)
        {
                // Checks player slots One through Four in order and returns the first signed-in
                // gamer whose gamertag matches exactly.
                for (PlayerIndex i =
            PlayerIndex.One; i <= PlayerIndex.Four; i++)
                {
                    SignedInGamer gamer = Gamer.SignedInGamers[i];

                    if ((gamer != null) && (gamer.Gamertag == gamerTag))
                    {
                        return gamer.PlayerIndex;
                    }
                }
            
            // An unmatched or signed-out gamertag falls back to player one rather than failing.
            return PlayerIndex.One;
        }


        /// <summary>
        /// Returns the menu entry that matches the specified text.
        /// </summary>
        /// <param name="text">The text of the menu entry to find</param>
        /// <returns>Returns the found menu entry.
        ///		If the menu doesn't contain the entry, this returns null.</returns>
        public MenuEntry GetMenuEntry(string text)
        {
            // Returns the first entry with matching text, so with duplicate texts later entries
            // are never found.
            for (int i = 0; i < MenuEntries.Count; i++)
                if (MenuEntries[i].Text == text)
                    return MenuEntries[i];

            return null;
        }

        /// <summary>
        /// Checks whether or not the provided gamer can buy the game.
        /// </summary>
        /// <returns>True if the player can but the game.  False otherwise.</returns>
        protected bool CanPlayerBuyGame(PlayerIndex player)
        {
            if (GamerCanBuy(player))
                return true;

            // The message box opens asynchronously; the method returns false at once without
            // waiting for it, and the callback only closes the box.
            Guide.BeginShowMessageBox(player,
                 "Purchase Game",
                  "To purchase, you must be signed in to a gamer profile with game purchasing privileges.",
                  new string[] { "Cancel"},
                  0,
                  MessageBoxIcon.Warning,
                  delegate(IAsyncResult result)
                  {
                      Guide.EndShowMessageBox(result);
                  },
                  null);

            return false;
        }

        private bool GamerCanBuy(PlayerIndex player)
        {
            // Purchasing needs all three: a signed-in gamer in that slot, a Live sign-in and the
            // purchase-content privilege; any missing one gives false.
            SignedInGamer gamer = Gamer.SignedInGamers[player];
            if (gamer == null)
                return false;

            if (!gamer.IsSignedInToLive)
                return false;

            if (!gamer.Privileges.AllowPurchaseContent)
                return false;

            return true;
        }
    }
}
