using System;
using System.Threading.Tasks;
using CalroVex.Common.TriosRestApi.Handlers;
using CalroVex.Common.TriosRestApi.Infrastructure;
using CalroVex.Common.TriosRestApi.Services;
using CalroVex.Utils;

namespace CalroVex.Common.TriosRestApi.Middleware
{
    /// <summary>
    /// Middleware for routing requests to appropriate handlers.
    /// </summary>
    internal class RoutingMiddleware : IMiddleware
    {
        /// <summary>
        /// Only the registry is required; the other dependencies may be null.
        /// </summary>
        private readonly RouteRegistry _routeRegistry;
        private readonly string _baseUrl;
        private readonly bool _jwtEnabled;
        private readonly JwtAuthenticationService _jwtService;
        private readonly RestApiSettings _settings;

        public RoutingMiddleware(RouteRegistry routeRegistry, string baseUrl, bool jwtEnabled, JwtAuthenticationService jwtService, RestApiSettings settings)
        {
            _routeRegistry = routeRegistry ?? throw new ArgumentNullException(nameof(routeRegistry));
            _baseUrl = baseUrl;
            _jwtEnabled = jwtEnabled;
            _jwtService = jwtService;
            _settings = settings;
        }

        /// <summary>
        /// Processes the request by routing to appropriate handler.
        /// </summary>
        /// <param name="context">Request context.</param>
        /// <param name="next">Next middleware delegate.</param>
        /// <returns>True to continue to next middleware; false to stop processing.</returns>
        public async Task<bool> InvokeAsync(RequestContext context, Func<Task<bool>> next)
        {
            // Extract version from path (e.g., "v1/health" -> version="v1", path="health")
            // Also strip /api prefix if present since listener includes it in the path
            // Examples:
            //   "/api/v1/health" -> version="v1", path="health" (versioned with api prefix)
            //   "/api/health" -> version="v1", path="health" (legacy with api prefix)
            string path = context.Path;
            
            // Strip /api prefix if present
            if (path.StartsWith("/api/"))
            {
                // Only a "/api/" prefix with its trailing slash is stripped; "/api" alone stays
                // and is served by the root help-page check below.
                path = path.Substring(5); // Remove "/api/" prefix, leaving "..." or "v1/..."
            }
            
            // Paths without a version segment are treated as "v1", which with legacy fallback
            // reaches unversioned handlers.
            string version = "v1"; // Default to v1
            
            // Check if path starts with version (v1, v2, etc.)
            if (path.StartsWith("v") && path.Length > 1 && char.IsDigit(path[1]))
            {
                // Extract version: "v1/health" -> version="v1", path="health"
                // Find the first "/" after the version, or if no "/", the entire path is the version
                int slashIndex = path.IndexOf('/', 1); // Start from index 1 to skip the 'v'
                // Example: "v2/health" becomes version "v2", path "health". Any "v" plus digit
                // segment counts, so a route path like "v3d/x" would be read as version "v3d".
                if (slashIndex > 0)
                {
                    version = path.Substring(0, slashIndex);
                    path = path.Substring(slashIndex + 1);
                }
                else
                {
                    // Path is just the version (e.g., "/v1" -> "v1")
                    // This is unusual but handle it
                    if (path.Length > 1)
                    {
                        // "v1" alone leaves an empty path, which the root check below serves as
                        // the help page on GET.
                        version = path;
                        path = ""; // Empty path means root
                    }
                }
            }
            
            // Store version in context for later use
            context.ApiVersion = version;
            
            // Normalize path: remove leading instrument alias IF it matches known types (e.g. tma/...)
            path = RewriteInstrumentPathPrefix(path);
            
            // Update context.Path with processed path (version and /api prefix stripped, instrument alias rewritten)
            context.Path = path;

            // Determine if this is a public endpoint
            context.IsPublicEndpoint = IsPublicEndpoint(path, context.Method);

            // Handle Swagger UI help page at root path
            if (context.Method == "GET" && (path == "/" || path == "" || path == RestApiConstants.RootPath || path == "api" || path == "api/"))
            {
                // Serve Swagger UI HTML directly for root path
                // This handles the case where browser requests http://localhost:8080/api/
                // which gets stripped to "/" and should show the Swagger UI help page
                var requestUri = context.Request.Url;
                // Built from the request's own scheme and host so the help page links back to the
                // address the client actually used.
                var apiBaseUrl = $"{requestUri.Scheme}://{requestUri.Authority}";
                context.Response.ContentType = RestApiConstants.ContentTypeHtml;
                context.ResponseContent = OpenApiSpecHtmlBuilder.BuildHelpHtml(apiBaseUrl);
                context.IsHandled = true;
                // The help page is returned before the licence check, so it is reachable without a
                // licence.
                return false; // Stop middleware chain - response already written
            }

            // Check if the REST API is licensed
            // Allow health check and instances endpoints without license
            bool isLicensed = false;
            // Only chooses which denial message is shown; access itself depends on isLicensed
            // alone.
            bool hasInstrumentKeyPowered = false;
            try
            {
                // The option-key value is passed through unchanged; apps that are not
                // IKeyedOptionsApp always get the generic denial message.
                if (MainApp.App is IKeyedOptionsApp keyedApp)
                    hasInstrumentKeyPowered = keyedApp.IsOptionKeysEnabled(8589934592L);

                isLicensed = RestApiLicense.IsApiRoutePermitted(MainApp.App);
            }
            catch (Exception licenseEx)
            {
                // Any exception leaves isLicensed false, so a failed check denies all but the
                // discovery endpoints.
                RestApiLogger.LogWarning($"Failed to check REST API license status, assuming disabled for security", licenseEx);
            }

            // Only "health" and "instances" pass without a licence; the documentation and auth
            // paths that IsPublicEndpoint marks public are still denied here.
            if (!isLicensed)
            {
                // Allow health check and instances endpoints (discovery)
                if (path == "health" || path == "instances")
                {
                    // These endpoints are allowed without license (for discovery)
                    // Continue processing - no license check needed
                }
                else
                {
                    // All other API routes require license
                    context.Response.StatusCode = 403;
                    // With the key option on, the text points at a key/instrument mismatch;
                    // otherwise it says the option is not enabled.
                    var licenseMessage = hasInstrumentKeyPowered
                        ? RestApiConstants.RestApiLicenseDeniedApiError
                        : "REST API keyed option is not enabled. Please contact your administrator.";
                    var errorResponse = new ApiResponse<object>
                    {
                        Success = false,
                        Error = licenseMessage
                    };
                    context.ResponseContent = RestApiJsonSerializer.Serialize(errorResponse);
                    context.IsHandled = true;

                    return false; // Stop processing - license check failed
                }
            }

            // Look up route with version support
            // Try with version first, then fall back to legacy routes (version=null)
            RouteHandler handler = _routeRegistry.GetHandler(context.Method, path, version);
            
            // Check for instrument-specific routes
            if (handler == null)
            {
                // Instrument routes are tried only after exact routes fail, so an exact
                // registration of a full "instruments/..." path takes precedence. The version
                // argument is passed but instrument routes are shared across versions.
                handler = _routeRegistry.TryGetInstrumentRoute(context.Method, path, context, version);
            }
            
            if (handler != null)
            {
                try
                {
                    // Execute handler
                    context.ResponseContent = await handler(context).ConfigureAwait(false);
                    // Set only after the handler returns; if it throws, the exception is recorded
                    // and rethrown with IsHandled still unset.
                    context.IsHandled = true;
                    
                    // Set response status code from context if specified, otherwise default to 200
                    if (context.ResponseStatusCode.HasValue)
                    {
                        // Without an explicit ResponseStatusCode the status stays at the
                        // listener's default.
                        context.Response.StatusCode = context.ResponseStatusCode.Value;
                    }
                    
                    return false; // Stop processing - response already written
                }
                catch (Exception ex)
                {
                    // Kept on the context before rethrow so a later error stage can read it.
                    context.Exception = ex;
                    // Let error handling middleware deal with it
                    throw;
                }
            }
            else
            {
                // Route not found
                context.Response.StatusCode = 404;
                // The 404 body echoes the processed path, i.e. after "/api/", version and alias
                // rewriting.
                var errorResponse = new ApiResponse<object>
                {
                    Success = false,
                    Error = $"Endpoint not found: {path}"
                };
                context.ResponseContent = RestApiJsonSerializer.Serialize(errorResponse);
                context.IsHandled = true;
                
                return false; // Stop processing - 404 already sent
            }
        }

