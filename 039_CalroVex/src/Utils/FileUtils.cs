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
    }
}
