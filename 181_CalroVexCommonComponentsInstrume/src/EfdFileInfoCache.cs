/*
 * Read-only record of one ElectroForce file system entry together with its parent directory, a
 * sub-point pattern and a date stamp.
 */
using System;
using System.IO;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    internal class EfdFileInfoCache
    {
        /// <summary>
        /// Every argument is required and a null one throws ArgumentNullException, so each property
        /// is non-null once the object exists.
        /// </summary>
        public EfdFileInfoCache(string parentDirectory, string subPattern, string dateStamp, FileSystemInfo fileInfo)
        {
            ParentDirectory = parentDirectory ?? throw new ArgumentNullException(nameof(parentDirectory));
            SubPointPattern = subPattern ?? throw new ArgumentNullException(nameof(subPattern));
            DateStamp = dateStamp ?? throw new ArgumentNullException(nameof(dateStamp));
            FileInfo = fileInfo ?? throw new ArgumentNullException(nameof(fileInfo));
        }

        public string ParentDirectory { get; }

        public string SubPointPattern { get; }

        public string DateStamp { get; }

        public FileSystemInfo FileInfo { get; }
    }
}
