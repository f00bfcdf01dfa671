using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareTransport
{
    /// <summary>
    /// Transport connection class to the firmware process. This is for secure transport using SSL.
    /// </summary>
    /// <remarks>
    /// This class is thread safe. IT also calls lock the SSL stream while sending and 
    /// receiving data.
    /// </remarks>
    public sealed class FirmwareSSLTransport : IFirmwareTransport
    {
        /// <summary>
        /// The default timeout in ms.
        /// </summary>
        public const int DEFAULT_TIMEOUT = 1000;
        /// <summary>
        /// The maximum retry count for reading from the SSL connection.
        /// </summary>
        /// <remarks>
        /// Even when a socket connection shows connected, read seems to return 0 bytes sometimes.
        /// Retry for a SSL connection.
        /// </remarks>
        public const int MAX_RETRY_COUNT = 3;
        /// <summary>
        /// The delay between each attempt to read from the connection in ms.
        /// </summary>
        public const int RETRY_DELAY_MS = 1000;

        /// <summary>
        /// Construct a new firmware transport instance.
        /// </summary>
        /// <param name="timeoutHelperFactory">The factory that will generate <see cref="ITimeoutHelper"/>.</param>
        public FirmwareSSLTransport(ITimeoutHelperFactory timeoutHelperFactory)
        {
            _timeoutHelperFactory = timeoutHelperFactory ?? throw new ArgumentNullException(nameof(timeoutHelperFactory));
            _lockSemaphore = new SemaphoreSlim(1, 1);
        }

        /// <inheritdoc/>
        public bool IsConnected
        {
            get
            {
                bool lockTaken = false;
                try
                {
                    lockTaken = _lockSemaphore.Wait(DEFAULT_TIMEOUT);
                    return IsConnectedUnsafe;
                }
                finally
                {
                    if (lockTaken)
                        _lockSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// The unsafe version of the <see cref="IsConnected"/> method.
        /// </summary>
        /// <remarks>
        /// Caller needs to lock the _lockSemaphore before calling this method.
        /// </remarks>
        private bool IsConnectedUnsafe { get => _tcpClient?.Connected ?? false; }

        /// <summary>
        /// Set the service server connection options.
        /// </summary>
        /// <param name="connectionOptions">The connection options to use when connecting to the service server.</param>
        /// <returns>The response describing success or the error that prevented the options from being set.</returns>
        public FirmwareTransportErrorResponse SetConnectOptions(FirmwareSSLTransportOptions? connectionOptions)
        {
            bool lockTaken = false;
            try
            {
                lockTaken = _lockSemaphore.Wait(DEFAULT_TIMEOUT);
                if (!lockTaken)
                {
                    return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Timeout,
                                                              $"Could not acquire the lock {nameof(_lockSemaphore)} in {DEFAULT_TIMEOUT} ms.");
                }
                FirmwareTransportErrorResponse response = ValidateConnectionOptions(connectionOptions!);
                if (!response.Ok)
                {
                    ServerName = string.Empty;
                    return response;
                }

                // The connection options are valid.
                // Generate the server name.
                ServerName = string.Format(CultureInfo.InvariantCulture, "{0}:{1}",
                                           connectionOptions!.IPAddress.ToString(), connectionOptions.PortNumber);
                _connectionOptions = connectionOptions;
                return FirmwareTransportErrorResponse.SUCCESS;
            }
            finally
            {
                if (lockTaken)
                    _lockSemaphore.Release();
            }
        }

        public static FirmwareTransportErrorResponse ValidateConnectionOptions(FirmwareSSLTransportOptions connectionOptions)
        {
            if (connectionOptions is null)
            {
                return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.InvalidOptions,
                                                          "specified connection options are null.");
            }
            if (connectionOptions.IPAddress == null)
            {
                return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.InvalidOptions,
                                                          "specified IP Address is null.");
            }
            return FirmwareTransportErrorResponse.SUCCESS;
        }

        /// <inheritdoc/>
        public async Task<FirmwareTransportErrorResponse> ConnectAsync(int timeoutMs, CancellationToken cancellationToken)
        {
            TcpClient tcpClient;

            // Create the timeout helper for the duration of this function.
            ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

            try
            {
                // Acquire the lock.
                if (await _lockSemaphore.WaitAsync(timeoutHelper.GetRemainingTime(), cancellationToken).ConfigureAwait(false))
                    // We will need to release the lock on all execution path.
                    // We have the lock
                    // Now do the operations while the lock is protecting.
                    try
                    {
                        // If already connected, return error indicating the connection is already connected.
                        if (IsConnectedUnsafe)
                        {
                            return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.AlreadyConnected);
                        }

                        // If the connection options are not set, return error indicating they are not set.
                        if (_connectionOptions is null)
                        {
                            return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.InvalidOptions,
                                                                      "Connection options need to be set before ConnectAsync can be called.");
                        }

                        // Create a TCP connection using the address and port number.
                        tcpClient = new TcpClient();

                        
                        int connectTimeoutMS = timeoutHelper.GetRemainingTime();
                        try
                        {
                            await AsyncHelper.RunWithTimeoutAsync(ct => tcpClient.ConnectAsync(_connectionOptions.IPAddress, _connectionOptions.PortNumber),
                                                                  connectTimeoutMS,
                                                                  cancellationToken).ConfigureAwait(false);
                        }
                        catch (TimeoutException timeoutException)
                        {
                            tcpClient.Dispose();
                            return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Timeout, $"{timeoutException}");
                        }
                        catch (OperationCanceledException operationCanceledException)
                        {
                            tcpClient.Dispose();
                            return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Cancelled, $"{operationCanceledException}");
                        }
                        catch (Exception exception)
                        {
                            tcpClient.Dispose();
                            return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Exception, $"{exception}");
                        }
                        

                        // Create an SSL stream.
                        SslStream sslStream = new SslStream(tcpClient.GetStream(),
                                                            leaveInnerStreamOpen: false,
                                                            userCertificateValidationCallback: (sender, certificate, chain, sslPolicyErrors) =>
                                                                !_connectionOptions.ValidateServerCertificate ||
                                                                ValidateServerCertificate(sender, certificate, chain, sslPolicyErrors),
                                                            userCertificateSelectionCallback: null);

                        // Authenticate as a client.
                        try
                        {
                            await AsyncHelper.RunWithTimeoutAsync(ct => sslStream.AuthenticateAsClientAsync(_connectionOptions.IPAddress.ToString()),
                                                                  timeoutHelper.GetRemainingTime(),
                                                                  cancellationToken).ConfigureAwait(false);

                        }
                        catch (AuthenticationException)
                        {
                            //This can occur when the remote party goes away and the TCP connection fails while we are attempting to perform the SSL handshake).
                            // Return connection failure.
                            sslStream.Dispose();
                            tcpClient.Dispose();
                            return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Faulted,
                                                                      "Connection attempt failed.");
                        }
                        catch (Exception exception)
                        {
                            // Dispose and return error.
                            sslStream.Dispose();
                            tcpClient.Dispose();
                            return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Exception,
                                                                      $"{exception}");
                        }
                        if (timeoutHelper.TimeHasExpired())
                        {
                            // Return error.
                            // Dispose the SSL stream and TCP client.
                            sslStream.Dispose();
                            tcpClient.Dispose();
                            return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Timeout,
                                                                      $"Connection attempt timeout after {connectTimeoutMS} ms.");
                        }

                        // Connection all good.
                        // Store the TCP client and SSL stream for reading and writing later.
                        _tcpClient = tcpClient;
                        _sslStream = sslStream;

                        //Return success
                        return FirmwareTransportErrorResponse.SUCCESS;
                    }
                    finally
                    {
                        _lockSemaphore.Release();
                    }
                else
                    return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Timeout,
                                                              $"Could not acquire the lock {nameof(_lockSemaphore)} in {timeoutMs} ms.");
            }
            catch (Exception exception)
            {
                return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Exception, $"{exception}");
            }
        }

        /// <inheritdoc/>
        public Task<FirmwareTransportErrorResponse> DisconnectAsync(int timeoutMs, CancellationToken cancellationToken)
        {
            ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);
            return Task.Run(async () =>
            {
                try
                {
                    // Acquire the lock.
                    if (await _lockSemaphore.WaitAsync(timeoutHelper.GetRemainingTime(), cancellationToken).ConfigureAwait(false))
                        // We will need to release the lock on all execution path.
                        // We have the lock
                        // Now do the operations while the lock is protecting.
                        try
                        {
                            // If not connected, return error indicating the connection is not connected.
                            if (!IsConnectedUnsafe)
                            {
                                return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.NotConnected);
                            }

                            // If the connection options are not set, return error indicating they are not set.
                            if (_connectionOptions is null)
                            {
                                return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.InvalidOptions,
                                                                          "Connection options need to be set before ConnectAsync can be called.");
                            }

                            int connectTimeoutMS = timeoutHelper.GetRemainingTime();
                            try
                            {
                                await AsyncHelper.RunWithTimeoutAsync(ct =>
                                                                      {
                                                                          _tcpClient.Close();
                                                                          _tcpClient.Dispose();
                                                                          _sslStream.Dispose();
                                                                      },
                                                                       connectTimeoutMS,
                                                                       cancellationToken).ConfigureAwait(false);
                            }
                            catch (TimeoutException timeoutException)
                            {
                                return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Timeout, $"{timeoutException}");
                            }
                            catch (OperationCanceledException operationCanceledException)
                            {
                                return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Cancelled, $"{operationCanceledException}");
                            }
                            if (timeoutHelper.TimeHasExpired())
                            {
                                return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Timeout,
                                                                          $"Disconnection attempt timeout after {connectTimeoutMS} ms.");
                            }

                            //Return success
                            return FirmwareTransportErrorResponse.SUCCESS;
                        }
                        finally
                        {
                            _lockSemaphore.Release();
                        }
                    else
                        return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Timeout,
                                                                  $"Could not acquire the lock {nameof(_lockSemaphore)} in {timeoutMs} ms.");
                }
                catch (Exception exception)
                {
                    return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Exception, $"{exception}");
                }
            } , cancellationToken);
        }

        /// <summary>
        /// Implementation of certificate validation callback.
        /// </summary>
        /// <remarks>
        /// The certificate is accepted only when no SSL policy errors were reported.
        /// </remarks>
        /// <param name="sender">Not used.</param>
        /// <param name="certificate">Not used.</param>
        /// <param name="chain">Not used.</param>
        /// <param name="sslPolicyErrors">The policy errors reported for the server certificate.</param>
        public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <inheritdoc/>
        public async Task<FirmwareTransportErrorResponse> WriteAsync(IImmutableList<byte> bytes, int timeoutMs, CancellationToken cancellationToken)
        {
            return await WriteAsync(bytes, 0, bytes.Count, timeoutMs, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<FirmwareTransportErrorResponse> WriteAsync(IImmutableList<byte> bytes, int offset, int length, int timeoutMs, CancellationToken cancellationToken)
        {
            byte[] bytesToWrite;
            // Create the timeout helper for the duration of this function.
            ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

            try
            {
                // Acquire the lock.
                if (await _lockSemaphore.WaitAsync(timeoutHelper.GetRemainingTime(), cancellationToken).ConfigureAwait(false))
                    // We will need to release the lock on all execution path.
                    // We have the lock
                    // Now do the operations while the lock is protecting.
                    try
                    {
                        // If not connected, return error indicating Write is not permitted when
                        // not connected.
                        if (!IsConnectedUnsafe)
                        {
                            return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.NotConnected);
                        }

                        int writeTimeoutMS = timeoutHelper.GetRemainingTime();

                        try
                        {
                            bytesToWrite = bytes.Skip(offset).Take(length).ToArray();

                            // Write the data to the socket.
                            await AsyncHelper.RunWithTimeoutAsync(ct => _sslStream.WriteAsync(bytesToWrite, 0, bytesToWrite.Count(), ct),
                                                                  writeTimeoutMS,
                                                                  cancellationToken).ConfigureAwait(false);
                        }
                        catch (TimeoutException timeoutException)
                        {
                            return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Timeout, $"{timeoutException}");
                        }
                        catch (OperationCanceledException operationCanceledException)
                        {
                            return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Cancelled, $"{operationCanceledException}");
                        }

                        if (timeoutHelper.TimeHasExpired())
                        {
                            return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Timeout,
                                                                      $"Write attempt timeout after {writeTimeoutMS} ms remaining of the original {timeoutMs} ms.");
                        }

                        //Return success
                        return FirmwareTransportErrorResponse.SUCCESS;
                    }
                    finally
                    {
                        _lockSemaphore.Release();
                    }
                else
                {
                    return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Timeout,
                                                              $"Could not acquire the lock {nameof(_lockSemaphore)} in {timeoutMs} ms.");
                }
            }
            catch (Exception exception)
            {
                return new FirmwareTransportErrorResponse(FirmwareTransportErrorCodes.Exception, $"{exception}");
            }
        }


        /// <inheritdoc/>
        public async Task<FirmwareTransportDataResponse<IImmutableList<byte>>> ReadAsync(int numberOfBytesToRead,
                                                                                         int timeoutMs,
                                                                                         CancellationToken cancellationToken)
        {
            byte[] buffer;
            int totalBytesRead;
            int bytesRead;

            // Create the timeout helper for the duration of this function.
            ITimeoutHelper timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

            try
            {
                // Acquire the lock.
                if (await _lockSemaphore.WaitAsync(timeoutHelper.GetRemainingTime(), cancellationToken).ConfigureAwait(false))
                    // We will need to release the lock on all execution path.
                    // We have the lock
                    // Now do the operations while the lock is protecting.
                    try
                    {
                        // If not connected, return error indicating Read is not permitted when
                        // not connected.
                        if (!IsConnectedUnsafe)
                        {
                            return new FirmwareTransportDataResponse<IImmutableList<byte>>(FirmwareTransportErrorCodes.NotConnected);
                        }

                        // Create a new byte array to read into and create the Immutable list from it.
                        buffer = new byte[numberOfBytesToRead];

                        int readTimeoutMs = 0;

                        int retryCount = MAX_RETRY_COUNT;
                        try
                        {
                            // Read the character.
                            totalBytesRead = 0;
                            while (totalBytesRead < numberOfBytesToRead)
                            {
                                // Check to see if time has expired or the cancellation has been requested.
                                AsyncHelper.CheckTimeAndCancel(timeoutHelper, cancellationToken);

                                int remainingBytesToRead = numberOfBytesToRead - totalBytesRead;

                                readTimeoutMs = timeoutHelper.GetRemainingTime();

                                // Read from the stream count specified.
                                bytesRead = await AsyncHelper.RunWithTimeoutAsync(async ct => 
                                                                                        await _sslStream.ReadAsync(buffer, totalBytesRead, remainingBytesToRead, ct)
                                                                                                        .ConfigureAwait(false),
                                                                                  readTimeoutMs,
                                                                                  cancellationToken).ConfigureAwait(false);

                                totalBytesRead = totalBytesRead + bytesRead;

                                // Check if the bytes read is 0, but the total bytes read is < number of bytes to read.
                                if (bytesRead == 0 && totalBytesRead < numberOfBytesToRead)
                                {
                                    // We need to add a re-read attempt in the case where we get 0 bytes read but we have not 
                                    // read the full packet yet. 
                                    // Ex. The scenario will be, the first read attempt will read 0 bytes, but with 1000 ms delay (RETRY_DELAY_MS),
                                    // the second read attempt will receive the rest of the packet.

                                    if (retryCount-- <= 0)
                                    {
                                        // Exceeded max retry count.
                                        return new FirmwareTransportDataResponse<IImmutableList<byte>>(
                                                    FirmwareTransportErrorCodes.MaxRetriesReached, 
                                                    $"{nameof(MAX_RETRY_COUNT)}: {MAX_RETRY_COUNT}, {nameof(RETRY_DELAY_MS)}: {RETRY_DELAY_MS}");
                                    }
                                    await Task.Delay(RETRY_DELAY_MS).ConfigureAwait(false);
                                }
                                else
                                    retryCount = MAX_RETRY_COUNT;
                            }
                        }
                        catch (TimeoutException timeoutException)
                        {
                            return new FirmwareTransportDataResponse<IImmutableList<byte>>(FirmwareTransportErrorCodes.Timeout, $"{timeoutException}");
                        }
                        catch (OperationCanceledException operationCanceledException)
                        {
                            return new FirmwareTransportDataResponse<IImmutableList<byte>>(FirmwareTransportErrorCodes.Cancelled, $"{operationCanceledException}");
                        }

                        if (timeoutHelper.TimeHasExpired())
                        {
                            return new FirmwareTransportDataResponse<IImmutableList<byte>>(FirmwareTransportErrorCodes.Timeout,
                                                                                           $"Read attempt timeout after {readTimeoutMs} ms remaining of the original {timeoutMs} ms.");
                        }

                        // All good. Return the data.
                        return new FirmwareTransportDataResponse<IImmutableList<byte>>(ImmutableList<byte>.Create(buffer));
                    }
                    finally
                    {
                        _lockSemaphore.Release();
                    }
                else
                    return new FirmwareTransportDataResponse<IImmutableList<byte>>(FirmwareTransportErrorCodes.Timeout,
                                                                                   $"Could not acquire the lock {nameof(_lockSemaphore)} in {timeoutMs} ms.");
            }
            catch (Exception exception)
            {
                return new FirmwareTransportDataResponse<IImmutableList<byte>>(FirmwareTransportErrorCodes.Exception, $"{exception}");
            }
        }

        /// <inheritdoc/>
        public string ServerName { get; private set; } = string.Empty;

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">False if GC is being used.</param>
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;

                if (disposing)
                {
                    // Dispose managed resources.
                    _sslStream?.Dispose();
                    _tcpClient?.Dispose();
                    _lockSemaphore?.Dispose();
                }
            }
        }

        private readonly ITimeoutHelperFactory _timeoutHelperFactory;
        private volatile TcpClient? _tcpClient;
        private volatile SslStream? _sslStream;
        private volatile FirmwareSSLTransportOptions? _connectionOptions;
        private readonly SemaphoreSlim _lockSemaphore;
        private bool _isDisposed;
    }
}
