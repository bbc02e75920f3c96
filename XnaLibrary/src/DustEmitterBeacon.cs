using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// A column of dust puffs that marks a spot, such as where the tutorial's cursor starts. Puffs
    /// are made only while HasStarted is set; each one rises, swells and thins out over its life.
    /// FadeShrinkAll sends every puff alive away quickly.
    /// </summary>
    public class DustEmitterBeacon
    {
        #region Fields

        /// <summary>
        /// One puff of dust.
        /// </summary>
        class Puff
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public float Age;
            public float Life;
            public float Size;
            public float Rotation;

            /// <summary>
            /// Seconds left of a FadeShrinkAll; 0 while the puff lives normally.
            /// </summary>
            public float FadeLeft;
            public float FadeAlpha;
            public float FadeSize;
        }

        const float minLife = 1.5f;
        const float maxLife = 2.5f;
        const float fadeShrinkTime = 0.5f;

        /// <summary>
        /// How much a puff's size grows per second.
        /// </summary>
        const float growth = 0.4f;

        Texture2D texture;
        Vector2 textureOrigin;

        int maxPuffs;
        Rectangle area;

        float spawnInterval;
        float spawnTimer;

        List<Puff> puffs = new List<Puff>();

        #endregion

        #region Properties

        /// <summary>
        /// Whether new puffs are made.
        /// </summary>
        public bool HasStarted { get; set; }

        #endregion

        #region Initialization

        /// <summary>
        /// Up to maxPuffs puffs rising from a width by height area whose top-left corner is
        /// topLeft.
        /// </summary>
        public DustEmitterBeacon(ContentManager content, int maxPuffs, int width, int height, Vector2 topLeft)
        {
            texture = content.Load<Texture2D>("Textures/Effects/dust");
            textureOrigin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            this.maxPuffs = maxPuffs;
            area = new Rectangle((int)topLeft.X, (int)topLeft.Y, width, height);

            spawnInterval = (minLife + maxLife) / 2f / maxPuffs;
        }

        #endregion

        #region Methods

        /// <summary>
        /// True while puffs are being made or any is still visible.
        /// </summary>
        public bool IsActive()
        {
            return HasStarted || puffs.Count > 0;
        }

        /// <summary>
        /// Every puff alive fades and shrinks to nothing within half a second. Puffs made later
        /// live normally.
        /// </summary>
        public void FadeShrinkAll()
        {
            foreach (Puff puff in puffs)
            {
                if (puff.FadeLeft <= 0f)
                {
                    puff.FadeAlpha = Alpha(puff);
                    puff.FadeSize = puff.Size;
                    puff.FadeLeft = fadeShrinkTime;
                }
            }
        }

        /// <summary>
        /// Fades in over the first fifth of the life and out over the last two fifths.
        /// </summary>
        float Alpha(Puff puff)
        {
            if (puff.FadeLeft > 0f)
            {
                return puff.FadeAlpha * puff.FadeLeft / fadeShrinkTime;
            }

            float progress = puff.Age / puff.Life;
            return Math.Min(progress / 0.2f, 1f) * Math.Min((1f - progress) / 0.4f, 1f) * 0.8f;
        }

        #endregion

        #region Update and Draw

        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            for (int i = puffs.Count - 1; i >= 0; i--)
            {
                Puff puff = puffs[i];

                puff.Position += puff.Velocity * elapsed;

                if (puff.FadeLeft > 0f)
                {
                    puff.FadeLeft -= elapsed;
                    puff.Size = puff.FadeSize * Math.Max(puff.FadeLeft, 0f) / fadeShrinkTime;

                    if (puff.FadeLeft <= 0f)
                    {
                        puffs.RemoveAt(i);
                    }
                }
                else
                {
                    puff.Age += elapsed;
                    puff.Size += growth * elapsed;

                    if (puff.Age >= puff.Life)
                    {
                        puffs.RemoveAt(i);
                    }
                }
            }

            if (HasStarted)
            {
                spawnTimer += elapsed;

                while (spawnTimer >= spawnInterval)
                {
                    spawnTimer -= spawnInterval;

                    if (puffs.Count < maxPuffs)
                    {
                        puffs.Add(NewPuff());
                    }
                }
            }
        }

        /// <summary>
        /// A puff somewhere along the bottom half of the area, drifting up and a little sideways.
        /// </summary>
        Puff NewPuff()
        {
            Random random = Helper.Random;
            Puff puff = new Puff();

            puff.Position = new Vector2(area.X + (float)random.NextDouble() * area.Width,
                                        area.Y + area.Height * (0.5f + (float)random.NextDouble() * 0.5f));
            puff.Velocity = new Vector2((float)(random.NextDouble() - 0.5) * 20f,
                                        -area.Height / 2f / maxLife - (float)random.NextDouble() * 10f);
            puff.Life = MathHelper.Lerp(minLife, maxLife, (float)random.NextDouble());
            puff.Size = MathHelper.Lerp(0.4f, 0.8f, (float)random.NextDouble());
            puff.Rotation = (float)random.NextDouble() * MathHelper.TwoPi;

            return puff;
        }

        /// <summary>
        /// Draws the puffs; call between Begin and End.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Puff puff in puffs)
            {
                spriteBatch.Draw(texture, puff.Position, null, Color.White * Alpha(puff), puff.Rotation,
                    textureOrigin, puff.Size, SpriteEffects.None, 0f);
            }
        }

        #endregion
    }
}
