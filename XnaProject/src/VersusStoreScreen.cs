/*
 * Shows a pre-match store popup for versus play. The cave side's grid store is always used; in
 * multiplayer, the alien side's grid is driven by a second cursor. Each player toggles a ready
 * flag with X, and a ready player's grid is set inactive and stops taking input. In single-player
 * the alien side is marked ready in the constructor, so only the first player needs to ready up.
 * Once both flags are set, the next-entry action loads the level from VersusOptions.FileName with
 * the armies bought in the grids.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

using XnaLibrary;

namespace XnaProject
{
    class VersusStoreScreen : MenuScreen
    {
        private bool isMultiplayer;
        Texture2D backgroundTexture, overlayReadyTexture;

        GridScreen storeCave, storeAlien;
        /// <summary>
        /// Indexed by PlayerIndex cast to int, so only players One and Two fit.
        /// </summary>
        private bool[] isReady = new bool[2];
        private string fileName = "";
        public VersusStoreScreen(bool isMultiplayer)
            : base("Store Screen")
        {
            IsPopup = true;

            this.isMultiplayer = isMultiplayer;

            fileName = VersusOptions.FileName;

            backgroundTexture = AssetManager.GetTexture("Textures/Hud/MultiStore");

            int nrOfStars = VersusOptions.Stars;
            // Both grids are 3 by 5 at fixed screen offsets and share the star budget from
            // VersusOptions. The alien grid is built even in single-player, but it is only drawn
            // and given input in multiplayer.
            storeCave = new GridScreen(3, 5, new Point(180, 250), new Point(20, 15), nrOfStars, (int)PlayerIndex.One, Vector2.Zero, "Xml/StoreCavemen");
            storeAlien = new GridScreen(3, 5, new Point(725, 250), new Point(20, 15), nrOfStars, (int)PlayerIndex.Two, Vector2.Zero, "Xml/StoreAliens");

            isReady[(int)PlayerIndex.One] = false;
            isReady[(int)PlayerIndex.Two] = false;

            if (!isMultiplayer)
            {
                isReady[(int)PlayerIndex.Two] = true;
            }
        }

        public override void LoadContent()
        {
            base.LoadContent();

            ContentManager content = ScreenManager.Game.Content;
            
            overlayReadyTexture = AssetManager.GetTexture("Textures/Hud/OverlayReady");

            storeCave.LoadContent(content);
            storeAlien.LoadContent(content);
        }

        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);

            // The grid reads input before the X toggle, so a change of ready state takes effect on
            // the next update.
            if (!isReady[(int)PlayerIndex.One])
            {
                storeCave.HandleInput(input, cursor);
            }
            else
            {
                storeCave.SetInActive();
            }

            if (input.IsButtonPressed(ControllingPlayer, Buttons.X))
            {
                isReady[(int)PlayerIndex.One] = !isReady[(int)PlayerIndex.One];
            }

            if (isMultiplayer)
            {
                // Player two's grid likewise goes inactive while player two is ready.
                if (!isReady[(int)PlayerIndex.Two])
                {
                    storeAlien.HandleInput(input, cursorP2);
                }
                else
                {
                    storeAlien.SetInActive();
                }

                if (input.IsButtonPressed(cursorP2.ControllingPlayer, Buttons.X))
                {
                    isReady[(int)PlayerIndex.Two] = !isReady[(int)PlayerIndex.Two];
                }
            }

        }

        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {

        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {

        }

        /// <summary>
        /// Loading starts only when both players are ready; otherwise the action is ignored.
        /// </summary>
        protected override void OnNextEntry(PlayerIndex playerIndex)
        {
            if (isReady[(int)PlayerIndex.One] && isReady[(int)PlayerIndex.Two])
            {
                LoadLevel();
            }
        }

        protected override void OnBack(PlayerIndex playerIndex)
        {
            ScreenManager.RemoveScreen(this);
        }

        private void LoadLevel()
        {
            // The file name is read again here, so a change made to VersusOptions after
            // construction is still used.
            fileName = VersusOptions.FileName;

            if (isMultiplayer)
            {
                // Multiplayer passes both armies and the second player's controller; single-player
                // passes only the cave army.
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new SkirmishHumanScreen(fileName, storeCave.Army, storeAlien.Army, cursorP2.ControllingPlayer));
            }
            else
            {
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new SkirmishAIScreen(fileName, storeCave.Army));
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            spriteBatch.Draw(backgroundTexture, Hud.Center, null, Color.White, 0f, Hud.GetTextureOrigin(backgroundTexture), 1f, SpriteEffects.None, 0f);
            
            storeCave.Draw(gameTime, spriteBatch);
            if (isMultiplayer)
            {
                storeAlien.Draw(gameTime, spriteBatch);
            }
            spriteBatch.End();

            base.Draw(gameTime);

            DrawButton(Buttons.A, Position.BottomCenterLeft, "Purchase");
            DrawButton(Buttons.B, Position.BottomCenterRight, "Return");

            DrawButton(Buttons.Back, Position.BottomLeft, "Back");

            spriteBatch.Begin();

            // The ready overlay is centred on grid cell (2, 3) of the ready player's store.
            if (isReady[(int)PlayerIndex.One])
            {
                spriteBatch.Draw(overlayReadyTexture, storeCave.GetPosition(2, 3), null, Color.White, 0f, Hud.GetTextureOrigin(overlayReadyTexture), 1f, SpriteEffects.None, 0f);
            }

            if (isReady[(int)PlayerIndex.Two])
            {
                spriteBatch.Draw(overlayReadyTexture, storeAlien.GetPosition(2, 3), null, Color.White, 0f, Hud.GetTextureOrigin(overlayReadyTexture), 1f, SpriteEffects.None, 0f);
            }

            spriteBatch.End();

            // The prompt changes from Ready to Continue once both flags are set, which matches the
            // condition checked in OnNextEntry.
            if (isReady[(int)PlayerIndex.One] && isReady[(int)PlayerIndex.Two])
            {
                DrawButton(Buttons.Start, Position.BottomRight, "Continue");
            }
            else
            {
                DrawButton(Buttons.X, Position.BottomRight, "Ready");
            }

        }


    }
}
