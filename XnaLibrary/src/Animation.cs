using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// A sprite strip: FrameCount frames of equal width side by side in one texture, played in a
    /// loop at FramesPerSecond. Built in code with Load, or read by the content pipeline as part of
    /// a SoldierAnimation, in which case the texture is fetched through AssetManager the first time
    /// it is needed.
    /// </summary>
    public class Animation
    {
        #region Fields

        Texture2D texture;

        int frame;

        float totalElapsed;

        #endregion

        #region Properties

        /// <summary>
        /// Asset name of the strip texture, e.g. "Textures/Characters/caveman_standing".
        /// </summary>
        public string TextureName { get; set; }

        /// <summary>
        /// Number of frames in the strip.
        /// </summary>
        public int FrameCount { get; set; }

        /// <summary>
        /// Playback rate; a strip of 12 frames at 12 frames per second loops once a second.
        /// </summary>
        public int FramesPerSecond { get; set; }

        /// <summary>
        /// Point of a frame, in pixels from its top-left corner, that is placed on the draw
        /// position.
        /// </summary>
        public Vector2 Origin { get; set; }

        /// <summary>
        /// Rotation in radians.
        /// </summary>
        public float Rotation { get; set; }

        /// <summary>
        /// Scale used by the draws that take no scale of their own.
        /// </summary>
        public float Scale { get; set; }

        /// <summary>
        /// Layer depth the frame is drawn at.
        /// </summary>
        public float Depth { get; set; }

        /// <summary>
        /// The strip texture.
        /// </summary>
        [ContentSerializerIgnore]
        public Texture2D Texture
        {
            get
            {
                if (texture == null && TextureName != null)
                {
                    texture = AssetManager.GetTexture(TextureName);
                }
                return texture;
            }
            set { texture = value; }
        }

        /// <summary>
        /// Width of one frame.
        /// </summary>
        public int Width
        {
            get { return Texture.Width / FrameCount; }
        }

        /// <summary>
        /// Height of one frame (the strip's height).
        /// </summary>
        public int Height
        {
            get { return Texture.Height; }
        }

        #endregion

        #region Initialization

        public Animation()
        {
            Scale = 1f;
        }

        public Animation(Vector2 origin, float rotation, float scale, float depth)
        {
            Origin = origin;
            Rotation = rotation;
            Scale = scale;
            Depth = depth;
        }

        /// <summary>
        /// A copy of animation that plays on its own from the copied frame.
        /// </summary>
        public Animation(Animation animation)
        {
            Clone(animation);
        }

        /// <summary>
        /// Takes over everything of animation: strip, rate, drawing settings and the current
        /// frame.
        /// </summary>
        public void Clone(Animation animation)
        {
            TextureName = animation.TextureName;
            FrameCount = animation.FrameCount;
            FramesPerSecond = animation.FramesPerSecond;
            Origin = animation.Origin;
            Rotation = animation.Rotation;
            Scale = animation.Scale;
            Depth = animation.Depth;
            texture = animation.texture;
            frame = animation.frame;
            totalElapsed = animation.totalElapsed;
        }

        /// <summary>
        /// Loads the strip asset and starts again from the first frame.
        /// </summary>
        public void Load(ContentManager content, string asset, int frameCount, int framesPerSecond)
        {
            TextureName = asset;
            texture = content.Load<Texture2D>(asset);
            FrameCount = frameCount;
            FramesPerSecond = framesPerSecond;
            frame = 0;
            totalElapsed = 0f;
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Advances the animation by elapsed seconds, wrapping to the first frame after the last.
        /// </summary>
        public void UpdateFrame(float elapsed)
        {
            float timePerFrame = 1f / FramesPerSecond;

            totalElapsed += elapsed;

            while (totalElapsed >= timePerFrame)
            {
                frame = (frame + 1) % FrameCount;
                totalElapsed -= timePerFrame;
            }
        }

        /// <summary>
        /// Draws the current frame in white with the stored origin, rotation and scale.
        /// </summary>
        public void DrawFrame(SpriteBatch batch, Vector2 position)
        {
            Draw(batch, position, Origin, SpriteEffects.None, Color.White, Scale);
        }

        /// <summary>
        /// Draws the current frame at scale.
        /// </summary>
        public void DrawFrame(SpriteBatch batch, Vector2 position, SpriteEffects effects, float scale)
        {
            Draw(batch, position, Origin, effects, Color.White, scale);
        }

        /// <summary>
        /// Draws the current frame faded by alpha (0 to 255).
        /// </summary>
        public void DrawFrame(SpriteBatch batch, Vector2 position, SpriteEffects effects, byte alpha)
        {
            Draw(batch, position, Origin, effects, Color.White * (alpha / 255f), Scale);
        }

        /// <summary>
        /// Draws the current frame around origin instead of the stored one, faded by alpha (0 to
        /// 255).
        /// </summary>
        public void DrawFrame(SpriteBatch batch, Vector2 position, Vector2 origin, SpriteEffects effects, byte alpha)
        {
            Draw(batch, position, origin, effects, Color.White * (alpha / 255f), Scale);
        }

        /// <summary>
        /// Draws the current frame tinted with color at scale, faded further by alpha: 0 is
        /// invisible, 1 and above leave the colour as it is (so a byte alpha such as Color.A keeps
        /// it unless it is 0).
        /// </summary>
        public void DrawFrame(SpriteBatch batch, Vector2 position, SpriteEffects effects, Color color,
                              float alpha, float scale)
        {
            Color tint = color * MathHelper.Clamp(alpha, 0f, 1f);
            Draw(batch, position, Origin, effects, tint, scale);
        }

        void Draw(SpriteBatch batch, Vector2 position, Vector2 origin, SpriteEffects effects, Color color,
                  float scale)
        {
            int width = Width;
            Rectangle source = new Rectangle(frame * width, 0, width, Height);

            batch.Draw(Texture, position, source, color, Rotation, origin, scale, effects, Depth);
        }

        #endregion
    }
}
