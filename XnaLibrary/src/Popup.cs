using Microsoft.Xna.Framework.Content;

namespace XnaLibrary
{
    /// <summary>
    /// One of the tutorial's message windows. The tutorial keeps one per script line, marks the
    /// one on show with IsActive and has its elder speak that line.
    /// </summary>
    public class Popup
    {
        #region Properties

        /// <summary>
        /// Whether this is the message on show.
        /// </summary>
        public bool IsActive { get; set; }

        #endregion

        #region Initialization

        /// <summary>
        /// The tutorial draws the line through its elder, so the text is not kept.
        /// </summary>
        public Popup(string text)
        {
        }

        /// <summary>
        /// Nothing to load: the elder's window shows the line.
        /// </summary>
        public void Load(ContentManager content)
        {
        }

        #endregion
    }
}
