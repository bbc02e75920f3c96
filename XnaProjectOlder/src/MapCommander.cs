/*
 * Keeps one player's map cursor. HandleInput first toggles the whole-level view flag and then
 * moves the cursor by left-thumbstick and mouse deltas, clamped so the cursor texture stays inside
 * WorldBounds; Draw paints it. HandleZoom, which changes ScreenZoom from the triggers, is not part
 * of HandleInput and has to be called on its own. Squad soldier counts live in a static array
 * shared by every instance, so writing NumSoldiers through one commander changes what all the
 * others report.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using XnaLibrary;

namespace XnaProject
{ 
    class MapCommander
    {

        Texture2D cursorTexture;
        Texture2D starTexture;

        const int numSquads = 3;
        /// <summary>
        /// Static, so one three-element array serves all instances.
        /// </summary>
        static int[] numSoldiers = new int[numSquads];


        /// <summary>
        /// Stays 0 unless assigned, and every input query here uses it.
        /// </summary>
        protected int playerIndex;
        Rectangle worldBounds; // The rectangle in which the cursor can move
        Vector2 cursorPosition;
        Vector2 cursorVelocity;

        // True if frigate is in zoomed mode - meaning the
        // entire level is visible
        public bool ShowEntireLevel = true;
        /// <summary>
        /// Kept between 0.5 and 1 by HandleZoom.
        /// </summary>
        public float ScreenZoom = 1.0f;
        
        Color cursorColor = Color.White;

        /// <summary>
        /// The resource used to draw our cursor object.
        /// </summary>
        public Texture2D CursorTexture
        {
            get { return cursorTexture; }
        }
        public Rectangle WorldBounds
        {
            get { return worldBounds; }
            set { worldBounds = value; }
        }

        public Vector2 CursorPosition
        {
            get { return cursorPosition; }
            set { cursorPosition = value; }
        }

        /// <summary>
        /// A circle of radius 5 around the cursor position at z = 0, for sphere-based hit tests.
        /// </summary>
        public BoundingSphere BoundingCircle
        {
            get
            {
                BoundingSphere boundingSphere = new BoundingSphere(new Vector3(CursorPosition, 0),
                    5);
                return boundingSphere;
            }
        }
        /// <summary>
        /// A single pixel at the truncated cursor position; (12.7, 40.2) gives (12, 40, 1, 1).
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                return new Rectangle((int)cursorPosition.X, (int)cursorPosition.Y, 1, 1);
            }
        }

        /// <summary>
        /// The setter replaces the shared static array, which must hold at least three counts for
        /// NumTotalSoldiers.
        /// </summary>
        public int[] NumSoldiers
        {
            get { return numSoldiers; }
            set { numSoldiers = value; }
        }

        public int NumSoldiersLeft { get; set; }

        /// <summary>
        /// Sums only the first three entries, matching numSquads.
        /// </summary>
        public int NumTotalSoldiers
        {
            get { return numSoldiers[0] + numSoldiers[1] + numSoldiers[2]; }
        }

        public MapCommander(ContentManager content, Point mapSize)
        {

            cursorTexture = AssetManager.GetTexture("Textures/caveman_cursor");
            starTexture = AssetManager.GetTexture("Textures/Icons/star");

            // The world starts at (0, 0) and spans the map size, and MoveCursor clamps to it.
            worldBounds = new Rectangle(0, 0, mapSize.X, mapSize.Y);
            // Pixels moved per call at full thumbstick deflection.
            cursorVelocity = new Vector2(10, 10);

            
        }

        public void Update(GameTime gameTime)
        {
            
        }

        public virtual void HandleInput(InputManager input)
        {
            HandleZoomMode(input);
            MoveCursor(input);
        }

        public virtual void HandleZoomMode(InputManager input)
        {
            // Each press of ZoomMode switches the whole-level view on or off.
            if (input.IsActionTriggered(Actions.ZoomMode, playerIndex))
                ShowEntireLevel = !ShowEntireLevel;
        }
        /// <summary>
        /// Each call adds a tenth of the right trigger value and subtracts a tenth of the left,
        /// then clamps; a left value of 1 at zoom 1.0 gives 0.9.
        /// </summary>
        public virtual void HandleZoom(InputManager input)
        {
            // Zoom in
            ScreenZoom += input.RightTriggerValue(playerIndex) * 0.1f;

            // Zoom out
            ScreenZoom -= input.LeftTriggerValue(playerIndex) * 0.1f;

            ScreenZoom = MathHelper.Clamp(ScreenZoom, 0.5f, 1);
        }

        public virtual void MoveCursor(InputManager input)
        {
            // Move cursor
            cursorPosition.X += input.GetLeftThumbstick(playerIndex).X * cursorVelocity.X;
            // Subtracted because the thumbstick's Y is positive when pushed up, while screen Y
            // grows downward.
            cursorPosition.Y -= input.GetLeftThumbstick(playerIndex).Y * cursorVelocity.Y;

            // Move the cursor with the mouse
            if (input.CurrentMouseState != input.LastMouseState)
            {
                // The mouse delta is added before the clamp, so it is kept inside WorldBounds too.
                float xMovement = input.CurrentMouseState.X - input.LastMouseState.X;
                float yMovement = input.CurrentMouseState.Y - input.LastMouseState.Y;

                cursorPosition.X += xMovement;
                cursorPosition.Y += yMovement;
            }

            // Do not leave the world
            cursorPosition.X = MathHelper.Clamp(cursorPosition.X, worldBounds.X,
                worldBounds.Width - cursorTexture.Width);
            // The upper limits subtract the texture size so the whole cursor image stays on the
            // map: a 2000x1500 map with a 32x32 cursor allows X from 0 to 1968 and Y from 0 to
            // 1468.
            cursorPosition.Y = MathHelper.Clamp(cursorPosition.Y, worldBounds.Y,
                worldBounds.Height - cursorTexture.Height);
        }

        public void Draw(SpriteBatch batch)
        {
            DrawCursor(batch);
        }

        public void DrawCursor(SpriteBatch spriteBatch)
        {
            // Skips drawing once the texture is disposed; the caller must already have begun the
            // sprite batch.
            if (!(cursorTexture.IsDisposed))
                spriteBatch.Draw(cursorTexture, cursorPosition, cursorColor);
            
        }
    }

}
