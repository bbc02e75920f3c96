using System;

using Microsoft.Xna.Framework;
using XnaLibrary;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace XnaProject
{
    /// <summary>
    /// Base class of a screen handled by the screen manager.
    /// </summary>
    public abstract class GameScreen
    {
        /// <summary>
        /// Normally when one screen is brought up over the top of another,
        /// the first screen will transition off to make room for the new
        /// one. This property indicates whether the screen is only a small
        /// popup, in which case screens underneath it do not need to bother
        /// transitioning off.
        /// </summary>
        private bool isPopup;
        public bool IsPopup
        {
            get { return isPopup; }
            protected set { isPopup = value; }
        }


        /// <summary>
        /// Indicates how long the screen takes to
        /// transition on when it is activated.
        /// </summary>
        private TimeSpan transitionOnTime = TimeSpan.Zero;
        public TimeSpan TransitionOnTime
        {
            get { return transitionOnTime; }
            protected set { transitionOnTime = value; }
        }


        /// <summary>
        /// Indicates how long the screen takes to
        /// transition off when it is deactivated.
        /// </summary>
        private TimeSpan transitionOffTime = TimeSpan.Zero;
        public TimeSpan TransitionOffTime
        {
            get { return transitionOffTime; }
            protected set { transitionOffTime = value; }
        }


        /// <summary>
        /// Gets the current position of the screen transition, ranging
        /// from zero (fully active, no transition) to one (transitioned
        /// fully off to nothing).
        /// </summary>
        private float transitionPosition = 1;
        /// <summary>
        /// Starting at 1 makes a new screen fade in from fully off.
        /// </summary>
        public float TransitionPosition
        {
            get { return transitionPosition; }
            protected set { transitionPosition = value; }
        }


        /// <summary>
        /// Gets the current alpha of the screen transition, ranging
        /// from 255 (fully active, no transition) to 0 (transitioned
        /// fully off to nothing).
        /// </summary>
        public byte TransitionAlpha
        {
            // The cast truncates, so position 0 gives 255, 0.25 gives 191 and 1 gives 0.
            // UpdateTransition clamps the position into 0..1 at each end, which keeps the product
            // within byte range.
            get { return (byte)(255 - TransitionPosition * 255); }
        }


        /// <summary>
        /// Gets the current screen transition state.
        /// </summary>
        private ScreenState screenState;
        public ScreenState ScreenState
        {
            get { return screenState; }
            protected set { screenState = value; }
        }


        /// <summary>
        /// Returns true if the screen has been transitioned off and is
        /// about to be removed from the screen manager.
        /// </summary>
        private bool isExiting = false;
        public bool IsExiting
        {
            get { return isExiting; }
            protected internal set { isExiting = value; }
        }

        /// <summary>
        /// Returns true if this screen is active and can respond to user input.
        /// </summary>
        protected bool otherScreenHasFocus;
        public bool IsActive
        {
            get
            {
                // A screen that is still fading in already takes input. TransitionOff and Hidden
                // never do, nor does any state while another screen has focus.
                return !otherScreenHasFocus &&
                       (screenState == ScreenState.TransitionOn ||
                        screenState == ScreenState.Active);
            }
        }

        /// <summary>
        /// Gets the manager that this screen belongs to.
        /// </summary>
        private ScreenManager screenManager;
        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            internal set { screenManager = value; }
        }


        /// <summary>
        /// Gets the index of the player who is currently controlling this screen.
        /// Returns null if it is accepting input from any player. This is used to
        /// lock the game to a specific player profile, preventing other players
        /// from interfering while a game is in progress.
        /// </summary>
        private PlayerIndex? controllingPlayer;
        public PlayerIndex? ControllingPlayer
        {
            get { return controllingPlayer; }
            internal set { controllingPlayer = value; }
        }


        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        protected Texture2D aButtonTexture, bButtonTexture, xButtonTexture, yButtonTexture;
        protected Texture2D startButtonTexture, backButtonTexture;
        /// <summary>
        /// DrawButton reads these textures, so overrides should call this base method.
        /// </summary>
        public virtual void LoadContent()
        {
            aButtonTexture = AssetManager.GetTexture("Textures/Icons/button_a");
            bButtonTexture = AssetManager.GetTexture("Textures/Icons/button_b");
            xButtonTexture = AssetManager.GetTexture("Textures/Icons/button_x");
            yButtonTexture = AssetManager.GetTexture("Textures/Icons/button_y");
            startButtonTexture = AssetManager.GetTexture("Textures/Icons/button_start");
            backButtonTexture = AssetManager.GetTexture("Textures/Icons/button_back");
        }


        /// <summary>
        /// Unload graphics content used by the screen.
        /// </summary>
        public virtual void UnloadContent()
        {
        }


        /// <summary>
        /// Allows the screen to run logic, such as updating the transition position.
        /// Unlike HandleInput, this method is called regardless of whether the screen
        /// is active, hidden, or in the middle of a transition.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                      bool coveredByOtherScreen)
        {
            // Stored each frame because IsActive reads it between updates.
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (isExiting)
            {
                // If the screen is going away to die, it should transition off.
                screenState = ScreenState.TransitionOff;

                // The state is set before stepping, so IsActive is already false for the whole
                // exit. The screen removes itself once the position reaches 1.
                if (!UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    // When the transition finishes, remove the screen.
                    ScreenManager.RemoveScreen(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                // If the screen is covered by another, it should transition off.
                if (UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    // Still busy transitioning.
                    screenState = ScreenState.TransitionOff;
                }
                else
                {
                    // Transition finished!
                    screenState = ScreenState.Hidden;
                }
            }
            else
            {
                // Otherwise the screen should transition on and become active.
                if (UpdateTransition(gameTime, transitionOnTime, -1))
                {
                    // Still busy transitioning.
                    screenState = ScreenState.TransitionOn;
                }
                else
                {
                    // Transition finished!
                    screenState = ScreenState.Active;
                }
            }
        }


        /// <summary>
        /// Helper for updating the screen transition position.
        /// </summary>
        private bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            // How much should we move by?
            float transitionDelta;

            // A zero duration finishes in a single update and avoids dividing by zero
            // milliseconds.
            if (time == TimeSpan.Zero)
                transitionDelta = 1;
            else
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds /
                                          time.TotalMilliseconds);

            // Update the transition position.
            transitionPosition += transitionDelta * direction;

            // Did we reach the end of the transition?
            if (((direction < 0) && (transitionPosition <= 0)) ||
                ((direction > 0) && (transitionPosition >= 1)))
            {
                // Clamping removes the last frame's overshoot so the next transition starts
                // exactly at an end. For example, 0.98 + 0.0334 = 1.0134 becomes 1.
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
                // False means the end was reached. Callers use it to switch to Active, Hidden or
                // removal.
                return false;
            }

            // Otherwise we are still busy transitioning.
            return true;
        }


        /// <summary>
        /// Allows the screen to handle user input. Unlike Update, this method
        /// is only called when the screen is active, and not when some other
        /// screen has taken the focus.
        /// </summary>
        public virtual void HandleInput(InputManager input)
        {
        }


        /// <summary>
        /// This is called when the screen should draw itself.
        /// </summary>
        public virtual void Draw(GameTime gameTime)
        {
        }


        /// <summary>
        /// Tells the screen to go away. Unlike ScreenManager.RemoveScreen, which
        /// instantly kills the screen, this method respects the transition timings
        /// and will give the screen a chance to gradually transition off.
        /// </summary>
        public void ExitScreen()
        {
            // This needs ScreenManager to be set. With a nonzero off time, Update later drives the
            // fade-out and removes the screen when the position hits 1.
            if (TransitionOffTime == TimeSpan.Zero)
            {
                // If the screen has a zero transition time, remove it immediately.
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                // Otherwise flag that it should transition off and then exit.
                isExiting = true;
            }
        }

        /// <summary>
        /// Any button other than A, B, X, Y, Start or Back falls back to the A texture. An unlisted
        /// position leaves both the button and the label at (0, 0). The textures come from
        /// LoadContent, so it must have run first.
        /// </summary>
        protected void DrawButton(Buttons button, Position position, string text)
        {
            SpriteFont font = Fonts.HudFont;
            Texture2D texture = aButtonTexture;
            // This is the label's origin. X 0 keeps its left edge on textPosition.X, and Y is half
            // the measured height, so a 24 px tall label gets (0, 12).
            Vector2 textOrigin = new Vector2(0, font.MeasureString(text).Y / 2);

            //Init New Vectors to zero;
            Vector2 buttonPosition = Vector2.Zero, textPosition = Vector2.Zero;
            Vector2 textureOrigine = Vector2.Zero;
            Vector2 textSize = font.MeasureString(text);

            // Select texture and its origin
            switch (button)
            {
                case Buttons.A:
                    texture = aButtonTexture;
                    break;
                case Buttons.B:
                    texture = bButtonTexture;
                    break;
                case Buttons.X:
                    texture = xButtonTexture;
                    break;
                case Buttons.Y:
                    texture = yButtonTexture;
                    break;
                case Buttons.Start:
                    texture = startButtonTexture;
                    break;
                case Buttons.Back:
                    texture = backButtonTexture;
                    break;
                default:
                    break;
            }
            //Get Origins for position
            textureOrigine = Hud.GetTextureOrigin(texture);

            switch (position)
            {
                case Position.BottomCenter:
                    // The button is shifted left by half the label width so button and label sit
                    // together around the centre. With centre 640, origin.X 20 and a 100 px label,
                    // the button lands at 570.
                    buttonPosition = new Vector2(Hud.Area.Center.X - textureOrigine.X - textSize.X / 2, Hud.Area.Bottom - textureOrigine.Y);
                    textPosition = new Vector2(buttonPosition.X + textureOrigine.X + 10, buttonPosition.Y);
                    break;
                case Position.BottomLeft:
                    buttonPosition = new Vector2(Hud.Area.Left + textureOrigine.X, Hud.Area.Bottom - textureOrigine.Y);
                    textPosition = new Vector2(buttonPosition.X + textureOrigine.X + 10, buttonPosition.Y);
                    break;
                case Position.BottomRight:
                    // At scale 1 this puts the texture's right edge on Hud.Area.Right.
                    buttonPosition = new Vector2(Hud.Area.Right - texture.Width + textureOrigine.X, Hud.Area.Bottom - textureOrigine.Y);
                    // The label sits left of the button. Its right edge is 10 px before the
                    // texture's left edge at buttonPosition.X - origin.X.
                    textPosition = new Vector2(buttonPosition.X - textureOrigine.X - 10f - textSize.X, buttonPosition.Y);
                    break;
                case Position.TopLeft:
                    buttonPosition = new Vector2(Hud.Area.Left + textureOrigine.X, Hud.Area.Top + textureOrigine.Y);
                    textPosition = new Vector2(Hud.Area.Left + texture.Width + 10, Hud.Area.Top + (texture.Height / 2));
                    break;
                case Position.TopRight:
                    buttonPosition = new Vector2(Hud.Area.Right - texture.Width + textureOrigine.X, Hud.Area.Top + textureOrigine.Y);
                    textPosition = new Vector2(Hud.Area.Right - textSize.X - texture.Width - 10, Hud.Area.Top + (texture.Height / 2));
                    break;
                case Position.BottomCenterLeft:
                    // BottomCenterLeft and BottomCenterRight mirror each other 30 px either side
                    // of the centre. The left label extends leftward from the button and the right
                    // label rightward, so both can share the bottom centre.
                    buttonPosition = new Vector2(Hud.Area.Center.X - textureOrigine.X - 30, Hud.Area.Bottom - textureOrigine.Y);
                    textPosition = new Vector2(buttonPosition.X - textureOrigine.X - textSize.X, buttonPosition.Y);
                    break;
                case Position.BottomCenterRight:
                    buttonPosition = new Vector2(Hud.Area.Center.X + textureOrigine.X + 30, Hud.Area.Bottom - textureOrigine.Y);
                    textPosition = new Vector2(buttonPosition.X + textureOrigine.X, buttonPosition.Y);
                    break;
                default:
                    break;
            }
            DrawButton(texture, buttonPosition, textureOrigine, text, textPosition, textOrigin, 1);
        }

        //pulsate
        protected void DrawButton(Buttons button, Position position, string text, GameTime gameTime)
        {
            SpriteFont font = Fonts.HudFont;
            Texture2D texture = aButtonTexture;
            Vector2 textOrigin = new Vector2(0, font.MeasureString(text).Y / 2);

            //Init New Vectors to zero;
            Vector2 buttonPosition = Vector2.Zero, textPosition = Vector2.Zero;
            Vector2 textureOrigine = Vector2.Zero;
            Vector2 textSize = font.MeasureString(text);

            // Select texture and its origin
            switch (button)
            {
                case Buttons.A:
                    texture = aButtonTexture;
                    break;
                case Buttons.B:
                    texture = bButtonTexture;
                    break;
                case Buttons.X:
                    texture = xButtonTexture;
                    break;
                case Buttons.Y:
                    texture = yButtonTexture;
                    break;
                case Buttons.Start:
                    texture = startButtonTexture;
                    break;
                case Buttons.Back:
                    texture = backButtonTexture;
                    break;
                default:
                    break;
            }
            //Get Origins for position
            textureOrigine = Hud.GetTextureOrigin(texture);

            switch (position)
            {
                case Position.BottomCenter:
                    // Unlike the non-pulsing overload, BottomCenter here puts the button at the
                    // centre without shifting it by half the label width.
                    buttonPosition = new Vector2(Hud.Area.Center.X - textureOrigine.X, Hud.Area.Bottom - textureOrigine.Y);
                    textPosition = new Vector2(buttonPosition.X + textureOrigine.X + 10, buttonPosition.Y);
                    break;
                case Position.BottomLeft:
                    buttonPosition = new Vector2(Hud.Area.Left + textureOrigine.X, Hud.Area.Bottom - textureOrigine.Y);
                    textPosition = new Vector2(buttonPosition.X + textureOrigine.X + 10, buttonPosition.Y);
                    break;
                case Position.BottomRight:
                    buttonPosition = new Vector2(Hud.Area.Right - texture.Width + textureOrigine.X, Hud.Area.Bottom - textureOrigine.Y);
                    textPosition = new Vector2(buttonPosition.X - textureOrigine.X - 10f - textSize.X, buttonPosition.Y);
                    break;
                case Position.TopLeft:
                    buttonPosition = new Vector2(Hud.Area.Left + textureOrigine.X, Hud.Area.Top + textureOrigine.Y);
                    textPosition = new Vector2(Hud.Area.Left + texture.Width + 10, Hud.Area.Top + (texture.Height / 2));
                    break;
                case Position.TopRight:
                    buttonPosition = new Vector2(Hud.Area.Right - texture.Width + textureOrigine.X, Hud.Area.Top + textureOrigine.Y);
                    textPosition = new Vector2(Hud.Area.Right - textSize.X - texture.Width - 10, Hud.Area.Top + (texture.Height / 2));
                    break;
                case Position.BottomCenterLeft:
                    buttonPosition = new Vector2(Hud.Area.Center.X - textureOrigine.X - 30, Hud.Area.Bottom - textureOrigine.Y);
                    textPosition = new Vector2(buttonPosition.X - textureOrigine.X - textSize.X, buttonPosition.Y);
                    break;
                case Position.BottomCenterRight:
                    buttonPosition = new Vector2(Hud.Area.Center.X + textureOrigine.X + 30, Hud.Area.Bottom - textureOrigine.Y);
                    textPosition = new Vector2(buttonPosition.X + textureOrigine.X, buttonPosition.Y);
                    break;
                default:
                    break;
            }
            DrawButton(texture, buttonPosition, textureOrigine, text, textPosition, textOrigin, Hud.Pulsate(gameTime));
        }

        /// <summary>
        /// Each call opens and closes its own Begin/End pair. It must not be called while the same
        /// SpriteBatch is already inside Begin, because XNA throws on a nested Begin.
        /// </summary>
        private void DrawButton(Texture2D buttonTexture, Vector2 buttonPosition, Vector2 buttonOrigin, string text, Vector2 textPosition, Vector2 textOrigin, float scale)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            // Button and label share the screen's transition alpha, so hints fade together with
            // the screen.
            Color color = new Color(Color.White, TransitionAlpha);

            spriteBatch.Draw(buttonTexture, buttonPosition, null, color, 0,
                             buttonOrigin, scale, SpriteEffects.None, 0);

            DrawShadowedString(spriteBatch, Fonts.HudFont, text, textPosition, color, textOrigin);

            spriteBatch.End();
        }
        /// <summary>
        /// The caller must already be inside Begin. The shadow is drawn first, 3 px down and right,
        /// in black at half the transition alpha (255 gives 127), so the text then lands on top of
        /// it.
        /// </summary>
        public void DrawShadowedString(SpriteBatch spriteBatch, SpriteFont font, string value, Vector2 position, Color color, Vector2 origin)
        {
            float alpha = TransitionAlpha * .5f;
            spriteBatch.DrawString(font, value, position + new Vector2(3f, 3f), new Color(Color.Black, (byte)alpha), 0,
                origin, 1f, SpriteEffects.None, 0);

            spriteBatch.DrawString(font, value, position, color, 0, origin, 1f, SpriteEffects.None, 0);
        }
    }
    }
