#region Using Statements
using System;
using XnaLibrary;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;


#endregion

namespace XnaProject
{
    #region LoadingScreen Class
    /// <summary>
    /// The loading screen coordinates transitions between the menu system and the
    /// game itself. Normally one screen will transition off at the same time as
    /// the next screen is transitioning on, but for larger transitions that can
    /// take a longer amount of time to load their data, we want the menu system
    /// to be entirely gone before we start loading the game. This is done as
    /// follows:
    /// 
    /// - Tell all the existing screens to transition off.
    /// - Activate a loading screen, which will transition on at the same time.
    /// - The loading screen watches the state of the previous screens.
    /// - When it sees they have finished transitioning off, it activates the real
    ///   next screen, which may take a long time to load its data. The loading
    ///   screen will be the only thing displayed while this load is taking place.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        #region Fields
        /// <summary>
        /// Scale applied to the logo texture when it is drawn at the centre of the HUD.
        /// </summary>
        const float logoScale = 0.4f;
        Animation fireAnimation;
        Vector2 texturePosition;
        private string text;
        private List<string> textList = new List<string>();
        private Vector2 textPosition;
        private Texture2D logoTexture;
        private Vector2 logoPosition;

        bool loadingIsSlow;
        bool otherScreensAreGone;

        GameScreen[] screensToLoad;

        Thread backgroundThread;
        EventWaitHandle backgroundThreadExit;
        GraphicsDevice graphicsDevice;
        GameTime loadStartTime;
        TimeSpan loadAnimationTimer;
        bool canContinue;
        bool hasLoaded;
        private bool hasRumbled;
        #endregion

        #region Initialization

        /// <summary>
        /// The constructor is private: loading screens should
        /// be activated via the static Load method instead.
        /// </summary>
        private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow,
                              GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            // Fades in over half a second. The off time stays zero, so when this screen leaves it
            // is removed at once.
            this.TransitionOnTime = TimeSpan.FromSeconds(0.5);


