/*
 * Shows a closing screen: a full background image with an A-button hint labeled Exit, and a voice
 * cue that plays once content loads. When player one presses the menu-confirm action, the game
 * goes back to the main menu through the loading screen.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using XnaLibrary;
using Microsoft.Xna.Framework.Content;

namespace XnaProject
{
    class EndGameScreen : GameScreen
    {
        Hud hud;
        Texture2D backgroundTexture;

        public EndGameScreen()
        {
           
        }

        public override void LoadContent()
        {
            base.LoadContent();

            ContentManager content = ScreenManager.Game.Content;

            hud = new Hud(content);

            backgroundTexture = AssetManager.GetTexture("Textures/ScreenEndGame");

            // The audio files are initialized before the cue is played, because the cue name is
            // looked up in them.
            AudioManager.Initialize("Content\\Audio\\Huggie\\Huggie.xgs",
                "Content\\Audio\\Huggie\\Huggie.xwb",
                "Content\\Audio\\Huggie\\Huggie.xsb");

            AudioManager.PlayCue("Huggie_Kidding_Me_01");

        }

        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);

            if (input.IsActionTriggered(Actions.MenuOk, PlayerIndex.One))
            {
                LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;   
            
            spriteBatch.Begin();

            // The background is drawn at its own size from the top-left corner.
            spriteBatch.Draw(backgroundTexture,Vector2.Zero, Color.White);

            hud.DrawButtonA(spriteBatch, "Exit");

            spriteBatch.End();
        }
    }
}
