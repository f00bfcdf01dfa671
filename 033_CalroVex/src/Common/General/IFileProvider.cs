using Immutable2;

namespace CalroVex.Common.General;

/// <summary>
/// All file operations should be done by this interface as opposed to System.IO classes directly.
/// This provides the benefit of becoming asynchronous in case there are issues with a file operation stalling our software.
/// </summary>
public interface IFileProvider
{
    /// <summary>
    /// Use this instead of opening a System.IO.FileStream directly, so file access stays behind the
    /// provider.
    /// </summary>
    System.IO.Stream CreateFileStream(string path, System.IO.FileMode fileMode,
        System.IO.FileAccess fileAccess, System.IO.FileShare fileShare,
        System.IO.FileOptions fileOptions);

    /// <summary>
    /// May throw exceptions from underlying .NET method.
    /// </summary>
    System.Collections.Generic.IEnumerable<string> GetFullFileNamesFromDirectoryWithSpecificSearch(string directory, string searchPattern,
        System.IO.SearchOption searchOption);

    /// <summary>
    /// The async lookups take a timeout in milliseconds and a cancellation token. A false success
    /// flag means the paths are not usable.
    /// </summary>
    System.Threading.Tasks.Task<(bool success, System.Collections.Generic.IEnumerable<string> paths)> GetFilePathsInFolderAsync(string folderPath,
        int timeoutMs, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<(bool success, System.Collections.Generic.IEnumerable<string> paths)> GetFilePathsInFolderAsync(string folderPath, string searchPattern,
        int timeoutMs, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// The includeSubFolders flag chooses whether the search goes into subfolders or stays at the
    /// top level.
    /// </summary>
    System.Threading.Tasks.Task<(bool success, System.Collections.Generic.IEnumerable<string> paths)> GetFilePathsInFolderAsync(string folderPath, bool includeSubFolders,
        int timeoutMs, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<(bool success, System.Collections.Generic.IEnumerable<string> paths)> GetFilePathsInFolderAsync(string folderPath, string searchPattern,
        bool includeSubFolders, int timeoutMs, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// The caller gets only a bool back, so a timeout cannot be told apart from a file that does
    /// not exist.
    /// </summary>
    System.Threading.Tasks.Task<bool> DoesFileExistAsync(string filePath,
        int timeoutMs, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<bool> DoesFolderExistAsync(string folderPath,
        int timeoutMs, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<(bool success, string contents)> ReadAllTextAsync(string filePath,
        int timeoutMs, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// On success the file content arrives as an immutable byte list.
    /// </summary>
    System.Threading.Tasks.Task<(bool success, IImmutableList<byte> data)> ReadAllBytesAsync(string filePath,
        int timeoutMs, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// These async forms check the same path formats as the synchronous ones but can give up when
    /// the timeout passes.
    /// </summary>
    System.Threading.Tasks.Task<bool> IsFolderPathValidAsync(string folderPath, int timeoutMs, System.Threading.CancellationToken cancellationToken);
    System.Threading.Tasks.Task<bool> IsFilePathValidAsync(string filePath, int timeoutMs, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// Verify that a folder path has correct format.
    /// </summary>
    /// <param name="folderPath">Dirty input path that may have bad format.</param>
    /// <returns><c>true</c> if <c>folderPath</c> has correct format, otherwise <c>false</c>.</returns>
    bool IsFolderPathValid(string folderPath);

    /// <summary>
    /// Verify that a file path has correct format.
    /// </summary>
    /// <param name="filePath">Dirty input path that may have bad format.</param>
    /// <returns><c>true</c> if <c>filePath</c> has correct format, otherwise <c>false</c>.</returns>
    bool IsFilePathValid(string filePath);

    string GetFileName(string filePath);
    /// <summary>
    /// The fileName comes first and the folder second.
    /// </summary>
    string CreateFilePath(string fileName, string Path);
}
