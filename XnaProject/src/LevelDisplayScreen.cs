/*
 * Shows a popup describing one level chosen from a map marker: a panel with title, screenshot,
 * wrapped description, soldier and enemy counts and dancing character sprites, and on a perfect
 * record an orange panel with sparkles. The constructor reads the level's saved stats from
 * Session.Data.Level and lays out the panel from the backing texture size. LoadContent then builds
 * the animations and side positions from that layout, so it must run after construction.
 * HandleInput sends A to a loading screen chosen by level id and marker flags, but only once
 * CanProceed is set and the level is not yet completed; B closes the popup. The line and shadow
 * helpers are public static and hold no screen state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XnaLibrary;

namespace XnaProject
{
    internal class LevelDisplayScreen : GameScreen
    {
        #region Constants
        /// <summary>
        /// Inset in pixels from each edge of the backing texture to the text rectangle; it is also
        /// passed to the sparkle emitter.
        /// </summary>
        const int padding = 100;
        /// <summary>
        /// Subtracted from the backing size to get the text rectangle's width and height, and
        /// reserved as vertical space for the screenshot before the description starts.
        /// </summary>
        const int screenshotHeight = 200;
        #endregion

        #region Fields
        //Media
        Texture2D starTexture;
        /// <summary>
        /// Description wrapped into lines no wider than rect, built once in the constructor.
        /// </summary>
        List<string> descriptionText;
        /// <summary>
        /// Created in LoadContent only when perfect is true and null otherwise; Draw touches it
        /// only under the same flag.
        /// </summary>
        SparkleEmitter sparkleEmitter;
        /// <summary>
        /// Inner text area of the panel: the backing texture inset by padding on every side.
        /// </summary>
        Rectangle rect;
        Vector2 centerPosition;
        Vector2 backgroundOrigin;
        Vector2[] iconSlots = new Vector2[3];
        Vector2[] textSlots = new Vector2[3];
        Texture2D backgroundTexture;
        Texture2D screenshotTexture;
        Texture2D headCTexture;
        Texture2D headATexture;

        //profile data
        int id;
        Marker marker;
        string title;
        string description;
        string filePath;
        
        /// <summary>
        /// True only when the level is completed with zero deaths; it switches the panel to orange
        /// with white text and turns on sparkles.
        /// </summary>
        bool perfect;
        /// <summary>
        /// Set for ids 5 to 8; it adds a dancing sprite beside the caveman and one extra soldier
        /// when the level is launched.
        /// </summary>
        bool colinActive;
        int aliveCount;
        int diedCount;
        int sum;
        /// <summary>
        /// Survived over survived plus died, e.g. 8 survived and 2 died gives "8/10"; shown in
        /// place of the soldier count once the level is completed.
        /// </summary>
        string total;
        
        //custom
        int soldierCount;
        int enemyCount;
        int zoneCount;
        string enemiesText;

        //animation
        Animation colinSprite;
        Animation cavemanSprite;
        Animation corneliousSprite;
        Animation alienSprite;
        Animation zoneSprite;
        Vector2 countAPosition;
        Vector2 countCPosition;
        Vector2 spriteAPosition;
        Vector2 spriteCPosition;
        Vector2 spriteColinPosition;
        Vector2 cavemanPosition;

        //Position
        Vector2 titlePosition;
        Vector2 descriptionPosition;
        Vector2 screenshotPosition;
        #endregion

        //properties
        bool canProceed;
        /// <summary>
        /// Defaults to false; until it is set from outside, A does nothing and the Proceed button
        /// is not drawn.
        /// </summary>
        public bool CanProceed { get { return canProceed; } set { canProceed = value; } }

        #region Initialize

        /// <summary>
        /// Constructor.
        /// </summary>
        public LevelDisplayScreen(Marker marker, int enemyCount, int zoneCount)
        {
            IsPopup = true;
            this.TransitionOnTime = TimeSpan.FromSeconds(.5);
            this.TransitionOffTime = TimeSpan.FromSeconds(.5);

            //data
            this.id = marker.Id;
            this.marker = marker;
            //stats
            aliveCount = Session.Data.Level[id].survived;
            diedCount = Session.Data.Level[id].died;
            sum = aliveCount + diedCount;
            total = aliveCount.ToString() + "/" + sum.ToString();
            if (diedCount == 0 && Session.Data.Level[id].completed == true) { perfect = true; }
            //general
            title = marker.Name;
            description = marker.Description;
            filePath = marker.FilePath;
            //custom
            soldierCount = marker.NumSoldiers;
            this.enemyCount = enemyCount;
            this.zoneCount = zoneCount;

            //pos
            centerPosition = Hud.Center;
            
            //textures
            backgroundTexture = AssetManager.GetTexture("Textures/Hud/backing");
            // Screenshot names use two digits for ids under 10: id 7 loads
            // "Textures/Screenshots/07" and id 12 loads "Textures/Screenshots/12".
            if (id < 10) { screenshotTexture = AssetManager.GetTexture("Textures/Screenshots/0" + id); }
            else { screenshotTexture = AssetManager.GetTexture("Textures/Screenshots/" + id); }
            backgroundOrigin = Hud.GetTextureOrigin(backgroundTexture);

            //waves
            if (id == 19) { this.enemyCount = 20; }

            //rect screen
            rect = new Rectangle(
                (int)centerPosition.X - (backgroundTexture.Width / 2) + padding,
                (int)centerPosition.Y - (backgroundTexture.Height / 2) + padding,
                backgroundTexture.Width - screenshotHeight,
                backgroundTexture.Height - screenshotHeight);

            //positions
            titlePosition = new Vector2(centerPosition.X, rect.Y);
            // With a backing 800 wide centered at X 640, rect starts at X 340 and is 600 wide,
            // ending at 940, which is 100 inside the backing's right edge at 1040. The title is
            // centered on rect's top, the screenshot is centered horizontally 20 pixels below
            // that, and the description begins 20 pixels below the 200-pixel screenshot band.
            screenshotPosition = new Vector2(centerPosition.X - screenshotTexture.Width / 2, rect.Y + 20);
            descriptionPosition = new Vector2(rect.X, screenshotPosition.Y + screenshotHeight + 20);

            // Wrapping to rect.Width keeps each description line inside the panel; DrawLines
            // stacks them downward from descriptionPosition.
            descriptionText = Fonts.BreakTextIntoList(description, Fonts.HudFont, rect.Width);

            //stuff
            if (id >= 5 && id <= 8) { colinActive = true; }
            else { colinActive = false; }
        }

        #endregion

        #region Loading

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            // Animations load through the game's ContentManager, while the plain textures come
            // from AssetManager.
            ContentManager content = this.ScreenManager.Game.Content;

            headATexture = AssetManager.GetTexture("Textures/Hud/MenuAlienPaint");
            headCTexture = AssetManager.GetTexture("Textures/Hud/MenuCavemanPainted");

            colinSprite = new Animation(new Vector2(0, 59), 0f, 1f, 0f);
            colinSprite.Load(content, "Textures/Characters/arnie_dance2", 12, 12);
            
            cavemanSprite = new Animation(new Vector2(0, 39), 0f, 1f, 0f);
            cavemanSprite.Load(content, "Textures/Characters/caveman_dance1", 12, 12);

            alienSprite = new Animation(new Vector2(40, 39), 0, 1, 0);
            alienSprite.Load(content, "Textures/Characters/alien_standing", 5, 5);

            corneliousSprite = new Animation(new Vector2(0f, 79), 0, 1f, 0);
            corneliousSprite.Load(content, "Textures/Characters/cornelius_raise_staff", 4, 4);

            zoneSprite = new Animation(new Vector2(160, 68), 0, .34f, 0);
            zoneSprite.Load(content, "Textures/Scenery/stone_fire", 4, 4);

            //center
            iconSlots[0] = new Vector2(centerPosition.X - 200, rect.Bottom);
            iconSlots[1] = new Vector2(centerPosition.X, rect.Bottom);
            iconSlots[2] = new Vector2(iconSlots[1].X + 200, rect.Bottom);

            //text locations
            for (int i = 0; i < textSlots.Length; i++) { textSlots[i] = iconSlots[i]; textSlots[i].X += 25f; }

            //custom
            countCPosition = new Vector2(Hud.Area.Left + 10, Hud.Center.Y);
            // The enemy count is anchored 10 pixels inside the HUD's right edge and right-aligned
            // there by Draw. The soldier count is anchored 10 pixels inside the left edge. Both
            // sit at the HUD's vertical center.
            countAPosition = new Vector2(Hud.Area.Right - 10, Hud.Center.Y);
            // Sprites sit 5 pixels above their counts; the extra sprite for ids 5 to 8 and 16 is
            // 15 pixels right of the caveman.
            spriteAPosition = new Vector2(countAPosition.X, countAPosition.Y - 5);
            spriteCPosition = new Vector2(countCPosition.X, countCPosition.Y - 5);
            spriteColinPosition = new Vector2(spriteCPosition.X + 15, spriteCPosition.Y);

            // The star texture and sparkle emitter are created only for a perfect record, matching
            // the perfect checks in Draw.
            if (perfect == true)
            {
                starTexture = AssetManager.GetTexture("Textures/Icons/Star");
                // The emitter area covers rect, starting from its top-left corner.
                sparkleEmitter = new SparkleEmitter(content, padding, rect.Width, rect.Height, new Vector2(rect.X, rect.Y));
            }
        }
        #endregion

        #region Other

        /// <summary>
        /// Updates the screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;
        }

        /// <summary>
        /// Replaces the shown enemy count, including the fixed 20 set for id 19.
        /// </summary>
        public void SetEnemyCount(int enemyCount) { this.enemyCount = enemyCount; }
        #endregion

        #region Input

        /// <summary>
        /// Responds to user input.
        /// </summary>
        public override void HandleInput(InputManager input)
        {
            base.HandleInput(input);
            // A acts only while CanProceed is true and the level is not yet completed. B closes
            // the popup and is checked only when A was not pressed this frame.
            if (input.IsButtonPressed(ControllingPlayer, Buttons.A))
            {
                if (canProceed == true && Session.Data.Level[id].completed == false)
                {
                    // Id 0 loads the tutorial instead of a level file.
                    if (id != 0)
                    {
                        // Boss markers pass marker.NumSoldiers directly, with no extra soldier
                        // even for ids 5 to 8.
                        if (marker.IsBoss == true)
                        {
                            LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                new GameScreen[] { new LevelScreen(filePath, marker.NumSoldiers) });
                        }
                        else
                        {
                            if (canProceed == true)
                            {
                                // Ids below 17 use LevelScreen, ids 17 and 18 use
                                // LevelCavemenScreen and id 19 uses LevelCavemenLastScreen. For a
                                // non-boss id above 19 no branch loads anything, so A has no
                                // effect.
                                if (marker.Id < 17)
                                {
                                    if (colinActive == false)
                                    {
                                        LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                            new GameScreen[] { new LevelScreen(filePath, soldierCount) });
                                    }
                                    else
                                    {
                                        // Ids 5 to 8 start with one soldier more than the marker
                                        // lists (e.g. 4 becomes 5), matching the extra dancing
                                        // sprite.
                                        LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                            new GameScreen[] { new LevelScreen(filePath, soldierCount + 1) });
                                    }
                                }
                                else
                                {
                                    if (marker.Id == 17 || marker.Id == 18)
                                    {
                                        LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                            new GameScreen[] { new LevelCavemenScreen(filePath, soldierCount) });
                                    }
                                    else if (marker.Id == 19)
                                    {
                                        LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                            new GameScreen[] { new LevelCavemenLastScreen(filePath, soldierCount) });
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new TutorialScreen(true));
                    }
                }
            }
            else if (input.IsButtonPressed(ControllingPlayer, Buttons.B)) { ExitScreen(); }
        }
        #endregion

        #region Draw

        /// <summary>
        /// Draws the screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Dims the screens underneath to two thirds of the transition alpha, e.g. 255 gives
            // 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Scaling by TransitionAlpha/255 fades every element in and out with the screen's
            // transition.
            var whiteColor = Color.White * (TransitionAlpha / 255f);
            var descriptionColor = new Color(Color.Black, TransitionAlpha);
            var titleColor = new Color(Color.Black, TransitionAlpha);
            var backingColor = Color.White * (TransitionAlpha / 255f);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            //perfect color
            if (perfect == true)
            {
                // A perfect record swaps to white title and description text on an orange-tinted
                // backing.
                descriptionColor = Color.White * (TransitionAlpha / 255f);
                titleColor = Color.White * (TransitionAlpha / 255f);
                backingColor = Color.Orange * (TransitionAlpha / 255f);
            }

            //background
            spriteBatch.Draw(backgroundTexture, centerPosition, null, backingColor, 0f,
                backgroundOrigin, 1f, SpriteEffects.None, 0f);

            //soldier totals
            if (Session.Data.Level[id].completed == false)
            {
                // Before completion the left count shows the soldiers available, with id 0 forced
                // to 3; after completion it shows the survived/total string.
                string countCText = soldierCount.ToString();
                if (id == 0) { countCText = 3.ToString(); }
                DrawShadowedString(spriteBatch, Fonts.HudFont,
                    countCText, countCPosition, whiteColor, Vector2.Zero);
            }
            else
            {
                string countCText = total;
                DrawShadowedString(spriteBatch, Fonts.HudFont,
                    countCText, countCPosition, whiteColor, Vector2.Zero);
            }

            if (colinActive == true)
            {
                // Animations advance inside Draw by the frame's elapsed seconds. Ids 5 to 8 and id
                // 16 draw their sprite at the same spot beside the caveman.
                colinSprite.UpdateFrame(time);
                colinSprite.DrawFrame(spriteBatch, spriteColinPosition);
            }
            if (id == 16)
            {
                corneliousSprite.UpdateFrame(time);
                corneliousSprite.DrawFrame(spriteBatch, spriteColinPosition);
            }

            cavemanSprite.UpdateFrame(time);
            cavemanSprite.DrawFrame(spriteBatch, spriteCPosition);

            alienSprite.UpdateFrame(time);
            alienSprite.DrawFrame(spriteBatch, spriteAPosition);

            //enemy totals
            DrawShadowedString(spriteBatch, Fonts.HudFont, enemyCount.ToString(),
                countAPosition, whiteColor, new Vector2(Fonts.HudFont.MeasureString(enemyCount.ToString()).X, 0f));

            Fonts.DrawCenteredText(spriteBatch, Fonts.HudFont, title, titlePosition, titleColor);
            spriteBatch.Draw(screenshotTexture, screenshotPosition, whiteColor);
            DrawLines(spriteBatch, Fonts.HudFont, descriptionPosition, descriptionText, descriptionColor);

            if (perfect == true)
            {
                // The emitter is placed at the panel center, then updated from Draw each frame.
                sparkleEmitter.Position = centerPosition;
                sparkleEmitter.Update(gameTime);
                sparkleEmitter.Draw(spriteBatch);
            }

            spriteBatch.End();

            //buttons
            if (canProceed == true && Session.Data.Level[id].completed == false)
            {
                // Button prompts are drawn after spriteBatch.End, outside this screen's batch.
                DrawButton(Buttons.A, Position.BottomRight, "Proceed");
            }
            DrawButton(Buttons.B, Position.BottomLeft, "Cancel");
        }

        /// <summary>
        /// Draws the lines downward from position. Each step is the first line's measured height
        /// plus 5 pixels, so all lines share one spacing. An empty list draws nothing.
        /// </summary>
        public static void DrawLines(SpriteBatch spriteBatch,
            SpriteFont font, Vector2 position, List<string> text, Color color)
        {
            Vector2 linePosition = position;

            for (int i = 0; i < text.Count; i++)
            {
                spriteBatch.DrawString(font, text[i], linePosition, color);
                linePosition.Y += font.MeasureString(text[0]).Y + 5;
            }
        }

        /// <summary>
        /// Like DrawLines, but each line is centered horizontally on position.X through an origin
        /// of half its width and drawn with a shadow.
        /// </summary>
        public static void DrawShadowedLines(SpriteBatch spriteBatch,
            SpriteFont font, Vector2 position, List<string> text, Color color, byte transitionAlpha)
        {
            Vector2 linePosition = position;
            for (int i = 0; i < text.Count; i++)
            {
                DrawShadowedString(spriteBatch, font, text[i], linePosition, color,
                    new Vector2(font.MeasureString(text[i]).X / 2, 0f), transitionAlpha);
                linePosition.Y += font.MeasureString(text[0]).Y + 5;
            }
        }

        /// <summary>
        /// Draws a black copy 3 pixels right and down at half of transitionAlpha (e.g. 255 gives
        /// 127 after the byte cast), then the text in color on top. Both use the same origin, so
        /// the shadow keeps the text's alignment.
        /// </summary>
        public static void DrawShadowedString(SpriteBatch spriteBatch,
            SpriteFont font, string value, Vector2 position, Color color, Vector2 origin, byte transitionAlpha)
        {
            float alpha = transitionAlpha * .5f;

            spriteBatch.DrawString(font, value, position + new Vector2(3, 3),
                new Color(Color.Black, (byte)alpha), 0f, origin, 1f, SpriteEffects.None, 0f);
            spriteBatch.DrawString(font, value, position, color, 0f, origin, 1f, SpriteEffects.None, 0f);
        }
        #endregion
    }
}
