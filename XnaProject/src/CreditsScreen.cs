#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
#endregion

namespace XnaProject
{
    /// <summary>
    /// The credits screen, shows who made the game and what assets the
    /// game is using.
    /// </summary>
    class CreditsScreen : MenuScreen
    {
        #region Fields

        Texture2D creditsTexture;

        /// <summary>
        /// Position is the top-centre of the credits image, since the origin is on the top edge.
        /// </summary>
        Vector2 position, origin;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor inherits the menu screen class and defines the title
        /// of the credits screen
        /// </summary>
        public CreditsScreen()
            : base("Credits")
        {

        }

        /// <summary>
        /// Loads the resources for this menu
        /// </summary>
        public override void LoadContent()
        {
            // Loads the base menu content
            base.LoadContent();

            // Load resources
            creditsTexture = AssetManager.GetTexture("Textures/Hud/credits");

            // Initialise the draw positions and origins for credits
            position = Hud.BottomCenter;
            // The origin sits at the top-centre, so the image starts just below Hud.BottomCenter
            // and scrolls up from there.
            origin = new Vector2(creditsTexture.Width / 2, 0);
        }

        #endregion

        #region Update

        /// <summary>
        /// Updates the screen. Scrolls the credits upwards and exits the
        /// screen once they have left the top of the screen
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Scrolls at 50 px per second of game time, independent of frame rate.
            position.Y -= seconds * 50f;

            // Exits once the bottom edge is above the screen top; fast scrolling by input reaches
            // this sooner.
            if (position.Y + creditsTexture.Height < 0)
                ExitScreen();
        }

        /// <summary>
        /// Handles the input from a player
        /// </summary>
        /// <param name="input">The input manager, containing the player's input
        /// state</param>
        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);

            float thumb = input.GetLeftThumbstick((int)ControllingPlayer).Y;
            // Only pushing the stick up speeds the scroll; pushing down never reverses it.
            if (thumb > 0)
                position.Y -= thumb * 2f;

            // Each trigger adds up to 1 px per input call to the scroll, on top of the timed
            // scroll.
            if (input.LeftTriggerValue((int)ControllingPlayer) > 0)
                position.Y -= input.LeftTriggerValue((int)ControllingPlayer);
            if (input.RightTriggerValue((int)ControllingPlayer) > 0)
                position.Y -= input.RightTriggerValue((int)ControllingPlayer);
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draw all information for the credits screen, including buttons
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            // Fades the back buffer to black (being the darkening of the main menu)
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            spriteBatch.Draw(creditsTexture, position, null,
                    Color.White * (TransitionAlpha / 255f),
                    0, origin, 1, SpriteEffects.None, 0);

            spriteBatch.End();

            // Draw "Exit"
            DrawButton(Buttons.B, Position.BottomLeft, "Exit");  

            // Draw base remains (the cursors)
            base.Draw(gameTime);
        }

        #endregion
    }
}
