using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareTransport
{
    /// <summary>
    /// Interface to a instrument service connection.
    /// </summary>
    public interface IFirmwareTransport : IDisposable
    {
        /// <summary>
        /// True if there is a connection to instrument service.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// The instrument service name.
        /// </summary>
        string ServerName { get; }

        /// <summary>
        /// Connect to the instrument service.
        /// </summary>
        /// <param name="timeoutMs">The timeout in ms.</param>
        /// <param name="cancellationToken">Token to terminate this function.</param>
        Task<FirmwareTransportErrorResponse> ConnectAsync(int timeoutMs,
                                                          CancellationToken cancellationToken);

        /// <summary>
        /// Write a character message to the instrument service.
        /// </summary>
        /// <param name="bytes">The message to send.</param>
        /// <param name="offset">The starting offset into the buffer.</param>
        /// <param name="length">The length to send.</param>
        /// <param name="timeoutMs">The timeout in ms.</param>
        /// <param name="cancellationToken">Token to terminate this function.</param>
        Task<FirmwareTransportErrorResponse> WriteAsync(IImmutableList<byte> bytes,
                                                        int offset,
                                                        int length,
                                                        int timeoutMs, 
                                                        CancellationToken cancellationToken);

        /// <summary>
        /// Write a character message to the instrument service.
        /// </summary>
        /// <param name="bytes">The message to send.</param>
        /// <param name="timeoutMs">The timeout in ms.</param>
        /// <param name="cancellationToken">Token to terminate this function.</param>
        Task<FirmwareTransportErrorResponse> WriteAsync(IImmutableList<byte> bytes,
                                                        int timeoutMs, 
                                                        CancellationToken cancellationToken);

        /// <summary>
        /// Read character message from the instrument service.
        /// </summary>
        /// <param name="numberOfBytesToRead">The number of bytes to read</param>
        /// <param name="timeoutMs">The timeout in ms.</param>
        /// <param name="cancellationToken">Token to terminate this function.</param>
        Task<FirmwareTransportDataResponse<IImmutableList<byte>>> ReadAsync(int numberOfBytesToRead,
                                                                            int timeoutMs, 
                                                                            CancellationToken cancellationToken);

        /// <summary>
        /// Disconnect from the instrument service.
        /// </summary>
        /// <param name="timeoutMs">The timeout in ms.</param>
        /// <param name="cancellationToken">Token to terminate this function.</param>
        Task<FirmwareTransportErrorResponse> DisconnectAsync(int timeoutMs,
                                                             CancellationToken cancellationToken);
    }
}
