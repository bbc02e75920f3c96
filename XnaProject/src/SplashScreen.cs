using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// The first screen: shows the logo for a moment, then loads the title screen. The title
    /// screen reads the pad of its controlling player, so player one is handed to it here.
    /// </summary>
    internal class SplashScreen : GameScreen
    {
        Texture2D logoTexture;

        /// <summary>
        /// How long the logo stays fully shown between fading in and out.
        /// </summary>
        TimeSpan remainingTime = TimeSpan.FromSeconds(1.5);

        public SplashScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            logoTexture = AssetManager.GetTexture("Textures/logo");
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The countdown runs only once the logo has faded in, and the title is loaded once.
            if (ScreenState == ScreenState.Active && !IsExiting)
            {
                remainingTime -= gameTime.ElapsedGameTime;

                if (remainingTime <= TimeSpan.Zero)
                {
                    LoadingScreen.Load(ScreenManager, false, PlayerIndex.One, new BackgroundScreen());
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Vector2 center = new Vector2(viewport.Width / 2, viewport.Height / 2);

            spriteBatch.Begin();
            spriteBatch.Draw(logoTexture, center, null, Color.White * (TransitionAlpha / 255f), 0,
                             Hud.GetTextureOrigin(logoTexture), 1, SpriteEffects.None, 0);
            spriteBatch.End();
        }
    }
}
