/*
 * Shows a full-screen end-game background with an "Exit" button prompt. Loading also initializes
 * the audio manager from three audio files and plays one cue. Pressing the menu confirm action as
 * player one sends the screen manager through a loading screen to a fresh BackgroundScreen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using XnaLibrary;

namespace XnaProject
{
    internal class EndGameScreen : GameScreen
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

            backgroundTexture = AssetManager.GetTexture(@"Textures/ScreenEndGame");

            // The three paths are the XACT engine settings, wave bank and sound bank files; they
            // are passed before the cue is played by name.
            AudioManager.Initialize(@"Content\Audio\Huggie\Huggie.xgs", @"Content\Audio\Huggie\Huggie.xwb", @"Content\Audio\Huggie\Huggie.xsb");
            AudioManager.PlayCue(@"Huggie_Kidding_Me_01");
        }

        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);

            if (input.IsActionTriggered(Actions.MenuOK, PlayerIndex.One))
            {
                LoadingScreen.Load(ScreenManager, false, PlayerIndex.One, new BackgroundScreen(true));
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();
            spriteBatch.Draw(backgroundTexture, Vector2.Zero, Color.White);
            hud.DrawButtonA(spriteBatch, "Exit");
            spriteBatch.End();
        }
    }
}
