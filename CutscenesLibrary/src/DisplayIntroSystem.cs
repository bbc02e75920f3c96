/*
 * DisplayIntroSystem holds every scene, an index into them for the current scene, and an offset
 * time. The offset is subtracted from the caller's clock to give the time within the scene.
 * SetCurrentScene picks a scene by its ID and recomputes endTime, which IsSceneStillRunning
 * compares against. Draw renders each layer of the current scene, and DrawCurrent renders one
 * layer. Both load missing textures through DelayedLoad and record image names in contentLoaded.
 * The other methods edit the current scene's layers and keyframes by index: copying, deleting,
 * resizing, shifting and centring on a 1280 by 720 area. All of them need currentSceneID to point
 * at an existing scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace CutscenesLibrary
{
    public class DisplayIntroSystem
    {
        /// <summary>
        /// Set to true by the constructor; no shown code changes it, and while it is true
        /// DrawCurrent draws a debug line.
        /// </summary>
        private bool debugMode;                
        /// <summary>
        /// A position in _displayEventGroups, not a group's _eventGroupID; SetCurrentScene converts
        /// one into the other.
        /// </summary>
        private int currentSceneID;

        /// <summary>
        /// The clock value at which the scene started; Draw, DrawCurrent and IsSceneStillRunning
        /// subtract it from the time they are given.
        /// </summary>
        private float offsetTime;
        public SpriteFont debugFont;

		/// <summary>
		/// The latest keyframe time in the current scene, as set by CalculateEndTime.
		/// </summary>
		private float endTime;
		/// <summary>
		/// Names of image assets loaded through DelayedLoad, with no repeats; the constructor seeds
		/// it with an empty string.
		/// </summary>
		public List<string> contentLoaded;

		public List<DisplayEventGroup> _displayEventGroups;

		// Get Properties
		public float SceneEndTime
		{
			get { return endTime; }
		}
		
        public void Clear()
        {
            // currentSceneID is not reset, so the methods that use it need a scene added back at
            // that position.
            _displayEventGroups.Clear();
        }

        public void Add(DisplayEventGroup displayEvent)
        {
            _displayEventGroups.Add(displayEvent);
        }

        /// <summary>
        /// Cycles the current timeline and prduces the latest end time.
        /// </summary>
        public void CalculateEndTime()
        {
            // Starts at 0, so a scene with no layers or keyframes ends at time 0.
            float maxTime = 0;

            // Example: a layer with fade keyframes at 0 and 4 and movement keyframes at 0 and 6
            // gives an end time of 6.
            foreach (DisplayEvent layer in _displayEventGroups[currentSceneID]._eventList)
            {
                foreach (DisplayEventFadeItem fadeItem in layer.displayEventFade._alphaList)
                {
                    if (fadeItem._time > maxTime)
                    {
                        maxTime = fadeItem._time;
                    }
                }
                foreach (DisplayEventMovementItem moveItem in layer.displayEventMovement._positions)
                {
                    if (moveItem._time > maxTime)
                    {
                        maxTime = moveItem._time;
                    }
                }
            }
            endTime = maxTime;
        }

        /// <summary>
        /// Copies the latest layer placed at the back.
        /// </summary>
        public void CopyCurrentLayer(int objectID)
        {
            DisplayEvent item = _displayEventGroups[currentSceneID]._eventList[objectID];

            DisplayEvent copyItem = new DisplayEvent(item);

            // Inserting at objectID puts the copy at the original's index and moves the original
            // to objectID + 1, so Draw renders the copy first.
            _displayEventGroups[currentSceneID]._eventList.Insert(objectID, copyItem);

        }

        /// <summary>
        /// Copies the latest timestamp placed one frame ahead.
        /// </summary>
        public void CopyCurrentTimestamp(int objectID, int timestamp)
        {
            DisplayEventMovementItem item = GetMove(objectID, timestamp);

            DisplayEventMovementItem copyItem = new DisplayEventMovementItem(item);

            // For example, a keyframe at 2.0 is copied to 2.5 and placed right after it; if the
            // next keyframe is earlier than 2.5, the list falls out of time order, so the caller
            // must fix that.
            copyItem._time += 0.5f;

            _displayEventGroups[currentSceneID]._eventList[objectID].displayEventMovement._positions.Insert(timestamp + 1, copyItem);
        }

        /// <summary>
        /// Deletes the specified timestamp.
        /// </summary>
        public void DeleteCurrentTimestamp(int objectID, int timestamp)
        {
            // Deleting the only keyframe leaves an empty track, so the lookups return zero values.
            _displayEventGroups[currentSceneID]._eventList[objectID].displayEventMovement._positions.RemoveAt(timestamp);
        }

        /// <summary>
        /// Deletes the specified layer.
        /// </summary>
        public void DeleteCurrentLayer(int layerID)
        {
            // Layers after layerID move down one index, so any indexes the caller holds for them
            // change.
            _displayEventGroups[currentSceneID]._eventList.RemoveAt(layerID);
        }

        /// <summary>
        /// Returns true if the current scene end time has not been reached.
        /// </summary>
        public bool IsSceneStillRunning(float currentTime)
        {
            // Example: an offset of 10 and a current time of 13.5 give a scene time of 3.5, which
            // is still running if endTime is 5.
            float time = currentTime - offsetTime;
            
            return (time < endTime);
        }

        /// <summary>
        /// A debug method that sets the internal reference of the current scene
        /// </summary>
        /// <returns>returns false if scene ID is not found</returns>
        public bool SetCurrentScene(int sceneID)
        {
            // A linear search by ID in which the first match wins; currentSceneID must be set
            // before CalculateEndTime runs, because that method reads it.
            for (int i = 0; i < _displayEventGroups.Count; i++)
            {
                if(_displayEventGroups[i]._eventGroupID == sceneID)
                {
                    currentSceneID = i;
                    CalculateEndTime();
                    return true;
                }
            }

            // On a miss the current scene and endTime stay as they were.
            return false;
        }

        public DisplayEventGroup GetCurrentScene()
        {
            return _displayEventGroups[currentSceneID];
        }

        /// <summary>
        /// Sets the offset time
        /// Should need to be called only when the current scene starts playing
        /// </summary>
        public void SetOffsetTime(float time)
        {
            offsetTime = time;
        }

        /// <summary>
        /// Gets the offset time
        /// </summary>
        public float GetOffsetTime()
        {
            return offsetTime;
        }

        /// <summary>
        /// Alters the offset time.
        /// </summary>
        public void AlterOffsetTime(float offset)
        {
            // Raising the offset by 1 moves the scene time back by 1 on later calls.
            offsetTime += offset;
        }

        /// <summary>
        /// Gets a rectangle around the current layer of a scene around time 0.
        /// </summary>
        public Rectangle GetRectangle(int currentItem)
        {
            // Uses the keyframe values at scene time 0.
            DisplayEvent item = _displayEventGroups[currentSceneID]._eventList[currentItem];
            Vector2 pos = item.displayEventMovement.GetCurrentPosition(0);
            Vector2 size = item.displayEventMovement.GetCurrentSize(0);
            Rectangle rect = new Rectangle((int)pos.X, (int)pos.Y, (int)size.X, (int)size.Y);
            // Only a size where both width and height are zero falls back to the texture size,
            // which requires the texture to be loaded.
            if ((rect.Width == 0) && (rect.Height == 0))
            {
                rect.Width = item._texture.Width;
                rect.Height = item._texture.Height;
            }
            return rect;
        }

        /// <summary>
        /// Sets all the Vectors in the position stamps to the size of the texture.
        /// </summary>
        public void ReplaceSizes()
        {
            // Covers every scene, not only the current one, and fills only keyframes whose width
            // is zero; each layer's texture must already be loaded.
            foreach (DisplayEventGroup scene in _displayEventGroups)
            {
                foreach (DisplayEvent layer in scene._eventList)
                {
                    foreach (DisplayEventMovementItem moveItem in layer.displayEventMovement._positions)
                    {
                        if (moveItem._size.X == 0)
                        {
                            moveItem._size.X = layer._texture.Width;
                            moveItem._size.Y = layer._texture.Height;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets all the Vectors in the position stamps to the size of the text.
        /// </summary>
        public void ResetTextSizes()
        {
            // For text layers every keyframe is overwritten, whatever size it held before.
            foreach (DisplayEventGroup scene in _displayEventGroups)
            {
                foreach (DisplayEvent layer in scene._eventList)
                {
                    if (layer.IsText())
                    {
                        foreach (DisplayEventMovementItem moveItem in layer.displayEventMovement._positions)
                        {
                            moveItem._size.X = layer._texture.Width;
                            moveItem._size.Y = layer._texture.Height;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the specified object to the size of its texture.
        /// </summary>
        public void ResetObjectSize(int objectID)
        {
            // Overwrites every keyframe size of one layer in the current scene; the texture must
            // be loaded.
            foreach (DisplayEventMovementItem item in _displayEventGroups[currentSceneID]._eventList[objectID].displayEventMovement._positions)
            {
                item._size.X = _displayEventGroups[currentSceneID]._eventList[objectID]._texture.Width;
                item._size.Y = _displayEventGroups[currentSceneID]._eventList[objectID]._texture.Height;
            }
        }

        public void CentreAllTextInCutScene()
        {
            foreach (DisplayEvent item in _displayEventGroups[currentSceneID]._eventList)
            {
                if(item.IsText())
                {
                    if(item._texture != null)
                    {
                        // Centres on a 1280-wide area: a texture 400 wide gives X = 440. Text
                        // layers that have no texture yet are skipped.
                        float X = (1280 - item._texture.Width) / 2f;

                        foreach (DisplayEventMovementItem moveItem in item.displayEventMovement._positions)
                        {
                            moveItem._position.X = X;
                        }
                    }
                }
            }
        }

        public void CentreKeyframeLocationX(int layerID, int keyFrameMoveID)
        {
            
            Texture2D _tex = _displayEventGroups[currentSceneID]._eventList[layerID]._texture;
            if (_tex != null)
            {
                // Changes only one keyframe; nothing happens if the texture is not loaded.
                _displayEventGroups[currentSceneID]._eventList[layerID].displayEventMovement._positions[keyFrameMoveID]._position.X = (1280 - _tex.Width) / 2f;
            }
            
        }

        public void CentreLayerLocationX(int layerID)
        {
            Texture2D _tex = _displayEventGroups[currentSceneID]._eventList[layerID]._texture;
            if (_tex != null)
            {
                // Every keyframe of the layer gets the same centred X.
                float X = (1280 - _tex.Width) / 2f;

                foreach (DisplayEventMovementItem moveItem in _displayEventGroups[currentSceneID]._eventList[layerID].displayEventMovement._positions)
                {
                    moveItem._position.X = X;
                }
            }
        }

        public void CentreLayerLocationY(int layerID)
        {
            Texture2D _tex = _displayEventGroups[currentSceneID]._eventList[layerID]._texture;
            if (_tex != null)
            {
                // Centres on a 720-high area: a texture 120 high gives Y = 300.
                float Y = (720 - _tex.Height) / 2f;

                foreach (DisplayEventMovementItem moveItem in _displayEventGroups[currentSceneID]._eventList[layerID].displayEventMovement._positions)
                {
                    moveItem._position.Y = Y;
                }
            }
        }

        public void CentreKeyframeLocationY(int layerID, int keyFrameMoveID)
        {

            Texture2D _tex = _displayEventGroups[currentSceneID]._eventList[layerID]._texture;
            if (_tex != null)
            {
                // Changes only one keyframe's Y; nothing happens if the texture is not loaded.
                _displayEventGroups[currentSceneID]._eventList[layerID].displayEventMovement._positions[keyFrameMoveID]._position.Y = (720 - _tex.Height) / 2f;
            }
        }

        /// <summary>
        /// Changes all the sizes in the timestamps by the amount passed in.
        /// </summary>
        public void AlterAllSize(int objectID, int xDiff, int yDiff)
        {
            foreach (DisplayEventMovementItem item in _displayEventGroups[currentSceneID]._eventList[objectID].displayEventMovement._positions)
            {
                // Adds the same offset to every keyframe, so the layer's changes in size over time
                // are kept.
                item._size.X += xDiff;
                item._size.Y += yDiff;
            }
        }

        /// <summary>
        /// Changes all the positions in the timestamps by the amount passed in.
        /// </summary>
        public void AlterAllPositions(int objectID, int xDiff, int yDiff)
        {
            foreach (DisplayEventMovementItem item in _displayEventGroups[currentSceneID]._eventList[objectID].displayEventMovement._positions)
            {
                // Shifts the whole path of the layer without changing its shape.
                item._position.X += xDiff;
                item._position.Y += yDiff;
            }
        }

        public void CopyCurrentFadeTimestamp(int objectID, int fadeItem)
        {
            DisplayEventFadeItem item = _displayEventGroups[currentSceneID]._eventList[objectID].displayEventFade._alphaList[fadeItem];

            DisplayEventFadeItem copyItem = new DisplayEventFadeItem(item);

            // The copy sits 2 later than its source and is inserted right after it; as with
            // movement copies, the caller must keep the times ascending.
            copyItem._time += 2;

            _displayEventGroups[currentSceneID]._eventList[objectID].displayEventFade._alphaList.Insert(fadeItem + 1, copyItem);
        }

        /// <summary>
        /// Deletes the specified timestamp.
        /// </summary>
        public void DeleteCurrentFadeTimestamp(int objectID, int fadeItem)
        {
            _displayEventGroups[currentSceneID]._eventList[objectID].displayEventFade._alphaList.RemoveAt(fadeItem);
        }

        /// <summary>
        /// Gets a move given the object and timestamp
        /// </summary>
        public DisplayEventMovementItem GetMove(int objectID, int timestamp)
        {
            // Returns the stored keyframe object, so changes made through it change the scene.
            return _displayEventGroups[currentSceneID]._eventList[objectID].displayEventMovement._positions[timestamp];
        }

        /// <summary>
        /// Adds the supplied string to the content list
        /// </summary>
		public void AddToContentList(string newItem)
		{
			// The empty string that DelayedLoad returns for text layers is skipped, and the
			// Contains check keeps each name listed once.
			if(newItem != "")
			{
				if(!contentLoaded.Contains(newItem))
				{	
					contentLoaded.Add(newItem);
				}
			}
		}
		
        public void DrawCurrent(ContentManager content, SpriteBatch spriteBatch, float currentTime, int objectID, bool handleFade)
        {
            // Converts the caller's clock to the time within the scene.
            float time = currentTime - offsetTime;

            DisplayEvent displayEvent = _displayEventGroups[currentSceneID]._eventList[objectID];

            Color colour = Color.White;
            
            //handles fade, (if handleFade = false, called from level editor, where no PSC loaded)
            if (handleFade)
            {
                // Only the alpha byte changes here and RGB stays at 255, unlike Draw, which scales
                // all four channels.
                colour.A = (byte)displayEvent.displayEventFade.GetCurrentFade(time);
            }
            
            Vector2 position = displayEvent.displayEventMovement.GetCurrentPosition(time);
            Vector2 size = displayEvent.displayEventMovement.GetCurrentSize(time);
            float angle = displayEvent.displayEventMovement.GetCurrentRotation(time);
            // Built before the texture check so that a zero size can be replaced with the texture
            // size below.
            Rectangle area = new Rectangle((int)position.X, (int)position.Y, (int)size.X, (int)size.Y);

                if (displayEvent._texture == null)
                {
                    // The texture is loaded on the first draw; text layers are regenerated, and
                    // image names are recorded.
                    AddToContentList(displayEvent.DelayedLoad(content));
                }

            // A zero size means the texture's own size, which needs the texture loaded above.
            if ((area.Width == 0) && (area.Height == 0))
            {
                // Used only when both width and height are zero.
                Vector2 newSize = new Vector2(displayEvent._texture.Width, displayEvent._texture.Height);
                area.Width = (int)newSize.X;
                area.Height = (int)newSize.Y;
                size = newSize;
            }

				// Resize
				float ratio = size.X / displayEvent._texture.Width;

                // The pivot is the texture centre, so rotation turns about the centre. The scale
                // is the keyframe width divided by the texture width and is applied to both axes:
                // a texture 200 wide with size X of 100 draws at 0.5. At scale 1 the top-left
                // corner lands on position.
                Vector2 origin = new Vector2(displayEvent._texture.Width / 2f, displayEvent._texture.Height / 2f);

				spriteBatch.Draw(
					displayEvent._texture, 
					origin + position, 
					null, // throw in sourceRectangle here if needed, for now null
					colour, 
					angle, 
					origin, 
					ratio, 
					new SpriteEffects(), 
					0);


            // debugFont must be assigned before the first call, because debugMode starts as true;
            // the text shows the scene index, the scene time and the end time.
            if (debugMode)
            {
                spriteBatch.DrawString(debugFont, "Scene " + currentSceneID + ": " + time.ToString("0.0") +
                    "  EndTime : " + endTime, new Vector2(650, 0), Color.White);
            }

        }


        public void Draw(ContentManager content, SpriteBatch spriteBatch, float currentTime, bool handleFade)
        {
            float time = currentTime - offsetTime;

            // Layers are drawn in list order, one call per layer.
            foreach (DisplayEvent e in _displayEventGroups[currentSceneID]._eventList)
            {

                Color colour = Color.White;
                //handles fade, (if handleFade = false, called from level editor, where no PSC loaded)
                if (handleFade)
                {
                    // Multiplying scales every channel: a fade of 128 gives a factor of about 0.5.
                    colour = Color.White * ((byte)e.displayEventFade.GetCurrentFade(time) / 255f);
                }
                Vector2 position = e.displayEventMovement.GetCurrentPosition(time);
                Vector2 size = e.displayEventMovement.GetCurrentSize(time);
                float angle = e.displayEventMovement.GetCurrentRotation(time);

                if (e._texture == null)
                {
                    // Loads the texture here if it is missing, as DrawCurrent does.
                    AddToContentList(e.DelayedLoad(content));
                }

                // Resize; a zero size means the texture's own size
                float ratio = ((size.X == 0) && (size.Y == 0)) ? 1f : size.X / e._texture.Width;

                // A zero size draws at scale 1; otherwise the scale is the keyframe width over the
                // texture width, and the pivot is the texture centre.
                Vector2 origin = new Vector2(e._texture.Width / 2f, e._texture.Height / 2f);

                spriteBatch.Draw(
                    e._texture,
                    origin + position,
                    null, // throw in sourceRectangle here if needed, for now null
                    colour,
                    angle,
                    origin,
                    ratio,
                    new SpriteEffects(),
                    0);

            }
        }
		
		public DisplayIntroSystem ()
		{
			// The system starts with no scenes, scene index 0, a zero offset and a zero end time.
			contentLoaded = new List<string>();
			contentLoaded.Add("");
			debugMode = true;
			currentSceneID = 0;
			offsetTime = 0f;
			endTime = 0f;
			_displayEventGroups = new List<DisplayEventGroup>();

		}
	}
}
