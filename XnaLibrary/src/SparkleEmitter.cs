using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// Twinkling stars that rise over a rectangle, e.g. a results slab after a perfect win. Up to
    /// a fixed number of sparkles are alive at once; each one grows in, spins, rises and shrinks
    /// out again over its life.
    /// </summary>
    public class SparkleEmitter
    {
        #region Fields

        /// <summary>
        /// One star.
        /// </summary>
        class Sparkle
        {
            public Vector2 Offset;
            public float Speed;
            public float Age;
            public float Life;
            public float Size;
            public float Rotation;
            public float Spin;
        }

        const float minLife = 1f;
        const float maxLife = 2f;
        const float minSpeed = 20f;
        const float maxSpeed = 60f;

        Texture2D texture;
        Vector2 textureOrigin;

        int maxSparkles;
        int width;
        int height;

        /// <summary>
        /// Seconds between two new sparkles, so that the area fills up to maxSparkles over one
        /// average life.
        /// </summary>
        float spawnInterval;
        float spawnTimer;

        List<Sparkle> sparkles = new List<Sparkle>();

        #endregion

        #region Properties

        /// <summary>
        /// Centre of the area the sparkles appear in.
        /// </summary>
        public Vector2 Position { get; set; }

        #endregion

        #region Initialization

        /// <summary>
        /// maxSparkles stars over a width by height area whose top-left corner is topLeft.
        /// Position starts at the area's centre.
        /// </summary>
        public SparkleEmitter(ContentManager content, int maxSparkles, int width, int height, Vector2 topLeft)
        {
            texture = content.Load<Texture2D>("Textures/Effects/sparkle");
            textureOrigin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            this.maxSparkles = maxSparkles;
            this.width = width;
            this.height = height;

            spawnInterval = (minLife + maxLife) / 2f / maxSparkles;

            Position = topLeft + new Vector2(width / 2f, height / 2f);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Ages and moves the sparkles, drops those whose life is over and starts new ones while
        /// fewer than the maximum are alive.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            for (int i = sparkles.Count - 1; i >= 0; i--)
            {
                Sparkle sparkle = sparkles[i];

                sparkle.Age += elapsed;
                sparkle.Offset.Y -= sparkle.Speed * elapsed;
                sparkle.Rotation += sparkle.Spin * elapsed;

                if (sparkle.Age >= sparkle.Life)
                {
                    sparkles.RemoveAt(i);
                }
            }

            spawnTimer += elapsed;

            while (spawnTimer >= spawnInterval)
            {
                spawnTimer -= spawnInterval;

                if (sparkles.Count < maxSparkles)
                {
                    sparkles.Add(NewSparkle());
                }
            }
        }

        Sparkle NewSparkle()
        {
            Random random = Helper.Random;
            Sparkle sparkle = new Sparkle();

            sparkle.Offset = new Vector2((float)(random.NextDouble() - 0.5) * width,
                                         (float)(random.NextDouble() - 0.5) * height);
            sparkle.Speed = MathHelper.Lerp(minSpeed, maxSpeed, (float)random.NextDouble());
            sparkle.Life = MathHelper.Lerp(minLife, maxLife, (float)random.NextDouble());
            sparkle.Size = MathHelper.Lerp(0.5f, 1.2f, (float)random.NextDouble());
            sparkle.Rotation = (float)random.NextDouble() * MathHelper.TwoPi;
            sparkle.Spin = MathHelper.Lerp(-MathHelper.Pi, MathHelper.Pi, (float)random.NextDouble());

            return sparkle;
        }

        /// <summary>
        /// Draws the sparkles around Position; call between Begin and End.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Sparkle sparkle in sparkles)
            {
                // Grows in and shrinks out: 0 at birth and death, 1 half way.
                float twinkle = (float)Math.Sin(MathHelper.Pi * sparkle.Age / sparkle.Life);

                spriteBatch.Draw(texture, Position + sparkle.Offset, null, Color.White * twinkle,
                    sparkle.Rotation, textureOrigin, sparkle.Size * twinkle, SpriteEffects.None, 0f);
            }
        }

        #endregion
    }
}
