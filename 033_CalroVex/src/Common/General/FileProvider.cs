/*
 * Wraps file-system calls behind IFileProvider. Each async method builds a timeout helper from its
 * millisecond budget and passes what GetRemainingTime reports down to the path-validity checks.
 * The validity checks only inspect the path text for characters the platform rejects, and the
 * existence, listing and read calls touch the disk only after a path passes. The existence,
 * listing and read methods turn every exception into a false flag with an empty result. This
 * includes the TimeoutException or OperationCanceledException from AsyncHelper.CheckTimeAndCancel,
 * so their callers see failure instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.CommonComponents.General;

namespace CalroVex.Common.General
{
    /// <summary>
    /// Interacts with the file system
    /// </summary>
    public class FileProvider : IFileProvider
    {
        /// <summary>
        /// Used to create one timeout helper per async call from that call's timeoutMs.
        /// </summary>
        private readonly ITimeoutHelperFactory _timeoutHelperFactory;

        public FileProvider(ITimeoutHelperFactory timeoutHelperFactory)
        {
            _timeoutHelperFactory = timeoutHelperFactory ?? throw new ArgumentNullException(nameof(timeoutHelperFactory));
        }

        /// <summary>
        /// The parameterless constructor wires in the default factory built on TimeProvider.
        /// </summary>
        public FileProvider() : this(new TimeoutHelperFactory(new TimeProvider()))
        {

        }

        public Stream CreateFileStream(string path, FileMode fileMode, FileAccess fileAccess, FileShare fileShare, FileOptions fileOptions)
        {
            // Uses default buffer size of 4096
            return new FileStream(path, fileMode, fileAccess, fileShare, 4096, fileOptions);
        }

        /// <summary>
        /// Plain passthrough with no validation, timeout or exception handling, so errors from
        /// Directory.EnumerateFiles reach the caller.
        /// </summary>
        public IEnumerable<string> GetFullFileNamesFromDirectoryWithSpecificSearch(string directory, string searchPattern, SearchOption searchOption)
        {
            return Directory.EnumerateFiles(directory, searchPattern, searchOption);
        }

        public async Task<(bool success, IEnumerable<string> paths)> GetFilePathsInFolderAsync(string folderPath, int timeoutMs, CancellationToken cancellationToken)
        {
            // A match-all search pattern is passed through to Directory.EnumerateFiles.
            return await GetFilePathsInFolderAsync(folderPath, "*", false, timeoutMs, cancellationToken).ConfigureAwait(false);
        }

        public async Task<(bool success, IEnumerable<string> paths)> GetFilePathsInFolderAsync(string folderPath, string searchPattern, int timeoutMs, CancellationToken cancellationToken)
        {
            return await GetFilePathsInFolderAsync(folderPath, searchPattern, false, timeoutMs, cancellationToken).ConfigureAwait(false);
        }

        public async Task<(bool success, IEnumerable<string> paths)> GetFilePathsInFolderAsync(string folderPath, bool includeSubFolders, int timeoutMs, CancellationToken cancellationToken)
        {
            return await GetFilePathsInFolderAsync(folderPath, "*", includeSubFolders, timeoutMs, cancellationToken).ConfigureAwait(false);
        }

        public async Task<(bool success, IEnumerable<string> paths)> GetFilePathsInFolderAsync(string folderPath, string searchPattern, bool includeSubFolders, int timeoutMs, CancellationToken cancellationToken)
        {
            // This helper's remaining time, taken together with the caller's token, becomes the
            // budget handed to the validity check.
            var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

            try
            {
                if (!await IsFolderPathValidAsync(folderPath, timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false))
                {
                    return (false, Enumerable.Empty<string>());
                }

                // The flag selects AllDirectories or TopDirectoryOnly; Directory.EnumerateFiles
                // yields paths as the caller iterates rather than collecting them here.
                var filePaths = Directory.EnumerateFiles(folderPath, searchPattern, includeSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);

                return (true, filePaths);
            }
            catch
            {
                // An invalid path, a timeout, a cancellation or an error while starting the
                // enumeration all give (false, empty).
                return (false, Enumerable.Empty<string>());
            }
        }

        public async Task<bool> DoesFileExistAsync(string filePath, int timeoutMs, CancellationToken cancellationToken)
        {
            var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

            try
            {
                // Null or whitespace input is rejected before the validity check runs; File.Exists
                // is false for a directory, so a folder path gives false.
                if (string.IsNullOrWhiteSpace(filePath) || !await IsFilePathValidAsync(filePath, timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false))
                {
                    return false;
                }

                return File.Exists(filePath);
            }
            catch
            {
                return false;
            }

        }

        public async Task<bool> DoesFolderExistAsync(string folderPath, int timeoutMs, CancellationToken cancellationToken)
        {
            var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

            try
            {
                if (!await IsFolderPathValidAsync(folderPath, timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false) || string.IsNullOrWhiteSpace(folderPath))
                {
                    return false;
                }

                // Directory.Exists is false for a path that names a file, so an existing file
                // gives false here.
                return Directory.Exists(folderPath);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Validates the path, checks that the file exists, then reads the whole file into memory
        /// at once. Only the flag tells a failure apart from an empty file, because both come back
        /// with an empty string.
        /// </summary>
        public async Task<(bool success, string contents)> ReadAllTextAsync(string filePath, int timeoutMs, CancellationToken cancellationToken)
        {
            var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

            try
            {
                if (!await IsFilePathValidAsync(filePath, timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false) || !File.Exists(filePath))
                {
                    return (false, string.Empty);
                }

                var fileContents = File.ReadAllText(filePath);
                return (true, fileContents);
            }
            catch
            {
                return (false, string.Empty);
            }
        }

        /// <summary>
        /// Follows the same steps as ReadAllTextAsync but wraps the bytes in an immutable list. An
        /// invalid path, a missing file, a timeout or a read error returns false with
        /// ImmutableList&lt;byte&gt;.Empty.
        /// </summary>
        public async Task<(bool success, IImmutableList<byte> data)> ReadAllBytesAsync(string filePath, int timeoutMs, CancellationToken cancellationToken)
        {
            var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

            try
            {
                if (!await IsFilePathValidAsync(filePath, timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken).ConfigureAwait(false) || !File.Exists(filePath))
                {
                    return (false, ImmutableList<byte>.Empty);
                }

                var fileContents = File.ReadAllBytes(filePath);
                return (true, ImmutableList<byte>.Create(fileContents));
            }
            catch
            {
                return (false, ImmutableList<byte>.Empty);
            }
        }

        /// <summary>
        /// Works synchronously and returns an already completed task. Because the method is not
        /// async, a timeout or cancel from CheckTimeAndCancel is thrown straight from the call
        /// instead of being stored in the returned task.
        /// </summary>
        public Task<bool> IsFolderPathValidAsync(string folderPath, int timeoutMs, CancellationToken cancellationToken)
        {
            var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

            var isFolderPathValid = IsFolderPathValid(folderPath);

            // Runs after the check, so an already expired budget still computes the result but
            // then throws TimeoutException; expiry is tested before the token, so it wins when
            // both apply.
            AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

            return Task.FromResult(isFolderPathValid);
        }

        /// <summary>
        /// Same pattern as IsFolderPathValidAsync, applied to IsFilePathValid.
        /// </summary>
        public Task<bool> IsFilePathValidAsync(string filePath, int timeoutMs, CancellationToken cancellationToken)
        {
            var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

            var isFilePathValid = IsFilePathValid(filePath);

            AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

            return Task.FromResult(isFilePathValid);
        }

        /// <summary>
        /// A check on the text alone: false for null, empty or whitespace input or for any
        /// character in Path.GetInvalidPathChars; it never looks at whether the folder exists.
        /// </summary>
        public bool IsFolderPathValid(string folderPath)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(folderPath))
                {
                    return false;
                }

                var invalidPathChars = Path.GetInvalidPathChars();

                return !folderPath.Any(x => invalidPathChars.Contains(x));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Passes only if the full path passes IsFolderPathValid, the name after the last separator
        /// is non-blank, and that name holds no character from Path.GetInvalidFileNameChars.
        /// </summary>
        public bool IsFilePathValid(string filePath)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    return false;
                }

                // Path.GetFullPath resolves relative input against the current directory and can
                // throw for malformed input, which the catch turns into false.
                var fullFilePath = Path.GetFullPath(filePath);

                if (!IsFolderPathValid(fullFilePath))
                {
                    return false;
                }

                // The name is taken from the input as given, not from the resolved path; for
                // example, a path ending in a directory separator has an empty file name and is
                // rejected.
                var dataFileName = Path.GetFileName(filePath);

                if (string.IsNullOrWhiteSpace(dataFileName))
                {
                    return false;
                }

                var invalidFileNameChars = Path.GetInvalidFileNameChars();

                return !dataFileName.Any(x => invalidFileNameChars.Contains(x));
            }
            catch
            {
                return false;
            }
        }

        public string GetFileName(string filePath)
        {
            return Path.GetFileName(filePath);
        }

        public string CreateFilePath(string fileName, string path)
        {
            return Path.Combine(fileName, path);
        }
    }
}
