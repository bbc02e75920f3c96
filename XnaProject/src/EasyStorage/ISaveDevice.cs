using System;
using System.Linq;
using System.IO;

namespace EasyStorage
{
    /// <summary>
    /// The writer and reader are given to the caller's delegate, which does the actual reading or
    /// writing.
    /// </summary>
    public delegate void SaveAction(StreamWriter writer);
    public delegate void LoadAction(StreamReader reader);

    public interface ISaveDevice
    {
        /// <summary>
        /// Saves to the file - fileName - the contents of the actions in the
        /// save action delegate
        /// </summary>
        /// <param name="fileName">Only pass the filename, no path (using save
        /// directory specified on each platform)</param>
        /// <param name="saveAction">Delegate refernce to an anonymous or normal
        /// function that saves data to a file</param>
        bool Save(String fileName, SaveAction saveAction);

        /// <summary>
        /// Loads the file - fileName - and the methods defined in the load 
        /// action delegate.
        /// </summary>
        /// <param name="fileName">Only pass the filename, no path (using save
        /// directory specified on each platform)</param>
        /// <param name="loadAction">Delegate reference to an anonymous or 
        /// normal function that loads data from a file</param>
        bool Load(String fileName, LoadAction loadAction);

        /// <summary>
        /// Deletes the given filename from the storage device
        /// </summary>
        /// <param name="fileName">Only pass the filename, no path (using save
        /// directory specified on each platform)</param>
        bool Delete(String fileName);

        /// <summary>
        /// Checks to see if the fileName already exists on the disk
        /// </summary>
        /// <param name="fileName">Only pass the filename, no path (using save
        /// directory specified on each platform)</param>
        bool FileExists(String fileName);
    }
}
