using System;
using System.IO;

namespace CalroVex.Utils
{
    /// <summary>
    /// Checks on file paths.
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// True when the path ends with the extension (compared without regard to case).
        /// </summary>
        public static bool FilePathHasMatchingExtension(string filePath, string extension)
        {
            if (string.IsNullOrWhiteSpace(filePath) || string.IsNullOrEmpty(extension))
            {
                return false;
            }

            return string.Equals(Path.GetExtension(filePath), extension, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when the path ends with the extension and the file exists.
        /// </summary>
        public static bool FilePathHasMatchingExtensionAndFileExists(string filePath, string extension)
        {
            return FilePathHasMatchingExtension(filePath, extension) && File.Exists(filePath);
        }

        /// <summary>
        /// Removes the characters a file name may not hold, and any "..". With filePath the
        /// backslash and colon are kept, so a full path keeps its drive and folders.
        /// </summary>
        public static string RemoveInvalidPathChars(string inString, bool filePath = false)
        {
            var outString = inString;
            foreach (var invalidChar in Path.GetInvalidFileNameChars())
            {
                if (!filePath || (invalidChar != '\\' && invalidChar != ':'))
                {
                    outString = outString.Replace(invalidChar.ToString(), "");
                }
            }
            return outString.Replace("..", "");
        }

        /// <summary>
        /// Copies a file saved to a temporary place over the target file; returns false when the
        /// copy fails, or with throwOnFailure lets the failure's exception through.
        /// </summary>
        public static bool CopyTemporarySavedFileToTarget(string temporaryFile, string targetFile, bool throwOnFailure = false)
        {
            try
            {
                File.Copy(temporaryFile, targetFile, true);
                return true;
            }
            catch (Exception) when (!throwOnFailure)
            {
                return false;
            }
        }

        /// <summary>
        /// Makes sure the folder of the file exists, creating it when needed. On failure returns
        /// false with the exception's message and the folder path.
        /// </summary>
        public static bool AssurePathIsCreated(string filePath, ref string exceptMessage, ref string uriString)
        {
            string directory = null;
            try
            {
                directory = Path.GetDirectoryName(Path.GetFullPath(filePath));
                Directory.CreateDirectory(directory);
                return true;
            }
            catch (Exception e)
            {
                exceptMessage = e.Message;
                uriString = directory ?? filePath;
                return false;
            }
        }

        /// <summary>
        /// Free space a run file's drive must have for the run to start (10 MB).
        /// </summary>
        private const long RunFileMinimumFreeDiskSpace = 10L * 1024 * 1024;

        /// <summary>
        /// Checks that a run's file can be written where it is to be saved: its folder exists or
        /// can be created, its drive has free space, and a file can be written in the folder.
        /// On failure returns false with the notification number and the message (naming the
        /// folder) to show.
        /// </summary>
        public static bool CheckRunFileLocation(string fileName, out ushort notificationNumber, out string prompt)
        {
            notificationNumber = 0;
            prompt = string.Empty;

            string directory = Path.GetDirectoryName(Path.GetFullPath(fileName));

            try
            {
                Directory.CreateDirectory(directory);
            }
            catch (Exception)
            {
                notificationNumber = Properties.NotificationNumber.NotifyFailCreateDirectory;
                prompt = string.Format(Properties.Resources.CheckRunFileCouldNotCreateDirectory, directory);
                return false;
            }

            long freeSpace;
            try
            {
                freeSpace = new DriveInfo(Path.GetPathRoot(directory)).AvailableFreeSpace;
            }
            catch (Exception)
            {
                // A drive whose space cannot be read (a network share) is checked by the write below.
                freeSpace = long.MaxValue;
            }
            if (freeSpace < RunFileMinimumFreeDiskSpace)
            {
                notificationNumber = Properties.NotificationNumber.NotifyFailNotEnoughDiskSpace;
                prompt = Properties.Resources.CheckRunFileNotEnoughDiskSpace;
                return false;
            }

            string testFile = Path.Combine(directory, Path.GetRandomFileName());
            try
            {
                File.WriteAllBytes(testFile, new byte[1]);
                File.Delete(testFile);
            }
            catch (Exception)
            {
                notificationNumber = Properties.NotificationNumber.NotifyFailCannotWiteFile;
                prompt = string.Format(Properties.Resources.CheckRunFileCannotWriteFile, directory);
                return false;
            }

            return true;
        }
    }
}
