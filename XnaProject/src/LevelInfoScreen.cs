/*
 * Shows a popup panel about a level before it starts: its name, a row of walking caveman sprites
 * with one per soldier, the wrapped description, and the alien and zone counts. The constructor
 * fixes the panel rectangles at the HUD area's corner and wraps the description. LoadContent then
 * loads the sprite and backing texture and stacks the positions down the inner rectangle, each 10
 * pixels below the item above. HandleInput starts the level or closes the popup, and Draw renders
 * everything each frame at the positions LoadContent computed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework; 
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaLibrary;

namespace XnaProject
{
    class LevelInfoScreen : GameScreen
    {
        /// <summary>
        /// Inset on every side between the 500 by 500 panel and the area the text is laid out in;
        /// with 20 the inner rectangle is 460 by 460.
        /// </summary>
        const int padding = 20;
        Texture2D backTexture;
        Rectangle rect;
        Rectangle innerRect;
        Vector2 position;
        string name;
        List<string> description;
        string assetName;
        int soldierCount;
        int zoneCount;
        int enemyCount;

        Animation cavemanSprite;
        Vector2 cavemanPosition;
        Vector2 namePosition;
        Vector2 descPosition;
        Vector2 enemPosition;
        Vector2 zonePosition;

        public LevelInfoScreen(Marker marker, int soldierCount, int zoneCount, int enemyCount)
        {
            IsPopup = true;

            this.name = marker.Name;
            this.assetName = marker.FilePath;
            this.soldierCount = soldierCount;
            this.zoneCount = zoneCount;
            this.enemyCount = enemyCount;

            this.rect = new Rectangle(Hud.Area.X, Hud.Area.Y, 500, 500);
            this.innerRect = new Rectangle(Hud.Area.X + padding, Hud.Area.Y + padding, 500 - padding*2, 500 - padding*2);
            // The description wraps to the inner width, and LoadContent later sizes the
            // description block from the resulting line count.
            description = Fonts.BreakTextIntoList(marker.Description, Fonts.HudFont, innerRect.Width);
        }

        public override void LoadContent()
        {
            base.LoadContent();

 
            cavemanSprite = new Animation(Vector2.Zero, 0f, 1f, 0);
            cavemanSprite.Load(ScreenManager.Game.Content, "Textures/Characters/caveman_walk", 8, 8);

            backTexture = AssetManager.GetTexture("Textures/black");

            // The description height is the line count times the height of a sample string plus
            // the 5 pixels DrawLines puts after each line; it only positions the lines below it.
            float descHeight = (Fonts.HudFont.MeasureString("Foo").Y + 5) * (description.Count);

            position = new Vector2(rect.X, rect.Y);
            namePosition = new Vector2(innerRect.X, innerRect.Y);
            cavemanPosition = new Vector2(innerRect.X, namePosition.Y + Fonts.HudFont.MeasureString(name).Y + 10);
            descPosition = new Vector2(innerRect.X, cavemanPosition.Y + cavemanSprite.Height + 10);
            enemPosition = new Vector2(innerRect.X, descPosition.Y + descHeight + 10);
            zonePosition = new Vector2(innerRect.X, enemPosition.Y + Fonts.HudFont.MeasureString("00").Y + 10);
        }

        public override void HandleInput(InputManager input)
        {

            // A starts the level from the marker's file path with the chosen soldier count; B only
            // closes this popup and leaves the screen beneath it in place.
            if (input.IsButtonPressed(ControllingPlayer, Buttons.A))
            {
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new LevelScreen(assetName, soldierCount));
            }
            else if (input.IsButtonPressed(ControllingPlayer, Buttons.B))
            {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // One shared Animation is advanced once per soldier, so splitting the frame time keeps
            // its total advance equal to the real elapsed time: with 4 soldiers and 1/60 s, each
            // call adds 1/240 s. With zero soldiers the float division gives infinity, but the
            // loop never runs to use it.
            float elapsedPerSoldier = (float)gameTime.ElapsedGameTime.TotalSeconds / soldierCount;

            Color color = new Color(Color.White, TransitionAlpha);
            Color foreColor = new Color(Color.Orange, TransitionAlpha);
            Color backColor = new Color(Color.White, (byte)(TransitionAlpha * 0.5f));


            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();
            spriteBatch.Draw(backTexture, position, rect, backColor);
            Vector2 tempPos = new Vector2(cavemanPosition.X, cavemanPosition.Y);
            for (int i = 0; i < soldierCount; i++)
            {
                cavemanSprite.UpdateFrame(elapsedPerSoldier);
                cavemanSprite.DrawFrame(spriteBatch, tempPos, SpriteEffects.None, backColor, TransitionAlpha, 1);
                // Each caveman is offset by half a sprite width, so neighbouring sprites overlap,
                // and each one shows the next animation step.
                tempPos.X += cavemanSprite.Width/2;
            }
            spriteBatch.DrawString(Fonts.HudFont, name, namePosition, foreColor);
            DrawLines(spriteBatch, Fonts.HudFont, descPosition, description, color);
            spriteBatch.DrawString(Fonts.HudFont, "No. of Aliens: " + enemyCount.ToString(), enemPosition, color);
            spriteBatch.DrawString(Fonts.HudFont, "No. of Zones: " + zoneCount.ToString(), zonePosition, color);

            spriteBatch.End();
        }

        public void DrawLines(SpriteBatch spriteBatch, SpriteFont font, Vector2 position, List<string> text, Color color)
        {
            Vector2 tempPosition = position;
            for (int i = 0; i < text.Count; i++)
            {
                spriteBatch.DrawString(font, text[i], tempPosition, color);
                // Every line advances by the first line's measured height plus 5 pixels, the
                // spacing LoadContent's descHeight estimate relies on when it places the counts
                // below.
                tempPosition.Y += font.MeasureString(text[0]).Y + 5;
            }
        }
    }
}
