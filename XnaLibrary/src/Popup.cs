using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// One of the tutorial's message windows: a line of text and the window it is shown in. The
    /// tutorial keeps one per script line and marks the one on show with IsActive.
    /// </summary>
    public class Popup
    {
        #region Properties

        /// <summary>
        /// The message; may hold line breaks.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The window behind the text, set by Load.
        /// </summary>
        public Texture2D Texture { get; set; }

        /// <summary>
        /// Whether this is the message on show.
        /// </summary>
        public bool IsActive { get; set; }

        #endregion

        #region Initialization

        public Popup(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Loads the window texture, the same one a Speaker's words are shown in.
        /// </summary>
        public void Load(ContentManager content)
        {
            Texture = content.Load<Texture2D>("Textures/Hud/MessageWindow");
        }

        #endregion
    }
}
