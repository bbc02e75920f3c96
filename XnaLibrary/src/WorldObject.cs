using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace XnaLibrary
{
    /// <summary>
    /// Something placed in the level world.
    /// </summary>
    public class WorldObject
    {
        /// <summary>
        /// World position; for a pick-up, the centre of its icon. Derived types read it from the
        /// level data themselves: the content readers of a base type are not set up when a level
        /// holds no object of the derived type, and later levels would then be misread.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector2 Position { get; set; }
    }
}
