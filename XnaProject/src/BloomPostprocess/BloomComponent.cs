using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaProject.BloomPostprocess
{
    /// <summary>
    /// Makes the bright parts of the finished frame glow. It draws after the screens, copies the
    /// back buffer, keeps what is brighter than the threshold in a half-size target, blurs that
    /// with a few weighted offset draws and adds it back over the scene. Only SpriteBatch, render
    /// targets and blend states are used, so no effect file is needed.
    /// </summary>
    public class BloomComponent : DrawableGameComponent
    {
        #region Fields

        SpriteBatch spriteBatch;

        Texture2D sceneTexture;
        Color[] scenePixels;
        Texture2D whiteTexture;

        RenderTarget2D renderTarget1;
        RenderTarget2D renderTarget2;

        /// <summary>
        /// Keeps max(0, destination - source): subtracting the threshold from the glow image.
        /// </summary>
        static readonly BlendState subtractBlend = new BlendState
        {
            ColorBlendFunction = BlendFunction.ReverseSubtract,
            ColorSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.One,
            AlphaBlendFunction = BlendFunction.ReverseSubtract,
            AlphaSourceBlend = Blend.One,
            AlphaDestinationBlend = Blend.One,
        };

        /// <summary>
        /// Half the number of offset draws along one axis of the blur.
        /// </summary>
        const int BlurRadius = 3;

        BloomSettings settings = BloomSettings.PresetSettings[0];

        #endregion

        #region Properties

        /// <summary>
        /// The values the next frames are drawn with.
        /// </summary>
        public BloomSettings Settings
        {
            set { settings = value; }
        }

        #endregion

        public BloomComponent(Game game)
            : base(game)
        {
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            int width = pp.BackBufferWidth;
            int height = pp.BackBufferHeight;

            sceneTexture = new Texture2D(GraphicsDevice, width, height, false, SurfaceFormat.Color);
            scenePixels = new Color[width * height];

            whiteTexture = new Texture2D(GraphicsDevice, 1, 1);
            whiteTexture.SetData(new[] { Color.White });

            // The glow is worked on at half size, which also blurs it a little.
            renderTarget1 = new RenderTarget2D(GraphicsDevice, width / 2, height / 2, false, SurfaceFormat.Color, DepthFormat.None);
            renderTarget2 = new RenderTarget2D(GraphicsDevice, width / 2, height / 2, false, SurfaceFormat.Color, DepthFormat.None);
        }

        protected override void UnloadContent()
        {
            sceneTexture.Dispose();
            whiteTexture.Dispose();
            renderTarget1.Dispose();
            renderTarget2.Dispose();
        }

        public override void Draw(GameTime gameTime)
        {
            // Copy the frame the screens have drawn.
            GraphicsDevice.GetBackBufferData(scenePixels);
            sceneTexture.SetData(scenePixels);

            // Pass 1: the bright parts, scene minus threshold, into the half-size target.
            DrawFullscreen(sceneTexture, renderTarget1, BlendState.Opaque, Color.White);
            DrawFullscreen(whiteTexture, renderTarget1, subtractBlend, new Color(new Vector3(settings.BloomThreshold)), false);

            // Pass 2 and 3: blur across, then down.
            Blur(renderTarget1, renderTarget2, Vector2.UnitX);
            Blur(renderTarget2, renderTarget1, Vector2.UnitY);

            // Pass 4: the scene at its base intensity, then the glow added on top. The glow was
            // cut down by the threshold, so it is scaled back up by 1 / (1 - threshold).
            GraphicsDevice.SetRenderTarget(null);
            Viewport viewport = GraphicsDevice.Viewport;
            Rectangle screen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);
            spriteBatch.Draw(sceneTexture, screen, new Color(new Vector3(settings.BaseIntensity)));
            spriteBatch.End();

            float bloomScale = settings.BloomIntensity / Math.Max(0.05f, 1 - settings.BloomThreshold);

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, SamplerState.LinearClamp, null, null);
            // A tint cannot be brighter than white, so a stronger glow is added more than once.
            while (bloomScale > 0)
            {
                spriteBatch.Draw(renderTarget1, screen, new Color(new Vector3(Math.Min(1, bloomScale))));
                bloomScale -= 1;
            }
            spriteBatch.End();
        }

        /// <summary>
        /// Draws a texture over the whole of a target, clearing the target first unless told not to.
        /// </summary>
        void DrawFullscreen(Texture2D texture, RenderTarget2D target, BlendState blendState, Color color, bool clear = true)
        {
            GraphicsDevice.SetRenderTarget(target);
            if (clear)
                GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin(SpriteSortMode.Immediate, blendState, SamplerState.LinearClamp, null, null);
            spriteBatch.Draw(texture, new Rectangle(0, 0, target.Width, target.Height), color);
            spriteBatch.End();
        }

        /// <summary>
        /// A gaussian blur along one axis: the source is added at several offsets, each tinted by
        /// its weight, the weights adding up to one.
        /// </summary>
        void Blur(RenderTarget2D source, RenderTarget2D target, Vector2 direction)
        {
            GraphicsDevice.SetRenderTarget(target);
            GraphicsDevice.Clear(Color.Black);

            float theta = Math.Max(0.5f, settings.BlurAmount);
            float[] weights = new float[BlurRadius * 2 + 1];
            float totalWeight = 0;

            for (int i = -BlurRadius; i <= BlurRadius; i++)
            {
                weights[i + BlurRadius] = (float)Math.Exp(-(i * i) / (2 * theta * theta));
                totalWeight += weights[i + BlurRadius];
            }

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, SamplerState.LinearClamp, null, null);
            for (int i = -BlurRadius; i <= BlurRadius; i++)
            {
                // Taps spread wider as the blur amount grows.
                Vector2 offset = direction * i * theta / 2;
                float weight = weights[i + BlurRadius] / totalWeight;

                spriteBatch.Draw(source, offset, new Color(new Vector3(weight)));
            }
            spriteBatch.End();
        }
    }
}
