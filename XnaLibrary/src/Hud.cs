using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// Heads-up display. The static part holds the layout anchors every screen places its text
    /// and icons by, and the shadowed-text helpers. An instance draws the button prompt, the map's
    /// money and soldier icons, and the battle HUD: a row of zone icons with their control bars and
    /// the soldier counts of both sides.
    /// </summary>
    public class Hud
    {
        #region Layout
        /// <summary>
        /// The anchors sit this fraction of the area's size inside its edges, so text and icons
        /// centred on them stay on screen when the area is the whole viewport.
        /// </summary>
        const float anchorInset = 0.05f;

        /// <summary>
        /// Title-safe area of the screen. Set by the title screen.
        /// </summary>
        public static Rectangle Area { get; set; }

        /// <summary>
        /// The game's viewport. Set by the title screen.
        /// </summary>
        public static Viewport Viewport { get; set; }

        public static Vector2 Center
        {
            get { return new Vector2(Area.Center.X, Area.Center.Y); }
        }

        public static Vector2 TopLeft
        {
            get { return new Vector2(Left, Top); }
        }

        public static Vector2 TopCenter
        {
            get { return new Vector2(Area.Center.X, Top); }
        }

        public static Vector2 TopRight
        {
            get { return new Vector2(Right, Top); }
        }

        public static Vector2 BottomLeft
        {
            get { return new Vector2(Left, Bottom); }
        }

        public static Vector2 BottomCenter
        {
            get { return new Vector2(Area.Center.X, Bottom); }
        }

        public static Vector2 BottomRight
        {
            get { return new Vector2(Right, Bottom); }
        }

        static float Left
        {
            get { return Area.Left + Area.Width * anchorInset; }
        }

        static float Right
        {
            get { return Area.Right - Area.Width * anchorInset; }
        }

        static float Top
        {
            get { return Area.Top + Area.Height * anchorInset; }
        }

        static float Bottom
        {
            get { return Area.Bottom - Area.Height * anchorInset; }
        }
        #endregion

        #region Battle HUD Variables
        /// <summary>
        /// Height, in pixels, that the zone and head icons are scaled to.
        /// </summary>
        const float iconSize = 32;

        /// <summary>
        /// Frames a zone icon flashes, and its message shows, after the zone changes hands.
        /// </summary>
        const int flashFrames = 120;

        static readonly Color CavemenColor = Color.Orange;
        static readonly Color AliensColor = Color.DodgerBlue;

        static int drawString = -1;

        /// <summary>
        /// Index of the zone whose change of hands the HUD is announcing, or -1 while it shows no
        /// message. The message sits at the bottom centre, where the pause screen lists the
        /// missions, so that screen lists them only while this is -1.
        /// </summary>
        public static int DrawString
        {
            get { return drawString; }
        }

        Texture2D buttonATexture;
        Texture2D zoneTexture;
        Texture2D cavemanHeadTexture;
        Texture2D alienHeadTexture;
        Texture2D barTexture;

        /// <summary>
        /// Control points at which a side fully holds a zone.
        /// </summary>
        int maximumPoints;

        /// <summary>
        /// Side holding each zone at the last Update: 0 cavemen, 1 aliens, -1 nobody. Null until
        /// the first Update, which only records the zones' starting holders.
        /// </summary>
        int[] holders;

        /// <summary>
        /// Frames left to flash each zone's icon.
        /// </summary>
        int[] flashFramesLeft;

        /// <summary>
        /// Frames left to show the message about zone DrawString.
        /// </summary>
        int messageFrames;
        #endregion

        #region Initialization
        /// <summary>
        /// A HUD with no textures, for the static helpers and the battle HUD once LoadContent has
        /// run.
        /// </summary>
        public Hud()
        {
        }

        /// <summary>
        /// A HUD that can draw the A button prompt.
        /// </summary>
        public Hud(ContentManager content)
        {
            buttonATexture = content.Load<Texture2D>("Textures/Icons/button_a");
        }

        /// <summary>
        /// Loads the battle HUD for a level with zoneCount zones, held fully at maximumPoints.
        /// </summary>
        public void LoadContent(ContentManager content, int zoneCount, int maximumPoints)
        {
            this.maximumPoints = maximumPoints;

            zoneTexture = content.Load<Texture2D>("Textures/Icons/zones");
            cavemanHeadTexture = content.Load<Texture2D>("Textures/Icons/head_caveman");
            alienHeadTexture = content.Load<Texture2D>("Textures/Icons/head_alien");
            barTexture = content.Load<Texture2D>("Textures/Icons/HealthBarWhite");

            holders = null;
            flashFramesLeft = new int[zoneCount];
            messageFrames = 0;
            drawString = -1;
        }
        #endregion

        #region Update
        /// <summary>
        /// Notes which side holds each zone. A zone that has changed hands since the last call
        /// flashes, and the HUD announces it.
        /// </summary>
        public void Update(List<Zone> zones)
        {
            for (int i = 0; i < flashFramesLeft.Length; i++)
            {
                if (flashFramesLeft[i] > 0)
                {
                    flashFramesLeft[i]--;
                }
            }

            if (messageFrames > 0)
            {
                messageFrames--;

                if (messageFrames == 0)
                {
                    drawString = -1;
                }
            }

            bool firstUpdate = holders == null;

            if (firstUpdate)
            {
                holders = new int[zones.Count];
            }

            for (int i = 0; i < zones.Count; i++)
            {
                int holder = GetHolder(zones[i]);

                if (!firstUpdate && holder != holders[i] && holder >= 0)
                {
                    flashFramesLeft[i] = flashFrames;
                    messageFrames = flashFrames;
                    drawString = i;
                }

                holders[i] = holder;
            }
        }

        /// <summary>
        /// 0 when the cavemen hold the zone, 1 when the aliens do, -1 when nobody does.
        /// </summary>
        static int GetHolder(Zone zone)
        {
            if (zone.HasControl[0])
                return 0;
            if (zone.HasControl[1])
                return 1;
            return -1;
        }
        #endregion

        #region Battle HUD Draw
        /// <summary>
        /// Draws the battle HUD at the bottom centre: one icon per zone, tinted for the side that
        /// holds it, with a bar under it that fills left for cavemen control points and right for
        /// alien ones. The zone nearest position (the player's view) is drawn larger. The caveman
        /// head and cavemenCount sit left of the row, alienCount and the alien head right of it.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, List<Zone> zones, Vector2 position, string cavemenCount, string alienCount)
        {
            SpriteFont font = Fonts.HudFont;

            float zoneScale = iconSize / zoneTexture.Height;
            float slotWidth = zoneTexture.Width * zoneScale + 16;
            Vector2 rowCenter = new Vector2(BottomCenter.X, BottomCenter.Y - iconSize / 2);
            float rowLeft = rowCenter.X - slotWidth * zones.Count / 2;

            int nearest = GetNearestZone(zones, position);

            for (int i = 0; i < zones.Count; i++)
            {
                Zone zone = zones[i];
                Vector2 slotCenter = new Vector2(rowLeft + slotWidth * (i + 0.5f), rowCenter.Y);

                Color color = Color.White;
                int holder = GetHolder(zone);
                if (holder == 0)
                    color = CavemenColor;
                else if (holder == 1)
                    color = AliensColor;

                // A zone that has just changed hands blinks four times a second.
                if (flashFramesLeft[i] > 0 && (flashFramesLeft[i] / 8) % 2 == 0)
                {
                    color = Color.White;
                }

                float scale = i == nearest ? zoneScale * 1.25f : zoneScale;
                spriteBatch.Draw(zoneTexture, slotCenter, null, color, 0, GetTextureOrigin(zoneTexture), scale, SpriteEffects.None, 0);

                DrawControlBar(spriteBatch, zone, new Vector2(slotCenter.X, slotCenter.Y + iconSize / 2 + 6), slotWidth - 8);
            }

            // Soldier counts either side of the row.
            float headScale = iconSize / cavemanHeadTexture.Height;
            Vector2 headPosition = new Vector2(rowLeft - 8 - cavemanHeadTexture.Width * headScale, rowCenter.Y);
            spriteBatch.Draw(cavemanHeadTexture, headPosition, null, Color.White, 0, new Vector2(0, cavemanHeadTexture.Height / 2f), headScale, SpriteEffects.None, 0);
            Vector2 countOrigin = font.MeasureString(cavemenCount);
            countOrigin.Y /= 2;
            DrawShadowedString(spriteBatch, font, cavemenCount, new Vector2(headPosition.X - 6, rowCenter.Y), Color.White, countOrigin);

            headScale = iconSize / alienHeadTexture.Height;
            headPosition = new Vector2(rowLeft + slotWidth * zones.Count + 8, rowCenter.Y);
            spriteBatch.Draw(alienHeadTexture, headPosition, null, Color.White, 0, new Vector2(0, alienHeadTexture.Height / 2f), headScale, SpriteEffects.None, 0);
            countOrigin = new Vector2(0, font.MeasureString(alienCount).Y / 2);
            DrawShadowedString(spriteBatch, font, alienCount, new Vector2(headPosition.X + alienHeadTexture.Width * headScale + 6, rowCenter.Y), Color.White, countOrigin);

            if (DrawString >= 0)
            {
                string side = holders[DrawString] == 0 ? "Cavemen" : "Aliens";
                string message = side + " hold zone " + (DrawString + 1);
                DrawShadowedString(spriteBatch, font, message, new Vector2(rowCenter.X, rowCenter.Y - iconSize), Color.White, GetTextOrigin(font, message));
            }
        }

        /// <summary>
        /// Draws a zone's control bar centred on position: a dark track, filled from the middle to
        /// the left in the cavemen's colour for negative control points and to the right in the
        /// aliens' colour for positive ones. A full half means the side holds maximumPoints.
        /// </summary>
        void DrawControlBar(SpriteBatch spriteBatch, Zone zone, Vector2 position, float width)
        {
            const int height = 6;
            Rectangle track = new Rectangle((int)(position.X - width / 2), (int)(position.Y - height / 2), (int)width, height);
            spriteBatch.Draw(barTexture, track, Color.Black * 0.6f);

            float share = MathHelper.Clamp((float)zone.ControlPoints / maximumPoints, -1, 1);
            int fillWidth = (int)(Math.Abs(share) * width / 2);

            if (share < 0)
            {
                spriteBatch.Draw(barTexture, new Rectangle(track.Center.X - fillWidth, track.Y, fillWidth, height), CavemenColor);
            }
            else if (share > 0)
            {
                spriteBatch.Draw(barTexture, new Rectangle(track.Center.X, track.Y, fillWidth, height), AliensColor);
            }
        }

        /// <summary>
        /// Index of the zone whose position is closest to position, or -1 for no zones.
        /// </summary>
        static int GetNearestZone(List<Zone> zones, Vector2 position)
        {
            int nearest = -1;
            float nearestDistance = float.MaxValue;

            for (int i = 0; i < zones.Count; i++)
            {
                float distance = Vector2.DistanceSquared(zones[i].Position, position);

                if (distance < nearestDistance)
                {
                    nearest = i;
                    nearestDistance = distance;
                }
            }

            return nearest;
        }
        #endregion

        #region Prompts and Icons
        /// <summary>
        /// Draws the A button at the bottom right of the area with text to its left.
        /// </summary>
        public void DrawButtonA(SpriteBatch spriteBatch, string text)
        {
            SpriteFont font = Fonts.HudFont;
            Vector2 origin = GetTextureOrigin(buttonATexture);
            Vector2 buttonPosition = new Vector2(Area.Right - origin.X, Area.Bottom - origin.Y);

            spriteBatch.Draw(buttonATexture, buttonPosition, null, Color.White, 0, origin, 1, SpriteEffects.None, 0);

            Vector2 textSize = font.MeasureString(text);
            Vector2 textPosition = new Vector2(buttonPosition.X - origin.X - 10, buttonPosition.Y);
            DrawShadowedString(spriteBatch, font, text, textPosition, Color.White, new Vector2(textSize.X, textSize.Y / 2));
        }

        /// <summary>
        /// Draws the icons down the left of the area, each with its value to its right.
        /// </summary>
        public void DrawLeftIcon(SpriteBatch spriteBatch, List<Icon> icons)
        {
            SpriteFont font = Fonts.HudFont;
            Vector2 position = TopLeft;

            foreach (Icon icon in icons)
            {
                icon.sprite.DrawFrame(spriteBatch, position);

                string value = icon.value.ToString();
                Vector2 textOrigin = new Vector2(0, font.MeasureString(value).Y / 2);
                DrawShadowedString(spriteBatch, font, value, new Vector2(position.X + icon.sprite.Width + 10, position.Y), Color.White, textOrigin);

                position.Y += Math.Max(icon.sprite.Height, font.LineSpacing) + 10;
            }
        }
        #endregion

        #region Text Helpers
        /// <summary>
        /// The centre of the text as drawn with font, for drawing it centred on a point.
        /// </summary>
        public static Vector2 GetTextOrigin(SpriteFont font, string text)
        {
            return font.MeasureString(text) / 2;
        }

        /// <summary>
        /// The centre of the texture, for drawing it centred on a point.
        /// </summary>
        public static Vector2 GetTextureOrigin(Texture2D texture)
        {
            return new Vector2(texture.Width / 2, texture.Height / 2);
        }

        /// <summary>
        /// A scale that swings between 1.0 and 1.1 about once a second, for pulsing prompts.
        /// </summary>
        public static float Pulsate(GameTime gameTime)
        {
            double time = gameTime.TotalGameTime.TotalSeconds;
            float pulsate = (float)Math.Sin(time * 6) + 1;

            return 1 + pulsate * 0.05f;
        }

        /// <summary>
        /// Draws text centred on position; see Fonts.DrawCenteredText.
        /// </summary>
        public static void DrawCenteredText(SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 position, Color color)
        {
            Fonts.DrawCenteredText(spriteBatch, font, text, position, color);
        }

        /// <summary>
        /// Draws text with a black shadow 3 pixels right and down. The shadow's opacity is half of
        /// shadowAlpha (0 to 255).
        /// </summary>
        public static void DrawShadowedString(SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 position, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth, byte shadowAlpha)
        {
            Color shadowColor = Color.Black * (shadowAlpha / 255f * 0.5f);

            spriteBatch.DrawString(font, text, position + new Vector2(3, 3), shadowColor, rotation, origin, scale, effects, layerDepth);
            spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, effects, layerDepth);
        }

        /// <summary>
        /// Draws text with a black shadow whose opacity is half the colour's.
        /// </summary>
        public static void DrawShadowedString(SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 position, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            DrawShadowedString(spriteBatch, font, text, position, color, rotation, origin, scale, effects, layerDepth, color.A);
        }

        /// <summary>
        /// Draws text with a black shadow, placed by origin.
        /// </summary>
        public static void DrawShadowedString(SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 position, Color color, Vector2 origin)
        {
            DrawShadowedString(spriteBatch, font, text, position, color, 0, origin, 1, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draws text with a black shadow, centred on position.
        /// </summary>
        public static void DrawShadowedString(SpriteBatch spriteBatch, SpriteFont font, Color color, string text, Vector2 position)
        {
            DrawShadowedString(spriteBatch, font, text, position, color, GetTextOrigin(font, text));
        }

        /// <summary>
        /// Draws text with a black shadow, its top left at position.
        /// </summary>
        public void DrawShadowedString(SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 position, Color color)
        {
            DrawShadowedString(spriteBatch, font, text, position, color, Vector2.Zero);
        }
        #endregion
    }
}
