namespace XnaProject
{
    using System;

    /// <summary>
    /// Stores the data in the save game
    /// </summary>
    class LoadSaveData
    {
        public LoadSaveData()
        {
        }

        /// <summary>
        /// The attribute lets serializers that require it write this struct.
        /// </summary>
        [Serializable()]
        public struct SaveGame
        {
            public string name;

            public DateTime date;
        }


        /// <summary>
        /// Handles the answers to retrieving save games from the device
        /// </summary>
        public class SaveGameStorage
        {
            #region Methods

            /// <summary>
            /// Saves a game.
            /// </summary>
            /// <param name="sg">The game to save.</param>
            public void Save(SaveGame sg)
            {
                
            }

            #endregion
        }
    }
}
