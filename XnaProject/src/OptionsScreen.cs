using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using XnaProject.BloomPostprocess;


namespace XnaProject
{
    /// <summary>
    /// Popup that shows one option texture at a time, chosen by an OptionSwitch. Subclasses fill
    /// the options list.
    /// </summary>
    class OptionsScreen : MenuScreen
    {
        #region Switch and Textuters
        protected OptionSwitch optionSwitch;

        protected List<Option> options = new List<Option>();

        protected Vector2 texturePosition;
        protected Vector2 textPosition;

        /// <summary>
        /// Static, so the chosen index is shared by every OptionsScreen and can be read from other
        /// screens.
        /// </summary>
        public static int CurrentIndex { get; set; }
        #endregion

        #region Constructor and LoadContent
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="menuTitle"></param>
        public OptionsScreen(string menuTitle)
            : base(menuTitle)
        {
            IsPopup = true;

            /// Sets the current index for Options to 0.
            CurrentIndex = 0;
        }
        /// <summary>
        /// Loads the textures for the Optioned Screens.
        /// </summary>
        public override void LoadContent()
        {

            /// Sets the following options to indixated positions in context with the menu.
            texturePosition = Hud.Center;
            // The texture sits 50 pixels above the centre, and the switch text 150 below that,
            // which is 100 below the centre.
            texturePosition.Y -= 50;

            textPosition = texturePosition;
            textPosition.Y += 150;


            /// Placeholder list of option names.
            List<string> optionNames = new List<string>()
            {
                ""
            };

           /// Creates a new OptionSwitch for the option list.
            optionSwitch = new OptionSwitch(ScreenManager.Game.Content, 
                0,
                textPosition, 
                optionNames);

            // Base content loads after the switch is built.
            base.LoadContent();
        }
        #endregion

        #region HandleInput

        /// <summary>
        /// Functionality for the cursor in conjuncture with the OptionsSwitch
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);
            // Base input runs first, so hover and buttons are applied before the switch reads the
            // same cursor.
            HandleInput(input, cursor);
        }

        /// <summary>
        /// Overloads the previous HandleInput, to pass in the cursor.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="cursor"></param>
        public virtual void HandleInput(InputManager input, Cursor cursor)
        {
            
            optionSwitch.HandleInput(input, cursor);
            // The index is copied on every input pass, so Draw and subclasses always see the
            // switch's latest choice.
            OptionsScreen.CurrentIndex = optionSwitch.CurrentIndex;
           
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the OptionsScreen
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Color textureColor = Color.White * (TransitionAlpha / 255f);


            spriteBatch.Begin();

            if (IsActive)
            {
                // Something draws only if options has an entry at CurrentIndex. With an empty list
                // nothing is drawn.
                for (int i = 0; i < options.Count; i++)
                {
                     /// Only draws the option switch of 'Indexed' options.
                    if (i == CurrentIndex)
                    {

                        spriteBatch.Draw(options[i].Texture, texturePosition, null, textureColor, 0.0f, Hud.GetTextureOrigin(options[i].Texture),
                        1.0f, SpriteEffects.None, 0.0f);
                         optionSwitch.Draw(spriteBatch);

                       
                    }
                }

            }
            spriteBatch.End();

            // Base is called after End because it opens its own sprite batch.
            base.Draw(gameTime);
        }
        #endregion

    }
}
