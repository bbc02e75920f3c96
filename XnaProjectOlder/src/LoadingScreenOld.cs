using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// Shows the logo, a random tip and a dancing character while the other screens exit, then adds
    /// the requested screens and removes itself.
    /// </summary>
    class LoadingScreenOld : GameScreen
    {
        #region Fields

        List<string> textList = new List<string>();
        string text;

        ContentManager content;
        bool loadingIsSlow;
        /// <summary>
        /// otherScreensAreGone is set in Draw once this is the only active screen. loading makes
        /// the hand-off in Update run once.
        /// </summary>
        bool otherScreensAreGone;
        bool loading;

        #region Additions

        // Texture for text in the background
        Texture2D logoTexture;

        GameScreen[] screensToLoad;

        Animation sprite;

        Thread loadingContentThread;


        #endregion

        #endregion

        #region Initialization

        private LoadingScreenOld(ScreenManager screenManager, bool loadingIsSlow,
                                    GameScreen[] screensToLoad)
        {
            
            this.loadingIsSlow = loadingIsSlow;

            this.screensToLoad = screensToLoad;

            // TransitionAlpha drives the tint of everything drawn here, so it fades in over half a
            // second.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);

            logoTexture = AssetManager.GetTexture("Textures/logo");
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // Create our own content manager to load stuff
            // NOTE: For some reason this has to be loaded HERE and not in
            // load/unload static methods. If we make it there, we'll get an exception
            // in the AI Menu screen.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // Get random sprite
            sprite = new Animation(GetRandomSprite());

            // Get the text list
            textList = content.Load<List<string>>("Xml/Tips");

            // Get a random index into the list
            text = textList[Helper.Random.Next(textList.Count)];

            // The body repeats the hand-off in Update: clear loaded, add screens, reset elapsed
            // time, remove this screen, set loaded, then clear the field.
            loadingContentThread = new Thread(delegate()
                {
                    // All screens that needed loading are loaded now.
                    ScreenManager.loaded = false;

                    // Add the screens to the screen manager
                    foreach (GameScreen s in screensToLoad)
                    {
                        if (s != null)
                            ScreenManager.AddScreen(s, ControllingPlayer);
                    }

                    // We don't want the game's first Update after loading to have a
                    // really long elapsed time
                    ScreenManager.Game.ResetElapsedTime();

                    // Only remove this screen when we're done
                    ScreenManager.RemoveScreen(this);

                    ScreenManager.loaded = true;

                    // No need to continue watching this thread
                    loadingContentThread = null;
                });

            loadingContentThread.Name = "Loading Thread";
            loadingContentThread.Priority = ThreadPriority.Normal;

            
        }

        /// <summary>
        /// Gets a random sprite animation
        /// </summary>
        /// <returns></returns>
        private Animation GetRandomSprite()
        {
            Animation randomSprite = new Animation();
            int rand = Helper.Random.Next(0, 4);

            // Each case loads a whole SoldierAnimation asset and keeps one dance.
            switch (rand)
            {
                case 0: randomSprite = content.Load<SoldierAnimation>("Characters/Caveman").Dance1; break;
                case 1: randomSprite = content.Load<SoldierAnimation>("Characters/Caveman").Dance2; break;
                case 2: randomSprite = content.Load<SoldierAnimation>("Characters/Alien").Dance1; break;
                case 3: randomSprite = content.Load<SoldierAnimation>("Characters/Alien").Dance2; break;
                case 4: randomSprite = content.Load<SoldierAnimation>("Characters/Elite").Dance2; break;
                default: randomSprite = content.Load<SoldierAnimation>("Characters/Caveman").Dance1; break;
            }

            return randomSprite;
        }

        /// <summary>
        /// Exits all current screens and adds a loading screen that then adds screensToLoad.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                                         PlayerIndex? controllingPlayer,
                                                         params GameScreen[] screensToLoad)
        {
            
            // exit the screens ASAP

            foreach (GameScreen screen in screenManager.GetScreens())
            {
                screen.ExitScreen();
            }

            // Create and activate the loading screen.
            LoadingScreenOld loadingScreen = new LoadingScreenOld(screenManager, loadingIsSlow, screensToLoad);

            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the loading screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Detection happens in Draw, so at least one frame of this screen is drawn before the
            // load starts.
            if (otherScreensAreGone && !loading)
            {
                // All screens that needed loading are loaded now.
                ScreenManager.loaded = false;

                // Add the screens to the screen manager
                foreach (GameScreen s in screensToLoad)
                {
                    // Null entries are skipped, so callers may pass null screens.
                    if (s != null)
                        ScreenManager.AddScreen(s, ControllingPlayer);
                }

                // We don't want the game's first Update after loading to have a
                // really long elapsed time
                ScreenManager.Game.ResetElapsedTime();

                // Only remove this screen when we're done
                ScreenManager.RemoveScreen(this);

                ScreenManager.loaded = true;

                // Set after removal so later Updates never add the screens twice.
                loading = true;
            }
                        
            // Animate sprite
            {
                float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
                // The dance keeps animating even after the screens have been handed off.
                sprite.UpdateFrame(elapsed);
            }
        }


        /// <summary>
        /// Draws the loading screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // If we are the only screen that is active, ready to load.
            if (ScreenState == XnaProject.ScreenState.Active && ScreenManager.GetScreens().Length == 1)
                otherScreensAreGone = true;

            // Nothing is drawn for quick loads, but the check above still runs every frame.
            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 halfLogoTextureSize = new Vector2(logoTexture.Width / 2, logoTexture.Height / 2);
                // Half the viewport, which is its centre: 1280x720 gives (640,360), where the logo
                // is drawn at half scale.
                Vector2 viewportCenter = new Vector2(viewport.Width / 2, viewport.Height / 2);
                // The sprite is placed on the HUD centre line, a quarter of the logo height above
                // the viewport centre. A 400-pixel logo on a 720-pixel screen gives Y 260.
                Vector2 spritePosition = new Vector2(Hud.Center.X, viewportCenter.Y - halfLogoTextureSize.Y / 2);
                Vector2 spriteOrigin = new Vector2(sprite.Width / 2, sprite.Height);
                Color tintColor = new Color(255, 255, 255, TransitionAlpha);

                spriteBatch.Begin();

                // Draw the logo in the center of the screen
                spriteBatch.Draw(logoTexture, viewportCenter, null, tintColor, 0f, halfLogoTextureSize, .5f, SpriteEffects.None, 0);

                // Draw the animated sprite
                sprite.DrawFrame(spriteBatch, spritePosition, spriteOrigin, SpriteEffects.None, TransitionAlpha);

                // Draw the tips at the bottom of the logo
                Vector2 textPosition = Hud.BottomCenter;
                // Tips sit 100 pixels above the HUD bottom centre.
                textPosition.Y -= 100;
                Fonts.DrawCenteredText(spriteBatch, Fonts.HudFont, Fonts.BreakTextIntoLines(text, 50, 2), textPosition, tintColor);

                spriteBatch.End();
            }

        }


        #endregion
    }
}