        /// <summary>
        /// Rewrites legacy instrument alias paths to canonical instruments/{TYPE}/ format.
        /// E.g., "tma/manometry/pressure" -> "instruments/TMA/manometry/pressure"
        /// This must run after version stripping since versions are always lowercase (v1, v2).
        /// </summary>
        private static string RewriteInstrumentPathPrefix(string path)
        {
            // Null or empty paths pass through unchanged, keeping the root help-page check
            // working.
            if (string.IsNullOrEmpty(path)) return path;

            // Leading slashes are dropped only when an alias matches; non-alias paths are returned
            // unchanged, slashes and all.
            string trimmed = path.TrimStart('/');

            if (trimmed.StartsWith("tma/", StringComparison.OrdinalIgnoreCase))
                return "instruments/TMA/" + trimmed.Substring(4);
            if (trimmed.StartsWith("hr/", StringComparison.OrdinalIgnoreCase))
                return "instruments/HR/" + trimmed.Substring(3);
            if (trimmed.StartsWith("ares/", StringComparison.OrdinalIgnoreCase))
                return "instruments/ARES/" + trimmed.Substring(5);
            if (trimmed.StartsWith("dsc/", StringComparison.OrdinalIgnoreCase))
                return "instruments/DSC/" + trimmed.Substring(4);
            if (trimmed.StartsWith("dma/", StringComparison.OrdinalIgnoreCase))
                return "instruments/DMA/" + trimmed.Substring(4);
            if (trimmed.StartsWith("tga/", StringComparison.OrdinalIgnoreCase))
                return "instruments/TGA/" + trimmed.Substring(4);
            if (trimmed.StartsWith("sdt/", StringComparison.OrdinalIgnoreCase))
                return "instruments/SDT/" + trimmed.Substring(4);
            // "x3dsc/" starts with neither "dsc/" nor any earlier alias, so check order does not
            // change which alias matches.
            if (trimmed.StartsWith("x3dsc/", StringComparison.OrdinalIgnoreCase))
                return "instruments/X3DSC/" + trimmed.Substring(6);

            return path;
        }

