using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// A boat on the campaign map. It sails a curve that starts at Pos1, bends towards Pos2 and
    /// ends at Pos3; t runs from 0 at Pos1 to 1 at Pos3 and keeps growing past 1 once the trip
    /// is over.
    /// </summary>
    public class MapObject
    {
        #region Fields

        /// <summary>
        /// Sailing speed along the curve, in map pixels per second.
        /// </summary>
        const float speed = 150f;

        /// <summary>
        /// Straight pieces used to measure the curve's length.
        /// </summary>
        const int lengthSteps = 16;

        Texture2D texture;
        SpriteEffects flip = SpriteEffects.None;

        #endregion

        #region Properties

        /// <summary>
        /// Start of the trip.
        /// </summary>
        public Vector2 Pos1 { get; set; }

        /// <summary>
        /// The point the course bends towards.
        /// </summary>
        public Vector2 Pos2 { get; set; }

        /// <summary>
        /// End of the trip.
        /// </summary>
        public Vector2 Pos3 { get; set; }

        /// <summary>
        /// Centre of the boat on the map.
        /// </summary>
        public Vector2 Position { get; set; }

        /// <summary>
        /// How far along the trip the boat is: 0 at Pos1, 1 at Pos3.
        /// </summary>
        public float t { get; private set; }

        #endregion

        #region Initialization

        public MapObject()
        {
        }

        public void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>("Textures/Map/Boat");
        }

        /// <summary>
        /// Puts the boat back at the start of its trip.
        /// </summary>
        public void Reset()
        {
            t = 0f;
            Position = Pos1;
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Sails on for the elapsed seconds. From t = 1 on the boat stays at Pos3.
        /// </summary>
        public void Update(float elapsed)
        {
            t += elapsed * speed / GetLength();

            Vector2 previous = Position;
            Position = GetPoint(MathHelper.Min(t, 1f));

            // The boat faces the way it is going.
            if (Position.X < previous.X)
                flip = SpriteEffects.FlipHorizontally;
            else if (Position.X > previous.X)
                flip = SpriteEffects.None;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Vector2 origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            spriteBatch.Draw(texture, Position, null, Color.White, 0f, origin, 1f, flip, 0f);
        }

        #endregion

        #region Course

        /// <summary>
        /// The point of the course at amount (0 to 1): a quadratic curve from Pos1 to Pos3 pulled
        /// towards Pos2. At 1 it is exactly Pos3.
        /// </summary>
        Vector2 GetPoint(float amount)
        {
            float rest = 1f - amount;

            return rest * rest * Pos1 + 2f * rest * amount * Pos2 + amount * amount * Pos3;
        }

        /// <summary>
        /// Length of the course, summed over short straight pieces.
        /// </summary>
        float GetLength()
        {
            float length = 0f;
            Vector2 from = Pos1;

            for (int i = 1; i <= lengthSteps; i++)
            {
                Vector2 to = GetPoint(i / (float)lengthSteps);
                length += Vector2.Distance(from, to);
                from = to;
            }

            return length;
        }

        #endregion
    }
}
