using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;


namespace XnaProject
{
    /// <summary>
    /// Screens are a stack: the last in the list is topmost. Update walks top-down and hands input
    /// to the first live screen; Draw walks bottom-up so later screens appear over earlier ones.
    /// </summary>
    public class ScreenManager:DrawableGameComponent
    {
        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        // game/camera manages input and translates to generic actions
        InputManager input = new InputManager();
        
        SpriteBatch spriteBatch;
        SpriteFont font;
        SpriteFont smallFont;
        SpriteFont mediumFont;
        SpriteFont bigFont;

        Texture2D blankTexture;

        bool isInitialized;
        bool traceEnabled;

        ResolveTexture2D colorBuffer;
        /// <summary>
        /// Alpha of the stored frame drawn over the new one in MotionBlur; 225 of 255 keeps about
        /// 88% of the previous frame.
        /// </summary>
        byte motionBlurAlpha = 225;
        public bool loaded = true;

        public BloomPostprocess.BloomComponent bloom;

        public byte MotionBlurAlpha
        {
            get { return motionBlurAlpha; }
            set { motionBlurAlpha = value; }
        }

        public void TurnOffMotionBlur()
        {
            motionBlurAlpha = 255;
        }
        
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        public SpriteFont Font
        {
            get { return font; }
        }

        public SpriteFont SmallFont
        {
            get { return smallFont; }
        }

        public SpriteFont MediumFont
        {
            get { return mediumFont; }
        }

        public SpriteFont BigFont
        {
            get { return bigFont; }
        }

        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }

        /// <summary>
        /// Initializes a new instance of the ScreenManager class
        /// </summary>
        /// <param name="game"></param>
        public ScreenManager(Game game):base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            bloom = new BloomPostprocess.BloomComponent(Game);
            // Added hidden; screens switch Visible themselves, for example on during play and off
            // on pause or when a battle ends.
            bloom.Visible = false;
            Game.Components.Add(bloom);

            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            // Same size and format as the back buffer so ResolveBackBuffer can copy into it.
            colorBuffer = new ResolveTexture2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, 1, pp.BackBufferFormat);
            GraphicsDevice.Clear(Color.TransparentBlack);
            // Seeds the buffer with transparent black so the first blend does not start from
            // undefined contents.
            GraphicsDevice.ResolveBackBuffer(colorBuffer);

            // Set only after base.Initialize, which runs LoadContent and loads the screens already
            // added; screens added later load themselves in AddScreen.
            isInitialized = true;
        }

        protected override void LoadContent()
        {
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);

            //load fonts
            font = Fonts.MenuFont;
            smallFont = Fonts.SmalFont;
            mediumFont = Fonts.MediumFont;
            bigFont = Fonts.BigFont;

            //load blank texture
            blankTexture = AssetManager.GetTexture("Textures/blank");
            
            //load game constants for view area
            GameConstants.viewLeft = GraphicsDevice.Viewport.TitleSafeArea.Left;
            // The title-safe area is captured once here, so later viewport changes are not picked
            // up.
            GameConstants.viewTop = GraphicsDevice.Viewport.TitleSafeArea.Top;
            GameConstants.viewBottom = GraphicsDevice.Viewport.TitleSafeArea.Bottom;
            GameConstants.viewRight = GraphicsDevice.Viewport.TitleSafeArea.Right;

            //load all screens
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }

            // pre-load FontSpecialEffects instance
            CutscenesLibrary.FontSpecialEffects.Instance.Initialise(content, GraphicsDevice);
        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        public override void Update(GameTime gameTime)
        {
            input.CurrentMouseState = Mouse.GetState();
            input.Update(gameTime);

            // Make a copy of the master screen  list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            screensToUpdate.Clear();
            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);

            // While the game window is inactive, no screen receives input this frame.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            // Loop as long as there are screens waiting to be updated.
            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting  list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                // Update the screen.
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                // Only screens coming on or fully active take input or cover the screens below
                // them.
                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        // Only the topmost live screen handles input each frame.
                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }

            // Print debug dump if requested.
            if (traceEnabled)
                TraceScreens();
            
            // update the input
            input.LastMouseState = Mouse.GetState();
        }

        void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach (GameScreen screen in screens)
                screenNames.Add(screen.GetType().Name);

            Trace.WriteLine(string.Join(", ", screenNames.ToArray()));
        }

        public override void Draw(GameTime gameTime)
        {
            // Bottom to top so popups draw over what they cover; hidden screens are skipped.
            for (int i = 0; i < screens.Count; i++)
            {
                if (screens[i].ScreenState == ScreenState.Hidden)
                    continue;

                screens[i].Draw(gameTime);
            }
        }

        void MotionBlur()
        {
            // Blends the stored frame over the current one, captures the blend, then redraws it
            // with blending off so the back buffer holds exactly the stored frame.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            spriteBatch.Draw(colorBuffer, Vector2.Zero, new Color(255, 255, 255, motionBlurAlpha));
            spriteBatch.End();

            //Copy whole scene back to the scene texture
            GraphicsDevice.ResolveBackBuffer(colorBuffer);
            spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None);
            spriteBatch.Draw(colorBuffer, Vector2.Zero, Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// Adds screen to list of screens
        /// </summary>
        /// <param name="screen"></param>
        /// <param name="controllingPlayer"></param>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // if the manager is started
            if (isInitialized)
            {
                // Content is loaded before the screen joins the list, so its first Update and Draw
                // have it.
                screen.LoadContent();
            }

            screens.Add(screen);
            // A null controlling player means any player; vibration reset then falls back to
            // player one.
            if (!controllingPlayer.HasValue)
                controllingPlayer = PlayerIndex.One;

            input.ResetVibration(controllingPlayer.Value);
        }

        /// <summary>
        /// Removes screen from list
        /// </summary>
        /// <param name="screen"></param>
        public void RemoveScreen(GameScreen screen)
        {
            // if manager is started
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            // Also dropped from the pending list, so a screen removed during Update is not updated
            // later in the same frame.
            screensToUpdate.Remove(screen);

        }

        /// <summary>
        /// Gets array of screens
        /// </summary>
        /// <returns></returns>
        public GameScreen[] GetScreens()
        {
            // Returns a copy, so callers may add or remove screens while iterating it.
            return screens.ToArray();
        }

        // darkens the whole screen with the blank texture
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();
            // 0 leaves the picture unchanged and 255 makes it fully black; the byte cast wraps
            // larger values, so 256 becomes 0.
            spriteBatch.Draw(blankTexture, new Rectangle(0,0, viewport.Width, viewport.Height), new Color(0, 0, 0, (byte)alpha));
            spriteBatch.End();
        }
    }
}
