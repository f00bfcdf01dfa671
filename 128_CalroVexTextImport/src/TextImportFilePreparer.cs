using System;
using System.IO;
using System.Windows.Forms;

namespace CalroVex.TextImport
{
    /// <summary>
    /// Top-level "prepare the file for import" gate. Decides whether to preload the file to memory
    /// (in which case it shows a determinate progress dialog for the duration) or skip the wrapper
    /// (small file, leave downstream as-is).
    /// Dispose releases nothing; PreLoadedContent / PreComputedDelimiter remain populated.
    /// </summary>
    internal sealed class TextImportFilePreparer : IDisposable
    {
        /// <summary>
        /// Files at or above the threshold are preloaded behind the progress dialog. Network paths
        /// use the lower limit.
        /// </summary>
        private const long NetworkThresholdBytes = 500 * 1024L;       // 500 KB
        private const long LocalThresholdBytes = 5 * 1024 * 1024L;    // 5 MB

        public string PreLoadedContent { get; private set; }
        public string PreComputedDelimiter { get; private set; }
        public bool Canceled { get; private set; }

        private TextImportFilePreparer() { }

        public static TextImportFilePreparer Prepare(string sourcePath, IWin32Window owner)
        {
            var p = new TextImportFilePreparer();
            // An empty path, a missing file or a failed stat returns all-null properties with
            // Canceled false, so downstream reads the file itself.
            if (string.IsNullOrEmpty(sourcePath))
                return p;

            long totalBytes;
            bool networkPath;
            long threshold;

            try
            {
                var info = new FileInfo(sourcePath);
                if (!info.Exists)
                    return p;
                totalBytes = info.Length;
                networkPath = IsNetworkPath(sourcePath);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("TextImportFilePreparer.Prepare: could not stat file '" + sourcePath + "': " + ex?.ToString());
                return p;
            }

            threshold = networkPath ? NetworkThresholdBytes : LocalThresholdBytes;
            // The comparison is strict, so a local file of exactly 5,242,880 bytes is preloaded.
            if (totalBytes < threshold)
                return p;  // small file: leave downstream to read on demand

            try
            {
                var result = FileLoadProgressDialog.TryLoadAndScan(
                    owner,
                    sourcePath,
                    totalBytes,
                    scan: (text, ct) =>
                    {
                        // Compute delimiter off the UI thread; cancellation propagates as
                        // OperationCanceledException to RunAsync's catch.
                        TextLoadUI.DetermineDelimiterFromContent(text, out var d, ct);
                        // The text is returned unchanged. Only the delimiter is computed here.
                        return Tuple.Create(text, d);
                    },
                    out var content,
                    out var delimiter,
                    out var error);

                switch (result)
                {
                    case DialogResult.OK:
                        p.PreLoadedContent = content;
                        p.PreComputedDelimiter = delimiter;
                        break;
                    // Canceled is set only when the user cancels. Errors leave everything null so
                    // the import falls back to a direct read.
                    case DialogResult.Cancel:
                        p.Canceled = true;
                        break;
                    default:
                        // Abort or unexpected: log and fall back to letting downstream read the file itself.
                        if (error != null)
                            System.Diagnostics.Trace.WriteLine("Text import preload failed, falling back to direct read: " + error?.ToString());
                        else
                            System.Diagnostics.Trace.WriteLine("Text import preload returned unexpected result: " + result.ToString());
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("TextImportFilePreparer.Prepare: dialog threw, falling back to direct read: " + ex?.ToString());
            }

            return p;
        }

        private static bool IsNetworkPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;

            // UNC path: \\server\share\... (but not the \\?\ long-path prefix)
            if (path.StartsWith(@"\\", StringComparison.Ordinal)
                && !path.StartsWith(@"\\?\", StringComparison.Ordinal))
                return true;

            try
            {
                string root = Path.GetPathRoot(path);
                // Only roots with a drive letter, such as "C:\", are queried. Relative and other
                // paths count as local.
                if (string.IsNullOrEmpty(root) || root.Length < 2 || root[1] != ':')
                    return false;

                var drive = new DriveInfo(root);
                return drive.DriveType == DriveType.Network;
            }
            catch
            {
                // Any failure querying the drive counts as local, so the larger threshold applies.
                return false;
            }
        }

        public void Dispose()
        {
            // Content / delimiter remain available after dispose; nothing to release here.
        }
    }
}
