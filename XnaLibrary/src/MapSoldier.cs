using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// A caveman on the campaign map. Id is the group it belongs to; the map sends it to the
    /// group's gathering point with MoveTo, or carries it by setting Position (on a boat). Each
    /// caveman keeps a small place of its own around every point it is sent to, so a group shows
    /// as a crowd rather than a single figure.
    /// </summary>
    public class MapSoldier
    {
        #region Fields

        /// <summary>
        /// Walking speed, in map pixels per second.
        /// </summary>
        const float speed = 60f;

        /// <summary>
        /// How far a caveman's own place lies from the gathering point, at most.
        /// </summary>
        static readonly Vector2 Spread = new Vector2(24f, 12f);

        static readonly Random random = new Random();

        Animation standingSprite;
        Animation movingSprite;

        Vector2 position;
        Vector2 destination;

        /// <summary>
        /// This caveman's place relative to the point it is sent to.
        /// </summary>
        Vector2 place;

        /// <summary>
        /// Whether it walked during the last Update, which picks the animation drawn.
        /// </summary>
        bool isWalking;

        SpriteEffects flip = SpriteEffects.None;

        #endregion

        #region Properties

        /// <summary>
        /// The group (battle, boss or bank) the caveman belongs to.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Moving until it arrives where it was sent, then Standing.
        /// </summary>
        public ObjectState CurrentState { get; set; }

        /// <summary>
        /// Set on arrival at the point it was sent to; MoveTo clears it.
        /// </summary>
        public bool DestinationReached { get; set; }

        /// <summary>
        /// Where the caveman stands. Setting it puts the caveman there (for example on a boat)
        /// and it stays there until sent somewhere with MoveTo.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set
            {
                position = value;
                destination = value;
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// A caveman of group id at its own place around position, on its way to its place
        /// around destination.
        /// </summary>
        public MapSoldier(Animation standingSprite, Animation movingSprite, int id, Vector2 position, Vector2 destination)
        {
            this.standingSprite = standingSprite;
            this.movingSprite = movingSprite;
            Id = id;

            place = new Vector2(
                (float)(random.NextDouble() * 2 - 1) * Spread.X,
                (float)(random.NextDouble() * 2 - 1) * Spread.Y);

            this.position = position + place;
            this.destination = destination + place;

            CurrentState = ObjectState.Moving;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sends the caveman to its place around the point.
        /// </summary>
        public void MoveTo(Vector2 point)
        {
            destination = point + place;
            CurrentState = ObjectState.Moving;
            DestinationReached = false;
        }

        /// <summary>
        /// Walks towards the destination while Moving. Arriving makes it Standing and sets
        /// DestinationReached; a caveman that is already there is left as it is.
        /// </summary>
        public void Update(float elapsed)
        {
            isWalking = false;

            if (CurrentState == ObjectState.Moving && position != destination)
            {
                Vector2 direction = destination - position;
                float distance = direction.Length();
                float step = speed * elapsed;

                if (direction.X < 0)
                    flip = SpriteEffects.FlipHorizontally;
                else if (direction.X > 0)
                    flip = SpriteEffects.None;

                if (distance <= step)
                {
                    position = destination;
                    CurrentState = ObjectState.Standing;
                    DestinationReached = true;
                }
                else
                {
                    position += direction / distance * step;
                    isWalking = true;
                }
            }

            if (isWalking)
                movingSprite.UpdateFrame(elapsed);
            else
                standingSprite.UpdateFrame(elapsed);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Animation sprite = isWalking ? movingSprite : standingSprite;

            sprite.DrawFrame(spriteBatch, position, flip, Color.White, 1f, 1f);
        }

        #endregion
    }
}
