namespace XnaLibrary
{
    /// <summary>
    /// The player's result on one campaign level and the asset the level is loaded from.
    /// </summary>
    public class LevelStatistics
    {
        public bool completed;
        public int survived;
        public int died;
        public string fileName;

        /// <summary>
        /// Needed by the XmlSerializer that saves the player data.
        /// </summary>
        public LevelStatistics()
        {
        }

        public LevelStatistics(bool completed, int survived, int died, string fileName)
        {
            this.completed = completed;
            this.survived = survived;
            this.died = died;
            this.fileName = fileName;
        }
    }
}
