/*
 * DisplayEventMovementItem is one movement keyframe: the position, the draw size, the rotation and
 * the time. DisplayIntroSystem treats a size of zero as the texture's own size. The reader passes
 * two Vector2 values and then two Singles to the constructor. C# evaluates arguments from left to
 * right, so the stream order is position, size, rotation, time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CutscenesLibrary
{
    public class DisplayEventMovementItem
    {
        public Vector2 _position;
        public Vector2 _size;
        /// <summary>
        /// Passed to SpriteBatch.Draw as the rotation angle in radians, turning about the texture
        /// centre.
        /// </summary>
        public float _rotation;
        public float _time;
        public DisplayEventMovementItem() {}

        public DisplayEventMovementItem(DisplayEventMovementItem original)
        {
            _position.X = original._position.X;
            _position.Y = original._position.Y;
            _size.X = original._size.X;
            _size.Y = original._size.Y;
            _rotation = original._rotation;
            _time = original._time;

        }

        public DisplayEventMovementItem(Vector2 position, Vector2 size, float rotation, float time)
        {
            _position = position ;
            _size = size;
            _time = time;
            _rotation = rotation;
        }

    }

    public class DisplayEventMovementItemContentReader : ContentTypeReader<DisplayEventMovementItem>
    {
        protected override DisplayEventMovementItem Read(ContentReader input, DisplayEventMovementItem existingInstance)
        {
            return new DisplayEventMovementItem(input.ReadVector2(), input.ReadVector2(), input.ReadSingle(), input.ReadSingle());
        }
    }
}
