namespace EasyStorage
{
    /// <summary>
    /// Sets what happens when the storage device is disconnected.
    /// </summary>
    public enum SaveDeviceEventResponse 
    { 
        /// <summary>
        /// Will not act on storage device disconnection
        /// </summary>
        Nothing,

        /// <summary>
        /// Will show selector if the user hasn't already specified a storage
        /// device
        /// </summary>
        Prompt,

        /// <summary>
        /// Will show a selector when the connection is lost
        /// </summary>
        Force
    }
}
