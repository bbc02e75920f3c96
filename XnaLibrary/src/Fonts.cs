using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// The game's sprite fonts, loaded once at start-up, and helpers that lay text out.
    /// Each font is the asset "Fonts/" followed by the member's name.
    /// </summary>
    public static class Fonts
    {
        static ContentManager content;

        /// <summary>
        /// Asset names of every font, in the order LoadContent loads them.
        /// </summary>
        static readonly string[] assetNames =
        {
            "Fonts/HudFont", "Fonts/TitleFont", "Fonts/BigFont", "Fonts/MediumFont",
            "Fonts/SmalFont", "Fonts/MenuFont", "Fonts/DescriptionFont", "Fonts/ResultFont",
            "Fonts/SpeechFont", "Fonts/StoreFont"
        };

        #region Fonts
        public static SpriteFont HudFont { get; private set; }
        public static SpriteFont TitleFont { get; private set; }
        public static SpriteFont BigFont { get; private set; }
        public static SpriteFont MediumFont { get; private set; }
        public static SpriteFont SmalFont { get; private set; }
        public static SpriteFont MenuFont { get; private set; }
        public static SpriteFont DescriptionFont { get; private set; }
        public static SpriteFont ResultFont { get; private set; }
        public static SpriteFont SpeechFont { get; private set; }
        public static SpriteFont StoreFont { get; private set; }
        #endregion

        #region Load and Unload
        /// <summary>
        /// Loads every font from the given ContentManager.
        /// </summary>
        public static void LoadContent(ContentManager contentManager)
        {
            content = contentManager;

            HudFont = content.Load<SpriteFont>("Fonts/HudFont");
            TitleFont = content.Load<SpriteFont>("Fonts/TitleFont");
            BigFont = content.Load<SpriteFont>("Fonts/BigFont");
            MediumFont = content.Load<SpriteFont>("Fonts/MediumFont");
            SmalFont = content.Load<SpriteFont>("Fonts/SmalFont");
            MenuFont = content.Load<SpriteFont>("Fonts/MenuFont");
            DescriptionFont = content.Load<SpriteFont>("Fonts/DescriptionFont");
            ResultFont = content.Load<SpriteFont>("Fonts/ResultFont");
            SpeechFont = content.Load<SpriteFont>("Fonts/SpeechFont");
            StoreFont = content.Load<SpriteFont>("Fonts/StoreFont");
        }

        /// <summary>
        /// Unloads the fonts from the ContentManager and clears the members.
        /// </summary>
        public static void UnloadContent()
        {
            content.UnloadAssets(assetNames);

            HudFont = null;
            TitleFont = null;
            BigFont = null;
            MediumFont = null;
            SmalFont = null;
            MenuFont = null;
            DescriptionFont = null;
            ResultFont = null;
            SpeechFont = null;
            StoreFont = null;
        }
        #endregion

        #region Text Layout
        /// <summary>
        /// Breaks text at spaces into lines of at most charactersPerLine characters and joins them
        /// with '\n'. A word longer than a line gets a line of its own. At most maxLines lines are
        /// kept; words that do not fit in them are left out.
        /// </summary>
        public static string BreakTextIntoLines(string text, int charactersPerLine, int maxLines)
        {
            List<string> lines = new List<string>();
            StringBuilder line = new StringBuilder();

            foreach (string word in text.Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (line.Length > 0 && line.Length + 1 + word.Length > charactersPerLine)
                {
                    lines.Add(line.ToString());
                    line.Clear();
                }

                if (line.Length > 0)
                {
                    line.Append(' ');
                }
                line.Append(word);
            }

            if (line.Length > 0)
            {
                lines.Add(line.ToString());
            }

            if (lines.Count > maxLines)
            {
                lines.RemoveRange(maxLines, lines.Count - maxLines);
            }

            return string.Join("\n", lines);
        }

        /// <summary>
        /// Breaks text at spaces into lines no wider than width pixels when drawn with font.
        /// A '\n' in the text always starts a new line. A word wider than width gets a line of its
        /// own.
        /// </summary>
        public static List<string> BreakTextIntoList(string text, SpriteFont font, int width)
        {
            List<string> lines = new List<string>();

            foreach (string paragraph in text.Split('\n'))
            {
                string line = "";

                foreach (string word in paragraph.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string longer = line.Length == 0 ? word : line + " " + word;

                    if (line.Length > 0 && font.MeasureString(longer).X > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                    {
                        line = longer;
                    }
                }

                lines.Add(line);
            }

            return lines;
        }

        /// <summary>
        /// Draws text centred on position. Each line of a text with several lines is centred on
        /// its own, and the block as a whole is centred vertically.
        /// </summary>
        public static void DrawCenteredText(SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 position, Color color)
        {
            string[] lines = text.Split('\n');

            // The first line starts half the block's height above the centre.
            Vector2 linePosition = position;
            linePosition.Y -= lines.Length * font.LineSpacing / 2f;

            foreach (string line in lines)
            {
                Vector2 origin = new Vector2(font.MeasureString(line).X / 2, 0);

                spriteBatch.DrawString(font, line, linePosition, color, 0, origin, 1, SpriteEffects.None, 0);

                linePosition.Y += font.LineSpacing;
            }
        }
        #endregion
    }
}
