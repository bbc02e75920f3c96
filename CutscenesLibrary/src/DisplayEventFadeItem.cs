/*
 * DisplayEventFadeItem is one fade keyframe: the alpha value reached at a given time. Its copy
 * constructor is used when fade tracks are duplicated. The reader reads an Int32 alpha and then a
 * Single time.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace CutscenesLibrary
{
    public class DisplayEventFadeItem
    {
        /// <summary>
        /// Stored as an int; the drawing code casts it to a byte, so values outside 0 to 255 wrap
        /// around.
        /// </summary>
        public int _alpha;
        public float _time;

        //default
        public DisplayEventFadeItem()
        {
        }

        public DisplayEventFadeItem(DisplayEventFadeItem original)
        {
            _alpha = original._alpha;
            _time = original._time;
        }

        public DisplayEventFadeItem(int alpha, float time)
        {
            _alpha = alpha;
            _time = time;
        }
    }

    public class DisplayEventFadeItemContentReader : ContentTypeReader<DisplayEventFadeItem>
    {
        protected override DisplayEventFadeItem Read(ContentReader input, DisplayEventFadeItem existingInstance)
        {
            int alpha = input.ReadInt32();
            float time = input.ReadSingle();
            return new DisplayEventFadeItem(alpha,time);
        }
    }
}
