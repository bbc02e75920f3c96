/*
 * Steps through a list of option strings with left and right arrows drawn on either side of a
 * background panel, showing the title followed by the chosen option. Load, which every constructor
 * with content calls, stores the list and position, gets the textures and places the arrows, then
 * SetCollision builds the hit rectangles; both offset methods move the arrows and call
 * SetCollision again. HandleInput tests a Cursor's point against those rectangles to move
 * currentIndex and to set the hover flags that Draw uses for tinting. Only HandleInput's clamp
 * keeps the index in range; the draw methods and CurrentOption read options[currentIndex]
 * directly.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
    public class OptionSwitch
    {
        /// <summary>
        /// Arrows are drawn and hit-tested at half their texture size.
        /// </summary>
        private const float arrowScale = 0.5f;

        private int currentIndex;
        private string text;

        private Texture2D arrowTexture;
        private Texture2D arrowHoveredTexture;
        private Texture2D backgroundTexture;

        private Vector2 position;
        private Vector2 backgroundTextureOrigin;
        private Vector2 arrowOrigin;
        private Vector2 arrowLeftPosition;
        private Vector2 arrowRightPosition;

        private Rectangle arrowLeftBoundingRectangle;
        private Rectangle arrowRightBoundingRectangle;
        private Rectangle optionRectangle;

        /// <summary>
        /// Set by HandleInput and read by Draw to tint an arrow yellow; being public, other code
        /// can set them too.
        /// </summary>
        public bool hoverLeft = false;
        public bool hoverRight = false;
        private List<string> options = new List<string> ();
        private string title = "";

        SpriteFont font;

        /// <summary>
        /// Throws when the list is empty or the index is out of range.
        /// </summary>
        public string CurrentOption
        {
            get { return options [ CurrentIndex ]; }
        }
        public int CurrentIndex
        {
            get { return currentIndex; }
            // The setter does not clamp; a value outside the list makes CurrentOption and both
            // draw methods throw until HandleInput clamps it.
            set { currentIndex = value; }
        }
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// Offsets add up across calls: 20 moves the left arrow 20 left and the right arrow 20
        /// right, widening the gap by 40.
        /// </summary>
        public void SetArrowOffset ( float offset )
        {
            arrowLeftPosition.X -= offset;
            arrowRightPosition.X += offset;
            SetCollision ();
        }

        /// <summary>
        /// Moves the arrows and the panel down by y, or up when y is negative.
        /// </summary>
        public void SetPositionOffset ( float y )
        {
            arrowLeftPosition.Y += y;
            arrowRightPosition.Y += y;
            SetCollision ();
            position.Y += y;
        }

        private void SetCollision ()
        {
            // Each hit box is the scaled arrow size centred on its arrow; Width / 2 is integer
            // division before the scale, so a 64-wide arrow gives an offset of 16 and a 32-wide
            // box, and a 65-wide one gets the same offset.
            arrowLeftBoundingRectangle
                = new Rectangle ( ( int ) ( arrowLeftPosition.X -
                    arrowTexture.Width / 2 * arrowScale ),
                ( int ) ( arrowLeftPosition.Y -
                    arrowTexture.Height / 2 * arrowScale ),
                ( int ) ( arrowTexture.Width * arrowScale ),
                ( int ) ( arrowTexture.Height * arrowScale ) );
            arrowRightBoundingRectangle
                = new Rectangle ( ( int ) ( arrowRightPosition.X -
                    arrowTexture.Width / 2 * arrowScale ),
                ( int ) ( arrowRightPosition.Y -
                    arrowTexture.Height / 2 * arrowScale ),
                ( int ) ( arrowTexture.Width * arrowScale ),
                ( int ) ( arrowTexture.Height * arrowScale ) );
            // The panel box starts at position minus the background origin's X and half its Y, is
            // as wide as the background, and has a fixed height of 40.
            optionRectangle
                = new Rectangle ( ( int ) ( position.X -
                    backgroundTextureOrigin.X ),
                ( int ) ( position.Y -
                    backgroundTextureOrigin.Y / 2 ),
                backgroundTexture.Width, 40 );
        }

        /// <summary>
        /// Sets nothing beyond the field initialisers, so Load must run before any other method.
        /// </summary>
        public OptionSwitch () { }

        public OptionSwitch ( ContentManager content, int currentIndex,
            Vector2 position )
        {
            // This uses the class's own empty list, so Load leaves the text unset; Draw and
            // HandleInput need options, which a later call to Load gives.
            Load ( content, currentIndex, position, options, title );
        }

        public OptionSwitch ( ContentManager content, int currentIndex,
            Vector2 position, List<string> options )
        {
            Load ( content, currentIndex, position, options, title );
        }

        public OptionSwitch ( ContentManager content, int currentIndex,
            Vector2 position, string option )
        {
            // The single option goes into this instance's own list, which Load then keeps.
            options.Add ( option );
            Load ( content, currentIndex, position, options, title );
        }

        public OptionSwitch ( ContentManager content, int currentIndex,
            Vector2 position, List<string> options, string title )
        {
            Load ( content, currentIndex, position, options, title );
        }

        public OptionSwitch ( ContentManager content, int currentIndex,
            Vector2 position, List<int> options, string title )
        {
            // Numbers become their decimal strings, so 1, 2, 3 become "1", "2", "3".
            for ( int i = 0; i < options.Count; i++ )
                this.options.Add ( options [ i ].ToString () );

            Load ( content, currentIndex, position, this.options, title );
        }

        public void Load ( ContentManager content, int currentIndex,
            Vector2 position, List<string> options, string title )
        {
            this.currentIndex = currentIndex;
            this.position = position;
            // The caller's list object is kept, not copied, so later changes to it show up here.
            this.options = options;
            this.title = title;

            // Textures come from AssetManager; the content parameter is not used in Load.
            backgroundTexture
                = AssetManager.GetTexture ( @"Textures/Hud/TextBG" );
            backgroundTextureOrigin = Hud.GetTextureOrigin ( backgroundTexture );

            arrowTexture = AssetManager.GetTexture ( @"Textures/Hud/arrow" );
            arrowHoveredTexture = AssetManager.GetTexture ( @"Textures/Hud/arrow8bit" );
            arrowOrigin = Hud.GetTextureOrigin ( arrowTexture );

            // The arrows sit half the background origin's X to either side of position, so an
            // origin X of 100 puts them 50 left and 50 right.
            arrowLeftPosition = position;
            arrowLeftPosition.X -= backgroundTextureOrigin.X / 2;
            arrowRightPosition = position;
            arrowRightPosition.X += backgroundTextureOrigin.X / 2;
            // These full-size boxes are replaced by the scaled ones when SetCollision runs at the
            // end of Load.
            arrowLeftBoundingRectangle = new Rectangle (
                ( int ) arrowLeftPosition.X - arrowTexture.Width / 2,
                ( int ) arrowLeftPosition.Y - arrowTexture.Height / 2,
                arrowTexture.Width, arrowTexture.Height );
            arrowRightBoundingRectangle = new Rectangle (
                ( int ) arrowRightPosition.X - arrowTexture.Width / 2,
                ( int ) arrowRightPosition.Y - arrowTexture.Height / 2,
                arrowTexture.Width, arrowTexture.Height );

            font = Fonts.MenuFont;
            // With options, currentIndex must be a valid index or this throws.
            if ( options.Count > 0 )
                text = options [ currentIndex ];

            SetCollision ();
        }

        public void HandleInput ( InputManager input, Cursor cursor )
        {
            // Check if mouse is hovering the option title rectangle
            if ( cursor.Intersects ( optionRectangle ) )
            {
                // PageLeft and PageRight step the option while the cursor is over the panel and
                // ChangeActiveMode does while it is over an arrow, so one update can apply more
                // than one step before the clamp.
                if ( input.IsActionTriggered ( Actions.PageLeft, cursor.PlayerIndex ) )
                {
                    currentIndex--;
                }
                if ( input.IsActionTriggered ( Actions.PageRight, cursor.PlayerIndex ) )
                {
                    currentIndex++;
                }
            }

            // Check if the player is hovering on the left arrow
            hoverLeft = cursor.Intersects ( arrowLeftBoundingRectangle );

            // No hover tint on the left arrow at the first option.
            if ( currentIndex == 0 )
                hoverLeft = false;

            // Change the selected option when the player presses on the left arrow
            if ( cursor.Intersects ( arrowLeftBoundingRectangle ) )
            {
                if ( input.IsActionTriggered ( Actions.ChangeActiveMode, cursor.PlayerIndex ) )
                {
                    currentIndex--;
                }
            }

            // Check if the player is hovering on the right arrow
            hoverRight = cursor.Intersects ( arrowRightBoundingRectangle );

            if ( currentIndex == 0 )
                hoverLeft = false;

            // No hover tint on the right arrow at the last option.
            if ( CurrentIndex == options.Count - 1 )
                hoverRight = false;

            // Change the selected option when the player presses on the right arrow
            if ( cursor.Intersects ( arrowRightBoundingRectangle ) )
            {
                if ( input.IsActionTriggered ( Actions.ChangeActiveMode, cursor.PlayerIndex ) )
                {
                    currentIndex++;
                }
            }

            // Every step is pulled back into the list, so stepping left from index 0 gives −1,
            // which becomes 0; with an empty list the next line throws.
            currentIndex = ( int ) MathHelper.Clamp ( currentIndex,
                0, options.Count - 1 );
            text = options [ currentIndex ];
        }

        public void Draw ( SpriteBatch spriteBatch )
        {
            Color leftArrowColor = Color.White;
            Color rightArrowColor = Color.White;
            spriteBatch.Draw ( backgroundTexture, position, null, Color.White, 0.0f,
                backgroundTextureOrigin, 1.0f, SpriteEffects.None, 0.0f );

            if ( hoverLeft )
                leftArrowColor = Color.Yellow;
            // An arrow at the end of the list is drawn at 20% alpha over any hover colour; the
            // left arrow is the same texture mirrored.
            if ( currentIndex == 0 )
                leftArrowColor = new Color ( leftArrowColor, 0.2f );

            spriteBatch.Draw ( arrowTexture, arrowLeftPosition, null,
                leftArrowColor, 0.0f, arrowOrigin,
                arrowScale, SpriteEffects.FlipHorizontally, 0.0f );

            if ( hoverRight )
                rightArrowColor = Color.Yellow;
            if ( currentIndex == options.Count - 1 )
                rightArrowColor = new Color ( rightArrowColor, 0.2f );

            spriteBatch.Draw ( arrowTexture, arrowRightPosition, null,
                rightArrowColor, 0.0f, arrowOrigin,
                arrowScale, SpriteEffects.None, 0.0f );

            // text is refreshed from the index; with an empty title the drawn line starts with a
            // space.
            text = options [ currentIndex ];
            Hud.DrawCenteredText ( spriteBatch, Fonts.HudFont, title + " "+ text,
                position, Color.White );
        }

        public void DrawWithoutArrows ( SpriteBatch spriteBatch )
        {
            // Same layout as Draw, but both arrows are always faded, with no hover tint and no
            // end-of-list checks.
            Color arrowColor = new Color ( Color.White, 0.2f );
            spriteBatch.Draw ( backgroundTexture, position, null, Color.White, 0.0f,
                backgroundTextureOrigin, 1.0f, SpriteEffects.None, 0.0f );
            spriteBatch.Draw ( arrowTexture, arrowLeftPosition, null,
                arrowColor, 0.0f, arrowOrigin,
                arrowScale, SpriteEffects.FlipHorizontally, 0.0f );
            spriteBatch.Draw ( arrowTexture, arrowRightPosition, null,
                arrowColor, 0.0f, arrowOrigin,
                arrowScale, SpriteEffects.None, 0.0f );

            text = options [ currentIndex ];
            Hud.DrawCenteredText ( spriteBatch, Fonts.HudFont, title + " " + text,
                position, Color.White );
        }
    }
}
