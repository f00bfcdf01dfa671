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
    }
}
