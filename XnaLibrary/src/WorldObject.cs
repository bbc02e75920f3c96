using Microsoft.Xna.Framework;

namespace XnaLibrary
{
    /// <summary>
    /// Something placed in the level world.
    /// </summary>
    public class WorldObject
    {
        /// <summary>
        /// World position; for a pick-up, the centre of its icon.
        /// </summary>
        public Vector2 Position { get; set; }
    }
}
