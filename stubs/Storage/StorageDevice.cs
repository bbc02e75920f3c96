// Stands in for Microsoft.Xna.Framework.Storage.StorageDevice (XNA 3.1), which MonoGame lacks:
// the one local device, whose containers are folders under a root folder on this machine.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// The local disk, as the one storage device. Guide.EndShowStorageDeviceSelector gives it.
    /// </summary>
    public sealed class StorageDevice
    {
        /// <summary>
        /// The folder that holds one folder per container: the user's local application data
        /// folder, which on Linux is XDG_DATA_HOME where that is set.
        /// </summary>
        static string rootDirectory = Environment.GetFolderPath(
            Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);

        internal StorageDevice()
        {
        }

        /// <summary>
        /// True while the drive that holds the root folder is ready.
        /// </summary>
        public bool IsConnected
        {
            get { return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(rootDirectory))).IsReady; }
        }

        /// <summary>
        /// Opens the container of that name: a folder under the root folder, created if missing.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            string path = Path.Combine(rootDirectory, titleName);
            Directory.CreateDirectory(path);

            return new StorageContainer(path);
        }
    }
}
