using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace EasyStorage
{
    /// <summary>
    /// A game component that asks for a storage device and reads and writes files in one named
    /// container on it. The way the device is chosen is left to the derived class.
    /// </summary>
    public abstract class SaveDevice : IGameComponent, IUpdateable, ISaveDevice
    {
        #region Fields

        readonly string storageContainerName;

        StorageDevice storageDevice;
        bool deviceWasConnected;

        SaveDevicePromptState state = SaveDevicePromptState.None;

        bool enabled = true;
        int updateOrder;

        #endregion

        #region Events

        /// <summary>
        /// Raised when a storage device was chosen.
        /// </summary>
        public event EventHandler DeviceSelected;

        /// <summary>
        /// Raised when the selector was closed without a device. The handler sets the response.
        /// </summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;

        /// <summary>
        /// Raised when the chosen device goes away. The handler sets the response.
        /// </summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        public event EventHandler<EventArgs> EnabledChanged;
        public event EventHandler<EventArgs> UpdateOrderChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The player the device is chosen for and whose prompts are shown.
        /// </summary>
        public PlayerIndex Player { get; set; }

        /// <summary>
        /// True once a device was chosen and while it is still connected.
        /// </summary>
        public bool HasValidStorageDevice
        {
            get { return storageDevice != null && storageDevice.IsConnected; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                if (EnabledChanged != null)
                    EnabledChanged(this, EventArgs.Empty);
            }
        }

        public int UpdateOrder
        {
            get { return updateOrder; }
            set
            {
                updateOrder = value;
                if (UpdateOrderChanged != null)
                    UpdateOrderChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Initialization

        protected SaveDevice(string storageContainerName)
        {
            this.storageContainerName = storageContainerName;
        }

        public virtual void Initialize()
        {
        }

        #endregion

        #region Device selection

        /// <summary>
        /// Asks for a storage device on the next update.
        /// </summary>
        public void PromptForDevice()
        {
            state = SaveDevicePromptState.ShowSelector;
        }

        /// <summary>
        /// Shows the way of choosing a device; the result comes back through callback.
        /// </summary>
        protected abstract void GetStorageDevice(AsyncCallback callback);

        /// <summary>
        /// Fills in the arguments before an event is raised. The response starts as Prompt.
        /// </summary>
        protected virtual void PrepareEventArgs(SaveDeviceEventArgs args)
        {
            args.Response = SaveDeviceEventResponse.Prompt;
            args.PlayerToPrompt = Player;
        }

        public void Update(GameTime gameTime)
        {
            // A device that was connected and is not any more raises the disconnect event once.
            bool deviceIsConnected = HasValidStorageDevice;
            if (deviceWasConnected && !deviceIsConnected)
            {
                storageDevice = null;

                SaveDeviceEventArgs args = new SaveDeviceEventArgs();
                PrepareEventArgs(args);
                if (DeviceDisconnected != null)
                    DeviceDisconnected(this, args);

                state = NextState(args.Response, SaveDevicePromptState.PromptForDisconnected,
                                  SaveDevicePromptState.ForceDisconnectedReselection);
            }
            deviceWasConnected = deviceIsConnected;

            switch (state)
            {
                case SaveDevicePromptState.ShowSelector:
                    state = SaveDevicePromptState.None;
                    GetStorageDevice(StorageDeviceSelectorCallback);
                    break;

                case SaveDevicePromptState.PromptForCanceled:
                case SaveDevicePromptState.PromptForDisconnected:
                    state = SaveDevicePromptState.None;
                    Guide.BeginShowMessageBox(Player, "Reselect Storage Device?",
                        "No storage device is selected. Would you like to select one?",
                        new string[] { "Yes. Select new device.", "No. Continue without device." },
                        0, MessageBoxIcon.Warning, ReselectPromptCallback, null);
                    break;

                case SaveDevicePromptState.ForceCanceledReselection:
                case SaveDevicePromptState.ForceDisconnectedReselection:
                    state = SaveDevicePromptState.None;
                    Guide.BeginShowMessageBox(Player, "Storage Device Required",
                        "A storage device is required to continue. Please select a storage device.",
                        new string[] { "Ok" }, 0, MessageBoxIcon.Warning, ForceReselectCallback, null);
                    break;
            }
        }

        void StorageDeviceSelectorCallback(IAsyncResult result)
        {
            storageDevice = Guide.EndShowStorageDeviceSelector(result);

            if (HasValidStorageDevice)
            {
                deviceWasConnected = true;
                if (DeviceSelected != null)
                    DeviceSelected(this, EventArgs.Empty);
            }
            else
            {
                SaveDeviceEventArgs args = new SaveDeviceEventArgs();
                PrepareEventArgs(args);
                if (DeviceSelectorCanceled != null)
                    DeviceSelectorCanceled(this, args);

                state = NextState(args.Response, SaveDevicePromptState.PromptForCanceled,
                                  SaveDevicePromptState.ForceCanceledReselection);
            }
        }

        /// <summary>
        /// Only the first button asks for the selector again.
        /// </summary>
        void ReselectPromptCallback(IAsyncResult result)
        {
            int? choice = Guide.EndShowMessageBox(result);
            if (choice.HasValue && choice.Value == 0)
                state = SaveDevicePromptState.ShowSelector;
        }

        /// <summary>
        /// Whatever the answer, the selector is shown again.
        /// </summary>
        void ForceReselectCallback(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
            state = SaveDevicePromptState.ShowSelector;
        }

        static SaveDevicePromptState NextState(SaveDeviceEventResponse response,
            SaveDevicePromptState prompt, SaveDevicePromptState force)
        {
            switch (response)
            {
                case SaveDeviceEventResponse.Prompt:
                    return prompt;
                case SaveDeviceEventResponse.Force:
                    return force;
                default:
                    return SaveDevicePromptState.None;
            }
        }

        #endregion

        #region Files

        /// <summary>
        /// Full path of a file in this device's container; the container folder is opened for it.
        /// </summary>
        string GetFilePath(string fileName)
        {
            if (!HasValidStorageDevice)
                throw new InvalidOperationException("No storage device is selected.");

            using (StorageContainer container = storageDevice.OpenContainer(storageContainerName))
            {
                return Path.Combine(container.Path, fileName);
            }
        }

        public bool Save(string fileName, SaveAction saveAction)
        {
            using (StreamWriter writer = new StreamWriter(File.Create(GetFilePath(fileName))))
            {
                saveAction(writer);
            }
            return true;
        }

        public bool Load(string fileName, LoadAction loadAction)
        {
            string path = GetFilePath(fileName);
            if (!File.Exists(path))
                return false;

            using (StreamReader reader = new StreamReader(File.OpenRead(path)))
            {
                loadAction(reader);
            }
            return true;
        }

        public bool Delete(string fileName)
        {
            string path = GetFilePath(fileName);
            if (!File.Exists(path))
                return false;

            File.Delete(path);
            return true;
        }

        public bool FileExists(string fileName)
        {
            return File.Exists(GetFilePath(fileName));
        }

        #endregion
    }
}
