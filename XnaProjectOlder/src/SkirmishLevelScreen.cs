/*
 * Provides a menu entry that raises a Selected event carrying the PlayerIndex of the pad that
 * chose it, and the event-args type carrying that index. Each frame the menu screen calls Update
 * to ease the entry's selection highlight in or out, then Draw to lay it out, pulse and shadow its
 * text, show its description and record its bounding rectangle.
 */
#region using directives

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using XnaLibrary;

#endregion

namespace XnaProject
{
    internal class PlayerIndexEventArgs : System.EventArgs
    {
        private PlayerIndex playerIndex;

        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }

    internal class MenuEntry
    {
        private string text;
        /// <summary>
        /// Recomputed on every Draw: orange when selected, white otherwise, with the screen's
        /// transition alpha.
        /// </summary>
        public Color color;
        /// <summary>
        /// Holds the position passed to Draw before the fixed x and the 100-pixel drop are applied.
        /// </summary>
        public Vector2 Position;
        /// <summary>
        /// Selection highlight amount, kept between 0 and 1 by Update.
        /// </summary>
        private float selectionFade;
        /// <summary>
        /// Empty until the first Draw, after which it encloses the text as last drawn.
        /// </summary>
        private Rectangle boundingRectangle = new Rectangle();

        public Rectangle BoundingRectangle
        {
            get { return boundingRectangle; }
            set { boundingRectangle = value; }
        }

        private string description;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public event System.EventHandler<PlayerIndexEventArgs> Selected;

        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            // Nothing happens when no handler is attached.
            if (Selected != null) Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        public MenuEntry(string text)
        {
            this.text = text;
        }

        public MenuEntry(string text, string description)
        {
            this.text = text;
            this.description = description;
        }

        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // The fade moves 4 units per second, so the highlight goes fully on or off in a
            // quarter of a second.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
                selectionFade = System.Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = System.Math.Max(selectionFade - fadeSpeed, 0);
        }

        public virtual void Draw(MenuScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            this.Position = position;
            color = isSelected ? Color.Orange : Color.White;

            double time = gameTime.TotalGameTime.TotalSeconds;

            // pulsate swings between 0 and 2, so a fully selected entry scales between 1 and 1.1.
            float pulsate = (float)System.Math.Sin(time * 6) + 1;
            float scale = 1 + pulsate * 0.05f * selectionFade;

            color = new Color(color.R, color.G, color.B, screen.TransitionAlpha);

            ScreenManager manager = screen.ScreenManager;
            SpriteBatch spriteBatch = manager.SpriteBatch;
            SpriteFont font = manager.Font;

            int lineSpacing = 100;
            Vector2 origin = font.MeasureString(text) / 2;
            // Every entry is centred at x = 640 and drawn 100 pixels below the given position.
            position.X = 640;
            position.Y += lineSpacing;

            // The rectangle is centred on the drawn text and uses its unscaled measured size, so
            // the pulse does not change it.
            boundingRectangle = new Rectangle((int)(position.X - origin.X),
                (int)(position.Y - origin.Y), (int)font.MeasureString(text).X, (int)font.MeasureString(text).Y);

            DrawShadowedString(spriteBatch, font, text, position, color, origin, scale);

            // The description shows only for the selected entry and only when it is neither null
            // nor empty.
            if (isSelected && description != "" && description != null)
            {
                Vector2 descriptionPosition = Hud.BottomCenter;
                descriptionPosition.Y -= 100;
                Hud.DrawShadowedString(spriteBatch, Fonts.HudFont, new Color(255, 229, 38), description, descriptionPosition);
            }
        }

        public virtual int GetHeight(MenuScreen screen)
        {
            // Returns the font's line spacing, not the 100-pixel spacing Draw uses.
            return screen.ScreenManager.Font.LineSpacing;
        }

        private void DrawShadowedString(SpriteBatch spriteBatch, SpriteFont font, string value, Vector2 position, Color color, Vector2 origin, float scale)
        {
            // The shadow is drawn one pixel down and right in black, keeping the text's alpha so
            // it fades with the screen.
            spriteBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), new Color(Color.Black, color.A),
                0, origin, scale, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, value, position, color, 0, origin, scale, SpriteEffects.None, 0);
        }
    }
}
