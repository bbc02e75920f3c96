/*
 * Shows a popup for one level: its title, its wrapped description and a row of caveman icons, one
 * per `amount`, all over a darkened copy of the screens beneath. `LoadContent` builds the icon
 * animation and wraps the description, so it has to run before `Draw`. In `HandleInput`, Continue
 * hands `filePath` and `amount` to a new `LevelScreen` through `LoadingScreen`, and Cancel exits
 * this popup.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
    class LevelDisplayScreen: GameScreen
    {
        Texture2D screenshotTexture;
        string title;
        string description;
        string filePath;
        int amount;
        Animation cavemanSprite;
        Vector2 cavemanPosition;
        Vector2 titlePosition;
        Vector2 descriptionPosition;

        public LevelDisplayScreen(int id, string title, string description, string filePath, int amount):base()
        {
            // Because this is a popup, the `ScreenManager` update loop does not mark the screens
            // below as covered, so they go on drawing under the fade.
            IsPopup = true;

            this.title = title;
            this.description = description;
            this.filePath = filePath;
            this.amount = amount;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            ContentManager content = ScreenManager.Game.Content;

            cavemanSprite = new Animation(new Vector2(20, 20), 0.0f, 1.0f, 0.0f);
            cavemanSprite.Load(content, "Textures/Characters/caveman_walk", 8, 8);

            titlePosition = new Vector2(Hud.Center.X, 300);
            descriptionPosition = new Vector2(Hud.Center.X, 500);
            // The wrapped text replaces the stored description, so `Draw` only ever sees the
            // version broken at width 100.
            description = Fonts.BreakTextIntoLines(description,100);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;

        }

        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);

            //if you hit A on the proceed button, start the level
            if (input.IsActionTriggered(Actions.Continue, (int)ControllingPlayer))
            {
                // This only queues the level through the loading screen. This popup is not exited
                // here.
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new LevelScreen(filePath, amount));
            }
            
            //back button
            if (input.IsActionTriggered(Actions.Cancel, (int)ControllingPlayer))
            {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            //fade effect
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            spriteBatch.Begin();

            //draw one icon per amount
            Vector2 pos = cavemanPosition;
            // Each icon is placed one sprite width to the right of the previous one. With an
            // amount of 3, icons sit at x, x+Width and x+2·Width. Zero or a negative amount draws
            // none.
            for (int i = 0; i < amount; i++)
            {
                cavemanSprite.DrawFrame(spriteBatch, pos, Vector2.Zero, SpriteEffects.FlipHorizontally, 1.0f);
                pos.X += cavemanSprite.Width;
            }
            //draw title and description
            Fonts.DrawCenteredText(spriteBatch, Fonts.HudFont, title, titlePosition, Color.White);
            Fonts.DrawCenteredText(spriteBatch, Fonts.HudFont, description, descriptionPosition, Color.White);

            spriteBatch.End();

            //Draw the buttons
            DrawButton(Buttons.A, Position.BottomRight, "Proceed");
            DrawButton(Buttons.B, Position.BottomLeft, "Cancel");
        }
    }
}
