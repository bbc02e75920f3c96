/*
 * Keeps a stack of game screens, bottom first, and drives their loading, updating, input and
 * drawing each frame. Update walks a copy of the stack from the top down, so only the topmost
 * active screen reads input, and each non-popup screen marks everything beneath it as covered.
 * Draw then paints the visible screens bottom up, so the top one ends last. Screens enter through
 * AddScreen or AddScreenBehind and leave through RemoveScreen, with content loaded or unloaded
 * only after initialisation. The manager also owns the shared SpriteBatch, fonts and a blank
 * texture used for fading.
 */
#region Using Statements
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XnaLibrary;
 
#endregion

namespace XnaProject
{
    public class ScreenManager : DrawableGameComponent
    {
        SpriteBatch spriteBatch;

        SpriteFont font;
        SpriteFont smallFont;
        SpriteFont mediumFont;
        SpriteFont bigFont;
        Texture2D blankTexture;
        RenderTarget2D colorBuffer;

        /// <summary>
        /// Ordered bottom to top: index 0 draws first and is updated last. screensToUpdate is a
        /// per-frame working copy that screens may be removed from mid-pass.
        /// </summary>
        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        public BloomPostprocess.BloomComponent bloom;

        InputManager input = new InputManager();

        bool isInitialized;
        bool traceEnabled;
        byte motionBlurAlpha = 225;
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

        public bool loaded = true;
        public ScreenManager(Game game)
            : base(game)
        {
            
        }

        public override void Initialize()
        {
            // The base call runs LoadContent, which loads every screen added so far; isInitialized
            // is set only at the end, so screens added later load themselves in AddScreen.
            base.Initialize();

            bloom = new BloomPostprocess.BloomComponent(Game);
            bloom.Visible = false;
            Game.Components.Add(bloom);            

            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            // The colour buffer matches the back buffer's size and format and is cleared to
            // transparent once here.
            colorBuffer = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, false, pp.BackBufferFormat, DepthFormat.None);

            GraphicsDevice.SetRenderTarget(colorBuffer);
            GraphicsDevice.Clear(Color.Transparent);
            GraphicsDevice.SetRenderTarget(null);

            isInitialized = true;
        }


        protected override void LoadContent()
        {

            ContentManager content = Game.Content;
            spriteBatch = new SpriteBatch(GraphicsDevice);

            font = Fonts.MenuFont;
            smallFont = Fonts.SmalFont;
            mediumFont = Fonts.MediumFont;
            bigFont = Fonts.BigFont;

            blankTexture = AssetManager.GetTexture("Textures/blank");

            // Copies the title-safe edges of the viewport into GameConstants so other code can
            // keep drawing within them.
            GameConstants.viewLeft = GraphicsDevice.Viewport.TitleSafeArea.Left;
            GameConstants.viewTop = GraphicsDevice.Viewport.TitleSafeArea.Top;
            GameConstants.viewBottom = GraphicsDevice.Viewport.TitleSafeArea.Bottom;
            GameConstants.viewRight = GraphicsDevice.Viewport.TitleSafeArea.Right;

            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }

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
            // The current mouse state is taken before the input update and the last state after
            // all screens have run, so the next frame can compare the two.
            input.CurrentMouseState = Mouse.GetState();
            input.Update(gameTime);


            // Iterating a copy lets screens add or remove screens during their Update or
            // HandleInput without breaking this loop.
            screensToUpdate.Clear();

            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);

            // When the game window is inactive, focus starts out as taken, so no screen receives
            // input this frame.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            {

            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);


                // A paused screen skips Update but can still take input below if its state is
                // TransitionOn or Active.
                if (!screen.IsPaused)
                {
                    screen.Update(gameTime, otherScreenHasFocus,
                                                     coveredByOtherScreen);
                }

                // Give the screen the chance to handle input.
                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        // Once the topmost active screen has handled input, every screen below
                        // sees the focus as taken; with a game screen under a pause popup, only
                        // the popup reads buttons.
                        otherScreenHasFocus = true;
                    }

                    // If this is a popup, dont cover the screen behind it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        

            if (traceEnabled)
                TraceScreens();

            input.LastMouseState = Mouse.GetState();
        }
        }


        void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach (GameScreen screen in screens)
                screenNames.Add(screen.GetType().Name);

            System.Diagnostics.Trace.WriteLine(string.Join(", ", screenNames.ToArray()));
        }

        public override void Draw(GameTime gameTime)
        {
            for (int i =0; i < screens.Count; i++)
            {
                // Hidden screens are skipped; the rest draw in list order, so later screens paint
                // over earlier ones.
                if (screens[i].ScreenState != ScreenState.Hidden)
                    screens[i].Draw(gameTime);
            }
        }

        public void MoveScreenToBottom(GameScreen screen)
        {
            screens.Remove(screen);
            screens.Insert(0, screen);
        }
        void MotionBlur()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.Draw(colorBuffer, Vector2.Zero, new Color(255, 255, 255) * (MotionBlurAlpha / 255f));
            spriteBatch.End();

            // The back buffer cannot be resolved into a texture, so its pixels are copied.
            Color[] backBuffer = new Color[colorBuffer.Width * colorBuffer.Height];
            GraphicsDevice.GetBackBufferData(backBuffer);
            colorBuffer.SetData(backBuffer);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
            spriteBatch.Draw(colorBuffer, Vector2.Zero, Color.White);
            spriteBatch.End();
        }

        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            // Content is loaded here only after initialisation; screens added earlier are loaded
            // together by LoadContent.
            screen.IsExiting = false;

            if (isInitialized)
            {
                screen.LoadContent();
            }

            screens.Add(screen);

            // A null controlling player stays null on the screen, but in that case vibration is
            // reset for player one.
            if (controllingPlayer == null)
                controllingPlayer = PlayerIndex.One;
            input.ResetVibration((PlayerIndex)controllingPlayer);
        }

        public void AddScreenBehind(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            if (isInitialized)
            {
                screen.LoadContent();
            }

            // Inserting at index 0 places the screen beneath all others, so it draws first and
            // gets input only if no screen above took focus.
            screens.Insert(0, screen);

            if (controllingPlayer == null)
                controllingPlayer = PlayerIndex.One;
            input.ResetVibration((PlayerIndex)controllingPlayer);
        }

        public void RemoveScreen(GameScreen screen)
        {
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            // Removing the screen from the working copy as well keeps a screen closed mid-update
            // from being updated later in the same pass.
            screensToUpdate.Remove(screen);
        }

        public GameScreen[] GetScreens()
        {
            // Returns an array copy, so callers can remove screens while iterating over it.
            return screens.ToArray();
        }


        public void FadeBackBufferToBlack(int alpha)
        {
             
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();
            // The alpha is cast to byte first, which keeps its low 8 bits, so values above 255
            // wrap; 300 would become 44.
            spriteBatch.Draw(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), new Color(0, 0, 0, (int)(byte)alpha));
            spriteBatch.End();
        }

    }
}