        /// <summary>
        /// Determines if an endpoint is public (doesn't require authentication).
        /// </summary>
        private bool IsPublicEndpoint(string path, string method)
        {
            // Remove version prefix for checking (e.g., "v1/health" -> "health")
            string normalizedPath = path;
            // The middleware has already removed the version, so this strip only affects paths
            // that still begin with "v" plus a digit and a "/".
            if (normalizedPath.StartsWith("v") && normalizedPath.Length > 1 && char.IsDigit(normalizedPath[1]))
            {
                int slashIndex = normalizedPath.IndexOf('/', 1);
                if (slashIndex > 0)
                {
                    normalizedPath = normalizedPath.Substring(slashIndex + 1);
                }
            }

            // Core endpoints are always public
            if (normalizedPath == RestApiConstants.HealthPath ||
                normalizedPath == RestApiConstants.InstancesPath ||
                normalizedPath == RestApiConstants.OpenApiDiagPath ||
                normalizedPath == RestApiConstants.OpenApiJsonPath ||
                normalizedPath == RestApiConstants.OpenApiHrJsonPath ||
                normalizedPath == RestApiConstants.OpenApiCommonJsonPath ||
                normalizedPath == RestApiConstants.OpenApiTmaJsonPath ||
                normalizedPath == RestApiConstants.OpenApiDscJsonPath ||
                normalizedPath == RestApiConstants.OpenApiTgaJsonPath ||
                normalizedPath == RestApiConstants.OpenApiSdtJsonPath ||
                normalizedPath == RestApiConstants.OpenApiDmaJsonPath ||
                normalizedPath == RestApiConstants.OpenApiX3DscJsonPath ||
                normalizedPath == RestApiConstants.SwaggerJsonPath ||
                normalizedPath == RestApiConstants.SwaggerUiPath ||
                normalizedPath == RestApiConstants.SwaggerUiAltPath ||
                normalizedPath == RestApiConstants.SwaggerUiHrPath ||
                normalizedPath == RestApiConstants.SwaggerUiCommonPath ||
                normalizedPath == RestApiConstants.SwaggerUiTmaPath ||
                normalizedPath == RestApiConstants.SwaggerUiDscPath ||
                normalizedPath == RestApiConstants.SwaggerUiTgaPath ||
                normalizedPath == RestApiConstants.SwaggerUiSdtPath ||
                normalizedPath == RestApiConstants.SwaggerUiDmaPath ||
                normalizedPath == RestApiConstants.SwaggerUiX3DscPath ||
                normalizedPath.StartsWith(RestApiConstants.SwaggerUiAssetsUrlPrefix + "/", StringComparison.OrdinalIgnoreCase) ||
                normalizedPath == RestApiConstants.AuthLoginPath ||
                normalizedPath == RestApiConstants.AuthVerifyTokenPath ||
                normalizedPath == RestApiConstants.AuthRefreshTokenPath ||
                (method == RestApiConstants.HttpMethodGet && (normalizedPath == "" || normalizedPath == RestApiConstants.RootPath)))
            {
                return true;
            }

            return false;
        }
    }
}
