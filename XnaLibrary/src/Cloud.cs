using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// A cloud drifting right across the title screen's sky. Each cloud gets its own height, size
    /// and speed, and comes back in from the left after leaving the screen.
    /// </summary>
    public class Cloud
    {
        #region Fields

        /// <summary>
        /// The sky band the clouds fly in, from the top of the screen.
        /// </summary>
        const int skyHeight = 250;

        Texture2D texture;
        Vector2 position;

        /// <summary>
        /// Pixels moved per Update.
        /// </summary>
        float speed;
        float scale;

        /// <summary>
        /// Layer depth between the title's mountain layers (0.2 to 0.5) and its zones (0.9).
        /// </summary>
        float depth;

        #endregion

        #region Initialization

        public Cloud()
        {
            Random random = Helper.Random;

            position = new Vector2(random.Next(0, Hud.Viewport.Width), random.Next(0, skyHeight));
            speed = MathHelper.Lerp(0.1f, 0.5f, (float)random.NextDouble());
            scale = MathHelper.Lerp(0.6f, 1.2f, (float)random.NextDouble());
            depth = MathHelper.Lerp(0.55f, 0.85f, (float)random.NextDouble());
        }

        public void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>("Textures/Scenery/Mountains/cloud");
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Moves the cloud; once it has left on the right it starts again just off the left edge
        /// at a new height.
        /// </summary>
        public void Update()
        {
            position.X += speed;

            if (position.X > Hud.Viewport.Width)
            {
                position.X = -texture.Width * scale;
                position.Y = Helper.Random.Next(0, skyHeight);
            }
        }

        /// <summary>
        /// Draws the cloud; call between Begin and End.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, null, Color.White * 0.8f, 0f, Vector2.Zero, scale,
                SpriteEffects.None, depth);
        }

        #endregion
    }
}
