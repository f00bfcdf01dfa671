using System.Net;

namespace CalroVex.Common.TriosRestApi.Infrastructure
{
    /// <summary>
    /// Maps <see cref="System.Net.HttpListener.Start"/> failures to operator-facing messages.
    /// </summary>
    public static class RestApiListenerErrors
    {
        /// <summary>
        /// Win32 ERROR_ACCESS_DENIED as reported in HttpListenerException.ErrorCode.
        /// </summary>
        private const int ErrorAccessDenied = 5;

        /// <summary>
        /// Walks <see cref="System.Exception.InnerException"/> for <see cref="System.Net.HttpListenerException"/>
        /// with Win32 <c>ERROR_ACCESS_DENIED</c> (5), typical for a stale reservation with the wrong principal.
        /// </summary>
        public static bool IsListenerAccessDenied(System.Exception ex)
        {
            // Checks the exception itself first, then each inner exception; a null argument
            // returns false.
            for (var e = ex; e != null; e = e.InnerException)
            {
                if (e is System.Net.HttpListenerException hle && hle.ErrorCode == ErrorAccessDenied)
                    return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Centralizes REST API wire-format strings: URL schemes, default paths, MIME types,
    /// OpenAPI defaults, and embedded resource names.
    /// Use these instead of repeating literals across the codebase.
    /// </summary>
    public static class RestApiConstants
    {
        // URL / listener
        public const string HttpScheme = "http://";
        public const string HttpsScheme = "https://";
        public const string Localhost = "localhost";
        public const string LocalhostIp = "127.0.0.1";
        public const string LocalhostIpv6Loopback = "[::1]";
        /// <summary>
        /// The HttpListener strong wildcard, binding the prefix on all host names and interfaces.
        /// </summary>
        public const string AllInterfacesPrefix = "+";
        public const string ApiBasePath = "/api/";
        public const string RootPath = "/";
        /// <summary>
        /// Used when no port is configured elsewhere; changing it moves the default listener
        /// address.
        /// </summary>
        public const int DefaultPort = 8080;

        // Canonical public route suffixes (no leading "/api/")
        public const string HealthPath = "health";
        /// <summary>
        /// These suffixes are compared after "/api/" and the version are removed, so they carry no
        /// leading slash and match case-sensitively.
        /// </summary>
        public const string InstancesPath = "instances";
        public const string OpenApiJsonPath = "openapi.json";
        public const string OpenApiHrJsonPath = "openapi-hr.json";
        public const string OpenApiCommonJsonPath = "openapi-common.json";
        public const string OpenApiTmaJsonPath = "openapi-tma.json";
        public const string OpenApiDscJsonPath = "openapi-dsc.json";
        public const string OpenApiTgaJsonPath = "openapi-tga.json";
        public const string OpenApiSdtJsonPath = "openapi-sdt.json";
        public const string OpenApiDmaJsonPath = "openapi-dma.json";
        /// <summary>
        /// No ARES JSON or Swagger UI path appears in the public-endpoint list in
        /// RoutingMiddleware, so these ARES paths are not treated as public there.
        /// </summary>
        public const string OpenApiAresJsonPath = "openapi-ares.json";
        public const string OpenApiX3DscJsonPath = "openapi-x3dsc.json";
        public const string OpenApiDiagPath = "openapi-diag";
        public const string SwaggerJsonPath = "swagger.json";

        // Swagger UI HTML pages (human-facing)
        public const string SwaggerUiPath = "swagger";
        public const string SwaggerUiAltPath = "swagger-ui";
        public const string SwaggerUiHrPath = "swagger-ui-hr";
        public const string SwaggerUiCommonPath = "swagger-ui-common";
        public const string SwaggerUiTmaPath = "swagger-ui-tma";
        public const string SwaggerUiDscPath = "swagger-ui-dsc";
        public const string SwaggerUiTgaPath = "swagger-ui-tga";
        public const string SwaggerUiSdtPath = "swagger-ui-sdt";
        public const string SwaggerUiDmaPath = "swagger-ui-dma";
        public const string SwaggerUiAresPath = "swagger-ui-ares";
        public const string SwaggerUiX3DscPath = "swagger-ui-x3dsc";
        /// <summary>
        /// Any path beginning with this prefix plus "/" is public, compared case-insensitively,
        /// unlike the exact-match public paths.
        /// </summary>
        public const string SwaggerUiAssetsUrlPrefix = "swagger-ui-assets";
        public const string SwaggerUiAssetCssPath = SwaggerUiAssetsUrlPrefix + "/swagger-ui.css";
        public const string SwaggerUiAssetBundleJsPath = SwaggerUiAssetsUrlPrefix + "/swagger-ui-bundle.js";
        public const string SwaggerUiAssetStandalonePresetJsPath = SwaggerUiAssetsUrlPrefix + "/swagger-ui-standalone-preset.js";

        // Authentication endpoints
        public const string AuthLoginPath = "auth/login";
        public const string AuthVerifyTokenPath = "auth/verify-token";
        public const string AuthRefreshTokenPath = "auth/refresh-token";

        public const string AppUiEnabledPath = "app/ui-enabled";
        public const string AppShowPath = "app/show";
        public const string AppHidePath = "app/hide";

        public const string AppSettingsUserPath = "app/settings/user";
        public const string AppSettingsJsonPath = "app/settings/json";
        public const string AppSettingsAnalysisPath = "app/settings/analysis";
        public const string AppSettingsLimsPath = "app/settings/lims";

        public const string ControlStartPath = "control/start";
        public const string ControlStopPath = "control/stop";

        public const string DialogShowMessagePath = "dialog/show-message";
        public const string DialogNotificationPath = "dialog/notification";

        public const string InstrumentInfoPath = "instrument/info";
        /// <summary>Singular path; same handler as <see cref="InstrumentInfoPath"/>.</summary>
        public const string InstrumentInfoAliasPath = "info";
        public const string InstrumentCapabilitiesPath = "instrument/capabilities";

        // HTTP methods
        [System.Obsolete("Use HttpMethod.Get enum instead")]
        public const string HttpMethodGet = "GET";
        [System.Obsolete("Use HttpMethod.Post enum instead")]
        public const string HttpMethodPost = "POST";
        [System.Obsolete("Use HttpMethod.Put enum instead")]
        public const string HttpMethodPut = "PUT";
        [System.Obsolete("Use HttpMethod.Delete enum instead")]
        public const string HttpMethodDelete = "DELETE";
        [System.Obsolete("Use HttpMethod.Patch enum instead")]
        public const string HttpMethodPatch = "PATCH";

        // MIME types
        public const string ContentTypeJson = "application/json";
        /// <summary>
        /// The charset suffixes mean these are full header values, not bare MIME types for
        /// comparison.
        /// </summary>
        public const string ContentTypeHtml = "text/html; charset=utf-8";
        public const string ContentTypeCss = "text/css; charset=utf-8";
        public const string ContentTypeJavaScript = "application/javascript; charset=utf-8";

        // File / embedded resource names
        public const string OpenApiJsonFilename = "openapi.json";
        /// <summary>
        /// Embedded resource names must match the manifest names of the embedded files; a mismatch
        /// means the resource is not found at load time.
        /// </summary>
        public const string OpenApiEmbeddedResourceName = "TriosRestApi.openapi.json";
        public const string HrOpenApiEmbeddedResourceName = "TriosRestApi.hr-api-spec.json";
        public const string CommonOpenApiEmbeddedResourceName = "TriosRestApi.common-trios-api-spec.json";
        public const string TmaOpenApiEmbeddedResourceName = "TriosRestApi.tma-api-spec.json";
        public const string DscOpenApiEmbeddedResourceName = "TriosRestApi.dsc-api-spec.json";
        public const string TgaOpenApiEmbeddedResourceName = "TriosRestApi.tga-api-spec.json";
        public const string SdtOpenApiEmbeddedResourceName = "TriosRestApi.sdt-api-spec.json";
        public const string DmaOpenApiEmbeddedResourceName = "TriosRestApi.dma-api-spec.json";
        public const string AresOpenApiEmbeddedResourceName = "TriosRestApi.ares-api-spec.json";
        public const string X3DscOpenApiEmbeddedResourceName = "TriosRestApi.x3dsc-api-spec.json";
        public const string ThermalCommonComponentsEmbeddedResourceName = "TriosRestApi.thermal-common-components.json";

        // OpenAPI document identity
        public const string DefaultInstrumentIpAddress = "offline";
        public const string OpenApiVersion = "3.0.3";
        public const string ApiTitle = "TRIOS REST API";
        public const string ApiVersion = "1.0.1";

        /// <summary>
        /// Swagger UI npm package version — keep <see cref="SwaggerUiCssUrl"/> /
        /// <see cref="SwaggerUiBundleJsUrl"/> / <see cref="SwaggerUiStandalonePresetJsUrl"/> aligned.
        /// </summary>
        public const string SwaggerUiDistVersion = "5.32.1";

        /// <summary>
        /// Built from SwaggerUiDistVersion, so these are static readonly rather than const and
        /// change together when that version changes.
        /// </summary>
        public static readonly string SwaggerUiCssUrl =
            "https://unpkg.com/swagger-ui-dist@" + SwaggerUiDistVersion + "/swagger-ui.css";

        public static readonly string SwaggerUiBundleJsUrl =
            "https://unpkg.com/swagger-ui-dist@" + SwaggerUiDistVersion + "/swagger-ui-bundle.js";

        public static readonly string SwaggerUiStandalonePresetJsUrl =
            "https://unpkg.com/swagger-ui-dist@" + SwaggerUiDistVersion + "/swagger-ui-standalone-preset.js";

        /// <summary>
        /// The doubled braces are interpolation escapes; the result is
        /// {"openapi":"3.0.3","info":{"title":"TRIOS REST API","version":"1.0.1"}}.
        /// </summary>
        public static readonly string MinimalOpenApiSpec =
            $"{{\"openapi\":\"{OpenApiVersion}\",\"info\":{{\"title\":\"{ApiTitle}\",\"version\":\"{ApiVersion}\"}}}}";

        // ReDoc assets
        public const string RedocCssUrl = "https://cdn.jsdelivr.net/npm/redoc@2.1.3/bundles/redoc.standalone.css";
        public const string RedocJsUrl = "https://cdn.jsdelivr.net/npm/redoc@2.1.3/bundles/redoc.standalone.js";

        // REST API license messages
        public const string RestApiLicenseDeniedListenerMessage =
            "The REST API is not licensed for the currently connected instrument. Use a key that matches this instrument's serial number, a valid demo key, or run offline or disconnected from the instrument.";

        /// <summary>
        /// Returned in the 403 body by RoutingMiddleware when the keyed option is on but the route
        /// is not permitted.
        /// </summary>
        public const string RestApiLicenseDeniedApiError =
            "REST API is not licensed for this instrument connection. Use a matching serial key, a valid demo key, or work offline/disconnected.";
    }

    /// <summary>
    /// Resolves Swagger UI script/style URLs: unpkg CDN by default, or local assets under
    /// <c>SwaggerUi/</c> next to the assembly when present.
    /// </summary>
    internal static class SwaggerUiAssetResolver
    {
        private const string ContentSubfolder = "SwaggerUi";

        public static string GetSwaggerUiContentDirectory()
        {
            // Location can be empty for assemblies loaded from memory; the relative folder name is
            // then used instead.
            var asmDir = System.IO.Path.GetDirectoryName(typeof(SwaggerUiAssetResolver).Assembly.Location);
            if (string.IsNullOrEmpty(asmDir))
                return ContentSubfolder;

            return System.IO.Path.Combine(asmDir, ContentSubfolder);
        }

        public static bool LocalAssetsAvailable()
        {
            // Only the bundle file is probed; if it exists the CSS and preset are assumed to be
            // present beside it.
            return System.IO.File.Exists(
                System.IO.Path.Combine(GetSwaggerUiContentDirectory(), "swagger-ui-bundle.js"));
        }

        /// <summary>
        /// Trailing slashes on <paramref name="apiBaseUrl"/> are ignored.
        /// </summary>
        public static void ResolveScriptAndStyleUrls(string apiBaseUrl, out string cssUrl, out string bundleJsUrl,
            out string standaloneJsUrl)
        {
            // Assumes a non-null base URL; null throws here.
            var trimmed = apiBaseUrl.TrimEnd('/');
            if (LocalAssetsAvailable())
            {
                var baseAssets = trimmed + "/" + RestApiConstants.SwaggerUiAssetsUrlPrefix + "/";
                cssUrl = baseAssets + "swagger-ui.css";
                bundleJsUrl = baseAssets + "swagger-ui-bundle.js";
                standaloneJsUrl = baseAssets + "swagger-ui-standalone-preset.js";
                return;
            }

            cssUrl = RestApiConstants.SwaggerUiCssUrl;
            bundleJsUrl = RestApiConstants.SwaggerUiBundleJsUrl;
            standaloneJsUrl = RestApiConstants.SwaggerUiStandalonePresetJsUrl;
        }
    }

    /// <summary>
    /// Constants for TMA (Thermal Mechanical Analyzer) REST API.
    /// Centralizes command names, facility names, and default values.
    /// </summary>
    public static class TmaRestApiConstants
    {
        // Queue types
        public const string DefaultQueueType = "running";
        public const string DesignQueueType = "design";

        // TRIOS facility names
        public const string FacilityFep = "TMAFEP";
        public const string FacilityQueue = "TMA_QUEUE";

        // Furnace, probe and status commands
        public const string CommandGetFurnaceStatus = "GET_FURNACE_STATUS";
        public const string CommandGetProbeStatus = "GET_PROBE_STATUS";
        public const string CommandGetProbeConfiguration = "GET_PROBE_CONFIGURATION";
        public const string CommandGetLengthStatus = "GET_LENGTH_STATUS";
        public const string CommandFurnaceOpen = "FURNACE_OPEN";
        public const string CommandFurnaceClose = "FURNACE_CLOSE";
        public const string CommandProbeUp = "PROBE_UP";
        public const string CommandProbeDown = "PROBE_DOWN";
        /// <summary>
        /// Timeout in seconds for probe-raise steps; 120 means two minutes.
        /// </summary>
        public const int DefaultProbeRaiseBetweenStepsTimeoutSeconds = 120;

        // Length commands
        public const string CommandZeroLength = "ZERO_LENGTH";
        public const string CommandMeasureLength = "MEASURE_LENGTH";

        // Experiment queue commands
        public const string CommandListExperiments = "LIST_EXPERIMENTS";
        public const string CommandAddExperiment = "ADD_EXPERIMENT";
        public const string CommandMoveExperiment = "MOVE_EXPERIMENT";
        public const string CommandRemoveExperiment = "REMOVE_EXPERIMENT";

        // Queue run commands
        public const string CommandGetStatus = "GET_STATUS";
        public const string CommandLoadSequence = "LOAD_SEQUENCE";
        public const string CommandValidateExperimentDefinition = "VALIDATE_EXPERIMENT_DEFINITION";
        public const string CommandValidateQueuedExperiment = "VALIDATE_QUEUED_EXPERIMENT";
        public const string CommandValidateQueue = "VALIDATE_QUEUE";

        // Additional queue commands
        public const string CommandGetExperimentDetails = "GET_EXPERIMENT_DETAILS";
        public const string CommandAddNewExperiments = "ADD_NEW_EXPERIMENTS";
        public const string CommandModifyExperiment = "MODIFY_EXPERIMENT";

        // Furnace state values
        public const string FurnaceOpen = "OPEN";
        /// <summary>
        /// The closed state token is "CLOSE", not "CLOSED"; code comparing furnace state must use
        /// this exact text.
        /// </summary>
        public const string FurnaceClosed = "CLOSE";

        // Position states
        public const string ProbePositionStateDown = "PROBE_POSITION_STATE_DOWN";

        // Length units
        public const string DefaultLengthUnits = "mm";

        // Instrument ID
        public const string DefaultInstrumentId = "TMA";

        // TMA sample shape token as spelled by the instrument (note the "Cyclindrical" spelling)
        public const string TmaSampleShapeInstrumentCyclindrical = "kTmaSampleShapeCyclindrical";

        // Instrument state error codes
        public const string ErrorInstrumentBusy = "INSTRUMENT_BUSY";
        public const string ErrorProbeAlreadyMoving = "PROBE_ALREADY_MOVING";
        public const string ErrorFurnaceAlreadyMoving = "FURNACE_ALREADY_MOVING";
        public const string ErrorFurnaceInMotion = "FURNACE_IN_MOTION";
        public const string InfoExThermalRestMotionAsync = "THERMAL_REST_MOTION_ASYNC";
        public const string ErrorFeatureNotSupported = "FEATURE_NOT_SUPPORTED";

        // Validation errors
        public const string ErrorInvalidParameter = "INVALID_PARAMETER";
        public const string ErrorExperimentNotFound = "EXPERIMENT_NOT_FOUND";
        public const string ErrorSequenceNotFound = "SEQUENCE_NOT_FOUND";

        // Additional error codes
        public const string ErrorLengthOperationInProgress = "LENGTH_OPERATION_IN_PROGRESS";
        public const string ErrorTimeout = "TIMEOUT";
        public const string ErrorInstrumentOffline = "INSTRUMENT_OFFLINE";
        public const string ErrorBackendNotAvailable = "BACKEND_NOT_AVAILABLE";
        public const string ErrorCommunication = "COMMUNICATION_ERROR";
        public const string ErrorInternal = "INTERNAL_ERROR";

        // Error messages
        public const string MessageTmaBackendNotAvailable = "TMA backend not available";

        /// <summary>
        /// Normalizes sample shape tokens to instrument nomenclature.
        /// </summary>
        public static string NormalizeTmaSampleShapeForInstrument(string raw)
        {
            // Null, empty and whitespace-only input is returned as is, without trimming.
            if (string.IsNullOrWhiteSpace(raw))
                return raw;

            // Trim surrounding whitespace before matching tokens.
            var t = raw.Trim();

            // Matching ignores case, but unmatched input is returned trimmed with its original
            // casing, so unknown shapes pass through to the instrument unchanged.
            switch (t.ToLowerInvariant())
            {
                case "rectangular":
                    return "kTmaSampleShapeRectangular";
                case "rounddisk":
                    return "kTmaSampleShapeRoundDisk";
                case "cylindrical":
                    // Both "cylindrical" and the correctly spelt instrument token map to the
                    // instrument's misspelt token.
                    return TmaSampleShapeInstrumentCyclindrical;
                case "squaredisk":
                    return "kTmaSampleShapeSquareDisk";
                case "ring":
                    return "kTmaSampleShapeRing";
                case "tubular":
                    return "kTmaSampleShapeTubular";
                case "generic":
                    return "kTmaSampleShapeGeneric";
                case "ffgeneric":
                    return "kTmaSampleShapeFfGeneric";
                case "unknown":
                    return "kTmaSampleShapeUnknown";
                // Instrument token written with the standard spelling.
                case "ktmasampleshapecylindrical":
                    return TmaSampleShapeInstrumentCyclindrical;
                default:
                    // Already-valid instrument tokens such as "kTmaSampleShapeRing" reach here and
                    // pass through untouched.
                    return t;
            }
        }

        /// <summary>
        /// Maps TMA instrument sample-shape tokens to REST enum string values.
        /// </summary>
        public static string DenormalizeTmaSampleShapeForRest(string raw)
        {
            // Mirrors NormalizeTmaSampleShapeForInstrument for blank input.
            if (string.IsNullOrWhiteSpace(raw))
                return raw;

            var t = raw.Trim();

            switch (t.ToLowerInvariant())
            {
                case "ktmasampleshaperectangular":
                    return "rectangular";
                case "ktmasampleshaperounddisk":
                    return "roundDisk";
                // Matches the correctly spelt "kTmaSampleShapeCylindrical" and the instrument's
                // misspelt "Cyclindrical" token.
                case "ktmasampleshapecylindrical":
                case "ktmasampleshapecyclindrical":
                    return "cylindrical";
                case "ktmasampleshapesquaredisk":
                    return "squareDisk";
                case "ktmasampleshapering":
                    return "ring";
                case "ktmasampleshapetubular":
                    return "tubular";
                case "ktmasampleshapegeneric":
                    return "generic";
                case "ktmasampleshapeffgeneric":
                    return "ffGeneric";
                case "ktmasampleshapeunknown":
                    return "unknown";
                // Short enum-style tokens.
                case "rectangular":
                    return "rectangular";
                case "rounddisk":
                    return "roundDisk";
                case "squaredisk":
                    return "squareDisk";
                case "ffgeneric":
                    return "ffGeneric";
                case "cylindrical":
                case "ring":
                case "tubular":
                case "generic":
                case "unknown":
                    // These enum values are all lower-case, so lower-casing the token yields the
                    // canonical form.
                    return t.ToLowerInvariant();
                default:
                    return t;
            }
        }

        /// <summary>
        /// Semantic experiment sample-size-object property names.
        /// </summary>
        public static readonly string[] SemanticSampleSizePropertyNames =
        {
            "lengthMm", "widthMm", "thicknessMm", "diameterMm",
            "innerDiameterMm", "outerDiameterMm", "areaMm2", "momentNm"
        };
    }

    /// <summary>
    /// Extension methods for HttpMethod enum conversion utilities.
    /// </summary>
    public static class HttpMethodExtensions
    {
        /// <summary>
        /// Converts HttpMethod enum to HTTP method string.
        /// </summary>
        /// <param name="method">The HTTP method as an enum value.</param>
        /// <returns>The HTTP method as a string (e.g., "GET", "POST", etc.).</returns>
        public static string ToHttpMethodString(this HttpMethod method)
        {
            switch (method)
            {
                case HttpMethod.Get:
                    return RestApiConstants.HttpMethodGet;
                case HttpMethod.Post:
                    return RestApiConstants.HttpMethodPost;
                case HttpMethod.Put:
                    return RestApiConstants.HttpMethodPut;
                case HttpMethod.Delete:
                    return RestApiConstants.HttpMethodDelete;
                case HttpMethod.Patch:
                    return RestApiConstants.HttpMethodPatch;
                default:
                    // Enum values other than the five listed, including casts of undefined
                    // numbers, throw rather than map to a string.
                    throw new System.ArgumentException($"Unknown HTTP method: {method}", nameof(method));
            }
        }
    }

    /// <summary>
    /// Helper methods for building REST API URLs.
    /// </summary>
    public static class RestApiUrlHelpers
    {
        /// <summary>
        /// Builds the complete versioned path by combining the path with API version.
        /// </summary>
        /// <param name="path">The base path (e.g., "run", "run/start").</param>
        /// <param name="version">The API version. If null or empty, returns unversioned path.</param>
        /// <returns>Versioned path (e.g., "v1/run") or unversioned path if version is null.</returns>
        public static string BuildVersionedPath(string path, string version = null)
        {
            // Whitespace-only versions count as absent, so "  " returns the bare path.
            if (string.IsNullOrWhiteSpace(version))
                return path;
            return version + "/" + path;
        }

        /// <summary>
        /// Builds the API base URL from host and port.
        /// </summary>
        /// <param name="host">The hostname or IP address.</param>
        /// <param name="port">The port number.</param>
        /// <param name="path">API path below "/api" (e.g., "run", "v1/health"); leading '/' characters are ignored.</param>
        /// <param name="useHttps">Whether to use HTTPS (default: false).</param>
        /// <returns>The complete API URL.</returns>
        public static string BuildApiUrl(string host, int port, string path, bool useHttps = false)
        {
            string scheme = useHttps ? RestApiConstants.HttpsScheme : RestApiConstants.HttpScheme;
            // Null path becomes empty; every leading "/" is removed so the result has exactly one
            // slash after "/api".
            string normalizedPath = path?.TrimStart(RestApiConstants.RootPath.ToCharArray()[0]) ?? string.Empty;

            return $"{scheme}{host}:{port}{RestApiConstants.ApiBasePath.TrimEnd(RestApiConstants.RootPath.ToCharArray()[0])}/{normalizedPath}";
        }

        /// <summary>
        /// Builds the complete OpenAPI JSON URL from a base URL.
        /// </summary>
        /// <param name="baseUrl">The API base URL (e.g., "http://localhost:8090/api").</param>
        /// <param name="version">The API version to include. If null or empty, uses unversioned path.</param>
        /// <returns>The complete OpenAPI JSON endpoint URL.</returns>
        public static string BuildOpenApiUrl(string baseUrl, string version = null)
        {
            string path = BuildVersionedPath(RestApiConstants.OpenApiJsonFilename, version);
            return baseUrl.TrimEnd(RestApiConstants.RootPath.ToCharArray()[0]) + RestApiConstants.RootPath + path;
        }
    }

    /// <summary>Shared strings for the TriosRestApi Python demo (discovery env var + instance key format).</summary>
    public static class RestApiPythonDemoHelper
    {
        /// <summary>Environment variable holding the REST API port for the Python demo.</summary>
        public const string TriosRestApiPortEnvironmentVariable = "TRIOS_REST_API_PORT";

        /// <summary>Environment variable with an optional full API base URL override.</summary>
        public const string TriosApiBaseEnvironmentVariable = "TRIOS_API_BASE";

        /// <summary>Returns the example instrument key used by the Python demo.</summary>
        public static string GetPythonExampleInstrumentKey()
        {
            return CalroVex.Common.TriosRestApi.Handlers.InstrumentRouteDispatcher.GetPythonExampleInstrumentKey();
        }
    }
}
