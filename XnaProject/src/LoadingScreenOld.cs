using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Threading;
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// The loading screen coordinates transitions between the menu system and the
    /// game itself. Normally one screen will transition off at the same time as
    /// the next screen is transitioning on, but for larger transitions that can
    /// take a longer time to load their data, we want the menu system to be entirely
    /// gone before we start loading the game. This is done as follows:
    /// 
    /// - Tell all the existing screens to transition off.
    /// - Activate a loading screen, which will transition on at the same time.
    /// - The loading screen watches the state of the previous screens.
    /// - When it sees they have finished transitioning off, it activates the real
    ///   next screen, which may take a long time to load its data. The loading
    ///   screen will be the only thing displayed while this load is taking place.
    /// </summary>
    class LoadingScreenOld : GameScreen
    {
        #region Fields

        string text;

        ContentManager content;
        bool loadingIsSlow;
        bool otherScreensAreGone;
        /// <summary>
        /// Set once the hand-off has run, so Update adds the screens only once.
        /// </summary>
        bool loading = false;                                           // flag to see if we're loading
        Texture2D logoTexture;

        GameScreen[] screensToLoad;

        Animation sprite;

        Thread loadingContentThread;

        List<string> textList = new List<string>();
        #endregion

        #region Initialization
        
        /// <summary>
        /// Constructor.
        /// </summary>
        private LoadingScreenOld(ScreenManager screenManager, bool loadingIsSlow,
                              GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            // Fades in over half a second.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);

            // The logo comes from AssetManager in the constructor, not from this screen's own
            // content manager.
            logoTexture = AssetManager.GetTexture("Textures/logo");
        }

        public override void LoadContent()
        {
            base.LoadContent();
            
            // A private content manager is created on the first load only, rooted at "Content" and
            // sharing the game's services.
            if (content == null)                                        // check if we have a content manager
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            sprite = new Animation(GetRandomSprite());

            textList  = content.Load<List<string>>("Xml/Tips");
            // Picks a random tip. Xml/Tips must hold at least one entry, or the index throws.
            text = textList[Helper.Random.Next(textList.Count)];

            loadingContentThread = new Thread( new ThreadStart( ()=>
                {
                    // loaded stays false while screens are being added and becomes true once the
                    // hand-off is done.
                    ScreenManager.loaded = false;

                    foreach (GameScreen screen in screensToLoad)        // Activate the other screens
                    {
                        if (screen != null)
                        {
                            ScreenManager.AddScreen(screen, ControllingPlayer);
                        }
                    }

                    ScreenManager.Game.ResetElapsedTime();              // Tell the screens to update, otherwise they will hve a huge gametime update so nothing will happen!

                    ScreenManager.RemoveScreen(this);                   // Once loaded remove the loading screen

                    ScreenManager.loaded = true;

                    // Drops the screen's reference to this thread once its work is finished.
                    loadingContentThread = null;
                    return;
                } ) )
                {
                    Name = "Loading Thread",
                    Priority = ThreadPriority.Normal
                };
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        private Animation GetRandomSprite()
        {
            Animation sprite = new Animation();

            // Next(0, 4) returns 0 to 3, choosing one of the caveman or alien dance animations.
            int index = Helper.Random.Next(0, 4);

            switch (index)
            {
                case 0:
                    sprite = content.Load<SoldierAnimation>("Characters/Caveman").Dance1;
                    break;
                case 1:
                    sprite = content.Load<SoldierAnimation>("Characters/Caveman").Dance2;
                    break;
                case 2:
                    sprite = content.Load<SoldierAnimation>("Characters/Alien").Dance1;
                    break;
                case 3:
                    sprite = content.Load<SoldierAnimation>("Characters/Alien").Dance2;
                    break;
                case 4:
                    sprite = content.Load<SoldierAnimation>("Characters/Elite").Dance2;
                    break;
                default:
                    sprite = content.Load<SoldierAnimation>("Characters/Caveman").Dance1;
                    break;
            }

            return sprite;

        }

        /// <summary>
        /// Activates the loading screen.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer, params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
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
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                    bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // If all the previous screens have finished transitioning
            // off, it is time to actually perform the load.
            if (otherScreensAreGone && !loading)
            {
                // Other code can watch loaded to tell that a hand-off is in progress.
                ScreenManager.loaded = false;

                foreach (GameScreen screen in screensToLoad)        // Activate the other screens
                {
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }

                ScreenManager.Game.ResetElapsedTime();              // Tell the screens to update, otherwise they will hve a huge gametime update so nothing will happen!

                 ScreenManager.RemoveScreen(this);                   // Once loaded remove the loading screen

                 ScreenManager.loaded = true;

                 // Later Updates skip the hand-off, while the animation below keeps advancing
                 // until this screen is removed.
                 loading = true;
            }

            {
                // Advances the dance by the frame's elapsed seconds on every update.
                float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.UpdateFrame(elapsed);
            }
        }

        /// <summary>
        /// Draws the loading screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough just for the
            // screens to be gone: in order for the transition to look good we must
            // have actually drawn a frame without them before we perform the load.
            if ((ScreenState == ScreenState.Active) &&
                (ScreenManager.GetScreens().Length == 1))
            {
                otherScreensAreGone = true;
            }

            // The gameplay screen takes a while to load, so we display a loading
            // message while that is going on, but the menus load very quickly, and
            // it would look silly if we flashed this up for just a fraction of a
            // second while returning from the game to the menus. This parameter
            // tells us how long the loading is going to take, so we know whether
            // to bother drawing the message.
            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

                // The logo's centre is used as its origin so it draws at half scale centred on the
                // screen. viewportCenter holds half the viewport, e.g. (640, 360) at 1280x720.
                Vector2 halfTexture = new Vector2(logoTexture.Width / 2, logoTexture.Height / 2);
                Vector2 viewportCenter = new Vector2(viewport.Width / 2, viewport.Height / 2);
                // The sprite sits at Hud.Center.X, a quarter of the logo's height above
                // mid-screen, e.g. a 400 px logo gives 360 - 100 = 260.
                Vector2 spritePosition = new Vector2(Hud.Center.X, viewportCenter.Y - halfTexture.Y /2);
                // Bottom-centre origin, so the sprite stands on that point.
                Vector2 spriteOrigin = new Vector2(sprite.Width / 2, sprite.Height );

                // Alpha follows the transition so logo, sprite and tip fade together.
                Color color = new Color(255, 255, 255, (int)TransitionAlpha);

                spriteBatch.Begin();

                spriteBatch.Draw(logoTexture, viewportCenter, null, color, 0f, halfTexture, 0.5f, SpriteEffects.None, 0);
                sprite.DrawFrame(spriteBatch, spritePosition, spriteOrigin, SpriteEffects.None, TransitionAlpha);

                Vector2 textPos = Hud.BottomCenter;
                textPos.Y -= 100;
                // The tip is centred 100 px above bottom centre after being split into lines by
                // BreakTextIntoLines(text, 50, 2).
                Fonts.DrawCenteredText(spriteBatch, Fonts.HudFont, Fonts.BreakTextIntoLines(text, 50, 2), textPos, color);
                
                spriteBatch.End();
            }
        }

        #endregion
    }
}
