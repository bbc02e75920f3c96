#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace XnaProject
{
    /// <summary>
    /// Helper class represents a single entry in an ItemScreen. By default this
    /// just draws the entry texture, but it can be customized to display
    /// entries in different ways. This also provides an event that will be raised
    /// when the entry is selected.
    /// </summary>
    class ItemEntry
    {
        #region Fields

        Texture2D texture;

        float selectionFade;                // Entry selection fade, 0 - 1

        Vector2 position;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the texture of this entry.
        /// </summary>
        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        /// <summary>
        /// Gets or sets the position at which to draw this menu entry.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Gets the bounding rectangle of this menu entry.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            // The rectangle is centred on Position because Draw uses the texture centre as origin,
            // and it reflects only the last drawn position. A 64x32 texture at (100,50) gives X
            // 68, Y 34, width 64, height 32. It ignores the pulse scale and throws if the texture
            // is null.
            get { return new Rectangle((int)position.X-texture.Width/2, (int)position.Y-texture.Height/2, texture.Width, texture.Height); }
        }

        #endregion

        #region Events


        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected;


        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }


        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new entry with the specified texture.
        /// </summary>
        public ItemEntry(Texture2D texture)
        {
            this.texture = texture;
            
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(ItemScreen screen, bool isSelected,
                                               GameTime gameTime)
        {
            // The fade moves at 4 units per second, so it goes from 0 to 1 in a quarter second,
            // about 0.067 per frame at 60 fps.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        /// <summary>
        /// Red is sticky: once set, Draw leaves it alone. Any other colour is overwritten on every
        /// Draw.
        /// </summary>
        public Color color { get; set; }

        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(ItemScreen screen, Vector2 position, bool isSelected,
                                              GameTime gameTime)
        {
            this.position = position;

            if (color != Color.Red)
                color = isSelected ? Color.White : new Color(Color.White, .5f);

            // This is passed as layer depth, with selected entries at 0 and others at 1. It only
            // orders sprites when the batch sorts by depth.
            float layerDepth = isSelected ? 0 : 1;

            double time = gameTime.TotalGameTime.TotalSeconds;

            // Scale the texture to normal size when not selected and larger depending on the fade effect
            float scale = 1.0f;
            if (isSelected)
            {
                // pulsate runs from 0 to 2, so at full fade the scale pulses between 1.0 and 1.5, with a
                // period of about 1.05 seconds.
                float pulsate = (float)Math.Sin(time * 6.0f) + 1.0f;
                scale = 1.0f + pulsate * 0.25f * selectionFade;
            }

            SpriteBatch spriteBatch = screen.ScreenManager.SpriteBatch;
            SpriteFont font = screen.ScreenManager.Font;

            // Integer division rounds the origin down for odd sizes; a width of 65 gives 32.
            Vector2 imageOrigin = new Vector2(texture.Width / 2,
                                              texture.Height / 2);
            

            spriteBatch.Draw(texture, position, null, color, 0,
                         imageOrigin, scale, SpriteEffects.None, layerDepth);
            
        }



        /// <summary>
        /// This overload draws the given texture instead of the entry's own, and unselected entries
        /// use alpha .8 rather than .5. BoundingRectangle and GetHeight still use the entry's own
        /// texture.
        /// </summary>
        public virtual void Draw(ItemScreen screen, Vector2 position, bool isSelected, Texture2D texture,
                                                      GameTime gameTime)
        {
            this.position = position;

            if (color != Color.Red)
                color = isSelected ? Color.White : new Color(Color.White, .8f);

            float layerDepth = isSelected ? 0 : 1;

            double time = gameTime.TotalGameTime.TotalSeconds;

            // Scale the texture to normal size when not selected and larger depending on the fade effect
            float scale = 1.0f;
            if (isSelected)
            {
                float pulsate = (float)Math.Sin(time * 6.0f) + 1.0f;
                scale = 1.0f + pulsate * 0.25f * selectionFade;
            }

            SpriteBatch spriteBatch = screen.ScreenManager.SpriteBatch;
            SpriteFont font = screen.ScreenManager.Font;

            Vector2 imageOrigin = new Vector2(texture.Width / 2,
                                              texture.Height / 2);


            spriteBatch.Draw(texture, position, null, color, 0,
                         imageOrigin, scale, SpriteEffects.None, layerDepth);
        }
        
        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(ItemScreen screen)
        {
            // Unscaled height; the selection pulse is not included.
            return texture.Height;
        }

       

        #endregion
    }
}
