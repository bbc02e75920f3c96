using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
    /// <summary>
    /// A popup screen that shows how often each level was survived.
    /// </summary>
    internal class StatsScreen : GameScreen
    {
        int height;
        Texture2D backTexture;
        #region Initialization

        /// <summary>
        /// Constructors a Stats Screen
        /// </summary>
        public StatsScreen()
        {
            IsPopup = true;
        }
        int yOffset = 50;
        Vector2 offsetPosition;
        #endregion
        public override void LoadContent()
        {
            base.LoadContent();
            // The height of the list, whose rows Draw places yOffset pixels apart; half of it
            // bounds the scroll in each direction. For example, 10 levels give 50 * 10 = 500, so
            // the scroll runs from -250 to 250.
            height = yOffset * Session.Instance.levels.Length;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);
            // Pushing the stick up moves the list up. At full deflection that is 5 pixels per
            // input poll.
            offsetPosition.Y -= input.GetRightThumbstick((int)ControllingPlayer.Value).Y * 5;
            // Clamp needs floats; the integer division happens first, so an odd height loses half
            // a pixel.
            offsetPosition.Y = MathHelper.Clamp(offsetPosition.Y, -height / 2, height / 2);
            if (input.IsButtonPressed(ControllingPlayer, Buttons.Back))
            {
                ExitScreen();
            }
        }

        /// <summary>
        /// Draws the Stats Screen
        /// </summary>
        /// <param name="gameTime">An object with the complete game timing information.</param>
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            base.Draw(gameTime);
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            float x = 100;
            float y = 0;
            Vector2 position = new Vector2(x, y);
            float resultX = 700;
            Vector2 resultPosition = new Vector2(resultX, y);
            for (int i = 0; i < Session.Instance.levels.Length; i++)
            {
                // Increment first, so the first row sits 50 pixels down rather than at the top
                // edge.
                y += yOffset;
                position = new Vector2(x, y) + offsetPosition;
                spriteBatch.DrawString(Fonts.HudFont, Session.Instance.levels[i].Name, position, Color.White);
                resultPosition = new Vector2(resultX, y) + offsetPosition;
                // Session.Data.Level is indexed in parallel with Session.Instance.levels, so it
                // must hold at least as many entries.
                int survived = Session.Data.Level[i].survived;
                int died = Session.Data.Level[i].died;

                // Shows survivals out of attempts. For example, 3 survived and 2 died gives "3/5".
                string text = survived + "/" + (survived + died);
                spriteBatch.DrawString(Fonts.HudFont, text, resultPosition, Color.White);
            }
            // Prints the current scroll offset in the top-left corner.
            spriteBatch.DrawString(Fonts.HudFont, offsetPosition.Y.ToString(), Vector2.Zero, Color.Yellow);
            spriteBatch.End();
            DrawButton(Buttons.Back, Position.BottomLeft, "Back");
        }
    }
}
