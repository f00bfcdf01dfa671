using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.TriosRestApi.Infrastructure;
using CalroVex.Common.TriosRestApi.Middleware;
using CalroVex.Common.TriosRestApi.Services;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// Generic REST API response wrapper
    /// </summary>
    public class ApiResponse<T>
    {
        public bool Success { get; set; }
        public T Data { get; set; }
        public string Error { get; set; }
    }

    /// <summary>
    /// REST API service for TRIOS that exposes common functionality through an HTTP interface.
    /// Each request passes through a middleware pipeline that handles:
    /// - Error handling
    /// - IP filtering
    /// - Rate limiting
    /// - CORS
    /// - JWT authentication
    /// - Route matching and execution
    /// </summary>
    public class TriosRestApiService : IDisposable
    {
        /// <summary>
        /// Ports from the configured port up to configured + 9 are tried in turn.
        /// </summary>
        private const int MaxPortAttempts = 10; // Maximum number of port attempts if configured port is in use
        private const int ThreadJoinTimeoutSeconds = 2; // Timeout for waiting for listener thread to complete
        private const int DefaultMaxConcurrentRequests = 50; // Default limit for concurrent request processing

        private HttpListener _listener;
        /// <summary>
        /// Volatile, because ListenAsync reads it on another thread to decide when to exit its
        /// loop.
        /// </summary>
        private volatile bool _isRunning;
        private bool _disposed;
        private Task _listenerTask;
        private CancellationTokenSource _cancellationTokenSource;

        private readonly int _configuredPort; // Port from settings
        /// <summary>
        /// Set to the configured port at construction and updated by Start when a fallback port
        /// binds.
        /// </summary>
        private int _actualPort; // Actual port being used (may be different if configured port is in use)
        private string _baseUrl;

        /// <summary>
        /// Event raised when the service starts
        /// </summary>
        public event EventHandler Started;

        /// <summary>
        /// Event raised when the service stops
        /// </summary>
        public event EventHandler Stopped;

        /// <summary>
        /// Event raised when an error occurs
        /// </summary>
        public event EventHandler<string> ErrorOccurred;

        /// <summary>
        /// Gets whether the service is currently running
        /// </summary>
        public bool IsRunning => _isRunning;

        /// <summary>
        /// Gets the base URL for the service
        /// </summary>
        public string BaseUrl => _baseUrl;

        /// <summary>
        /// Gets the port the service is actually listening on.
        /// This may be different from the configured port if the configured port was already in use.
        /// </summary>
        public int ActualPort => _actualPort > 0 ? _actualPort : _configuredPort;

        /// <summary>
        /// Gets the configured port from settings.
        /// </summary>
        public int ConfiguredPort => _configuredPort;

        private readonly bool _allowRemoteConnections;
        private readonly List<string> _allowedIpAddresses;

        // JWT Authentication (optional feature)
        private readonly bool _jwtEnabled;
        private readonly CalroVex.Common.TriosRestApi.Services.JwtAuthenticationService _jwtService;
        private string _instrumentIpAddress;

        /// <summary>
        /// Gets whether the service allows remote connections from any host
        /// </summary>
        public bool AllowRemoteConnections => _allowRemoteConnections;

        // Middleware pipeline and route registry
        private Middleware.MiddlewarePipeline _middlewarePipeline;
        private Middleware.RouteRegistry _routeRegistry;
        private Middleware.RateLimitingMiddleware _rateLimitingMiddleware;
        private readonly SemaphoreSlim _concurrencyLimiter;

        /// <summary>
        /// Initializes a new instance of the TriosRestApiService
        /// </summary>
        /// <param name="port">Port number to listen on (default: 8080). If the port is already in use, the service will automatically try alternative ports.</param>
        /// <param name="allowRemoteConnections">Whether to allow remote connections (default: false). If true, uses network interface IP.</param>
        /// <param name="allowedIpAddresses">List of allowed IP addresses or CIDR ranges. If null and allowRemoteConnections is true, allows all.</param>
        /// <param name="jwtEnabled">Whether to enable JWT authentication (default: false)</param>
        /// <param name="jwtSecretKey">Secret key used to sign and verify JWT tokens. Required when jwtEnabled is true.</param>
        /// <param name="jwtExpirationMinutes">Number of minutes until JWT tokens expire (default: 60)</param>
        /// <param name="instrumentIpAddress">The static IPv4 address of the connected instrument</param>
        /// <param name="maxConcurrentRequests">Maximum number of requests that may execute simultaneously (default: 50).</param>
        /// <exception cref="ArgumentException">Thrown when maxConcurrentRequests is not greater than 0.</exception>
        public TriosRestApiService(int port = 8080, bool allowRemoteConnections = false, List<string> allowedIpAddresses = null, bool jwtEnabled = false, string jwtSecretKey = null, int jwtExpirationMinutes = 60, string instrumentIpAddress = null, int maxConcurrentRequests = DefaultMaxConcurrentRequests)
        {
            _configuredPort = port;
            // Routes are registered in the constructor using this value. Start registers them
            // again with the port that actually binds.
            _actualPort = port; // Will be updated when we find an available port
            _allowRemoteConnections = allowRemoteConnections;
            _allowedIpAddresses = allowedIpAddresses ?? new List<string>();
            _jwtEnabled = jwtEnabled;
            // This normalization applies to the stored value only. The JWT audience below is
            // generated from the raw argument.
            _instrumentIpAddress = instrumentIpAddress ?? "offline";

            if (maxConcurrentRequests <= 0)
                throw new ArgumentException("maxConcurrentRequests must be greater than 0", nameof(maxConcurrentRequests));
            // Initial and maximum counts are equal, so at most maxConcurrentRequests handlers run
            // at once. Extra requests wait for a slot instead of being rejected.
            _concurrencyLimiter = new SemaphoreSlim(maxConcurrentRequests, maxConcurrentRequests);

            // Build base URL - initially use configured port, will be updated if we need to find an alternative
            if (_allowRemoteConnections)
            {
                // Use local network IP for remote connections
                var localIp = GetLocalIpAddress();
                // This URL is provisional. Start rebuilds it with the port that actually binds.
                _baseUrl = RestApiUrlHelpers.BuildApiUrl(localIp, _configuredPort, string.Empty, false);
            }
            else
            {
                // Use localhost for local-only connections
                _baseUrl = RestApiUrlHelpers.BuildApiUrl("localhost", _configuredPort, string.Empty, false);
            }

            // Initialize JWT service if enabled
            if (_jwtEnabled && !string.IsNullOrWhiteSpace(jwtSecretKey))
            {
                // JWT stays off when the secret is blank, even if jwtEnabled is true. _jwtService
                // is null in that case, and the middleware receives both values.
                var audience = JwtAuthenticationService.GenerateAudienceFromInstrumentIp(instrumentIpAddress);
                _jwtService = new JwtAuthenticationService(jwtSecretKey, jwtExpirationMinutes, audience);
            }

            // Initialize middleware pipeline
            InitializeMiddlewarePipeline();
        }

        /// <summary>
        /// Initializes the middleware pipeline with all middleware components
        /// </summary>
        private void InitializeMiddlewarePipeline()
        {
            // Initialize route registry
            _routeRegistry = new Middleware.RouteRegistry();

            // Load settings for rate limiting and other middleware configuration
            RestApiSettings settings = null;
            // Failure to read preferences is not fatal. Settings stays null, and every ?? below
            // supplies a default.
            try
            {
                IPreferences prefs = MainApp.App?.Prefs;
                if (prefs != null)
                {
                    settings = new RestApiSettings();
                    settings.Load(prefs);
                }
            }
            catch (Exception ex)
            {
                RestApiLogger.LogWarning("Failed to load REST API settings, using defaults", ex);
                // Continue with null settings - will use defaults
            }

            // Determine base URL for route registration
            string localIpAddressForRoutes = _allowRemoteConnections ? GetLocalIpAddress() : "localhost";
            // This URL uses ActualPort, the configured port until Start binds one.
            string serviceBaseUrl = $"http://{localIpAddressForRoutes}:{ActualPort}";

            // Register all routes
            Middleware.RouteConfiguration.RegisterRoutes(
                _routeRegistry,
                serviceBaseUrl,
                _jwtEnabled,
                _jwtService,
                settings,
                ActualPort
            );

            // Initialize rate limiting middleware
            _rateLimitingMiddleware = new Middleware.RateLimitingMiddleware(
                enabled: settings?.RateLimitEnabled ?? true,
                maxRequestsPerMinute: settings?.RateLimitPerMinute ?? 120,
                maxRequestsPerHour: settings?.RateLimitPerHour ?? 7200,
                limitByUser: settings?.RateLimitByUser ?? true,
                limitByIp: settings?.RateLimitByIp ?? true
            );

            // Build middleware pipeline (order matters: outermost to innermost)
            _middlewarePipeline = new Middleware.MiddlewarePipeline();

            // Error handling should always be first (catches all errors)
            _middlewarePipeline.Use(new Middleware.ErrorHandlingMiddleware());

            // Add IP filtering middleware (before rate limiting)
            _middlewarePipeline.Use(new Middleware.IpFilteringMiddleware(_allowRemoteConnections, _allowedIpAddresses));

            // Add rate limiting middleware
            _middlewarePipeline.Use(_rateLimitingMiddleware);

            // Add CORS middleware
            _middlewarePipeline.Use(new Middleware.CorsMiddleware());

            // Add authentication middleware
            _middlewarePipeline.Use(new Middleware.AuthenticationMiddleware(_jwtEnabled, _jwtService, settings));

            // Routing middleware handles the actual route matching and execution
            _middlewarePipeline.Use(new Middleware.RoutingMiddleware(_routeRegistry, serviceBaseUrl, _jwtEnabled, _jwtService, settings));
        }

        /// <summary>
        /// Gets the local IPv4 address of the machine
        /// </summary>
        /// <returns>Local IP address string</returns>
        private string GetLocalIpAddress()
        {
            try
            {
                var hostName = Dns.GetHostName();
                var hostEntry = Dns.GetHostEntry(hostName);

                // Prefer IPv4 addresses
                foreach (var ip in hostEntry.AddressList)
                {
                    // The first IPv4 address in resolver order is returned. Hosts with only IPv6
                    // addresses fall through to "localhost".
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return ip.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                RestApiLogger.LogDebug("Failed to determine local IP address, using localhost", ex);
                // Fall back to localhost if we can't determine IP
            }

            return "localhost";
        }

        /// <summary>
        /// Starts the REST API service
        /// Automatically tries alternative ports if the configured port is already in use
        /// </summary>
        public void Start()
        {
            if (_isRunning)
            {
                RestApiLogger.LogWarning("REST API service is already running");
                return;
            }

            // Try to start the listener, automatically trying alternative ports if needed
            bool started = false;
            
            // Example: with port 8080, attempts run on 8080 through 8089 and stop at the first
            // that binds.
            for (int attempt = 0; attempt < MaxPortAttempts; attempt++)
            {
                int portToTry = _configuredPort + attempt;
                
                try
                {
                    // A new listener is created on each attempt, because a failed one is closed
                    // below.
                    _listener = new HttpListener();

                    if (_allowRemoteConnections)
                    {
                        // Allow remote connections by listening on all interfaces
                        // Use "+" instead of "*" for better Windows compatibility
                        _listener.Prefixes.Add($"http://+:{portToTry}/");
                    }
                    else
                    {
                        // Listen on localhost only - add multiple prefixes for better compatibility
                        _listener.Prefixes.Add($"http://localhost:{portToTry}/");
                        // Loopback is registered under both names so that clients using either
                        // host header are accepted.
                        _listener.Prefixes.Add($"http://127.0.0.1:{portToTry}/");
                        // Also add IPv6 localhost if available
                        if (Socket.OSSupportsIPv6)
                        {
                            _listener.Prefixes.Add($"http://[::1]:{portToTry}/");
                        }
                    }

                    _listener.Start();
                    _actualPort = portToTry;
                    started = true;
                    
                    if (attempt > 0)
                    {
                        RestApiLogger.LogInfo($"REST API: Port {_configuredPort} was in use, using port {_actualPort} instead");
                    }
                    
                    // Successfully started, break out of loop
                    break;
                }
                catch (HttpListenerException httpEx) when (httpEx.ErrorCode == 183 || httpEx.ErrorCode == 32) // 183 = ERROR_ALREADY_EXISTS, 32 = ERROR_SHARING_VIOLATION
                {
                    // Port is in use, clean up this attempt and try next port
                    _listener?.Close();
                    // Only these Windows error codes for a port already in use move on to the next
                    // port.
                    _listener = null;
                    continue;
                }
                catch (Exception ex)
                {
                    // Other errors - clean up and fail
                    _listener?.Close();
                    _listener = null;
                    
                    // Other errors on the first port are rethrown immediately. On later ports they
                    // are skipped like a busy port.
                    if (attempt == 0)
                    {
                        // First attempt failed, don't try other ports for non-port errors
                        _isRunning = false;
                        var errorMsg = $"Failed to start REST API service: {ex.Message}";
                        RestApiLogger.LogError(errorMsg, ex);
                        ErrorOccurred?.Invoke(this, errorMsg);
                        throw;
                    }
                    continue;
                }
            }

            if (!started)
            {
                _isRunning = false;
                // Example: with port 8080 the message reports 8080 to 8089.
                var errorMsg = $"Failed to start REST API service: Could not find an available port (tried {_configuredPort} to {_configuredPort + MaxPortAttempts - 1})";
                RestApiLogger.LogError(errorMsg);
                ErrorOccurred?.Invoke(this, errorMsg);
                throw new InvalidOperationException(errorMsg);
            }

            // Update base URL with actual port
            if (_allowRemoteConnections)
            {
                var localIp = GetLocalIpAddress();
                _baseUrl = RestApiUrlHelpers.BuildApiUrl(localIp, _actualPort, string.Empty, false);
            }
            else
            {
                _baseUrl = RestApiUrlHelpers.BuildApiUrl("localhost", _actualPort, string.Empty, false);
            }

            // Rebuild routes and middleware so generated URLs carry the bound port
            _rateLimitingMiddleware?.Dispose();
            InitializeMiddlewarePipeline();

            // Register instance in the registry
            RegisterInstance();

            // _isRunning is set before the listener task starts, because ListenAsync exits at once
            // while it is false.
            _isRunning = true;
            _cancellationTokenSource = new CancellationTokenSource();
            _listenerTask = Task.Run(() => ListenAsync(_cancellationTokenSource.Token));

            RestApiLogger.LogInfo($"REST API service started on {_baseUrl}");
            Started?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stops the REST API service
        /// </summary>
        public void Stop()
        {
            if (!_isRunning)
            {
                return;
            }

            // The flag is cleared first, so the listen loop and any errors it reports during
            // teardown treat shutdown as expected.
            _isRunning = false;

            try
            {
                // Cancel the async operations
                _cancellationTokenSource?.Cancel();

                // Unregister instance from the registry
                UnregisterInstance();

                // Stop the listener - this will cause GetContextAsync to throw
                _listener?.Stop();
                _listener?.Close();
                _listener = null;

                // Wait for the listener task to complete (with timeout)
                // Exceptions are caught here only to prevent Wait() from rethrowing during shutdown.
                if (_listenerTask != null)
                {
                    try
                    {
                        // Waits at most 2 seconds. The return value is ignored, so Stop may return
                        // while the task is still running.
                        _listenerTask.Wait(TimeSpan.FromSeconds(ThreadJoinTimeoutSeconds));
                    }
                    catch (AggregateException aex)
                    {
                        // OperationCanceledException is expected when listener is cancelled during shutdown
                        var allCancellation = true;
                        // Only cancellation is expected here. Any other inner exception is logged
                        // as a warning.
                        foreach (var inner in aex.InnerExceptions)
                        {
                            if (!(inner is OperationCanceledException))
                            {
                                allCancellation = false;
                                break;
                            }
                        }
                        if (!allCancellation)
                        {
                            // Log unexpected exceptions that occurred while stopping
                            RestApiLogger.LogWarning("Unexpected exception while waiting for listener task to complete", aex);
                        }
                    }
                }

                // Disposed only after the wait, so the listener task never touches a disposed
                // token source.
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;

                RestApiLogger.LogInfo("REST API service stopped");
                Stopped?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                var errorMsg = $"Error stopping REST API service: {ex.Message}";
                RestApiLogger.LogError(errorMsg, ex);
                ErrorOccurred?.Invoke(this, errorMsg);
            }
        }

        /// <summary>
        /// Listens for incoming HTTP requests asynchronously
        /// </summary>
        private async Task ListenAsync(CancellationToken cancellationToken)
        {
            while (_isRunning && !cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // Use a TaskCompletionSource that completes on cancellation so the
                    // using block below can dispose the CancellationTokenRegistration
                    // synchronously, ensuring the registration is always removed from
                    // the token even if an exception propagates through the catch blocks.
                    var cancellationTcs = new TaskCompletionSource<bool>();
                    // The registration is scoped to one iteration, so registrations do not pile up
                    // on the token across requests.
                    using (var ctRegistration = cancellationToken.Register(() => cancellationTcs.TrySetResult(true)))
                    {
                        var getContextTask = _listener.GetContextAsync();
                        var completedTask = await Task.WhenAny(getContextTask, cancellationTcs.Task).ConfigureAwait(false);
                        // Checks the token as well, because a context may complete at the same
                        // moment cancellation is requested.
                        if (completedTask == cancellationTcs.Task || cancellationToken.IsCancellationRequested)
                        {
                            // Cancellation requested — exit the loop cleanly
                            break;
                        }

                        var context = await getContextTask.ConfigureAwait(false);
                        var capturedContext = context;
                        // Each request is handled on its own task, so the loop can accept the next
                        // connection at once. The concurrency limit is applied inside that task.
                        _ = Task.Run(async () => {
                            var semaphoreAcquired = false;
                            try
                            {
                                // Waiting for a slot can be cancelled. A shutdown while a request
                                // is queued drops it without writing a response.
                                await _concurrencyLimiter.WaitAsync(cancellationToken).ConfigureAwait(false);
                                // Release happens only after a successful acquire, so the count
                                // never rises above its maximum.
                                semaphoreAcquired = true;
                                await HandleRequestAsync(capturedContext).ConfigureAwait(false);
                            }
                            catch (OperationCanceledException)
                            {
                                // Server is shutting down — do not write a response; listener is about to be closed
                            }
                            catch (Exception ex)
                            {
                                RestApiLogger.LogError("Unhandled exception in background request handler", ex);
                            }
                            finally
                            {
                                if (semaphoreAcquired)
                                    _concurrencyLimiter.Release();
                            }
                        }, cancellationToken);
                    }
                }
                catch (OperationCanceledException)
                {
                    // This is expected when we stop the listener - exit silently
                    break;
                }
                catch (HttpListenerException httpEx)
                {
                    // This should only happen when listener is disposed, not when stopping
                    // But if it does and we're not running, exit silently
                    if (!_isRunning || cancellationToken.IsCancellationRequested)
                    {
                        // Stopping the listener makes GetContextAsync throw here. That is treated
                        // as a normal exit.
                        break;
                    }
                    // Unexpected HttpListenerException while still running - log and continue
                    var errorMsg = $"Unexpected HttpListenerException in REST API listener (ErrorCode: {httpEx.ErrorCode}): {httpEx.Message}";
                    RestApiLogger.LogError(errorMsg, httpEx);
                    ErrorOccurred?.Invoke(this, errorMsg);
                }
                catch (Exception ex)
                {
                    // While running, a failed iteration is logged and the loop continues
                    // accepting.
                    if (_isRunning && !cancellationToken.IsCancellationRequested)
                    {
                        var errorMsg = $"Error in REST API listener: {ex.Message}";
                        RestApiLogger.LogError(errorMsg, ex);
                        ErrorOccurred?.Invoke(this, errorMsg);
                    }
                }
            }
        }

        /// <summary>
        /// Handles an incoming HTTP request
        /// </summary>
        private async Task HandleRequestAsync(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;

            try
            {
                // Create request context for middleware pipeline
                var requestContext = new Middleware.RequestContext
                {
                    Request = request,
                    Response = response,
                    Path = request.Url.AbsolutePath,
                    Method = request.HttpMethod
                };

                // The address is logged only in remote mode. Local-only mode would always show
                // loopback.
                var remoteEndPoint = request.RemoteEndPoint?.Address?.ToString() ?? "unknown";
                var remoteInfo = _allowRemoteConnections ? $" from {remoteEndPoint}" : "";
                RestApiLogger.LogInfo($"REST API call: {requestContext.Method} {requestContext.Path}{remoteInfo}");

                // Execute middleware pipeline
                await _middlewarePipeline.ExecuteAsync(requestContext).ConfigureAwait(false);

                // If request was handled, write response
                if (requestContext.IsHandled && !string.IsNullOrEmpty(requestContext.ResponseContent))
                {
                    // The body is written only when the pipeline marked the request handled and
                    // produced content. Otherwise the response closes with the status already set.
                    var buffer = Encoding.UTF8.GetBytes(requestContext.ResponseContent);
                    
                    // Only set content type if not already set by error handler
                    if (string.IsNullOrEmpty(response.ContentType))
                    {
                        response.ContentType = "application/json";
                    }
                    // ContentLength64 is the UTF-8 byte count, not the character count, so
                    // multibyte characters are counted correctly.
                    response.ContentLength64 = buffer.Length;
                    
                    // Set status code - ensure it's valid and not 0
                    if (requestContext.ResponseStatusCode.HasValue && requestContext.ResponseStatusCode.Value != 0)
                    {
                        // A status of 0 from the pipeline is ignored, so the response keeps its
                        // current status.
                        response.StatusCode = requestContext.ResponseStatusCode.Value;
                    }
                    else if (response.StatusCode == 0)
                    {
                        // Fallback to 200 if status code is invalid
                        response.StatusCode = 200;
                    }
                    
                    await response.OutputStream.WriteAsync(buffer, 0, buffer.Length).ConfigureAwait(false);
                }

                // Close is needed on every path, including unhandled requests, or the client
                // connection stays open.
                response.Close();
            }
            catch (Exception ex)
            {
                // Top-level safety net — all expected errors are handled by inner middleware/handlers
                try
                {
                    RestApiLogger.LogError("Unhandled exception in HandleRequestAsync", ex);

                    // The exception text is passed through ErrorSanitizer before it reaches the
                    // client.
                    var errorResponse = new ApiResponse<object>
                    {
                        Success = false,
                        Error = ErrorSanitizer.SanitizeException(ex, "An error occurred processing your request.")
                    };

                    var responseString = RestApiJsonSerializer.Serialize(errorResponse);
                    var buffer = Encoding.UTF8.GetBytes(responseString);

                    response.ContentType = "application/json";
                    response.StatusCode = 500;
                    response.ContentLength64 = buffer.Length;
                    await response.OutputStream.WriteAsync(buffer, 0, buffer.Length).ConfigureAwait(false);
                    response.Close();
                }
                catch (Exception serializationEx)
                {
                    RestApiLogger.LogError("Failed to serialize error response in HandleRequestAsync", serializationEx);
                    // If even the fallback write fails, the response is still closed so the
                    // connection is released.
                    response.Close();
                }
            }
        }

        /// <summary>
        /// Registers this REST API instance in the registry
        /// </summary>
        private void RegisterInstance()
        {
            try
            {
                // The registry entry is keyed by port. Calling this again with the same port
                // refreshes the name and IP.
                InstanceRegistry.RegisterInstance(ActualPort, GetInstanceName(), _instrumentIpAddress);
            }
            catch (Exception ex)
            {
                // Log but don't fail if registry registration is unavailable
                RestApiLogger.LogWarning("Failed to register REST API instance in registry", ex);
            }
        }

        /// <summary>
        /// Updates the instrument IP audience and refreshes registry metadata.
        /// </summary>
        /// <param name="instrumentIpAddress">New connected instrument IP, or null to use "offline".</param>
        public void RefreshInstrumentIpAddress(string instrumentIpAddress)
        {
            var normalizedIp = string.IsNullOrWhiteSpace(instrumentIpAddress)
                ? "offline"
                : instrumentIpAddress.Trim();

            // An unchanged IP returns early, so the audience and registry are left alone.
            if (string.Equals(_instrumentIpAddress, normalizedIp, StringComparison.Ordinal))
            {
                return;
            }

            _instrumentIpAddress = normalizedIp;

            if (_jwtService != null)
            {
                // Tokens are validated against an audience derived from the IP, so a change of
                // instrument IP changes which tokens are accepted.
                _jwtService.UpdateAudience(
                    JwtAuthenticationService.GenerateAudienceFromInstrumentIp(normalizedIp));
            }

            // The registry is updated only while running. Start registers the current IP anyway.
            if (_isRunning)
            {
                RegisterInstance();
            }
        }

        /// <summary>
        /// Unregisters this REST API instance from the registry
        /// </summary>
        private void UnregisterInstance()
        {
            try
            {
                // Runs before the listener closes but after _isRunning is cleared. ActualPort
                // still holds the bound port.
                InstanceRegistry.UnregisterInstance(ActualPort);
            }
            catch (Exception ex)
            {
                // Log but don't fail if registry unregistration is unavailable
                RestApiLogger.LogWarning("Failed to unregister REST API instance from registry", ex);
            }
        }

        /// <summary>
        /// Gets a friendly name for this instance (typically instrument name or serial number)
        /// </summary>
        /// <returns>Instance name string</returns>
        private string GetInstanceName()
        {
            try
            {
                // Name preference order: serial number, then instrument name, then instrument type
                // unless it is NONE, then process name.
                var appWithInstrument = MainApp.App as IHasInstrument;
                if (appWithInstrument?.Instrument != null)
                {
                    // Try to get instrument serial number or name
                    if (!string.IsNullOrEmpty(appWithInstrument.Instrument.SerialNumber))
                    {
                        return appWithInstrument.Instrument.SerialNumber;
                    }
                    if (!string.IsNullOrEmpty(appWithInstrument.Instrument.Name))
                    {
                        return appWithInstrument.Instrument.Name;
                    }
                    if (appWithInstrument.Instrument.InstrumentType != InstrumentType.Undefined)
                    {
                        return appWithInstrument.Instrument.InstrumentType.ToString();
                    }
                }
                
                // Fallback to process name
                return Process.GetCurrentProcess().ProcessName;
            }
            catch (Exception ex)
            {
                RestApiLogger.LogWarning("Failed to get instrument info for instance name, using process name", ex);
                return Process.GetCurrentProcess().ProcessName;
            }
        }

        /// <summary>
        /// Disposes the service and stops it if running
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the service
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Stop does nothing when the service is not running, so repeated Dispose calls are
            // harmless.
            if (!_disposed)
            {
                if (disposing)
                {
                    Stop();
                    // Released here rather than in Stop, so the service can start again after stopping.
                    _rateLimitingMiddleware?.Dispose();
                    _concurrencyLimiter?.Dispose();
                }
                _disposed = true;
            }
        }
    }
}
