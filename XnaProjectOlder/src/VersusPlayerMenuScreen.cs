/*
 * Lets players choose whether the right-hand side is a human or a bot before moving on to the
 * versus stage menu. LoadContent loads the textures, loads the zone list into Session once, and
 * places two OptionSwitch controls at the left and right quarters near the bottom. Each frame
 * HandleInput counts connected gamepads: with more than one, the second cursor is shown and may
 * change the right switch; otherwise the switch is forced to "Bot". Update then sets
 * VersusOptions.IsMultiplayer from the switch's text, and Start pushes the stage menu while cancel
 * exits.
 */
using System;
using System.Collections.Generic;
using XnaLibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace XnaProject
{
    class VersusPlayerMenuScreen : MenuScreen
    {
        Hud hud;

        Texture2D backingTexture;
        Texture2D logoTexture;
        Texture2D faceCavemanTexture;
        Texture2D faceAlienTexture;
        Texture2D textBackgroundTexture;
        Vector2 textBackgroundOrigin;
        /// <summary>
        /// Index 0 is the left slot and index 1 the right slot, matching playerOption.
        /// </summary>
        Vector2[] textPosition = new Vector2[2];

        /// <summary>
        /// Order matters: index 0 is a human and index 1 a bot, and HandleInput sets CurrentIndex 1
        /// to force a bot.
        /// </summary>
        List<string> playerText = new List<string>() { "Player", "Bot" };

        bool canMultiplayer;

        /// <summary>
        /// Element 0 is a fixed "Player" label; element 1 cycles through playerText.
        /// </summary>
        OptionSwitch[] playerOption = new OptionSwitch[2];
        string rules = "The team with more zone" + "\n" +
                       "points win; but in the event"  + "\n" +
                       "of a tie, the team with" + "\n" +
                       "more soldiers win!";

        public VersusPlayerMenuScreen()
            : base("Player Select")
        {
        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            hud = new Hud(content);

            backingTexture = AssetManager.GetTexture("Textures/Hud/backing");
            logoTexture = AssetManager.GetTexture("Textures/logo");
            faceAlienTexture = AssetManager.GetTexture("Textures/Hud/MenuAlienPaint");
            faceCavemanTexture = AssetManager.GetTexture("Textures/Hud/MenuCavemanPainted");
            textBackgroundTexture = AssetManager.GetTexture("Textures/Hud/TextBG");
            textBackgroundOrigin = Hud.GetTextureOrigin(textBackgroundTexture);

            // Store in Session State
            if (Session.Zones == null)
            {
                // Loaded only while Session has no zones, so later visits reuse the same list.
                Session.Zones = ScreenManager.Game.Content.Load<List<ZoneTemplate>>("Xml/Zones");
            }

            float vertical_position;
            // With a viewport width of 1280 and a center X of 640, x is 1280 - 320 = 960, three
            // quarters across.
            float x = Hud.Viewport.Width - (Hud.Center.X / 2);
            x = Hud.Viewport.Width - (Hud.Center.X / 2);
            vertical_position = Hud.Area.Height - (Hud.Center.Y / 4);
            textPosition[1] = new Vector2(x, vertical_position);
            // With a viewport X of 0 and center X of 640, the left slot sits at 320, one quarter
            // across.
            x = Hud.Viewport.X + (Hud.Center.X / 2);
            textPosition[0] = new Vector2(x, vertical_position);

            base.LoadContent();

            playerOption[0] = new OptionSwitch(content, 0, textPosition[0], "Player");
            playerOption[1] = new OptionSwitch(content, 1, textPosition[1], playerText);

            // Restores a human second player when the previous visit left multiplayer on.
            if (VersusOptions.IsMultiplayer)
                playerOption[1].CurrentIndex = 0;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Only the exact text "Bot" turns multiplayer off; any other text turns it on.
            if (playerOption[1].Text == "Bot")
                VersusOptions.IsMultiplayer = false;
            else
                VersusOptions.IsMultiplayer = true;
        }

        public override void HandleInput(InputManager input)
        {
            if (!ControllingPlayer.HasValue)
                ControllingPlayer = PlayerIndex.One; // Should never happen? Bypasses controller hotswitching

            base.HandleInput(input);

            int numberOfConnected = 0;
            // Checks all four gamepad slots.
            for (int i = 0; i < 4; i++)
            {
                if (input.CurrentGamePadStates[i].IsConnected)
                    numberOfConnected++;
            }

            // Only with at least two pads may the second cursor change the right switch.
            if (numberOfConnected > 1)
            {
                canMultiplayer = true;
                playerOption[1].HandleInput(input, cursorP2);

                // Force Player Two Eligible To Change Player Type
                cursorP2.IsVisible = true;
                cursorP2.PlayerIndex = 1;
            }
            else
            {
                cursorP2.IsVisible = false;
                canMultiplayer = false;
                // With one or no pads the bot is forced, overriding the choice restored in
                // LoadContent.
                playerOption[1].CurrentIndex = 1;
                VersusOptions.IsMultiplayer = false;
            }
        }


        /// <summary>
        /// Empty: moving on is handled by OnNextEntry instead.
        /// </summary>
        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        protected override void OnNextEntry(PlayerIndex playerIndex)
        {
            this.ScreenManager.AddScreen(new VersusStageMenuScreen(), ControllingPlayer); 
        }

        public override void Draw(GameTime gameTime)
        {
            // Dims the screen behind to two thirds of the transition alpha.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Color color = new Color(Color.White, TransitionAlpha); // For Sprite Draws
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            // Caveman Face
            Vector2 origin = new Vector2(faceCavemanTexture.Width / 2, faceCavemanTexture.Height / 2);
            // The origin is the texture center and x is 0, so half of the face lies off the left
            // edge; the alien face does the same on the right.
            Vector2 position = new Vector2(0, Hud.Center.Y);
            spriteBatch.Draw(faceCavemanTexture, position, null, color, 0f, origin, 1f, SpriteEffects.None, 0f);

            // Alien Face
            origin = new Vector2(faceAlienTexture.Width / 2, faceAlienTexture.Height / 2);
            position = new Vector2(Hud.Viewport.Width, Hud.Center.Y);
            spriteBatch.Draw(faceAlienTexture, position, null, color, 0f, origin, 1f, SpriteEffects.None, 0f);

            if (IsActive) // Prevents Ghosting
            {
                // Arrows are drawn only when a second pad can change the switch.
                if (canMultiplayer)
                {
                    for (int i = 0; i < playerOption.Length; i++)
                        playerOption[i].Draw(spriteBatch);
                } 
                else
                {
                    for (int i = 0; i < playerOption.Length; i++)
                        playerOption[i].DrawWithoutArrows(spriteBatch);
                }

                //Text
                Vector2 centerPos = Hud.Center;
                // Puts the rules text 50 pixels above the screen center.
                centerPos.Y = centerPos.Y - 50;
                Hud.DrawCenteredText(spriteBatch, resultFont, rules, centerPos, Color.White);
            }

            spriteBatch.End();

            //Draw Menu Items
            if(IsActive)
                base.Draw(gameTime);

            spriteBatch.Begin();
            spriteBatch.End();

            //Draw Controller Buttons
            if (IsActive)
            {
                if (canMultiplayer)
                {
                    // The "Change Player" prompt shows only while a cursor hovers either arrow of
                    // the right switch.
                    if (playerOption[1].hoverLeft || playerOption[1].hoverRight)
                        DrawButton(Buttons.A, Position.BottomCenter, "Change Player");
                }
                // The Back and Start prompts match OnCancel and OnNextEntry.
                DrawButton(Buttons.Back, Position.BottomLeft, "Back");
                DrawButton(Buttons.Start, Position.BottomRight, "Continue");
            }
        }
    }
}
