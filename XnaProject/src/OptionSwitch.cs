#region Using Statements
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using XnaLibrary;
#endregion

namespace XnaProject
{
    /// <summary>
    /// The class which defines the "OptionSwitch" Spinner Menu Entry
    /// </summary>
    public class OptionSwitch
    {
        #region Fields

        /// <summary>
        /// Draw renders the arrows at this scale, and SetCollision scales their hit boxes by it to
        /// match.
        /// </summary>
        private const float arrowScale = 0.5f;

        // Current selected index
        private int currentIndex = 0;

        // Text for the option
        private string text;

        // Arrow texture asset
        private Texture2D arrowTexture;

        // Hovered over arrow texture asset
        private Texture2D arrowHoveredTexture;

        // Background texture asset
        private Texture2D backgroundTexture;

        // Position of the option
        private Vector2 position;

        // Texture origin for the background
        private Vector2 backgroundTextureOrigin;

        // Texture origin for the arrows
        private Vector2 arrowOrigin;

        // Vector 2 position for the left arrow and the right arrow
        private Vector2 arrowLeftPosition, arrowRightPosition;

        // Bounding rectangle for the spinner menu entry.
        // Used to calculate the select box in which the tool tips appear.  
        private Rectangle arrowLeftBoundingRectangle,
            arrowRightBoundingRectangle,
            optionRectangle;

        // Defines whether the cursor is hovering over the texture or not
        public bool hoverLeft;
        public bool hoverRight;

        // Defined by the ScreenManager
        private SpriteFont font;

        #endregion

        #region Properties

        /// <summary>
        /// Replaced by reference in Load, so callers that pass a list share it with this entry
        /// rather than a copy.
        /// </summary>
        private List<string> options = new List<string>();

        public List<string> Options
        {
            get { return options; }
            set { options = value; }
        }

        /// <summary>
        /// Gets the current selected option (points to an item in the Options array)
        /// </summary>
        public string CurrentOption
        {
            // Throws if CurrentIndex is outside the options list; only HandleInput clamps it.
            get { return options[CurrentIndex]; }
        }

        /// <summary>
        /// Gets and sets the index of the currently selected option
        /// </summary>
        public int CurrentIndex
        {
            get { return currentIndex; }
            // No clamping here; an out-of-range value reaches Draw unchecked and throws there.
            set { currentIndex = value; }
        }

        /// <summary>
        /// Gets and sets the text being displaced currently by the spinner menu
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        #endregion

        #region Mutators

        /// <summary>
        /// Moves the arrows apart by offset on each call, so repeated calls add up; the option box
        /// itself is unchanged.
        /// </summary>
        public void SetArrowOffset(float offset)
        {
            arrowLeftPosition.X -= offset;
            arrowRightPosition.X += offset;

            SetCollision();
        }

        /// <summary>
        /// Moves the arrows and the option down by y, and rebuilds their boxes at the new Y.
        /// </summary>
        public void SetPositionOffset(float y)
        {
            arrowLeftPosition.Y += y;
            arrowRightPosition.Y += y;
            position.Y += y;

            SetCollision();
        }

