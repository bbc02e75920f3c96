/*
 * Shows a pop-up list of every level with its survived and total caveman counts, scrolled up and
 * down by the right thumbstick and closed with Back. LoadContent sizes the scroll range from the
 * level count, HandleInput moves and clamps offsetPosition, and Draw adds that offset to each row.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
#endregion

namespace XnaProject
{
    /// <summary>
    /// This is the screen that handles the stats system.
    /// </summary>
    internal class StatsScreen : GameScreen
    {
        private int height;
        private Texture2D backTexture;
        /// <summary>
        /// Only Y is changed; it shifts every drawn row together.
        /// </summary>
        private Vector2 offsetPosition;

        private int yOffset = 50;

        public StatsScreen()
        {
            IsPopup = true;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // The scroll range is the height of the list, whose rows Draw places yOffset pixels
            // apart. Example: 5 levels give 50 * 5 = 250.
            height = yOffset * Session.Instance.levels.Length;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);

            // Pushing the stick up lowers the offset and moves the list up, 5 pixels per unit of
            // stick on each input pass.
            offsetPosition.Y -= input.GetRightThumbstick((int) ControllingPlayer.Value).Y * 5f;
            // Limited to half the list height either way; with 5 levels the offset stays between
            // -125 and 125.
            offsetPosition.Y = MathHelper.Clamp(offsetPosition.Y, -height / 2, height / 2);

            if (input.IsButtonPressed(ControllingPlayer, Buttons.Back))
            {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            base.Draw(gameTime);

            SpriteBatch batch = ScreenManager.SpriteBatch;

            //We are about to begin drawing the pop-up screen.
            batch.Begin();

            float xPosition = 100f;
            float yPosition = 0f;

            Vector2 levelPos = new Vector2(xPosition, yPosition);
            float xLPosition = 700f;
            Vector2 resultPos = new Vector2(xLPosition, yPosition);

            for (int i = 0; i < Session.Instance.levels.Length; i++)
            {
                // Incremented before drawing, so the first row sits at yOffset and not at 0; row i
                // is at 50 * (i + 1) plus the offset.
                yPosition += yOffset;

                levelPos = new Vector2(xPosition, yPosition) + offsetPosition;
                batch.DrawString(Fonts.HudFont, Session.Instance.levels[i].Name, levelPos, Color.White);

                resultPos = new Vector2(xLPosition, yPosition) + offsetPosition;

                // Counts come from Session.Data.Level at the same index as the name from
                // Session.Instance.levels, so both arrays are read for every level index.
                var survived = Session.Data.Level[i].survived;
                var died = Session.Data.Level[i].died;
                string text = "";

                // Example: 7 survived and 3 died give "7/10".
                text = (survived).ToString() + "/" + (survived + died).ToString();

                batch.DrawString(Fonts.HudFont, text, resultPos, Color.White);
            }

            // The raw scroll offset is printed in yellow at the top-left.
            batch.DrawString(Fonts.HudFont, offsetPosition.Y.ToString(), Vector2.Zero, Color.Yellow);

            batch.End();

            // Drawn after the batch has ended, on top of the list.
            DrawButton(Buttons.Back, Position.BottomLeft, "Back");
        }
    }
}
