/*
 * Shows the credits as one tall texture, centred horizontally, that starts at the HUD's bottom
 * centre and scrolls upward over time. The player can speed up the scroll with the left thumbstick
 * or the triggers. LoadContent must run before Update or Draw, because both read the texture and
 * position it sets. The screen exits itself once the texture has fully scrolled off the top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;
using CutscenesLibrary;

namespace XnaProject
{
    class CreditsScreen : MenuScreen
    {
        Texture2D creditsTexture;
        Vector2 position;
        Vector2 origin;
        
        public CreditsScreen()
            : base ("Credits")
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();
            creditsTexture = AssetManager.GetTexture("Textures/Hud/credits");
            position = Hud.BottomCenter;
            // The origin is the top centre, so position marks the texture's top edge. Integer
            // division drops half a pixel on odd widths.
            origin = new Vector2(creditsTexture.Width / 2, 0);

        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Scrolls at 20 units per second regardless of frame rate, so a 0.5 s frame moves it
            // 10 up.
            position.Y -= time * 20;
            // Exits only when the bottom edge is also above y = 0.
            if (position.Y + creditsTexture.Height < 0)
            {
                ExitScreen();
            }
        }

        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);
            float upDown = input.GetLeftThumbstick((int)ControllingPlayer.Value).Y;
            // Only pushing the stick up speeds the scroll, by up to 2 per input call, and this is
            // not scaled by elapsed time. Pulling down never reverses it.
            if (upDown > 0)
            {
                position.Y -= upDown * 2;
            }
            if (input.LeftTriggerValue((int)ControllingPlayer.Value) > 0)
            {
                position.Y -= input.LeftTriggerValue((int)ControllingPlayer.Value);
            }
            // The two triggers add together, so holding both moves up to 2 per call.
            if (input.RightTriggerValue((int)ControllingPlayer.Value) > 0)
            {
                position.Y -= input.RightTriggerValue((int)ControllingPlayer.Value);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Dims the screens behind to two-thirds of the transition alpha.
            ScreenManager.FadeBackBufferToBlack(2 * TransitionAlpha / 3);
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();
            spriteBatch.Draw(creditsTexture, position, null, new Color(Color.White, TransitionAlpha), 0, origin, 1, SpriteEffects.None, 0);
            spriteBatch.End();

            DrawButton(Buttons.B, Position.BottomLeft, "Exit");

            base.Draw(gameTime);
        }

    }
}