        /// <summary>
        /// Arrow boxes are centred on the arrow positions and shrunk to the drawn size. For
        /// example, a 64x64 arrow gives a 32x32 box starting 16 px left of and above its centre.
        /// The option box has a fixed height of 40 px.
        /// </summary>
        private void SetCollision()
        {
            arrowLeftBoundingRectangle = new Rectangle(
                (int)(arrowLeftPosition.X - (arrowTexture.Width / 2) * arrowScale),
                (int)(arrowLeftPosition.Y - (arrowTexture.Height / 2) * arrowScale),
                (int)(arrowTexture.Width * arrowScale),
                (int)(arrowTexture.Height * arrowScale));

            arrowRightBoundingRectangle = new Rectangle(
                (int)(arrowRightPosition.X - (arrowTexture.Width / 2) * arrowScale),
                (int)(arrowRightPosition.Y - (arrowTexture.Height / 2) * arrowScale),
                (int)(arrowTexture.Width * arrowScale),
                (int)(arrowTexture.Height * arrowScale));

            optionRectangle = new Rectangle(
                (int)(position.X - backgroundTextureOrigin.X),
                (int)(position.Y - (backgroundTextureOrigin.Y / 2)),
                backgroundTexture.Width,
                40);
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Empty by default, so constructors that take no title draw a leading space before the
        /// option text.
        /// </summary>
        string title ="";

        /// <summary>
        /// Constructor for the spinner menu entry. Used mainly interally
        /// </summary>
        public OptionSwitch() { }

        /// <summary>
        /// Constructor for the spinner menu entry. Used to create a new spinner menu
        /// entry. Parameters are as follows:
        ///     content         : Required loads the spinner menu entry assets into this content manager
        ///     currentIndex    : The option of the options list to be point to (0 for first option etc)
        ///     position        : The position to draw this option
        /// </summary>
        public OptionSwitch(ContentManager content, int currentIndex, Vector2 position)
        {
            // Options is still empty here, so Load leaves the text unset; Draw and HandleInput
            // need the options, which the caller gives through Options.
            Load(content, currentIndex, position, options, title);
        }

        /// <summary>
        /// Constructor for the spinner menu entry. Used to create a new spinner menu
        /// entry. Parameters are as follows:
        ///     content         : Required loads the spinner menu entry assets into this content manager
        ///     currentIndex    : The option of the options list to be point to (0 for first option etc)
        ///     position        : The position to draw this option
        ///     List<string>    : The list of options to point to
        /// </summary>
        public OptionSwitch(ContentManager content, int currentIndex,
            Vector2 position, List<string> options)
        {
            Load(content, currentIndex, position, options, title);
        }

        /// <summary>
        /// Constructor for the spinner menu entry. Used to create a new spinner menu
        /// entry. Parameters are as follows:
        ///     content         : Required loads the spinner menu entry assets into this content manager
        ///     currentIndex    : The option of the options list to be point to (0 for first option etc)
        ///     position        : The position to draw this option
        ///     string          : The one option to point to
        /// </summary>
        public OptionSwitch(ContentManager content, int currentIndex,
            Vector2 position, string option)
        {
            // The single option is added before Load, which then reads options[currentIndex];
            // currentIndex must be 0.
            options.Add(option);
            Load(content, currentIndex, position, options, title);
        }

        /// <summary>
        /// Constructor for the spinner menu entry. Used to create a new spinner menu
        /// entry. Parameters are as follows:
        ///     content         : Required loads the spinner menu entry assets into this content manager
        ///     currentIndex    : The option of the options list to be point to (0 for first option etc)
        ///     position        : The position to draw this option
        ///     List<string>    : The list of options to point to
        ///     title           : The title to draw before every switching option
        /// </summary>
        public OptionSwitch(ContentManager content, int currentIndex,
            Vector2 position, List<string> options, string title)
        {
            Load(content, currentIndex, position, options, title);
        }

		/// <summary>
		/// Constructor for the spinner menu entry. Used to create a new spinner menu
		/// entry. Parameters are as follows:
		///     content         : Required loads the spinner menu entry assets into this content manager
		///     currentIndex    : The option of the options list to be point to (0 for first option etc)
		///     position        : The position to draw this option
		///     List<int>       : The list of options to point to
		///     title           : The title to draw before every switching option
		/// </summary>
		public OptionSwitch(ContentManager content, int currentIndex,
			Vector2 position, List<int> options, string title)
		{
            // The numbers are converted to their text form once, so later changes to the source
            // list are not seen.
            for(int i = 0; i < options.Count; i++)
                this.options.Add(options[i].ToString());

			Load(content, currentIndex, position, this.options, title);
		}

		/// <summary>
		/// Precondition: when options are given, currentIndex must be within them, or the text
		/// lookup throws.
		/// </summary>
		public void Load(ContentManager content, int currentIndex, Vector2 position, 
            List<string> options, string title)
        {
            this.currentIndex = currentIndex;
            this.position = position;
            this.options = options;
            this.title = title;

            // Loads the background texture from the asset manager
            backgroundTexture = AssetManager.GetTexture("Textures/Hud/TextBG");

            // Sets the texture origin of the background texture
            backgroundTextureOrigin = Hud.GetTextureOrigin(backgroundTexture);

            // Loads the arrow texture from the asset manager
            arrowTexture = AssetManager.GetTexture("Textures/Hud/arrow");

            // Loads the hovered arrow texture from the asset manager
            arrowHoveredTexture = AssetManager.GetTexture("Textures/Hud/arrow8bit");
            
            arrowOrigin = Hud.GetTextureOrigin(arrowTexture);
            arrowLeftPosition = position;
            // Each arrow sits half the background origin away from the centre, which is a quarter
            // of the background width.
            arrowLeftPosition.X -= backgroundTextureOrigin.X / 2;

            arrowRightPosition = position;
            arrowRightPosition.X += backgroundTextureOrigin.X / 2;

            // These unscaled boxes are overwritten by SetCollision at the end of this method.
            arrowLeftBoundingRectangle = new Rectangle(
                ((int)arrowLeftPosition.X - (arrowTexture.Width / 2)),
                ((int)arrowLeftPosition.Y - (arrowTexture.Height / 2)),
                (arrowTexture.Width),
                (arrowTexture.Height));

            arrowRightBoundingRectangle = new Rectangle(
                ((int)arrowRightPosition.X - (arrowTexture.Width / 2)),
                ((int)arrowRightPosition.Y - (arrowTexture.Height / 2)),
                (arrowTexture.Width),
                (arrowTexture.Height));

            // Instance of the menu font from the Fonts class
            font = Fonts.MenuFont;


            // Initial text for the spinner menu
            if (options.Count > 0)
                text = options[currentIndex];

            // Must come after the textures load, since the boxes are sized from the arrow and
            // background textures.
            SetCollision();
        }

        #endregion

        #region Handle Input and Tooltip

        /// <summary>
        /// Handles the input of the cursor
        /// </summary>
        /// <param name="input">The input detected</param>
        /// <param name="cursor">The cursor detected</param>
        public void HandleInput(InputManager input, Cursor cursor)
        {
            // The switch actions only step the index while the cursor is over the option box.
            if(cursor.Intersects(optionRectangle))
            {
                // Cursor has activated the left arrow
                if (input.IsActionTriggered(Actions.MenuSwitchLeft, cursor.ControllingPlayer))
                {
                    // Changes the spinner menu entry option down
                    currentIndex--;
                }
                // Cursor has activated the right arrow
                if (input.IsActionTriggered(Actions.MenuSwitchRight, cursor.ControllingPlayer))
                {
                    // Changes the spinner menu entry option up
                    currentIndex++;
                }
            }

            // Cursor intersects the left arrow being hovered over
            hoverLeft = cursor.Intersects(arrowLeftBoundingRectangle);

            // At the first option the left arrow never shows a hover highlight.
            if (currentIndex == 0)
                hoverLeft = false;

            // Cursor has activated the left arrow
            if (cursor.Intersects(arrowLeftBoundingRectangle) && input.IsActionTriggered(Actions.MenuSelect, cursor.ControllingPlayer))
            {      
                // Changes the spinner menu entry option down
                currentIndex--;
            }

            // Cursor intersects the right arrow being hovered over
            hoverRight = cursor.Intersects(arrowRightBoundingRectangle);

            // Repeats the first-option check after the select step may have changed the index.
            if (currentIndex == 0)
                hoverLeft = false;

            // At the last option the right arrow never shows a hover highlight.
            if (CurrentIndex == options.Count - 1)
                hoverRight = false;

            // Cursor has activated the right arrow
            if (cursor.Intersects(arrowRightBoundingRectangle) && input.IsActionTriggered(Actions.MenuSelect, cursor.ControllingPlayer))
            {           
                // Changes the spinner menu entry option up
                currentIndex++;  
            }                                                                   

            // Clamps the current index within 0 and the number of options
            currentIndex = MathHelper.Clamp(currentIndex, 0, options.Count - 1);

            // Set the options text
            text = options[currentIndex];
        }

        #endregion

        #region Draw

        /// <summary>
        /// Nornmal spinner menu entry draw method
        /// </summary>
        /// <param name="spriteBatch">Draw all 2D textures</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Colours of the texture are white
            Color leftColor = Color.White;
            // Arrows fade to 0.2 alpha at either end of the list to show no further step that way.
            Color rightColor = Color.White;

            spriteBatch.Draw(backgroundTexture, position, null, 
                Color.White, 0.0f, backgroundTextureOrigin, 1.0f, 
                SpriteEffects.None, 0);

            // If the left texture is being hovered over
            if (hoverLeft)
                leftColor = Color.Yellow;

            // Sets the colour to be ghosted
            if (currentIndex == 0)
                leftColor = leftColor * 0.2f;

            spriteBatch.Draw(arrowTexture, arrowLeftPosition, null,
                leftColor, 0.0f, arrowOrigin, arrowScale,
                SpriteEffects.FlipHorizontally, 0);

            // If the right texture is being hovered over
            if (hoverRight)
                rightColor = Color.Yellow;

            // Sets the colour to be ghosted
            if (currentIndex == options.Count - 1)
                rightColor = rightColor * 0.2f;

            spriteBatch.Draw(arrowTexture, arrowRightPosition, null,
                rightColor, 0.0f, arrowOrigin, arrowScale,
                SpriteEffects.None, 0);

            // Update the menu entry text anticipating a language change.
            text = options[currentIndex];

            // The title is always followed by a space, even when the title is empty.
            Hud.DrawCenteredText(spriteBatch, Fonts.HudFont, title + " " + text, position, Color.White);
        }

        /// <summary>
        /// Spinner menu entry draw method with ghosted arrows
        /// </summary>
        /// <param name="spriteBatch">Draw all 2D textures</param>
        public void DrawWithoutArrows(SpriteBatch spriteBatch)
        {
            // Colours of the arrows are ghosted white
            Color color = Color.White * 0.2f;

            spriteBatch.Draw(backgroundTexture, position, null,
                Color.White, 0.0f, backgroundTextureOrigin, 1.0f,
                SpriteEffects.None, 0);

            spriteBatch.Draw(arrowTexture, arrowLeftPosition, null,
                color, 0.0f, arrowOrigin, arrowScale,
                SpriteEffects.FlipHorizontally, 0);

            spriteBatch.Draw(arrowTexture, arrowRightPosition, null,
                color, 0.0f, arrowOrigin, arrowScale,
                SpriteEffects.None, 0);

            // Update the menu entry text anticipating a language change.
            text = options[currentIndex];

            // Both arrows are always ghosted here whatever the index, so this form shows a value
            // that cannot be changed.
            Hud.DrawCenteredText(spriteBatch, Fonts.HudFont, title + " " + text, position, Color.White);
        }

        #endregion
    }
}
