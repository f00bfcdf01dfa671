using System;
using System.Collections.Generic;
using CalroVex.Common.TriosRestApi.Infrastructure;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// Handles initialization and shutdown of the REST API service.
    /// Ensures only one REST API instance is active per TRIOS application instance.
    /// Must be scoped to one instance of TRIOS
    /// </summary>
    public class RestApiIntegration
    {
        private TriosRestApiService _service;
        private bool _isInitialized;
        private readonly string _instrumentIpAddress;

        /// <summary>
        /// Initializes a new instance of RestApiIntegration.
        /// </summary>
        /// <param name="instrumentIpAddress">The static IPv4 address of the connected instrument.</param>
        public RestApiIntegration(string instrumentIpAddress)
        {
            // A blank or whitespace IP is replaced by "offline", which later feeds the JWT
            // audience and registry metadata.
            if (string.IsNullOrWhiteSpace(instrumentIpAddress))
            {
                _instrumentIpAddress = "offline";
                return;
            }
            _instrumentIpAddress = instrumentIpAddress;
        }

        /// <summary>
        /// Gets the REST API service instance.
        /// </summary>
        public TriosRestApiService Service => _service;

        /// <summary>
        /// Initializes the REST API service and optionally starts it automatically.
        /// </summary>
        /// <param name="port">Port number to listen on (default: 8080)</param>
        /// <param name="autoStart">Whether to automatically start the service after initialization (default: true)</param>
        /// <param name="allowRemoteConnections">Whether to allow remote connections (default: false)</param>
        /// <param name="allowedIpAddresses">List of allowed IP addresses or CIDR ranges. If null and allowRemoteConnections is true, allows all.</param>
        /// <param name="jwtEnabled">Whether to enable JWT authentication (default: false)</param>
        /// <param name="jwtSecretKey">Secret key used to sign and verify JWT tokens. Required when jwtEnabled is true.</param>
        /// <param name="jwtExpirationMinutes">Number of minutes until JWT tokens expire (default: 60)</param>
        public void Initialize(int port = 8080, bool autoStart = true, bool allowRemoteConnections = false, List<string> allowedIpAddresses = null, bool jwtEnabled = false, string jwtSecretKey = null, int jwtExpirationMinutes = 60)
        {
            // Repeat calls are ignored, so port and security settings from the first successful
            // call stay in force until Shutdown.
            if (_isInitialized)
            {
                RestApiLogger.LogInfo("REST API service already initialized");
                return;
            }

            try
            {
                // The constructor builds routes and middleware but does not bind a port; binding
                // happens in Start.
                _service = new TriosRestApiService(port, allowRemoteConnections, allowedIpAddresses, jwtEnabled, jwtSecretKey, jwtExpirationMinutes, _instrumentIpAddress);

                // Subscribe to service events
                _service.Started += (sender, args) => RestApiLogger.LogInfo($"TRIOS REST API started on port {port}");
                _service.Stopped += (sender, args) => RestApiLogger.LogInfo("TRIOS REST API stopped");
                _service.ErrorOccurred += (sender, error) => RestApiLogger.LogError($"TRIOS REST API error: {error}");

                // _isInitialized is set only after Start succeeds. A licence or port failure
                // therefore leaves the object uninitialized, and Initialize can be retried.
                if (autoStart)
                {
                    Start();
                }

                _isInitialized = true;
            }
            catch (Exception ex)
            {
                // The half-built service is disposed and cleared, so a retry starts fresh.
                if (_service != null)
                {
                    try
                    {
                        _service.Dispose();
                    }
                    catch
                    {
                        // Ignore disposal errors
                    }
                    _service = null;
                }
                // A listener access error in remote mode gets a specific message, because the "+"
                // prefix needs administrator rights.
                var msg = allowRemoteConnections && RestApiListenerErrors.IsListenerAccessDenied(ex)
                    ? "REST API remote access could not start: administrator privileges are required to listen on all inbound HTTP requests."
                    : "Failed to initialize REST API service: " + ex.Message;
                RestApiLogger.LogError(msg, ex);
                // The exception is rethrown after logging, so callers still see the failure.
                throw;
            }
        }

        /// <summary>
        /// Starts the REST API service manually.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown when service is not initialized</exception>
        public void Start()
        {
            if (_service == null)
            {
                throw new InvalidOperationException("Service must be initialized before starting. Call Initialize() first.");
            }

            // The licence is checked on every start, not only at initialization.
            if (!RestApiLicense.IsHttpListenerPermitted(MainApp.App))
            {
                throw new InvalidOperationException(
                    "The REST API is not licensed for the currently connected instrument. Use a key that matches this instrument's serial number, a valid demo key, or run offline or disconnected from the instrument.");
            }

            if (!_service.IsRunning)
            {
                _service.Start();
            }
        }

        /// <summary>
        /// Stops the REST API service.
        /// </summary>
        public void Stop()
        {
            if (_service != null && _service.IsRunning)
            {
                _service.Stop();
            }
        }

        /// <summary>
        /// Shuts down and cleans up the REST API service.
        /// </summary>
        public void Shutdown()
        {
            // Stop does not dispose the service, so it is disposed here, and the next
            // Initialize creates a new one.
            Stop();
            _service?.Dispose();
            _service = null;
            _isInitialized = false;
        }
    }
}
