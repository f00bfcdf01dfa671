/*
 * Builds the REST server's whole route table. RegisterRoutes creates one instance of each
 * operations handler and registers the core set twice through RegisterRouteSet, first with the
 * "v1" version and then with a null version. It then adds the instrument-prefixed routes through a
 * fixed sequence of helper calls. Each handler method is adapted to the registry's RouteHandler
 * shape by one of four wrappers: it runs synchronously, reads the request body first, or sets a
 * JSON or HTML content type. Routes shared by several instrument families go to
 * InstrumentRouteDispatcher along with the candidate handlers. Bodies are read once per
 * RequestContext, cached on it, and capped by a static byte limit that RegisterRoutes sets before
 * registering anything.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using CalroVex.Common.TriosRestApi.Handlers;
using CalroVex.Common.TriosRestApi.Infrastructure;
using CalroVex.Common.TriosRestApi.Middleware;
using CalroVex.Common.TriosRestApi.Services;

namespace CalroVex.Common.TriosRestApi.Middleware
{
    /// <summary>
    /// Configures API routes for the REST API server
    /// </summary>
    /// <remarks>
    /// Routes are registered in the following groups:
    /// 1. Health, OpenAPI and Swagger Routes - without instrument prefix
    /// 2. Authentication Routes (login, verify-token, refresh-token) - without instrument prefix, only when JWT is enabled
    /// 3. Application and Application Settings Routes - without instrument prefix
    /// 4. Dialog Routes - without instrument prefix
    /// 5. Instrument Info Routes - without instrument prefix
    /// 6. Shared instrument Routes (results export, status, errors, signals, queue) - with instrument prefix
    /// 7. Furnace, autosampler, gas and from-sequence routes - with instrument prefix
    /// 8. TMA, DSC, HR and DMA-specific routes - with instrument prefix
    /// </remarks>
    internal static class RouteConfiguration
    {
        // Current API version - used for versioned routes only
        private const string CurrentApiVersion = "v1";

        /// <summary>
        /// Registers all API routes
        /// </summary>
        /// <remarks>
        /// The core route set is registered twice: once with the version prefix and once without:
        /// - health
        /// - app/ui-enabled
        /// - auth/login (only when JWT is enabled)
        /// - dialog/show-message
        /// - instrument/info (shared endpoint, works across all instrument types)
        /// Instrument routes are registered with the instrument prefix, e.g.:
        /// - {instrument}/status
        /// - {instrument}/signals
        /// - tma/probe/status
        /// - dsc/autosampler/status
        /// </remarks>
        public static void RegisterRoutes(
            RouteRegistry registry,
            string baseUrl,
            bool jwtEnabled,
            JwtAuthenticationService jwtService,
            RestApiSettings settings,
            int port = 8080)
        {
            // Cache MaxRequestSizeBytes for use in ReadRequestBodyAsync to avoid allocations
            // Default to 10 MB if not specified
            if (settings != null && settings.MaxRequestSizeBytes > 0)
            {
                // A positive configured value is used as it is. ReadRequestBodyAsync reads this
                // static field on every request rather than when routes are registered, so a later
                // call to RegisterRoutes also changes the limit for routes registered by an
                // earlier call.
                _cachedMaxRequestSizeBytes = settings.MaxRequestSizeBytes;
            }
            else
            {
                // 10 * 1024 * 1024 = 10,485,760 bytes. This branch covers a null settings object
                // as well as a zero or negative MaxRequestSizeBytes. Both branches and the field
                // initializer leave the limit positive, which the maxRequestSize > 0 guards in
                // ReadRequestBodyAsync rely on to apply any check at all.
                _cachedMaxRequestSizeBytes = 10 * 1024 * 1024; // Default 10 MB
            }

            // Create handlers
            var healthHandler = new HealthHandler(port);
            // Each handler is created once here, and the same instance is captured by every route
            // lambda that uses it. That includes both the v1 and the unversioned copies of the
            // core set, so any state a handler keeps is shared between those two paths.
            var appHandler = new ApplicationOperationsHandler();
            var appSettingsHandler = new ApplicationSettingsHandler();
            var dialogHandler = new DialogOperationsHandler();
            var instrumentInfoHandler = new InstrumentInfoHandler();
            // One handler per instrument family is passed to several registration helpers below.
            // The same instance therefore backs its family's own routes and also the
            // cross-instrument routes that hand it to InstrumentRouteDispatcher.
            var tmaHandler = new TmaOperationsHandler();
            var dscHandler = new DscOperationsHandler();
            var tgaHandler = new TgaOperationsHandler();
            var sdtHandler = new SdtOperationsHandler();
            var hrHandler = new HrOperationsHandler();
            var dmaHandler = new DmaOperationsHandler();
            // Only the results export handler and the auth handler receive the settings object,
            // and it may still be null here because the size check above tolerates null.
            var resultsExportHandler = new ResultsExportHandler(settings);
            // Stays null unless JWT is enabled and a service was supplied. RegisterRouteSet
            // repeats the same two-part test before using it, so a null here just leaves out the
            // three auth routes in both the versioned and unversioned sets.
            AuthenticationOperationsHandler authHandler = null;
            if (jwtEnabled && jwtService != null)
            {
                authHandler = new AuthenticationOperationsHandler(jwtService, settings);
            }

            // ==========  REGISTER VERSIONED ROUTES (v1 prefix) ==========
            RegisterRouteSet(registry, healthHandler, appHandler, appSettingsHandler, dialogHandler,
                instrumentInfoHandler, authHandler, jwtEnabled, CurrentApiVersion);

            // ========== REGISTER BASE ROUTES (Non-Versioned) ==========
            RegisterRouteSet(registry, healthHandler, appHandler, appSettingsHandler, dialogHandler,
                instrumentInfoHandler, authHandler, jwtEnabled, null);

            // ========== REGISTER INSTRUMENT ROUTES (with {instrument} prefix) ==========
            RegisterSharedInstrumentRoutes(registry, tmaHandler, dscHandler, tgaHandler, sdtHandler, hrHandler, dmaHandler, resultsExportHandler);
            // Cross-instrument routes (furnace, from-sequence, autosampler, gases)
            RegisterFurnaceRoutes(registry, tmaHandler, tgaHandler, sdtHandler, hrHandler);
            // From-sequence is registered apart from the shared queue routes and is offered only
            // to the DSC, TGA and SDT handlers. The TMA counterpart is the
            // queue/sequences/{sequenceId}/load route added by RegisterTmaInstrumentRoutes.
            RegisterFromSequenceRoute(registry, dscHandler, tgaHandler, sdtHandler);
            RegisterAutosamplerRoutes(registry, dscHandler, tgaHandler, sdtHandler, hrHandler);
            RegisterGasRoutes(registry, tgaHandler, sdtHandler, hrHandler);
            // The instrument-specific sets follow the cross-instrument ones and reuse some paths
            // with other HTTP methods. GET temperature and GET geometry come from the HR/DMA
            // shared set, while PUT temperature and PUT/PATCH geometry come from the DMA set.
            RegisterTmaInstrumentRoutes(registry, tmaHandler);
            RegisterDscInstrumentRoutes(registry, dscHandler);
            // The HR/DMA shared set is registered before the HR-only and DMA-only sets. When
            // adding a path to more than one of these sets, note this order, because RouteRegistry
            // decides how a repeated method and path pair is treated.
            RegisterHrDmaSharedInstrumentRoutes(registry, hrHandler, dmaHandler);
            RegisterHrInstrumentRoutes(registry, hrHandler);
            RegisterDmaInstrumentRoutes(registry, dmaHandler);
        }

        /// <summary>
        /// Registers the static core infrastructure API routes: Health & Monitoring,
        /// Authentication, Application Operations, Application Settings, Dialog Operations,
        /// and Instrument Info Routes.
        /// </summary>
        /// <remarks>
        /// These routes cover health checks, authentication, app control, and app settings.
        /// </remarks>
        private static void RegisterRouteSet(
            RouteRegistry registry,
            HealthHandler healthHandler,
            ApplicationOperationsHandler appHandler,
            ApplicationSettingsHandler appSettingsHandler,
            DialogOperationsHandler dialogHandler,
            InstrumentInfoHandler instrumentInfoHandler,
            AuthenticationOperationsHandler authHandler,
            bool jwtEnabled,
            string version)
        {
            // Health and System Routes
            registry.Register(HttpMethod.Get, "health", WrapSyncHandler(healthHandler.GetHealth), version);
            // instances is served by the same health handler as health. Both go through
            // WrapSyncHandler, so they receive only the RequestContext and no body is read.
            registry.Register(HttpMethod.Get, "instances", WrapSyncHandler(healthHandler.GetInstances), version);
            // WrapJsonResponse calls the spec provider afresh on every request and marks the reply
            // application/json. The provider gets no context, so the spec returned does not depend
            // on anything in the request.
            registry.Register(HttpMethod.Get, "openapi.json", WrapJsonResponse(OpenApiSpecProvider.GetOpenApiSpec), version);
            registry.Register(HttpMethod.Get, "openapi-hr.json", WrapJsonResponse(OpenApiSpecProvider.GetHrOpenApiSpec), version);
            registry.Register(HttpMethod.Get, "openapi-common.json", WrapJsonResponse(OpenApiSpecProvider.GetCommonTriosOpenApiSpec), version);
            registry.Register(HttpMethod.Get, "openapi-tma.json", WrapJsonResponse(OpenApiSpecProvider.GetTmaOpenApiSpec), version);
            registry.Register(HttpMethod.Get, "openapi-dsc.json", WrapJsonResponse(OpenApiSpecProvider.GetDscOpenApiSpec), version);
            registry.Register(HttpMethod.Get, "openapi-tga.json", WrapJsonResponse(OpenApiSpecProvider.GetTgaOpenApiSpec), version);
            registry.Register(HttpMethod.Get, "openapi-sdt.json", WrapJsonResponse(OpenApiSpecProvider.GetSdtOpenApiSpec), version);
            registry.Register(HttpMethod.Get, "openapi-dma.json", WrapJsonResponse(OpenApiSpecProvider.GetDmaOpenApiSpec), version);
            registry.Register(HttpMethod.Get, "openapi-x3dsc.json", WrapJsonResponse(OpenApiSpecProvider.GetX3DscOpenApiSpec), version);
            // openapi-diag has no .json suffix but is still served through WrapJsonResponse, so it
            // is sent with the JSON content type.
            registry.Register(HttpMethod.Get, "openapi-diag", WrapJsonResponse(OpenApiSpecProvider.GetDiagnosticReport), version);
            // Alias route serving the same spec as openapi.json.
            registry.Register(HttpMethod.Get, "swagger.json", WrapJsonResponse(OpenApiSpecProvider.GetOpenApiSpec), version);
            // The bare swagger path goes to GetRedoc rather than to a Swagger UI page. The
            // swagger-ui paths below each map to their own page method.
            registry.Register(HttpMethod.Get, "swagger", WrapHtmlResponse(healthHandler.GetRedoc), version);
            // The swagger-ui page paths use the same suffixes as the openapi spec paths above: hr,
            // common, tma, dsc, tga, sdt, dma and x3dsc. The default page and default spec have no
            // suffix.
            registry.Register(HttpMethod.Get, "swagger-ui", WrapHtmlResponse(healthHandler.GetSwaggerUi), version);
            registry.Register(HttpMethod.Get, "swagger-ui-hr", WrapHtmlResponse(healthHandler.GetSwaggerUiHr), version);
            registry.Register(HttpMethod.Get, "swagger-ui-common", WrapHtmlResponse(healthHandler.GetSwaggerUiCommon), version);
            registry.Register(HttpMethod.Get, "swagger-ui-tma", WrapHtmlResponse(healthHandler.GetSwaggerUiTma), version);
            registry.Register(HttpMethod.Get, "swagger-ui-dsc", WrapHtmlResponse(healthHandler.GetSwaggerUiDsc), version);
            registry.Register(HttpMethod.Get, "swagger-ui-tga", WrapHtmlResponse(healthHandler.GetSwaggerUiTga), version);
            registry.Register(HttpMethod.Get, "swagger-ui-sdt", WrapHtmlResponse(healthHandler.GetSwaggerUiSdt), version);
            registry.Register(HttpMethod.Get, "swagger-ui-dma", WrapHtmlResponse(healthHandler.GetSwaggerUiDma), version);
            registry.Register(HttpMethod.Get, "swagger-ui-x3dsc", WrapHtmlResponse(healthHandler.GetSwaggerUiX3Dsc), version);
            // The CSS and JavaScript asset routes use WrapSyncHandler, not WrapHtmlResponse. This
            // class therefore sets no content type for these files.
            registry.Register(HttpMethod.Get, "swagger-ui-assets/swagger-ui.css", WrapSyncHandler(healthHandler.GetSwaggerUiAssetCss), version);
            registry.Register(HttpMethod.Get, "swagger-ui-assets/swagger-ui-bundle.js", WrapSyncHandler(healthHandler.GetSwaggerUiAssetBundleJs), version);
            registry.Register(HttpMethod.Get, "swagger-ui-assets/swagger-ui-standalone-preset.js", WrapSyncHandler(healthHandler.GetSwaggerUiAssetStandalonePresetJs), version);

            // JWT Authentication Routes (only when JWT is enabled)
            if (jwtEnabled && authHandler != null)
            {
                // Login, verify-token and refresh-token all read the body through
                // WrapAsyncHandlerWithBody, so each is subject to the request size limit. Each
                // also receives null rather than an empty string when the request has no entity
                // body.
                registry.Register(HttpMethod.Post, "auth/login", WrapAsyncHandlerWithBody(authHandler.Login), version);
                registry.Register(HttpMethod.Post, "auth/verify-token", WrapAsyncHandlerWithBody(authHandler.VerifyToken), version);
                registry.Register(HttpMethod.Post, "auth/refresh-token", WrapAsyncHandlerWithBody(authHandler.RefreshToken), version);
            }

            // Application Routes
            registry.Register(HttpMethod.Get, "app/ui-enabled", WrapSyncHandler(appHandler.GetUIEnabled), version);
            // GET and PUT share the app/ui-enabled path with different wrappers. The getter runs
            // synchronously and never reads a body. The setter reads and size-checks the body
            // before SetUIEnabled runs.
            registry.Register(HttpMethod.Put, "app/ui-enabled", WrapAsyncHandlerWithBody(appHandler.SetUIEnabled), version);
            // The show, hide, start and stop actions are POSTs but use WrapSyncHandler. Any body
            // sent with them is never read by this class, and the handler methods receive only the
            // context.
            registry.Register(HttpMethod.Post, "app/show", WrapSyncHandler(appHandler.ShowTrios), version);
            registry.Register(HttpMethod.Post, "app/hide", WrapSyncHandler(appHandler.HideTrios), version);
            registry.Register(HttpMethod.Post, "control/start", WrapSyncHandler(appHandler.ControlStart), version);
            registry.Register(HttpMethod.Post, "control/stop", WrapSyncHandler(appHandler.ControlStop), version);

            // Application Settings Routes
            registry.Register(HttpMethod.Get, "app/settings/user", WrapSyncHandler(appSettingsHandler.GetUserSettings), version);
            // The four settings groups (user, json, analysis, lims) follow one pattern: a
            // synchronous GET and a body-reading PUT on the same path, each pair calling its own
            // handler methods.
            registry.Register(HttpMethod.Put, "app/settings/user", WrapAsyncHandlerWithBody(appSettingsHandler.SetUserSettings), version);
            registry.Register(HttpMethod.Get, "app/settings/json", WrapSyncHandler(appSettingsHandler.GetJsonSettings), version);
            registry.Register(HttpMethod.Put, "app/settings/json", WrapAsyncHandlerWithBody(appSettingsHandler.SetJsonSettings), version);
            registry.Register(HttpMethod.Get, "app/settings/analysis", WrapSyncHandler(appSettingsHandler.GetAnalysisSettings), version);
            registry.Register(HttpMethod.Put, "app/settings/analysis", WrapAsyncHandlerWithBody(appSettingsHandler.SetAnalysisSettings), version);
            registry.Register(HttpMethod.Get, "app/settings/lims", WrapSyncHandler(appSettingsHandler.GetLimsSettings), version);
            registry.Register(HttpMethod.Put, "app/settings/lims", WrapAsyncHandlerWithBody(appSettingsHandler.SetLimsSettings), version);

            // Dialog Operations
            registry.Register(HttpMethod.Post, "dialog/show-message", WrapAsyncHandlerWithBody(dialogHandler.ShowMessage), version);
            // Both dialog routes read the body before the handler runs, so an oversized body fails
            // in ReadRequestBodyAsync before DialogOperationsHandler sees the request.
            registry.Register(HttpMethod.Post, "dialog/notification", WrapAsyncHandlerWithBody(dialogHandler.ShowNotification), version);

            // Instrument Info Routes (no instrument prefix - works across all instrument types)
            // Both /instrument/info and /info are supported
            registry.Register(HttpMethod.Get, "instrument/info", WrapSyncHandler(instrumentInfoHandler.GetInstrumentInfo), version);
            // instrument/info and info call the same method. Because RegisterRouteSet runs twice,
            // four core paths reach GetInstrumentInfo in all: both names, with and without the
            // version.
            registry.Register(HttpMethod.Get, "info", WrapSyncHandler(instrumentInfoHandler.GetInstrumentInfo), version);
            // Capabilities gets no alias here, unlike info. The instrument-prefixed capabilities
            // route registered for HR calls a different method on the HR handler.
            registry.Register(HttpMethod.Get, "instrument/capabilities", WrapSyncHandler(instrumentInfoHandler.GetInstrumentCapabilities), version);
        }

        /// <summary>
        /// Registers the shared instrument routes that apply to all instrument
        /// types (TMA, DSC, X3DSC, TGA, SDT, HR, DMA): results export, status, errors,
        /// control panel signals, Method Editor experiment definition, etc.
        /// </summary>
        /// <remarks>
        /// These routes are identical across all instrument types and operate on the
        /// instrument determined by the {instrument} prefix in the URL.
        /// Queue definition routes are dispatched to TMA, DSC, TGA and SDT only.
        /// </remarks>
        private static void RegisterSharedInstrumentRoutes(
            RouteRegistry registry,
            TmaOperationsHandler tmaHandler,
            DscOperationsHandler dscHandler,
            TgaOperationsHandler tgaHandler,
            SdtOperationsHandler sdtHandler,
            HrOperationsHandler hrHandler,
            DmaOperationsHandler dmaHandler,
            ResultsExportHandler resultsExportHandler)
        {
            // Results export (instrument-prefixed paths)
            registry.RegisterInstrumentRoute(HttpMethod.Post, "results/export-json",
                WrapAsyncHandlerWithBody(resultsExportHandler.PostExportJson));
            // Job-status route for results export
            registry.RegisterInstrumentRoute(HttpMethod.Get, "results/export-json/jobs/{jobId}",
                WrapSyncHandler(resultsExportHandler.GetExportJsonJob));

            // These dispatch lambdas are passed to RegisterInstrumentRoute as they are, without a
            // wrapper. Each dispatcher method therefore already returns the RouteHandler result
            // type, and this class reads no body for them. The status route offers all six
            // instrument handlers.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "status",
                (context) => InstrumentRouteDispatcher.DispatchStatus(context, tmaHandler, dscHandler, tgaHandler, sdtHandler, hrHandler, dmaHandler));
            // wait-idle and wait-test-started are POSTs with no body wrapper. Reading any body,
            // and how long the wait lasts, are left to the dispatcher.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "status/wait-idle",
                (context) => InstrumentRouteDispatcher.DispatchWaitIdle(context, tmaHandler, dscHandler, tgaHandler, sdtHandler, hrHandler, dmaHandler));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "status/wait-test-started",
                (context) => InstrumentRouteDispatcher.DispatchWaitTestStarted(context, tmaHandler, dscHandler, tgaHandler, sdtHandler, hrHandler, dmaHandler));
            // sample-mode offers only the SDT and HR handlers to the dispatcher. The TMA, DSC, TGA
            // and DMA handlers are not passed for either the GET or the PUT.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "sample-mode",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGetSampleMode(c, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "sample-mode",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchPutSampleMode(c, body, sdtHandler, hrHandler)));
            // reference-pans offers the DSC, SDT and HR handlers for GET, PUT and DELETE alike, so
            // all three methods on this resource reach the same families.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "reference-pans",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGetReferencePans(c, dscHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "reference-pans",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchPutReferencePans(c, body, dscHandler, sdtHandler, hrHandler)));
            // {panNumber} is a path placeholder that this class never parses. DELETE uses
            // WrapSyncHandler, so no body is read and the pan must be identified from the path.
            registry.RegisterInstrumentRoute(HttpMethod.Delete, "reference-pans/{panNumber}",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchDeleteReferencePan(c, dscHandler, sdtHandler, hrHandler)));
            // errors offers all six handlers, like status and signals. HR also registers its own
            // errors routes later in RegisterHrInstrumentRoutes.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "errors",
                (context) => InstrumentRouteDispatcher.DispatchErrors(context, tmaHandler, dscHandler, tgaHandler, sdtHandler, hrHandler, dmaHandler));

            // Control panel thermocouple signals and values (shared across instruments)
            registry.RegisterInstrumentRoute(HttpMethod.Get, "signals",
                (context) => InstrumentRouteDispatcher.DispatchControlPanelSignals(context, tmaHandler, dscHandler, tgaHandler, sdtHandler, hrHandler, dmaHandler));

            // Method Editor: experiment definition / queue
            registry.RegisterInstrumentRoute(HttpMethod.Get, "queue/experiments",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchListQueueExperiments(c, tmaHandler, dscHandler, tgaHandler, sdtHandler)));
            // Every queue route in this method passes only the TMA, DSC, TGA and SDT handlers, so
            // HR and DMA handlers are never offered to a queue dispatcher from here.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "queue/experiments/validate",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchValidateExperimentDefinition(c, body, tmaHandler, dscHandler, tgaHandler, sdtHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "queue/experiments/new",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchAddNewExperimentsToQueue(c, body, tmaHandler, dscHandler, tgaHandler, sdtHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "queue/experiments/copy",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchCopyExperimentToQueue(c, body, tmaHandler, dscHandler, tgaHandler, sdtHandler)));
            // On {experimentId}, PUT .../position and PATCH read a body. GET details and DELETE
            // use WrapSyncHandler and read none, so the experiment is identified by the path
            // alone.
            registry.RegisterInstrumentRoute(HttpMethod.Put, "queue/experiments/{experimentId}/position",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchMoveExperimentInQueue(c, body, tmaHandler, dscHandler, tgaHandler, sdtHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "queue/experiments/{experimentId}",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGetExperimentDetails(c, tmaHandler, dscHandler, tgaHandler, sdtHandler)));
            // PATCH modifies a queued experiment through a body, while DELETE on the identical
            // path removes it with no body.
            registry.RegisterInstrumentRoute(HttpMethod.Patch, "queue/experiments/{experimentId}",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchModifyExperimentInQueue(c, body, tmaHandler, dscHandler, tgaHandler, sdtHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Delete, "queue/experiments/{experimentId}",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchRemoveExperimentFromQueue(c, tmaHandler, dscHandler, tgaHandler, sdtHandler)));
            // queue/status and queue/validate act on the whole queue and read no body. The
            // validate route for a single experiment follows.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "queue/status",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGetQueueStatus(c, tmaHandler, dscHandler, tgaHandler, sdtHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "queue/validate",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchValidateQueue(c, tmaHandler, dscHandler, tgaHandler, sdtHandler)));
            // This per-experiment validation is a GET without body, unlike
            // queue/experiments/validate above, which is a POST that reads a definition from the
            // body.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "queue/experiments/{experimentId}/validate",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchValidateQueuedExperiment(c, tmaHandler, dscHandler, tgaHandler, sdtHandler)));
        }

        /// <summary>
        /// Registers TMA-specific instrument routes: probe status, configuration, release, up, down;
        /// length status, zero, measure; TMA queue load from a sequence.
        /// All paths are under the {instrument} prefix, e.g.:
        /// tma/probe/status, tma/queue/sequences/{sequenceId}/load
        /// </summary>
        private static void RegisterTmaInstrumentRoutes(RouteRegistry registry, TmaOperationsHandler tmaHandler)
        {
            // TMA-specific probe routes
            registry.RegisterInstrumentRoute(HttpMethod.Get, "probe/status",
                WrapSyncHandler(tmaHandler.GetProbeStatus));
            // RegisterInstrumentRoute receives no instrument name, so this class does not tie the
            // probe and length paths to the tma prefix. Any such restriction lies with
            // RouteRegistry or with the handler.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "probe/configuration",
                WrapSyncHandler(tmaHandler.GetProbeConfiguration));
            // Release and the up/down moves are POSTs through WrapSyncHandler. They take no body,
            // and the TMA handler methods receive only the RequestContext.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "probe/release",
                WrapSyncHandler(tmaHandler.ReleaseProbe));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "probe/up",
                WrapSyncHandler(tmaHandler.MoveProbeUp));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "probe/down",
                WrapSyncHandler(tmaHandler.MoveProbeDown));

            // TMA-specific length routes
            registry.RegisterInstrumentRoute(HttpMethod.Get, "length/status",
                WrapSyncHandler(tmaHandler.GetLengthStatus));
            // Zeroing and measuring are POSTs without a body, like the probe moves. Any body a
            // client sends is ignored by this class.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "length/zero",
                WrapSyncHandler(tmaHandler.ZeroProbeLength));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "length/measure",
                WrapSyncHandler(tmaHandler.MeasureSampleLength));

            // Method Editor: load experiment from sequence (TMA)
            registry.RegisterInstrumentRoute(HttpMethod.Post, "queue/sequences/{sequenceId}/load",
                WrapAsyncHandlerWithBody(tmaHandler.LoadSequenceIntoQueue));
        }

        /// <summary>
        /// Registers DSC-specific instrument routes: sensors and PCA (status, shutter, settings).
        /// </summary>
        private static void RegisterDscInstrumentRoutes(RouteRegistry registry, DscOperationsHandler dscHandler)
        {
            // Sensors and PCA routes under the dsc/ instrument prefix.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "sensors",
                WrapSyncHandler(dscHandler.GetSensors));
            // GET and PUT share the sensors path. The PUT reads the body and passes it to
            // SetSensors, which receives null when the request has no entity body.
            registry.RegisterInstrumentRoute(HttpMethod.Put, "sensors",
                WrapAsyncHandlerWithBody(dscHandler.SetSensors));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "pca/status",
                WrapSyncHandler(dscHandler.GetPcaStatus));
            // The shutter action is a POST that reads a body, unlike the PCA status and settings
            // reads, which are synchronous.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "pca/shutter",
                WrapAsyncHandlerWithBody(dscHandler.SetPcaShutter));
            // PCA settings follow the same pattern as sensors: a synchronous GET and a
            // body-reading PUT on one path.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "pca/settings",
                WrapSyncHandler(dscHandler.GetPcaSettings));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "pca/settings",
                WrapAsyncHandlerWithBody(dscHandler.UpdatePcaSettings));
        }

        /// <summary>
        /// Registers all HR (rheometer) instrument-prefixed routes: gap,
        /// normal force, axial, rotation, rheology, bearing, temperature,
        /// fluid bath, humidity, purge gas, environment, trimmer, interfacial pump, accessories, geometry,
        /// experiment, procedure, capabilities, HR instrument info, calibration, instrument status/state,
        /// events, and errors.
        /// </summary>
        private static void RegisterHrInstrumentRoutes(
            RouteRegistry registry,
            HrOperationsHandler hr)
        {
            // In this method every read uses WrapSyncHandler, and every action uses
            // WrapAsyncHandlerWithBody, including stop, zero and raise-head. Each action therefore
            // reads and size-checks a body, and receives null when the request carries none.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "gap/status", WrapSyncHandler(hr.GetGapStatus));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "gap/go-to-gap", WrapAsyncHandlerWithBody(hr.PostGapGoToGap));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "gap/zero", WrapAsyncHandlerWithBody(hr.PostGapZero));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "gap/go-to-geometry-gap", WrapAsyncHandlerWithBody(hr.PostGapGoToGeometryGap));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "gap/go-to-trim-gap", WrapAsyncHandlerWithBody(hr.PostGapGoToTrimGap));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "gap/raise-head", WrapAsyncHandlerWithBody(hr.PostGapRaiseHead));
            // gap/stop reads a body like the other gap actions. A client sending a body larger
            // than the limit gets an exception before PostGapStop runs.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "gap/stop", WrapAsyncHandlerWithBody(hr.PostGapStop));

            // The bare normal-force GET and normal-force/status call two different methods,
            // GetNormalForce and GetNormalForceStatus.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "normal-force", WrapSyncHandler(hr.GetNormalForce));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "normal-force/start", WrapAsyncHandlerWithBody(hr.PostNormalForceStart));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "normal-force/stop", WrapAsyncHandlerWithBody(hr.PostNormalForceStop));
            // Configuration, setpoint and mode are PUTs, and start, stop, command and tare are
            // POSTs. All of them pass the body text unparsed to the HR handler.
            registry.RegisterInstrumentRoute(HttpMethod.Put, "normal-force/configuration", WrapAsyncHandlerWithBody(hr.PutNormalForceConfiguration));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "normal-force/setpoint", WrapAsyncHandlerWithBody(hr.PutNormalForceSetpoint));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "normal-force/mode", WrapSyncHandler(hr.GetNormalForceMode));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "normal-force/mode", WrapAsyncHandlerWithBody(hr.PutNormalForceMode));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "normal-force/command", WrapAsyncHandlerWithBody(hr.PostNormalForceCommand));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "normal-force/tare", WrapAsyncHandlerWithBody(hr.PostNormalForceTare));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "normal-force/status", WrapSyncHandler(hr.GetNormalForceStatus));

            registry.RegisterInstrumentRoute(HttpMethod.Get, "axial/status", WrapSyncHandler(hr.GetAxialStatus));

            // rotation/status is the read for the rotation group. The velocity and torque POSTs
            // read their values from the body.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "rotation/status", WrapSyncHandler(hr.GetRotationStatus));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "rotation/velocity", WrapAsyncHandlerWithBody(hr.PostRotationVelocity));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "rotation/torque", WrapAsyncHandlerWithBody(hr.PostRotationTorque));
            // rotation/slot GET reads the current slot, and rotation/go-to-slot POST reads a body,
            // so reading and moving use separate paths.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "rotation/slot", WrapSyncHandler(hr.GetRotationSlot));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "rotation/go-to-slot", WrapAsyncHandlerWithBody(hr.PostRotationGoToSlot));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "rotation/motor-mode", WrapSyncHandler(hr.GetRotationMotorMode));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "rotation/motor-mode", WrapAsyncHandlerWithBody(hr.PutRotationMotorMode));
            // rotation/stop reads a body like every other action in this method.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "rotation/stop", WrapAsyncHandlerWithBody(hr.PostRotationStop));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "rotation/motor-lock", WrapSyncHandler(hr.GetRotationMotorLock));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "rotation/motor-lock", WrapAsyncHandlerWithBody(hr.PutRotationMotorLock));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "rotation/zero-displacement", WrapAsyncHandlerWithBody(hr.PostRotationZeroDisplacement));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "rotation/go-home", WrapAsyncHandlerWithBody(hr.PostRotationGoHome));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "rotation/go-to-alignment", WrapAsyncHandlerWithBody(hr.PostRotationGoToAlignment));
            // GET and POST share rotation/displacement and call two separate handler methods.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "rotation/displacement", WrapSyncHandler(hr.GetRotationDisplacement));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "rotation/displacement", WrapAsyncHandlerWithBody(hr.PostRotationDisplacement));
            // rotational/status differs from rotation/status only in spelling and calls
            // GetRotationalStatus, a different method from GetRotationStatus.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "rotational/status", WrapSyncHandler(hr.GetRotationalStatus));

            // The rheology mode routes are PUTs with a body, and the status read is a synchronous
            // GET.
            registry.RegisterInstrumentRoute(HttpMethod.Put, "rheology/strain", WrapAsyncHandlerWithBody(hr.PutRheologyStrain));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "rheology/shear-rate", WrapAsyncHandlerWithBody(hr.PutRheologyShearRate));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "rheology/stress-mode", WrapAsyncHandlerWithBody(hr.PutRheologyStressMode));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "rheology/status", WrapSyncHandler(hr.GetRheologyStatus));
            // Bearing mode is a PUT and bearing status a GET, matching the rheology pattern above.
            registry.RegisterInstrumentRoute(HttpMethod.Put, "bearing/mode", WrapAsyncHandlerWithBody(hr.PutBearingMode));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "bearing/status", WrapSyncHandler(hr.GetBearingStatus));

            // HR temperature control uses temperature/setpoint and temperature/state. PUT on the
            // bare temperature path is registered for DMA in RegisterDmaInstrumentRoutes.
            registry.RegisterInstrumentRoute(HttpMethod.Put, "temperature/setpoint", WrapAsyncHandlerWithBody(hr.PutTemperatureSetpoint));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "temperature/state", WrapAsyncHandlerWithBody(hr.PutTemperatureState));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "temperature/status", WrapSyncHandler(hr.GetTemperatureStatus));

            // Fill and drain are POSTs with a body, and fluid-bath/status is the only read in this
            // group.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "fluid-bath/fill", WrapAsyncHandlerWithBody(hr.PostFluidBathFill));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "fluid-bath/drain", WrapAsyncHandlerWithBody(hr.PostFluidBathDrain));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "fluid-bath/status", WrapSyncHandler(hr.GetFluidBathStatus));

            // The bare humidity GET and humidity/status call two different methods. Only the
            // setpoint is writable.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "humidity", WrapSyncHandler(hr.GetHumidity));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "humidity/setpoint", WrapAsyncHandlerWithBody(hr.PutHumiditySetpoint));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "humidity/status", WrapSyncHandler(hr.GetHumidityStatus));

            registry.RegisterInstrumentRoute(HttpMethod.Put, "purge-gas/state", WrapAsyncHandlerWithBody(hr.PutPurgeGasState));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "purge-gas/status", WrapSyncHandler(hr.GetPurgeGasStatus));

            registry.RegisterInstrumentRoute(HttpMethod.Get, "environment/status", WrapSyncHandler(hr.GetEnvironmentStatus));

            // Trimmer motion is a PUT and go-to-gap a POST, both with a body. trimmer/go-to-gap is
            // a separate path from gap/go-to-trim-gap above.
            registry.RegisterInstrumentRoute(HttpMethod.Put, "trimmer/motion", WrapAsyncHandlerWithBody(hr.PutTrimmerMotion));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "trimmer/go-to-gap", WrapAsyncHandlerWithBody(hr.PostTrimmerGoToGap));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "trimmer/status", WrapSyncHandler(hr.GetTrimmerStatus));

            // The bare interfacial-pump GET and interfacial-pump/status call two different
            // methods. Only the state is writable.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "interfacial-pump", WrapSyncHandler(hr.GetInterfacialPump));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "interfacial-pump/state", WrapAsyncHandlerWithBody(hr.PutInterfacialPumpState));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "interfacial-pump/status", WrapSyncHandler(hr.GetInterfacialPumpStatus));

            registry.RegisterInstrumentRoute(HttpMethod.Get, "accessories/status", WrapSyncHandler(hr.GetAccessoriesStatus));

            registry.RegisterInstrumentRoute(HttpMethod.Get, "geometry/available", WrapSyncHandler(hr.GetGeometryAvailable));
            // geometry/active/status and geometry/status call two different methods,
            // GetGeometryActiveStatus and GetGeometryStatusAxis.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "geometry/active/status", WrapSyncHandler(hr.GetGeometryActiveStatus));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "geometry/status", WrapSyncHandler(hr.GetGeometryStatusAxis));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "geometry/active", WrapSyncHandler(hr.GetGeometryActiveDetail));
            // geometry/active accepts GET and PUT, and the same pairing repeats for the dimensions
            // and calibration sub-paths.
            registry.RegisterInstrumentRoute(HttpMethod.Put, "geometry/active", WrapAsyncHandlerWithBody(hr.PutGeometryActive));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "geometry/active/dimensions", WrapSyncHandler(hr.GetGeometryActiveDimensions));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "geometry/active/dimensions", WrapAsyncHandlerWithBody(hr.PutGeometryActiveDimensions));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "geometry/active/calibration", WrapSyncHandler(hr.GetGeometryActiveCalibration));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "geometry/active/calibration", WrapAsyncHandlerWithBody(hr.PutGeometryActiveCalibration));
            // The inertia, mass, gap-zero and smart-swap calibration actions are POSTs under
            // geometry/active/calibration, so each reads and size-checks a body.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "geometry/active/calibration/inertia", WrapAsyncHandlerWithBody(hr.PostGeometryCalInertia));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "geometry/active/calibration/mass", WrapAsyncHandlerWithBody(hr.PostGeometryCalMass));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "geometry/active/calibration/gap-zero", WrapAsyncHandlerWithBody(hr.PostGeometryCalGapZero));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "geometry/active/calibration/smart-swap/read", WrapAsyncHandlerWithBody(hr.PostGeometrySmartSwapRead));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "geometry/active/calibration/smart-swap/write", WrapAsyncHandlerWithBody(hr.PostGeometrySmartSwapWrite));

            // POST experiment is sent straight to the HR handler. GET experiment on the same path
            // is registered through the HR/DMA dispatcher in RegisterHrDmaSharedInstrumentRoutes.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "experiment", WrapAsyncHandlerWithBody(hr.PostExperimentCreate));
            // PUT procedure is sent straight to the HR handler. GET and PATCH on the same path go
            // through the HR/DMA dispatcher.
            registry.RegisterInstrumentRoute(HttpMethod.Put, "procedure", WrapAsyncHandlerWithBody(hr.PutProcedureDocument));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "experiment/status", WrapSyncHandler(hr.GetExperimentStatus));

            // The prefixed capabilities and capabilities/status reads are HR handler methods. They
            // are separate from the unprefixed instrument/capabilities route in RegisterRouteSet.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "capabilities", WrapSyncHandler(hr.GetCapabilities));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "capabilities/status", WrapSyncHandler(hr.GetCapabilitiesStatus));

            // The prefixed instrument/info and info both call GetHrInstrumentInfo. The unprefixed
            // pair in RegisterRouteSet calls InstrumentInfoHandler instead.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "instrument/info", WrapSyncHandler(hr.GetHrInstrumentInfo));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "info", WrapSyncHandler(hr.GetHrInstrumentInfo));

            // calibration returns a summary and calibration/status a status. The four calibration
            // actions below are body-reading PUT or POST calls.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "calibration", WrapSyncHandler(hr.GetCalibrationSummary));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "calibration/status", WrapSyncHandler(hr.GetCalibrationStatus));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "calibration/temperature/span-offset", WrapAsyncHandlerWithBody(hr.PutCalibrationTempSpanOffset));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "calibration/rotation/bearing-friction", WrapAsyncHandlerWithBody(hr.PostCalibrationBearingFriction));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "calibration/rotation/bearing-compliance", WrapAsyncHandlerWithBody(hr.PostCalibrationBearingCompliance));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "calibration/transducer/zero", WrapAsyncHandlerWithBody(hr.PostCalibrationTransducerZero));

            // instrument/status is read with GET and instrument/state is written with PUT, on two
            // different paths.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "instrument/status", WrapSyncHandler(hr.GetInstrumentRootStatus));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "instrument/state", WrapAsyncHandlerWithBody(hr.PutState));

            // events is a POST that reads a body.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "events", WrapAsyncHandlerWithBody(hr.PostEvents));

            registry.RegisterInstrumentRoute(HttpMethod.Get, "errors/status", WrapSyncHandler(hr.GetErrorsStatus));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "errors", WrapSyncHandler(hr.GetErrorsList));
            // {errorId} is a path placeholder that this class never parses. The acknowledgement
            // reads a body like the other HR actions.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "errors/{errorId}/ack", WrapAsyncHandlerWithBody(hr.PostAcknowledgeError));
        }

        /// <summary>
        /// Registers instrument routes that exist on both HR and DMA modes with dispatcher policy:
        /// GET temperature, geometry, geometry/available, geometry/create, geometry/delete; GET experiment;
        /// procedure GET/PATCH; procedure load; sample info and sample dimensions GET/PUT.
        /// </summary>
        private static void RegisterHrDmaSharedInstrumentRoutes(
            RouteRegistry registry,
            HrOperationsHandler hr,
            DmaOperationsHandler dma)
        {
            // Every dispatcher call in this method receives only the HR and DMA handlers, except
            // procedure/load, which receives only DMA.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "temperature",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGetTemperature(c, hr, dma)));
            // GET geometry, geometry/available, POST geometry/create, geometry/delete registered here.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "geometry",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGetGeometry(c, hr, dma)));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "geometry/available",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGetGeometryAvailable(c, hr, dma)));
            // geometry/create and geometry/delete are both POSTs that read a body. Deletion is not
            // a DELETE request here.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "geometry/create",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchPostGeometryCreate(c, body, hr, dma)));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "geometry/delete",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchPostGeometryDelete(c, body, hr, dma)));

            // GET experiment and GET procedure are dispatched between HR and DMA. Their write
            // routes are registered elsewhere.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "experiment",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGetExperiment(c, hr, dma)));

            registry.RegisterInstrumentRoute(HttpMethod.Get, "procedure",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGetProcedure(c, hr, dma)));
            // procedure/load passes only the DMA handler, so the dispatcher has no HR handler to
            // choose for this route.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "procedure/load", WrapAsyncHandlerWithBody(
                (c, body) => InstrumentRouteDispatcher.DispatchPostProcedureLoad(c, body, dma)));
            // PATCH procedure is dispatched between HR and DMA, while PUT procedure is registered
            // for HR alone in RegisterHrInstrumentRoutes.
            registry.RegisterInstrumentRoute(HttpMethod.Patch, "procedure",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchPatchProcedure(c, body, hr, dma)));

            // Sample info and sample dimensions each get a synchronous GET and a body-reading PUT,
            // all dispatched between HR and DMA.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "sample/info",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGetSampleInfo(c, hr, dma)));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "sample/info",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchPutSampleInfo(c, body, hr, dma)));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "sample/dimensions",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGetSampleDimensions(c, hr, dma)));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "sample/dimensions",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchPutSampleDimensions(c, body, hr, dma)));
        }

        /// <summary>
        /// Registers DMA motor routes, DMA temperature and cooling gas routes,
        /// and DMA geometry PUT/PATCH routes not in the shared HR/DMA section above.
        /// </summary>
        private static void RegisterDmaInstrumentRoutes(RouteRegistry registry, DmaOperationsHandler dma)
        {
            // The DMA motor status read is synchronous. Mode is set with POST, while absolute
            // position and preload are set with PUT, and all three read a body.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "motor/status", WrapSyncHandler(dma.GetMotorStatus));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "motor/mode", WrapAsyncHandlerWithBody(dma.PostMotorMode));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "motor/absolute-position", WrapAsyncHandlerWithBody(dma.PutMotorAbsolutePosition));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "motor/preload", WrapAsyncHandlerWithBody(dma.PutMotorPreload));

            // PUT temperature goes straight to the DMA handler. GET temperature on the same path
            // is dispatched between HR and DMA in the shared method.
            registry.RegisterInstrumentRoute(HttpMethod.Put, "temperature", WrapAsyncHandlerWithBody(dma.PutTemperature));
            // cooling-gas has a synchronous GET and a body-reading PUT, both on the DMA handler.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "cooling-gas", WrapSyncHandler(dma.GetCoolingGas));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "cooling-gas", WrapAsyncHandlerWithBody(dma.PutCoolingGas));

            // PUT and PATCH geometry go straight to DMA, while GET geometry on that path comes
            // from the shared HR/DMA method.
            registry.RegisterInstrumentRoute(HttpMethod.Put, "geometry", WrapAsyncHandlerWithBody(dma.PutGeometry));
            registry.RegisterInstrumentRoute(HttpMethod.Patch, "geometry", WrapAsyncHandlerWithBody(dma.PatchGeometry));
        }

        /// <summary>
        /// Registers furnace routes: status/open/close/wait, dispatched across TMA, TGA, SDT and HR.
        /// </summary>
        private static void RegisterFurnaceRoutes(RouteRegistry registry, TmaOperationsHandler tmaHandler, TgaOperationsHandler tgaHandler, SdtOperationsHandler sdtHandler, HrOperationsHandler hrHandler)
        {
            // All five furnace routes use WrapSyncHandler, including the POST actions and waits,
            // so no body is read. Any time a wait takes is spent on the calling thread before the
            // completed Task is returned. The DSC handler is not passed.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "furnace/status",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchFurnaceStatus(c, tmaHandler, tgaHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "furnace/open",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchFurnaceOpen(c, tmaHandler, tgaHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "furnace/close",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchFurnaceClose(c, tmaHandler, tgaHandler, sdtHandler, hrHandler)));
            // wait-open and wait-closed take the same four handlers as open and close, so a family
            // that can move the furnace can also be waited on here.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "furnace/wait-open",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchFurnaceWaitOpen(c, tmaHandler, tgaHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "furnace/wait-closed",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchFurnaceWaitClosed(c, tmaHandler, tgaHandler, sdtHandler, hrHandler)));
        }

        /// <summary>
        /// Registers autosampler, tare and pre-weigh routes dispatched across DSC, TGA, SDT and HR,
        /// plus lid open/close via DscOperationsHandler and pan load/unload via TgaOperationsHandler.
        /// </summary>
        private static void RegisterAutosamplerRoutes(RouteRegistry registry, DscOperationsHandler dscHandler, TgaOperationsHandler tgaHandler, SdtOperationsHandler sdtHandler, HrOperationsHandler hrHandler)
        {
            // Status is offered to DSC, TGA, SDT and HR. The settings GET and PUT leave out TGA.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "autosampler/status",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchAutosamplerStatus(c, dscHandler, tgaHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "autosampler/settings",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchAutosamplerGetSettings(c, dscHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Put, "autosampler/settings",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchAutosamplerUpdateSettings(c, body, dscHandler, sdtHandler, hrHandler)));
            // Sample load and unload are offered to all four autosampler families and read a body
            // first.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "autosampler/load-sample",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchAutosamplerLoadSample(c, body, dscHandler, tgaHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "autosampler/unload-sample",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchAutosamplerUnloadSample(c, body, dscHandler, tgaHandler, sdtHandler, hrHandler)));
            // Reference load and unload leave out TGA and offer DSC, SDT and HR, the same set as
            // the settings routes.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "autosampler/load-reference",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchAutosamplerLoadReference(c, body, dscHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "autosampler/unload-reference",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchAutosamplerUnloadReference(c, body, dscHandler, sdtHandler, hrHandler)));
            // tare and pre-weigh offer TGA, SDT and HR but not DSC. GET reads the current state
            // and POST starts the operation with a body.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "tare",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGetTarePans(c, tgaHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "tare",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchStartTarePans(c, body, tgaHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Get, "pre-weigh",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGetPreWeighPans(c, tgaHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "pre-weigh",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchStartPreWeighPans(c, body, tgaHandler, sdtHandler, hrHandler)));
            // reset and park are offered to different sets. Reset goes to TGA, SDT and HR, and
            // park goes to DSC, SDT and HR.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "autosampler/reset",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchAutosamplerReset(c, body, tgaHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "autosampler/park",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchAutosamplerPark(c, body, dscHandler, sdtHandler, hrHandler)));
            // open-lid and close-lid bypass the dispatcher and call dscHandler directly for every
            // instrument prefix, as far as this class is concerned.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "autosampler/open-lid", WrapAsyncHandlerWithBody(dscHandler.OpenLid));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "autosampler/close-lid", WrapAsyncHandlerWithBody(dscHandler.CloseLid));
            // autosampler/load and autosampler/unload are separate paths from load-sample and
            // unload-sample. They call tgaHandler directly, without the dispatcher.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "autosampler/load", WrapAsyncHandlerWithBody(tgaHandler.LoadSamplePan));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "autosampler/unload", WrapAsyncHandlerWithBody(tgaHandler.UnloadSamplePan));
        }

        /// <summary>
        /// Registers gas routes dispatched across TGA, SDT and HR.
        /// </summary>
        private static void RegisterGasRoutes(RouteRegistry registry, TgaOperationsHandler tgaHandler, SdtOperationsHandler sdtHandler, HrOperationsHandler hrHandler)
        {
            // The gas routes offer TGA, SDT and HR. Status is a synchronous GET, while select and
            // flow-rate read a body.
            registry.RegisterInstrumentRoute(HttpMethod.Get, "gas/status",
                WrapSyncHandler(c => InstrumentRouteDispatcher.DispatchGasStatus(c, tgaHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "gas/select",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchGasSelect(c, body, tgaHandler, sdtHandler, hrHandler)));
            registry.RegisterInstrumentRoute(HttpMethod.Post, "gas/flow-rate",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchGasFlowRate(c, body, tgaHandler, sdtHandler, hrHandler)));
        }

        /// <summary>
        /// POST DSC/TGA/SDT <c>{instrument}/queue/experiments/from-sequence</c> (sequence → queue).
        /// TMA uses <c>POST tma/queue/sequences/{id}/load</c>.
        /// </summary>
        private static void RegisterFromSequenceRoute(
            RouteRegistry registry,
            DscOperationsHandler dscHandler,
            TgaOperationsHandler tgaHandler,
            SdtOperationsHandler sdtHandler)
        {
            // DSC, TGA and SDT are passed to the dispatcher. The path sits under queue/experiments
            // next to the shared queue routes.
            registry.RegisterInstrumentRoute(HttpMethod.Post, "queue/experiments/from-sequence",
                WrapAsyncHandlerWithBody((c, body) => InstrumentRouteDispatcher.DispatchAddFromSequenceToQueue(c, body, dscHandler, tgaHandler, sdtHandler)));
        }

        /// <summary>
        /// Wraps a synchronous handler to be async
        /// </summary>
        private static RouteHandler WrapSyncHandler(Func<RequestContext, string> handler)
        {
            // The handler runs before the Task is created. An exception it throws comes straight
            // out of the lambda rather than as a faulted Task.
            return context => Task.FromResult(handler(context));
        }

        /// <summary>
        /// Wraps an async handler that takes RequestContext and body
        /// </summary>
        private static RouteHandler WrapAsyncHandlerWithBody(Func<RequestContext, string, string> handler)
        {
            // Because this lambda is async, an exception from reading the body or from the
            // handler, including the size-limit exception, is carried by the returned Task.
            return async context =>
            {
                // The body is read before the handler runs. It is null for a request with no
                // entity body, so every handler wrapped here has to accept a null body.
                string body = await ReadRequestBodyAsync(context).ConfigureAwait(false);

                // Call handler
                return handler(context, body);
            };
        }

        /// <summary>
        /// Wraps a handler that returns JSON response
        /// </summary>
        private static RouteHandler WrapJsonResponse(Func<string> contentProvider)
        {
            // Ignores the request apart from setting the response type, so the provider output
            // does not depend on the request.
            return context =>
            {
                // The content type is set before the provider runs, so it is already in place if
                // the provider throws.
                context.Response.ContentType = "application/json";
                return Task.FromResult(contentProvider());
            };
        }

        /// <summary>
        /// Wraps a handler that returns HTML response (does not set JSON content type)
        /// </summary>
        private static RouteHandler WrapHtmlResponse(Func<RequestContext, string> handler)
        {
            return context =>
            {
                // Uses text/html with an explicit UTF-8 charset rather than the JSON type used by
                // WrapJsonResponse.
                context.Response.ContentType = "text/html; charset=utf-8";
                return Task.FromResult(handler(context));
            };
        }

        /// <summary>
        /// Reads the request body as a string
        /// </summary>
        private static async Task<string> ReadRequestBodyAsync(RequestContext context)
        {
            // Later calls for the same context return this cached string. This is needed because
            // the first read disposes the input stream, so it cannot be read a second time.
            if (context.RequestBody != null)
            {
                return context.RequestBody;
            }

            // A bodyless request stores null rather than an empty string. The cache test at the
            // top therefore fails on a repeat call, and HasEntityBody is checked again.
            if (!context.Request.HasEntityBody)
            {
                context.RequestBody = null;
                return null;
            }

            // Use cached MaxRequestSizeBytes to avoid dependency on ConfigurationStore
            int maxRequestSize = _cachedMaxRequestSizeBytes;

            // Check request size before reading
            if (context.Request.ContentLength64 > 0 && maxRequestSize > 0 && context.Request.ContentLength64 > maxRequestSize)
            {
                // Integer division in MB: with the default limit of 10,485,760 and ContentLength64
                // of 12,582,912, the message reads 10 MB and 12 MB. When the declared length is
                // zero or negative this test is skipped, and only the chunked loop enforces the
                // byte limit.
                throw new InvalidOperationException(
                    $"Request body too large. Maximum size: {maxRequestSize / (1024 * 1024)} MB. Actual size: {context.Request.ContentLength64 / (1024 * 1024)} MB");
            }

            // The raw bytes are read in chunks and counted against the byte limit as they arrive,
            // so an oversized body is rejected before it is fully buffered. InputStream is
            // disposed after this block, so nothing can read the raw stream afterwards.
            var buffered = new System.IO.MemoryStream();
            // The using block disposes the request stream even when the size-limit exception is
            // thrown mid-read.
            using (var input = context.Request.InputStream)
            {
                // 81,920 bytes per read. With the default limit, 128 full chunks reach exactly
                // 10,485,760 bytes, which is allowed; any further positive read then exceeds it.
                var chunk = new byte[81920];
                int read;
                // ReadAsync returns 0 at end of stream, which ends the loop. A read can return
                // fewer bytes than chunk.Length, so read, not the chunk size, is counted and
                // written.
                while ((read = await input.ReadAsync(chunk, 0, chunk.Length).ConfigureAwait(false)) > 0)
                {
                    // The sum is tested before writing, so buffered never holds more than
                    // maxRequestSize bytes. The test is strictly greater-than, so a body of
                    // exactly the limit passes.
                    if (maxRequestSize > 0 && buffered.Length + read > maxRequestSize)
                    {
                        throw new InvalidOperationException(
                            $"Request body too large. Maximum size: {maxRequestSize / (1024 * 1024)} MB.");
                    }

                    // Only the read bytes are copied, so the stale tail of chunk from an earlier,
                    // longer read is never written.
                    buffered.Write(chunk, 0, read);
                }
            }

            // Rewinds the buffer to its first byte, since writing left the position at the end and
            // the reader would otherwise return an empty string.
            buffered.Position = 0;

            // The request's own ContentEncoding decodes the bytes, so a charset that does not
            // match the payload produces garbled text rather than an error.
            using (var reader = new System.IO.StreamReader(
                buffered,
                context.Request.ContentEncoding))
            {
                // The (Stream, Encoding) StreamReader constructor also checks for a byte-order
                // mark, which takes precedence over ContentEncoding when present. Disposing the
                // reader also disposes buffered.
                context.RequestBody = await reader.ReadToEndAsync().ConfigureAwait(false);

                // Check actual body size after reading, in case ContentLength64 is not set or is incorrect.
                if (maxRequestSize > 0 && context.RequestBody != null && context.RequestBody.Length > maxRequestSize)
                {
                    // RequestBody.Length counts decoded UTF-16 characters; the byte limit itself
                    // is enforced while the raw bytes are read above. The body is already stored in
                    // context.RequestBody at this point, so a later call to ReadRequestBodyAsync
                    // for the same context returns it from the check at the top without running
                    // this comparison again.
                    throw new InvalidOperationException(
                        $"Request body too large. Maximum size: {maxRequestSize / (1024 * 1024)} MB. Actual size: {context.RequestBody.Length / (1024 * 1024)} MB");
                }

                // Returns the same string instance just cached on the context, so this call and
                // any later call for the context see identical text.
                return context.RequestBody;
            }
        }

        /// <summary>
        /// Cached maximum request size in bytes to avoid ConfigurationStore dependency for early rejection
        /// Set through RegisterRoutes when RestApiSettings is provided
        /// Format: bytes (e.g., 10485760 = 10 MB)
        /// </summary>
        private static int _cachedMaxRequestSizeBytes = 10 * 1024 * 1024; // Default 10 MB
    }
}
