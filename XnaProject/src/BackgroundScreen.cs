/*
 * Draws the animated title and main-menu backdrop, and gates entry to the menu behind a controller
 * press, sign-in and a save-device choice. LoadContent builds the scenery, text and button
 * Transitions and two crowds of characters, and writes viewport data into the static Hud and
 * GameConstants members. On the title, Update counts a one-minute timer down and turns the scenery
 * on in stages. HandleInput then picks the controlling pad and, once storage is valid, pushes
 * MainMenuScreen. In menu mode the scenery is turned off, the logo and prompt are stopped, and the
 * idle characters are drawn in a second, depth-sorted batch.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using EasyStorage;
using XnaLibrary;

namespace XnaProject
{
    internal class BackgroundScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Two crowds indexed by side: 0 holds the cavemen placed left of centre and 1 the aliens
        /// placed right of centre. Each gets exactly 30 in LoadContent, and Update relies on that
        /// count.
        /// </summary>
        List<Character>[] characters = new List<Character>[2];

        Screen screen;

        string pressText = "Press";
        string toStart = "to Start";
        List<Cloud> clouds = new List<Cloud>();
        static bool isLoaded;

        ContentManager content;

        /// <summary>
        /// Counts down from one minute on the title. Its whole-second part drives the staged
        /// entrance in Update.
        /// </summary>
        TimeSpan timer;

        Transition pressTransition;
        Transition toStartTransition;

        Vector2 textOrigin;
        Vector2 toStartOrigin;

        SpriteFont font;

        Texture2D backgroundTexture;
        Texture2D logoTexture;
        Texture2D buttonATexture;
        Texture2D mountain0Texture;
        Texture2D mountain1Texture;
        Texture2D mountain2Texture;
        Texture2D zone0Texture;
        Texture2D zone1Texture;

        Transition logo;
        Transition button;
        Transition mountain0;
        Transition mountain1;
        Transition mountain2;
        Transition mountain3;
        Transition mountain4;
        Transition zone0;
        Transition zone1;

        /// <summary>
        /// Set when coming back from a game. The first Update then opens the menu again and clears
        /// it.
        /// </summary>
        bool fromGame;
        GameScreen gameScreen;
        /// <summary>
        /// Becomes true once the save device has valid storage, and is cleared as soon as the menu
        /// is opened.
        /// </summary>
        bool canProceed;
        /// <summary>
        /// Keeps LoadStorage from wiring the save-device handlers and prompting more than one time.
        /// </summary>
        bool storagePrompted;
        #endregion

        #region Enumerations
        private enum Screen
        {
            Title,
            Menu
        }
        #endregion

        #region Initialization
        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public BackgroundScreen(bool fromGame)
        {
            this.fromGame = fromGame;
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            // LoadContent overwrites this from GameConstants.AccessedMenu, so the menu mode set
            // here holds only until then.
            screen = Screen.Menu;
        }

        public BackgroundScreen(bool fromGame, GameScreen gameScreen)
        {
            this.fromGame = fromGame;
            this.gameScreen = gameScreen;
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            screen = Screen.Menu;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // Created only on the first load, so a reload reuses the same manager.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // Publishes the title-safe area and viewport through the static Hud and GameConstants
            // members. Later code here, such as the menu positions, reads them back.
            Hud.Area = viewport.TitleSafeArea;
            Hud.Viewport = ScreenManager.GraphicsDevice.Viewport;

            GameConstants.TitleSafeArea = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea;
            Rectangle area = GameConstants.TitleSafeArea;
            // Centre of the title-safe area. For an area at X 64 with width 1152, the X is 64 +
            // 576 = 640.
            GameConstants.ScreenCenter = new Vector2((float)area.X + (float)area.Width / 2,
                                                     (float)area.Y + (float)area.Height / 2);

            // Only the first load after start shows the title. Setting AccessedMenu right after
            // makes every later load open in menu mode, whatever a constructor chose.
            if (!GameConstants.AccessedMenu)
            {
                screen = Screen.Title;
            }
            else
            {
                screen = Screen.Menu;
            }

            GameConstants.AccessedMenu = true;

            font = Fonts.HudFont;

            logoTexture = AssetManager.GetTexture("Textures/logo");
            backgroundTexture = AssetManager.GetTexture("Textures/Scenery/Mountains/background_old");
            buttonATexture = AssetManager.GetTexture("Textures/Icons/button_a");

            mountain0Texture = AssetManager.GetTexture("Textures/Scenery/Mountains/background_mountains");
            mountain1Texture = AssetManager.GetTexture("Textures/Scenery/Mountains/mountains_01");
            mountain2Texture = AssetManager.GetTexture("Textures/Scenery/Mountains/mountains_02");

            zone0Texture = AssetManager.GetTexture("Textures/Scenery/Mountains/01_big");
            zone1Texture = AssetManager.GetTexture("Textures/Scenery/Mountains/02_big");

            // Five clouds, each loaded through this screen's own content manager, so UnloadContent
            // releases them.
            for (int i = 0; i < 5; i++)
            {
                Cloud addCloud = new Cloud();
                addCloud.LoadContent(content);
                clouds.Add(addCloud);
            }

            // The logo sits at 640,360 and the button 200 units below it.
            Vector2 texturePosition = new Vector2(640, 360);

            Vector2 buttonPosition = new Vector2(texturePosition.X, texturePosition.Y + 200);

            logo = new Transition(0.01f, logoTexture, texturePosition);
            button = new Transition(0.01f, buttonATexture, buttonPosition);

            Vector2 positionPressText = buttonPosition;
            // Puts the "Press" text left of the button with a 10-unit gap. With the button at X
            // 640, a 40-wide button and 60-wide text, X = 640 - (60 + 20 + 10) = 550, so the text
            // ends 10 units before the button's left edge when the button is drawn centred.
            positionPressText.X -= (font.MeasureString(pressText).X + buttonATexture.Width / 2 + 10);

            pressTransition = new Transition(0.01f, pressText, positionPressText);

            Vector2 positionToStartText = buttonPosition;
            // Mirrors this on the right: "to Start" begins half the button width plus 10 past the
            // button's centre.
            positionToStartText.X += (buttonATexture.Width / 2 + 10);

            toStartTransition = new Transition(0.01f, toStart, positionToStartText);

            // Only the Y of the text origin is set. Both strings are therefore drawn left-aligned
            // from their positions and centred vertically on the button's line.
            textOrigin.Y = font.MeasureString(pressText).Y / 2;

            mountain0 = new Transition(0.01f, mountain0Texture, new Vector2(0, 0));
            // The far hills use a tenth of the rate the other transitions use.
            mountain1 = new Transition(0.001f, mountain1Texture, new Vector2(00f, 30));
            mountain2 = new Transition(0.001f, mountain2Texture, new Vector2(0, 80));
            // mountain3 and mountain4 reuse the mountain2 texture at lower, more leftward offsets.
            mountain3 = new Transition(0.001f, mountain2Texture, new Vector2(-130, 100));
            mountain4 = new Transition(0.001f, mountain2Texture, new Vector2(-280, 300));
           
            zone0 = new Transition(0.01f, zone0Texture, new Vector2(416, 220));
            zone1 = new Transition(0.01f, zone1Texture, new Vector2(0, 230));

            timer = TimeSpan.FromMinutes(1);

            SongManager.SetPlaybackMode(PlaybackMode.PlaySingleLoop);
            SongManager.PlaySong(SongEnum.Menu, SongTransition.None);

            // Only Y is used below, and both entries share it.
            Vector2[] menuPosition = new Vector2[2];

            float x = Hud.Viewport.Width - Hud.Center.X / 2;
            x = Hud.Viewport.Width - Hud.Center.X / 2;
            // Example: with an area height of 648 and a Hud.Center.Y of 360, y = 648 - 90 = 558,
            // so characters are placed at Y from about 308 to 408.
            float y = Hud.Area.Height - Hud.Center.Y / 4;
            menuPosition[1] = new Vector2(x, y);

            x = Hud.Viewport.X + Hud.Center.X / 2;
            menuPosition[0] = new Vector2(x, y);

            for (int j = 0; j < characters.Length; j++)
            {
                characters[j] = new List<Character>();

                for (int i = 0; i < 30; i++)
                {
                    // Side 0 places cavemen 100 to 300 units left of Hud.Center.X, and side 1
                    // mirrors that on the right with aliens. Both sides get SpriteEffects.None, so
                    // they face the same way.
                    if (j == 0)
                    {
                        x = XnaLibrary.Helper.Random.Next((int)Hud.Center.X - 300, (int)Hud.Center.X - 100);

                        y = XnaLibrary.Helper.Random.Next((int)menuPosition[j].Y - 250,
                                          (int)menuPosition[j].Y - 150);
                        characters[j].Add(new Character(new Vector2(x, y), SpriteEffects.None));
                        // Loaded right after Add, so index i is the character just added.
                        characters[j][i].LoadContent(content, "Characters/Caveman");
                    }

                    if (j == 1)
                    {
                        x = XnaLibrary.Helper.Random.Next((int)Hud.Center.X + 100, (int)Hud.Center.X + 300);

                        y = XnaLibrary.Helper.Random.Next((int)menuPosition[j].Y - 250,
                                          (int)menuPosition[j].Y - 150);
                        characters[j].Add(new Character(new Vector2(x, y), SpriteEffects.None));
                        characters[j][i].LoadContent(content, "Characters/Alien");
                    }
                }
            }
        }

        public override void UnloadContent()
        {
            // Releases what went through this screen's content manager, which covers the clouds
            // and characters.
            content.Unload();
        }

        /// <summary>
        /// Makes the first pad from One to Four with A or Start held the controlling player. It
        /// falls back to PlayerIndex.One when none is held.
        /// </summary>
        private void GeneratePlayerData()
        {
            ControllingPlayer = PlayerIndex.One;

            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                GamePadState padState = GamePad.GetState(i);

                if (padState.Buttons.A == ButtonState.Pressed ||
                    GamePad.GetState(i).Buttons.Start == ButtonState.Pressed)
                {
                    ControllingPlayer = i;

                    return;
                }
            }
        }

        /// <summary>
        /// Maps a world name to its enum. Any unmatched name, including one with different casing,
        /// gives Cave.
        /// </summary>
        private World GetWorld(string world)
        {
            switch (world)
            {
                case "Cave": return World.Cave;
                case "Beach": return World.Beach;
                case "Desert": return World.Desert;
                case "End": return World.End;
                case "Forest": return World.Forest;
                case "Mountains": return World.Mountains;
                case "Space": return World.Space;

                default: return World.Cave;
            }
        }
        #endregion

        #region Update and Draw & Input

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen whatever it receives, so menus stacked above
            // do not count as covering this backdrop.
            base.Update(gameTime, otherScreenHasFocus, false);

            if (screen == Screen.Title)
            {
                // Seconds is the whole-second part: after 2.5 s the timer reads 57.5 s, Seconds is
                // 57, and zone0 starts. Each check fires on every frame of its second. The stages
                // then follow two seconds apart, with the prompt four seconds after the logo.
                timer -= gameTime.ElapsedGameTime;

                if (timer.Seconds == 57)
                {
                    zone0.CurrentTransition = TransitionState.TransitionOn;
                }

                if (timer.Seconds == 55)
                {
                    zone1.CurrentTransition = TransitionState.TransitionOn;
                }

                if (timer.Seconds == 53)
                {
                    mountain0.CurrentTransition = TransitionState.TransitionOn;
                    mountain3.CurrentTransition = TransitionState.TransitionOn;
                }

                if (timer.Seconds == 51)
                {
                    mountain1.CurrentTransition = TransitionState.TransitionOn;
                    mountain4.CurrentTransition = TransitionState.TransitionOn;
                   
                }

                if (timer.Seconds == 49)
                {
                    mountain2.CurrentTransition = TransitionState.TransitionOn;                    
                }

                if (timer.Seconds == 47)
                {
                    logo.CurrentTransition = TransitionState.TransitionOn;
                }

                if (timer.Seconds == 43)
                {
                    button.CurrentTransition = TransitionState.TransitionOn;
                    pressTransition.CurrentTransition = TransitionState.TransitionOn;
                    toStartTransition.CurrentTransition = TransitionState.TransitionOn;
                }

                if (screen == Screen.Menu)
                {
                    button.CurrentTransition = TransitionState.TransitionLoop;
                    pressTransition.CurrentTransition = TransitionState.TransitionLoop;
                    toStartTransition.CurrentTransition = TransitionState.TransitionLoop;
                    logo.CurrentTransition = TransitionState.TransitionLoop;
                }
            }
            // Menu mode re-issues these states every frame: the scenery goes off, and the logo and
            // prompt are held with TransitionStop.
            if (screen == Screen.Menu)
            {
                zone0.CurrentTransition = TransitionState.TransitionOff;
                zone1.CurrentTransition = TransitionState.TransitionOff;
                mountain0.CurrentTransition = TransitionState.TransitionOff;
                mountain3.CurrentTransition = TransitionState.TransitionOff;
                mountain1.CurrentTransition = TransitionState.TransitionOff;
                mountain4.CurrentTransition = TransitionState.TransitionOff;
                mountain2.CurrentTransition = TransitionState.TransitionOff;
                logo.CurrentTransition = TransitionState.TransitionStop;
                button.CurrentTransition = TransitionState.TransitionStop;
                pressTransition.CurrentTransition = TransitionState.TransitionStop;
                toStartTransition.CurrentTransition = TransitionState.TransitionStop;

                float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

                for (int j = 0; j < characters.Length; j++)
                {
                    for (int i = 0; i < 30; i++)
                    {
                        characters[j][i].CurrentSprite = characters[j][i].Animations.Idle;
                        // Characters are forced to their idle animation and advanced by a
                        // thirtieth of the frame time, about 0.00056 s for a 1/60 s frame.
                        characters[j][i].Update(elapsedTime / 30f);
                    }
                }
            }

            foreach (Cloud cloud in clouds)
            {
                cloud.Update();
            }

            
            // Every Transition advances each frame in either mode, after its state was set above.
            logo.Update();
            button.Update();
            pressTransition.Update();
            toStartTransition.Update();
            zone0.Update();
            zone1.Update();
            mountain0.Update();
            mountain3.Update();
            mountain1.Update();
            mountain4.Update();
            mountain2.Update();

            // When returning from a game, the menu is pushed and then the kept game screen after
            // it. Clearing fromGame limits this to the first Update.
            if (fromGame)
            {
                screen = Screen.Menu;
                ScreenManager.AddScreen(new MainMenuScreen(), ControllingPlayer);

                if (gameScreen != null)
                {
                    ScreenManager.AddScreen(gameScreen, ControllingPlayer);
                }

                fromGame = false;
            }
        }

        public override void HandleInput(InputManager input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer;

            // The state arrays are indexed by the controlling player's number, so PlayerIndex.One
            // reads entry 0.
            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            if (!gamePadState.IsConnected && input.GamePadWasConnected[playerIndex])
            {              
            }

            if (!canProceed)
            {
                // Any of the four pads may claim the screen. The first one, in index order,
                // holding A or Start becomes the controlling player, and the loop stops there.
                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                {
                    GamePadState padState = GamePad.GetState(i);

                    if (padState.Buttons.A == ButtonState.Pressed ||
                        GamePad.GetState(i).Buttons.Start == ButtonState.Pressed)
                    {
                        PlayerIndex playerControlling = i;
                        ControllingPlayer = playerControlling;

                        SignedInGamer gamer = SignedInGamer.SignedInGamers[playerControlling];

                        if (gamer == null)
                        {
                            // Opens the sign-in guide with one pane. Nothing more happens for this
                            // pad until a later frame finds a signed-in gamer.
                            Guide.ShowSignIn(1, false);
                        }
                                               
                        if (gamer != null)
                        {
                            // Stores the gamertag and points the save device at this player before
                            // the prompt, so the device is chosen for the pad that pressed.
                            Session.Data.Gamertag = gamer.Gamertag;
                            Session.Instance.SaveDevice.Player = playerControlling;
                            // A held button asks on every frame; the handlers and the prompt are
                            // set up once, and the forced responses bring the prompt back.
                            if (!storagePrompted)
                                LoadStorage();
                            storagePrompted = true;
                        }
                        break;
                    }
                }

                // Checked on every call, whether or not a button was pressed.
                if (Session.Instance.SaveDevice.HasValidStorageDevice)
                {
                    canProceed = true;
                }
            }

            if (canProceed)
            {
                // Switches to menu mode, which Update and Draw use to hide the scenery and show
                // the characters. The flag is cleared after the menu is opened.
                screen = Screen.Menu;
                ScreenManager.AddScreen(new MainMenuScreen(), ControllingPlayer);
                canProceed = false;
            }

        }

        private void LoadStorage()
        {
            // Once the device is chosen, save the device value for future use.
            //
            // NOTE: The player controlling this screen is the player that
            // triggers the device selector and therefore is the player for
            // whom we prompt for a device to save or load game data.
            Session.Instance.SaveDevice.DeviceSelected += (s, e) =>
            {
                // Keeps the device the event came from as the session's save device.
                Session.Instance.SaveDevice = (SaveDevice)s;
                
            };

            // The save device must be force selected, thus canceling will
            // brings up the prompt again and again, until a device is selected.
            Session.Instance.SaveDevice.DeviceSelectorCanceled += (s, e) =>
                e.Response = SaveDeviceEventResponse.Force;

            // The save device must be force selected. disconnecting from a save 
            // device brings up the prompt again and again, until a device is 
            // selected.
            Session.Instance.SaveDevice.DeviceDisconnected += (s, e) =>
                e.Response = SaveDeviceEventResponse.Force;

            // Prompt for a device on which to save the game.
            Session.Instance.SaveDevice.PromptForDevice();

        }

        /// <summary>
        /// Draws the main menu background screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // With FrontToBack sorting, layer depth rather than call order decides what overlaps
            // in this batch.
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);

            double time = gameTime.TotalGameTime.TotalSeconds;
            // pulsate swings from 0 to 2, so scale runs from 1 to 1.1, one cycle about every 1.05
            // s. At time 0 the scale is 1.05.
            float pulsate = (float)Math.Sin(time * 6) + 1;
            float scale = 1 + pulsate * 0.05f;

            // Drawn at depth 0, so under FrontToBack it goes down before anything with a higher
            // depth.
            spriteBatch.Draw(backgroundTexture, Vector2.Zero, Color.White);

            mountain0.Draw(spriteBatch, 0.20f, 1.10f, Vector2.Zero);
            mountain1.Draw(spriteBatch, 0.21f, 1.10f, Vector2.Zero);
            mountain2.Draw(spriteBatch, 0.30f, 1.10f, Vector2.Zero);
            mountain3.Draw(spriteBatch, 0.40f, 1.20f, Vector2.Zero);
            mountain4.Draw(spriteBatch, 0.50f, 1.30f, Vector2.Zero);

            foreach (Cloud cloud in clouds)
            {
                cloud.Draw(spriteBatch);
            }

            zone0.Draw(spriteBatch, 0.90f, 1f, Vector2.Zero);
            zone1.Draw(spriteBatch, 0.91f, 1f, Vector2.Zero);

            // The texture centres are passed to the logo and button where the scenery passes
            // Vector2.Zero.
            Vector2 point = new Vector2(logoTexture.Width / 2, logoTexture.Height / 2);

            logo.Draw(spriteBatch, 1.0f, 0.5f, point);

            point = new Vector2(buttonATexture.Width / 2, buttonATexture.Height / 2);

            // The button gets the pulsing scale, the only argument here that changes from frame to
            // frame.
            button.Draw(spriteBatch, 1.0f, scale, point);
            pressTransition.DrawShadowedString(spriteBatch, font, Color.White, textOrigin);
            toStartTransition.DrawShadowedString(spriteBatch, font, Color.White, textOrigin);

            spriteBatch.End();

            if (screen == Screen.Menu)
            {
                // The characters get their own batch, drawn after the first and so over it, and
                // only in menu mode.
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, Matrix.Identity);

                for (int j = 0; j < characters.Length; j++)
                {
                    foreach (Character character in characters[j])
                    {
                        // Depth falls as a character stands lower on screen, and BackToFront draws
                        // higher depths first, so nearer characters cover farther ones. Y 400 with
                        // a 64-high texture gives 1/432 ≈ 0.0023, drawn after Y 300 at 1/332 ≈
                        // 0.0030.
                        character.CurrentSprite.Depth = 1f / (character.Position.Y + (character.CurrentSprite.Texture.Height / 2));
                        // The tint follows TransitionAlpha, scaled from 0–255 to 0–1.
                        character.CurrentSprite.DrawFrame(spriteBatch, character.Position, character.Flip, Color.White * (TransitionAlpha / 255f), TransitionAlpha, 1f);
                    }
                }
                spriteBatch.End();
            }

            // While TransitionPosition is above zero, the back buffer is darkened by 255 minus
            // TransitionAlpha, so a lower alpha gives a darker fade.
            if (TransitionPosition > 0f)
            {
                ScreenManager.FadeBackBufferToBlack(255 - this.TransitionAlpha);
            }
        }
        #endregion
    }
}
