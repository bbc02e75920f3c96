using System;
using System.Linq;
using CutscenesLibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnaLibrary;
using Xunit;

namespace XnaProject.Tests
{
    /// <summary>
    /// The cutscene library drawing on the running game's device: picture layers whose keys give
    /// no size, and generated text layers.
    /// </summary>
    [Collection("Game")]
    public class CutsceneLibraryTests
    {
        readonly GameFixture game;

        public CutsceneLibraryTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void LayerWithoutASizeIsDrawnAtItsPicturesOwnSize()
        {
            DisplayIntroSystem system = Scene();
            Texture2D elder = game.Game.Content.Load<Texture2D>("Textures/Cutscenes/Elder");

            // Drawn alone, as the level editor does, before the picture is loaded.
            int drawn = Drawn(batch => system.DrawCurrent(game.Game.Content, batch, 1, 0, false));
            Assert.Equal(elder.Width * elder.Height, drawn);

            system = Scene();
            drawn = Drawn(batch => system.Draw(game.Game.Content, batch, 1, false));
            Assert.Equal(elder.Width * elder.Height, drawn);
        }

        [Fact]
        public void TextOfMoreRowsThanTheScreenHoldsIsCutToTheScreen()
        {
            DisplayEvent layer = new DisplayEvent();
            layer.textureName = "Font_06_00_01_" + string.Concat(Enumerable.Repeat("The_aliens_flee_to_their_mothership._", 100));
            layer.LoadFont();

            Assert.Equal(game.Game.GraphicsDevice.PresentationParameters.BackBufferHeight, layer._texture.Height);
        }

        /// <summary>
        /// A scene of one picture layer at the top left whose keys give a zero size.
        /// </summary>
        static DisplayIntroSystem Scene()
        {
            DisplayEvent layer = new DisplayEvent();
            layer.textureName = "Textures/Cutscenes/Elder";
            layer.displayEventFade = new DisplayEventFade();
            layer.displayEventMovement = new DisplayEventMovement();
            layer.displayEventMovement.AddDisplayEventMovementItem(new DisplayEventMovementItem(Vector2.Zero, Vector2.Zero, 0, 0));
            layer.displayEventMovement.AddDisplayEventMovementItem(new DisplayEventMovementItem(Vector2.Zero, Vector2.Zero, 0, 2));

            DisplayEventGroup scene = new DisplayEventGroup();
            scene.AddDisplayEvent(layer);
            DisplayIntroSystem system = new DisplayIntroSystem();
            system.debugFont = Fonts.HudFont;
            system.Add(scene);
            system.SetCurrentScene(0);
            return system;
        }

        /// <summary>
        /// The pixels that draw covers on the left half of a clear screen; DrawCurrent writes its
        /// debug line on the right half.
        /// </summary>
        int Drawn(Action<SpriteBatch> draw)
        {
            GraphicsDevice device = game.Game.GraphicsDevice;
            Color[] pixels = new Color[1280 * 720];
            using (RenderTarget2D target = new RenderTarget2D(device, 1280, 720))
            using (SpriteBatch batch = new SpriteBatch(device))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Transparent);
                batch.Begin();
                draw(batch);
                batch.End();
                device.SetRenderTarget(null);
                target.GetData(pixels);
            }
            return Enumerable.Range(0, pixels.Length).Count(i => i % 1280 < 640 && pixels[i].A > 0);
        }
    }
}
