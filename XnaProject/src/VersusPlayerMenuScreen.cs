/*
 * Runs the versus player-select menu. LoadContent loads the textures, loads the zone templates if
 * the session has none yet, and places two OptionSwitch labels on the left and right halves near
 * the bottom of the title-safe area. Each HandleInput call polls all four player indices: it
 * writes gamertags into the labels, lets any other connected pad join with A by binding cursorP2
 * to that pad, and opens the sign-in guide on Y. The isMultiplayer flag set there gates both
 * OnNextEntry, which pushes the stage menu, and the Continue prompt in Draw.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
    internal class VersusPlayerMenuScreen : MenuScreen
    {
        #region Fields

        Hud hud;
        Texture2D backingTexture;
        Texture2D logoTexture;
        Texture2D faceCavemanTexture;
        Texture2D faceAlienTexture;
        Texture2D textBackgroundTexture;
        Vector2 textBackgroundOrigin;
        /// <summary>
        /// Becomes true when a second pad joins. It is forced back to false while hasJoined is
        /// false.
        /// </summary>
        bool isMultiplayer;
        /// <summary>
        /// Set once any pad other than ControllingPlayer is seen connected. It enables the Join
        /// prompt.
        /// </summary>
        bool canMultiplayer;
        bool hasJoined;
        /// <summary>
        /// Recounted from zero on every HandleInput call. It decides whether the Sign In prompt is
        /// drawn.
        /// </summary>
        int signedInPlayers;

        /// <summary>
        /// Index 0 is the left (controlling player) label and index 1 is the right (second player)
        /// label.
        /// </summary>
        Vector2[] textPosition = new Vector2[2];
        OptionSwitch[] playerOption = new OptionSwitch[2];
        /// <summary>
        /// Drawn centred, 50 pixels above screen centre, one line per newline.
        /// </summary>
        string rules = "The team with more zone\npoints win; but in the event\nof a tie, the team with\nmore soldiers win!";

        #endregion

        #region Initialization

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

            // Zones are shared session data, so they are loaded only if no earlier screen has
            // filled them.
            if (Session.Zones == null)
            {
                Session.Zones = ScreenManager.Game.Content.Load<List<ZoneTemplate>>("Xml/Zones");
            }

            // For example, with a 1280-wide viewport and Center.X of 640, the right label sits at
            // x = 1280 - 320 = 960 and the left one at 0 + 320 = 320.
            float x = Hud.Viewport.Width - Hud.Center.X / 2;
            x = Hud.Viewport.Width - Hud.Center.X / 2;            
            float y = Hud.Area.Height - Hud.Center.Y / 4;
            textPosition[1] = new Vector2(x, y);

            x = Hud.Viewport.X + Hud.Center.X / 2;
            textPosition[0] = new Vector2(x, y);

            base.LoadContent();

            playerOption[0] = new OptionSwitch(content, 0, textPosition[0], "Player");
            playerOption[1] = new OptionSwitch(content, 0, textPosition[1], "Join");
        }

        #endregion

        #region Update and Draw & Input
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Keeps at most amount characters. For example, a 12-character gamertag cut to 10 keeps
        /// its first 10, and a shorter one comes back whole.
        /// </summary>
        string CutText(string text, int amount)
        {
            if (amount > text.Length)
            {
                return text;
            }
            else
            {
                return text.Substring(0, amount);
            }
        }

        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);

            signedInPlayers = 0;
            int connectedPads = 0;
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                SignedInGamer gamer = Gamer.SignedInGamers[i];
                if (gamer != null)
                {
                    signedInPlayers++;
                    // The controlling player's gamertag goes on the left label. Any other
                    // signed-in gamer goes on the right label, and a later index overwrites an
                    // earlier one.
                    if (i == ControllingPlayer)
                    {
                        playerOption[0].Options[0] = CutText(gamer.Gamertag, 10);
                    }
                    else
                    {
                        playerOption[1].Options[0] = CutText(gamer.Gamertag, 10); 
                    }
                }

                if (input.CurrentGamePadStates[(int)i].IsConnected)
                {
                    connectedPads++;
                    if (i != ControllingPlayer)
                    {
                        canMultiplayer = true;
                        // A on any connected pad other than the controller joins. A later A press
                        // on a different pad rebinds cursorP2 to that pad.
                        if (input.IsButtonPressed(i, Buttons.A))
                        {
                            hasJoined = true;

                            if (gamer != null)
                            {
                                cursorP2.PlayerName = gamer.Gamertag;
                            }
                            
                            cursorP2.PlayerIndex = (int)i;
                            cursorP2.ControllingPlayer = (int)i;
                            
                            isMultiplayer = true;
                        }

                        // This runs after the gamertag was written, so until someone joins the
                        // right label shows "Join!". A joined pad with no signed-in gamer shows
                        // "Anon".
                        if (!hasJoined)
                        {
                            playerOption[1].Options[0] = "Join!";
                        }
                        else if (gamer == null)
                        {
                            playerOption[1].Options[0] = "Anon";
                        }
                    }

                    // Y on a connected pad with no signed-in gamer opens the two-pane sign-in
                    // guide, but only while fewer than two gamers are signed in.
                    if (signedInPlayers < 2 &&
                        input.IsButtonPressed(i, Buttons.Y) &&
                        gamer == null)
                    {
                        Guide.ShowSignIn(2, false);                        
                    }
                }
            }

            // Until a pad has joined, the second cursor stays hidden and the screen cannot
            // advance.
            if (hasJoined)
            {
                playerOption[1].HandleInput(input, cursorP2);
                cursorP2.IsVisible = true;
            }
            else
            {
                cursorP2.IsVisible = false;
                isMultiplayer = false;
            }
        }
        #endregion

        #region Handle Input
        /// <summary>
        /// Selecting an entry on this screen takes no action.
        /// </summary> 
        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
        }

        /// <summary>
        /// When the user cancels, return to the main menu.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        protected override void OnNextEntry(PlayerIndex playerIndex)
        {
            // The stage menu opens only after a second player has joined, and it is told this is
            // multiplayer.
            if (isMultiplayer)
            {
                ScreenManager.AddScreen(new VersusStageMenuScreen(true), ControllingPlayer);
            }           
        }

        /// <summary>
        /// Draws the player select screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darkens the screens behind to two thirds of the transition alpha. For example, 255
            // gives 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Scales white by the transition alpha, so the faces fade together with the screen.
            Color colorFade = Color.White * (TransitionAlpha / 255f);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            Vector2 origin = new Vector2(faceCavemanTexture.Width / 2, faceCavemanTexture.Height / 2);
            // Each face is centred on a screen edge at mid-height, so roughly half of each lies
            // off screen.
            Vector2 positionCaveman = new Vector2(0, Hud.Center.Y);
            spriteBatch.Draw(faceCavemanTexture, positionCaveman, null, colorFade, 0, origin, 1f, SpriteEffects.None, 0.0f);

            origin = new Vector2(faceAlienTexture.Width / 2, faceAlienTexture.Height / 2);
            Vector2 positionAlien = new Vector2(Hud.Viewport.Width, Hud.Center.Y);
            spriteBatch.Draw(faceAlienTexture, positionAlien, null, colorFade, 0, origin, 1f, SpriteEffects.None, 0.0f);

            // Labels and rules are drawn only while this screen is active, not while it is
            // transitioning or covered.
            if (IsActive)
            {
                for (int i = 0; i < playerOption.Length; i++)
                {
                    playerOption[i].DrawWithoutArrows(spriteBatch);
                }

                Vector2 position = Hud.Center;
                position.Y -= 50;
                Hud.DrawCenteredText(spriteBatch, resultFont, rules, position, Color.White);
            }

            spriteBatch.End();

            if (IsActive)
            {
                base.Draw(gameTime);

                DrawButton(Buttons.B, Position.BottomLeft, "Back");

                if (signedInPlayers < 2)
                {
                    DrawButton(Buttons.Y, Position.BottomCenterLeft, "Sign In");
                }
              
                // Join is offered until a second pad joins, and then Continue replaces it.
                if (canMultiplayer && !isMultiplayer)
                {
                    DrawButton(Buttons.A, Position.BottomCenterRight, "Join");
                }

                if (isMultiplayer)
                {
                    DrawButton(Buttons.Start, Position.BottomRight, "Continue");
                }

            }
        }
        #endregion
    }
}
