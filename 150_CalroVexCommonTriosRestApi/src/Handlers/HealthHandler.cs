/*
 * Serves the health, instance-discovery and API-documentation endpoints of the REST server, each
 * public method taking a RequestContext and returning the response body as a string. Each public
 * method either wraps its work in a try/catch or delegates to ReadSwaggerUiAsset, which does, so a
 * failure becomes the result of CreateErrorResponse instead of a thrown exception. The Swagger UI
 * pages share BuildSwaggerUiHtmlForRequestWithInlineSpec, which derives a base URL from the
 * request and embeds a chosen OpenAPI spec into the page. The asset endpoints return local static
 * files from the Swagger UI content directory. The port given to the constructor is the only state
 * kept, and the shown code only reports it in the health response.
 */
using System;
using System.Diagnostics;
using CalroVex;
using CalroVex.Common.TriosRestApi.Infrastructure;
using CalroVex.Common.TriosRestApi.Middleware;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Health check endpoint handler.
    /// 
    /// Provides basic health monitoring and instance discovery functionality:
    /// - Health status checks
    /// - Instance information retrieval
    /// - API documentation pages
    /// </summary>
    internal class HealthHandler : BaseApiHandler
    {
        /// <summary>
        /// Port reported in the health payload; nothing here binds to it or checks it, so a wrong
        /// value only makes the health response misreport.
        /// </summary>
        private readonly int _port;

        /// <summary>
        /// Initializes a new instance of the HealthHandler class.
        /// </summary>
        /// <param name="port">The port number the server is listening on (default: 8080)</param>
        public HealthHandler(int port = 8080)
        {
            // Stored as given with no range check; the 8080 default applies only when the caller
            // omits the argument.
            _port = port;
        }

        /// <summary>
        /// Status and version are fixed strings and the timestamp is taken in UTC at call time,
        /// while the process id, instance name and port let a caller tell which running process
        /// answered.
        /// </summary>
        public string GetHealth(RequestContext context)
        {
            try
            {
                var processId = Process.GetCurrentProcess().Id;
                // GetInstanceName falls back to the process name when the instrument lookup fails,
                // so an instrument problem does not turn the health check into an error response.
                var instanceName = GetInstanceName();

                var status = new HealthStatus
                {
                    Status = "running",
                    Timestamp = DateTime.UtcNow,
                    Version = "1.0.1",
                    ProcessId = processId,
                    InstanceName = instanceName,
                    Port = _port,
                };

                return CreateSuccessResponse(status);
            }
            catch (Exception ex)
            {
                // Any failure, such as reading the current process, is returned as the shared
                // error response rather than thrown to the caller.
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// Picks the most specific available label in order: serial number, then instrument name,
        /// then instrument type, then process name. Empty strings count as missing, so an
        /// instrument with an empty serial but a name yields the name. A type equal to the default
        /// value of its type is also treated as missing.
        /// </summary>
        private string GetInstanceName()
        {
            try
            {
                // If MainApp.App does not implement IHasInstrument, the as-cast yields null and
                // the null-conditional check falls through to the process name.
                var hasInstrument = MainApp.App as IHasInstrument;
                if (hasInstrument?.Instrument != null)
                {
                    // Priority 1: Use serial number if available (most unique)
                    if (!string.IsNullOrEmpty(hasInstrument.Instrument.SerialNumber))
                    {
                        return hasInstrument.Instrument.SerialNumber;
                    }

                    // Priority 2: Use instrument name if available
                    if (!string.IsNullOrEmpty(hasInstrument.Instrument.Name))
                    {
                        return hasInstrument.Instrument.Name;
                    }

                    // Priority 3: Use instrument type
                    if (hasInstrument.Instrument.InstrumentType != default)
                    {
                        return hasInstrument.Instrument.InstrumentType.ToString();
                    }
                }

                // Fallback: Use process name
                return Process.GetCurrentProcess().ProcessName;
            }
            catch
            {
                // Any exception from the instrument lookup yields the process name, the same value
                // as the no-instrument path.
                return Process.GetCurrentProcess().ProcessName;
            }
        }

        /// <summary>
        /// Returns whatever InstanceRegistry currently holds; the shape of each entry comes from
        /// that registry and CreateSuccessResponse.
        /// </summary>
        public string GetInstances(RequestContext context)
        {
            try
            {
                var instances = InstanceRegistry.GetAllInstances();
                return CreateSuccessResponse(instances);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// Returns interactive HTML documentation (ReDoc) directly from the process.
        /// 
        /// GET /api/redoc
        /// </summary>
        public string GetRedoc(RequestContext context)
        {
            try
            {
                var basePath = context.Request.Url.Scheme + "://" + context.Request.Url.Authority + "/api/".TrimEnd('/');
                var specUrl = RestApiUrlHelpers.BuildOpenApiUrl(basePath, null);

                // The unversioned spec URL is the default. It is rebuilt with "v1" only when the
                // routed path begins with "/v1/", compared case-insensitively, so a path such as
                // "/V1/redoc" also selects v1.
                if (context.Path.StartsWith("/v1/", StringComparison.OrdinalIgnoreCase))
                {
                    specUrl = RestApiUrlHelpers.BuildOpenApiUrl(basePath, "v1");
                }

                // The result is HTML built around the spec URL; unlike ReadSwaggerUiAsset, this
                // method sets no ContentType.
                return OpenApiSpecHtmlBuilder.BuildRedocHtml(specUrl);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// GET /api/swagger-ui - Swagger UI for the full spec.
        /// </summary>
        public string GetSwaggerUi(RequestContext context)
        {
            try
            {
                // Embeds the full spec text in the page with the default title (null) and offers
                // it for download as trios-openapi-full.json.
                return BuildSwaggerUiHtmlForRequestWithInlineSpec(context, OpenApiSpecProvider.GetOpenApiSpec(), null, "trios-openapi-full.json");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>Local Swagger UI CSS. 404 if the file is not deployed.</summary>
        public string GetSwaggerUiAssetCss(RequestContext context)
        {
            return ReadSwaggerUiAsset(context, "swagger-ui.css", "text/css; charset=utf-8");
        }

        /// <summary>Local Swagger UI bundle.</summary>
        public string GetSwaggerUiAssetBundleJs(RequestContext context)
        {
            // The three asset endpoints differ only in file name and content type; each file is
            // looked up in the same Swagger UI content directory.
            return ReadSwaggerUiAsset(context, "swagger-ui-bundle.js", "application/javascript; charset=utf-8");
        }

        /// <summary>Local Swagger UI standalone preset.</summary>
        public string GetSwaggerUiAssetStandalonePresetJs(RequestContext context)
        {
            return ReadSwaggerUiAsset(context, "swagger-ui-standalone-preset.js", "application/javascript; charset=utf-8");
        }

        /// <summary>
        /// Swagger UI HTML with the spec inline, using script and style URLs resolved for the request.
        /// </summary>
        private static string BuildSwaggerUiHtmlForRequestWithInlineSpec(
            RequestContext context,
            string openApiJson,
            string pageTitle = null,
            string openApiDownloadFileName = "openapi.json")
        {
            var pathPrefix = context.Request.Url.Scheme + "://" + context.Request.Url.Authority + "/api/".TrimEnd('/');
            // The resolver derives the bundle script, standalone preset and stylesheet URLs from
            // the base path through out parameters, and the HTML builder receives them unchanged.
            SwaggerUiAssetResolver.ResolveScriptAndStyleUrls(pathPrefix, out var js, out var standalone, out var css);
            return OpenApiSpecHtmlBuilder.BuildSwaggerUiHtmlWithInlineSpec(
                openApiJson,
                pageTitle,
                js,
                standalone,
                css,
                openApiDownloadFileName,
                pathPrefix);
        }

        /// <summary>
        /// On the missing-file and success paths it sets context.Response.ContentType before
        /// returning, so the declared type matches the body that is returned.
        /// </summary>
        private string ReadSwaggerUiAsset(RequestContext context, string fileName, string contentType)
        {
            try
            {
                var dir = SwaggerUiAssetResolver.GetSwaggerUiContentDirectory();
                // Path.Combine joins the resolved directory with a fixed file name; the name comes
                // from the three asset endpoints, not from the request.
                var path = System.IO.Path.Combine(dir, fileName);
                if (!System.IO.File.Exists(path))
                {
                    // The error body is JSON, so the content type is set to JSON rather than the
                    // asset's own type before the 404 response is built.
                    context.Response.ContentType = "application/json";
                    return CreateErrorResponse(
                        context,
                        "Swagger UI static file is not deployed. Run Helpers\\" +
                        "Vendor-SwaggerUi.ps1" +
                        " from the TriosRestApi project folder, then rebuild.",
                        404);
                }

                context.Response.ContentType = contentType;
                // ReadAllText returns the whole file as one string; a read failure is caught below
                // and becomes an error response.
                return System.IO.File.ReadAllText(path);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// GET /api/swagger-ui/hr - Swagger UI (HR plane + common).
        /// </summary>
        public string GetSwaggerUiHr(RequestContext context)
        {
            try
            {
                // Each plane-specific page below follows GetSwaggerUi, differing only in its spec
                // getter, page title and download file name.
                return BuildSwaggerUiHtmlForRequestWithInlineSpec(
                    context,
                    OpenApiSpecProvider.GetHrOpenApiSpec(),
                    "TRIOS REST API - Swagger UI (HR + common)",
                    "trios-openapi-hr.json");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// GET /api/swagger-ui/common - Swagger UI (common only).
        /// </summary>
        public string GetSwaggerUiCommon(RequestContext context)
        {
            try
            {
                return BuildSwaggerUiHtmlForRequestWithInlineSpec(
                    context,
                    OpenApiSpecProvider.GetCommonTriosOpenApiSpec(),
                    "TRIOS REST API - Swagger UI (Common only)",
                    "trios-openapi-common.json");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// GET /api/swagger-ui/tma - Swagger UI (TMA only).
        /// </summary>
        public string GetSwaggerUiTma(RequestContext context)
        {
            try
            {
                return BuildSwaggerUiHtmlForRequestWithInlineSpec(
                    context,
                    OpenApiSpecProvider.GetTmaOpenApiSpec(),
                    "TRIOS REST API - Swagger UI (TMA only)",
                    "trios-openapi-tma.json");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// GET /api/swagger-ui/dsc - Swagger UI (DSC only).
        /// </summary>
        public string GetSwaggerUiDsc(RequestContext context)
        {
            try
            {
                return BuildSwaggerUiHtmlForRequestWithInlineSpec(
                    context,
                    OpenApiSpecProvider.GetDscOpenApiSpec(),
                    "TRIOS REST API - Swagger UI (DSC only)",
                    "trios-openapi-dsc.json");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// GET /api/swagger-ui/tga - Swagger UI (TGA only).
        /// </summary>
        public string GetSwaggerUiTga(RequestContext context)
        {
            try
            {
                return BuildSwaggerUiHtmlForRequestWithInlineSpec(
                    context,
                    OpenApiSpecProvider.GetTgaOpenApiSpec(),
                    "TRIOS REST API - Swagger UI (TGA only)",
                    "trios-openapi-tga.json");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// GET /api/swagger-ui/sdt - Swagger UI (SDT only).
        /// </summary>
        public string GetSwaggerUiSdt(RequestContext context)
        {
            try
            {
                return BuildSwaggerUiHtmlForRequestWithInlineSpec(
                    context,
                    OpenApiSpecProvider.GetSdtOpenApiSpec(),
                    "TRIOS REST API - Swagger UI (SDT only)",
                    "trios-openapi-sdt.json");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// GET /api/swagger-ui/dma - Swagger UI (DMA only).
        /// </summary>
        public string GetSwaggerUiDma(RequestContext context)
        {
            try
            {
                return BuildSwaggerUiHtmlForRequestWithInlineSpec(
                    context,
                    OpenApiSpecProvider.GetDmaOpenApiSpec(),
                    "TRIOS REST API - Swagger UI (DMA only)",
                    "trios-openapi-dma.json");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// GET /api/swagger-ui/ares - Swagger UI (ARES + common).
        /// </summary>
        public string GetSwaggerUiAres(RequestContext context)
        {
            try
            {
                return BuildSwaggerUiHtmlForRequestWithInlineSpec(
                    context,
                    OpenApiSpecProvider.GetAresOpenApiSpec(),
                    "TRIOS REST API - Swagger UI (ARES + common)",
                    "trios-openapi-ares.json");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// GET /api/swagger-ui/x3dsc - Swagger UI (X3 DSC only).
        /// </summary>
        public string GetSwaggerUiX3Dsc(RequestContext context)
        {
            try
            {
                return BuildSwaggerUiHtmlForRequestWithInlineSpec(
                    context,
                    OpenApiSpecProvider.GetX3DscOpenApiSpec(),
                    "TRIOS REST API - Swagger UI (X3 DSC only)",
                    "trios-openapi-x3dsc.json");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }
    }
}
