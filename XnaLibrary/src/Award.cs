using Microsoft.Xna.Framework.Graphics;

namespace XnaLibrary
{
    /// <summary>
    /// One challenge: how much progress it needs and how much the player has made. It unlocks
    /// once when the progress reaches the target.
    /// </summary>
    public class Award
    {
        bool isUnlocked;

        public string Name { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// Progress made so far; it may pass ProgressNeeded when more than one step is added at
        /// once.
        /// </summary>
        public int Progress { get; set; }

        public int ProgressNeeded { get; private set; }

        /// <summary>
        /// Asset name of the award's icon.
        /// </summary>
        public string TextureName { get; private set; }

        public Texture2D Texture
        {
            get { return AssetManager.GetTexture(TextureName); }
        }

        public Award(string name, string description, int progressNeeded, string textureName)
        {
            Name = name;
            Description = description;
            ProgressNeeded = progressNeeded;
            TextureName = textureName;
        }

        public bool IsUnlocked()
        {
            return isUnlocked;
        }

        /// <summary>
        /// Marks the award unlocked; returns false when it already was.
        /// </summary>
        internal bool Unlock()
        {
            if (isUnlocked)
                return false;

            isUnlocked = true;
            return true;
        }
    }
}
