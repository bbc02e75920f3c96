/*
 * DisplayEventMovement is a keyframe track of position, size and rotation over time. Each of the
 * three lookups uses the same search. An empty track returns zero. A time before the first
 * keyframe or after the last one holds that keyframe's value. Otherwise the lookup finds the first
 * adjacent pair that encloses the time and interpolates between them in a straight line. The list
 * must therefore be kept in ascending time order. The nested reader reads the interpolation type,
 * a count and then that many keyframes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace CutscenesLibrary
{
    public class DisplayEventMovement
    {
        /// <summary>
        /// Holds every movement keyframe, not only positions, and its list order must match time
        /// order. DisplayIntroSystem edits it directly by index.
        /// </summary>
        public List<DisplayEventMovementItem> _positions = new List<DisplayEventMovementItem>();
		public MovementInterpolationType movementType = MovementInterpolationType.simple;

        public DisplayEventMovement(){}

        public DisplayEventMovement(DisplayEventMovement original)
        {
            movementType = original.movementType;
            foreach (DisplayEventMovementItem item in original._positions)
            {
                // Each keyframe is cloned, so the copied layer can be moved without moving the
                // original.
                DisplayEventMovementItem newItem = new DisplayEventMovementItem(item);
                AddDisplayEventMovementItem(newItem);
            }
        }

        /// <summary>
        /// adds a new position
        /// </summary>
        public void AddDisplayEventMovementItem(DisplayEventMovementItem position)
        {
            _positions.Add(position);
        }

        /// <summary>
        /// gets the current rotation at the time stamp
        /// </summary>
        public float GetCurrentRotation(float time)
        {
            // An empty track has no rotation.
            if (_positions.Count == 0) return 0;

            DisplayEventMovementItem before, after;
            before = _positions[0];
            // Before the first keyframe its values are held; after the last keyframe the last
            // one's values are held.
            if (time <= before._time)
            {
                return before._rotation;
            }
            after = _positions[_positions.Count - 1];
            if (time >= after._time)
            {
                return after._rotation;
            }
            before = _positions[0];
            // Scans adjacent pairs in list order and returns at the first pair that encloses the
            // time.
            for (int i = 1; i < _positions.Count; i++)
            {
                after = _positions[i];
                if ((time >= before._time) && (time <= after._time))
                {
                    return InterpolateRotation(before, after, time);
                }
                before = after;
            }
            // Reached only when time is NaN, because with ascending times some pair always
            // encloses a value between the ends.
            return 0;
        }

        /// <summary>
        /// Gets the current size at the time stamp
        /// </summary>
        public Vector2 GetCurrentSize(float time)
        {
			// An empty track gives a zero size, which the drawing code treats as the texture's own
			// size.
			if(_positions.Count == 0) return Vector2.Zero;

            DisplayEventMovementItem before, after;
            before = _positions[0];
            if (time <= before._time)
            {
                return before._size;
            }
            after = _positions[_positions.Count - 1];
            if (time >= after._time)
            {
                return after._size;
            }
            before = _positions[0];
            for (int i = 1; i < _positions.Count; i++)
            {
                after = _positions[i];
                if ((time >= before._time) && (time <= after._time))
                {
                    return InterpolateSize(before, after, time);
                }
                before = after;
            }
            // As with rotation, reached only for a NaN time.
            return Vector2.Zero;
        }
		
        /// <summary>
        /// Gets the current position at the time stamp
        /// </summary>
        public Vector2 GetCurrentPosition(float time)
        {
			// An empty track places the layer at the origin.
			if(_positions.Count == 0) return Vector2.Zero;

            DisplayEventMovementItem before, after;
            before = _positions[0];
            if (time <= before._time)
            {
                return before._position;
            }
            after = _positions[_positions.Count - 1];
            if (time >= after._time)
            {
                return after._position;
            }
            before = _positions[0];
            for (int i = 1; i < _positions.Count; i++)
            {
                after = _positions[i];
                if ((time >= before._time) && (time <= after._time))
                {
                    return InterpolatePosition(before, after, time);
                }
                before = after;
            }
            // Reached only for a NaN time.
            return 	Vector2.Zero  ;
        }

        /// <summary>
        /// Interpolates the angle between 2 items
        /// </summary>
        /// <param name="before">item before point in time</param>
        /// <param name="after">item after point in time</param>
        /// <param name="time">intended time</param>
        /// <returns>interpolated angle</returns>
        private float InterpolateRotation(DisplayEventMovementItem before, DisplayEventMovementItem after, float time)
        {
			// SIMPLE INTERPOLATION //////////////////////////////////////////////
            float newTime = (time - before._time) / (after._time - before._time);
            // Example: rotation 0 at time 0 and 3.14 at time 2 give 1.57 at time 1; keyframes that
            // share a time make the divisor zero.
            return ((after._rotation - before._rotation) * newTime) + before._rotation;
        }
		
        /// <summary>
        /// Interpolates a position between 2 items
        /// </summary>
        /// <param name="before">item before point in time</param>
        /// <param name="after">item after point in time</param>
        /// <param name="time">intended time</param>
        /// <returns>interpolated position</returns>
        private Vector2 InterpolatePosition(DisplayEventMovementItem before, DisplayEventMovementItem after, float time)
        {
			// SIMPLE INTERPOLATION //////////////////////////////////////////////
            float newTime = (time - before._time) / (after._time - before._time);
            // Vector arithmetic works on each component: (0,0) at time 0 and (100,50) at time 4
            // give a fraction of 0.25 at time 1, which is (25,12.5).
            return ((after._position - before._position) * newTime) + before._position;
        }

        /// <summary>
        /// Interpolates a size between 2 items
        /// </summary>
        /// <param name="before">item before point in time</param>
        /// <param name="after">item after point in time</param>
        /// <param name="time">intended time</param>
        /// <returns>interpolated size</returns>
        private Vector2 InterpolateSize(DisplayEventMovementItem before, DisplayEventMovementItem after, float time)
        {
			// SIMPLE INTERPOLATION //////////////////////////////////////////////
            float newTime = (time - before._time) / (after._time - before._time);
            // Width and height use the same fraction, so both change together in a straight line.
            return ((after._size - before._size) * newTime) + before._size;
        }

        // content reader to read these types
        public class DisplayEventMovementContentReader : ContentTypeReader<DisplayEventMovement>
        {
            protected override DisplayEventMovement Read(ContentReader input, DisplayEventMovement existingInstance)
            {
                DisplayEventMovement returnObject = new DisplayEventMovement();
                // The stream order must be the type as an Int32, then the count, then the items.
                returnObject.movementType = (MovementInterpolationType)input.ReadInt32();
                int numEntries = input.ReadInt32();
                for (int i = 0; i < numEntries; i++)
                {
                    returnObject.AddDisplayEventMovementItem(input.ReadObject<DisplayEventMovementItem>());
                }
                return returnObject;
            }
        }
    }
}
