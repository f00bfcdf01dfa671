using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using CalroVex.Rheology.ARES.TartDBWrapperG3.AresFileClient;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    /// <summary>
    /// Defines an interface for a Tart Data Stream Reader.
    /// </summary>
    public interface ITartDataStreamReader: IDisposable
    {
        /// <summary>
        /// Read from the underlying byte source.
        /// </summary>
        /// <param name="dataOffset"></param>
        /// <param name="buffer"></param>
        /// <param name="bufferOffset"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        (bool cancelled, int bytesRead) Read(long dataOffset, byte[] buffer, int bufferOffset, CancellationToken cancellationToken);

        /// <summary>
        /// Get the file size of the file.
        /// </summary>
        /// <returns></returns>
        ulong GetFileSize();
    }
}