            // Only slow loads get a worker thread and an exit event. Update treats a null
            // backgroundThread as the fast path.
            if (loadingIsSlow)
            {
                backgroundThread = new Thread(BackgroundWorkerThread);

                backgroundThreadExit = new ManualResetEvent(false);

                graphicsDevice = screenManager.GraphicsDevice;
            }
        }

        /// <summary>
        /// Activates the loading screen.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();


            var content = this.ScreenManager.Game.Content;

            textList = content.Load<List<string>>("Xml/Tips");
            // Random.Next(Count) picks an index from 0 to Count - 1. An empty tips list makes the
            // indexer throw.
            text = textList[XnaLibrary.Helper.Random.Next(textList.Count)];
            fireAnimation = new Animation(new Vector2(79f, 135f), 0, 1, 0);
            fireAnimation.Load(content, "Textures/Scenery/stone_fire", 4, 8);
            texturePosition = Hud.BottomRight;

            // Load the logo texture
            logoTexture = XnaLibrary.AssetManager.GetTexture("Textures/logo");
            logoPosition = Hud.Center;

            // Load text
            textPosition = Hud.BottomCenter;
            // Moves the tip 100 pixels up from the bottom centre.
            textPosition.Y -= 100;
        }

        /// <summary>
        /// Activates the loading screen.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow, PlayerIndex? controllingPlayer, params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();


            // Create and activate the loading screen.
            LoadingScreen loadingScreen = new LoadingScreen(screenManager, loadingIsSlow, screensToLoad);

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



            // Runs at most once, because hasLoaded is set at the end. otherScreensAreGone is set
            // by Draw, not here.
            if (!hasLoaded && otherScreensAreGone)
            {
                if (backgroundThread != null)
                {
                    // Anchors the worker thread's clock to the main clock at the moment loading
                    // starts.
                    loadStartTime = gameTime;

                    // Start up the background thread.
                    backgroundThread.Start();
                }

                // Activate all the screens we're supposed to load.
                foreach (GameScreen screen in screensToLoad)
                {
                    if (screen != null)
                    {
                        if (loadingIsSlow)
                        {
                            // If we are loading asynchronously, we want these screens to
                            // be added behind the loading screen, not in front.
                            ScreenManager.AddScreenBehind(screen, ControllingPlayer);

                            // Kept paused, with no transition or logic, behind the loading screen
                            // until the player presses A.
                            screen.IsPaused = true;
                        }
                        else
                        {
                            // When not loading asynchronously it is fine for the new
                            // screen to pop straight on top of the loading screen.
                            ScreenManager.AddScreen(screen, ControllingPlayer);
                        }
                    }
                }
                // Shut down the background thread, once loading is complete.
                if (backgroundThread != null)
                {
                    // Signal first, then Join. Join blocks until the worker next checks the event,
                    // which takes at most about 33 ms.
                    backgroundThreadExit.Set();

                    backgroundThread.Join();
                }

                // Some games will take advantage of the fact that while the background
                // thread is busy using the storage device, the GameThread can repeatedly
                // call Game.SuppressDraw. This tells the framework not to bother actually
                // trying to draw anything, thereby saving CPU time. Here however we want
                // the gameplay screen to be fully prepared and making best possible use
                // of the load time, so we need to explicitly clear the flag that was
                // being set by the loading screen.
                this.ScreenManager.Game.ResetElapsedTime();

                hasLoaded = true;
                // Only from this point does HandleInput respond, and Draw switches from the fire
                // animation to the Continue prompt.
                canContinue = true;
            }

        }

        /// <summary>
        /// Handles input during the transition away from the loading screen.
        /// </summary>
        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);

            if (canContinue)
            {
                if (input.IsButtonPressed(this.ControllingPlayer, Buttons.A))
                {
                    // The loading screen is removed before the loaded screens are unpaused, so
                    // they resume with nothing in front of them.
                    ScreenManager.RemoveScreen(this);
                    UnpauseScreens();
                }
            }
        }

        private void UnpauseScreens()
        {
            foreach (GameScreen screen in screensToLoad)
            {
                if (screen != null)
                {
                    screen.IsPaused = false;
                }
            }
        }

        /// <summary>
        /// Draws the loading screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // A count of 1 means this loading screen is the only one left. Being Active means its
            // own fade-in has finished.
            if (ScreenState == ScreenState.Active &&
                ScreenManager.GetScreens().Length == 1)
            {
                otherScreensAreGone = true;
            }

            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough just for the
            // screens to be gone: in order for the transition to look good we must
            // have actually drawn a frame without them before we perform the load.
            if (loadingIsSlow)
            {
                // Clear the back buffer.
                ScreenManager.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1, 0);

                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;

                string message = @"Loading";
                
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                font.MeasureString(message);

                Color color = new Color(255, 255, 255) * (TransitionAlpha / 255f);

                spriteBatch.Begin();

                spriteBatch.Draw(logoTexture, logoPosition, null, color, 0.0f, Hud.GetTextureOrigin(logoTexture), logoScale, SpriteEffects.None, 1.0f);

                if (!canContinue)
                {
                    float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // Draws the current frame and then advances it by the elapsed time, so each
                    // call shows the frame chosen on the previous call.
                    fireAnimation.DrawFrame(spriteBatch, texturePosition, SpriteEffects.None, TransitionAlpha);
                    fireAnimation.UpdateFrame(delta);
                }
                Fonts.DrawCenteredText(spriteBatch, Fonts.HudFont, Fonts.BreakTextIntoLines(text, 50, 2), textPosition,
                                          color);
                spriteBatch.End();

                // Called after End because DrawButton begins and ends the SpriteBatch itself.
                if (canContinue)
                {
                    DrawButton(Buttons.A, Position.BottomRight, "Continue");                    
                }

            }
        }

        /// <summary>
        /// Worker thread draws animation while the screens are loaded
        /// into memory.
        /// </summary>
        void BackgroundWorkerThread()
        {
            // Run this animation concurrently while we are loading.
            long previousTime = Stopwatch.GetTimestamp();
            // WaitOne returns false when the 33 ms times out, giving about 30 drawn frames a
            // second. It returns true once the event is set, which ends the loop.
            while (!backgroundThreadExit.WaitOne(33, false))
            {
                GameTime gameTime = GetGameTime(ref previousTime);
                DrawLoadAnimation(gameTime);
            }
        }

        /// <summary>
        /// Gets a GameTime object measured relative to a different clock
        /// than the normal one used by the GameThread.
        /// </summary>
        GameTime GetGameTime(ref long lastTime)
        {
            long currentTime = Stopwatch.GetTimestamp();
            long deltaTime = currentTime - lastTime;

            lastTime = currentTime;

            // Converts Stopwatch ticks to TimeSpan ticks. For example, with a Frequency of
            // 3,000,000 and a delta of 100,000, this gives 100,000 × 10,000,000 / 3,000,000 =
            // 333,333 ticks, about 33.3 ms.
            TimeSpan elapsedGameTime = TimeSpan.FromTicks(deltaTime * TimeSpan.TicksPerSecond / Stopwatch.Frequency);
            TimeSpan totalGameTime = loadStartTime.TotalGameTime + elapsedGameTime;

            return new GameTime(totalGameTime, elapsedGameTime);
        }

        /// <summary>
        /// Draws an animation while the background thread finishes loading.
        /// </summary>
        void DrawLoadAnimation(GameTime gameTime)
        {
            // graphicsDevice is only set for slow loads, and it is cleared after a failure, so
            // later calls return immediately.
            if ((graphicsDevice == null) || graphicsDevice.IsDisposed)
            {
                // If there is no graphics device, or we have been disposed, take no action.
                return;
            }

            try
            {
                graphicsDevice.Clear(Color.Black);

                // This calls the screen's Draw from the worker thread while the main thread is
                // busy adding the screens to load.
                this.Draw(gameTime);

                graphicsDevice.Present();
            }
            catch
            {
                // If anything went wrong (including performing a graphics device
                // reset while loading was complete), video memory probably got
                // trashed, in which case we abandon the animation. The main game
                // will detect the device reset itself and reload all the graphics.
                graphicsDevice = null;
            }
        }

        #endregion
    }
    #endregion

}
