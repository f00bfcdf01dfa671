using System.IO;
using System.Security.AccessControl;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public class FileInfoWrapper : IFileInfoWrapper
    {
        private readonly FileInfo _wrappedFileInfo;

        // Constructor takes a FileInfo - wraps it
        public FileInfoWrapper(FileInfo fileInfo)
        {
            // A null FileInfo is accepted here and fails later, on first member access.
            _wrappedFileInfo = fileInfo;
        }

        // All properties map directly to underlying FileInfo
        public string FullName => _wrappedFileInfo.FullName;
        /// <summary>
        /// FileInfo caches its state, so Length and Exists may be stale until Refresh is called.
        /// </summary>
        public long Length => _wrappedFileInfo.Length;
        public string DirectoryName => _wrappedFileInfo.DirectoryName;
        public string Name => _wrappedFileInfo.Name;
        public bool Exists => _wrappedFileInfo.Exists;

        public void MoveTo(string finalFilePath)
        {
            _wrappedFileInfo.MoveTo(finalFilePath);
        }

        /// <summary>
        /// Open the file.
        /// </summary>
        /// <param name="mode">File mode.</param>
        /// <param name="access">File accession.</param>
        /// <param name="share">File shared access.</param>
        /// <returns>File Stream.</returns>
        public Stream Open(FileMode mode, FileAccess access, FileShare share)
        {
            return _wrappedFileInfo.Open(mode, access, share);
        }

        /// <summary>
        /// Opens file for write nly access.
        /// </summary>
        /// <returns>Stream.</returns>
        public Stream OpenWrite()
        {
            return _wrappedFileInfo.OpenWrite();
        }
       
        public void Append(Stream incomingStream)
        {
            // AppendData rights open the file for appending only; the file must already exist.
            // The stream starts at the end, so the incoming bytes go after the existing content
            // also where the rights alone do not move writes there (Mono writes from the start).
            using (FileStream openStream = new FileStream(_wrappedFileInfo.FullName, FileMode.Open,
                FileSystemRights.AppendData, FileShare.Read, 4096, FileOptions.None))
            {
                openStream.Seek(0, SeekOrigin.End);
                // Copies from the incoming stream's current position to its end.
                incomingStream.CopyTo(openStream);
            }
        }

        /// <summary>
        /// Refreshes file info.
        /// </summary>
        public void Refresh()
        {
            _wrappedFileInfo.Refresh();
        }

        public Stream OpenReadAccessReadWriteShare()
        {
            // ReadWrite sharing lets another process keep writing while this reads.
            return _wrappedFileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }
    }
}
