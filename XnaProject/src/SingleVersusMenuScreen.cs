/*
 * Shows the Skirmish setup menu, pairing the local player's name on the left with a bot on the
 * right and showing the match rules. LoadContent loads the art, loads the shared zone list once,
 * and places the two name labels near the bottom of the screen. Each HandleInput reads the
 * controlling player's sign-in status: it shows the gamertag, cut to ten characters, or "Anon"
 * with an X-button sign-in prompt. OnNextEntry opens the stage menu, and cancel closes this
 * screen.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using XnaLibrary;

namespace XnaProject
{
    class SingleVersusMenuScreen : MenuScreen
    {
        Hud hud;

        Texture2D backingTexture;
        Texture2D logoTexture;
        Texture2D faceCavemanTexture;
        Texture2D faceAlienTexture;
        Texture2D textBackgroundTexture;
        Vector2 textBackgroundOrigin;

        Vector2[] textPosition = new Vector2[2];
        OptionSwitch[] playerOption = new OptionSwitch[2];

        bool isMultiplayer;
        bool canMultiplayer;
        /// <summary>
        /// Set by HandleInput and read by Draw to decide whether to show the Sign In hint.
        /// </summary>
        bool signedIn;

        /// <summary>
        /// Line breaks are part of the text; Draw centers it 50 pixels above the screen center.
        /// </summary>
        string rules = "The team with more zone\npoints win; but in the event\nof a tie, the team with\nmore soldiers win!";

        public SingleVersusMenuScreen()
            : base("Skirmish")
        {

        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            hud = new Hud(content);

            backingTexture        = AssetManager.GetTexture("Textures/Hud/backing");
            logoTexture           = AssetManager.GetTexture("Textures/logo");
            faceAlienTexture      = AssetManager.GetTexture("Textures/Hud/MenuAlienPaint");
            faceCavemanTexture    = AssetManager.GetTexture("Textures/Hud/MenuCavemanPainted");
            textBackgroundTexture = AssetManager.GetTexture("Textures/Hud/TextBG");
            textBackgroundOrigin  = Hud.GetTextureOrigin(textBackgroundTexture);

            // Loaded only when Session.Zones is still null, so it is kept across screens rather
            // than reloaded.
            if (Session.Zones == null)
                Session.Zones = ScreenManager.Game.Content.Load<List<ZoneTemplate>>("Xml/Zones");

            // The right label sits Hud.Center.X / 2 in from the right edge of the viewport. The
            // left label sits the same distance right of Viewport.X.
            float x = Hud.Viewport.Width - (Hud.Center.X / 2);
            x = Hud.Viewport.Width - (Hud.Center.X / 2);

            // Both labels share this height, a quarter of Hud.Center.Y above the bottom of
            // Hud.Area.
            float y = Hud.Area.Height - (Hud.Center.Y / 4);
            textPosition[1] = new Vector2(x, y);

            x = Hud.Viewport.X + Hud.Center.X / 2;
            textPosition[0] = new Vector2(x, y);

            base.LoadContent();

            playerOption[0] = new OptionSwitch(content, 0, textPosition[0], "Player");
            playerOption[1] = new OptionSwitch(content, 0, textPosition[1], "Bot");

            // Hides the second cursor, since only one human player takes part.
            cursorP2.IsVisible = false;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Keeps the first amount characters. A 14-character name cut to 10 loses its last four,
        /// and shorter text comes back unchanged.
        /// </summary>
        string CutText(string text, int amount)
        {
            if (amount > text.Length)
                return text;
            else return text.Substring(0, amount); 
        }

        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);

            // SignedInGamers returns null for a controller with no signed-in profile.
            // ControllingPlayer must have a value here.
            SignedInGamer gamer = Gamer.SignedInGamers[ControllingPlayer.Value];

            if (gamer != null)
            {
                signedIn = true;
                // Rewritten on every call, so signing in or out shows up within one frame.
                playerOption[0].Options[0] = CutText(gamer.Gamertag, 10);
            }
            else
            {
                signedIn = false;
                playerOption[0].Options[0] = "Anon";
                if (input.IsButtonPressed(ControllingPlayer, Buttons.X))
                    Guide.ShowSignIn(1, false);
            }
        }

        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {

        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Back closes this screen, back to the menu it was opened from.
            ExitScreen();
        }

        protected override void OnNextEntry(PlayerIndex playerIndex)
        {
            ScreenManager.AddScreen(new VersusStageMenuScreen(false), ControllingPlayer);
        }

        public override void Draw(GameTime gameTime)
        {
            // At full transition this darkens the backdrop by 170 of 255.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Fades the faces in step with the screen transition.
            Color color = Color.White * (TransitionAlpha / 255f);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            // Each face is centered on a side edge of the viewport, so half of it lies off screen.
            Vector2 origin = new Vector2(faceCavemanTexture.Width / 2, faceCavemanTexture.Height / 2);
            Vector2 position = new Vector2(0, Hud.Center.Y);
            spriteBatch.Draw(faceCavemanTexture, position, null, color, 0.0f, origin, 1.0f, SpriteEffects.None, 0);

            origin = new Vector2(faceAlienTexture.Width / 2, faceAlienTexture.Height / 2);
            position = new Vector2(Hud.Viewport.Width, Hud.Center.Y);
            spriteBatch.Draw(faceAlienTexture, position, null, color, 0.0f, origin, 1.0f, SpriteEffects.None, 0);
            
            // Labels and rules are drawn only while this screen has focus.
            if (IsActive)
            {
                // Draw each item stack.
                for (int i = 0; i < playerOption.Length; i++)
                {
                    playerOption[i].DrawWithoutArrows(spriteBatch);
                }

                Vector2 center = Hud.Center;
                center.Y -= 50;

                Hud.DrawCenteredText(spriteBatch, resultFont, rules, center, Color.White);
            }

            spriteBatch.End();

            // The base menu is drawn after this batch has ended.
            if (IsActive)
            {
                // If the menu screen is active, call base so menu items and
                // cursor are drawn
                base.Draw(gameTime);
            }

            spriteBatch.Begin();

            spriteBatch.End();

            if (IsActive)
            {
                // The sign-in hint matches the X handling in HandleInput and shows only while no
                // one is signed in.
                if (!signedIn)
                {
                    DrawButton(Buttons.X, Position.BottomCenterLeft, "Sign In");
                }

                DrawButton(Buttons.Back, Position.BottomLeft, "Back");
                DrawButton(Buttons.Start, Position.BottomRight, "Continue");
            }
        }
    }
}
