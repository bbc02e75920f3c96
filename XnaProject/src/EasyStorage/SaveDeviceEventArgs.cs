using System;

using Microsoft.Xna.Framework;
#if WINDOWS_PHONE
using Microsoft.Xna.Framework.Storage;
#endif

namespace EasyStorage
{
    /// <summary>
    /// Represents the event arguments for all save device events.
    /// </summary>
    public sealed class SaveDevicePromptEventArgs : EventArgs
    {
        /// <summary>
        /// Indicates whether or not a device selector should
        /// be shown before showing the storage device.
        /// </summary>
        public bool ShowDeviceSelector { get; internal set; }
    }

    /// <summary>
    /// Represents the event arguments for all save device events.
    /// </summary>
    public sealed class SaveDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// The response for the save device event.
        /// </summary>
        public SaveDeviceEventResponse Response { get; set; }

        /// <summary>
        /// The player associated with the event.
        /// </summary>
        public PlayerIndex PlayerToPrompt { get; set; }
    }
}
