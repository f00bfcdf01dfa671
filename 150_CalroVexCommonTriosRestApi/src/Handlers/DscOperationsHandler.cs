/*
 * Exposes DSC instrument operations as REST handlers that each turn an HTTP call into a
 * RequestCenter request and a JSON reply. Most public handlers follow one pattern: confirm a DSC
 * instrument is present, check route, query or body input, fill a fresh Request's Info and InfoEx,
 * pass it to RequestCenter.Manager.HandleRequest, raise any ErrorCode left in InfoEx as a
 * DscApiException, and map the returned InfoEx into a response DTO. A false return from
 * HandleRequest becomes a 503 reply, and every exception thrown inside a handler is caught and
 * passed to HandleDscError, which sets the status and serializes an error body. Queue positions
 * are 1-based on the API side and 0-based, or -1 for append, on the host side. Autosampler motion
 * commands are flagged fire-and-forget and answer 202 with one shared payload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RequestCenter;
using CalroVex.Common.TriosRestApi.Helpers;
using CalroVex.Common.TriosRestApi.Middleware;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Handlers for DSC instrument operations (status, queue, validate, etc.).
    /// Uses ValidateDscInstrument to ensure endpoints only run for DSC instruments.
    /// </summary>
    internal class DscOperationsHandler : BaseApiHandler
    {
        // Single shared response payload for fire-and-forget autosampler operations.
        private static readonly DscAutosamplerAcceptedData AutosamplerAcceptedPayload =
            new DscAutosamplerAcceptedData();

        /// <summary>Request body for POST .../queue/{type}/from-sequence (insertAtPosition or OpenAPI position).</summary>
        private class DscFromSequenceBody
        {
            /// <summary>
            /// When both this and sequencePath are present, AddFromSequenceToQueue uses this value;
            /// sequencePath is read only when this one is null.
            /// </summary>
            [JsonProperty("sequenceFilePath")]
            public string SequenceFilePath { get; set; }

            /// <summary>Alias for <see cref="SequenceFilePath"/> (OpenAPI uses sequencePath).</summary>
            [JsonProperty("sequencePath")]
            public string SequencePath { get; set; }

            /// <summary>
            /// Read before position; after ApiOneBasedQueuePositionToInternalAdd a null, zero or
            /// negative value means append, and 1 inserts at the front (host index 0).
            /// </summary>
            [JsonProperty("insertAtPosition")]
            public int? InsertAtPosition { get; set; }

            /// <summary>1-based insert index. Used when <c>insertAtPosition</c> is omitted.</summary>
            [JsonProperty("position")]
            public int? Position { get; set; }

            /// <summary>
            /// Passed to GetEffectiveQueueType as the body-supplied queue type, alongside the
            /// request context.
            /// </summary>
            [JsonProperty("queueType")]
            public string QueueType { get; set; }
        }

        /// <summary>Request body for PATCH .../queue/{type}/experiments/{id}/move.</summary>
        private class DscMoveExperimentBody
        {
            /// <summary>
            /// Checked before position with ??, so only a null here falls back to position; a 0
            /// here is not replaced and is rejected as below 1.
            /// </summary>
            [JsonProperty("newPosition")]
            public int? NewPosition { get; set; }

            /// <summary>Alternative name for the target index; used when <c>newPosition</c> is omitted.</summary>
            [JsonProperty("position")]
            public int? Position { get; set; }

            /// <summary>
            /// Forwarded to GetEffectiveQueueType; the move itself is addressed by the route
            /// experiment id.
            /// </summary>
            [JsonProperty("queueType")]
            public string QueueType { get; set; }
        }

        /// <summary>
        /// Autosampler pan body (DSC single-sensor HTTP API): only <c>panNumber</c> or <c>trayPosition</c> (alias
        /// of pan index).
        /// Maps to <c>PAN_NUMBER</c> for <c>LOAD_SAMPLE_PAN</c> and <c>LOAD_REF_PAN</c>.
        /// </summary>
        private class DscAutosamplerPanBody
        {
            /// <summary>OpenAPI <c>panNumber</c> (tray index). Same as <c>trayPosition</c>.</summary>
            [JsonProperty("panNumber")]
            public int? PanNumber { get; set; }

            /// <summary>Backwards-compatible alias; when both are sent, <c>panNumber</c> wins.</summary>
            [JsonProperty("trayPosition")]
            public int? TrayPosition { get; set; }
        }

        /// <summary>
        /// X3DSC-only: three loader pans at once.
        /// Allowed range: 0 (do not update) or 1–55.
        /// </summary>
        private class X3DscLoadSampleBody
        {
            /// <summary>
            /// Null becomes 0 in LoadSample; nonzero values go through ThrowIfTrayFieldOutOfRange
            /// and are sent as TRAY_POSITION_A.
            /// </summary>
            [JsonProperty("trayPositionA")]
            public int? TrayPositionA { get; set; }

            /// <summary>
            /// Handled like trayPositionA and sent as TRAY_POSITION_B.
            /// </summary>
            [JsonProperty("trayPositionB")]
            public int? TrayPositionB { get; set; }

            /// <summary>
            /// Handled like trayPositionA and sent as TRAY_POSITION_C.
            /// </summary>
            [JsonProperty("trayPositionC")]
            public int? TrayPositionC { get; set; }
        }

        /// <summary>
        /// X3DSC-only: unload selected trays only. Omitted or null body keeps the plain
        /// <c>UNLOAD_SAMPLE_PAN</c> request.
        /// </summary>
        private class X3DscUnloadSampleBody
        {
            /// <summary>
            /// Only an explicit true selects sensor A; false and null both leave it unselected, but
            /// an explicit false still counts as a supplied field in UnloadSample's all-false
            /// check.
            /// </summary>
            [JsonProperty("unloadSensorA")]
            public bool? UnloadSensorA { get; set; }

            /// <summary>
            /// Same rules as unloadSensorA, sent as UNLOAD_SENSOR_B.
            /// </summary>
            [JsonProperty("unloadSensorB")]
            public bool? UnloadSensorB { get; set; }

            /// <summary>
            /// Same rules as unloadSensorA, sent as UNLOAD_SENSOR_C.
            /// </summary>
            [JsonProperty("unloadSensorC")]
            public bool? UnloadSensorC { get; set; }
        }

        /// <summary>
        /// Body for ParkAutosampler; the handler rejects it when position is missing or is not one
        /// of its two accepted values.
        /// </summary>
        private class DscAutosamplerParkBody
        {
            /// <summary>
            /// Matched case-insensitively against CellSide and TraySide but forwarded with the
            /// caller's own casing.
            /// </summary>
            [JsonProperty("position")]
            public string Position { get; set; }
        }

        /// <summary>Shared PCA control body (open/close the shutter).</summary>
        private class DscPcaSetShutterBody
        {
            /// <summary>
            /// Declared as a non-nullable bool, so a body of {} deserializes with Open false and
            /// SetPcaShutter then asks for the shutter to close.
            /// </summary>
            [JsonProperty("open")]
            public bool Open { get; set; }
        }

        /// <summary>GetStatus - dsc/status</summary>
        public string GetStatus(RequestContext context)
        {
            // Each public handler wraps its whole body, the instrument check included, in a try
            // whose catch hands the exception to HandleDscError; that is how ThrowDsc and
            // ThrowIfRequestError become JSON error replies with the right status code.
            try
            {
                // Runs before any request is built, so a missing instrument (500) or a non-DSC
                // type (400) is reported without contacting the backend.
                ValidateDscInstrument(context);

                // GET_STATUS on the DSC_STATUS facility carries no parameters; the backend fills
                // InfoEx with the status keys read by MapStatusFromInfoEx.
                var request = NewRequest("DSC_STATUS", "GET_STATUS");
                // A false return means the request was not handled at all; the reply is then 503
                // BACKEND_NOT_AVAILABLE and InfoEx is never read.
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                // The backend can accept the request yet report failure through
                // InfoEx["ErrorCode"]; this must run before mapping so an error is not serialized
                // as a successful status.
                ThrowIfRequestError(request);

                // Absent keys take defaults in MapStatusFromInfoEx, so an empty InfoEx yields
                // ProcedureState Idle, no temperature and no motion.
                var data = MapStatusFromInfoEx(request.InfoEx);
                var response = new DscInstrumentStatusResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>WaitUntilIdle - dsc/status/wait-until-idle. Polls until procedureState=Idle or timeout 2min.</summary>
        public string WaitUntilIdle(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);
                // Polling and state comparison happen in ThermalProcedureStateWaitHelper; this
                // call supplies the DSC parts: a 120-second default timeout, a factory for
                // GET_STATUS requests, the 503 path, the success body and a TIMEOUT exception that
                // HandleDscError turns into a 408 reply.
                return ThermalProcedureStateWaitHelper.WaitUntilIdle(
                    context,
                    defaultTimeoutSeconds: 120,
                    createStatusRequest: () => NewRequest("DSC_STATUS", "GET_STATUS"),
                    backendUnavailable: BackendUnavailable,
                    serializeSuccess: () => RestApiJsonSerializer.Serialize(new DscSuccessResponse { Success = true }),
                    createTimeoutException: () => new DscApiException("TIMEOUT", "Timeout waiting for idle", 408));
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>
        /// WaitForTestStarted for DSC.
        /// Polls until the instrument transitions to the testing state (timeout 30s) so callers
        /// can avoid moving to autosampler actions until the run sequence has started.
        /// </summary>
        public string WaitForTestStarted(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);
                // Same helper contract as WaitUntilIdle but with a 30-second default and its own
                // timeout message; the helper decides what counts as the testing state.
                return ThermalProcedureStateWaitHelper.WaitForTestStarted(
                    context,
                    defaultTimeoutSeconds: 30,
                    createStatusRequest: () => NewRequest("DSC_STATUS", "GET_STATUS"),
                    backendUnavailable: BackendUnavailable,
                    serializeSuccess: () => RestApiJsonSerializer.Serialize(new DscSuccessResponse { Success = true }),
                    createTimeoutException: () => new DscApiException("TIMEOUT", "Timeout waiting for test started", 408));
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>GetInstrumentErrors - dsc/status/errors</summary>
        public string GetInstrumentErrors(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);

                // The DSC_ERRORS facility returns HasErrors and an Errors collection in InfoEx,
                // both consumed by MapErrorsFromInfoEx.
                var request = NewRequest("DSC_ERRORS", "GET_INSTRUMENT_ERRORS");
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // HasErrors in the reply is true if the backend flag is set or any error entry was
                // mapped.
                var data = MapErrorsFromInfoEx(request.InfoEx);
                var response = new DscInstrumentErrorsResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>GetControlPanelSignals - dsc/experiment/control-panel-signals</summary>
        public string GetControlPanelSignals(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);

                // Control panel signals use their own facility and a mapper from the helpers
                // namespace, so only the call sequence lives here.
                var request = NewRequest("CONTROL_PANEL_SIGNALS", "GET_SIGNALS");
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var data = ControlPanelSignalsInfoExMapper.Map(request.InfoEx);
                var response = new ControlPanelSignalsResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>ValidateQueue - dsc/queue/{queueType}/validate</summary>
        public string ValidateQueue(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);
                // Resolved before the request is built, so an unknown queue type fails with 400
                // without reaching the backend.
                var queueType = GetEffectiveQueueType(context);

                var request = NewRequest("DSC_QUEUE", "VALIDATE_QUEUE");
                // Info is a string-to-string map and carries the queue type; richer values go into
                // InfoEx.
                request.Info["QueueType"] = queueType;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var data = MapQueueValidationFromInfoEx(request.InfoEx);
                var response = new DscQueueValidationResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>ListQueueExperiments - dsc/queue/{queueType}/experiments</summary>
        public string ListQueueExperiments(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);
                var queueType = GetEffectiveQueueType(context);

                var request = NewRequest("DSC_QUEUE", "LIST_EXPERIMENTS");
                request.Info["QueueType"] = queueType;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // The backend is asked for the whole queue; the optional index filter below is
                // applied here after mapping.
                var data = MapRunningQueueFromInfoEx(request.InfoEx);

                // An absent or empty index query parameter returns the whole list unchanged.
                var indexParam = QueryStringHelper.TryGetQueryParameter(context, "index");
                if (!string.IsNullOrEmpty(indexParam))
                {
                    int oneBased;
                    // Non-numeric text and values below 1 both give 400, e.g. index=0 or
                    // index=abc.
                    if (!int.TryParse(indexParam, out oneBased) || oneBased < 1)
                        ThrowDsc("INVALID_PARAMETER", "index must be a 1-based queue position (integer >= 1)", 400);
                    // With three queued experiments, index=3 selects Experiments[2] and index=4
                    // gives 404; a null list also gives 404.
                    if (data.Experiments == null || oneBased > data.Experiments.Count)
                        ThrowDsc("EXPERIMENT_NOT_FOUND", "No experiment at the requested queue position", 404);
                    var item = data.Experiments[oneBased - 1];
                    // A new data object is built rather than trimming the list, since the mapped
                    // list may be the backend's own List instance (see ConvertToExperimentItems);
                    // IsRunning and CurrentExperimentIndex still describe the whole queue while
                    // Count becomes 1.
                    data = new DscRunningQueueData
                    {
                        Experiments = new List<DscQueuedExperimentItem> { item },
                        IsRunning = data.IsRunning,
                        CurrentExperimentIndex = data.CurrentExperimentIndex,
                        Count = 1
                    };
                }

                var response = new DscRunningQueueResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>GetQueueStatus - dsc/queue/{queueType}/status</summary>
        public string GetQueueStatus(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);

                var request = NewRequest("DSC_QUEUE", "GET_STATUS");
                // GET_STATUS is reused as a command name here but goes to the DSC_QUEUE facility,
                // not DSC_STATUS.
                request.Info["QueueType"] = GetEffectiveQueueType(context);
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var data = MapQueueStatusFromInfoEx(request.InfoEx);
                var response = new DscQueueStatusResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>AddFromSequenceToQueue - dsc/queue/{queueType}/from-sequence</summary>
        public string AddFromSequenceToQueue(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                // An empty body yields null, and the null-conditional reads below then fall
                // through to the required-path check.
                var parsed = DeserializeBody<DscFromSequenceBody>(body);
                // sequenceFilePath takes precedence; sequencePath is used only when the first is
                // null, so an empty sequenceFilePath is not replaced and fails the check.
                var seqPath = parsed?.SequenceFilePath ?? parsed?.SequencePath;
                if (string.IsNullOrEmpty(seqPath))
                    ThrowDsc("INVALID_PARAMETER", "sequenceFilePath is required", 400);

                var request = NewRequest("DSC_QUEUE", "LOAD_SEQUENCE");
                request.Info["QueueType"] = GetEffectiveQueueType(context, parsed?.QueueType);
                // The path is stored under SequenceId; reaching this line means seqPath is
                // non-empty because ThrowDsc always throws.
                request.InfoEx["SequenceId"] = seqPath!;
                // insertAtPosition wins over position; e.g. position 2 becomes host index 1, while
                // null or 0 becomes -1 for append.
                request.InfoEx["Position"] = ApiOneBasedQueuePositionToInternalAdd(
                    parsed?.InsertAtPosition ?? parsed?.Position);

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var data = MapAddToQueueFromInfoEx(request.InfoEx);
                var response = new DscAddToRunningQueueResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>
        /// Validates a single <c>newExperiments</c>-style DSC definition (<c>sampleInfo</c> + <c>procedure</c>) without queueing.
        /// Request body:
        /// <code>{ "sampleInfo": {...}, "procedure": {...}, "comment": null, "referencePanBundle": null, "filePaths": null }</code>
        /// </summary>
        public string ValidateExperimentDefinition(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                // The single definition is wrapped into a one-item batch and run through the batch
                // parser, so validation receives the same dictionary shape as a new-experiments
                // request.
                var definitionItem = ParseSingleNewExperimentDefinition(body);
                if (definitionItem == null)
                    ThrowDsc("INVALID_PARAMETER",
                        "Request body must be a valid DSC experiment definition (sampleInfo, procedure)",
                        400);

                var request = NewRequest("DSC_QUEUE", "VALIDATE_EXPERIMENT_DEFINITION");
                // The queue type may also come from the JSON body; ThermalRestQueueTypeHelper
                // reads it and GetEffectiveQueueType combines it with the context.
                request.Info["QueueType"] = GetEffectiveQueueType(
                    context,
                    Helpers.ThermalRestQueueTypeHelper.TryReadFromJsonBody(body));
                // The parsed dictionary is handed to the backend as-is under DefinitionItem.
                request.InfoEx["DefinitionItem"] = definitionItem;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // Valid defaults to true when the backend omits it, and missing Errors or Warnings
                // become empty lists.
                var data = MapExperimentValidationFromInfoEx(request.InfoEx);
                var response = new DscExperimentValidationResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>AddNewExperimentsToQueue - dsc/queue/{queueType}/new-experiments</summary>
        public string AddNewExperimentsToQueue(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                // A null result from the shared parser gives 400; which bodies it accepts is
                // decided by ThermalNewExperimentsBodyParser.
                var newExperiments = ParseNewExperimentsBody(body);
                if (newExperiments == null)
                    ThrowDsc("INVALID_PARAMETER",
                        "Request body must be JSON with a 'newExperiments' array (min 1 item)", 400);

                var request = NewRequest("DSC_QUEUE", "ADD_NEW_EXPERIMENTS");
                request.Info["QueueType"] = GetEffectiveQueueType(
                    context,
                    Helpers.ThermalRestQueueTypeHelper.TryReadFromJsonBody(body));
                request.InfoEx["NewExperiments"] = newExperiments;
                // insertAtPosition sits on the batch root beside newExperiments and is read from
                // the raw body separately; an unreadable value becomes null, which converts to -1
                // (append).
                var insertAt = TryReadInsertAtPositionFromNewExperimentsBody(body);
                request.InfoEx["Position"] = ApiOneBasedQueuePositionToInternalAdd(insertAt);
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var data = MapAddToQueueFromInfoEx(request.InfoEx);
                var response = new DscAddToRunningQueueResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>
        /// Copies an existing template experiment into the queue. New experiment id returned.
        /// </summary>
        public string CopyExperimentToQueue(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);
                // ThermalQueueCopyRequest supplies the template id, an optional queue type and an
                // optional 1-based position.
                var parsed = DeserializeBody<ThermalQueueCopyRequest>(body);
                // A null body makes parsed null, which this whitespace check also catches, so
                // parsed is non-null below.
                if (string.IsNullOrWhiteSpace(parsed?.ExperimentId))
                    ThrowDsc("INVALID_PARAMETER", "experimentId is required", 400);

                var request = NewRequest("DSC_QUEUE", "ADD_EXPERIMENT");
                request.Info["QueueType"] = GetEffectiveQueueType(context, parsed?.QueueType);
                // The id is trimmed before it is sent, so " abc " goes out as "abc".
                request.InfoEx["ExperimentId"] = parsed.ExperimentId.Trim();
                request.InfoEx["Position"] = ApiOneBasedQueuePositionToInternalAdd(parsed?.Position);

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var data = MapAddToQueueFromInfoEx(request.InfoEx);
                var response = new DscAddToRunningQueueResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>
        /// Optional integer on the batch root: 1-based insert order; omit or null appends.
        /// </summary>
        private static int? TryReadInsertAtPositionFromNewExperimentsBody(string body)
        {
            // No body means no insert position, which the caller converts to append.
            if (string.IsNullOrWhiteSpace(body))
                return null;
            try
            {
                // Parsed with the same serializer helper as the other body readers; a root that is
                // not an object, e.g. a bare array, returns null.
                var token = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body);
                if (!(token is JObject root))
                    return null;
                var t = root["insertAtPosition"];
                // A missing key and an explicit JSON null are both treated as append.
                if (t == null || t.Type == JTokenType.Null)
                    return null;
                // Integer tokens are read directly; e.g. 3 returns 3.
                if (t.Type == JTokenType.Integer)
                    return t.Value<int>();
                // Other token types are parsed from their text with the invariant culture: the
                // string "3" returns 3, while 2.5 or "abc" fail and return null.
                if (int.TryParse(t.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n))
                    return n;
                return null;
            }
            catch
            {
                // Any exception while parsing or reading falls back to null, so this lookup alone
                // never fails a request; the body is still checked by the batch parser.
                return null;
            }
        }

        private static List<Dictionary<string, object>> ParseNewExperimentsBody(string body)
        {
            // Single entry point to the shared parser, used both for batches and for the wrapped
            // single definition.
            return ThermalNewExperimentsBodyParser.ParseNewExperimentsArray(body);
        }

        private static Dictionary<string, object> ParseSingleNewExperimentDefinition(string body)
        {
            if (string.IsNullOrWhiteSpace(body)) return null;
            try
            {
                // Only a JSON object can be a single definition; arrays and scalars return null
                // and the caller answers 400.
                if (!(RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) is JObject root)) return null;
                // The object is re-serialized inside { "newExperiments": [ ... ] } because the
                // shared parser reads the batch shape.
                var wrapped = new JObject { ["newExperiments"] = new JArray { root } }.ToString(Formatting.None);
                var items = ParseNewExperimentsBody(wrapped);
                // Only the first parsed item is returned; an empty or null result yields null.
                return items != null && items.Count > 0 ? items[0] : null;
            }
            catch
            {
                // Parse failures are reported as null, and the caller turns that into 400
                // INVALID_PARAMETER.
                return null;
            }
        }

        /// <summary>GetExperimentDetails - dsc/queue/{queueType}/experiments/{experimentId}</summary>
        public string GetExperimentDetails(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);
                // Route values are read from context.Properties under a RouteParam_ prefix; see
                // GetRouteParam.
                var experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                    ThrowDsc("INVALID_PARAMETER", "experimentId is required", 400);

                var request = NewRequest("DSC_QUEUE", "GET_EXPERIMENT_DETAILS");
                request.InfoEx["ExperimentId"] = experimentId;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // When the backend supplies no Data entry, the reply still succeeds with an object
                // holding just the requested experimentId.
                var data = request.InfoEx != null && request.InfoEx.ContainsKey("Data")
                    ? request.InfoEx["Data"]
                    : new { experimentId };
                var response = new DscExperimentDetailResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>RemoveExperimentFromQueue - dsc/queue/{queueType}/experiments/{experimentId} (DELETE)</summary>
        public string RemoveExperimentFromQueue(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);
                var experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                    ThrowDsc("INVALID_PARAMETER", "experimentId is required", 400);

                var request = NewRequest("DSC_QUEUE", "REMOVE_EXPERIMENT");
                // Only the experiment id is sent for this command; no QueueType entry is set.
                request.InfoEx["ExperimentId"] = experimentId;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var response = new DscSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>ModifyExperimentInQueue - dsc/queue/{queueType}/experiments/{experimentId} (PATCH)</summary>
        public string ModifyExperimentInQueue(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);
                var experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                    ThrowDsc("INVALID_PARAMETER", "experimentId is required", 400);

                // The shared parser returns null for a body it cannot read; an empty body also
                // gives null.
                var payload = ThermalNewExperimentsBodyParser.ParseDscModifyExperimentBody(body);
                // Null from a non-empty body is a parse failure (400); null from an empty body
                // passes on to the emptiness check.
                if (payload == null && !string.IsNullOrWhiteSpace(body))
                    ThrowDsc("INVALID_PARAMETER", "Invalid JSON body for PATCH", 400);
                // The substitute dictionary is empty, so an empty body is still rejected on the
                // next check.
                payload ??= new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                // A PATCH must change something: an empty object {} and an empty body both end
                // here with 400.
                if (payload.Count == 0)
                    ThrowDsc(
                        "INVALID_PARAMETER",
                        "PATCH body must include at least one property (e.g. name, sampleInfo, filePaths, or procedureOverrides; OpenAPI minProperties: 1)",
                        400);

                var request = NewRequest("DSC_QUEUE", "MODIFY_EXPERIMENT");
                request.InfoEx["ExperimentId"] = experimentId;
                // The parsed dictionary goes to the backend as a whole under ModifyPayload.
                request.InfoEx["ModifyPayload"] = payload;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var response = new DscSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>MoveExperimentInQueue - dsc/queue/{queueType}/experiments/{experimentId}/move</summary>
        public string MoveExperimentInQueue(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);
                var experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                    ThrowDsc("INVALID_PARAMETER", "experimentId is required", 400);

                // An empty body gives null, and the required-position check below then answers
                // 400.
                var parsed = DeserializeBody<DscMoveExperimentBody>(body);

                var request = NewRequest("DSC_QUEUE", "MOVE_EXPERIMENT");
                // The queue type is resolved before the position is checked, so an invalid queue
                // type is reported first.
                request.Info["QueueType"] = GetEffectiveQueueType(context, parsed?.QueueType);
                request.InfoEx["ExperimentId"] = experimentId;
                // newPosition wins; position is read only when newPosition is null.
                var oneBased = parsed?.NewPosition ?? parsed?.Position;
                if (!oneBased.HasValue)
                    ThrowDsc("INVALID_PARAMETER", "newPosition is required (1-based queue position)", 400);
                // HasValue was checked above, so this compares a real value; e.g. 0 or -2 gives
                // 400.
                if (oneBased < 1)
                    ThrowDsc("INVALID_PARAMETER", "newPosition must be >= 1 (1-based)", 400);
                // The host uses 0-based positions: newPosition 1 moves to the front (index 0) and
                // 4 to index 3; moves have no -1 append form.
                request.InfoEx["NewPosition"] = oneBased.Value - 1;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var response = new DscSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>ValidateQueuedExperiment - dsc/queue/{queueType}/experiments/{experimentId}/validate</summary>
        public string ValidateQueuedExperiment(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);
                var experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                    ThrowDsc("INVALID_PARAMETER", "experimentId is required", 400);

                var request = NewRequest("DSC_QUEUE", "VALIDATE_QUEUED_EXPERIMENT");
                // This handler takes no body, so the queue type comes only from the context.
                request.Info["QueueType"] = GetEffectiveQueueType(context);
                request.InfoEx["ExperimentId"] = experimentId;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var data = MapExperimentValidationFromInfoEx(request.InfoEx);
                var response = new DscExperimentValidationResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>GetReferencePans - dsc/reference-pans</summary>
        public string GetReferencePans(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);

                var request = NewRequest("DSC_REFERENCE_PANS", "GET_REFERENCE_PANS");
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // Entries without a usable PanNumber fall back to TrayPosition; see
                // MapReferencePansFromInfoEx.
                var data = MapReferencePansFromInfoEx(request.InfoEx);
                var response = new DscReferencePansResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>ModifyReferencePans - PUT dsc/reference-pans</summary>
        public string ModifyReferencePans(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                // Accepts either an object with a pans array or a bare array; any parse failure or
                // mismatched panNumber/trayPosition pair fails here with 400.
                if (!TryParseReferencePansPutBody(body, out var pansList, out var replaceEntireTable))
                    ThrowDsc(
                        "INVALID_PARAMETER",
                        "Invalid JSON body for reference pans (expected object with \"pans\" array or a bare array of pan entries)",
                        400);

                var request = NewRequest("DSC_REFERENCE_PANS", "PUT_REFERENCE_PANS");
                // The list is non-null whenever parsing succeeded; an empty body sends an empty
                // list.
                request.InfoEx["Pans"] = pansList ?? new List<Dictionary<string, object>>();
                // Stays true unless an object body sets replaceEntireTable, so a bare array or an
                // empty body is sent with replace set to true.
                request.InfoEx["REPLACE_ENTIRE_REFERENCE_PANS"] = replaceEntireTable;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var response = new DscSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>RemoveReferencePan - DELETE dsc/reference-pans/{panNumber}</summary>
        public string RemoveReferencePan(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);

                // panNumber comes from the route; blank or missing gives 400 before the integer
                // check.
                var panParam = GetRouteParam(context, "panNumber");
                if (string.IsNullOrWhiteSpace(panParam))
                    ThrowDsc("INVALID_PARAMETER", "Path parameter panNumber is required.", 400);

                // Parsed with the invariant culture and NumberStyles.Integer, so "7" and "-3"
                // parse while "7.0" or "abc" give 400.
                if (!int.TryParse(
                        panParam,
                        NumberStyles.Integer,
                        CultureInfo.InvariantCulture,
                        out var panNumber))
                    ThrowDsc("INVALID_PARAMETER", "Path parameter panNumber must be an integer.", 400);

                var request = NewRequest("DSC_REFERENCE_PANS", "DELETE_REFERENCE_PAN");
                // Sent as an int with no range check here; the backend decides whether the pan
                // exists.
                request.InfoEx["PanNumber"] = panNumber;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var response = new DscSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>OpenAPI <c>dscReferencePansPut</c>: root array or <c>{ "replaceEntireTable": boolean, "pans": [ ... ] }</c>.</summary>
        private static bool TryParseReferencePansPutBody(
            string body,
            out List<Dictionary<string, object>> pansList,
            out bool replaceEntireTable)
        {
            // Outputs start as the success values an empty body returns: an empty list and
            // replace-all.
            pansList = new List<Dictionary<string, object>>();
            replaceEntireTable = true;

            // A blank body is accepted as "no pans", not rejected.
            if (string.IsNullOrWhiteSpace(body))
                return true;

            try
            {
                var token = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body);
                JArray ja;

                // Object form: { replaceEntireTable, pans }; the flag is optional, while pans is
                // required and must be an array.
                if (token is JObject obj)
                {
                    // ToObject<bool> throws for values it cannot convert; the outer catch turns
                    // that into false and a 400 reply.
                    if (obj["replaceEntireTable"] != null)
                        replaceEntireTable = obj["replaceEntireTable"]!.ToObject<bool>();

                    if (obj["pans"] == null)
                        return false;

                    // A pans value that is an object, string or number is not an array and fails
                    // the parse.
                    ja = obj["pans"] as JArray;
                    if (ja == null)
                        return false;
                }
                else
                {
                    // Bare array form: the whole body is the pan list and replaceEntireTable stays
                    // true; scalars fail.
                    ja = token as JArray;
                    if (ja == null)
                        return false;
                }

                foreach (var panToken in ja)
                {
                    // Non-object entries are skipped rather than rejected, so [1, {...}] yields
                    // one pan.
                    if (!(panToken is JObject panObj))
                        continue;

                    // panNumber / trayPosition — must match when both set
                    var dict = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    int? pan = null;
                    // panNumber is preferred; trayPosition is used only when panNumber is missing
                    // or JSON null.
                    if (panObj["panNumber"] != null && panObj["panNumber"].Type != JTokenType.Null)
                        pan = panObj["panNumber"].ToObject<int>();
                    else if (panObj["trayPosition"] != null && panObj["trayPosition"].Type != JTokenType.Null)
                        pan = panObj["trayPosition"].ToObject<int>();

                    // Both output keys get the same number, so the backend can read either name;
                    // e.g. {"trayPosition": 12} gives PanNumber 12 and TrayPosition 12.
                    if (pan.HasValue)
                    {
                        var tp = pan.Value;
                        dict["PanNumber"] = tp;
                        dict["TrayPosition"] = tp;
                    }

                    // When both names are sent with different numbers the whole body is rejected,
                    // e.g. panNumber 3 with trayPosition 4; equal values pass.
                    if (panObj["panNumber"] != null && panObj["trayPosition"] != null
                                                    && panObj["panNumber"].Type != JTokenType.Null
                                                    && panObj["trayPosition"].Type != JTokenType.Null
                                                    && panObj["panNumber"].ToObject<int>()
                                                    != panObj["trayPosition"].ToObject<int>())
                        return false;

                    // Optional fields are copied only when their key is present, so absent fields
                    // add no key while a JSON null still adds one.
                    if (panObj["panType"] != null)
                        dict["PanType"] = panObj["panType"]?.ToString();
                    if (panObj["referenceMass"] != null)
                        dict["ReferenceMass"] = panObj["referenceMass"]?.ToObject<double?>();
                    if (panObj["referenceMassUnits"] != null)
                        dict["ReferenceMassUnits"] = panObj["referenceMassUnits"]?.ToString();
                    if (panObj["panMass"] != null)
                        dict["PanMass"] = panObj["panMass"]?.ToObject<double?>();
                    if (panObj["panMassUnits"] != null)
                        dict["PanMassUnits"] = panObj["panMassUnits"]?.ToString();

                    // An entry with no pan number at all is still added, just without PanNumber or
                    // TrayPosition keys.
                    pansList.Add(dict);
                }

                return true;
            }
            catch
            {
                // On any exception the list is set to null and false is returned; the caller
                // raises 400.
                pansList = null;
                return false;
            }
        }

        /// <summary>
        /// LoadSample → autosampler/pan. Immediate HTTP 202 once the automation job has been accepted.
        /// Gate on <c>DscInstrumentStatusData.autosamplerInMotion</c> via <c>GetStatus</c>.
        /// </summary>
        public string LoadSample(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                // LOAD_SAMPLE_PAN goes to the AutoSampler facility; the fire-and-forget flag is
                // set on each autosampler motion command here and pairs with the 202 reply.
                var request = NewRequest("AutoSampler", "LOAD_SAMPLE_PAN");
                request.InfoEx["AUTOSAMPLER_FIRE_AND_FORGET"] = true;
                // The body shape depends on the routed instrument id: X3DSC takes three tray
                // fields, other DSC instruments a single pan number.
                if (IsX3DscInstrumentRequest(context))
                {
                    var parsed = DeserializeBody<X3DscLoadSampleBody>(body);
                    // Missing fields become 0, meaning this loader pan is left alone.
                    var a = parsed?.TrayPositionA ?? 0;
                    var b = parsed?.TrayPositionB ?? 0;
                    var c = parsed?.TrayPositionC ?? 0;
                    // Range is checked per field before the at-least-one check, so an out-of-range
                    // value is reported under its own field name.
                    ThrowIfTrayFieldOutOfRange(a, "trayPositionA");
                    ThrowIfTrayFieldOutOfRange(b, "trayPositionB");
                    ThrowIfTrayFieldOutOfRange(c, "trayPositionC");
                    // Negative values were already rejected, so this fires only when all three are
                    // 0; e.g. A=5, B=0, C=0 passes and loads only pan A.
                    if (a <= 0 && b <= 0 && c <= 0)
                        ThrowDsc(
                            "INVALID_PARAMETER",
                            "At least one of trayPositionA, trayPositionB, or trayPositionC must be greater than zero",
                            400);
                    // On this path PAN_NUMBER is not set; the X3 flag and the three
                    // TRAY_POSITION_* values are sent instead.
                    request.InfoEx["X3_MULTI_SAMPLE_LOAD"] = true;
                    request.InfoEx["TRAY_POSITION_A"] = a;
                    request.InfoEx["TRAY_POSITION_B"] = b;
                    request.InfoEx["TRAY_POSITION_C"] = c;
                }
                else
                {
                    var parsed = DeserializeBody<DscAutosamplerPanBody>(body);
                    // panNumber wins over trayPosition; with neither, or an empty body, 0 is sent,
                    // and no range check applies on this path.
                    var trayPosition = parsed?.PanNumber ?? parsed?.TrayPosition ?? 0;
                    request.InfoEx["PAN_NUMBER"] = trayPosition;
                }

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // Set only after ThrowIfRequestError passed, so a backend error still produces its
                // mapped status instead of 202.
                if (context != null) context.ResponseStatusCode = 202;
                // The same static payload instance is serialized into every accepted autosampler
                // motion reply.
                var response = new DscSuccessResponse { Success = true, Data = AutosamplerAcceptedPayload };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>
        /// UnloadSample → autosampler/pan. Immediate HTTP 202 once the home trajectory has been accepted.
        /// Gate on <c>autosamplerInMotion</c> via GetStatus / WaitUntilIdle.
        /// </summary>
        public string UnloadSample(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                var request = NewRequest("AutoSampler", "UNLOAD_SAMPLE_PAN");
                request.InfoEx["AUTOSAMPLER_FIRE_AND_FORGET"] = true;
                // Only X3DSC reads a body here; other DSC instruments send a plain
                // UNLOAD_SAMPLE_PAN and ignore any body.
                if (IsX3DscInstrumentRequest(context))
                {
                    var parsed = DeserializeBody<X3DscUnloadSampleBody>(body);
                    // Comparing with true maps both false and null to false.
                    var  unloadA = parsed?.UnloadSensorA == true;
                    var  unloadB = parsed?.UnloadSensorB == true;
                    var  unloadC = parsed?.UnloadSensorC == true;
                    // Rejected only when at least one field was sent and none is true, e.g.
                    // {"unloadSensorA": false}; an empty body or {} supplies no fields and falls
                    // through to a plain unload.
                    var invalidX3 =
                        unloadA == false
                        && unloadB == false
                        && unloadC == false
                        && (parsed?.UnloadSensorA.HasValue == true
                            || parsed?.UnloadSensorB.HasValue == true
                            || parsed?.UnloadSensorC.HasValue == true);
                    if (invalidX3)
                        ThrowDsc(
                            "INVALID_PARAMETER",
                            "At least one of unloadSensorA, unloadSensorB, or unloadSensorC must be true",
                            400);
                    // With no sensor selected the X3 keys are left out, giving the same plain
                    // request other instruments send; e.g. {"unloadSensorB": true} sends A false,
                    // B true, C false.
                    if (unloadA || unloadB || unloadC)
                    {
                        request.InfoEx["X3_MULTI_SAMPLE_UNLOAD"] = true;
                        request.InfoEx["UNLOAD_SENSOR_A"] = unloadA;
                        request.InfoEx["UNLOAD_SENSOR_B"] = unloadB;
                        request.InfoEx["UNLOAD_SENSOR_C"] = unloadC;
                    }
                }

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                if (context != null) context.ResponseStatusCode = 202;
                var response = new DscSuccessResponse { Success = true, Data = AutosamplerAcceptedPayload };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>LoadReference → autosampler/pan. Immediate HTTP 202 once the automation job has been accepted.</summary>
        public string LoadReference(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                // Unlike LoadSample, reference loading uses the single-pan body on every DSC
                // model, X3DSC included.
                var parsed = DeserializeBody<DscAutosamplerPanBody>(body);
                // panNumber wins over trayPosition; with neither, 0 is sent.
                var trayPosition = parsed?.PanNumber ?? parsed?.TrayPosition ?? 0;

                var request = NewRequest("AutoSampler", "LOAD_REF_PAN");
                request.InfoEx["PAN_NUMBER"] = trayPosition;
                request.InfoEx["AUTOSAMPLER_FIRE_AND_FORGET"] = true;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                if (context != null) context.ResponseStatusCode = 202;
                var response = new DscSuccessResponse { Success = true, Data = AutosamplerAcceptedPayload };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>UnloadReference → autosampler/pan. Immediate HTTP 202 once the home trajectory has been accepted.</summary>
        public string UnloadReference(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                // No body fields are read; any body sent is ignored.
                var request = NewRequest("AutoSampler", "UNLOAD_REF_PAN");
                request.InfoEx["AUTOSAMPLER_FIRE_AND_FORGET"] = true;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                if (context != null) context.ResponseStatusCode = 202;
                var response = new DscSuccessResponse { Success = true, Data = AutosamplerAcceptedPayload };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>OpenLid → autosampler/lid/open. Immediate HTTP 202 once the open trajectory has been accepted.</summary>
        public string OpenLid(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                // Lid commands carry only the fire-and-forget flag; the body parameter is not
                // read.
                var request = NewRequest("AutoSampler", "OPEN_LID");
                request.InfoEx["AUTOSAMPLER_FIRE_AND_FORGET"] = true;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                if (context != null) context.ResponseStatusCode = 202;
                var response = new DscSuccessResponse { Success = true, Data = AutosamplerAcceptedPayload };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>CloseLid → autosampler/lid/close. Immediate HTTP 202 once the close trajectory has been accepted.</summary>
        public string CloseLid(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                // Same shape as OpenLid, with the CLOSE_LID command.
                var request = NewRequest("AutoSampler", "CLOSE_LID");
                request.InfoEx["AUTOSAMPLER_FIRE_AND_FORGET"] = true;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                if (context != null) context.ResponseStatusCode = 202;
                var response = new DscSuccessResponse { Success = true, Data = AutosamplerAcceptedPayload };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>
        /// ParkAutosampler → autosampler/ (DELETE). Immediate HTTP 202 once the park trajectory has been accepted.
        /// Gate on <c>DscInstrumentStatusData.autosamplerInMotion</c> via GetStatus / WaitUntilIdle.
        /// </summary>
        public string ParkAutosampler(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                // An empty body gives null and then fails the required-position check.
                var parsed = DeserializeBody<DscAutosamplerParkBody>(body);
                var position = parsed?.Position;
                if (string.IsNullOrEmpty(position))
                    ThrowDsc("INVALID_PARAMETER", "position is required (CellSide or TraySide)", 400);
                // Comparison ignores case, so "traySide" passes; any other value such as "Home"
                // gives 400.
                if (!string.Equals(position, "CellSide", StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(position, "TraySide", StringComparison.OrdinalIgnoreCase))
                    ThrowDsc("INVALID_PARAMETER", "position must be CellSide or TraySide", 400);

                var request = NewRequest("AutoSampler", "PARK_AUTOSAMPLER");
                // The position string is forwarded exactly as received, not normalized to CellSide
                // or TraySide.
                request.InfoEx["Position"] = position;
                request.InfoEx["AUTOSAMPLER_FIRE_AND_FORGET"] = true;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                if (context != null) context.ResponseStatusCode = 202;
                var response = new DscSuccessResponse { Success = true, Data = AutosamplerAcceptedPayload };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>GetAutosamplerStatus - dsc/autosampler/status (GET)</summary>
        public string GetAutosamplerStatus(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);

                var request = NewRequest("AutoSampler", "GET_AUTOSAMPLER_STATUS");
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // ArmPosition and LidState default to Unknown and the flags to false when the
                // backend omits them.
                var data = MapAutosamplerStatusFromInfoEx(request.InfoEx);
                var response = new DscAutosamplerStatusResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>GetAutosamplerSettings - dsc/autosampler/settings (GET)</summary>
        public string GetAutosamplerSettings(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);

                var request = NewRequest("AutoSampler", "GET_AUTOSAMPLER_SETTINGS");
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // Enabled is read from the backend's InfoEx and defaults to false when absent or
                // not a boolean.
                var data = new DscAutosamplerSettingsData
                {
                    Enabled = SafeToBool(
                        request.InfoEx.TryGetValue("Enabled", out var e) ? e : null,
                        false)
                };
                var response = new DscAutosamplerSettingsResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>UpdateAutosamplerSettings - dsc/autosampler/settings (PUT)</summary>
        public string UpdateAutosamplerSettings(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                // Unlike the DeserializeBody path, this endpoint requires a body.
                if (string.IsNullOrWhiteSpace(body))
                    ThrowDsc("INVALID_PARAMETER", "Request body is required", 400);

                JObject json;
                try
                {
                    // A JSON array or scalar parses but is not a JObject, so json becomes null and
                    // is rejected below.
                    json = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) as JObject;
                }
                catch (JsonException jex)
                {
                    // Only JsonException is translated here; other exceptions reach HandleDscError
                    // directly.
                    throw new DscApiException("INVALID_PARAMETER",
                        "Invalid JSON in request body: " + jex.Message, 400);
                }

                if (json == null)
                    ThrowDsc("INVALID_PARAMETER", "Request body must be a JSON object", 400);

                // Only absence is checked; the value is converted next, and any exception from
                // that conversion goes to HandleDscError.
                if (json["enabled"] == null)
                    ThrowDsc("INVALID_PARAMETER", "Property \"enabled\" (boolean) is required", 400);

                var request = NewRequest("AutoSampler", "UPDATE_AUTOSAMPLER_SETTINGS");
                request.InfoEx["Enabled"] = json["enabled"].ToObject<bool>();
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // The reply reads back the same InfoEx the request was sent with, so it shows the
                // value sent unless the backend replaced Enabled.
                var data = new DscAutosamplerSettingsData
                {
                    Enabled = SafeToBool(
                        request.InfoEx.TryGetValue("Enabled", out var e) ? e : null,
                        false)
                };
                var response = new DscAutosamplerSettingsResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        #region Helpers

        private static RequestCenter.Request NewRequest(string facility, string command)
        {
            // Fresh, empty Info and InfoEx dictionaries let callers assign keys by index without
            // null checks and keep each request's parameters separate.
            return new RequestCenter.Request
            {
                Facility = facility,
                Command = command,
                Info = new Dictionary<string, string>(),
                InfoEx = new Dictionary<string, object>()
            };
        }

        private static string GetRouteParam(RequestContext context, string paramName)
        {
            // Route values are stored on the context as RouteParam_<name>, e.g.
            // RouteParam_experimentId.
            var key = "RouteParam_" + paramName;
            // A missing context, missing Properties, missing key or a non-string value all yield
            // null, which callers treat as not supplied.
            return context?.Properties != null && context.Properties.TryGetValue(key, out var val)
                ? val as string
                : null;
        }

        /// <summary>
        /// <see cref="X3DscLoadSampleBody"/> / <see cref="X3DscUnloadSampleBody"/> apply when routed on
        /// the X3-family DSC device id (<c>X3DSC</c>); other DSC instruments keep the <see cref="DscAutosamplerPanBody"/> path.
        /// </summary>
        private static bool IsX3DscInstrumentRequest(RequestContext context)
        {
            // Matches the InstrumentId context property against X3DSC ignoring case; any other id,
            // or none, takes the single-pan path.
            return context?.Properties != null
                   && context.Properties.TryGetValue("InstrumentId", out var idObj)
                   && string.Equals(idObj as string, "X3DSC", StringComparison.OrdinalIgnoreCase);
        }

        private static void ThrowIfTrayFieldOutOfRange(int trayValue, string fieldName)
        {
            // 0 is the "do not update" value and is accepted without a range check.
            if (trayValue == 0)
                return;
            // Anything outside 1–55 after the zero case, e.g. -1 or 56, gives 400 naming the
            // offending field.
            if (trayValue < 0 || trayValue > 55)
                ThrowDsc("INVALID_PARAMETER", fieldName + " must be between 0 and 55", 400);
        }

        private string BackendUnavailable(RequestContext context)
        {
            // 503 tells the client the backend did not handle the request, as opposed to a
            // rejection reported through ErrorCode.
            if (context != null) context.ResponseStatusCode = 503;
            return RestApiJsonSerializer.Serialize(new DscErrorResponse
            {
                Success = false,
                Error = new DscErrorDetail { Code = "BACKEND_NOT_AVAILABLE", Message = "DSC backend not available" }
            });
        }

        private static T DeserializeBody<T>(string body) where T : class
        {
            // A blank body returns null; callers decide whether that is acceptable.
            if (string.IsNullOrWhiteSpace(body)) return null;
            try
            {
                return RestApiJsonSerializer.Deserialize<T>(body);
            }
            catch (JsonException jex)
            {
                // Malformed JSON becomes 400 INVALID_PARAMETER carrying the parser's message;
                // other exceptions pass through unchanged to HandleDscError.
                throw new DscApiException("INVALID_PARAMETER", "Invalid JSON in request body: " + jex.Message, 400);
            }
        }

        private static void ThrowIfRequestError(RequestCenter.Request request)
        {
            // No InfoEx, no ErrorCode key, or an empty or non-string code all count as success.
            if (request.InfoEx == null || !request.InfoEx.ContainsKey("ErrorCode"))
                return;

            var code = request.InfoEx["ErrorCode"] as string;
            if (string.IsNullOrEmpty(code))
                return;

            // Backend codes map to HTTP statuses: not-found codes give 404, busy or conflicting
            // states 409, unsupported features 501, offline or communication problems 503, timeout
            // 408; any code not listed gives 400.
            var statusCode = code == "EXPERIMENT_NOT_FOUND" ? 404
                : code == "SEQUENCE_NOT_FOUND" ? 404
                : code == "INSTRUMENT_BUSY" ? 409
                : code == "AUTOSAMPLER_IN_MOTION" ? 409
                : code == "OPERATION_IN_PROGRESS" ? 409
                : code == "FEATURE_NOT_SUPPORTED" ? 501
                : code == "INSTRUMENT_OFFLINE" ? 503
                : code == "COMMUNICATION_ERROR" ? 503
                : code == "TIMEOUT" ? 408
                : code == "INTERNAL_ERROR" ? 500
                : code == "PCA_NOT_AVAILABLE" ? 409
                : code == "PCA_SHUTTER_FAILED" ? 500
                : code == "PCA_ENABLE_FAILED" ? 409
                : code == "PCA_ENABLE_IN_PROGRESS" ? 409
                : code == "AUTOSAMPLER_ENABLE_CONFLICT" ? 409
                : code == "TRAY_PERSIST_FAILED" ? 503
                : 400;
            // Without an ErrorMessage key the generic text is used; a key present with a null
            // value yields a null message.
            var message = request.InfoEx.TryGetValue("ErrorMessage", out var msg)
                ? (msg != null ? msg.ToString() : null)
                : "Operation was rejected";
            // Thrown inside the handler's try, so HandleDscError writes this code, message and
            // status into the reply.
            throw new DscApiException(code, message, statusCode);
        }

        private static void ThrowDsc(string code, string message, int statusCode)
        {
            // Always throws; because it is declared void, a caller that needs a value afterwards
            // still needs its own return or throw.
            throw new DscApiException(code, message, statusCode);
        }

        private void ValidateDscInstrument(RequestContext context)
        {
            // The instrument comes from the application-wide MainApp.App object, not from the
            // request context, so all DSC endpoints check the same instrument.
            var hasInstrument = CalroVex.Utils.MainApp.App as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument;
            // A missing IHasInstrument app or a null instrument gives INSTRUMENT_OFFLINE with
            // status 500.
            if (hasInstrument?.Instrument == null)
                ThrowDsc("INSTRUMENT_OFFLINE", "No instrument available", 500);

            var type = hasInstrument.Instrument.InstrumentType.ToString();
            // The type name only has to contain DSC, ignoring case; any other type gets 400
            // FEATURE_NOT_SUPPORTED naming the current type.
            if (type.IndexOf("DSC", StringComparison.OrdinalIgnoreCase) < 0)
                ThrowDsc("FEATURE_NOT_SUPPORTED", "DSC endpoints require a DSC instrument. Current: " + type, 400);
        }

        private string GetEffectiveQueueType(RequestContext context, string bodyOrDefaultQueueType = null)
        {
            try
            {
                // Resolution is delegated to ThermalRestQueueTypeHelper.Resolve with the context,
                // the body value and "running"; an ArgumentException from it becomes a 400.
                return Helpers.ThermalRestQueueTypeHelper.Resolve(context, bodyOrDefaultQueueType, "running");
            }
            catch (ArgumentException aex)
            {
                ThrowDsc("INVALID_PARAMETER", aex.Message, 400);
                // ThrowDsc always throws, so this line is never reached; the compiler cannot see
                // that and needs every path to return or throw.
                throw;
            }
        }

        private string HandleDscError(RequestContext context, Exception ex)
        {
            // Failures raised on purpose arrive as DscApiException and keep their own code,
            // message and status.
            if (ex is DscApiException dscEx)
            {
                if (context != null) context.ResponseStatusCode = dscEx.StatusCode;
                return RestApiJsonSerializer.Serialize(new DscErrorResponse
                {
                    Success = false,
                    Error = new DscErrorDetail { Code = dscEx.Code, Message = dscEx.Message }
                });
            }

            // Any other exception is logged with its type name before a generic reply is built.
            RestApiLogger.LogError($"Unexpected exception in DSC handler: {ex.GetType().Name}", ex);
            // ArgumentException and JsonException count as bad input (400) and everything else as
            // 500; both use the INTERNAL_ERROR code.
            var statusCode = ex is ArgumentException || ex is JsonException ? 400 : 500;
            if (context != null) context.ResponseStatusCode = statusCode;
            // The message goes through ErrorSanitizer with a fixed fallback text rather than using
            // ex.Message directly.
            return RestApiJsonSerializer.Serialize(new DscErrorResponse
            {
                Success = false,
                Error = new DscErrorDetail
                {
                    Code = "INTERNAL_ERROR",
                    Message = ErrorSanitizer.SanitizeException(ex, "An error occurred processing your request.")
                }
            });
        }

        private static DscInstrumentStatusData MapStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                // With no InfoEx the DTO's own defaults are returned.
                return new DscInstrumentStatusData();
            }

            // The motion state defaults to Idle and is reused below for the derived in-motion
            // flag.
            var motionState = SafeToString(infoEx.TryGetValue("AutosamplerMotionState", out var ms) ? ms : null, "Idle");
            // AutosamplerInMotion is true when LoaderInMotion is true or the motion state text is
            // Moving in any case; e.g. LoaderInMotion false with state "moving" still reports
            // motion.
            var loaderMotion = SafeToBool(infoEx.TryGetValue("LoaderInMotion", out var lim) ? lim : null, false)
                               || string.Equals(motionState, "Moving", StringComparison.OrdinalIgnoreCase);
            return new DscInstrumentStatusData
            {
                ProcedureState = SafeToString(infoEx.TryGetValue("ProcedureState", out var ps) ? ps : null, "Idle"),
                CurrentTemperature = SafeToDoubleNullable(infoEx.TryGetValue("CurrentTemperature", out var ct) ? ct : null),
                AutosamplerMotionState = motionState,
                AutosamplerInMotion = loaderMotion,
                IsCalibrationState = SafeToBool(infoEx.TryGetValue("IsCalibrationState", out var ic) ? ic : null, false),
                InstrumentIsBusy = SafeToBool(infoEx.TryGetValue("InstrumentIsBusy", out var busy) ? busy : null, false)
            };
        }

        private static DscInstrumentErrorsData MapErrorsFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                return new DscInstrumentErrorsData
                {
                    HasErrors = false,
                    Errors = new List<DscInstrumentErrorItem>()
                };
            }

            var hasErrors = SafeToBool(infoEx.TryGetValue("HasErrors", out var he) ? he : null, false);
            var errorsList = new List<DscInstrumentErrorItem>();
            // Only entries that are Dictionary<string, object> are mapped; other element types in
            // the Errors collection are skipped.
            if (infoEx.TryGetValue("Errors", out var errors) && errors is System.Collections.IEnumerable enumerable)
            {
                foreach (var item in enumerable)
                {
                    if (item is Dictionary<string, object> d)
                    {
                        errorsList.Add(new DscInstrumentErrorItem
                        {
                            Code = d.TryGetValue("Code", out var c) ? c?.ToString() : null,
                            Message = d.TryGetValue("Message", out var m) ? m?.ToString() : null,
                            Severity = d.TryGetValue("Severity", out var sev) ? sev?.ToString() : null,
                            Source = d.TryGetValue("Source", out var src) ? src?.ToString() : null
                        });
                    }
                }
            }

            // Because either source sets HasErrors, a reply with mapped error entries is never
            // reported as error-free.
            return new DscInstrumentErrorsData
            {
                HasErrors = hasErrors || errorsList.Count > 0,
                Errors = errorsList
            };
        }

        private static DscQueueValidationData MapQueueValidationFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                // No InfoEx is reported as a valid queue with no invalid experiments.
                return new DscQueueValidationData { Valid = true, InvalidExperiments = new List<DscQueuedExperimentValidationResult>() };
            }

            // Queue-level Valid defaults to true, while each listed experiment's Valid defaults to
            // false.
            var valid = SafeToBool(infoEx.TryGetValue("Valid", out var v) ? v : null, true);
            var invalidList = new List<DscQueuedExperimentValidationResult>();
            if (infoEx.TryGetValue("InvalidExperiments", out var inv) && inv is System.Collections.IEnumerable enumerable)
            {
                foreach (var item in enumerable)
                {
                    if (item is Dictionary<string, object> d)
                    {
                        invalidList.Add(new DscQueuedExperimentValidationResult
                        {
                            ExperimentId = d.TryGetValue("ExperimentId", out var id) ? id?.ToString() : null,
                            Valid = SafeToBool(d.TryGetValue("Valid", out var vid) ? vid : null, false),
                            Errors = MapValidationErrors(d, "Errors"),
                            Warnings = MapValidationErrors(d, "Warnings")
                        });
                    }
                }
            }

            return new DscQueueValidationData
            {
                Valid = valid,
                InvalidExperiments = invalidList
            };
        }

        private static List<DscValidationErrorItem> MapValidationErrors(Dictionary<string, object> d, string key)
        {
            var list = new List<DscValidationErrorItem>();
            // A missing key or a non-enumerable value gives an empty list rather than null.
            if (!d.TryGetValue(key, out var arr) || !(arr is System.Collections.IEnumerable en))
                return list;
            foreach (var item in en)
            {
                if (item is Dictionary<string, object> e)
                {
                    list.Add(new DscValidationErrorItem
                    {
                        Code = e.TryGetValue("Code", out var c) ? c?.ToString() : null,
                        Message = e.TryGetValue("Message", out var m) ? m?.ToString() : null,
                        Path = e.TryGetValue("Path", out var p) ? p?.ToString() : null
                    });
                }
            }
            return list;
        }

        private static DscRunningQueueData MapRunningQueueFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                return new DscRunningQueueData();
            }

            // ConvertToExperimentItems accepts either an already typed list or a collection of
            // dictionaries.
            var experiments = ConvertToExperimentItems(infoEx.TryGetValue("Experiments", out var exp) ? exp : null);
            // -1 stands for "no current experiment" when the key is missing; it converts to 0 in
            // the reply.
            var internalIndex = SafeToInt(infoEx.TryGetValue("CurrentExperimentIndex", out var idx) ? idx : null, -1);
            return new DscRunningQueueData
            {
                Experiments = experiments,
                IsRunning = SafeToBool(infoEx.TryGetValue("IsRunning", out var ir) ? ir : null, false),
                CurrentExperimentIndex = InternalCurrentExperimentIndexToApiOneBased(internalIndex),
                Count = experiments.Count
            };
        }

        private static DscQueueStatusData MapQueueStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                return new DscQueueStatusData();
            }

            // Same 0-based to 1-based conversion as the running-queue list, e.g. host index 2 is
            // reported as 3.
            var internalIndex = SafeToInt(infoEx.TryGetValue("CurrentExperimentIndex", out var idx) ? idx : null, -1);
            return new DscQueueStatusData
            {
                IsRunning = SafeToBool(infoEx.TryGetValue("IsRunning", out var ir) ? ir : null, false),
                CurrentExperimentId = infoEx.TryGetValue("CurrentExperimentId", out var cid) ? cid?.ToString() : null,
                CurrentExperimentIndex = InternalCurrentExperimentIndexToApiOneBased(internalIndex),
                Count = SafeToInt(infoEx.TryGetValue("Count", out var c) ? c : null, 0),
                RemainingTimeSeconds = SafeToDoubleNullable(infoEx.TryGetValue("RemainingTimeSeconds", out var rt) ? rt : null),
                RemainingSegmentTimeSeconds = SafeToDoubleNullable(infoEx.TryGetValue("RemainingSegmentTimeSeconds", out var rs) ? rs : null),
                MethodTimeSeconds = SafeToDoubleNullable(infoEx.TryGetValue("MethodTimeSeconds", out var mt) ? mt : null),
                CurrentSegment = infoEx.TryGetValue("CurrentSegment", out var seg) ? seg?.ToString() : null
            };
        }

        /// <summary>Host uses 0-based queue indices; API exposes 1-based (0 = no / not in run window).</summary>
        private static int InternalCurrentExperimentIndexToApiOneBased(int internalIndex)
        {
            // Examples: -1 gives 0, 0 gives 1, 4 gives 5.
            return internalIndex < 0 ? 0 : internalIndex + 1;
        }

        /// <summary>
        /// REST body 1-based insert index, or omitted/null for append. Host uses
        /// Position == -1 &quot;at end&quot; and otherwise a 0-based insert index.
        /// </summary>
        private static int ApiOneBasedQueuePositionToInternalAdd(int? positionOneBased)
        {
            // Null, 0 and negative values all mean append (-1); otherwise 1 gives 0 (insert at
            // front) and 3 gives 2.
            if (positionOneBased == null || positionOneBased <= 0)
                return -1;
            return positionOneBased.Value - 1;
        }

        private static DscExperimentValidationData MapExperimentValidationFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                // No InfoEx counts as valid with empty error and warning lists.
                return new DscExperimentValidationData { Valid = true, Errors = new List<DscValidationErrorItem>(), Warnings = new List<DscValidationErrorItem>() };
            }

            // Errors and Warnings are read as any enumerable of dictionaries; other shapes give
            // empty lists.
            var errors = infoEx.TryGetValue("Errors", out var e) && e is System.Collections.IEnumerable errEnum
                ? MapValidationErrorsDict(errEnum)
                : new List<DscValidationErrorItem>();
            var warnings = infoEx.TryGetValue("Warnings", out var w) && w is System.Collections.IEnumerable warnEnum
                ? MapValidationErrorsDict(warnEnum)
                : new List<DscValidationErrorItem>();
            return new DscExperimentValidationData
            {
                Valid = SafeToBool(infoEx.TryGetValue("Valid", out var v) ? v : null, true),
                Errors = errors,
                Warnings = warnings
            };
        }

        private static List<DscValidationErrorItem> MapValidationErrorsDict(System.Collections.IEnumerable en)
        {
            var list = new List<DscValidationErrorItem>();
            // Non-dictionary items are skipped; Code, Message and Path each become null when their
            // key is absent.
            foreach (var item in en)
            {
                if (item is Dictionary<string, object> d)
                {
                    list.Add(new DscValidationErrorItem
                    {
                        Code = d.TryGetValue("Code", out var c) ? c?.ToString() : null,
                        Message = d.TryGetValue("Message", out var m) ? m?.ToString() : null,
                        Path = d.TryGetValue("Path", out var p) ? p?.ToString() : null
                    });
                }
            }
            return list;
        }

        private static DscAddToRunningQueueData MapAddToQueueFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                return new DscAddToRunningQueueData();
            }

            var ids = new List<string>();
            // Added ids may arrive as any enumerable; each element is turned into text.
            if (infoEx.TryGetValue("AddedExperimentIds", out var added) && added is System.Collections.IEnumerable enumerable)
            {
                foreach (var x in enumerable)
                {
                    // Null elements and elements whose text is empty are dropped, so Count
                    // reflects only the ids kept.
                    if (!string.IsNullOrEmpty(x?.ToString()))
                        ids.Add(x.ToString());
                }
            }

            return new DscAddToRunningQueueData
            {
                AddedExperimentIds = ids,
                Count = ids.Count
            };
        }

        /// <summary>Maps the reference pan dictionaries returned by the backend to the REST DTO.</summary>
        private static DscReferencePansData MapReferencePansFromInfoEx(Dictionary<string, object> infoEx)
        {
            // Missing InfoEx, missing Pans or a non-enumerable Pans value all give an empty pan
            // list rather than an error.
            if (infoEx == null
                || !infoEx.TryGetValue("Pans", out var panObj)
                || !(panObj is System.Collections.IEnumerable enumerable))
            {
                return new DscReferencePansData
                {
                    Pans = new List<DscReferencePanEntry>()
                };
            }

            var panList = new List<DscReferencePanEntry>();
            foreach (var item in enumerable)
            {
                if (!(item is Dictionary<string, object> d))
                {
                    continue;
                }

                // int.MinValue marks "no usable PanNumber" so TrayPosition can be tried next.
                var pan = SafeToInt(d.TryGetValue("PanNumber", out var pn) ? pn : null, int.MinValue);
                // E.g. an entry with TrayPosition 9 and no PanNumber gives pan 9; with neither key
                // the pan is 0, and both output fields get the same number.
                if (pan == int.MinValue)
                    pan = SafeToInt(d.TryGetValue("TrayPosition", out var tp) ? tp : null, 0);

                panList.Add(new DscReferencePanEntry
                {
                    PanNumber = pan,
                    TrayPosition = pan,
                    PanType = d.TryGetValue("PanType", out var type) ? type?.ToString() : null,
                    ReferenceMass =
                        SafeToDoubleNullable(d.TryGetValue("ReferenceMass", out var r) ? r : null),
                    ReferenceMassUnits =
                        d.TryGetValue("ReferenceMassUnits", out var ru) ? ru?.ToString() : null,
                    PanMass =
                        SafeToDoubleNullable(d.TryGetValue("PanMass", out var pm) ? pm : null),
                    PanMassUnits =
                        d.TryGetValue("PanMassUnits", out var pu) ? pu?.ToString() : null
                });
            }

            return new DscReferencePansData
            {
                Pans = panList
            };
        }

        /// <summary>Maps the autosampler status entries returned by the backend.</summary>
        private static DscAutosamplerStatusData MapAutosamplerStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                return new DscAutosamplerStatusData();
            }

            return new DscAutosamplerStatusData
            {
                ArmPosition = SafeToString(infoEx.TryGetValue("ArmPosition", out var ap) ? ap : null, "Unknown"),
                LidState = SafeToString(infoEx.TryGetValue("LidState", out var ls) ? ls : null, "Unknown"),
                IsMoving = SafeToBool(infoEx.TryGetValue("IsMoving", out var im) ? im : null, false),
                IsOnline = SafeToBool(infoEx.TryGetValue("IsOnline", out var io) ? io : null, false),
                IsEnabled = SafeToBool(infoEx.TryGetValue("IsEnabled", out var ie) ? ie : null, false)
            };
        }

        /// <summary>
        /// Prefer explicit <c>ReferencePanTrayPosition</c> when present; else treat non-negative
        /// <c>ReferencePanId</c> as the reference tray index exposed by the API.
        /// </summary>
        private static int? MapReferencePanTrayPositionFromQueueRow(Dictionary<string, object> d)
        {
            // A ReferencePanTrayPosition of 0 or more wins; -1, a missing key or non-integer text
            // moves on to ReferencePanId.
            if (d.TryGetValue("ReferencePanTrayPosition", out var rpTray))
            {
                var v = SafeToInt(rpTray, -1);
                if (v >= 0)
                {
                    return v;
                }
            }

            // ReferencePanId is parsed from its text; e.g. "7" gives 7, while "-1" or "abc" give
            // null.
            if (d.TryGetValue("ReferencePanId", out var rpId) && rpId != null
                && int.TryParse(rpId.ToString(), out var panId)
                && panId >= 0)
            {
                return panId;
            }

            return null;
        }

        private static List<DscQueuedExperimentItem> ConvertToExperimentItems(object experiments)
        {
            // A list that is already typed is returned as the same instance, not copied.
            if (experiments is List<DscQueuedExperimentItem> typed)
            {
                return typed;
            }

            var list = new List<DscQueuedExperimentItem>();
            if (experiments is System.Collections.IEnumerable enumerable)
            {
                foreach (var item in enumerable)
                {
                    if (item is Dictionary<string, object> d)
                    {
                        // Missing fields take defaults: empty ExperimentId and Name, Position 0
                        // and Status Queued.
                        list.Add(new DscQueuedExperimentItem
                        {
                            ExperimentId = d.TryGetValue("ExperimentId", out var id) ? id?.ToString() ?? "" : "",
                            Position = SafeToInt(d.TryGetValue("Position", out var p) ? p : null, 0),
                            Status = d.TryGetValue("Status", out var s) ? s?.ToString() ?? "Queued" : "Queued",
                            Name = d.TryGetValue("Name", out var n) ? n?.ToString() ?? "" : "",
                            ReferencePanTrayPosition = MapReferencePanTrayPositionFromQueueRow(d)
                        });
                    }
                }
            }

            return list;
        }

        private static int SafeToInt(object value, int defaultValue)
        {
            if (value == null) return defaultValue;
            if (value is int i) return i;
            // long values outside int range are not cast; their text then fails int.TryParse, e.g.
            // 3000000000 returns the default.
            if (value is long l && l >= int.MinValue && l <= int.MaxValue) return (int)l;
            // Other values, including strings and doubles, are parsed from ToString() with the
            // current culture; "12" gives 12, "12.5" gives the default.
            return int.TryParse(value.ToString(), out var parsed) ? parsed : defaultValue;
        }

        private static double? SafeToDoubleNullable(object value)
        {
            if (value == null) return null;
            if (value is double d) return d;
            if (value is float f) return f;
            if (value is int i) return i;
            // double, float and int convert directly; anything else, such as a long or a string,
            // is parsed from its text with the current culture, and a failed parse gives null.
            return double.TryParse(value.ToString(), out var parsed) ? parsed : (double?)null;
        }

        private static bool SafeToBool(object value, bool defaultValue)
        {
            if (value == null) return defaultValue;
            if (value is bool b) return b;
            // Text is accepted as true or false in any letter case; "1" or "yes" fall back to the
            // default.
            return bool.TryParse(value.ToString(), out var parsed) ? parsed : defaultValue;
        }

        private static string SafeToString(object value, string defaultValue)
        {
            // Only null takes the default; any other value is returned through ToString().
            return value?.ToString() ?? defaultValue;
        }

        /// <summary>GetPcaStatus - dsc/pca/status (GET)</summary>
        public string GetPcaStatus(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);

                var request = NewRequest("DSC_PCA", "GET_PCA_STATUS");
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // All five PCA flags default to false when the backend omits them.
                var data = MapPcaStatusFromInfoEx(request.InfoEx);
                var response = new DscPcaStatusResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>SetPcaShutter - dsc/pca/shutter (PUT). Open/close the PCA shutter.</summary>
        public string SetPcaShutter(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                var parsed = DeserializeBody<DscPcaSetShutterBody>(body);
                // An empty body yields null and 400; malformed JSON was already turned into 400 by
                // DeserializeBody.
                if (parsed == null)
                    ThrowDsc("INVALID_PARAMETER", "Request body is required with property \"open\" (boolean)", 400);

                var request = NewRequest("DSC_PCA", "SET_PCA_SHUTTER");
                request.InfoEx["ShutterOpen"] = parsed.Open;
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var response = new DscSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>GetPcaSettings - dsc/pca/settings (GET)</summary>
        public string GetPcaSettings(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);

                var request = NewRequest("DSC_PCA", "GET_PCA_SETTINGS");
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var data = MapPcaSettingsFromInfoEx(request.InfoEx);
                var response = new DscPcaSettingsResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>UpdatePcaSettings - dsc/pca/settings (PUT). Enable/disable PCA and/or PCA as 3rd-party.</summary>
        public string UpdatePcaSettings(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                if (string.IsNullOrWhiteSpace(body))
                    ThrowDsc("INVALID_PARAMETER", "Request body is required", 400);

                JObject json;
                try
                {
                    json = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) as JObject;
                }
                catch (JsonException jex)
                {
                    throw new DscApiException("INVALID_PARAMETER", "Invalid JSON in request body: " + jex.Message, 400);
                }

                if (json == null)
                    ThrowDsc("INVALID_PARAMETER", "Request body must be a JSON object", 400);

                // Either property alone is enough; each is sent only when present, so an omitted
                // setting is left to the backend.
                if (json["enabled"] == null && json["useThirdParty"] == null)
                    ThrowDsc("INVALID_PARAMETER", "Include at least one of: enabled, useThirdParty", 400);

                var request = NewRequest("DSC_PCA", "UPDATE_PCA_SETTINGS");
                if (json["enabled"] != null)
                    request.InfoEx["Enabled"] = json["enabled"].ToObject<bool>();
                if (json["useThirdParty"] != null)
                    request.InfoEx["UseThirdParty"] = json["useThirdParty"].ToObject<bool>();
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // A PcaEnableAsync entry left in InfoEx by the backend switches the reply to 202
                // with a polling hint; Convert.ToBoolean reads bool values and true/false text.
                if (request.InfoEx != null
                    && request.InfoEx.TryGetValue("PcaEnableAsync", out var asyncObj)
                    && Convert.ToBoolean(asyncObj))
                {
                    if (context != null) context.ResponseStatusCode = 202;
                    var accepted = new DscSuccessResponse
                    {
                        Success = true,
                        Data = new ThermalMotionAcceptedData
                        {
                            StatusPollEndpoint = "pca/status",
                            Message = "Poll GET pca/status until data.isPcaEnableInProgress is false (autosampler lid open and autosampler disabled)."
                        }
                    };
                    return RestApiJsonSerializer.Serialize(accepted);
                }

                // Otherwise the settings are read back from the request's InfoEx, so a setting not
                // sent shows false unless the backend filled it.
                var data = MapPcaSettingsFromInfoEx(request.InfoEx);
                var response = new DscPcaSettingsResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        private static DscPcaStatusData MapPcaStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                return new DscPcaStatusData();
            }

            return new DscPcaStatusData
            {
                IsEnabled = SafeToBool(infoEx.TryGetValue("IsEnabled", out var e) ? e : null, false),
                IsOnline = SafeToBool(infoEx.TryGetValue("IsOnline", out var o) ? o : null, false),
                IsShutterOpen = SafeToBool(infoEx.TryGetValue("IsShutterOpen", out var s) ? s : null, false),
                IsReadyForExperiment = SafeToBool(infoEx.TryGetValue("IsReadyForExperiment", out var r) ? r : null, false),
                IsPcaEnableInProgress = SafeToBool(infoEx.TryGetValue("IsPcaEnableInProgress", out var ip) ? ip : null, false)
            };
        }

        private static DscPcaSettingsData MapPcaSettingsFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                return new DscPcaSettingsData();
            }

            return new DscPcaSettingsData
            {
                Enabled = SafeToBool(infoEx.TryGetValue("Enabled", out var e) ? e : null, false),
                UseThirdParty = SafeToBool(infoEx.TryGetValue("UseThirdParty", out var t) ? t : null, false)
            };
        }

        /// <summary>GetSensors - dsc/sensors (GET). Returns which sensors are in use: useSensorA, useSensorB, useSensorC.</summary>
        public string GetSensors(RequestContext context)
        {
            try
            {
                ValidateDscInstrument(context);

                var request = NewRequest("DSC_SENSORS", "GET_SENSORS");
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // Each sensor defaults to true when the backend omits it.
                var data = MapSensorSettingsFromInfoEx(request.InfoEx);
                var response = new DscSensorSettingsResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        /// <summary>SetSensors - dsc/sensors (PUT). Partial update of which sensors are in use.</summary>
        public string SetSensors(RequestContext context, string body)
        {
            try
            {
                ValidateDscInstrument(context);

                JObject json;
                if (string.IsNullOrWhiteSpace(body))
                {
                    // A blank body is allowed here; the request is still sent, just with no sensor
                    // keys.
                    json = new JObject();
                }
                else
                {
                    try
                    {
                        json = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) as JObject;
                    }
                    catch (JsonException jex)
                    {
                        throw new DscApiException("INVALID_PARAMETER", "Invalid JSON in request body: " + jex.Message, 400);
                    }

                    if (json == null)
                        ThrowDsc("INVALID_PARAMETER", "Request body must be a JSON object", 400);
                }

                var request = NewRequest("DSC_SENSORS", "SET_SENSORS");
                // Each sensor flag is sent only when present in the body, making this a partial
                // update; e.g. {"useSensorB": false} sends just UseSensorB.
                if (json["useSensorA"] != null)
                    request.InfoEx["UseSensorA"] = json["useSensorA"].ToObject<bool>();
                if (json["useSensorB"] != null)
                    request.InfoEx["UseSensorB"] = json["useSensorB"].ToObject<bool>();
                if (json["useSensorC"] != null)
                    request.InfoEx["UseSensorC"] = json["useSensorC"].ToObject<bool>();

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // The reply reads the same InfoEx the request carried, so a sensor not sent and
                // not filled in by the backend reports true.
                var data = MapSensorSettingsFromInfoEx(request.InfoEx);
                var response = new DscSensorSettingsResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleDscError(context, ex);
            }
        }

        private static DscSensorSettingsData MapSensorSettingsFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                return new DscSensorSettingsData();
            }

            // Default is true per sensor, unlike the PCA and autosampler mappers, whose flags
            // default to false.
            return new DscSensorSettingsData
            {
                UseSensorA = SafeToBool(infoEx.TryGetValue("UseSensorA", out var a) ? a : null, true),
                UseSensorB = SafeToBool(infoEx.TryGetValue("UseSensorB", out var b) ? b : null, true),
                UseSensorC = SafeToBool(infoEx.TryGetValue("UseSensorC", out var c) ? c : null, true)
            };
        }

        #endregion
    }
}
