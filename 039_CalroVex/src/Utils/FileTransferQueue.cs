using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace CalroVex.Utils
{
    /// <summary>
    /// Hands a payload folder to a transfer queue folder (such as a LIMS pick-up folder) so that a
    /// reader never sees it half written: the payload is written into a hidden staging folder
    /// beside the queue entries and only then renamed to its final, unique name.
    /// </summary>
    public static class FileTransferQueue
    {
        private const string StagingPrefix = "~";
        private const int MaxNameAttempts = 1000;

        /// <summary>
        /// Writes one payload into the queue folder topFolderPath. writePayload receives the folder
        /// to write into. On failure the error is given in enqueueException, the staging folder is
        /// removed, and a failure of that removal is given in cleanupException; false is returned.
        /// </summary>
        public static bool Enqueue(Action<string, CancellationToken> writePayload, string topFolderPath, out Exception enqueueException, out Exception cleanupException)
        {
            enqueueException = null;
            cleanupException = null;
            string stagingPath = null;

            try
            {
                try
                {
                    Directory.CreateDirectory(topFolderPath);
                }
                catch (Exception ex)
                {
                    throw new IOException(string.Format(Properties.Resources.FileTransferQueueFailedToCreateFolder, topFolderPath), ex);
                }

                string baseName = DateTime.Now.ToString("yyyyMMdd_HHmmss_fff", CultureInfo.InvariantCulture);
                string finalPath = FindUniqueFolder(topFolderPath, baseName, string.Empty);
                stagingPath = FindUniqueFolder(topFolderPath, baseName, StagingPrefix);

                try
                {
                    Directory.CreateDirectory(stagingPath);
                }
                catch (Exception ex)
                {
                    throw new IOException(string.Format(Properties.Resources.FileTransferQueueFailedToCreateFolder, stagingPath), ex);
                }

                writePayload(stagingPath, CancellationToken.None);

                Directory.Move(stagingPath, finalPath);
                stagingPath = null;
                return true;
            }
            catch (Exception ex)
            {
                enqueueException = ex;
                if (stagingPath != null && Directory.Exists(stagingPath))
                {
                    try
                    {
                        Directory.Delete(stagingPath, true);
                    }
                    catch (Exception cleanupEx)
                    {
                        cleanupException = cleanupEx;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// A path under folder named prefix + baseName, with "_n" added when that name is taken.
        /// </summary>
        private static string FindUniqueFolder(string folder, string baseName, string prefix)
        {
            for (int i = 0; i < MaxNameAttempts; i++)
            {
                string name = i == 0 ? baseName : baseName + "_" + i.ToString(CultureInfo.InvariantCulture);
                string path = Path.Combine(folder, prefix + name);
                string finalPath = Path.Combine(folder, name);
                if (!Directory.Exists(path) && !File.Exists(path) && !Directory.Exists(finalPath))
                    return path;
            }
            throw new IOException(string.Format(Properties.Resources.FileTransferQueueFailedToFindUniqueFolderName, Path.Combine(folder, baseName)));
        }
    }
}
