/*
 * Shows a modal popup with a message and up to two button prompts, and reports the player's choice
 * through two events. The constructors store the message and optional button labels, mark the
 * screen as a popup and give it 0.2-second fades. LoadContent must run before Draw, because Draw
 * uses the textures and font it sets. Each frame, HandleInput raises Accepted on a menu-select
 * press or Cancelled on a menu-cancel press and then closes the screen. Draw dims what lies
 * beneath, centres the backing texture and the message, and draws each button whose label is not
 * empty beside its icon.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
    class ExitBoxScreen : GameScreen
    {
        #region Fields

        protected string message;
        /// <summary>
        /// Default labels; the three-argument constructor replaces them, and Draw skips a button
        /// whose label is empty.
        /// </summary>
        protected string aButtonText = "Quit";
        protected string bButtonText = "Cancel";

        protected SpriteFont font;

        protected Texture2D backgroundTexture;

        protected Texture2D buttonATexture;
        protected Texture2D buttonBTexture;

        #endregion

        #region Events

        /// <summary>
        /// Raised from HandleInput with the index of the player who pressed select, before the
        /// screen exits; the null check makes subscribing optional.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled ;

        #endregion

        #region Initialization


        public ExitBoxScreen(string message)
            : this(message, true)
        { }
        /// <summary>
        /// Chains to the two-argument constructor first, so the popup setup runs before the custom
        /// labels overwrite the defaults.
        /// </summary>
        public ExitBoxScreen(string message, string aButtonText, string bButtonText)
            : this(message, true)
        {
            this.aButtonText = aButtonText;
            this.bButtonText = bButtonText;
        }

        public ExitBoxScreen(string message, bool includeUsageText)
        {
            this.message = message;
           
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);

        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            // Textures come from AssetManager; Draw centres and scales the backing, and SetButtonA
            // and SetButtonB draw the two icons.
            backgroundTexture = AssetManager.GetTexture("Textures/Hud/backing");
            buttonATexture = AssetManager.GetTexture("Textures/Icons/button_a");
            buttonBTexture = AssetManager.GetTexture("Textures/Icons/button_b");

            font = Fonts.DescriptionFont;
            
            
        }

        #endregion

        #region Handle Input
        public override void HandleInput(InputManager input)
        {
            PlayerIndex playerIndex;

            // Select is tested first, so if both select and cancel register in one frame only
            // Accepted is raised; in either branch the event fires before ExitScreen is called.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }
        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch batch = this.ScreenManager.SpriteBatch;

            // Dims the screens beneath to two thirds of the transition alpha, e.g. 170 when the
            // popup is fully on at 255.
            this.ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            // The screen centre, e.g. (640, 360) on a 1280x720 viewport.
            Vector2 viewportCenter = new Vector2(viewport.Width / 2, viewport.Height / 2);
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            
            Vector2 textSize = font.MeasureString(message);
            // Centres the message in the viewport: on 1280x720 a 400x40 string gives a top-left of
            // (440, 340).
            Vector2 textPosition = (viewportSize - textSize) / 2;

            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - 32,
                                                          (int)textPosition.Y - 16,
                                                          (int)textSize.X + 64,
                                                          (int)textSize.Y + 32);

            // Fade the popup alpha during transitions.
            Color color = new Color(255, 255, 255) * (TransitionAlpha / 255f);
            // Draw the background rectangle.


            batch.Begin();
            // Button rows sit at a fixed y of 380 whatever the viewport height; with a centre x of
            // 640, A is at (790, 380) and B at (440, 380), so B is on the left.
            Vector2 buttonAPos = new Vector2(viewportCenter.X+150, 380);
            Vector2 buttonBPos = new Vector2(viewportCenter.X-200, 380);

            Vector2 origin = new Vector2(backgroundTexture.Width / 2, backgroundTexture.Height / 2);
            // With the origin at the texture's centre, the backing's middle lands on the screen
            // centre; it is drawn at 80 percent size and fades with the popup.
            batch.Draw(backgroundTexture, viewportCenter, null, color, 0.0f, origin, 0.8f, SpriteEffects.None, 0.0f);

            // Multiplying by color.A / 255 fades the message in step with the backing.
            batch.DrawString(font, message, textPosition, Color.DarkRed * (color.A / 255f));

            // An empty label hides both the button's icon and its text.
            if (aButtonText != "") { SetButtonA(batch, font, aButtonText, buttonAPos); }

            if (bButtonText != "") { SetButtonB(batch, font, bButtonText, buttonBPos); }

            batch.End();

        }

        /// <summary>
        /// Draws the A icon with its top-left at position and right-aligns the label 20 pixels to
        /// its left and 20 pixels down, so a 50-pixel-wide label for an icon at (790, 380) starts
        /// at (720, 400). The font argument is replaced by the screen manager's font.
        /// </summary>
        protected void SetButtonA(SpriteBatch spriteBatch, SpriteFont font, string message, Vector2 position)
        {
            int verticalPadding = 20;
            int horizontalPadding = 20;

            font = this.ScreenManager.Font;

            float textWidth = font.MeasureString(message).X;

            Vector2 origin = new Vector2(buttonATexture.Width / 2, buttonATexture.Height / 2);
            spriteBatch.Draw(buttonATexture, position,
                     Color.White * (TransitionAlpha / 255f));

            DrawShadowedString(spriteBatch, font,
            message, new Vector2(position.X - textWidth - horizontalPadding, position.Y + verticalPadding),
            Color.Orange * (TransitionAlpha / 255f));
        }

        /// <summary>
        /// Draws the B icon at position and puts the label 70 pixels to its right and 20 pixels
        /// down, e.g. (510, 400) for an icon at (440, 380); as in SetButtonA, the screen manager's
        /// font replaces the argument.
        /// </summary>
        protected void SetButtonB(SpriteBatch spriteBatch, SpriteFont font, string message, Vector2 position)
        {

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.TitleSafeArea.X, ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Y);
            float titleSafeWidth, titleSafeHeight;
            titleSafeWidth = this.ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Width;
            titleSafeHeight = this.ScreenManager.GraphicsDevice.Viewport.TitleSafeArea.Height;
            int verticalPadding = 20;
            int horizontalPadding = 70;

            font = this.ScreenManager.Font;
            

            float textWidth = font.MeasureString(message).X;


            spriteBatch.Draw(buttonBTexture, position,
                     Color.White * (TransitionAlpha / 255f));

            DrawShadowedString(spriteBatch, font,
            message, new Vector2(position.X + horizontalPadding, position.Y + verticalPadding),
            Color.Orange * (TransitionAlpha / 255f));
        }
        /// <summary>
        /// Draws a black copy one pixel down and to the right with the text's alpha, then the
        /// coloured text over it; swapping the two calls would cover the text with its shadow.
        /// </summary>
        private void DrawShadowedString(SpriteBatch batch, SpriteFont font, string value, Vector2 position, Color color)
        {
            batch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), new Color(Color.Black, color.A));
            batch.DrawString(font, value, position, color);
        }

        #endregion
    }
}
