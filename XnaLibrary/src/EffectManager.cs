using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    /// <summary>
    /// The battle's world effects, in level coordinates:
    /// - Desert: patches of dust lie over the level; the cursor (and RemoveDust) sweeps them away.
    /// - Beach: waves lap at the bottom edge of the level (DrawWaves).
    /// - Smoke rises from the base of every zone the cavemen hold outright.
    /// - Puffs trail the cursor while it moves, and a ring of sparks in the pterodactyl's colour
    ///   bursts from it when A, B, X or Y is pressed.
    /// The screen sets the public fields every frame before Update.
    /// </summary>
    public class EffectManager
    {
        #region Fields

        /// <summary>
        /// A short-lived puff: smoke, trail or spark.
        /// </summary>
        class Particle
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public float Age;
            public float Life;
            public float Size;
            public float Growth;
            public Color Color;
        }

        /// <summary>
        /// A patch of dust; once swept it fades out.
        /// </summary>
        class Dust
        {
            public Vector2 Position;
            public float Size;
            public float Rotation;
            public float Alpha;
            public bool Removed;
        }

        /// <summary>
        /// One dust patch per square of this many pixels of level.
        /// </summary>
        const int dustSpacing = 256;

        /// <summary>
        /// How near a patch the cursor must pass to sweep it away.
        /// </summary>
        const float dustRadius = 80f;

        /// <summary>
        /// Seconds a swept patch takes to fade out.
        /// </summary>
        const float dustFadeTime = 0.5f;

        /// <summary>
        /// Seconds between two smoke puffs from a held base.
        /// </summary>
        const float smokeInterval = 0.25f;

        const int sparksPerBurst = 12;

        const int waveRows = 2;

        /// <summary>
        /// Top-left corner of the visible part of the level.
        /// </summary>
        public Vector2 camPosition;

        /// <summary>
        /// The player's cursor in level coordinates.
        /// </summary>
        public Vector2 cursorPosition;

        /// <summary>
        /// This frame's time.
        /// </summary>
        public GameTime gameTime;

        /// <summary>
        /// The player's game pad as it was on the last frame.
        /// </summary>
        public GamePadState oldGamePadState;

        /// <summary>
        /// Camera zoom: 1 shows the level at full size.
        /// </summary>
        public float scale;

        Point levelSize;
        List<Vector2> basePositions;

        /// <summary>
        /// Round, soft-edged and white; made here, so it takes any colour.
        /// </summary>
        Texture2D puffTexture;
        Texture2D dustTexture;
        Texture2D waveTexture;

        /// <summary>
        /// Laid on the first Update of a Desert level; null until then.
        /// </summary>
        List<Dust> dust;

        List<Particle> particles = new List<Particle>();
        float[] smokeTimers;

        Vector2 lastCursorPosition;
        GamePadState lastOldGamePadState;

        /// <summary>
        /// Seconds since the battle began, for the waves.
        /// </summary>
        float time;

        #endregion

        #region Initialization

        /// <summary>
        /// Effects for a level of levelSize pixels whose zones have their bases at basePositions.
        /// </summary>
        public EffectManager(ContentManager content, GraphicsDevice graphicsDevice, Point levelSize,
                             List<Vector2> basePositions)
        {
            this.levelSize = levelSize;
            this.basePositions = basePositions;
            smokeTimers = new float[basePositions.Count];
            scale = 1f;

            dustTexture = content.Load<Texture2D>("Textures/Effects/dust");
            waveTexture = content.Load<Texture2D>("Textures/Effects/wave");
            puffTexture = CreatePuffTexture(graphicsDevice, 32);
        }

        /// <summary>
        /// A white disc whose alpha falls off from the middle to the rim, premultiplied.
        /// </summary>
        static Texture2D CreatePuffTexture(GraphicsDevice graphicsDevice, int size)
        {
            Texture2D texture = new Texture2D(graphicsDevice, size, size);
            Color[] data = new Color[size * size];
            float radius = size / 2f;

            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    float distance = Vector2.Distance(new Vector2(x + 0.5f, y + 0.5f), new Vector2(radius));
                    float alpha = MathHelper.Clamp(1f - distance / radius, 0f, 1f);
                    data[y * size + x] = Color.White * (alpha * alpha);
                }
            }

            texture.SetData(data);
            return texture;
        }

        /// <summary>
        /// Spreads the dust evenly over the level, one patch somewhere in each square, from a
        /// random seeded with the level id, so a level always has the same dust.
        /// </summary>
        void LayDust(int levelId)
        {
            Random random = new Random(levelId);
            dust = new List<Dust>();

            for (int y = 0; y + dustSpacing <= levelSize.Y; y += dustSpacing)
            {
                for (int x = 0; x + dustSpacing <= levelSize.X; x += dustSpacing)
                {
                    Dust patch = new Dust();
                    patch.Position = new Vector2(x + (float)random.NextDouble() * dustSpacing,
                                                 y + (float)random.NextDouble() * dustSpacing);
                    patch.Size = MathHelper.Lerp(1.5f, 2.5f, (float)random.NextDouble());
                    patch.Rotation = (float)random.NextDouble() * MathHelper.TwoPi;
                    patch.Alpha = 0.7f;
                    dust.Add(patch);
                }
            }
        }

        #endregion

        #region Dust

        /// <summary>
        /// Sweeps away the dust near position.
        /// </summary>
        public void RemoveDust(Vector2 position)
        {
            if (dust == null)
            {
                return;
            }

            foreach (Dust patch in dust)
            {
                if (Vector2.Distance(patch.Position, position) < dustRadius)
                {
                    patch.Removed = true;
                }
            }
        }

        /// <summary>
        /// True once dust has been laid and every patch swept away.
        /// </summary>
        public bool HasRemovedAllDust()
        {
            if (dust == null)
            {
                return false;
            }

            foreach (Dust patch in dust)
            {
                if (!patch.Removed)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Update

        /// <summary>
        /// Advances the effects of level levelId in world (World.ToString()). hasControl holds, per
        /// zone in the order of the base positions, whether the cavemen hold it outright.
        /// </summary>
        public void Update(int levelId, string world, List<bool> hasControl)
        {
            // Nothing moves until the screen has handed over a frame's time.
            if (gameTime == null)
            {
                return;
            }

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            time += elapsed;

            if (world == "Desert" && dust == null)
            {
                LayDust(levelId);
            }

            // The cursor sweeps dust and leaves puffs only while it moves.
            if (cursorPosition != lastCursorPosition)
            {
                RemoveDust(cursorPosition);
                AddTrail(cursorPosition);
                lastCursorPosition = cursorPosition;
            }

            for (int i = 0; i < hasControl.Count; i++)
            {
                if (hasControl[i])
                {
                    smokeTimers[i] += elapsed;

                    while (smokeTimers[i] >= smokeInterval)
                    {
                        smokeTimers[i] -= smokeInterval;
                        AddSmoke(basePositions[i]);
                    }
                }
            }

            UpdateBursts();

            if (dust != null)
            {
                foreach (Dust patch in dust)
                {
                    if (patch.Removed && patch.Alpha > 0f)
                    {
                        patch.Alpha = Math.Max(patch.Alpha - elapsed / dustFadeTime, 0f);
                    }
                }
            }

            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle particle = particles[i];

                particle.Age += elapsed;
                particle.Position += particle.Velocity * elapsed;
                particle.Size += particle.Growth * elapsed;

                if (particle.Age >= particle.Life)
                {
                    particles.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Bursts for the face buttons that went down between the last two pad states handed
        /// over, in the colour of the pterodactyl each one sends.
        /// </summary>
        void UpdateBursts()
        {
            if (IsNewPress(Buttons.A)) AddBurst(cursorPosition, Color.LimeGreen);
            if (IsNewPress(Buttons.B)) AddBurst(cursorPosition, Color.Red);
            if (IsNewPress(Buttons.X)) AddBurst(cursorPosition, Color.DodgerBlue);
            if (IsNewPress(Buttons.Y)) AddBurst(cursorPosition, Color.Yellow);

            lastOldGamePadState = oldGamePadState;
        }

        bool IsNewPress(Buttons button)
        {
            return oldGamePadState.IsButtonDown(button) && lastOldGamePadState.IsButtonUp(button);
        }

        void AddTrail(Vector2 position)
        {
            Particle particle = new Particle();
            particle.Position = position;
            particle.Life = 0.4f;
            particle.Size = 0.8f;
            particle.Growth = -1.5f;
            particle.Color = Color.White * 0.6f;
            particles.Add(particle);
        }

        void AddSmoke(Vector2 position)
        {
            Random random = Helper.Random;

            Particle particle = new Particle();
            particle.Position = position;
            particle.Velocity = new Vector2((float)(random.NextDouble() - 0.5) * 20f, -40f);
            particle.Life = 2f;
            particle.Size = 0.8f;
            particle.Growth = 1f;
            particle.Color = Color.Gray * 0.6f;
            particles.Add(particle);
        }

        void AddBurst(Vector2 position, Color color)
        {
            for (int i = 0; i < sparksPerBurst; i++)
            {
                float angle = MathHelper.TwoPi * i / sparksPerBurst;

                Particle particle = new Particle();
                particle.Position = position;
                particle.Velocity = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * 150f;
                particle.Life = 0.5f;
                particle.Size = 0.5f;
                particle.Growth = -0.8f;
                particle.Color = color;
                particles.Add(particle);
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the waves along the bottom of the level, behind everything else of the screen's
        /// back-to-front batch in level coordinates.
        /// </summary>
        public void DrawWaves(SpriteBatch spriteBatch)
        {
            for (int row = 0; row < waveRows; row++)
            {
                // Each row rolls in and out, the second half a swell behind the first.
                float swell = (float)Math.Sin(time * 1.5f + row * MathHelper.Pi);
                float y = levelSize.Y - waveTexture.Height * (row + 1) + swell * 10f;
                float x = -waveTexture.Width / 2f * row + swell * 15f;
                Color color = Color.White * (0.7f - row * 0.2f);

                for (; x < levelSize.X; x += waveTexture.Width)
                {
                    spriteBatch.Draw(waveTexture, new Vector2(x, y), null, color, 0f, Vector2.Zero, 1f,
                        SpriteEffects.None, 0.99f);
                }
            }
        }

        /// <summary>
        /// Draws the dust (on the Desert) and the puffs, in a SpriteBatch pass of its own that
        /// follows camPosition and scale. Call outside Begin and End.
        /// </summary>
        public void DrawAll(SpriteBatch spriteBatch, int levelId, string world)
        {
            Matrix view = Matrix.CreateTranslation(-camPosition.X, -camPosition.Y, 0f) *
                          Matrix.CreateScale(scale, scale, 1f);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, view);

            if (world == "Desert" && dust != null)
            {
                Vector2 dustOrigin = new Vector2(dustTexture.Width / 2f, dustTexture.Height / 2f);

                foreach (Dust patch in dust)
                {
                    if (patch.Alpha > 0f)
                    {
                        spriteBatch.Draw(dustTexture, patch.Position, null, Color.White * patch.Alpha, patch.Rotation,
                            dustOrigin, patch.Size, SpriteEffects.None, 0f);
                    }
                }
            }

            Vector2 puffOrigin = new Vector2(puffTexture.Width / 2f, puffTexture.Height / 2f);

            foreach (Particle particle in particles)
            {
                float fade = 1f - particle.Age / particle.Life;

                spriteBatch.Draw(puffTexture, particle.Position, null, particle.Color * fade, 0f, puffOrigin,
                    particle.Size, SpriteEffects.None, 0f);
            }

            spriteBatch.End();
        }

        #endregion
    }
}
