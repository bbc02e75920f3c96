namespace XnaLibrary
{
    /// <summary>
    /// The animations of one kind of character, read from a content data file such as
    /// "Characters/Caveman". One loaded instance is shared by everyone who loads the same asset
    /// through the same ContentManager.
    /// </summary>
    public class SoldierAnimation
    {
        /// <summary>
        /// Standing still.
        /// </summary>
        public Animation Idle { get; set; }

        /// <summary>
        /// First dance.
        /// </summary>
        public Animation Dance1 { get; set; }

        /// <summary>
        /// Second dance.
        /// </summary>
        public Animation Dance2 { get; set; }
    }
}
