using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    /// <summary>
    /// A character's portrait with a speech window beside it. The speaker says its Dialogue one
    /// line at a time; the player moves to the next line with A, and after the last line the
    /// speaker stops being active (CurrentIndex is then Dialogue.Count). While a line is new the
    /// portrait's mouth opens and shuts a few times.
    /// </summary>
    public class Speaker
    {
        #region Fields

        /// <summary>
        /// Updates the mouth stays open, and then shut, in one move.
        /// </summary>
        const int updatesPerMouthHalfMove = 6;

        /// <summary>
        /// Mouth moves for each line.
        /// </summary>
        const int mouthMovesPerLine = 10;

        /// <summary>
        /// Space between the screen edge, the portrait and the window.
        /// </summary>
        const int margin = 20;

        /// <summary>
        /// Space between the window's edge and its text.
        /// </summary>
        const int padding = 20;

        SpeakingCharacter character;
        SpeakingPosition position;

        /// <summary>
        /// Two frames side by side: mouth shut, mouth open. The portraits face right.
        /// </summary>
        Texture2D portraitTexture;
        Texture2D windowTexture;
        Texture2D buttonTexture;

        int mouthTimer;
        bool mouthOpen;

        /// <summary>
        /// Where the window was last drawn; DrawButton puts the A button in its corner.
        /// </summary>
        Rectangle window;

        #endregion

        #region Properties

        /// <summary>
        /// Whether the speaker is talking: drawn and taking input.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Index of the line being said.
        /// </summary>
        public int CurrentIndex { get; set; }

        /// <summary>
        /// The lines to say.
        /// </summary>
        public List<string> Dialogue { get; set; }

        /// <summary>
        /// Mouth moves made for the current line; set to 0 to make the speaker talk again.
        /// </summary>
        public int AmountOfMouthMoves { get; set; }

        /// <summary>
        /// Whether CurrentIndex is a line of Dialogue. A speaker made active again after its
        /// last line (level 16 does so every frame) has nothing left to say or page through.
        /// </summary>
        bool HasLine
        {
            get { return CurrentIndex < Dialogue.Count; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// A speaker with lines to say, talking from the start when isActive is set, or once
        /// IsActive is set later.
        /// </summary>
        public Speaker(SpeakingCharacter character, SpeakingPosition position, List<string> dialogue, bool isActive)
        {
            this.character = character;
            this.position = position;
            Dialogue = dialogue;
            IsActive = isActive;
        }

        /// <summary>
        /// The elder with nothing to say; it is shown only through Draw(SpriteBatch, string) once
        /// IsActive is set.
        /// </summary>
        public Speaker(SpeakingPosition position)
            : this(SpeakingCharacter.Elder, position, new List<string>(), false)
        {
        }

        public void LoadContent(ContentManager content)
        {
            portraitTexture = content.Load<Texture2D>("Textures/Speakers/" + character.ToString());
            windowTexture = content.Load<Texture2D>("Textures/Hud/MessageWindow");
            buttonTexture = content.Load<Texture2D>("Textures/Icons/button_a");
        }

        #endregion

        #region Update and Input

        /// <summary>
        /// Moves the mouth while the speaker is active and the current line has mouth moves left.
        /// </summary>
        public void Update()
        {
            if (!IsActive || AmountOfMouthMoves >= mouthMovesPerLine)
            {
                mouthOpen = false;
                mouthTimer = 0;
                return;
            }

            mouthTimer++;

            if (mouthTimer >= updatesPerMouthHalfMove)
            {
                mouthTimer = 0;
                mouthOpen = !mouthOpen;

                if (!mouthOpen)
                {
                    AmountOfMouthMoves++;
                }
            }
        }

        /// <summary>
        /// A from player moves to the next line.
        /// </summary>
        public void HandleInput(InputManager input, int player)
        {
            if (IsActive && HasLine && input.IsButtonPressed((PlayerIndex)player, Buttons.A))
            {
                NextLine();
            }
        }

        /// <summary>
        /// A from any player moves to the next line.
        /// </summary>
        public void HandleInput(InputManager input)
        {
            if (IsActive && HasLine && input.IsButtonPressed(null, Buttons.A))
            {
                NextLine();
            }
        }

        /// <summary>
        /// Moves to the next line; after the last one the speaker stops.
        /// </summary>
        void NextLine()
        {
            CurrentIndex++;
            AmountOfMouthMoves = 0;
            mouthTimer = 0;
            mouthOpen = false;

            if (CurrentIndex >= Dialogue.Count)
            {
                IsActive = false;
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the speaker saying its current line, with the A button to go on. Nothing is drawn
        /// while the speaker is not active or has no line left.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsActive || !HasLine)
            {
                return;
            }

            DrawSpeech(spriteBatch, Dialogue[CurrentIndex]);
            DrawButton(gameTime, spriteBatch);
        }

        /// <summary>
        /// Draws the speaker saying text. Nothing is drawn while the speaker is not active.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, string text)
        {
            if (!IsActive)
            {
                return;
            }

            DrawSpeech(spriteBatch, text);
        }

        /// <summary>
        /// Draws the A button, pulsing, in the lower right corner of the window last drawn.
        /// </summary>
        public void DrawButton(GameTime gameTime, SpriteBatch spriteBatch)
        {
            float pulsate = (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 6) + 1;
            float scale = 1 + pulsate * 0.05f;

            Vector2 origin = new Vector2(buttonTexture.Width / 2f, buttonTexture.Height / 2f);
            Vector2 position = new Vector2(window.Right - padding - origin.X, window.Bottom - padding - origin.Y);

            spriteBatch.Draw(buttonTexture, position, null, Color.White, 0f, origin, scale, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Draws the portrait and, beside it, the window sized to text.
        /// </summary>
        void DrawSpeech(SpriteBatch spriteBatch, string text)
        {
            SpriteFont font = Fonts.SpeechFont;
            Rectangle area = Hud.Area;

            int portraitWidth = portraitTexture.Width / 2;
            int portraitHeight = portraitTexture.Height;

            // The window keeps room on its right for the A button.
            Vector2 textSize = font.MeasureString(text);
            int windowWidth = (int)textSize.X + padding * 3 + buttonTexture.Width;
            int windowHeight = Math.Max((int)textSize.Y, buttonTexture.Height) + padding * 2;

            Rectangle portrait;
            SpriteEffects flip = SpriteEffects.None;

            switch (position)
            {
                case SpeakingPosition.Left:
                    portrait = new Rectangle(area.Left + margin, area.Bottom - margin - portraitHeight,
                                             portraitWidth, portraitHeight);
                    window = new Rectangle(portrait.Right + margin, area.Bottom - margin - windowHeight,
                                           windowWidth, windowHeight);
                    break;

                case SpeakingPosition.Right:
                    portrait = new Rectangle(area.Right - margin - portraitWidth, area.Bottom - margin - portraitHeight,
                                             portraitWidth, portraitHeight);
                    window = new Rectangle(portrait.Left - margin - windowWidth, area.Bottom - margin - windowHeight,
                                           windowWidth, windowHeight);
                    flip = SpriteEffects.FlipHorizontally;
                    break;

                case SpeakingPosition.TopLeft:
                    portrait = new Rectangle(area.Left + margin, area.Top + margin, portraitWidth, portraitHeight);
                    window = new Rectangle(portrait.Right + margin, area.Top + margin, windowWidth, windowHeight);
                    break;

                default:
                    portrait = new Rectangle(area.Center.X - portraitWidth / 2, area.Bottom - margin - portraitHeight,
                                             portraitWidth, portraitHeight);
                    window = new Rectangle(area.Center.X - windowWidth / 2, portrait.Top - margin - windowHeight,
                                           windowWidth, windowHeight);
                    break;
            }

            Rectangle frame = new Rectangle(mouthOpen ? portraitWidth : 0, 0, portraitWidth, portraitHeight);

            spriteBatch.Draw(portraitTexture, portrait, frame, Color.White, 0f, Vector2.Zero, flip, 0f);
            spriteBatch.Draw(windowTexture, window, Color.White);
            spriteBatch.DrawString(font, text, new Vector2(window.X + padding, window.Y + padding), Color.Black);
        }

        #endregion
    }
}
