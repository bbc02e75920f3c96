/*
 * A popup message box: it dims the screens beneath, draws a backing texture on the screen center
 * with the message centered over it, and shows an A-button icon with an "OK!" label below.
 * Pressing A for the controlling player starts the exit transition, and the 0.2-second transitions
 * make it appear and vanish quickly.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
    internal class OneButtonScreen : GameScreen
    {
        const string continueText = "OK!";

        SpriteFont font;
        string text;        

        Texture2D backgroundTexture;

        public OneButtonScreen(string text)
        {
            this.text = text;
            this.IsPopup = true;
            this.TransitionOnTime = TimeSpan.FromSeconds(0.2);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            font = Fonts.HudFont;
            backgroundTexture = AssetManager.GetTexture(@"Textures/Hud/backing");
        }

        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);

            // Exit the screen if the A button is pressed
            if (input.IsButtonPressed(ControllingPlayer, Buttons.A))
            {
                ExitScreen();
            }
        }
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // Dims the screens beneath to two thirds of the transition alpha, 170 when fully on,
            // so they stay partly visible.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);


            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 screenCenter = new Vector2(viewport.Width / 2, viewport.Height / 2);
            Vector2 screenSize = new Vector2(viewport.Width, viewport.Height);


            Vector2 textSize = font.MeasureString(text);
            // Centers the message on the viewport; a 1280 by 720 viewport with 200 by 40 text
            // gives (540, 340).
            Vector2 textPosition = (screenSize - textSize) / 2;

            Rectangle backRectangle = new Rectangle(
                                (int)textPosition.X - 32,
                                (int)textPosition.Y - 16,
                                (int)textSize.X + 64,
                                (int)textSize.Y + 32);
            
            Color color = new Color(255, 255, 255) * (TransitionAlpha / 255f);

            spriteBatch.Begin();

            Vector2 continuePosition = screenCenter;
            // The prompt sits below the center by the message height plus 40 and starts half the
            // label width left of center.
            continuePosition.Y += font.MeasureString(text).Y + 40;
            continuePosition.X -= font.MeasureString(continueText).X / 2;


            Vector2 center = new Vector2(backgroundTexture.Width / 2, backgroundTexture.Height / 2);

            // The backing is scaled to 80% around its own center and placed on the screen center.
            spriteBatch.Draw(backgroundTexture, screenCenter,
                null, color,
                0, center, 0.8f,
                SpriteEffects.None, 0);

            spriteBatch.DrawString(font, text, textPosition, Color.DarkRed * (color.A / 255f));

            Vector2 continuePositionOrigin = font.MeasureString(continueText) / 2;
            // Zeroing the X origin keeps the label left-aligned 30 pixels right of the icon while
            // it stays vertically centered.
            continuePositionOrigin.X = 0;

            spriteBatch.Draw(aButtonTexture, continuePosition, null, color, 0f, Hud.GetTextureOrigin(aButtonTexture), 1f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, continueText,
                continuePosition + new Vector2(30, 0),
                Color.Green * (TransitionAlpha / 255f),
                0, continuePositionOrigin, 1, SpriteEffects.None, 0);         
            
            spriteBatch.End();

        }
    }
}
