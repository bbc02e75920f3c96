/*
 * Shows the end-of-skirmish popup: a results slab with the result text, then the two sides' heads,
 * enemies killed and zone percentages, revealed one row per second as a five-second countdown
 * runs. Constructors copy the stats from two commanders and record whether the match was
 * multiplayer. LoadContent loads the textures, places the slab and sparkles, and decides the
 * winner from the result text. Draw advances the countdown; at zero it enables input and shows the
 * prompts, and pressing A earlier skips straight there. After that, A reloads the stored game
 * screen and B returns to the matching versus menu.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using CutscenesLibrary;

namespace XnaProject
{
    /// <summary>
    /// The results screen is the screen you see at the end of the game.
    /// </summary>
    class SkirmishResultsScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// Result text shown on the slab; DecideWinner looks for "Aliens" and "Cavemen" in it.
        /// </summary>
        string result = "";
        /// <summary>
        /// Countdown run down by Draw: rows appear with 4, 3 and 2 seconds left, and input opens at
        /// zero.
        /// </summary>
        TimeSpan time = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Index 0 holds the first commander's count and index 1 the second's; Draw puts index 0
        /// under the caveman head and index 1 under the alien head.
        /// </summary>
        int[] enemiesDefeated = new int[2];
        int[] zonesCaptured = new int[2];
        private Vector2 headOrigin;
        /// <summary>
        /// Stays 0 with the constructors that take no percentages, so those show "0.0".
        /// </summary>
        float[] zonePercent = new float[2];
        private Texture2D headCavemanTexture;
        private Texture2D headAlienTexture;
        private Texture2D backTexture;
        private Texture2D goldTexture;
        private Color fadeColor;

        private SparkleEmitter sparkleEmitter;
        /// <summary>
        /// Both flags start false and are set only in DecideWinner; both become true if the result
        /// text mentions both words.
        /// </summary>
        bool cavemenWon;
        bool aliensWon;

        private Hud hud;
        /// <summary>
        /// False until the countdown ends or A skips it; it gates the Play Again and Return to Menu
        /// actions.
        /// </summary>
        private bool allowInput;
        /// <summary>
        /// Screen given by the caller, reloaded as it is when A is pressed after the results.
        /// </summary>
        private GameScreen screen;
        /// <summary>
        /// Chooses which versus menu B returns to.
        /// </summary>
        private bool isMultiplayer;
        private Vector2 backOrigin;
        private Vector2 backPosition;
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public SkirmishResultsScreen(GameScreen screen, string text,
            Commander p1, CommanderAI p2, string resultText)
            : base(text)
        {
            // Single-player result against an AI commander, without zone percentages.
            IsPopup = true;
            this.screen = screen;
            result = resultText;
            enemiesDefeated[0] = p1.EnemiesDefeated;
            enemiesDefeated[1] = p2.EnemiesDefeated;
            zonesCaptured[0] = p1.ZonesCaptured;
            zonesCaptured[1] = p2.ZonesCaptured;
            isMultiplayer = false;
        }

        /// <summary>
        /// Two-player result without zone percentages.
        /// </summary>
        public SkirmishResultsScreen(GameScreen screen, string text,
            string resultText, Commander p1, Commander p2)
            : base(text)
        {
            IsPopup = true;
            this.screen = screen;
            result = resultText;
            enemiesDefeated[0] = p1.EnemiesDefeated;
            enemiesDefeated[1] = p2.EnemiesDefeated;
            zonesCaptured[0] = p1.ZonesCaptured;
            zonesCaptured[1] = p2.ZonesCaptured;
            isMultiplayer = true;
        }

        /// <summary>
        /// Matches by substring. A result naming neither side leaves both flags false, so there is
        /// no orange slab and no sparkles.
        /// </summary>
        void DecideWinner()
        {
            if (result.Contains("Aliens")) { aliensWon = true; }
            if (result.Contains("Cavemen")) { cavemenWon = true; }
        }

        /// <summary>
        /// Single-player result with zone percentages. Only the first two entries are copied, so
        /// the array needs at least two.
        /// </summary>
        public SkirmishResultsScreen(GameScreen screen, string text, 
            string resultText, Commander p1, CommanderAI p2, float[] zonePercent)
            : base(text)
        {
            IsPopup = true;
            this.screen = screen;
            result = resultText;
            enemiesDefeated[0] = p1.EnemiesDefeated;
            enemiesDefeated[1] = p2.EnemiesDefeated;
            zonesCaptured[0] = p1.ZonesCaptured;
            zonesCaptured[1] = p2.ZonesCaptured;
            this.zonePercent[0] = zonePercent[0];
            this.zonePercent[1] = zonePercent[1];
            isMultiplayer = false;
        }

        public SkirmishResultsScreen(GameScreen screen, string text,
            string resultText, Commander p1, Commander p2, float[] zonePercent)
            : base(text)
        {
            IsPopup = true;
            this.screen = screen;
            result = resultText;
            enemiesDefeated[0] = p1.EnemiesDefeated;
            enemiesDefeated[1] = p2.EnemiesDefeated;
            zonesCaptured[0] = p1.ZonesCaptured;
            zonesCaptured[1] = p2.ZonesCaptured;
            this.zonePercent[0] = zonePercent[0];
            this.zonePercent[1] = zonePercent[1];
            isMultiplayer = true;
        }

        public override void LoadContent()
        {
            ContentManager content = this.ScreenManager.Game.Content;
            
            hud = new Hud(content);

            headCavemanTexture = AssetManager.GetTexture("Textures/Hud/HeadCaveman");
            headAlienTexture = AssetManager.GetTexture("Textures/Hud/HeadAlien");
            backTexture = AssetManager.GetTexture("Textures/Hud/results_slab");
            goldTexture = AssetManager.GetTexture("Textures/Icons/PickUps/Gold");
            // Heads are anchored at their left edge, using only the vertical part of
            // Hud.GetTextureOrigin.
            headOrigin = new Vector2(0f, Hud.GetTextureOrigin(headCavemanTexture).Y);

            base.LoadContent();

            // The slab is centered on a point 50 pixels above screen center; the sparkle area
            // covers the whole slab from its top-left corner.
            backOrigin = new Vector2(backTexture.Width / 2, backTexture.Height / 2);
            backPosition = GameConstants.ScreenCenter;
            backPosition.Y -= 50f;
            sparkleEmitter = new SparkleEmitter(content, 100,
                backTexture.Width, backTexture.Height, backPosition - backOrigin);
            // Winner flags are set here, so the orange and sparkle tests in Draw see them only
            // after loading.
            DecideWinner();
            SongManager.PlaySong(SongEnum.Bone, SongTransition.None);
        }

        #region Input

        /// <summary>
        /// Responds to user input
        /// </summary>
        public override void HandleInput(InputManager input)
        {
            // The cursor takes input every frame, even during the countdown.
            MenuScreen.cursor.HandleInput(input, Hud.Viewport.TitleSafeArea);

            if (allowInput == true)
            {
                // Single-player returns to SingleVersusMenuScreen and multiplayer to
                // VersusPlayerMenuScreen, each loaded over a new background and main menu.
                if (input.IsButtonPressed(ControllingPlayer, Buttons.B))
                {
                    if (isMultiplayer == false)
                    {
                        LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                            new BackgroundScreen(), new MainMenuScreen(), new SingleVersusMenuScreen());
                    }
                    else
                    {
                        LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                            new BackgroundScreen(), new MainMenuScreen(), new VersusPlayerMenuScreen());
                    }
                }
                if (input.IsButtonPressed(ControllingPlayer, Buttons.A))
                {
                    // Reloads the same screen instance given to the constructor.
                    LoadingScreen.Load(ScreenManager, true, ControllingPlayer, screen);
                }
            }
            else
            {
                // During the countdown A only skips it; a later A press then acts as Play Again.
                if (input.IsButtonPressed(ControllingPlayer, Buttons.A))
                {
                    time = TimeSpan.Zero;
                    allowInput = true;
                }
            }
        }
        /// <summary>
        /// Does nothing; leaving this screen goes through the B branch of HandleInput.
        /// </summary>
        protected override void OnBack(PlayerIndex playerIndex)
        {
        }
        #endregion

        #region Draw

        /// <summary>
        /// Draws the results screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Dims the screens underneath to two thirds of the transition alpha.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            fadeColor = Color.White * (TransitionAlpha / 255f);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            DrawResults(spriteBatch);
            // Sparkles appear only when the losing side defeated no enemies, using the same test
            // as the colors in DrawResults.
            if ((enemiesDefeated[1] == 0 && cavemenWon == true) || 
                (enemiesDefeated[0] == 0 && aliensWon == true))
            {
                sparkleEmitter.Position = backPosition;
                sparkleEmitter.Update(gameTime);
                sparkleEmitter.Draw(spriteBatch);
            }

            cursor.Draw(spriteBatch);
            spriteBatch.End();

            base.Draw(gameTime);

            // The countdown ticks in Draw by the frame's elapsed time. From 5 seconds it reaches
            // zero after five seconds of drawing and is clamped there; from then on input is
            // enabled and the prompts are drawn every frame.
            time -= gameTime.ElapsedGameTime;
            if (time <= TimeSpan.Zero)
            {
                time = TimeSpan.Zero;
                allowInput = true;
                DrawButton(Buttons.A, Position.BottomRight, "Play Again?");
                DrawButton(Buttons.B, Position.BottomLeft, "Return to Menu");
            }
        }

        /// <summary>
        /// Draws the first screen, which shows the winner of the skirmish.
        /// </summary>
        /// <param name="spriteBatch"></param>
        private void DrawResults(SpriteBatch spriteBatch)
        {
            // Colors fade with TransitionAlpha; the orange slab and white text use the same test
            // as the sparkles in Draw.
            var headColor = Color.White * (TransitionAlpha / 255f);
            var backColor = Color.White * (TransitionAlpha / 255f);
            var textColor = new Color(Color.Black, TransitionAlpha);
            if ((enemiesDefeated[1] == 0 && cavemenWon == true) ||
                (enemiesDefeated[0] == 0 && aliensWon == true)) 
            {
                backColor = Color.Orange * (TransitionAlpha / 255f);
                textColor = Color.White * (TransitionAlpha / 255f);
            }

            spriteBatch.Draw(backTexture, backPosition, null, backColor, 0f, backOrigin, 1f, SpriteEffects.None, 0f);

            Vector2 topLocation = backPosition - backOrigin;

            // The result is drawn in dark green at the HUD's horizontal center, 120 pixels below
            // the slab top, whatever the winner colors are.
            Vector2 resultPosition = new Vector2(Hud.Area.Center.X, topLocation.Y + 120);
            Vector2 resultOrigin = Hud.GetTextOrigin(resultFont, result);
            spriteBatch.DrawString(resultFont, result, resultPosition,
                Color.DarkGreen * (TransitionAlpha / 255f), 0f, resultOrigin, 1f, SpriteEffects.None, 0f);

            // Three rows sit 200, 260 and 320 pixels below the slab's top-left and start 100 in.
            // Labels go there; values then move 385 right and the second column another 100,
            // giving x offsets 485 and 585.
            Vector2[] locations = new Vector2[3];
            locations[0] = new Vector2(100, 200) + topLocation;
            locations[1] = new Vector2(100, 260) + topLocation;
            locations[2] = new Vector2(100, 320) + topLocation;

            // Row 0 has a blank label; the heads drawn from 4 seconds on fill that row.
            if (time <= TimeSpan.FromSeconds(4))
            { spriteBatch.DrawString(resultFont, "", locations[0], textColor); }
            if (time <= TimeSpan.FromSeconds(3))
            { spriteBatch.DrawString(resultFont, "Enemies Killed", locations[1], textColor); }
            if (time <= TimeSpan.FromSeconds(2))
            { spriteBatch.DrawString(resultFont, "Zone % Conquered", locations[2], textColor); }
            for (int i = 0; i < locations.Length; i++) { locations[i].X += 385; }
            if (time <= TimeSpan.FromSeconds(4))
            {
                spriteBatch.Draw(headCavemanTexture, locations[0], null, headColor,
                    0f, headOrigin, 1f, SpriteEffects.None, 0f);
                locations[0].X += 100;
                spriteBatch.Draw(headAlienTexture, locations[0], null, headColor,
                    0f, headOrigin, 1f, SpriteEffects.None, 0f);
            }
            if (time <= TimeSpan.FromSeconds(3))
            {
                spriteBatch.DrawString(resultFont, enemiesDefeated[0].ToString(), locations[1], textColor);
                locations[1].X += 100;
                spriteBatch.DrawString(resultFont, enemiesDefeated[1].ToString(), locations[1], textColor);
            }
            if (time <= TimeSpan.FromSeconds(2))
            {
                // Percentages print with one decimal, e.g. 37 as "37.0".
                spriteBatch.DrawString(resultFont, zonePercent[0].ToString("0.0"), locations[2], textColor);
                locations[2].X += 100;
                spriteBatch.DrawString(resultFont, zonePercent[1].ToString("0.0"), locations[2], textColor);
            }
        }
        #endregion
    }
}
