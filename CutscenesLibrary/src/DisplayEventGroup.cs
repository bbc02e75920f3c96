/*
 * DisplayEventGroup is one scene: an ID plus the list of layers shown in it. DisplayIntroSystem
 * finds scenes by _eventGroupID, not by their position in its list, and draws layers in _eventList
 * order. The reader reads the ID, a count and then that many DisplayEvent objects, each of which
 * loads its text texture as it is read.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace CutscenesLibrary
{
    public class DisplayEventGroup
    {
        public List<DisplayEvent> _eventList = new List<DisplayEvent>();
        public int _eventGroupID;

        /// <summary>
        /// Adds a DisplayEvent to the list
        /// </summary>
        public void AddDisplayEvent(DisplayEvent displayEvent)
        {
            _eventList.Add(displayEvent);
        }


        public class DisplayEventGroupContentReader : ContentTypeReader<DisplayEventGroup>
        {
            protected override DisplayEventGroup Read(ContentReader input, DisplayEventGroup existingInstance)
            {
                DisplayEventGroup returnObject = new DisplayEventGroup();
                returnObject._eventGroupID = input.ReadInt32();
                int numEntries = input.ReadInt32();
                for (int i = 0; i < numEntries; i++)
                {
                    returnObject.AddDisplayEvent(input.ReadObject<DisplayEvent>());
                }
                return returnObject;
            }
        }
    }
}
