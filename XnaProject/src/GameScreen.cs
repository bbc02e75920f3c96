using System;
using XnaLibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace XnaProject
{
    /// <summary>
    /// Base for every screen: tracks the fade in and out, pausing, exit state and controller button
    /// prompts. Subclasses override LoadContent, Update, HandleInput and Draw, and should call the
    /// base versions.
    /// </summary>
    public abstract class GameScreen
    {

        #region Properties

    	bool isPopup = false;
        bool isPaused = false;

        /// <summary>
        /// Indicates whether this screen is a popup that obscures the screen
        /// behind it. If false, the screen will have its background darkened
        /// when another screen is made the active screen.
        /// </summary>
        public bool IsPopup
        {
        	get { return isPopup; }
        	protected set { isPopup = value; }
        }

        /// <summary>
        /// Indicates whether this screen is currently paused. When paused, a
        /// screen does not process any gameplay updates.
        /// </summary>
        public bool IsPaused
        {
            get { return isPaused; }
            // Public setter, so other screens can hold this one still, for example while it waits
            // behind a loading screen.
            set { isPaused = value; }
        }

        /// <summary>
        /// Gets how long this screen takes to transition on.
        /// </summary>
        TimeSpan transitionOnTime = TimeSpan.Zero;
        public TimeSpan TransitionOnTime
        {
        	get { return transitionOnTime; }
        	protected set { transitionOnTime = value; }
        }
        /// <summary>
        /// Gets how long this screen takes to transition off.
        /// </summary>
        
        TimeSpan transitionOffTime = TimeSpan.Zero;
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
        float transitionPosition = 1;
        public float TransitionPosition
        {
        	get { return transitionPosition; }
        	protected set { transitionPosition = value; }
        }

        /// <summary>
        /// Gets the current alpha of the screen transition, ranging
        /// from 255 (fully active, no transition) to 0 (transitioned
        /// fully off to nothing)
        /// </summary>
        public byte TransitionAlpha {
            // Maps position 0..1 to alpha 255..0. For example, position 0.5 gives 255 - 127.5 =
            // 127.5, which the cast truncates to 127. This relies on the position staying within
            // 0..1, which UpdateTransition enforces when a transition ends.
            get { return (byte) (255 - (TransitionPosition*255)); }
        }
        
        /// <summary>
        /// Gets the current screen transition state.
        /// </summary>
        ScreenState screenState = ScreenState.TransitionOn;
        public ScreenState ScreenState
        {
            get { return screenState; }
            protected set { screenState = value; }
        }

        /// <summary>
        /// There are two possible reasons why a screen might be transitioning
        /// off. It could be temporarily going away to make room for another
        /// screen that is on top of it, or it could be going away for good.
        /// This property indicates whether the screen is exiting for real:
        /// if set, the screen will automatically remove itself as soon as the
        /// transition finishes.
        /// </summary>
        bool isExiting = false;
        public bool IsExiting
        {
            get { return isExiting; }
            // Settable by the screen manager as well as by subclasses. Once set, Update drives the
            // screen to fully off and then removes it.
            protected internal set { isExiting = value; }
        }

        /// <summary>
        /// Checks whether this screen is active and can respond to user input.
        /// </summary>
        public bool IsActive
        {
            get
            {
                // True while still fading in as well as when fully active, so a screen accepts
                // input before its transition completes.
                return !otherScreenHasFocus &&
                       (screenState == ScreenState.TransitionOn ||
                        screenState == ScreenState.Active);
            }
        }

        protected bool otherScreenHasFocus;

        /// <summary>
        /// Gets the manager that this screen belongs to.
        /// </summary>
        ScreenManager screenManager;
        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            internal set { screenManager = value; }
        }


        /// <summary>
        /// Gets the index of the player who is currently controlling this screen,
        /// or null if it is accepting input from any player. This is used to lock
        /// the game to a specific player profile. The main menu responds to input
        /// from any connected gamepad, but whichever player makes a selection from
        /// this menu is given control over all subsequent screens, so other gamepads
        /// are inactive until the next time the menu is shown.
        /// </summary>
        static PlayerIndex? controllingPlayer;
        /// <summary>
        /// Backed by a static field, so the value is shared by every screen. Setting it through any
        /// screen changes it for all of them.
        /// </summary>
        public PlayerIndex? ControllingPlayer
        {
            get { return controllingPlayer; }
            internal set { controllingPlayer = value; }
        }

        #endregion

        #region Services
        
        protected Texture2D aButtonTexture;
        protected Texture2D bButtonTexture;
        protected Texture2D xButtonTexture;
        protected Texture2D yButtonTexture;
        protected Texture2D backButtonTexture;
        protected Texture2D startButtonTexture;

        #endregion

        protected GameScreen()
        {

        }


        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public virtual void LoadContent()
        {
            // DrawButton reads these textures, so an override of LoadContent has to call this base
            // version before any prompt is drawn.
            aButtonTexture = AssetManager.GetTexture("Textures/Icons/button_a");
            bButtonTexture = AssetManager.GetTexture("Textures/Icons/button_b");
            xButtonTexture = AssetManager.GetTexture("Textures/Icons/button_x");
            yButtonTexture = AssetManager.GetTexture("Textures/Icons/button_y");

            startButtonTexture = AssetManager.GetTexture("Textures/Icons/button_start");
            backButtonTexture = AssetManager.GetTexture("Textures/Icons/button_back");
        }


        /// <summary>
        /// Unload graphics content for the screen.
        /// </summary>
        public virtual void UnloadContent()
        {
        }

        #region Update and Draw

        /// <summary>
        /// Allows the screen to run logic, such as updating the transition
        /// position. Unlike HandleInput, this method is called regardless of
        /// whether the screen is active, hidden, or in the middle of a transition.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // While paused, nothing here runs. The transition position, the state and the cached
            // focus flag keep their last values. An exiting screen that is paused is not removed
            // until it is unpaused.
            if (!IsPaused)
            {
				// Cached so that IsActive reflects the focus passed in on the latest update.
				this.otherScreenHasFocus = otherScreenHasFocus;

	            if (isExiting)
	            {
	                // If the screen is going away to die, it should transition off.
	                screenState = ScreenState.TransitionOff;

	                // Removal happens on the update where the position reaches 1. The screen is
	                // removed from inside its own Update call.
	                if( !UpdateTransition( gameTime, transitionOffTime, 1 ) )
	                {
	                    // When the transition finishes, remove the screen.
	                    ScreenManager.RemoveScreen(this);
	                }
	            }
	            else if (coveredByOtherScreen)
	            {
	                // If the screen is covered by another, it should transition off.
	                if( UpdateTransition(gameTime, transitionOffTime, 1 ) )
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
	                if( UpdateTransition(gameTime, transitionOnTime, -1 ) )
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
        }

        /// <summary>
        /// Helper for updating the screen transition position.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            // How much should we move by?
            float transitionDelta;

            // A zero duration gives a delta of 1, so the transition completes in a single update.
            // Otherwise, with a 500 ms duration and a 16.7 ms frame, the delta is about 0.033,
            // which is about 30 frames.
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
                // The last step usually overshoots, for example 0.98 + 0.033. Clamping keeps the
                // position within 0..1, so TransitionAlpha stays within 0..255. Returning false
                // tells the caller that the transition has finished.
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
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

        #endregion

        #region Public Methods

        /// <summary>
        /// Tells the screen to go away. Unlike ScreenManager.RemoveScreen, which
        /// instantly kills the screen, this method respects the transition timings
        /// and will give the screen a chance to gradually transition off.
        /// </summary>
        public void ExitScreen()
        {
            // With no off transition, the screen is removed at once and never draws a fading
            // frame. Otherwise Update handles removal once the position reaches 1.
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
        #endregion

        #region Helpers

        /// <summary>
        /// Helper for drawing a button.
        /// </summary>
        /// <param name="button">The on-screen button to draw.</param>
        /// <param name="position">The position to draw.</param>
        /// <param name="text">The text (acoompanying info) to draw.</param>
        protected void DrawButton(Buttons button, Position position, string text)
        {
            SpriteFont font = Fonts.HudFont;

            // Stays as the A texture for any button the switch below does not list.
            Texture2D buttonTexture = aButtonTexture;
            // Passed on as the text origin, not as a position. An origin of half the text height
            // centres the text vertically on the Y of the button position.
            Vector2 textOrigin = new Vector2(0, font.MeasureString(text).Y / 2);

            Vector2 buttonPosition = Vector2.Zero;
            Vector2 shadedTextPosition = Vector2.Zero;

            Vector2 textSize = font.MeasureString(text);

            switch(button)
            {
                case Buttons.A:
                    {
                        buttonTexture = aButtonTexture;
                        break;
                    }
                case Buttons.B:
                    {
                        buttonTexture = bButtonTexture;
                        break;
                    }
                case Buttons.X:
                    {
                        buttonTexture = xButtonTexture;
                        break;
                    }
                case Buttons.Y:
                    {
                        buttonTexture = yButtonTexture;
                        break;
                    }
                case Buttons.Start:
                    {
                        buttonTexture = startButtonTexture;
                        break;
                    }
                case Buttons.Back:
                    {
                        buttonTexture = backButtonTexture;
                        break;
                    }
            }
            Vector2 origin = Hud.GetTextureOrigin(buttonTexture);
            switch (position)
            {
                case Position.BottomCenter:
                    {
                        // Shifts the button left by half the text width so the button and label
                        // sit around the centre. For example, Center.X 640, origin.X 32 and text
                        // width 100 put the button at X 558 and the text at 558 + 32 + 10 = 600.
                        buttonPosition = new Vector2(Hud.Area.Center.X - (origin.X + textSize.X/2), Hud.Area.Bottom - origin.Y);
                        // The label starts origin.X past the button position plus a 10 pixel gap,
                        // on the same Y.
                        shadedTextPosition = new Vector2(buttonPosition.X + origin.X + 10, buttonPosition.Y);
                        break;
                    }
                case Position.BottomLeft:
                    {
                        buttonPosition = new Vector2(Hud.Area.Left + origin.X, Hud.Area.Bottom - origin.Y);
                        shadedTextPosition = new Vector2(buttonPosition.X + origin.X + 10, buttonPosition.Y);
                        break;
                    }
                case Position.BottomRight:
                    {
                        buttonPosition = new Vector2(Hud.Area.Right - buttonTexture.Width + origin.X, Hud.Area.Bottom - origin.Y);
                        // The label goes to the left of the button. It ends origin.X + 10 pixels
                        // before the button position, so it starts a further full text width to
                        // the left.
                        shadedTextPosition = new Vector2(buttonPosition.X - origin.X - 10 - textSize.X, buttonPosition.Y);
                        break;
                    }
                case Position.TopLeft:
                    {
                        buttonPosition = new Vector2(Hud.Area.Left + origin.X, Hud.Area.Top + origin.Y);
                        shadedTextPosition = new Vector2(Hud.Area.Left + buttonTexture.Width + 10, Hud.Area.Top + buttonTexture.Height/2);
                        break;
                    }
                case Position.TopRight:
                    {
                        buttonPosition = new Vector2(Hud.Area.Right - buttonTexture.Width + origin.X, Hud.Area.Top + origin.Y);
                        shadedTextPosition = new Vector2(Hud.Area.Right - textSize.X - buttonTexture.Width - 10,
                                                         Hud.Area.Top + buttonTexture.Height/2);
                        break;
                    }
                case Position.BottomCenterLeft:
                    {
                        buttonPosition = new Vector2(Hud.Area.Center.X - origin.X - 30, Hud.Area.Bottom - origin.Y);
                        // The label goes to the left of the button with no extra gap, mirroring
                        // BottomCenterRight.
                        shadedTextPosition = new Vector2(buttonPosition.X - origin.X - textSize.X, buttonPosition.Y);
                        break;
                    }
                case Position.BottomCenterRight:
                    {
                        buttonPosition = new Vector2(Hud.Area.Center.X + origin.X + 30, Hud.Area.Bottom - origin.Y);
                        shadedTextPosition = new Vector2(buttonPosition.X + origin.X, buttonPosition.Y);
                        break;
                    }
            }
            // Prompts from this overload are drawn at a fixed scale of 1.
            DrawButton(buttonTexture, buttonPosition, origin, text, shadedTextPosition, textOrigin, 1.0f);
        }
        protected void DrawButton(Buttons button, Position position, string text, GameTime gameTime)
        {
            SpriteFont font = Fonts.HudFont;

            Texture2D buttonTexture = aButtonTexture;
            Vector2 textOrigin = new Vector2(0, font.MeasureString(text).Y/2);

            Vector2 buttonPosition = Vector2.Zero;
            Vector2 shadedTextPosition = Vector2.Zero;

            Vector2 textSize = font.MeasureString(text);

            switch (button)
            {
                case Buttons.A:
                    {
                        buttonTexture = aButtonTexture;
                        break;
                    }
                case Buttons.B:
                    {
                        buttonTexture = bButtonTexture;
                        break;
                    }
                case Buttons.X:
                    {
                        buttonTexture = xButtonTexture;
                        break;
                    }
                case Buttons.Y:
                    {
                        buttonTexture = yButtonTexture;
                        break;
                    }
                case Buttons.Start:
                    {
                        buttonTexture = startButtonTexture;
                        break;
                    }
                case Buttons.Back:
                    {
                        buttonTexture = backButtonTexture;
                        break;
                    }
            }

            Vector2 origin = Hud.GetTextureOrigin(buttonTexture);
            switch(position)
            {
                case Position.BottomCenter:
                    {
                        // Unlike the overload without a time, BottomCenter here centres only the
                        // button and ignores the text width, so the label extends to the right of
                        // the centre.
                        buttonPosition = new Vector2(Hud.Area.Center.X - origin.X, Hud.Area.Bottom - origin.Y);
                        shadedTextPosition = new Vector2(buttonPosition.X + origin.X + 10, buttonPosition.Y);
                        break;
                    }
                case Position.BottomLeft:
                    {
                        buttonPosition = new Vector2(Hud.Area.Left + origin.X, Hud.Area.Bottom - origin.Y);
                        shadedTextPosition = new Vector2(buttonPosition.X + origin.X + 10, buttonPosition.Y);
                        break;
                    }
                case Position.BottomRight:
                    {
                        buttonPosition = new Vector2(Hud.Area.Right - buttonTexture.Width + origin.X, Hud.Area.Bottom - origin.Y);
                        shadedTextPosition = new Vector2(buttonPosition.X - origin.X - 10 - textSize.X, buttonPosition.Y);
                        break;
                    }
                case Position.TopLeft:
                    {
                        buttonPosition = new Vector2(Hud.Area.Left + origin.X, Hud.Area.Top + origin.Y);
                        shadedTextPosition = new Vector2(Hud.Area.Left + buttonTexture.Width + 10, Hud.Area.Top + buttonTexture.Height / 2);
                        break;
                    }
                case Position.TopRight:
                    {
                        buttonPosition = new Vector2(Hud.Area.Right - buttonTexture.Width + origin.X, Hud.Area.Top + origin.Y);
                        shadedTextPosition = new Vector2(Hud.Area.Right - textSize.X - buttonTexture.Width - 10,
                                                         Hud.Area.Top + buttonTexture.Height / 2);
                        break;
                    }
                case Position.BottomCenterLeft:
                    {
                        buttonPosition = new Vector2(Hud.Area.Center.X - origin.X - 30, Hud.Area.Bottom - origin.Y);
                        shadedTextPosition = new Vector2(buttonPosition.X - origin.X - textSize.X, buttonPosition.Y);
                        break;
                    }
                case Position.BottomCenterRight:
                    {
                        buttonPosition = new Vector2(Hud.Area.Center.X + origin.X + 30, Hud.Area.Bottom - origin.Y);
                        shadedTextPosition = new Vector2(buttonPosition.X + origin.X, buttonPosition.Y);
                        break;
                    }
            }

            // Scale follows Hud.Pulsate, so the button icon pulses. The label is always drawn at
            // scale 1 by DrawShadowedString.
            DrawButton(buttonTexture, buttonPosition, origin, text, shadedTextPosition, textOrigin, Hud.Pulsate(gameTime));
        }

        private void DrawButton(Texture2D buttonTexture, Vector2 buttonPosition, Vector2 buttonOrigin, string text, Vector2 textPosition, Vector2 textOrigin, float scale)
        {
            // Opens and closes its own Begin/End pair, so it must be called outside any Begin/End
            // already open on this SpriteBatch, since XNA throws on a nested Begin.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            // Uses TransitionAlpha so the prompt fades together with the screen.
            Color color = Color.White * (TransitionAlpha / 255f);

            spriteBatch.Draw(buttonTexture, buttonPosition, null, color, 0.0f, buttonOrigin, scale, SpriteEffects.None, 0f);

            DrawShadowedString(spriteBatch, Fonts.HudFont, text, textPosition, color, textOrigin);
            
            spriteBatch.End();
        }

        /// <summary>
        /// Helper for drawing a shadowed string.
        /// </summary>
        public void DrawShadowedString(SpriteBatch spriteBatch, SpriteFont font, string value, Vector2 position, Color color, Vector2 origin)
        {
            // Shadow is half transparency.
            float alpha = (TransitionAlpha * .5f);

            // The shadow is drawn first, offset 3 pixels right and down, so the main text that
            // follows lands on top of it.
            spriteBatch.DrawString(font, value, position + new Vector2(3, 3), new Color(Color.Black, (byte)alpha),
                                   0, origin, 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, value, position, color, 0, origin, 1, SpriteEffects.None, 0);
        }

        #endregion
    }
}
