/*
 * Moves a shot from its shooter toward its target at a fixed speed and draws it pointing at the
 * target. Update is called each frame with the elapsed seconds and reports arrival. Damage is
 * copied from the shooter when the shot is made.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// A rock or a laser shot flying across a zone. It hurts its target when it arrives.
    /// </summary>
    internal class Projectile
    {
        /// <summary>
        /// Distance covered per second of elapsed time. At 1/60 s a frame that is 10 units.
        /// </summary>
        const float speed = 600f;

        public Projectile(Soldier shooter, Soldier target, Texture2D texture)
        {
            Shooter = shooter;
            Target = target;
            Texture = texture;
            Position = new Vector2(shooter.Position.X, shooter.Position.Y - shooter.FrameSize / 2);
            Damage = shooter.Damage;
        }

        public Soldier Shooter { get; private set; }

        public Soldier Target { get; private set; }

        public Texture2D Texture { get; private set; }

        public Vector2 Position { get; private set; }

        public int Damage { get; private set; }

        /// <summary>
        /// Worked out again on every call, so the shot follows a target that keeps moving.
        /// </summary>
        Vector2 Aim
        {
            get { return new Vector2(Target.Position.X, Target.Position.Y - Target.FrameSize / 2); }
        }

        /// <summary>
        /// Flies toward the target; true on arrival.
        /// </summary>
        public bool Update(float elapsed)
        {
            Vector2 offset = Aim - Position;
            float distance = offset.Length();
            float step = speed * elapsed;

            // Snapping to the aim when it is within one step ends the flight without overshooting
            // and keeps a zero distance out of the division below. For example, 25 units away at
            // 10 a frame leaves 15, then 5, then arrives.
            if (distance <= step)
            {
                Position = Aim;
                return true;
            }

            Position += offset / distance * step;
            return false;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Texture == null)
            {
                return;
            }

            Vector2 offset = Aim - Position;
            float rotation = (float)System.Math.Atan2(offset.Y, offset.X);
            Vector2 origin = new Vector2(Texture.Width / 2, Texture.Height / 2);

            spriteBatch.Draw(Texture, Position, null, Color.White, rotation, origin, 1f, SpriteEffects.None, 0.0002f);
        }
    }
}
