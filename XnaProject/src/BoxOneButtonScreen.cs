using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// A popup message box that asks the user to acknowledge something.
    /// </summary>
    internal class BoxOneButtonScreen : ExitBoxScreen
    {
        #region Initialization

        /// <summary>
        /// Constructors a new BoxOneButtonScreen
        /// </summary>
        /// <param name="message">Message that appears in the message box</param>
        public BoxOneButtonScreen(string message) : base(message) { }

        /// <summary>
        /// Constructors a new BoxOneButtonScreen
        /// </summary>
        /// <param name="message">Message that appears in the message box</param>
        /// <param name="aButtonText">Text that appears for the A Button</param>
        /// <param name="bButtonText">Text that appears for the B Button</param>
        public BoxOneButtonScreen(string message, string aButtonText, string bButtonText)
            : base(message, aButtonText, bButtonText)
        {
            // The base constructor also receives both texts; these assignments make sure Draw sees
            // the same values when it tests them against the empty string.
            this.aButtonText = aButtonText;
            this.bButtonText = bButtonText;
        }
        #endregion

        /// <summary>
        /// Draw the BoxOneButtonScreen
        /// </summary>
        /// <param name="gameTime">An object with the complete game timing information.</param>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            GraphicsDevice graphicsDevice = ScreenManager.GraphicsDevice;
            Viewport viewport = graphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            // Snapshot of the transition alpha, so the box and the message text fade in and out
            // together.
            byte fade = TransitionAlpha;
            //fade back buffer to black
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            Vector2 center = new Vector2(viewport.Width / 2, viewport.Height / 2);
            Vector2 messageSize = font.MeasureString(message);
            // Centres the message in the viewport, independently of where the background box is
            // centred.
            Vector2 textPosition = (viewportSize - messageSize) / 2;
            Color color = new Color(255, 255, 255, (int)fade);

            spriteBatch.Begin();

            // Button prompts sit at a fixed Y of 380 pixels whatever the viewport height; A goes
            // to the right of centre and B to the left.
            Vector2 aButtonTextPosition = new Vector2(center.X + 150, 380);
            Vector2 bButtonTextPosition = new Vector2(center.X - 200, 380);
            // Using the texture's own centre as the origin makes the box draw centred on the
            // screen at 0.8 scale.
            Vector2 origin = new Vector2(backgroundTexture.Width / 2, backgroundTexture.Height / 2);
            spriteBatch.Draw(backgroundTexture, center, null, color, 0, origin, .8f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, message, textPosition, new Color(Color.DarkRed.R, Color.DarkRed.G, Color.DarkRed.B, color.A));
            // An empty text hides that button prompt altogether.
            if (aButtonText != "")
            {
                SetButtonA(spriteBatch, font, aButtonText, aButtonTextPosition);
            }
            if (bButtonText != "")
            {
                SetButtonB(spriteBatch, font, bButtonText, bButtonTextPosition);
            }
            spriteBatch.End();
        }
    }
}
