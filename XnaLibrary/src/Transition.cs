using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// A texture or a text that fades in and out at a fixed place, rising into place as it fades
    /// in and sinking as it fades out. Its CurrentTransition says which way it is going; Update
    /// moves it on one step. A new transition is hidden until it is set to TransitionOn.
    /// </summary>
    public class Transition
    {
        #region Variables
        /// <summary>
        /// Opacity change per update for transitions made with the parameterless constructor.
        /// For example 0.05 fades in over 20 updates.
        /// </summary>
        const float defaultSpeed = 0.05f;

        /// <summary>
        /// Pixels below its place that a hidden transition sits; it rises this far as it fades in.
        /// </summary>
        const float rise = 20;

        float speed;
        float alpha;
        Vector2 position;

        /// <summary>
        /// +1 while a looping transition fades in, -1 while it fades out.
        /// </summary>
        int loopDirection = 1;

        /// <summary>
        /// How long a transition loaded with a display time stays fully shown before it fades out.
        /// Zero means it stays shown.
        /// </summary>
        TimeSpan displayTime;
        TimeSpan shownTime;
        bool fadingOut;

        TransitionState currentTransition = TransitionState.TransitionOff;

        /// <summary>
        /// Setting a state starts it afresh: a transition set to TransitionOn again is shown for
        /// its whole display time again.
        /// </summary>
        public TransitionState CurrentTransition
        {
            get { return currentTransition; }
            set
            {
                currentTransition = value;
                shownTime = TimeSpan.Zero;
                fadingOut = false;
            }
        }

        public Texture2D Texture { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Where the transition is drawn this frame: its place, lowered while it is not fully
        /// shown.
        /// </summary>
        Vector2 DrawPosition
        {
            get { return new Vector2(position.X, position.Y + rise * (1 - alpha)); }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// A texture transition. speed is the opacity change per update.
        /// </summary>
        public Transition(float speed, Texture2D texture, Vector2 position)
        {
            this.speed = speed;
            this.position = position;
            Texture = texture;
        }

        /// <summary>
        /// A text transition. speed is the opacity change per update.
        /// </summary>
        public Transition(float speed, string text, Vector2 position)
        {
            this.speed = speed;
            this.position = position;
            Text = text;
        }

        /// <summary>
        /// An empty transition, to be filled by LoadTextContent or LoadTextureContent.
        /// </summary>
        public Transition()
        {
            speed = defaultSpeed;
        }

        /// <summary>
        /// Makes this a text transition at position that, once set to TransitionOn and updated
        /// with Update(GameTime), stays fully shown for displayTime and then fades out.
        /// </summary>
        public void LoadTextContent(ContentManager content, string text, TimeSpan displayTime, Vector2 position)
        {
            Text = text;
            this.displayTime = displayTime;
            this.position = position;
        }

        /// <summary>
        /// Like LoadTextContent, for the texture with the given asset name.
        /// </summary>
        public void LoadTextureContent(ContentManager content, string assetName, TimeSpan displayTime, Vector2 position)
        {
            Texture = content.Load<Texture2D>(assetName);
            this.displayTime = displayTime;
            this.position = position;
        }
        #endregion

        #region Update
        /// <summary>
        /// Moves the opacity one step the way the current state goes. A timed transition that has
        /// faded out after its display time ends in TransitionOff.
        /// </summary>
        public void Update()
        {
            switch (currentTransition)
            {
                case TransitionState.TransitionOn:
                    if (fadingOut)
                    {
                        alpha = Math.Max(alpha - speed, 0);

                        if (alpha == 0)
                        {
                            CurrentTransition = TransitionState.TransitionOff;
                        }
                    }
                    else
                    {
                        alpha = Math.Min(alpha + speed, 1);
                    }
                    break;

                case TransitionState.TransitionLoop:
                    alpha = MathHelper.Clamp(alpha + speed * loopDirection, 0, 1);

                    if (alpha == 0 || alpha == 1)
                    {
                        loopDirection = -loopDirection;
                    }
                    break;

                case TransitionState.TransitionOff:
                    alpha = Math.Max(alpha - speed, 0);
                    break;

                case TransitionState.TransitionStop:
                    alpha = 0;
                    break;
            }
        }

        /// <summary>
        /// As Update(), and counts the time a timed transition has been fully shown; once that
        /// reaches its display time it starts to fade out.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (currentTransition == TransitionState.TransitionOn && !fadingOut &&
                alpha == 1 && displayTime > TimeSpan.Zero)
            {
                shownTime += gameTime.ElapsedGameTime;

                if (shownTime >= displayTime)
                {
                    fadingOut = true;
                }
            }

            Update();
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the texture at its position, placed by origin, at the given scale and layer depth.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, float layerDepth, float scale, Vector2 origin)
        {
            if (alpha > 0)
            {
                spriteBatch.Draw(Texture, DrawPosition, null, Color.White * alpha, 0, origin, scale, SpriteEffects.None, layerDepth);
            }
        }

        /// <summary>
        /// Draws the texture centred on its position.
        /// </summary>
        public void DrawTexture(SpriteBatch spriteBatch)
        {
            Draw(spriteBatch, 0, 1, Hud.GetTextureOrigin(Texture));
        }

        /// <summary>
        /// Draws the text in white, centred on its position.
        /// </summary>
        public void DrawText(SpriteBatch spriteBatch, SpriteFont font)
        {
            if (alpha > 0)
            {
                spriteBatch.DrawString(font, Text, DrawPosition, Color.White * alpha, 0, Hud.GetTextOrigin(font, Text), 1, SpriteEffects.None, 1);
            }
        }

        /// <summary>
        /// Draws the text in color with a black shadow, placed by origin.
        /// </summary>
        public void DrawShadowedString(SpriteBatch spriteBatch, SpriteFont font, Color color, Vector2 origin)
        {
            if (alpha > 0)
            {
                // In front, so a depth-sorted batch puts it over the textures.
                Hud.DrawShadowedString(spriteBatch, font, Text, DrawPosition, color * alpha, 0, origin, 1, SpriteEffects.None, 1);
            }
        }
        #endregion
    }
}
