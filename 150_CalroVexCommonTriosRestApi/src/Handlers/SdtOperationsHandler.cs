/*
 * Exposes SDT instrument operations as REST handlers that each return a JSON string and set the
 * HTTP status on the RequestContext. Nearly every public method follows the same path. It checks
 * that the connected instrument is an SDT and turns route, query and body input into a
 * RequestCenter.Request with a facility, a command and Info/InfoEx entries. It passes that request
 * to RequestCenter.RequestCenter.Manager.HandleRequest, raises any ErrorCode the backend wrote as
 * an SdtApiException, and maps the returned InfoEx dictionary into response DTOs. Exceptions
 * thrown anywhere in a handler end in HandleSdtError, which picks the status code and error body;
 * motion commands answer 202 with a polling hint, and wait endpoints block the calling thread
 * while polling.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using RequestCenter;
using CalroVex.Common.TriosRestApi.Helpers;
using CalroVex.Common.TriosRestApi.Middleware;
using CalroVex.Utils;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Handles SDT (Simultaneous DSC/TGA) instrument REST API operations.
    /// All operations route through RequestCenter.
    /// </summary>
    internal class SdtOperationsHandler : BaseApiHandler
    {
        /// <summary>
        /// GET /api/instrument/sdt/status
        /// </summary>
        public string GetStatus(RequestContext context)
        {
            // This is the shared pattern for request/response endpoints. A false return from
            // HandleRequest means no backend took the request and yields 503. Otherwise
            // ThrowIfRequestError raises backend-reported errors, and the catch below turns those
            // and every other exception into an error body with a status code. The method
            // therefore always returns JSON rather than throwing.
            try
            {
                // Runs before any request is built, so a missing or non-SDT instrument fails with
                // its own error code and the backend is never contacted.
                ValidateSdtInstrument(context);
                var request = NewRequest("SDT_STATUS", "GET_STATUS");

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // Missing InfoEx keys fall back to defaults inside the mapper, such as Idle for
                // ProcedureState, so a sparse backend reply still produces a complete status
                // object.
                var statusData = MapStatusFromInfoEx(request.InfoEx);

                var response = new SdtStatusResponse
                {
                    Success = true,
                    Data = statusData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                // HandleSdtError sets the status code on the context and returns the error JSON,
                // so no exception escapes this method.
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// GET /api/instrument/sdt/wait-until-idle
        /// </summary>
        public string WaitUntilIdle(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                // Polling, timing and result shaping live in the shared helper. This handler
                // supplies a factory for a fresh SDT_STATUS request per poll, the 503 responder,
                // the success body and a factory for a TIMEOUT SdtApiException, which the catch
                // below would turn into a 408. The integer argument here is 120, against 30 in
                // WaitForTestStarted.
                return ThermalProcedureStateWaitHelper.WaitUntilIdle(
                    context,
                    120,
                    () => NewRequest("SDT_STATUS", "GET_STATUS"),
                    BackendUnavailable,
                    () => RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true }),
                    () => new SdtApiException("TIMEOUT", "Timeout waiting for idle", 408));
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// GET /api/instrument/sdt/wait-for-test-started
        /// </summary>
        public string WaitForTestStarted(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                // Same helper contract as WaitUntilIdle with a different wait target and an
                // integer argument of 30; a TIMEOUT exception from the factory maps to 408 through
                // the catch.
                return ThermalProcedureStateWaitHelper.WaitForTestStarted(
                    context,
                    30,
                    () => NewRequest("SDT_STATUS", "GET_STATUS"),
                    BackendUnavailable,
                    () => RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true }),
                    () => new SdtApiException("TIMEOUT", "Timeout waiting for test started", 408));
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// GET /api/instrument/sdt/errors
        /// </summary>
        public string GetInstrumentErrors(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var request = NewRequest("SDT_ERRORS", "GET_INSTRUMENT_ERRORS");

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // HasErrors in the result is true when either the backend flag is set or at least
                // one error dictionary was parsed.
                var errorsData = MapErrorsFromInfoEx(request.InfoEx);

                var response = new SdtInstrumentErrorsResponse
                {
                    Success = true,
                    Data = errorsData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// GET /api/instrument/sdt/control-panel-signals
        /// </summary>
        public string GetControlPanelSignals(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var request = NewRequest("CONTROL_PANEL_SIGNALS", "GET_SIGNALS");

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // Mapping of control-panel signals is delegated to a shared mapper rather than
                // done locally like the other status endpoints.
                var data = ControlPanelSignalsInfoExMapper.Map(request.InfoEx);

                var response = new ControlPanelSignalsResponse
                {
                    Success = true,
                    Data = data
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// GET /api/instrument/sdt/sample-mode
        /// </summary>
        public string GetSampleMode(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var request = NewRequest("SDT_SAMPLE_MODE", "GET_SAMPLE_MODE");

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // If the SampleMode key is absent or its value is null, the response reports
                // Single.
                string mode = null;
                if (request.InfoEx != null && request.InfoEx.TryGetValue("SampleMode", out var modeObj))
                    mode = modeObj?.ToString();

                return RestApiJsonSerializer.Serialize(new SdtSampleModeResponse
                {
                    Success = true,
                    Data = new SdtSampleModeBodyData { SampleMode = mode ?? "Single" }
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// PUT /api/instrument/sdt/sample-mode
        /// Body JSON: { "sampleMode": "Single" | "Dual" }.
        /// </summary>
        public string PutSampleMode(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                var dto = DeserializeBody<SdtSampleModePutBody>(body);
                // An empty body deserializes to null, and a body without sampleMode or with only
                // whitespace in it is rejected with 400 before any request is sent.
                if (dto == null || string.IsNullOrWhiteSpace(dto.SampleMode))
                    ThrowSdt("INVALID_PARAMETER", "Request body must be JSON with sampleMode (Single or Dual).", 400);

                // Only surrounding whitespace is removed. The value is not checked against Single
                // or Dual here, so any other text is forwarded and left to the backend.
                var sampleMode = dto.SampleMode.Trim();
                var request = NewRequest("SDT_SAMPLE_MODE", "SET_SAMPLE_MODE");
                // The requested mode travels under RequestSampleMode while the reply is read from
                // SampleMode. The response therefore shows the mode the backend reports rather
                // than echoing the input, and Single is reported if the backend leaves SampleMode
                // unset.
                request.InfoEx["RequestSampleMode"] = sampleMode;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                string mode = null;
                if (request.InfoEx != null && request.InfoEx.TryGetValue("SampleMode", out var modeObj))
                    mode = modeObj?.ToString();

                return RestApiJsonSerializer.Serialize(new SdtSampleModeResponse
                {
                    Success = true,
                    Data = new SdtSampleModeBodyData { SampleMode = mode ?? "Single" }
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// GET /api/instrument/sdt/furnace/status
        /// </summary>
        public string GetFurnaceStatus(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                // Furnace status shares the PCU FURNACE_CONTROL command with open and close; the
                // FURNACE_QUERY Info entry selects a status query instead of a move.
                var request = NewRequest("PCU", "FURNACE_CONTROL");
                request.Info["FURNACE_QUERY"] = "STATUS";

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // IsOpen and IsMoving default to false and MotionState to closed when the backend
                // omits them.
                var statusData = MapFurnaceStatusFromInfoEx(request.InfoEx);

                var response = new SdtFurnaceStatusResponse
                {
                    Success = true,
                    Data = statusData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/furnace/open
        /// </summary>
        public string OpenFurnace(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var request = NewRequest("PCU", "FURNACE_CONTROL");
                // FURNACE_POSITION OPEN requests the move and THERMAL_REST_MOTION_ASYNC flags it
                // as an asynchronous motion; the handler answers 202 and the client polls
                // furnace/status for completion.
                request.Info["FURNACE_POSITION"] = "OPEN";
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);
                // The motion check runs only after backend ErrorCode handling: an explicit SUCCESS
                // false raises a 500 unless STARTED is also false. Unlike the autosampler load and
                // unload moves, no no-op check comes first, so a reply with STARTED false still
                // returns 202.
                ThrowIfSdtMotionCommandFailed(request);

                // 202 Accepted signals that the motion was started but may not be finished, and
                // the body carries the shared furnace polling hint.
                if (context != null)
                    context.ResponseStatusCode = 202;

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse
                {
                    Success = true,
                    Data = SdtFurnaceMotionAccepted
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/furnace/close
        /// </summary>
        public string CloseFurnace(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                // Mirror of OpenFurnace with FURNACE_POSITION CLOSE; validation, async flag,
                // failure check and the 202 response are identical.
                var request = NewRequest("PCU", "FURNACE_CONTROL");
                request.Info["FURNACE_POSITION"] = "CLOSE";
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);
                ThrowIfSdtMotionCommandFailed(request);

                if (context != null)
                    context.ResponseStatusCode = 202;

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse
                {
                    Success = true,
                    Data = SdtFurnaceMotionAccepted
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/furnace/wait-for-open
        /// Query: timeout (seconds, default 60). Polls PCU FURNACE_QUERY STATUS (same as GET furnace/status).
        /// </summary>
        public string WaitForFurnaceOpen(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                // A timeout of 0 or less falls back to 60 seconds. The loop polls every 500 ms and
                // blocks the request thread until the furnace is open or the timeout passes.
                // A backend error reported by a poll ends the wait with that error.
                var timeoutSeconds = QueryStringHelper.ParseQueryInt(context, "timeout", 60);
                if (timeoutSeconds <= 0)
                    timeoutSeconds = 60;

                var startTime = DateTime.UtcNow;
                // The deadline is fixed once from the start time, so time spent inside each
                // HandleRequest call counts toward the timeout.
                var timeoutTime = startTime.AddSeconds(timeoutSeconds);
                while (true)
                {
                    // A new request per poll means InfoEx values from a previous round can never
                    // be mistaken for current status.
                    var request = NewRequest("PCU", "FURNACE_CONTROL");
                    request.Info["FURNACE_QUERY"] = "STATUS";

                    if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                        return BackendUnavailable(context);

                    ThrowIfRequestError(request);

                    // A missing IsOpen key, a null value or text that is not a boolean all count
                    // as not open, so the loop keeps polling.
                    if (request.InfoEx != null &&
                        request.InfoEx.TryGetValue("IsOpen", out var v) &&
                        SafeToBool(v, false))
                    {
                        return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });
                    }

                    // The timeout is checked only after the status check, so a furnace that opens
                    // on the last poll still succeeds. With timeout=1, polls run at roughly 0, 0.5
                    // and 1 seconds before the 408 is thrown. The throw leaves the loop and
                    // becomes the error body in the catch.
                    if (DateTime.UtcNow >= timeoutTime)
                        ThrowSdt("TIMEOUT", "Timeout waiting for furnace open", 408);

                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/furnace/wait-for-closed
        /// Query: timeout (seconds, default 60). Polls PCU FURNACE_QUERY STATUS until furnace is closed (same as GET furnace/status).
        /// </summary>
        public string WaitForFurnaceClosed(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                // Same timeout rules as WaitForFurnaceOpen: a value of 0 or less becomes 60
                // seconds.
                var timeoutSeconds = QueryStringHelper.ParseQueryInt(context, "timeout", 60);
                if (timeoutSeconds <= 0)
                    timeoutSeconds = 60;

                var startTime = DateTime.UtcNow;
                var timeoutTime = startTime.AddSeconds(timeoutSeconds);
                while (true)
                {
                    var request = NewRequest("PCU", "FURNACE_CONTROL");
                    request.Info["FURNACE_QUERY"] = "STATUS";

                    if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                        return BackendUnavailable(context);

                    ThrowIfRequestError(request);

                    // This is the negation of the open test, so a reply with no IsOpen key, a null
                    // value or non-boolean text is taken as closed and returns success on the
                    // first poll. Only an explicit true keeps the loop going.
                    if (!(request.InfoEx != null &&
                          request.InfoEx.TryGetValue("IsOpen", out var v) &&
                          SafeToBool(v, false)))
                    {
                        return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });
                    }

                    if (DateTime.UtcNow >= timeoutTime)
                        ThrowSdt("TIMEOUT", "Timeout waiting for furnace closed", 408);

                    // Sleeps 500 ms between polls, blocking the request thread for up to the
                    // timeout.
                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        // ── Queue management ──

        /// <summary>
        /// GET /api/instrument/sdt/running-queue/validate
        /// </summary>
        public string ValidateQueue(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                // The queue type is resolved from the request with running as the default; an
                // unrecognized value becomes a 400 INVALID_PARAMETER before the backend is called.
                var queueType = GetEffectiveQueueType(context);
                var request = NewRequest("SDT_QUEUE", "VALIDATE_QUEUE");
                request.Info["QueueType"] = queueType;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // Valid defaults to true when the backend omits it, and only dictionary entries in
                // InvalidExperiments become result items.
                var valData = MapQueueValidationFromInfoEx(request.InfoEx);

                var response = new SdtQueueValidationResponse
                {
                    Success = true,
                    Data = valData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// GET /api/instrument/sdt/running-queue
        /// </summary>
        public string ListQueueExperiments(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var queueType = GetEffectiveQueueType(context);
                var request = NewRequest("SDT_QUEUE", "LIST_EXPERIMENTS");
                request.Info["QueueType"] = queueType;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var queueData = MapRunningQueueFromInfoEx(request.InfoEx);

                // The optional index narrows the reply to one 1-based queue position. For example,
                // index=2 with three queued experiments returns Experiments[1] alone, index=abc or
                // 0 gives 400, and index=4 gives 404. IsRunning and CurrentExperimentIndex are
                // copied from the full queue, while Count is forced to 1.
                var indexParam = QueryStringHelper.TryGetQueryParameter(context, "index");
                if (!string.IsNullOrEmpty(indexParam))
                {
                    if (!int.TryParse(indexParam, out var oneBased) || oneBased < 1)
                        ThrowSdt("INVALID_PARAMETER", "index must be a 1-based queue position (integer >= 1)", 400);
                    if (queueData.Experiments == null || oneBased > queueData.Experiments.Count)
                        ThrowSdt("EXPERIMENT_NOT_FOUND", "No experiment at the requested queue position", 404);

                    var one = queueData.Experiments[oneBased - 1];
                    queueData = new SdtRunningQueueData
                    {
                        Experiments = new List<SdtQueuedExperimentItem> { one },
                        IsRunning = queueData.IsRunning,
                        CurrentExperimentIndex = queueData.CurrentExperimentIndex,
                        Count = 1
                    };
                }

                var response = new SdtRunningQueueResponse
                {
                    Success = true,
                    Data = queueData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// GET /api/instrument/sdt/running-queue/status
        /// </summary>
        public string GetQueueStatus(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var request = NewRequest("SDT_QUEUE", "GET_STATUS");
                // The queue type is resolved inline here; an invalid value still raises 400
                // through GetEffectiveQueueType before the request is sent.
                request.Info["QueueType"] = GetEffectiveQueueType(context);

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var queueStatus = MapQueueStatusFromInfoEx(request.InfoEx);

                var response = new SdtQueueStatusResponse
                {
                    Success = true,
                    Data = queueStatus
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// Request body for add-from-sequence. Two JSON names are accepted for each value:
        /// sequenceFilePath or sequencePath for the source, and insertAtPosition or position for
        /// the 1-based insert point. An optional queueType is also accepted.
        /// </summary>
        private sealed class SdtFromSequenceBody
        {
            [JsonProperty("sequenceFilePath")]
            public string SequenceFilePath { get; set; }

            [JsonProperty("sequencePath")]
            public string SequencePath { get; set; }

            [JsonProperty("insertAtPosition")]
            public int? InsertAtPosition { get; set; }

            [JsonProperty("position")]
            public int? Position { get; set; }

            [JsonProperty("queueType")]
            public string QueueType { get; set; }
        }

        /// <summary>
        /// POST /api/instrument/sdt/running-queue/add-from-sequence
        /// </summary>
        public string AddFromSequenceToQueue(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                var dto = DeserializeBody<SdtFromSequenceBody>(body);
                // The ?? operator prefers sequenceFilePath and falls back to sequencePath only
                // when the first is null. An empty sequenceFilePath is kept and then rejected by
                // the check below even if sequencePath is filled, and a null dto from an empty
                // body also ends in 400.
                var sourceFile = dto?.SequenceFilePath ?? dto?.SequencePath;
                if (string.IsNullOrEmpty(sourceFile))
                    ThrowSdt("INVALID_PARAMETER", "sequenceFilePath is required", 400);

                var request = NewRequest("SDT_QUEUE", "LOAD_SEQUENCE");
                request.Info["QueueType"] = GetEffectiveQueueType(context, dto?.QueueType);
                // The source path is sent under SequenceId, and the position is converted to the
                // backend's 0-based form: insertAtPosition 3 becomes 2, while 0, a negative value
                // or no value becomes -1 for append.
                request.InfoEx["SequenceId"] = sourceFile;
                request.InfoEx["Position"] = ApiOneBasedQueuePositionToInternalAdd(dto?.InsertAtPosition ?? dto?.Position);

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/running-queue/validate-experiment
        /// Body: experiment JSON with sampleInfo and procedure shaped to instrument sampleMode (single: sampleName; dual: sampleAName/BName). Optional experimentKind must match the instrument.
        /// </summary>
        public string ValidateExperimentDefinition(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                // Parsing also needs the instrument's sampling mode. When parsing fails, its own
                // message is returned if it produced one, otherwise the generic text below.
                if (!TryParseSingleNewExperimentDefinition(body, out var def, out var errorMessage))
                    ThrowSdt(
                        "INVALID_PARAMETER",
                        errorMessage ??
                        "Request body must be a valid SDT experiment definition (sampleInfo and procedure matching the instrument sampleMode; optional experimentKind must match if present).",
                        400);

                var validateRequest = NewRequest("SDT_QUEUE", "VALIDATE_EXPERIMENT_DEFINITION");
                // The queue type may come from the query or from a queueType field read from the
                // raw body; which one wins is decided by the shared helpers.
                validateRequest.Info["QueueType"] = GetEffectiveQueueType(
                    context,
                    ThermalRestQueueTypeHelper.TryReadFromJsonBody(body));
                // The single parsed definition dictionary is sent to the backend. The mapper then
                // reads Valid, Errors and Warnings from the reply, with Valid defaulting to true.
                validateRequest.InfoEx["DefinitionItem"] = def;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(validateRequest))
                    return BackendUnavailable(context);

                ThrowIfRequestError(validateRequest);

                var valData = MapExperimentValidationFromInfoEx(validateRequest.InfoEx);

                var response = new SdtExperimentValidationResponse
                {
                    Success = true,
                    Data = valData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/running-queue/experiments
        /// Body: { "newExperiments": [ { sampleInfo, procedure, ... } ] }
        /// </summary>
        public string AddNewExperimentsToQueue(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                // The sampling mode is read before parsing because the body parser checks each
                // item's sampleInfo against it. If the mode cannot be determined, the request
                // fails with 400 and the body is never parsed.
                if (!TryGetSdtInstrumentDualSampleMode(out var dualMode))
                    ThrowSdt("INVALID_PARAMETER", "Cannot read SDT sampling mode from the connected instrument.", 400);
                var parseResult = SdtNewExperimentsBodyParser.ParseNewExperimentsArrayDetailed(body, dualMode);
                // An unparseable body, a missing newExperiments array or an empty one all leave
                // Items null or empty. The parser's FailureMessage is preferred over the generic
                // text.
                if (parseResult.Items == null || parseResult.Items.Count == 0)
                    ThrowSdt(
                        "INVALID_PARAMETER",
                        parseResult.FailureMessage ??
                        "Request body must be JSON with a 'newExperiments' array (min 1 item). Each item's sampleInfo must match the instrument sampling mode (single: sampleName + referencePan; dual: sampleAName + sampleBPan). Optional experimentKind must match the instrument if present.",
                        400);
                var newExperiments = parseResult.Items;
                var queueTypeForKinds = GetEffectiveQueueType(
                    context,
                    ThermalRestQueueTypeHelper.TryReadFromJsonBody(body));

                var request = NewRequest("SDT_QUEUE", "ADD_NEW_EXPERIMENTS");
                request.Info["QueueType"] = queueTypeForKinds;
                // The parsed list of experiment dictionaries is handed to the backend as is. The
                // reply's AddedExperimentIds become the response, skipping null or empty ids.
                request.InfoEx["NewExperiments"] = newExperiments;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var data = MapAddToQueueFromInfoEx(request.InfoEx);

                var response = new SdtAddToRunningQueueResponse
                {
                    Success = true,
                    Data = data
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/running-queue/experiments/copy
        /// Body: { "experimentId": "&lt;guid&gt;" } — adds that experiment to the requested queue at <c>position</c> (1-based; omitted appends).
        /// </summary>
        public string CopyExperimentToQueue(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                var dto = DeserializeBody<ThermalQueueCopyRequest>(body);
                // A null dto from an empty body also fails this check, so the following
                // dto.ExperimentId access only runs with a value present.
                if (string.IsNullOrWhiteSpace(dto?.ExperimentId))
                    ThrowSdt("INVALID_PARAMETER", "experimentId is required", 400);

                var request = NewRequest("SDT_QUEUE", "ADD_EXPERIMENT");
                request.Info["QueueType"] = GetEffectiveQueueType(context, dto?.QueueType);
                // The id is trimmed before sending, and the 1-based position is converted as in
                // add-from-sequence, with a missing or non-positive value meaning append.
                request.InfoEx["ExperimentId"] = dto.ExperimentId.Trim();
                request.InfoEx["Position"] = ApiOneBasedQueuePositionToInternalAdd(dto?.Position);

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var data = MapAddToQueueFromInfoEx(request.InfoEx);

                var response = new SdtAddToRunningQueueResponse
                {
                    Success = true,
                    Data = data
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// Parses the body for the new-experiments endpoint (JSON with 'newExperiments' array)
        /// using the instrument's sampling mode.
        /// </summary>
        private List<Dictionary<string, object>> ParseNewExperimentsBody(string body)
        {
            // Reads the sampling mode and delegates to the non-detailed array parser; a mode that
            // cannot be read raises a 400 SdtApiException.
            if (!TryGetSdtInstrumentDualSampleMode(out var dualMode))
                ThrowSdt("INVALID_PARAMETER", "Cannot read SDT sampling mode from the connected instrument.", 400);
            return SdtNewExperimentsBodyParser.ParseNewExperimentsArray(body, dualMode);
        }

        /// <summary>
        /// Decides whether the connected instrument runs in dual-sample mode by walking public
        /// instance properties through reflection: TheMercuryInstrument, then its Cortex, then
        /// Cortex.SamplingMode. Returns true only when a mode was determined, and the out value
        /// means something only then. Any exception during the walk yields false.
        /// </summary>
        private static bool TryGetSdtInstrumentDualSampleMode(out bool dualSample)
        {
            dualSample = false;
            try
            {
                if (!(MainApp.App is CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument hasInst))
                    return false;
                var inst = hasInst.Instrument;
                if (inst == null)
                    return false;

                // When TheMercuryInstrument is absent or null, an SDT2960 is treated as
                // single-sample and reported as determined; any other instrument type without that
                // property gives false.
                var theMercury = inst.GetType().GetProperty("TheMercuryInstrument", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)?.GetValue(inst);
                if (theMercury == null)
                {
                    if (inst.InstrumentType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.SDT2960)
                    {
                        dualSample = false;
                        return true;
                    }
                    return false;
                }

                var cortex = theMercury.GetType().GetProperty("Cortex", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)?.GetValue(theMercury);
                if (cortex == null)
                    return false;

                var samplingMode = cortex.GetType().GetProperty("SamplingMode", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)?.GetValue(cortex);
                if (samplingMode == null)
                    return false;

                // Only a mode whose text equals DualSample, ignoring case, sets dual; any other
                // mode value reports single and still returns true.
                dualSample = string.Equals(samplingMode.ToString(), "DualSample", StringComparison.OrdinalIgnoreCase);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parses one experiment definition for the validate endpoint. The body may be the
        /// experiment object itself, or an object whose newExperiments array holds exactly one
        /// object. Either way the experiment is re-wrapped as {"newExperiments":[...]}, so the same
        /// array parser used when adding experiments checks it against the instrument sampling
        /// mode.
        /// </summary>
        private static bool TryParseSingleNewExperimentDefinition(string body, out Dictionary<string, object> def, out string errorMessage)
        {
            def = null;
            errorMessage = null;
            if (string.IsNullOrWhiteSpace(body))
            {
                errorMessage = "Request body is empty.";
                return false;
            }

            try
            {
                var tok = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body);
                if (!(tok is Newtonsoft.Json.Linq.JObject rootObj))
                {
                    errorMessage = "Request body must be a JSON object.";
                    return false;
                }

                Newtonsoft.Json.Linq.JObject wrapped = rootObj;
                // If newExperiments exists but is not an array, the root object itself is treated
                // as the experiment. An array with zero or two or more items is rejected rather
                // than trimmed.
                if (rootObj["newExperiments"] is Newtonsoft.Json.Linq.JArray arr)
                {
                    if (arr.Count != 1)
                    {
                        errorMessage = "When using newExperiments, the array must contain exactly one experiment for validate.";
                        return false;
                    }

                    if (arr[0] is not Newtonsoft.Json.Linq.JObject one)
                    {
                        errorMessage = "newExperiments[0] must be a JSON object.";
                        return false;
                    }

                    wrapped = one;
                }

                // The sampling mode is looked up only after the JSON shape checks, so shape errors
                // are reported even when the instrument cannot be read.
                if (!TryGetSdtInstrumentDualSampleMode(out var dualMode))
                {
                    errorMessage = "Cannot read SDT sampling mode from the connected instrument.";
                    return false;
                }

                var wrapJson = new Newtonsoft.Json.Linq.JObject
                {
                    ["newExperiments"] = new Newtonsoft.Json.Linq.JArray { wrapped }
                }.ToString(Newtonsoft.Json.Formatting.None);

                var parseResult = SdtNewExperimentsBodyParser.ParseNewExperimentsArrayDetailed(wrapJson, dualMode);
                if (parseResult.Items == null || parseResult.Items.Count == 0)
                {
                    errorMessage = parseResult.FailureMessage ??
                                   "Request body must be a valid SDT experiment definition.";
                    return false;
                }

                // Only the first parsed item is used as the definition.
                def = parseResult.Items[0];
                return true;
            }
            catch
            {
                // Any exception inside the try block, including one from the key-normalizing parse
                // or the array parser, is reported with this single message.
                errorMessage = "Request body is not valid JSON.";
                return false;
            }
        }

        /// <summary>
        /// GET /api/instrument/sdt/running-queue/experiments/{experimentId}
        /// </summary>
        public string GetExperimentDetails(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                // The id comes from a route value stored on the context. It is passed to the
                // backend untrimmed, and no QueueType is attached to this request.
                var experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                    ThrowSdt("INVALID_PARAMETER", "experimentId is required", 400);

                var request = NewRequest("SDT_QUEUE", "GET_EXPERIMENT_DETAILS");
                request.InfoEx["ExperimentId"] = experimentId;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // When the backend supplies Data it is returned unchanged as the detail object;
                // otherwise the body carries only an object holding the requested ExperimentId.
                var data = request.InfoEx != null && request.InfoEx.ContainsKey("Data")
                    ? request.InfoEx["Data"]
                    : new { ExperimentId = experimentId };

                var response = new SdtExperimentDetailResponse
                {
                    Success = true,
                    Data = data
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// DELETE /api/instrument/sdt/running-queue/experiments/{experimentId}
        /// </summary>
        public string RemoveExperimentFromQueue(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                    ThrowSdt("INVALID_PARAMETER", "experimentId is required", 400);

                // Removal is addressed by experiment id alone; no queue type or position is sent.
                var request = NewRequest("SDT_QUEUE", "REMOVE_EXPERIMENT");
                request.InfoEx["ExperimentId"] = experimentId;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// PATCH /api/instrument/sdt/running-queue/experiments/{experimentId}
        /// Body: SDT queue item JSON — same shape as a newExperiments / experiments[] entry (name, sampleInfo, procedure, filePaths, …).
        /// Merges into the queued item and updates the instrument queue.
        /// </summary>
        public string ModifyExperimentInQueue(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                var experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                    ThrowSdt("INVALID_PARAMETER", "experimentId is required", 400);

                // ParseModifyExperimentBody reads the sampling mode and raises 400 itself when the
                // parser yields no payload. A payload with zero properties is rejected next, with
                // a 400 that lists example fields.
                var modifyPayload = ParseModifyExperimentBody(body);
                if (modifyPayload == null && !string.IsNullOrWhiteSpace(body))
                    ThrowSdt("INVALID_PARAMETER", "Invalid JSON body for PATCH", 400);
                modifyPayload = modifyPayload ?? new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                if (modifyPayload.Count == 0)
                    ThrowSdt(
                        "INVALID_PARAMETER",
                        "PATCH body must include at least one property (e.g. name, sampleInfo, filePaths, or procedure)",
                        400);

                var request = NewRequest("SDT_QUEUE", "MODIFY_EXPERIMENT");
                request.InfoEx["ExperimentId"] = experimentId;
                // The id and the parsed property dictionary are sent together, and the response
                // carries only Success, not the updated item.
                request.InfoEx["ModifyPayload"] = modifyPayload;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// Requires the sampling mode because the modify parser checks sampleInfo shape against it.
        /// Both failure paths raise SdtApiException, so any value this method returns is non-null.
        /// </summary>
        private Dictionary<string, object> ParseModifyExperimentBody(string body)
        {
            if (!TryGetSdtInstrumentDualSampleMode(out var dualMode))
                ThrowSdt("INVALID_PARAMETER", "Cannot read SDT sampling mode from the connected instrument.", 400);
            var parsed = SdtNewExperimentsBodyParser.ParseSdtModifyExperimentBody(body, dualMode);
            if (parsed.Payload == null)
                ThrowSdt("INVALID_PARAMETER", parsed.FailureMessage ?? "Invalid PATCH body.", 400);
            return parsed.Payload;
        }

        /// <summary>
        /// Move body: the target slot may be named newPosition or position, with newPosition
        /// winning when both are present. An optional queueType is also accepted.
        /// </summary>
        private sealed class SdtMoveExperimentBody
        {
            [JsonProperty("newPosition")]
            public int? NewPosition { get; set; }

            [JsonProperty("position")]
            public int? Position { get; set; }

            [JsonProperty("queueType")]
            public string QueueType { get; set; }
        }

        /// <summary>
        /// POST /api/instrument/sdt/running-queue/experiments/{experimentId}/move
        /// newPosition is a 1-based position within the queue (matches queue list index).
        /// </summary>
        public string MoveExperimentInQueue(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                var experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                    ThrowSdt("INVALID_PARAMETER", "experimentId is required", 400);

                // An empty body yields a null dto, which leaves pos null and fails the required
                // check below.
                var dto = DeserializeBody<SdtMoveExperimentBody>(body);

                var request = NewRequest("SDT_QUEUE", "MOVE_EXPERIMENT");
                // The queue type is resolved before the position is checked, so an invalid
                // queueType is reported even when newPosition is also missing.
                request.Info["QueueType"] = GetEffectiveQueueType(context, dto?.QueueType);
                request.InfoEx["ExperimentId"] = experimentId;
                var pos = dto?.NewPosition ?? dto?.Position;
                if (pos == null)
                    ThrowSdt("INVALID_PARAMETER", "newPosition is required (1-based queue position)", 400);
                if (pos < 1)
                    ThrowSdt("INVALID_PARAMETER", "newPosition must be >= 1 (1-based)", 400);
                // The 1-based API position becomes the backend's 0-based index: newPosition 1
                // sends 0 and newPosition 4 sends 3. Values above the queue length are not checked
                // here.
                request.InfoEx["NewPosition"] = pos.Value - 1;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/running-queue/experiments/{experimentId}/validate
        /// </summary>
        public string ValidateQueuedExperiment(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                    ThrowSdt("INVALID_PARAMETER", "experimentId is required", 400);

                // Validates an experiment that is already queued; the result is mapped the same
                // way as a submitted definition, with Valid defaulting to true.
                var request = NewRequest("SDT_QUEUE", "VALIDATE_QUEUED_EXPERIMENT");
                request.InfoEx["ExperimentId"] = experimentId;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                var valData = MapExperimentValidationFromInfoEx(request.InfoEx);

                var response = new SdtExperimentValidationResponse
                {
                    Success = true,
                    Data = valData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        // ── Autosampler operations ──

        /// <summary>
        /// GET /api/instrument/sdt/autosampler/status
        /// </summary>
        public string GetAutosamplerStatus(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var request = NewRequest("AutoSampler", "GET_AUTOSAMPLER_STATUS");

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // ArmPosition is derived from several status fields; ReferenceReturnLocation and
                // CurrentPanHeld are read only to feed that derivation and are not returned.
                var asData = MapAutosamplerStatusFromInfoEx(request.InfoEx);

                var response = new SdtAutosamplerStatusResponse
                {
                    Success = true,
                    Data = asData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// GET /api/instrument/sdt/autosampler/settings
        /// </summary>
        public string GetAutosamplerSettings(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var request = NewRequest("AutoSampler", "GET_AUTOSAMPLER_SETTINGS");

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // Enabled defaults to false when the backend reply lacks the key or holds a value
                // that is neither a boolean nor its text form.
                var data = new SdtAutosamplerSettingsData
                {
                    Enabled = SafeToBool(request.InfoEx.TryGetValue("Enabled", out var v) ? v : null, false)
                };
                return RestApiJsonSerializer.Serialize(new SdtAutosamplerSettingsResponse
                {
                    Success = true,
                    Data = data
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// Updates the autosampler enabled flag. The body is parsed directly rather than through
        /// DeserializeBody so that the presence of a required boolean property can be checked; JSON
        /// syntax errors become 400 INVALID_PARAMETER.
        /// </summary>
        public string UpdateAutosamplerSettings(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                if (string.IsNullOrWhiteSpace(body))
                    ThrowSdt("INVALID_PARAMETER", "Request body is required", 400);

                Newtonsoft.Json.Linq.JObject obj;
                try
                {
                    // The as-cast yields null for valid JSON that is not an object, such as an
                    // array or a bare value, and the next check turns that into 400.
                    obj = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) as Newtonsoft.Json.Linq.JObject;
                }
                catch (JsonException jex)
                {
                    throw new SdtApiException("INVALID_PARAMETER", $"Invalid JSON in request body: {jex.Message}", 400);
                }

                if (obj == null)
                    ThrowSdt("INVALID_PARAMETER", "Request body must be a JSON object", 400);

                // A missing enabled property is rejected. A JSON null is a token rather than a C#
                // null, so it passes this check and is left to the conversion below.
                if (obj["enabled"] == null)
                    ThrowSdt("INVALID_PARAMETER", "Property \"enabled\" (boolean) is required", 400);

                var enabled = obj["enabled"].ToObject<bool>();
                var request = NewRequest("AutoSampler", "UPDATE_AUTOSAMPLER_SETTINGS");
                request.InfoEx["Enabled"] = enabled;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // The response reads Enabled back from the same InfoEx dictionary the request was
                // built with, so unless the backend replaces that value, it echoes the requested
                // setting.
                var data = new SdtAutosamplerSettingsData
                {
                    Enabled = SafeToBool(request.InfoEx.TryGetValue("Enabled", out var v) ? v : null, false)
                };
                return RestApiJsonSerializer.Serialize(new SdtAutosamplerSettingsResponse
                {
                    Success = true,
                    Data = data
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// Pan body shared by sample and reference pan loading; panNumber is preferred and
        /// trayPosition is its alias.
        /// </summary>
        private sealed class SdtAutosamplerPanBody
        {
            [JsonProperty("panNumber")]
            public int? PanNumber { get; set; }

            [JsonProperty("trayPosition")]
            public int? TrayPosition { get; set; }
        }

        /// <summary>
        /// Park body; ParkAutosampler checks position against TraySide and FurnaceSide.
        /// </summary>
        private sealed class SdtAutosamplerParkBody
        {
            [JsonProperty("position")]
            public string Position { get; set; }
        }

        /// <summary>
        /// POST /api/instrument/sdt/autosampler/sample-pan/load
        /// </summary>
        public string LoadSamplePan(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                var dto = DeserializeBody<SdtAutosamplerPanBody>(body);
                // panNumber wins over trayPosition. An empty body, or a body with neither field,
                // sends pan 0, which is not rejected here.
                var pan = dto?.PanNumber ?? dto?.TrayPosition ?? 0;
                var request = NewRequest("AutoSampler", "LOAD_SAMPLE_PAN");
                request.InfoEx["PAN_NUMBER"] = pan;
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // When the backend reports STARTED as an explicit false, nothing moved. The method
                // then answers 200 with a plain success body and skips both the motion-failure
                // check and the 202 polling hint.
                if (TryConsumeSdtNoOpMotion(request, context))
                    return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });

                ThrowIfSdtMotionCommandFailed(request);

                // Reached when STARTED was not an explicit false and no failure was raised; the
                // 202 body points the client at autosampler/status.
                if (context != null)
                    context.ResponseStatusCode = 202;

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse
                {
                    Success = true,
                    Data = SdtAutosamplerMotionAccepted
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/autosampler/sample-pan/unload
        /// </summary>
        public string UnloadSamplePan(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                // Unload takes no pan number, and the body parameter is accepted but not read.
                var request = NewRequest("AutoSampler", "UNLOAD_SAMPLE_PAN");
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                if (TryConsumeSdtNoOpMotion(request, context))
                    return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });

                ThrowIfSdtMotionCommandFailed(request);

                if (context != null)
                    context.ResponseStatusCode = 202;

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse
                {
                    Success = true,
                    Data = SdtAutosamplerMotionAccepted
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/autosampler/reference-pan/load
        /// </summary>
        public string LoadReferencePan(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                var dto = DeserializeBody<SdtAutosamplerPanBody>(body);
                var pan = dto?.PanNumber ?? dto?.TrayPosition ?? 0;
                // Same flow as LoadSamplePan with the LOAD_REF_PAN command.
                var request = NewRequest("AutoSampler", "LOAD_REF_PAN");
                request.InfoEx["PAN_NUMBER"] = pan;
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                if (TryConsumeSdtNoOpMotion(request, context))
                    return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });

                ThrowIfSdtMotionCommandFailed(request);

                if (context != null)
                    context.ResponseStatusCode = 202;

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse
                {
                    Success = true,
                    Data = SdtAutosamplerMotionAccepted
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/autosampler/reference-pan/unload
        /// </summary>
        public string UnloadReferencePan(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                // Same flow as UnloadSamplePan with UNLOAD_REF_PAN; the body is not read.
                var request = NewRequest("AutoSampler", "UNLOAD_REF_PAN");
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                if (TryConsumeSdtNoOpMotion(request, context))
                    return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });

                ThrowIfSdtMotionCommandFailed(request);

                if (context != null)
                    context.ResponseStatusCode = 202;

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse
                {
                    Success = true,
                    Data = SdtAutosamplerMotionAccepted
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// GET /api/instrument/sdt/autosampler/tare/pans
        /// Lists the tared pan locations. Mass is not included on this response.
        /// </summary>
        public string GetTarePans(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                // Tare and pre-weigh endpoints use the Transducer facility, while the other
                // autosampler endpoints use AutoSampler.
                var request = NewRequest("Transducer", "GET_TARE_PANS");

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // Only integer locations are returned here; masses come from the pre-weigh
                // endpoint. An absent or unrecognized PAN_LOCATIONS shape gives an empty pans
                // list.
                var locations = ReadSdtIntListFromInfoEx(request.InfoEx, "PAN_LOCATIONS");
                var data = new SdtTareListData
                {
                    Pans = locations.Select(p => new SdtTaredPanItem { PanLocation = p }).ToList()
                };

                return RestApiJsonSerializer.Serialize(new SdtTareListResponse
                {
                    Success = true,
                    Data = data
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/autosampler/tare
        /// 202-async: poll autosampler/status.
        /// </summary>
        public string StartTarePans(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                var dto = DeserializeBody<PanLocationsRequest>(body);
                // A null or empty panLocations list is rejected; the list is forwarded as
                // deserialized, without range or duplicate checks.
                if (dto?.PanLocations == null || dto.PanLocations.Count == 0)
                    ThrowSdt("INVALID_PARAMETER", "panLocations must contain at least one tray position.", 400);

                var request = NewRequest("Transducer", "START_TARE_PANS");
                request.InfoEx["PAN_LOCATIONS"] = dto.PanLocations;
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);
                // Tare has no no-op check, so a reply with STARTED false still gets 202; only an
                // explicit SUCCESS false with STARTED not false raises 500.
                ThrowIfSdtMotionCommandFailed(request);

                if (context != null)
                    context.ResponseStatusCode = 202;

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse
                {
                    Success = true,
                    Data = SdtAutosamplerMotionAccepted
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// GET /api/instrument/sdt/autosampler/pre-weigh
        /// Returns one row per pre-weighed pan (pan location, mass in mg, sensor location).
        /// </summary>
        public string GetPreWeighPans(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var request = NewRequest("Transducer", "GET_PRE_WEIGH_PANS");

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // Rows missing a field get 0 for location, 0.0 mg for mass and null for the sensor
                // label.
                var rows = ReadSdtPreWeighRowsFromInfoEx(request.InfoEx);
                var data = new SdtPreWeighListData
                {
                    Pans = rows.Select(r => new SdtPreWeighPanItem
                    {
                        PanLocation = r.PanLocation,
                        MassMg = r.MassMg,
                        SensorLocation = r.SensorLocation
                    }).ToList()
                };

                return RestApiJsonSerializer.Serialize(new SdtPreWeighListResponse
                {
                    Success = true,
                    Data = data
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/autosampler/pre-weigh
        /// 202-async: poll autosampler/status, then GET pre-weigh for results.
        /// </summary>
        public string StartPreWeighPans(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                var dto = DeserializeBody<PanLocationsRequest>(body);
                if (dto?.PanLocations == null || dto.PanLocations.Count == 0)
                    ThrowSdt("INVALID_PARAMETER", "panLocations must contain at least one tray position.", 400);

                var request = NewRequest("Transducer", "START_PRE_WEIGH_PANS");
                request.InfoEx["PAN_LOCATIONS"] = dto.PanLocations;
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);
                // Same motion checks as tare. The 202 body uses the pre-weigh hint, which tells
                // the client to read masses from GET pre-weigh once motion ends.
                ThrowIfSdtMotionCommandFailed(request);

                if (context != null)
                    context.ResponseStatusCode = 202;

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse
                {
                    Success = true,
                    Data = SdtPreWeighMotionAccepted
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/autosampler/reset
        /// </summary>
        public string ResetAutosampler(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                // Reset sends no parameters; like tare and pre-weigh, it skips the no-op check and
                // answers 202 on acceptance.
                var request = NewRequest("AutoSampler", "RESET_AUTOSAMPLER");
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);
                ThrowIfSdtMotionCommandFailed(request);

                if (context != null)
                    context.ResponseStatusCode = 202;

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse
                {
                    Success = true,
                    Data = SdtAutosamplerMotionAccepted
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// POST /api/instrument/sdt/autosampler/park
        /// Body: { "position": "TraySide" | "FurnaceSide" }.
        /// </summary>
        public string ParkAutosampler(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                var dto = DeserializeBody<SdtAutosamplerParkBody>(body);
                var position = dto?.Position;
                if (string.IsNullOrEmpty(position))
                    ThrowSdt("INVALID_PARAMETER", "position is required (TraySide or FurnaceSide)", 400);
                // The check ignores case, but the value is forwarded with the client's casing, so
                // traySide is sent as traySide rather than TraySide.
                if (!string.Equals(position, "TraySide", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(position, "FurnaceSide", StringComparison.OrdinalIgnoreCase))
                    ThrowSdt("INVALID_PARAMETER", "position must be TraySide or FurnaceSide", 400);

                var request = NewRequest("AutoSampler", "PARK_AUTOSAMPLER");
                request.InfoEx["Position"] = position;
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);
                ThrowIfSdtMotionCommandFailed(request);

                if (context != null)
                    context.ResponseStatusCode = 202;

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse
                {
                    Success = true,
                    Data = SdtAutosamplerMotionAccepted
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        // ── Gas operations ──

        /// <summary>
        /// GET /api/instrument/sdt/gases/status
        /// </summary>
        public string GetGasStatus(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var request = NewRequest("SDT_GAS", "GET_GAS_STATUS");

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // ActiveGas defaults to Unknown, and the flow rate stays null when it is absent or
                // unparseable.
                var gasData = MapGasStatusFromInfoEx(request.InfoEx);

                var response = new SdtGasStatusResponse
                {
                    Success = true,
                    Data = gasData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        private sealed class SdtSelectGasBody
        {
            [JsonProperty("gas")]
            public string Gas { get; set; }
        }

        /// <summary>
        /// POST /api/instrument/sdt/gases/select
        /// </summary>
        public string SelectGas(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                var dto = DeserializeBody<SdtSelectGasBody>(body);
                // Only emptiness is checked; the gas name is forwarded as given, so values other
                // than Gas1 or Gas2 are left to the backend.
                if (string.IsNullOrEmpty(dto?.Gas))
                    ThrowSdt("INVALID_PARAMETER", "gas is required (Gas1 or Gas2)", 400);

                var request = NewRequest("SDT_GAS", "SELECT_GAS");
                request.InfoEx["Gas"] = dto.Gas;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        private sealed class SdtSetFlowRateBody
        {
            [JsonProperty("flowRateMlPerMin")]
            public double? FlowRateMlPerMin { get; set; }

            [JsonProperty("gas")]
            public string Gas { get; set; }
        }

        /// <summary>
        /// POST /api/instrument/sdt/gases/flow-rates
        /// </summary>
        public string SetGasFlowRate(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                var dto = DeserializeBody<SdtSetFlowRateBody>(body);
                // A missing flow rate, or a value of 0 or below, is rejected with 400.
                if (dto == null || !dto.FlowRateMlPerMin.HasValue || dto.FlowRateMlPerMin.Value <= 0)
                    ThrowSdt("INVALID_PARAMETER", "flowRateMlPerMin is required and must be > 0", 400);

                var request = NewRequest("SDT_GAS", "SET_GAS_FLOW_RATE");
                request.InfoEx["FlowRateMlPerMin"] = dto.FlowRateMlPerMin.Value;
                // Gas is optional, and when it is omitted no Gas key is sent. An empty string is
                // still sent, because only null is skipped.
                if (dto.Gas != null)
                    request.InfoEx["Gas"] = dto.Gas;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// GET /api/instrument/sdt/autosampler/reference-pans
        /// </summary>
        public string GetReferencePans(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var request = NewRequest("SDT_REFERENCE_PANS", "GET_REFERENCE_PANS");

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                // Each table entry reports the same number as both PanNumber and TrayPosition.
                var data = MapSdtReferencePansFromInfoEx(request.InfoEx);

                return RestApiJsonSerializer.Serialize(new SdtReferencePansResponse
                {
                    Success = true,
                    Data = data
                });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// PUT /api/instrument/sdt/autosampler/reference-pans
        /// Updates the reference pan table with the provided definitions (SDK dictionaries);
        /// replaceEntireTable (default true) replaces the whole table.
        /// </summary>
        public string ModifyReferencePans(RequestContext context, string body)
        {
            try
            {
                ValidateSdtInstrument(context);
                // The parser accepts an empty body as an empty list with replaceEntireTable true,
                // so such a request sends an empty table for full replacement.
                if (!TryParseSdtReferencePansPutBody(body, out var pansList, out var replaceEntire))
                    ThrowSdt(
                        "INVALID_PARAMETER",
                        "Invalid JSON body for reference pans (expected object with \"pans\" array or a bare array of pan entries)",
                        400);

                var request = NewRequest("SDT_REFERENCE_PANS", "PUT_REFERENCE_PANS");
                request.InfoEx["Pans"] = pansList ?? new List<Dictionary<string, object>>();
                // The replace flag is always sent, and it is true unless the body object set
                // replaceEntireTable.
                request.InfoEx["REPLACE_ENTIRE_REFERENCE_PANS"] = replaceEntire;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// DELETE /api/instrument/sdt/autosampler/reference-pans/{panNumber}
        /// </summary>
        public string RemoveReferencePan(RequestContext context)
        {
            try
            {
                ValidateSdtInstrument(context);
                var raw = GetRouteParam(context, "panNumber");
                if (string.IsNullOrWhiteSpace(raw))
                    ThrowSdt("INVALID_PARAMETER", "Path parameter panNumber is required.", 400);
                // Parsing uses the invariant culture and allows surrounding whitespace and a
                // leading sign, so -3 parses and is forwarded; range is left to the backend.
                if (!int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out var panNum))
                    ThrowSdt("INVALID_PARAMETER", "Path parameter panNumber must be an integer.", 400);

                var request = NewRequest("SDT_REFERENCE_PANS", "DELETE_REFERENCE_PAN");
                request.InfoEx["PanNumber"] = panNum;

                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                    return BackendUnavailable(context);

                ThrowIfRequestError(request);

                return RestApiJsonSerializer.Serialize(new SdtSuccessResponse { Success = true });
            }
            catch (Exception ex)
            {
                return HandleSdtError(context, ex);
            }
        }

        /// <summary>
        /// Builds the reference pan table from the Pans entry in InfoEx, skipping non-dictionary
        /// entries. int.MinValue marks a missing or unparseable PanNumber, in which case
        /// TrayPosition is used with 0 as its default. For example, {TrayPosition: 7} yields
        /// PanNumber 7 and TrayPosition 7.
        /// </summary>
        private static SdtReferencePansTableData MapSdtReferencePansFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
                return new SdtReferencePansTableData { Pans = new List<SdtReferencePanTableEntry>() };

            if (!infoEx.TryGetValue("Pans", out var raw) || raw is not System.Collections.IEnumerable enumerable)
                return new SdtReferencePansTableData { Pans = new List<SdtReferencePanTableEntry>() };

            var list = new List<SdtReferencePanTableEntry>();
            foreach (var o in enumerable)
            {
                if (o is not Dictionary<string, object> d)
                    continue;
                var pn = SafeToInt(d.TryGetValue("PanNumber", out var pnObj) ? pnObj : null, int.MinValue);
                if (pn == int.MinValue)
                    pn = SafeToInt(d.TryGetValue("TrayPosition", out var tp2) ? tp2 : null, 0);
                list.Add(new SdtReferencePanTableEntry
                {
                    PanNumber = pn,
                    TrayPosition = pn,
                    PanType = d.TryGetValue("PanType", out var pt) ? pt?.ToString() : null
                });
            }

            return new SdtReferencePansTableData { Pans = list };
        }

        /// <summary>
        /// Accepts either {"pans": [...], "replaceEntireTable": bool} or a bare array, and turns
        /// each pan object into a dictionary with PanNumber, TrayPosition and PanType keys. A bare
        /// array keeps replaceEntireTable true. Returns false for an object without a pans array,
        /// for a root that is neither object nor array, or on any exception, in which case pansList
        /// becomes null.
        /// </summary>
        private static bool TryParseSdtReferencePansPutBody(
            string body,
            out List<Dictionary<string, object>> pansList,
            out bool replaceEntireTable)
        {
            pansList = new List<Dictionary<string, object>>();
            replaceEntireTable = true;

            if (string.IsNullOrWhiteSpace(body))
                return true;

            try
            {
                var tok = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body);
                Newtonsoft.Json.Linq.JArray arr;
                if (tok is Newtonsoft.Json.Linq.JObject obj)
                {
                    if (obj["replaceEntireTable"] != null)
                        replaceEntireTable = obj["replaceEntireTable"].ToObject<bool>();
                    if (obj["pans"] == null)
                        return false;
                    if (obj["pans"] is not Newtonsoft.Json.Linq.JArray panArr)
                        return false;
                    arr = panArr;
                }
                else if (tok is Newtonsoft.Json.Linq.JArray bareArr)
                {
                    arr = bareArr;
                }
                else
                {
                    return false;
                }

                foreach (var item in arr)
                {
                    // Array items that are not objects are skipped without error.
                    if (item is not Newtonsoft.Json.Linq.JObject o)
                        continue;
                    var d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    int? pan = null;
                    // panNumber is preferred over trayPosition, and JSON nulls count as absent;
                    // whichever wins is written to both keys. An item with neither is still added,
                    // possibly holding only PanType.
                    if (o["panNumber"] != null && o["panNumber"].Type != Newtonsoft.Json.Linq.JTokenType.Null)
                        pan = o["panNumber"].ToObject<int>();
                    else if (o["trayPosition"] != null && o["trayPosition"].Type != Newtonsoft.Json.Linq.JTokenType.Null)
                        pan = o["trayPosition"].ToObject<int>();

                    if (pan.HasValue)
                    {
                        var pn = pan.Value;
                        d["PanNumber"] = pn;
                        d["TrayPosition"] = pn;
                    }

                    // Conflicting values reject the whole body, not just the item: {panNumber: 3,
                    // trayPosition: 4} returns false, while equal values pass.
                    if (o["panNumber"] != null && o["trayPosition"] != null &&
                        o["panNumber"].Type != Newtonsoft.Json.Linq.JTokenType.Null &&
                        o["trayPosition"].Type != Newtonsoft.Json.Linq.JTokenType.Null &&
                        o["panNumber"].ToObject<int>() != o["trayPosition"].ToObject<int>())
                    {
                        return false;
                    }

                    if (o["panType"] != null)
                        d["PanType"] = o["panType"]?.ToString();
                    pansList.Add(d);
                }

                return true;
            }
            catch
            {
                pansList = null;
                return false;
            }
        }

        // ── Helpers ──

        private static RequestCenter.Request NewRequest(string facility, string command)
        {
            // Each request gets its own empty Info (string values) and InfoEx (object values)
            // dictionaries. Callers can add entries immediately and later read the backend's reply
            // from the same InfoEx.
            return new RequestCenter.Request
            {
                Facility = facility,
                Command = command,
                Info = new Dictionary<string, string>(),
                InfoEx = new Dictionary<string, object>()
            };
        }

        /// <summary>
        /// Route values are expected as context Properties entries keyed RouteParam_ plus the name,
        /// for example RouteParam_experimentId. A missing context, a missing key or a non-string
        /// value yields null, which callers treat as a missing parameter.
        /// </summary>
        private static string GetRouteParam(RequestContext context, string paramName)
        {
            var key = "RouteParam_" + paramName;
            if (context?.Properties == null || !context.Properties.TryGetValue(key, out var val))
                return null;
            return val as string;
        }

        /// <summary>
        /// Used whenever HandleRequest returns false. It sets 503 and returns an error body
        /// directly rather than throwing, and it is also passed as a delegate to the wait helper.
        /// </summary>
        private string BackendUnavailable(RequestContext context)
        {
            if (context != null)
                context.ResponseStatusCode = 503;
            var response = new SdtErrorResponse
            {
                Success = false,
                Error = new SdtErrorDetail { Code = "BACKEND_NOT_AVAILABLE", Message = "SDT backend not available" }
            };
            return RestApiJsonSerializer.Serialize(response);
        }

        /// <summary>
        /// Returns null for an empty or whitespace body instead of throwing, so each caller decides
        /// whether a body is required. Only JsonException is converted to a 400 SdtApiException;
        /// other exception types reach the caller's catch.
        /// </summary>
        private static T DeserializeBody<T>(string body) where T : class
        {
            if (string.IsNullOrWhiteSpace(body))
                return null;
            try
            {
                return RestApiJsonSerializer.Deserialize<T>(body);
            }
            catch (JsonException jex)
            {
                throw new SdtApiException("INVALID_PARAMETER", $"Invalid JSON in request body: {jex.Message}", 400);
            }
        }

        /// <summary>
        /// Turns a backend-reported error into an SdtApiException. Only a non-empty string
        /// ErrorCode counts; a missing key, null, an empty string or a non-string value returns
        /// without throwing. Known codes map to fixed HTTP statuses, such as FURNACE_IN_MOTION to
        /// 409 and FEATURE_NOT_SUPPORTED to 501, and any unlisted code becomes 400.
        /// </summary>
        private static void ThrowIfRequestError(RequestCenter.Request request)
        {
            if (request.InfoEx == null || !request.InfoEx.ContainsKey("ErrorCode"))
                return;
            var code = request.InfoEx["ErrorCode"] as string;
            if (string.IsNullOrEmpty(code)) return;
            var statusCode = code switch
            {
                "EXPERIMENT_NOT_FOUND" => 404,
                "SEQUENCE_NOT_FOUND" => 404,
                "INVALID_PARAMETER" => 400,
                "INSTRUMENT_BUSY" => 409,
                "AUTOSAMPLER_IN_MOTION" => 409,
                "AUTOSAMPLER_ENABLE_CONFLICT" => 409,
                "FURNACE_IN_MOTION" => 409,
                "OPERATION_IN_PROGRESS" => 409,
                "FEATURE_NOT_SUPPORTED" => 501,
                "INSTRUMENT_OFFLINE" => 503,
                "COMMUNICATION_ERROR" => 503,
                "TRAY_PERSIST_FAILED" => 503,
                "TIMEOUT" => 408,
                "INTERNAL_ERROR" => 500,
                _ => 400
            };
            // The message comes from ErrorMessage when that key exists; if the key exists but
            // holds null, the message is null rather than the fallback text.
            var message = request.InfoEx.TryGetValue("ErrorMessage", out var m) ? m?.ToString() : "Operation was rejected";
            throw new SdtApiException(code, message, statusCode);
        }

        /// <summary>
        /// Always throws. Call sites use it as a statement, and inside a handler's try block the
        /// exception ends up in HandleSdtError.
        /// </summary>
        private static void ThrowSdt(string code, string message, int statusCode)
        {
            throw new SdtApiException(code, message, statusCode);
        }

        /// <summary>
        /// When the SDK indicated no instrument motion (STARTED is false),
        /// respond 200 with a normal success body — not 202 / async motion.
        /// </summary>
        private static bool TryConsumeSdtNoOpMotion(Request request, RequestContext context)
        {
            // STARTED counts as a no-op signal only when it is present and is a boolean false; a
            // missing key, a non-boolean value or true means motion started, and the caller
            // continues with the normal 202 flow. On a no-op, the status is set to 200 here, and
            // true tells the caller to return a plain success body.
            if (request.InfoEx == null)
                return false;
            var startedFinite =
                !request.InfoEx.TryGetValue("STARTED", out var sv) ||
                sv is not bool b || b;
            if (startedFinite)
                return false;
            if (context != null)
                context.ResponseStatusCode = 200;
            return true;
        }

        /// <summary>
        /// Raises a 500 only for an explicit boolean SUCCESS false. A missing or non-boolean
        /// SUCCESS is treated as success, and SUCCESS false together with STARTED false is treated
        /// as a no-op rather than a failure.
        /// </summary>
        private static void ThrowIfSdtMotionCommandFailed(Request request)
        {
            bool driverOk;
            if (request.InfoEx != null &&
                request.InfoEx.TryGetValue("SUCCESS", out var so) &&
                so is bool sb)
            {
                driverOk = sb;
            }
            else
            {
                return;
            }

            if (driverOk)
                return;

            if (request.InfoEx.TryGetValue("STARTED", out var st) && st is bool started && !started)
                return;

            throw new SdtApiException("INTERNAL_ERROR", "The instrument rejected the motion command", 500);
        }

        /// <summary>
        /// Static instances reused across requests as the Data of 202 motion replies, telling the
        /// client which status endpoint to poll and when to stop.
        /// </summary>
        private static readonly ThermalMotionAcceptedData SdtFurnaceMotionAccepted = new ThermalMotionAcceptedData
        {
            StatusPollEndpoint = "furnace/status",
            Message = "Poll GET furnace/status until data.isMoving is false and the open/closed state matches the requested operation."
        };

        private static readonly ThermalMotionAcceptedData SdtAutosamplerMotionAccepted = new ThermalMotionAcceptedData
        {
            StatusPollEndpoint = "autosampler/status",
            Message = "Poll GET autosampler/status until data.isMoving is false to confirm completion."
        };

        private static readonly ThermalMotionAcceptedData SdtPreWeighMotionAccepted = new ThermalMotionAcceptedData
        {
            StatusPollEndpoint = "autosampler/status",
            Message =
                "Poll GET autosampler/status until data.isMoving is false, then GET pre-weigh for mass (mg) per pre-weighed pan."
        };

        /// <summary>
        /// Called first by every public endpoint method. If the application has no instrument, it
        /// raises INSTRUMENT_OFFLINE with status 500. An instrument whose type name lacks SDT,
        /// compared without case, raises FEATURE_NOT_SUPPORTED with 400; SDT2960, for example,
        /// passes because its name contains SDT.
        /// </summary>
        private void ValidateSdtInstrument(RequestContext context)
        {
            var hasInst = MainApp.App as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument;
            if (hasInst?.Instrument == null)
                ThrowSdt("INSTRUMENT_OFFLINE", "No instrument available", 500);

            var instType = hasInst.Instrument.InstrumentType.ToString();
            if (instType.IndexOf("SDT", StringComparison.OrdinalIgnoreCase) < 0)
                ThrowSdt("FEATURE_NOT_SUPPORTED", "SDT endpoints require an SDT instrument. Current: " + instType, 400);
        }

        /// <summary>
        /// Resolves the queue type from the request context and an optional body value, with
        /// running as the fallback default. An ArgumentException from the resolver becomes a 400
        /// INVALID_PARAMETER carrying the resolver's message.
        /// </summary>
        private string GetEffectiveQueueType(RequestContext context, string bodyOrDefaultQueueType = null)
        {
            try
            {
                return ThermalRestQueueTypeHelper.Resolve(context, bodyOrDefaultQueueType, "running");
            }
            catch (ArgumentException ex)
            {
                ThrowSdt("INVALID_PARAMETER", ex.Message, 400);
                // Never reached because ThrowSdt always throws; it lets the catch block end
                // without returning a value.
                throw;
            }
        }

        /// <summary>
        /// Converts any exception into an error body and sets the status. An SdtApiException keeps
        /// its own code, message and status. Anything else is logged and mapped to 400 for
        /// ArgumentException or JsonException and to 500 otherwise. It is reported with code
        /// INTERNAL_ERROR and a message passed through ErrorSanitizer with a generic fallback.
        /// </summary>
        private string HandleSdtError(RequestContext context, Exception ex)
        {
            if (ex is SdtApiException sdtEx)
            {
                if (context != null)
                    context.ResponseStatusCode = sdtEx.StatusCode;
                var response = new SdtErrorResponse
                {
                    Success = false,
                    Error = new SdtErrorDetail { Code = sdtEx.Code, Message = sdtEx.Message }
                };
                return RestApiJsonSerializer.Serialize(response);
            }

            RestApiLogger.LogError($"Unexpected exception in SDT handler: {ex.GetType().Name}", ex);
            var statusCode = (ex is ArgumentException || ex is JsonException) ? 400 : 500;
            if (context != null)
                context.ResponseStatusCode = statusCode;

            var errorResponse = new SdtErrorResponse
            {
                Success = false,
                Error = new SdtErrorDetail
                {
                    Code = "INTERNAL_ERROR",
                    Message = ErrorSanitizer.SanitizeException(ex, "An error occurred processing your request.")
                }
            };
            return RestApiJsonSerializer.Serialize(errorResponse);
        }

        // Mapping: InfoEx -> DTOs

        private static SdtStatusData MapStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
                return new SdtStatusData();

            // LoaderInMotion is true if the backend sets it or if AutosamplerMotionState reads
            // Moving in any case, so either signal marks the loader as moving.
            var autosamplerMotionState = SafeToString(infoEx.TryGetValue("AutosamplerMotionState", out var ams) ? ams : null, "Idle");
            var loaderInMotion = SafeToBool(infoEx.TryGetValue("LoaderInMotion", out var lim) ? lim : null, false) ||
                string.Equals(autosamplerMotionState, "Moving", StringComparison.OrdinalIgnoreCase);

            return new SdtStatusData
            {
                ProcedureState = SafeToString(infoEx.TryGetValue("ProcedureState", out var ps) ? ps : null, "Idle"),
                CurrentTemperature = SafeToDoubleNullable(infoEx.TryGetValue("CurrentTemperature", out var ct) ? ct : null),
                CurrentWeight = SafeToDoubleNullable(infoEx.TryGetValue("CurrentWeight", out var cw) ? cw : null),
                AutosamplerMotionState = autosamplerMotionState,
                LoaderInMotion = loaderInMotion,
                FurnaceIsMoving = SafeToBool(infoEx.TryGetValue("FurnaceIsMoving", out var fim) ? fim : null, false),
                IsCalibrationState = SafeToBool(infoEx.TryGetValue("IsCalibrationState", out var cal) ? cal : null, false),
                InstrumentIsBusy = SafeToBool(infoEx.TryGetValue("InstrumentIsBusy", out var bz) ? bz : null, false),
                SampleMode = infoEx.TryGetValue("SampleMode", out var sm) && sm != null ? sm.ToString() : null
            };
        }

        private static SdtInstrumentErrorsData MapErrorsFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
                return new SdtInstrumentErrorsData { HasErrors = false, Errors = new List<SdtInstrumentErrorItem>() };

            var hasErrors = SafeToBool(infoEx.TryGetValue("HasErrors", out var he) ? he : null, false);
            var errors = new List<SdtInstrumentErrorItem>();
            // Only entries that are Dictionary<string, object> become error items; other entry
            // types are skipped, and each field may be null.
            if (infoEx.TryGetValue("Errors", out var listObj))
            {
                if (listObj is System.Collections.IEnumerable enumerable)
                {
                    foreach (var o in enumerable)
                    {
                        if (o is Dictionary<string, object> d)
                            errors.Add(new SdtInstrumentErrorItem
                            {
                                Code = d.TryGetValue("Code", out var c) ? c?.ToString() : null,
                                Message = d.TryGetValue("Message", out var m) ? m?.ToString() : null,
                                Severity = d.TryGetValue("Severity", out var s) ? s?.ToString() : null,
                                Source = d.TryGetValue("Source", out var src) ? src?.ToString() : null
                            });
                    }
                }
            }

            // Example: a HasErrors flag of false with two error dictionaries still reports
            // HasErrors true.
            return new SdtInstrumentErrorsData
            {
                HasErrors = hasErrors || errors.Count > 0,
                Errors = errors
            };
        }

        private static SdtFurnaceStatusData MapFurnaceStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
                return new SdtFurnaceStatusData();

            return new SdtFurnaceStatusData
            {
                IsOpen = SafeToBool(infoEx.TryGetValue("IsOpen", out var o) ? o : null, false),
                IsMoving = SafeToBool(infoEx.TryGetValue("IsMoving", out var m) ? m : null, false),
                MotionState = SafeToString(infoEx.TryGetValue("MotionState", out var ms) ? ms : null, "closed")
            };
        }

        /// <summary>
        /// A null InfoEx returns a default-constructed object without computing ArmPosition.
        /// </summary>
        private static SdtAutosamplerStatusData MapAutosamplerStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
                return new SdtAutosamplerStatusData();

            var isMoving = SafeToBool(infoEx.TryGetValue("IsMoving", out var im) ? im : null, false);
            var isOnline = SafeToBool(infoEx.TryGetValue("IsOnline", out var io) ? io : null, false);
            var isEnabled = SafeToBool(infoEx.TryGetValue("IsEnabled", out var ie) ? ie : null, false);
            var sampleReturnLocation = SafeToInt(infoEx.TryGetValue("SampleReturnLocation", out var sr) ? sr : null, 0);
            var referenceReturnLocation = SafeToInt(infoEx.TryGetValue("ReferenceReturnLocation", out var rr) ? rr : null, 0);
            var currentPanHeld = SafeToInt(infoEx.TryGetValue("CurrentPanHeld", out var cph) ? cph : null, 0);
            // heartbeatLid stays null when the key is absent or its value is null. A value that
            // cannot be parsed becomes int.MinValue, which the arm-position logic treats like
            // absence.
            int? heartbeatLid = null;
            if (infoEx.TryGetValue("HeartbeatLidStatus", out var hb) && hb != null)
                heartbeatLid = SafeToInt(hb, int.MinValue);

            return new SdtAutosamplerStatusData
            {
                ArmPosition = MapSdtArmPosition(infoEx, isOnline, isMoving, sampleReturnLocation,
                                                referenceReturnLocation, currentPanHeld, heartbeatLid),
                SampleReturnLocation = sampleReturnLocation,
                IsMoving = isMoving,
                IsOnline = isOnline,
                IsEnabled = isEnabled
            };
        }

        /// <summary>
        /// Resolves the normalized ArmPosition state for SDT autosampler status.
        /// Uses the handler's explicit ArmPosition value when present; otherwise falls back to
        /// motion/online/pan/heartbeat heuristics.
        /// </summary>
        private static string MapSdtArmPosition(
            Dictionary<string, object> infoEx,
            bool isOnline,
            bool isMoving,
            int sampleReturnLocation,
            int referenceReturnLocation,
            int currentPanHeld,
            int? heartbeatLid)
        {
            // Explicit ArmPosition values are matched without case and returned in canonical
            // casing, so atfurnace becomes AtFurnace. Any other text is ignored, and the rules
            // below decide.
            var explicitState = SafeToString(
                infoEx.TryGetValue("ArmPosition", out var ap) ? ap : null,
                null);

            if (!string.IsNullOrWhiteSpace(explicitState))
            {
                if (string.Equals(explicitState, "InMotion", StringComparison.OrdinalIgnoreCase))
                    return "InMotion";
                if (string.Equals(explicitState, "AtTray", StringComparison.OrdinalIgnoreCase))
                    return "AtTray";
                if (string.Equals(explicitState, "AtFurnace", StringComparison.OrdinalIgnoreCase))
                    return "AtFurnace";
                if (string.Equals(explicitState, "Unknown", StringComparison.OrdinalIgnoreCase))
                    return "Unknown";
            }

            // The rules run in order and the first match wins: offline gives Unknown, moving gives
            // InMotion, and a held pan value of 500 or 501 gives AtFurnace.
            if (!isOnline)
                return "Unknown";

            if (isMoving)
                return "InMotion";

            if (currentPanHeld == 500 || currentPanHeld == 501)
                return "AtFurnace";

            // A positive sample or reference return location sets restingAtTray. Example: online,
            // not moving, return location 12, held pan 0 and heartbeat 0 gives AtTray through the
            // heartbeat rule. The same state with heartbeat 1 falls through to AtFurnace.
            var restingAtTray = sampleReturnLocation > 0 || referenceReturnLocation > 0;

            if (restingAtTray && currentPanHeld > 0 && currentPanHeld < 500)
                return "AtTray";

            if (heartbeatLid.HasValue && heartbeatLid.Value != int.MinValue && heartbeatLid.Value == 0 && restingAtTray)
                return "AtTray";

            // With no return location recorded, the arm is reported AtTray whatever the heartbeat
            // value.
            if (!restingAtTray)
                return "AtTray";

            return "AtFurnace";
        }

        /// <summary>
        /// Reads a list of integers from InfoEx, returning a List&lt;int&gt; as the same instance.
        /// A List&lt;int&gt; is not an IEnumerable&lt;object&gt;, because variance does not apply
        /// to value types, so it is checked first; int[] and other shapes that are neither give an
        /// empty list. Within an object sequence, null and unparseable items are skipped and long
        /// values are cast to int.
        /// </summary>
        private static List<int> ReadSdtIntListFromInfoEx(Dictionary<string, object> infoEx, string key)
        {
            var list = new List<int>();
            if (infoEx == null || !infoEx.TryGetValue(key, out var raw) || raw == null)
                return list;

            if (raw is List<int> ints)
                return ints;
            if (raw is System.Collections.Generic.IEnumerable<object> objEnum)
            {
                foreach (var o in objEnum)
                {
                    if (o == null)
                        continue;
                    if (o is int i)
                        list.Add(i);
                    else if (o is long l)
                        list.Add((int)l);
                    else if (int.TryParse(o.ToString(), out var parsed))
                        list.Add(parsed);
                }
                return list;
            }

            return list;
        }

        /// <summary>
        /// One row of pre-weigh data copied from a backend dictionary before it is mapped to the
        /// response item.
        /// </summary>
        private struct SdtPreWeighRow
        {
            public int PanLocation;
            public double MassMg;

            /// <summary>Human-readable balance/sensor label from the interface, or null.</summary>
            public string SensorLocation;
        }

        /// <summary>
        /// Reads the pre-weigh rows (pan location, mass in mg, sensor location) from InfoEx.
        /// </summary>
        private static List<SdtPreWeighRow> ReadSdtPreWeighRowsFromInfoEx(Dictionary<string, object> infoEx)
        {
            var list = new List<SdtPreWeighRow>();
            if (infoEx == null || !infoEx.TryGetValue("PREWEIGH_ITEMS", out var raw) || raw == null)
                return list;

            // Only a List<Dictionary<string, object>> is read; any other container type yields no
            // rows.
            if (raw is not List<Dictionary<string, object>> items)
                return list;

            foreach (var d in items)
            {
                if (d == null)
                    continue;

                // Each field is looked up under its camelCase key first and then under PascalCase,
                // so either spelling from the backend is accepted. If the camelCase key exists,
                // its value is used even when unparseable, giving 0 without trying the PascalCase
                // key.
                var panLoc = d.TryGetValue("panLocation", out var a)
                    ? SafeToInt(a, 0)
                    : (d.TryGetValue("PanLocation", out var b) ? SafeToInt(b, 0) : 0);

                var mg = d.TryGetValue("massMg", out var m)
                    ? SafeToDouble(m, 0.0)
                    : (d.TryGetValue("MassMg", out var m2) ? SafeToDouble(m2, 0.0) : 0.0);

                var sensorRaw = d.TryGetValue("sensorLocation", out var s)
                    ? s?.ToString()
                    : (d.TryGetValue("SensorLocation", out var s2) ? s2?.ToString() : null);

                list.Add(new SdtPreWeighRow { PanLocation = panLoc, MassMg = mg, SensorLocation = sensorRaw });
            }

            return list;
        }

        private static SdtGasStatusData MapGasStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
                return new SdtGasStatusData();

            return new SdtGasStatusData
            {
                ActiveGas = SafeToString(infoEx.TryGetValue("ActiveGas", out var ag) ? ag : null, "Unknown"),
                FlowRateMlPerMin = SafeToDoubleNullable(infoEx.TryGetValue("FlowRateMlPerMin", out var fr) ? fr : null),
                Gas1Type = SafeToString(infoEx.TryGetValue("Gas1Type", out var g1) ? g1 : null, null),
                Gas2Type = SafeToString(infoEx.TryGetValue("Gas2Type", out var g2) ? g2 : null, null)
            };
        }

        /// <summary>
        /// Valid defaults to true when missing, but each listed invalid experiment defaults Valid
        /// to false, so an entry without that key reads as invalid.
        /// </summary>
        private static SdtQueueValidationData MapQueueValidationFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
                return new SdtQueueValidationData { Valid = true, InvalidExperiments = new List<SdtQueuedExperimentValidationResult>() };

            var valid = SafeToBool(infoEx.TryGetValue("Valid", out var v) ? v : null, true);
            var invalid = new List<SdtQueuedExperimentValidationResult>();
            if (infoEx.TryGetValue("InvalidExperiments", out var listObj) && listObj is System.Collections.IEnumerable enumerable)
            {
                foreach (var o in enumerable)
                {
                    if (o is Dictionary<string, object> d)
                        invalid.Add(new SdtQueuedExperimentValidationResult
                        {
                            ExperimentId = d.TryGetValue("ExperimentId", out var id) ? id?.ToString() : null,
                            Valid = SafeToBool(d.TryGetValue("Valid", out var vObj) ? vObj : null, false),
                            Errors = MapValidationErrors(d, "Errors"),
                            Warnings = MapValidationErrors(d, "Warnings")
                        });
                }
            }
            return new SdtQueueValidationData { Valid = valid, InvalidExperiments = invalid };
        }

        /// <summary>
        /// Looks up key in the given dictionary and maps each dictionary entry under it to a
        /// Code/Message/Path item. A missing key or a non-enumerable value gives an empty list, and
        /// a string value yields nothing because its characters are not dictionaries.
        /// </summary>
        private static List<SdtValidationErrorItem> MapValidationErrors(Dictionary<string, object> d, string key)
        {
            var list = new List<SdtValidationErrorItem>();
            if (!d.TryGetValue(key, out var arr) || arr is not System.Collections.IEnumerable enumerable) return list;
            foreach (var e in enumerable)
            {
                if (e is Dictionary<string, object> err)
                    list.Add(new SdtValidationErrorItem
                    {
                        Code = err.TryGetValue("Code", out var c) ? c?.ToString() : null,
                        Message = err.TryGetValue("Message", out var m) ? m?.ToString() : null,
                        Path = err.TryGetValue("Path", out var p) ? p?.ToString() : null
                    });
            }
            return list;
        }

        /// <summary>
        /// Count is taken from the converted list, not from the backend. A missing
        /// CurrentExperimentIndex defaults to -1, which becomes 0 in the API.
        /// </summary>
        private static SdtRunningQueueData MapRunningQueueFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
                return new SdtRunningQueueData();

            var experiments = ConvertToExperimentItems(infoEx.TryGetValue("Experiments", out var expList) ? expList : null);
            return new SdtRunningQueueData
            {
                Experiments = experiments,
                IsRunning = SafeToBool(infoEx.TryGetValue("IsRunning", out var r) ? r : null, false),
                CurrentExperimentIndex = InternalCurrentExperimentIndexToApiOneBased(SafeToInt(infoEx.TryGetValue("CurrentExperimentIndex", out var ci) ? ci : null, -1)),
                Count = experiments.Count
            };
        }

        /// <summary>
        /// Unlike the running-queue mapper, Count here comes from the backend, defaulting to 0, and
        /// the timing fields stay null when absent or unparseable.
        /// </summary>
        private static SdtQueueStatusData MapQueueStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
                return new SdtQueueStatusData();

            return new SdtQueueStatusData
            {
                IsRunning = SafeToBool(infoEx.TryGetValue("IsRunning", out var r) ? r : null, false),
                CurrentExperimentId = infoEx.TryGetValue("CurrentExperimentId", out var id) ? id?.ToString() : null,
                CurrentExperimentIndex = InternalCurrentExperimentIndexToApiOneBased(SafeToInt(infoEx.TryGetValue("CurrentExperimentIndex", out var ix) ? ix : null, -1)),
                Count = SafeToInt(infoEx.TryGetValue("Count", out var c) ? c : null, 0),
                RemainingTimeSeconds = SafeToDoubleNullable(infoEx.TryGetValue("RemainingTimeSeconds", out var rem) ? rem : null),
                RemainingSegmentTimeSeconds = SafeToDoubleNullable(infoEx.TryGetValue("RemainingSegmentTimeSeconds", out var seg) ? seg : null),
                MethodTimeSeconds = SafeToDoubleNullable(infoEx.TryGetValue("MethodTimeSeconds", out var mt) ? mt : null),
                CurrentSegment = infoEx.TryGetValue("CurrentSegment", out var cs) ? cs?.ToString() : null
            };
        }

        /// <summary>
        /// Internal queue index is 0-based. API uses 1-based queue positions.
        /// -1 means none selected → returns 0.
        /// </summary>
        private static int InternalCurrentExperimentIndexToApiOneBased(int internalIndex)
        {
            // Example: internal 0 becomes 1 and internal 4 becomes 5, while -1 or any other
            // negative value becomes 0.
            return internalIndex >= 0 ? internalIndex + 1 : 0;
        }

        /// <summary>
        /// Body position: 1-based; omitted or &lt;= 0 → append (-1).
        /// </summary>
        private static int ApiOneBasedQueuePositionToInternalAdd(int? positionOneBased)
        {
            // Example: position 1 sends 0 and position 5 sends 4, while null, 0 or -2 all send -1,
            // the append marker. No upper bound is checked.
            if (!positionOneBased.HasValue || positionOneBased.Value <= 0)
                return -1;
            return positionOneBased.Value - 1;
        }

        /// <summary>
        /// A null InfoEx is read as a passing validation with empty error and warning lists.
        /// </summary>
        private static SdtExperimentValidationData MapExperimentValidationFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
                return new SdtExperimentValidationData { Valid = true, Errors = new List<SdtValidationErrorItem>(), Warnings = new List<SdtValidationErrorItem>() };

            return new SdtExperimentValidationData
            {
                Valid = SafeToBool(infoEx.TryGetValue("Valid", out var v) ? v : null, true),
                Errors = infoEx.TryGetValue("Errors", out var err) && err is System.Collections.IEnumerable errEnum ? MapValidationErrorsDict(errEnum) : new List<SdtValidationErrorItem>(),
                Warnings = infoEx.TryGetValue("Warnings", out var warn) && warn is System.Collections.IEnumerable warnEnum ? MapValidationErrorsDict(warnEnum) : new List<SdtValidationErrorItem>()
            };
        }

        /// <summary>
        /// Same item mapping as MapValidationErrors, but over an already extracted sequence;
        /// non-dictionary entries are skipped.
        /// </summary>
        private static List<SdtValidationErrorItem> MapValidationErrorsDict(System.Collections.IEnumerable en)
        {
            var list = new List<SdtValidationErrorItem>();
            foreach (var o in en)
            {
                if (o is Dictionary<string, object> d)
                    list.Add(new SdtValidationErrorItem
                    {
                        Code = d.TryGetValue("Code", out var c) ? c?.ToString() : null,
                        Message = d.TryGetValue("Message", out var m) ? m?.ToString() : null,
                        Path = d.TryGetValue("Path", out var p) ? p?.ToString() : null
                    });
            }
            return list;
        }

        /// <summary>
        /// Ids are taken in their string form, skipping null and empty ones, and Count reflects
        /// only the kept ids.
        /// </summary>
        private static SdtAddToRunningQueueData MapAddToQueueFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
                return new SdtAddToRunningQueueData();

            var added = new List<string>();
            if (infoEx.TryGetValue("AddedExperimentIds", out var idsObj) && idsObj is System.Collections.IEnumerable ids)
            {
                foreach (var id in ids)
                    if (id != null && !string.IsNullOrEmpty(id.ToString()))
                        added.Add(id.ToString());
            }

            return new SdtAddToRunningQueueData
            {
                AddedExperimentIds = added,
                Count = added.Count
            };
        }

        /// <summary>
        /// A List&lt;SdtQueuedExperimentItem&gt; from the backend is returned as the same instance.
        /// Otherwise each dictionary entry is converted with defaults: empty string for
        /// ExperimentId and SampleName, Queued for Status and 0 for Position. Pan numbers stay null
        /// when the key is absent or null, but an unparseable value becomes 0. A null or
        /// non-enumerable input yields an empty list.
        /// </summary>
        private static List<SdtQueuedExperimentItem> ConvertToExperimentItems(object experiments)
        {
            var list = experiments as List<SdtQueuedExperimentItem>;
            if (list != null)
                return list;
            var result = new List<SdtQueuedExperimentItem>();
            if (experiments is System.Collections.IEnumerable enumerable)
            {
                foreach (var obj in enumerable)
                {
                    if (obj is Dictionary<string, object> d)
                        result.Add(new SdtQueuedExperimentItem
                        {
                            ExperimentId = d.TryGetValue("ExperimentId", out var id) ? id?.ToString() ?? "" : "",
                            Name = d.TryGetValue("Name", out var n) ? n?.ToString() : null,
                            SampleName = d.TryGetValue("SampleName", out var s) ? s?.ToString() ?? "" : "",
                            SampleBName = d.TryGetValue("SampleBName", out var sb) ? sb?.ToString() : null,
                            Position = SafeToInt(d.TryGetValue("Position", out var p) ? p : null, 0),
                            Status = d.TryGetValue("Status", out var st) ? st?.ToString() ?? "Queued" : "Queued",
                            SamplePanNumber = d.TryGetValue("SamplePanNumber", out var sp) && sp != null ? SafeToInt(sp, 0) : (int?)null,
                            ReferencePanNumber = d.TryGetValue("ReferencePanNumber", out var rp) && rp != null ? SafeToInt(rp, 0) : (int?)null
                        });
                }
            }
            return result;
        }

        /// <summary>
        /// Null gives the default, an int is returned as is, a long inside int range is narrowed,
        /// and anything else goes through its ToString text. Example: a double 3.0 has the text 3
        /// and converts, while 3.7 fails to parse and gives the default; a long beyond int range
        /// also fails the text parse.
        /// </summary>
        private static int SafeToInt(object value, int defaultValue)
        {
            if (value == null) return defaultValue;
            if (value is int i) return i;
            if (value is long l && l >= int.MinValue && l <= int.MaxValue) return (int)l;
            return int.TryParse(value.ToString(), out var x) ? x : defaultValue;
        }

        /// <summary>
        /// Numeric types are widened directly; other values are parsed from their text using the
        /// current culture's number format, with the default on failure.
        /// </summary>
        private static double SafeToDouble(object value, double defaultValue)
        {
            if (value == null) return defaultValue;
            if (value is double d) return d;
            if (value is float f) return f;
            if (value is int i) return i;
            if (value is long l) return l;
            return double.TryParse(value.ToString(), out var x) ? x : defaultValue;
        }

        /// <summary>
        /// Like SafeToDouble, but returns null for missing or unparseable values; a long has no
        /// direct branch and is converted through its text.
        /// </summary>
        private static double? SafeToDoubleNullable(object value)
        {
            if (value == null) return null;
            if (value is double d) return d;
            if (value is float f) return f;
            if (value is int i) return i;
            return double.TryParse(value.ToString(), out var x) ? x : null;
        }

        /// <summary>
        /// Text is accepted only as true or false in any case, with surrounding whitespace allowed;
        /// values such as 1, yes or on give the default.
        /// </summary>
        private static bool SafeToBool(object value, bool defaultValue)
        {
            if (value == null) return defaultValue;
            if (value is bool b) return b;
            return bool.TryParse(value.ToString(), out var x) ? x : defaultValue;
        }

        /// <summary>
        /// A non-null value always becomes its ToString text, even when that text is empty; only
        /// null yields the default.
        /// </summary>
        private static string SafeToString(object value, string defaultValue)
        {
            return value == null ? defaultValue : value.ToString();
        }
    }
}
