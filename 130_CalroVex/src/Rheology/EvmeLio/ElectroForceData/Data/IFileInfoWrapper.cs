/*
 * Abstracts a single file: its name, directory, length and existence, plus refreshing, moving,
 * opening streams with a chosen mode, access and share, and appending from another stream.
 */
using System.IO;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public interface IFileInfoWrapper
    {
        string FullName { get; }
        long Length { get; }
        string DirectoryName { get; }
        string Name { get; }

        bool Exists { get; }

        void Refresh();

        void MoveTo(string finalFilePath);

        Stream Open(FileMode mode, FileAccess access, FileShare share);

        Stream OpenReadAccessReadWriteShare();

        Stream OpenWrite();

        void Append(Stream incomingStream);
    }
}
