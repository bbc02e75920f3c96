namespace XnaLibrary
{
    /// <summary>
    /// A counter on the campaign map's HUD: an animated picture and the number it stands for.
    /// The map sets value every frame from the gold or the banked soldiers.
    /// </summary>
    public class Icon
    {
        #region Fields

        /// <summary>
        /// The picture drawn beside the number.
        /// </summary>
        public Animation sprite;

        /// <summary>
        /// What the number counts.
        /// </summary>
        public IconType type;

        /// <summary>
        /// The number shown.
        /// </summary>
        public int value;

        #endregion

        #region Initialization

        public Icon(Animation sprite, IconType type)
        {
            this.sprite = sprite;
            this.type = type;
        }

        #endregion
    }
}
