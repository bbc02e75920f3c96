/*
 * A text menu item that tracks a fading selection highlight, draws itself centered with a drop
 * shadow and a pulsing scale while selected, and raises Selected when chosen. Entries built with a
 * trial description are marked unavailable: in trial mode they draw at half alpha, show the trial
 * text in place of the description and never raise Selected. Draw also stores the entry's bounding
 * rectangle, taken from the text's measured size.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using XnaLibrary;

namespace XnaProject
{
    internal class MenuEntry
    {
        Rectangle boundingRectangle = new Rectangle();
        public Rectangle BoundingRectangle
        {
            get { return boundingRectangle; }
            set { boundingRectangle = value; }
        }
        
        string text;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Kept between 0 and 1; it sets how strongly the selected entry pulses.
        /// </summary>
        float selectionFade;

        string description;
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        string trialDescription;
        public string TrialDescription
        {
            get { return trialDescription; }
            set { trialDescription = value; }
        }

        bool unAvailable;
        public bool UnAvailable
        {
            get { return unAvailable; }
            set { unAvailable = value; }
        }

        public event EventHandler<PlayerIndexEventArgs> Selected;

        public Color color;
        public Vector2 Position;

        public MenuEntry(string text)
        {
            this.text = text;
        }

        public MenuEntry(string text, string description)
        {
            this.text = text;
            this.description = description;
        }

        public MenuEntry(string text, string description, string trialDescription)
        {
            this.text = text;
            this.description = description;
            this.trialDescription = trialDescription;
            // Only this constructor marks the entry unavailable, which has an effect only while
            // Guide.IsTrialMode is true.
            this.unAvailable = true;
        }


        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // When the menu selection changes, entries gradually fade between
            // their selected and deselected appearance, rather than instantly
            // popping to the new state.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            // selectionFade moves by four times the elapsed seconds and is clamped to 0..1, so a
            // full fade takes a quarter second; at 60 frames per second each step is about 0.067.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }
        public virtual void Draw(MenuScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            this.Position = position;
            // Draw the selected entry in orange, otherwise white.
            color = isSelected ? Color.Orange : Color.White;

            // Pulsate the size of the selected menu entry.
            double time = gameTime.TotalGameTime.TotalSeconds;

            // sin plus one ranges from 0 to 2, so at full fade the scale swings between 1 and 1.1.
            float pulsate = (float)Math.Sin(time * 6) + 1;

            float scale = 1 + pulsate * 0.05f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            color = color * (screen.TransitionAlpha / 255f);

            // The color is rebuilt with alpha 0.5 through FromNonPremultiplied, which dims it.
            if (Guide.IsTrialMode && this.unAvailable == true)
            {
                color = Color.FromNonPremultiplied(new Color(color.R, color.G, color.B, 0.5f).ToVector4());
            }

            // Draw text, centered on the middle of each line.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            int heightScissor = 100;
            
            
            Vector2 origin = font.MeasureString(text) / 2;

            // X is forced to 640 whatever the caller passes and Y moves down 100, so the given
            // position only sets the vertical placement.
            position.X = 640;
            position.Y = position.Y + heightScissor;

            // Recomputed on every draw around the centered text, so the rectangle follows where
            // the text was last drawn.
            boundingRectangle = new Rectangle(
                (int)(position.X - origin.X),
                (int)(position.Y - origin.Y),
                (int)font.MeasureString(text).X,
                (int)font.MeasureString(text).Y);
                       
            DrawShadowedString(spriteBatch, font, text, position, color, origin, scale);
            if (isSelected)
            {
                // The description line goes 100 pixels above the bottom center. In trial mode an
                // unavailable entry shows its trial text, and a null or empty description draws
                // nothing.
                Vector2 descriptionPosition = Hud.BottomCenter;
                descriptionPosition.Y -= 100;
                                

                if (Guide.IsTrialMode && this.unAvailable == true)
                {
                    XnaLibrary.Hud.DrawShadowedString(spriteBatch,
                        Fonts.HudFont,
                        new Color(255, 229, 38),
                        trialDescription,
                        descriptionPosition);
                }
                else if (this.description != "" && this.description != null)
                {

                    XnaLibrary.Hud.DrawShadowedString(spriteBatch,
                        Fonts.HudFont,
                        new Color(255, 229, 38),
                        description,
                        descriptionPosition);
                }
            }
        }

        public virtual int GetHeight(MenuScreen screen)
        {
            // Height is the font's line spacing, whatever the text.
            return screen.ScreenManager.Font.LineSpacing;
        }

        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            // Nothing is raised without subscribers, and unavailable entries in trial mode ignore
            // the selection.
            if (Selected != null)
            {
                if (Guide.IsTrialMode && this.unAvailable == true)
                {
                    // if runing trial mode and is not avaliable option selected
                    // do nothing!
                }
                else
                {
                    // only select that option when we are not in that two cases
                    Selected(this, new PlayerIndexEventArgs(playerIndex));
                }
            }
        }

        void DrawShadowedString(SpriteBatch spriteBatch, SpriteFont font, string value, Vector2 position, Color color, Vector2 origin, float scale)
        {
            // The shadow is drawn first, one pixel down and right, in black with the text's alpha,
            // so the real text lands on top of it.
            spriteBatch.DrawString(font, value, position + new Vector2(1, 1), new Color(Color.Black, color.A), 0, origin, scale, 0, 0);
            spriteBatch.DrawString(font, value, position, color, 0, origin, scale, 0, 0);
        }
    }
}
