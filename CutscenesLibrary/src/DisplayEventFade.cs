/*
 * DisplayEventFade is a track of alpha keyframes over time. GetCurrentFade finds the two keyframes
 * around a given time and interpolates between them in a straight line. It holds the first value
 * before the first keyframe and the last value after the last one. The search walks the list in
 * stored order, so keyframes must be kept in ascending time order. The nested content reader reads
 * the interpolation type, a count and then that many keyframes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;


namespace CutscenesLibrary
{
    public class DisplayEventFade
    {
		/// <summary>
		/// List order is the time order that GetCurrentFade relies on; the editor methods in
		/// DisplayIntroSystem insert and remove entries by index.
		/// </summary>
		public List<DisplayEventFadeItem> _alphaList = new List<DisplayEventFadeItem>();
		public FadeInterpolationType fadeType = FadeInterpolationType.simple;

        public DisplayEventFade() {}

        public DisplayEventFade(DisplayEventFade original)
        {
            fadeType = original.fadeType;
            foreach (DisplayEventFadeItem item in original._alphaList)
            {
                DisplayEventFadeItem newItem = new DisplayEventFadeItem(item);
                // Each keyframe is cloned, so the new track shares no items with the original.
                AddDisplayEventFadeItem(newItem);
            }
        }

        /// <summary>
        /// Adds a new fade item to the item list
        /// </summary>
        public void AddDisplayEventFadeItem(DisplayEventFadeItem fadeItem)
        {
            _alphaList.Add(fadeItem);
        }

        /// <summary>
        /// Gets the current fade at the particular time
        /// </summary>
        public int GetCurrentFade(float time)
        {
			// An empty track gives alpha 0x80, which is 128, about half of 255.
			if(_alphaList.Count == 0) return 0x80;

            DisplayEventFadeItem before, after;
            before = _alphaList[0];
            // Times at or before the first keyframe hold its alpha; for example, with keyframes at
            // 1 and 3, time 0 returns the first keyframe's alpha.
            if (time <= before._time)
            {
                return before._alpha;
            }
            after = _alphaList[_alphaList.Count - 1];
            if (time >= after._time)
            {
                return after._alpha;
            }
            before = _alphaList[0];
            // The loop stops at the first adjacent pair whose times enclose the given time.
            for (int i = 1; i < _alphaList.Count; i++)
            {
                after = _alphaList[i];
                if ((time >= before._time) && (time <= after._time))
                {
                    return Interpolate(before, after, time);
                }
                before = after;
            }
            // With ascending times one pair always encloses a value between the first and last
            // times, so this is reached only when time is NaN and every comparison is false.
            return 0x80;
		}
		
        /// <summary>
        /// Interpolates a colour value between 2 given values
        /// </summary>
        private int Interpolate(DisplayEventFadeItem before, DisplayEventFadeItem after, float time)
        {
			// SIMPLE INTERPOLATION //////////////////////////////////////////////
            float newTime = (time - before._time) / (after._time - before._time);
            // Example: keyframes (alpha 0, time 1) and (alpha 255, time 3) at time 2 give a
            // fraction of 0.5, and 127.5 truncates to 127; if both keyframes share one time the
            // divisor is zero.
            return (int)((after._alpha - before._alpha) * newTime) + before._alpha;
        }


        public class DisplayEventFadeContentReader : ContentTypeReader<DisplayEventFade>
        {
            protected override DisplayEventFade Read(ContentReader input, DisplayEventFade existingInstance)
            {
                DisplayEventFade returnObject = new DisplayEventFade();
                // The stream order must be the type as an Int32, then the count, then the items.
                returnObject.fadeType = (FadeInterpolationType)input.ReadInt32();
                int numEntries = input.ReadInt32();
                for (int i = 0; i < numEntries; i++)
                {
                    returnObject.AddDisplayEventFadeItem(input.ReadObject<DisplayEventFadeItem>());
                }
                return returnObject;
            }
        }
    }
}
