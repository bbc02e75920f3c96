namespace EasyStorage
{
    /// <summary>
    /// The states the save device prompting can be in
    /// </summary>
    internal enum SaveDevicePromptState
    {
        /// <summary>
        /// Internal state of the device prompt flow.
        /// </summary>
        None,
        ShowSelector,
        PromptForCanceled,
        ForceCanceledReselection,
        PromptForDisconnected,
        ForceDisconnectedReselection
    }
}
