// Stands in for Microsoft.Xna.Framework.Storage.StorageContainer (XNA 3.1), which MonoGame lacks:
// an open container is a real folder on the local disk.
using System;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// An open container. Its files are read and written in the folder Path names.
    /// </summary>
    public sealed class StorageContainer : IDisposable
    {
        readonly string path;
        bool isDisposed;

        internal StorageContainer(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The folder of the container. Not available once the container is disposed.
        /// </summary>
        public string Path
        {
            get
            {
                if (isDisposed)
                    throw new ObjectDisposedException("StorageContainer");

                return path;
            }
        }

        /// <summary>
        /// Closes the container. Files are written straight to the folder, so nothing is left
        /// to commit.
        /// </summary>
        public void Dispose()
        {
            isDisposed = true;
        }
    }
}
