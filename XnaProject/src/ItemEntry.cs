/*
 * Represents one image-based menu entry that eases into and out of a selected look and raises
 * Selected when chosen. The caller passes a position to Draw each frame and the entry stores it.
 * BoundingRectangle is built from that stored position, so hit tests match the last drawn spot.
 * Update advances selectionFade, which Draw uses to scale the pulse of a selected entry. Setting
 * color to red keeps it, because Draw only repaints colors other than red.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using XnaLibrary;

namespace XnaProject
{
    class ItemEntry
    {
        Texture2D texture;
        /// <summary>
        /// Runs from 0 to 1 and changes by 4 per second, so a full fade takes 0.25 seconds.
        /// </summary>
        float selectionFade;
        Vector2 position;

        public Texture2D Texture { get { return texture; } set { texture = value; } }
        public Vector2 Position { get { return position; } set { position = value; } }

        /// <summary>
        /// The box is the texture rectangle centered on the stored position. A 64 by 48 texture at
        /// (100, 100) gives a box at (68, 76), 64 by 48. It always uses the stored texture, even
        /// when the other Draw overload paints a different one.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // this is a bit of a mess, but we cant easily update the position of the
                // bounding box unless we re-create it, AND we need to delay the laying
                // out of the menus until we have some sizes, which occurs in the draw.
                return new Rectangle(
                    (int)position.X - texture.Width / 2,
                    (int)position.Y - texture.Height / 2,
                    texture.Width, texture.Height);
            }
        }

        public event EventHandler<PlayerIndexEventArgs> Selected;

        /// <summary>
        /// Raises Selected with the player index only when something has subscribed.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        public ItemEntry(Texture2D texture)
        {
            this.texture = texture;
        }

        public virtual void Update(ItemScreen screen, bool isSelected,
                                               GameTime gameTime)
        {
            // when the menu selection changes entries can notice and play a transition animation.
            float transitionSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds *
                                              4;

            // At 60 frames per second each frame adds about 0.067, so the fade reaches 1 after
            // about 15 frames.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + transitionSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - transitionSpeed, 0);
        }

        /// <summary>
        /// Overwritten by Draw on every call unless it is red, so red stays until set otherwise.
        /// </summary>
        public Color color { get; set; }

        public virtual void Draw(ItemScreen screen, Vector2 position,
                                             bool isSelected, GameTime gameTime)
        {
            this.position = position;

            if (color != Color.Red)
            {
                color = isSelected ? Color.White : Color.White * 0.5f;
            }

            // Selected entries get depth 0 and others 1.
            float layerDepth = isSelected ? 0 : 1;

            // Pulsate the size of the selected menu entry.
            double time = gameTime.TotalGameTime.TotalSeconds;
            
            float pulsate = (float)Math.Sin(time * 6) + 1;

            float scale = 1;
            if (isSelected)
            {
                // At full fade the size pulses between 1 and 1.5; partway through the fade, the
                // swing is smaller.
                scale = 1 + pulsate * 0.25f * selectionFade;
            }

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            Vector2 origin = new Vector2(texture.Width / 2, texture.Height / 2);
            spriteBatch.Draw(texture, position, null, color, 0, origin, scale, SpriteEffects.None, layerDepth);
        }

        /// <summary>
        /// Paints a texture supplied by the caller instead of the stored one, and dims unselected
        /// entries to 80% rather than 50%.
        /// </summary>
        public virtual void Draw(ItemScreen screen, Vector2 position,
                                             bool isSelected, Texture2D texture, GameTime gameTime)
        {
            this.position = position;

            if (color != Color.Red)
            {
                color = isSelected ? Color.White : Color.White * 0.8f;
            }

            float layerDepth = isSelected ? 0 : 1;

            // Pulsate the size of the selected menu entry.
            double time = gameTime.TotalGameTime.TotalSeconds;

            float pulsate = (float)Math.Sin(time * 6) + 1;

            float scale = 1;
            if (isSelected)
            {
                scale = 1 + pulsate * 0.25f * selectionFade;
            }

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            Vector2 origin = new Vector2(texture.Width / 2, texture.Height / 2);
            spriteBatch.Draw(texture, position, null, color, 0, origin, scale, SpriteEffects.None, layerDepth);
        }

        /// <summary>
        /// Reports the stored texture's height.
        /// </summary>
        public virtual int GetHeight(ItemScreen screen)
        {
            return texture.Height;
        }
    }
}
