/*
 * Draws a message popup over the screen beneath it. The back buffer is dimmed, and a background
 * image and the message are centred in the viewport. Up to two button labels are drawn, each only
 * when its label is non-empty. Both constructors hand their text to ExitBoxScreen, and Draw uses
 * the font, background texture and transition state inherited from that base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace XnaProject
{
    class BoxOneButtonScreen : ExitBoxScreen
    {
        public BoxOneButtonScreen(string message)
            : base(message)
        {
            
        }
        public BoxOneButtonScreen(string message, string aButtonText, string bButtonText)
            : base(message, aButtonText, bButtonText)
        {
            this.aButtonText = aButtonText;
            this.bButtonText = bButtonText;
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Dims what lies behind the popup to two thirds of the current transition alpha.
            // Multiplying before dividing keeps integer precision, so 255 gives 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Vector2 center = new Vector2(viewport.Width / 2, viewport.Height / 2);

            Vector2 viewPortSize = new Vector2(viewport.Width, viewport.Height);

            Vector2 messageSize = font.MeasureString(message);

            // Centres the message: a 1280x720 viewport and a 400x40 message give (440, 340).
            Vector2 textPosition = (viewPortSize - messageSize) / 2;

            Color color = new Color(255, 255, 255, TransitionAlpha);
            // Fade the popup alpha during transitions.

            spriteBatch.Begin();

            // The buttons sit at a fixed y of 380 whatever the viewport height, with A right of
            // centre and B left of it.
            Vector2 buttonAPos = new Vector2(center.X + 150, 380);
            Vector2 buttonBPos = new Vector2(center.X - 200,380);
            // The origin and the 0.8 scale centre the shrunken background on the viewport centre.
            Vector2 origin = new Vector2(backgroundTexture.Width / 2, backgroundTexture.Height / 2);
            spriteBatch.Draw(backgroundTexture, center, null,
                                    color, 0, origin, .8f, SpriteEffects.None, 0);

            // Draw the message box text
            spriteBatch.DrawString(font, message, textPosition,
                                   new Color(Color.DarkRed, color.A));// message box text is in a red font

            if (aButtonText != "")
                SetButtonA(spriteBatch, font, aButtonText, buttonAPos);

            if (bButtonText != "")
                SetButtonB(spriteBatch, font, bButtonText, buttonBPos);


            spriteBatch.End();
        }
    }
}
