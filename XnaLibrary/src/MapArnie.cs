using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// Arnie on the forest map: he follows the point Pos2 (the map sets it to the cursor) but
    /// never leaves his area, and stands still once he is as close as the area lets him get.
    /// </summary>
    public class MapArnie
    {
        #region Fields

        /// <summary>
        /// Walking speed, in map pixels per second.
        /// </summary>
        const float speed = 80f;

        Rectangle area;
        Animation standingSprite;
        Animation movingSprite;

        Vector2 position;
        bool isWalking;
        SpriteEffects flip = SpriteEffects.None;

        #endregion

        #region Properties

        /// <summary>
        /// The point Arnie heads for.
        /// </summary>
        public Vector2 Pos2 { get; set; }

        #endregion

        #region Initialization

        /// <summary>
        /// Arnie starts at position inside area and heads for target.
        /// </summary>
        public MapArnie(Rectangle area, Animation standingSprite, Animation movingSprite, Vector2 position, Vector2 target)
        {
            this.area = area;
            this.standingSprite = standingSprite;
            this.movingSprite = movingSprite;
            this.position = position;
            Pos2 = target;
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Walks towards Pos2, kept inside the area, and turns to face lookAt.
        /// </summary>
        public void Update(float elapsed, Vector2 lookAt)
        {
            Vector2 goal = Vector2.Clamp(Pos2,
                new Vector2(area.Left, area.Top),
                new Vector2(area.Right, area.Bottom));

            Vector2 direction = goal - position;
            float distance = direction.Length();
            float step = speed * elapsed;

            isWalking = distance > 0;

            if (distance <= step)
                position = goal;
            else
                position += direction / distance * step;

            if (lookAt.X < position.X)
                flip = SpriteEffects.FlipHorizontally;
            else if (lookAt.X > position.X)
                flip = SpriteEffects.None;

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
