/*
 * Lets each side buy its army in a grid store before a versus match. Player one uses the cavemen
 * store, and player two uses the alien store only in multiplayer; otherwise the alien side counts
 * as ready from the start. Pressing X toggles a side's ready flag, which freezes its store. Once
 * both flags are set, `OnNextEntry` loads `SkirmishHumanScreen` or `SkirmishAIScreen` through
 * `LoadingScreen`, handing over the store armies.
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
    class VersusStoreScreen:MenuScreen
    {
        Texture2D backgroundTexture;
        Texture2D overlayReadyTexture;
        GridScreen storeCave;
        GridScreen storeAlien;
        /// <summary>
        /// Index 0 is the cavemen side and index 1 is the alien side.
        /// </summary>
        bool[] isReady = new bool[2];
        string fileName = "";

        public VersusStoreScreen():base("Store Screen")
        {
            IsPopup = true;
            fileName = VersusOptions.FileName;
            
            backgroundTexture = AssetManager.GetTexture("Textures/Hud/MultiStore");

            int stars = VersusOptions.Stars;
            // Both stores share the grid arguments and the `VersusOptions.Stars` value. They
            // differ in screen position, team index (0 or 1) and XML file.
            storeCave = new GridScreen(3, 5, new Point(180, 250), new Point(20, 15), stars, 0, Vector2.Zero, "Xml/StoreCavemen");
            storeAlien = new GridScreen(3, 5, new Point(725, 250), new Point(20, 15), stars, 1, Vector2.Zero, "Xml/StoreAliens");

            isReady[0] = false;
            isReady[1] = false;

            if (!VersusOptions.IsMultiplayer)
            {
                // In single player the alien side is ready from the start, so only player one has
                // to ready up. Its store never takes input and is never drawn.
                isReady[1] = true;
            }
        }

        ///<summary>
        ///Load graphics content of screen
        ///</summary>
        public override void LoadContent()
        {
            base.LoadContent();

            ContentManager content = ScreenManager.Game.Content;
            overlayReadyTexture = AssetManager.GetTexture("Textures/Hud/OverlayReady");
            // The stores load here, after `AddScreen` has set `ScreenManager`, which this method
            // needs for `Game.Content`.
            storeCave.LoadContent(content);
            storeAlien.LoadContent(content);
        }

        ///<summary>
        ///Handle input
        /// PRE: input is initialized
        /// POST: input is handled
        ///</summary>
        public override void HandleInput(InputManager input)
        {
            //call the parents method first (controls the menu)
            base.HandleInput(input);

            // While a side is not ready, its store takes input through that side's cursor. Once
            // ready, the store is made inactive, so no purchases can be made.
            if (!isReady[0])
            {
                storeCave.HandleInput(input, cursor);
            }
            else
            {
                storeCave.SetInActive();
            }
            if (input.IsGamePadXTriggered(cursor.PlayerIndex))
            {
                // X toggles the flag, so a second press un-readies the side. The toggle comes
                // after this frame's store input.
                isReady[0] = !isReady[0];
            }

            if (VersusOptions.IsMultiplayer)
            {
                if (!isReady[1])
                {
                    storeAlien.HandleInput(input, cursorP2);
                }
                else
                {
                    storeAlien.SetInActive();
                }
                if (input.IsGamePadXTriggered(cursorP2.PlayerIndex))
                {
                    isReady[1] = !isReady[1];
                }
            }
        }

        ///<summary>
        ///Do something when accepting menu item
        ///</summary>
        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            
        }

        protected override void OnNextEntry(PlayerIndex playerIndex)
        {
            // Advancing does nothing until both sides are ready.
            if(isReady[0] && isReady[1])
            {
                LoadLevel();
            }
        }

        protected override void OnBack(PlayerIndex playerIndex)
        {
            // Back removes the screen at once through `RemoveScreen`, which also unloads its
            // content once the manager is initialized.
            ScreenManager.RemoveScreen(this);
        }

        private void LoadLevel()
        {
            // The file name is read again at load time so the current option is used.
            fileName = VersusOptions.FileName;
            //load the skirmish screen
            if (VersusOptions.IsMultiplayer)
            {
                // Multiplayer passes both store armies. The AI match receives only the cavemen
                // army.
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new SkirmishHumanScreen(fileName, storeCave.Army, storeAlien.Army));
            }
            else
            {
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new SkirmishAIScreen(fileName, storeCave.Army));
            }
        }

        ///<summary>
        ///Draw menu
        ///</summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            #region Background
            spriteBatch.Begin();

            // The background is centered on `Hud.Center` using the texture's own origin.
            spriteBatch.Draw(backgroundTexture, Hud.Center, null, Color.White, 0f, Hud.GetTextureOrigin(backgroundTexture), 1f, SpriteEffects.None, 0f);   
            
            //Draw stores
            storeCave.Draw(gameTime, spriteBatch);
            if (VersusOptions.IsMultiplayer)
            {
                storeAlien.Draw(gameTime, spriteBatch);
            }
            
            

            spriteBatch.End();
            #endregion

            //draw menu on top of background
            base.Draw(gameTime);

            DrawButton(Buttons.A, Position.BottomCenterLeft, "Purchase");
            DrawButton(Buttons.B, Position.BottomCenterRight, "Return");
            DrawButton(Buttons.Back, Position.BottomLeft, "Back");

            spriteBatch.Begin();
            if (isReady[0])
            {
                // A ready side gets an overlay at grid cell (2, 3) of its store.
                spriteBatch.Draw(overlayReadyTexture, storeCave.GetPosition(2, 3), null, Color.White, 0f, Hud.GetTextureOrigin(overlayReadyTexture), 1f, SpriteEffects.None, 0f);   
            }
            if (isReady[1])
            {
                spriteBatch.Draw(overlayReadyTexture, storeAlien.GetPosition(2, 3), null, Color.White, 0f, Hud.GetTextureOrigin(overlayReadyTexture), 1f, SpriteEffects.None, 0f);   
            }
            spriteBatch.End();

            // The bottom-right prompt switches from Ready (X) to Continue (Start) once both sides
            // are ready.
            if (isReady[0] && isReady[1])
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
