/*
 * Tracks a map cursor that is kept inside the world rectangle, moves it with the left thumbstick
 * and mouse movement, and draws it. HandleInput records the controlling player, toggles the
 * whole-level view on LeftShoulder, then moves and clamps the cursor. The cursor texture therefore
 * has to be loaded before input is handled. Soldier counts for three squads live in a static array
 * shared by every instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System.Linq;
using XnaProject.Components;
using XnaLibrary;

namespace XnaProject.Components
{
    class MapCommander
    {

        #region Fields

        
        Texture2D cursorTexture;
       
        Texture2D starTexture;


        const int numSquads = 3;
        /// <summary>
        /// Static, so every MapCommander instance reads and writes the same counts.
        /// </summary>
        static int[] numSoldiers = new int[numSquads];


        protected int controllingPlayer;
        /// <summary>
        /// Starts at (0, 0) with the map's size. MoveCursor bounds the cursor by its Width and
        /// Height.
        /// </summary>
        Rectangle worldBounds;

        // Mouse
        Vector2 cursorPosition;
        /// <summary>
        /// Distance moved per call at full thumbstick deflection. The constructor sets 10 on both
        /// axes.
        /// </summary>
        Vector2 cursorVelocity;

        #endregion

        #region Initialization

        /// <summary>
        /// Sets up the level, including references to sprites and the player
        /// </summary>
        public MapCommander(ContentManager content,  Point mapSize)
        {
            cursorTexture = AssetManager.GetTexture("Textures/caveman_cursor");
            starTexture = AssetManager.GetTexture("Textures/Icons/star");
           

            // Set up WorldBounds size from map file
            worldBounds = new Rectangle(0, 0,
                mapSize.X,
                mapSize.Y);
            
            // Initialize variables
            cursorVelocity = new Vector2(10f, 10f);
        }



        #endregion

        #region Properties

        public Texture2D CursorTexture
        {
            get { return cursorTexture; }
        }

        public int ControllingPlayer
        {
            get { return controllingPlayer; }
            set { controllingPlayer = value; }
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

        public BoundingSphere BoundingCircle
        {
            get
            {
                // A sphere of radius 5 in the z = 0 plane, centred on the cursor, for circle-style
                // overlap tests.
                return new BoundingSphere(
                    new Vector3(
                        CursorPosition,
                        0),
                    5); // 5 is cursor radius
            }
        }

        public Rectangle BoundingRectangle
        {
            get
            {
                // A 1 by 1 rectangle at the truncated position, so overlap tests treat the cursor
                // as a single point. For example, (12.7, 5.2) becomes (12, 5).
                return new Rectangle(
                    (int)cursorPosition.X,
                    (int)cursorPosition.Y,
                    1,
                    1);
            }
        }
        #endregion

        #region Squad properties



        /// <summary>
        /// Changed only by HandleZoom, which keeps it between 0.5 and 1.
        /// </summary>
        public float ScreenZoom = 1;

        #region Squad properties

        public int[] NumSoldiers
        {
            get { return numSoldiers; }
            // Assigning replaces the shared static array for every instance.
            set { numSoldiers = value; }
        }

        public int NumSoldiersLeft { get; set; }

        public int NumTotalSoldiers
        {
            // Reads indices 0 to 2, so any array assigned through NumSoldiers needs at least three
            // elements.
            get { return numSoldiers[0] + numSoldiers[1] + numSoldiers[2]; }
        }
        #endregion
      
        #endregion

        #region Update

        /// <summary>
        /// Updates the game components, including the sprites
        /// </summary>
        public void Update(GameTime gameTime)
        {

        }
        #endregion

        #region Handling Input


        /// <summary>
        /// Starts true, and HandleZoomMode flips it.
        /// </summary>
        public bool ShowEntireLevel = true;
        public virtual void HandleInput(InputManager input, int controllingPlayer)
        {
            this.controllingPlayer = controllingPlayer;
            // The zoom mode is toggled before the cursor moves. HandleZoom is not called from
            // here.
            HandleZoomMode(input);
            MoveCursor(input);

         
        }

        public virtual void HandleZoomMode(InputManager input)
        {
            // Each press of LeftShoulder switches the whole-level view on or off.
            if (input.IsActionTriggered(Actions.LeftShoulder, controllingPlayer))
                ShowEntireLevel = !ShowEntireLevel;
        }


        public virtual void HandleZoom(InputManager input)
        {
            // Trigger values run from 0 to 1, so a full right trigger adds 0.1 per call. For
            // example, 0.95 plus 0.1 is clamped to 1.
            ScreenZoom += input.RightTriggerValue(controllingPlayer) * 0.1f;
            ScreenZoom -= input.LeftTriggerValue(controllingPlayer) * 0.1f;

            ScreenZoom = MathHelper.Clamp(ScreenZoom, 0.5f, 1f);
        }

        public virtual void MoveCursor(InputManager input)
        {
            // Thumbstick
            cursorPosition.X +=
                input.GetLeftThumbstick(controllingPlayer).X * cursorVelocity.X;
            // Subtracted because thumbstick up is positive Y while screen Y grows downward. Full
            // deflection moves 10 units per call.
            cursorPosition.Y -=
                input.GetLeftThumbstick(controllingPlayer).Y * cursorVelocity.Y;

            // Cursor
            if (input.CurrentMouseState != input.LastMouseState)
            {
                // The mouse delta is added before the clamp below. A button change with no
                // movement also enters here, with zero deltas.
                float deltaX = input.CurrentMouseState.X - input.LastMouseState.X;
                float deltaY = input.CurrentMouseState.Y - input.LastMouseState.Y;

                cursorPosition.X += deltaX;
                cursorPosition.Y += deltaY;


            }

            // Constrain the cursor inside the world
            cursorPosition.X = MathHelper.Clamp(
                    cursorPosition.X,
                    worldBounds.X,
                    worldBounds.Width - cursorTexture.Width);

            // Keeps the whole texture inside the world. With a 2000 wide map and a 32 px cursor, X
            // stays between 0 and 1968. The upper bound uses only Width and Height, not X or Y
            // plus them.
            cursorPosition.Y = MathHelper.Clamp(
                    cursorPosition.Y,
                    worldBounds.Y,
                    worldBounds.Height - cursorTexture.Height);

        }






        #endregion



        #region Draw

        public void Draw(SpriteBatch batch)
        {
            DrawCursor(batch);

        }

        public void DrawCursor(SpriteBatch spriteBatch)
        {
            // Drawing is skipped once the cursor texture has been disposed.
            if (cursorTexture.IsDisposed == false)
                spriteBatch.Draw(cursorTexture, cursorPosition, cursorColor);
           
        }
         

        /// <summary>
        /// White draws the texture with its own colours unchanged.
        /// </summary>
        private Color cursorColor = Color.White;

        #endregion

       

      

    }
}
