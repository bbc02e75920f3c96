using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// A pointer that a player moves with the left stick, and player one also with the mouse,
    /// inside a rectangle. Its point is the texture's top-left corner.
    /// A struct: the menus keep their shared cursors in static fields and create them the first
    /// time the field's Texture is still null.
    /// </summary>
    public struct Cursor
    {
        #region Variables
        /// <summary>
        /// The default cursor texture.
        /// </summary>
        const string defaultTexture = "Textures/caveman_cursor";

        /// <summary>
        /// Pixels moved per update with the stick fully over, on each axis.
        /// </summary>
        static readonly Vector2 DefaultVelocity = new Vector2(10, 10);

        Color color;

        public Texture2D Texture { get; private set; }

        public Vector2 Position { get; set; }

        /// <summary>
        /// Pixels moved per update with the stick fully over, on each axis.
        /// </summary>
        public Vector2 Velocity { get; set; }

        public bool IsVisible { get; set; }

        /// <summary>
        /// Index of the pad that moves this cursor; pad 0 also moves it with the mouse.
        /// </summary>
        public int ControllingPlayer { get; set; }

        /// <summary>
        /// Index of the player the cursor stands for.
        /// </summary>
        public int PlayerIndex { get; set; }

        /// <summary>
        /// Gamer tag drawn beside the cursor, or null for none.
        /// </summary>
        public string PlayerName { get; set; }
        #endregion

        #region Initialization
        /// <summary>
        /// A visible cursor with the default texture at position.
        /// </summary>
        public Cursor(ContentManager content, Vector2 position)
            : this(content, position, defaultTexture, Color.White)
        {
        }

        /// <summary>
        /// A visible cursor at position with the named texture, tinted color.
        /// </summary>
        public Cursor(ContentManager content, Vector2 position, string textureName, Color color)
        {
            Texture = content.Load<Texture2D>(textureName);
            Position = position;
            Velocity = DefaultVelocity;
            IsVisible = true;
            ControllingPlayer = 0;
            PlayerIndex = 0;
            PlayerName = null;
            this.color = color;
        }
        #endregion

        #region Methods
        public void SetPosition(Vector2 position)
        {
            Position = position;
        }

        public void SetControllingPlayer(int playerIndex)
        {
            ControllingPlayer = playerIndex;
        }

        /// <summary>
        /// Moves the cursor by the controlling player's left stick, and for player one also by
        /// how far the mouse moved since the last frame, then keeps it inside bounds.
        /// </summary>
        public void HandleInput(InputManager input, Rectangle bounds)
        {
            Vector2 stick = input.GetLeftThumbstick(ControllingPlayer);
            Vector2 position = Position;

            // Stick Y points up while screen Y points down.
            position.X += stick.X * Velocity.X;
            position.Y -= stick.Y * Velocity.Y;

            if (ControllingPlayer == 0)
            {
                position.X += input.CurrentMouseState.X - input.LastMouseState.X;
                position.Y += input.CurrentMouseState.Y - input.LastMouseState.Y;
            }

            position.X = MathHelper.Clamp(position.X, bounds.Left, bounds.Right - 1);
            position.Y = MathHelper.Clamp(position.Y, bounds.Top, bounds.Bottom - 1);

            Position = position;
        }

        /// <summary>
        /// True when the cursor's point lies inside the rectangle.
        /// </summary>
        public bool Intersects(Rectangle rectangle)
        {
            return rectangle.Contains((int)Position.X, (int)Position.Y);
        }

        /// <summary>
        /// Draws the cursor, and the player's name beside it, while it is visible.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (!IsVisible)
                return;

            spriteBatch.Draw(Texture, Position, color);

            if (!string.IsNullOrEmpty(PlayerName))
            {
                Vector2 namePosition = new Vector2(Position.X + Texture.Width, Position.Y);
                Hud.DrawShadowedString(spriteBatch, Fonts.SmalFont, PlayerName, namePosition, color, Vector2.Zero);
            }
        }
        #endregion
    }
}
