using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// Shadows of clouds drifting over a Forest battle. The shadows are spread over the whole
    /// level, move right with the wind, each at its own speed, and come back in from the left.
    /// </summary>
    public class CloudShadows
    {
        #region Fields

        /// <summary>
        /// One shadow.
        /// </summary>
        class Shadow
        {
            public Vector2 Position;
            public float Speed;
            public float Scale;
        }

        Texture2D texture;
        Vector2 levelSize;
        List<Shadow> shadows = new List<Shadow>();

        #endregion

        #region Initialization

        /// <summary>
        /// count shadows scattered over a level of levelSize pixels.
        /// </summary>
        public CloudShadows(int count, Vector2 levelSize)
        {
            texture = AssetManager.GetTexture("Textures/Effects/cloud_shadow");
            this.levelSize = levelSize;

            Random random = Helper.Random;

            for (int i = 0; i < count; i++)
            {
                Shadow shadow = new Shadow();
                shadow.Position = new Vector2((float)random.NextDouble() * levelSize.X,
                                              (float)random.NextDouble() * levelSize.Y);
                shadow.Speed = MathHelper.Lerp(0.2f, 0.6f, (float)random.NextDouble());
                shadow.Scale = MathHelper.Lerp(0.5f, 1.5f, (float)random.NextDouble());
                shadows.Add(shadow);
            }
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Moves every shadow by its speed in pixels; a shadow that has left the level on the
        /// right starts again just off its left edge at a new height.
        /// </summary>
        public void Update()
        {
            foreach (Shadow shadow in shadows)
            {
                shadow.Position.X += shadow.Speed;

                if (shadow.Position.X > levelSize.X)
                {
                    shadow.Position.X = -texture.Width * shadow.Scale;
                    shadow.Position.Y = (float)Helper.Random.NextDouble() * levelSize.Y;
                }
            }
        }

        /// <summary>
        /// Draws the shadows in front of everything else of a back-to-front batch in world space.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Shadow shadow in shadows)
            {
                spriteBatch.Draw(texture, shadow.Position, null, Color.White * 0.25f, 0f, Vector2.Zero,
                    shadow.Scale, SpriteEffects.None, 0f);
            }
        }

        #endregion
    }
}
