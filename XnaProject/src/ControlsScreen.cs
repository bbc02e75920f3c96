using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using XnaProject.BloomPostprocess;

namespace XnaProject
{
    /// <summary>
    /// Popup overlay that shows a controls image over a dimmed, partly see-through panel. Back or
    /// the menu-back action closes it.
    /// </summary>
    class ControlsScreen : MenuScreen
    {
        private Hud hud;
        private Texture2D barTexture;
        private Texture2D controllerTexture;

        private string menuTitle = "Controls";
        private Texture2D controlOverlay;
        private Vector2 controllerOrigin;

        /// <summary>
        /// An empty base title means the base Draw shows no title. This class draws its own
        /// "Controls" title instead.
        /// </summary>
        public ControlsScreen()
            : base("")
        {

            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
          
        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            this.hud = new Hud(content);
            barTexture = AssetManager.GetTexture(@"Textures/Icons/HealthBarWhite");
            controlOverlay = AssetManager.GetTexture(@"Textures/Hud/ControlsScreen");
            base.LoadContent();
        }

        public override void HandleInput(InputManager input)
        {
            /// Sends input to the base class for mouse/cursor functionality.

            base.HandleInput(input);
          

            /// Determines the functionality of keys/buttons for an existing controller
            if (input.IsGamePadBackTriggered((int)ControllingPlayer.Value) || input.IsActionTriggered(Actions.MenuBack, (int)ControllingPlayer.Value))
            {

                // The screen is removed at once instead of transitioning off as ExitScreen does.
                ScreenManager.RemoveScreen(this);
            }
        }

        /// <summary>
        /// Empty overrides mean A and Start do nothing here. Only B and Back close the screen.
        /// </summary>
        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            
        }

        protected override void OnNextEntry(PlayerIndex playerIndex)
        {

        }



        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            /// As soon as the menu is updated, the mouse position is set in the center of the screen.

            InputManager.ResetMousePosition();

        }
        /// Draws the menu screen.
        public override void Draw(GameTime gameTime)
        {

        
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
           

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

             
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                // 900x500 panel centred on the screen. The corner is moved back by half of each
                // size, 450 and 250.
                Rectangle rect = new Rectangle((int)Hud.Center.X, (int)Hud.Center.Y, 900, 500);

                rect.X -= rect.Width / 2;
                rect.Y -= rect.Height / 2;

                // Black at alpha 100 of 255 keeps the panel partly see-through.
                spriteBatch.Draw(barTexture,
                                 rect,
                                 null,
                                 new Color(Color.Black, 100),
                                 0.0f,
                                 Vector2.Zero,
                                 SpriteEffects.None,
                                 0.0f);

                spriteBatch.End();

                
            
           

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this does the
            // same thing as using an AnimationCurve, but is cheaper to
            // calculate and doesn't require any fancy XML wrangling).
            Vector2 position = new Vector2(100, 150);

            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            spriteBatch.Begin();

            {
                Vector2 titlePosition = new Vector2(Hud.TopCenter.X, Hud.TopCenter.Y + 70);
                Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
                Color titleColor = new Color(255, 255, 255) * (TransitionAlpha / 255f);
                float titleScale = 1.25f;

                // The overlay fades with TransitionAlpha and is centred on the screen using its
                // own origin.
                spriteBatch.Draw(controlOverlay, Hud.Center, null, Color.White * (TransitionAlpha / 255f), 0.0f, Hud.GetTextureOrigin(controlOverlay), 1.0f, SpriteEffects.None, 0.0f);
              
                Hud.DrawShadowedString(spriteBatch, font, menuTitle, titlePosition, titleColor, 0, titleOrigin, titleScale, SpriteEffects.None, 0);
            }

            spriteBatch.End();

            this.DrawButton(Buttons.B, Position.BottomLeft, "Back");

            // The base draw comes last so the shared cursors appear over the overlay.
            base.Draw(gameTime);

        }

       
     
        
    }
}
