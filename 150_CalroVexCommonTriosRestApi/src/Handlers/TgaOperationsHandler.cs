/*
 * Exposes TGA REST endpoints that each turn an HTTP call into a facility/command request, pass it
 * to the shared RequestCenter manager and return a JSON string. Most handlers follow one order:
 * ValidateTgaInstrument, NewRequest, HandleRequest, a 503 body when the request did not complete,
 * ThrowIfRequestError to turn a backend ErrorCode into a TgaApiException, and then a
 * Map…FromInfoEx helper that shapes InfoEx into a response object. Motion commands flag the
 * request as asynchronous and answer 202 with a polling hint, while the furnace wait endpoints
 * poll status themselves until a state or a deadline is reached. Every public handler catches all
 * exceptions and hands them to HandleTgaError, which sets the HTTP status and writes the error
 * body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using CalroVex.Common.TriosRestApi.Helpers;
using CalroVex.Common.TriosRestApi.Middleware;
using RequestCenter;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Handler for TGA-specific operations.
    /// </summary>
    internal class TgaOperationsHandler : BaseApiHandler
    {
        /// <summary>
        /// Polling hint returned as Data by OpenFurnace and CloseFurnace after a 202. It is a
        /// single static instance shared by every request, so it must be treated as read-only;
        /// changing its fields at runtime would change the reply of every later furnace call.
        /// </summary>
        private static readonly ThermalMotionAcceptedData TgaFurnaceMotionAccepted = new ThermalMotionAcceptedData
        {
            StatusPollEndpoint = "furnace/status",
            Message = "Poll GET furnace/status until data.isMoving is false and the open/closed state matches the requested operation."
        };

        /// <summary>
        /// Polling hint shared by LoadSamplePan, UnloadSamplePan, StartTarePans and
        /// ResetAutosampler whenever they report that motion has started. Like the furnace hint, it
        /// is one static object reused across requests.
        /// </summary>
        private static readonly ThermalMotionAcceptedData TgaAutosamplerMotionAccepted = new ThermalMotionAcceptedData
        {
            StatusPollEndpoint = "autosampler/status",
            Message = "Poll GET autosampler/status until data.isMoving is false to confirm completion."
        };

        /// <summary>
        /// Polling hint used only by StartPreWeighPans; it differs from the autosampler hint only
        /// in telling the client to read the pre-weigh list once motion has stopped.
        /// </summary>
        private static readonly ThermalMotionAcceptedData TgaPreWeighMotionAccepted = new ThermalMotionAcceptedData
        {
            StatusPollEndpoint = "autosampler/status",
            Message = "Poll GET autosampler/status until data.isMoving is false, then GET pre-weigh for mass (mg) per pre-weighed pan."
        };

        #region Status and Wait Handlers

        /// <summary>
        /// Handles GET /api/tga/instrument/status requests.
        /// </summary>
        public string GetStatus(RequestContext context)
        {
            // The try covers the whole handler, so a failed validation, a backend error code or an
            // unexpected exception all end up as a JSON error body from HandleTgaError instead of
            // escaping to the caller.
            try
            {
                // Throws a TgaApiException when no instrument is present or its type name lacks
                // "TGA"; nothing is sent to the backend in that case.
                ValidateTgaInstrument(context);

                const string TRIOS_FACILITY = "TGA_STATUS";
                const string TRIOS_COMMAND = "GET_STATUS";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // HandleRequest reports through its bool result whether the request was handled;
                // the actual reply data comes back in the same request object's InfoEx, which the
                // later steps read.
                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                // A request that did not complete gets a 503 BACKEND_NOT_AVAILABLE body returned
                // directly, without going through the exception path.
                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                // The error check runs before mapping, so an InfoEx that carries an ErrorCode is
                // reported as an error rather than being mapped into a status object filled with
                // defaults.
                ThrowIfRequestError(request);

                // Missing keys fall back to defaults in the mapper, so a completed request with an
                // empty InfoEx still yields a status such as ProcedureState "Idle".
                var statusData = MapStatusFromInfoEx(request.InfoEx);
                var response = new TgaInstrumentStatusResponse
                {
                    Success = true,
                    Data = statusData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles POST /api/tga/wait-until-idle requests.
        /// </summary>
        public string WaitUntilIdle(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                const string TRIOS_FACILITY = "TGA_STATUS";
                const string TRIOS_COMMAND = "GET_STATUS";

                // Polling is delegated to ThermalProcedureStateWaitHelper. The request factory
                // builds a fresh status request for each poll, BackendUnavailable is passed as the
                // reply for an incomplete request, and the last two factories build the success
                // body and the 408 TIMEOUT exception. The value 120 sits where WaitForTestStarted
                // passes its 30-second timeout.
                return ThermalProcedureStateWaitHelper.WaitUntilIdle(
                    context,
                    120,
                    () => NewRequest(TRIOS_FACILITY, TRIOS_COMMAND),
                    BackendUnavailable,
                    () => RestApiJsonSerializer.Serialize(new TgaSuccessResponse { Success = true }),
                    () => new TgaApiException("TIMEOUT", "Timeout waiting for idle", 408));
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles POST /api/tga/wait-for-test-started requests.
        /// </summary>
        public string WaitForTestStarted(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                const string TRIOS_FACILITY = "TGA_STATUS";
                const string TRIOS_COMMAND = "GET_STATUS";

                // Same arrangement as WaitUntilIdle but using the helper's test-started wait, with
                // a shorter timeout and its own timeout message.
                return ThermalProcedureStateWaitHelper.WaitForTestStarted(
                    context,
                    30, // 30 second timeout for test started
                    () => NewRequest(TRIOS_FACILITY, TRIOS_COMMAND),
                    BackendUnavailable,
                    () => RestApiJsonSerializer.Serialize(new TgaSuccessResponse { Success = true }),
                    () => new TgaApiException("TIMEOUT", "Timeout waiting for test started", 408));
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        #endregion

        #region Errors

        /// <summary>
        /// Handles GET /api/tga/instrument/errors requests.
        /// </summary>
        public string GetInstrumentErrors(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                const string TRIOS_FACILITY = "TGA_ERRORS";
                const string TRIOS_COMMAND = "GET_INSTRUMENT_ERRORS";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // Error listing uses its own facility and command pair; the reply's error list is
                // read from InfoEx rather than from the request's error fields.
                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // An item appears in the output only if it is a Dictionary<string, object>;
                // HasErrors is also forced true whenever at least one item was mapped.
                var errorsData = MapErrorsFromInfoEx(request.InfoEx);
                var response = new TgaInstrumentErrorsResponse
                {
                    Success = true,
                    Data = errorsData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Reads the instrument control panel signals. The mapping to the response shape is done by
        /// ControlPanelSignalsInfoExMapper rather than by a helper in this class.
        /// </summary>
        public string GetControlPanelSignals(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                const string triosFacility = "CONTROL_PANEL_SIGNALS";
                const string triosCommand = "GET_SIGNALS";
                var request = NewRequest(triosFacility, triosCommand);
                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);
                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // The external mapper receives InfoEx as it came back from the backend, after
                // ThrowIfRequestError has ruled out an error code.
                var signalsData = ControlPanelSignalsInfoExMapper.Map(request.InfoEx);
                var response = new ControlPanelSignalsResponse
                {
                    Success = true,
                    Data = signalsData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        #endregion

        #region Furnace Operations

        /// <summary>
        /// Handles GET /api/tga/furnace/status requests.
        /// </summary>
        public string GetFurnaceStatus(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                const string TRIOS_FACILITY = "PCU";
                const string TRIOS_COMMAND = "FURNACE_CONTROL";

                // Furnace status, open and close all share the PCU facility with the
                // FURNACE_CONTROL command; the Info entry set next decides which of them the
                // backend performs.
                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // FURNACE_QUERY=STATUS marks this as a read; OpenFurnace and CloseFurnace instead
                // set FURNACE_POSITION, so mixing the two keys up would move the furnace when a
                // status read was meant.
                request.Info["FURNACE_QUERY"] = "STATUS";
                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // Defaults when keys are missing are IsOpen false, IsMoving false and MotionState
                // "closed".
                var furnaceStatus = MapFurnaceStatusFromInfoEx(request.InfoEx);
                var response = new TgaFurnaceStatusResponse
                {
                    Success = true,
                    Data = furnaceStatus
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles POST /api/tga/furnace/open requests.
        /// Returns 202 plus a "motion started" message and statusPollEndpoint; clients must poll furnace/status and not assume
        /// completion until isMoving is false and the open/closed state matches the requested operation.
        /// </summary>
        public string OpenFurnace(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                const string TRIOS_FACILITY = "PCU";
                const string TRIOS_COMMAND = "FURNACE_CONTROL";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // FURNACE_POSITION goes into Info, the string-valued dictionary, while the async
                // flag below goes into InfoEx as a boxed bool.
                request.Info["FURNACE_POSITION"] = "OPEN";
                // Marks the motion as asynchronous; this handler does not wait for the motion to
                // finish and instead answers 202 with the furnace polling hint.
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;
                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                // Backend error codes are checked first, so a code such as FURNACE_IN_MOTION
                // becomes a 409 before the SUCCESS flag is examined.
                ThrowIfRequestError(request);
                // Throws a 500 only when InfoEx holds SUCCESS=false and does not hold
                // STARTED=false. There is no no-op step here, so a reply with STARTED=false still
                // falls through to the 202 answer.
                ThrowIfTgaMotionCommandFailed(request);

                // The context can be null; the status code is then simply not recorded, but the
                // same JSON body is still returned.
                if (context != null)
                {
                    context.ResponseStatusCode = 202;
                }

                var response = new TgaSuccessResponse
                {
                    Success = true,
                    Data = TgaFurnaceMotionAccepted
                };
                // Data is the shared furnace hint, which tells the client to poll furnace/status
                // until isMoving is false and the open or closed state matches.
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles POST /api/tga/furnace/close requests.
        /// Same accepted-motion semantics as open.
        /// </summary>
        public string CloseFurnace(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                const string TRIOS_FACILITY = "PCU";
                const string TRIOS_COMMAND = "FURNACE_CONTROL";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // Identical to OpenFurnace apart from the CLOSE value, including the async flag,
                // the motion failure check and the 202 reply.
                request.Info["FURNACE_POSITION"] = "CLOSE";
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;
                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);
                ThrowIfTgaMotionCommandFailed(request);

                if (context != null)
                {
                    context.ResponseStatusCode = 202;
                }

                var response = new TgaSuccessResponse
                {
                    Success = true,
                    Data = TgaFurnaceMotionAccepted
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles POST /api/tga/furnace/wait-for-open requests.
        /// </summary>
        public string WaitForFurnaceOpen(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                // The timeout query value is in seconds and defaults to 60. A zero or negative
                // value is also replaced by 60, so ?timeout=0 waits 60 seconds rather than failing
                // at once.
                int timeoutSeconds = QueryStringHelper.ParseQueryInt(context, "timeout", 60);
                if (timeoutSeconds <= 0)
                    timeoutSeconds = 60;

                // Poll until furnace is open
                var startTime = DateTime.UtcNow;
                // The deadline is fixed once, in UTC, before polling starts; time spent in each
                // backend call counts against it.
                var timeout = startTime.AddSeconds(timeoutSeconds);

                // The loop exits only by returning or throwing. With a 60-second timeout and the
                // 500 ms pause, it issues roughly 120 status requests if each one answers
                // instantly.
                while (true)
                {
                    const string TRIOS_FACILITY = "PCU";
                    const string TRIOS_COMMAND = "FURNACE_CONTROL";

                    var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                    request.Info["FURNACE_QUERY"] = "STATUS";
                    // A fresh request is built on every pass, so InfoEx from an earlier poll can
                    // never satisfy the open check.
                    var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                    if (!completed)
                    {
                        return BackendUnavailable(context);
                    }

                    // A backend error code during polling stops the wait at once with that code's
                    // status instead of retrying.
                    ThrowIfRequestError(request);

                    // Check if furnace is open
                    if (request.InfoEx != null && request.InfoEx.TryGetValue("IsOpen", out object isOpen) && SafeToBool(isOpen, false))
                    {
                        // Reached only when IsOpen converts to true through SafeToBool, which
                        // accepts a boxed true or a string such as "True"; a missing key counts as
                        // not open.
                        var response = new TgaSuccessResponse { Success = true };
                        return RestApiJsonSerializer.Serialize(response);
                    }

                    // The deadline is checked after the state check, so an open state seen on the
                    // poll that crosses the deadline still returns success.
                    if (DateTime.UtcNow >= timeout)
                    {
                        // ThrowTga always throws, so this 408 TIMEOUT is caught by the handler's
                        // catch and written by HandleTgaError.
                        ThrowTga("TIMEOUT", "Timeout waiting for furnace open", 408);
                    }

                    // Thread.Sleep blocks the calling thread for 500 ms between polls for the
                    // whole length of the wait.
                    System.Threading.Thread.Sleep(500);
                }
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles POST /api/tga/furnace/wait-for-closed requests.
        /// </summary>
        public string WaitForFurnaceClosed(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                // Same timeout rule as WaitForFurnaceOpen: seconds, default 60, and values of zero
                // or less replaced by 60.
                int timeoutSeconds = QueryStringHelper.ParseQueryInt(context, "timeout", 60);
                if (timeoutSeconds <= 0)
                    timeoutSeconds = 60;

                // Poll until furnace is closed
                var startTime = DateTime.UtcNow;
                var timeout = startTime.AddSeconds(timeoutSeconds);

                while (true)
                {
                    const string TRIOS_FACILITY = "PCU";
                    const string TRIOS_COMMAND = "FURNACE_CONTROL";

                    // Uses the same status query as GetFurnaceStatus; only the condition tested on
                    // the reply differs from WaitForFurnaceOpen.
                    var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                    request.Info["FURNACE_QUERY"] = "STATUS";
                    var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                    if (!completed)
                    {
                        return BackendUnavailable(context);
                    }

                    ThrowIfRequestError(request);

                    // Check if furnace is closed
                    if (!(request.InfoEx != null && request.InfoEx.TryGetValue("IsOpen", out object isOpen) && SafeToBool(isOpen, false)))
                    {
                        // Closed is the negation of "IsOpen present and true", so a null InfoEx, a
                        // missing IsOpen key or an unparseable value all count as closed and
                        // return success on the first poll.
                        var response = new TgaSuccessResponse { Success = true };
                        return RestApiJsonSerializer.Serialize(response);
                    }

                    // As in the open wait, the deadline is tested only after the state check, so
                    // at least one status poll always happens.
                    if (DateTime.UtcNow >= timeout)
                    {
                        ThrowTga("TIMEOUT", "Timeout waiting for furnace closed", 408);
                    }

                    System.Threading.Thread.Sleep(500);
                }
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        #endregion

        #region Queue Operations

        /// <summary>
        /// Handles GET /api/tga/queue/validate requests.
        /// </summary>
        public string ValidateQueue(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                // Resolved before the backend call, so an invalid queue type is rejected with 400
                // without contacting the instrument; the default is "running".
                var queueType = GetEffectiveQueueType(context);

                const string TRIOS_FACILITY = "TGA_QUEUE";
                const string TRIOS_COMMAND = "VALIDATE_QUEUE";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // QueueType travels in Info, the string dictionary, while queue commands that
                // carry ids or positions put those in InfoEx.
                request.Info["QueueType"] = queueType;
                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // A null InfoEx maps to Valid=true with an empty invalid list; otherwise Valid
                // defaults to true only when the key is missing.
                var validationData = MapQueueValidationFromInfoEx(request.InfoEx);
                var response = new TgaQueueValidationResponse
                {
                    Success = true,
                    Data = validationData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles GET /api/tga/queue/experiments requests.
        /// </summary>
        public string ListQueueExperiments(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                var queueType = GetEffectiveQueueType(context);

                const string TRIOS_FACILITY = "TGA_QUEUE";
                const string TRIOS_COMMAND = "LIST_EXPERIMENTS";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                request.Info["QueueType"] = queueType;
                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // The full queue is mapped first; the optional index filter below then picks one
                // item out of the mapped list.
                var queueData = MapRunningQueueFromInfoEx(request.InfoEx);

                // Optional 1-based queue position from the index parameter
                var indexQ = QueryStringHelper.TryGetQueryParameter(context, "index");
                // A missing or empty index returns the whole queue; any other value must parse as
                // an integer of at least 1.
                if (!string.IsNullOrEmpty(indexQ))
                {
                    // For example index=0 or index=abc both give 400 INVALID_PARAMETER.
                    if (!int.TryParse(indexQ, out var oneBased) || oneBased < 1)
                    {
                        ThrowTga("INVALID_PARAMETER", "index must be a 1-based queue position (integer >= 1)", 400);
                    }

                    // With three experiments, index=4 gives 404; a null Experiments list also
                    // gives 404 for any valid index.
                    if (queueData.Experiments == null || oneBased > queueData.Experiments.Count)
                    {
                        ThrowTga("EXPERIMENT_NOT_FOUND", "No experiment at the requested queue position", 404);
                    }

                    // Converts the 1-based query value to a list index: index=2 reads
                    // Experiments[1].
                    var one = queueData.Experiments[oneBased - 1];
                    // A new data object is built rather than editing the mapped one. IsRunning and
                    // CurrentExperimentIndex are copied from the full queue, so
                    // currentExperimentIndex still refers to a position in the whole queue, while
                    // Count is set to 1.
                    queueData = new TgaRunningQueueData
                    {
                        Experiments = new List<TgaQueuedExperimentItem> { one },
                        IsRunning = queueData.IsRunning,
                        CurrentExperimentIndex = queueData.CurrentExperimentIndex,
                        Count = 1
                    };
                }

                var response = new TgaRunningQueueResponse
                {
                    Success = true,
                    Data = queueData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles GET /api/tga/queue/status requests.
        /// </summary>
        public string GetQueueStatus(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                const string TRIOS_FACILITY = "TGA_QUEUE";
                const string TRIOS_COMMAND = "GET_STATUS";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // Queue type resolution happens inline here; an invalid value still throws before
                // the request is sent because the initializer runs first.
                request.Info["QueueType"] = GetEffectiveQueueType(context);
                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // Count and the timing values are taken from InfoEx as reported, not computed from
                // any list.
                var queueStatusData = MapQueueStatusFromInfoEx(request.InfoEx);
                var response = new TgaQueueStatusResponse
                {
                    Success = true,
                    Data = queueStatusData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Request body for add-from-sequence. Each setting accepts two JSON names, and the handler
        /// prefers the first name of each pair when both are present.
        /// </summary>
        private class TgaFromSequenceBody
        {
            [JsonProperty("sequenceFilePath")]
            public string SequenceFilePath { get; set; }

            [JsonProperty("sequencePath")]
            public string SequencePath { get; set; }

            /// <summary>
            /// 1-based insert position; insertAtPosition wins over position when both are sent.
            /// </summary>
            [JsonProperty("insertAtPosition")]
            public int? InsertAtPosition { get; set; }

            [JsonProperty("position")]
            public int? Position { get; set; }

            [JsonProperty("queueType")]
            public string QueueType { get; set; }
        }

        /// <summary>
        /// Handles POST /api/tga/queue/add-from-sequence requests.
        /// </summary>
        public string AddFromSequenceToQueue(RequestContext context, string body)
        {
            try
            {
                ValidateTgaInstrument(context);

                // A blank body yields null here, which then fails the required sequence path check
                // below with 400; malformed JSON yields 400 from DeserializeBody.
                var request = DeserializeBody<TgaFromSequenceBody>(body);
                // sequenceFilePath takes precedence; sequencePath is used only when the first is
                // null. An empty sequenceFilePath is not null, so it does not fall back and is
                // rejected.
                var sequenceId = request?.SequenceFilePath ?? request?.SequencePath;
                var position = request?.InsertAtPosition ?? request?.Position;

                if (string.IsNullOrEmpty(sequenceId))
                {
                    ThrowTga("INVALID_PARAMETER", "sequenceFilePath is required", 400);
                }

                const string TRIOS_FACILITY = "TGA_QUEUE";
                const string TRIOS_COMMAND = "LOAD_SEQUENCE";

                var requestObj = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // The body's queueType is passed to the resolver as a fallback or default; how it
                // ranks against the query string is decided by ThermalRestQueueTypeHelper.
                requestObj.Info["QueueType"] = GetEffectiveQueueType(context, request?.QueueType);
                // SequenceId goes into InfoEx, alongside the converted insert position.
                requestObj.InfoEx["SequenceId"] = sequenceId;
                // Converts the 1-based API position to the internal one: 1 becomes 0, 3 becomes 2,
                // and a missing, zero or negative value becomes -1.
                requestObj.InfoEx["Position"] = ApiOneBasedQueuePositionToInternalAdd(position);

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(requestObj);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(requestObj);

                // No data from InfoEx is mapped here; success only means the backend raised no
                // ErrorCode.
                var response = new TgaSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Validates one experiment definition without adding it to the queue. The body may be the
        /// definition itself or a newExperiments wrapper holding exactly one item.
        /// </summary>
        public string ValidateExperimentDefinition(RequestContext context, string body)
        {
            try
            {
                ValidateTgaInstrument(context);

                // Null covers a blank body, non-object JSON, a newExperiments array whose length
                // is not 1, a parse exception, or a parser result with no items.
                var definitionItem = ParseSingleNewExperimentDefinition(body);
                if (definitionItem == null)
                {
                    ThrowTga(
                        "INVALID_PARAMETER",
                        "Request body must be a valid TGA experiment definition (sampleInfo, procedure)",
                        400);
                }

                const string TRIOS_FACILITY = "TGA_QUEUE";
                const string TRIOS_COMMAND = "VALIDATE_EXPERIMENT_DEFINITION";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // The queue type is read from the raw body by the helper and then resolved like
                // any other body value, with "running" as the final default.
                request.Info["QueueType"] = GetEffectiveQueueType(
                    context,
                    ThermalRestQueueTypeHelper.TryReadFromJsonBody(body));
                // The parsed dictionary, not the raw JSON, is what the backend receives.
                request.InfoEx["DefinitionItem"] = definitionItem;

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);
                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // Shares the mapper with ValidateQueuedExperiment; missing Errors or Warnings
                // become empty lists and a missing Valid flag becomes true.
                var validationData = MapExperimentValidationFromInfoEx(request.InfoEx);

                var response = new TgaExperimentValidationResponse
                {
                    Success = true,
                    Data = validationData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Adds one or more experiment definitions to a queue. Parsing is done by
        /// ThermalNewExperimentsBodyParser and the backend reports the ids it created.
        /// </summary>
        public string AddNewExperimentsToQueue(RequestContext context, string body)
        {
            try
            {
                ValidateTgaInstrument(context);

                var newExperiments = ParseNewExperimentsBody(body);
                // Only a null result is rejected here; what counts as null, such as an empty
                // array, is decided by the parser.
                if (newExperiments == null)
                {
                    ThrowTga("INVALID_PARAMETER", "Request body must be JSON with a 'newExperiments' array (min 1 item)", 400);
                }

                const string TRIOS_FACILITY = "TGA_QUEUE";
                const string TRIOS_COMMAND = "ADD_NEW_EXPERIMENTS";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                request.Info["QueueType"] = GetEffectiveQueueType(
                    context,
                    ThermalRestQueueTypeHelper.TryReadFromJsonBody(body));
                // The whole parsed list is sent in one request, so the backend receives all new
                // experiments together.
                request.InfoEx["NewExperiments"] = newExperiments;

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // Only non-empty ids are kept, and Count is the number of ids kept.
                var addData = MapAddToQueueFromInfoEx(request.InfoEx);

                var response = new TgaAddToRunningQueueResponse
                {
                    Success = true,
                    Data = addData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Adds an existing open-project experiment to the queue (PathFile copy).
        /// </summary>
        public string CopyExperimentToQueue(RequestContext context, string body)
        {
            try
            {
                ValidateTgaInstrument(context);

                // Malformed JSON gives 400; a blank body gives null and is caught by the
                // experimentId check.
                var addRequest = DeserializeBody<ThermalQueueCopyRequest>(body);
                // Whitespace-only ids are rejected as well as missing ones, since the id is
                // trimmed before it is sent.
                if (string.IsNullOrWhiteSpace(addRequest?.ExperimentId))
                {
                    ThrowTga("INVALID_PARAMETER", "experimentId is required", 400);
                }

                const string TRIOS_FACILITY = "TGA_QUEUE";
                const string TRIOS_COMMAND = "ADD_EXPERIMENT";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                request.Info["QueueType"] = GetEffectiveQueueType(context, addRequest?.QueueType);
                // Trimmed, so " exp1 " and "exp1" name the same experiment to the backend.
                request.InfoEx["ExperimentId"] = addRequest.ExperimentId.Trim();
                // Same 1-based to 0-based conversion as add-from-sequence, with -1 when no valid
                // position is given.
                request.InfoEx["Position"] = ApiOneBasedQueuePositionToInternalAdd(addRequest?.Position);

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);
                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                var addData = MapAddToQueueFromInfoEx(request.InfoEx);
                var response = new TgaAddToRunningQueueResponse
                {
                    Success = true,
                    Data = addData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Thin wrapper so the single-definition path and the list path go through the same parser.
        /// </summary>
        private static List<Dictionary<string, object>> ParseNewExperimentsBody(string body)
        {
            return ThermalNewExperimentsBodyParser.ParseNewExperimentsArray(body);
        }

        /// <summary>
        /// Normalises a body holding one definition into the wrapper shape the list parser expects,
        /// then returns its first result. Any failure returns null and the caller answers 400.
        /// </summary>
        private static Dictionary<string, object> ParseSingleNewExperimentDefinition(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return null;
            }

            try
            {
                // Keys are normalised by the serializer helper; JSON that is not an object, such
                // as an array or a number, returns null.
                if (!(RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) is Newtonsoft.Json.Linq.JObject root))
                {
                    return null;
                }

                var definitionObj = root;
                // Only a JArray value under newExperiments switches to the inner item; otherwise
                // the root object itself is taken as the definition.
                if (root["newExperiments"] is Newtonsoft.Json.Linq.JArray exps)
                {
                    // A wrapper with zero or several items is rejected, since this endpoint
                    // validates exactly one definition.
                    if (exps.Count != 1)
                    {
                        return null;
                    }

                    if (!(exps[0] is Newtonsoft.Json.Linq.JObject first))
                    {
                        return null;
                    }

                    definitionObj = first;
                }

                // Rewraps the chosen object as a one-item newExperiments array so it can be handed
                // to the same parser as AddNewExperimentsToQueue.
                var wrapped = new Newtonsoft.Json.Linq.JObject
                {
                    ["newExperiments"] = new Newtonsoft.Json.Linq.JArray { definitionObj }
                };

                // The JObject is turned back into compact JSON text because the list parser takes
                // a string.
                var list = ParseNewExperimentsBody(wrapped.ToString(Newtonsoft.Json.Formatting.None));
                return list != null && list.Count > 0 ? list[0] : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Handles GET /api/tga/queue/experiments/{experimentId} requests.
        /// </summary>
        public string GetExperimentDetails(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                // Read from context.Properties under the RouteParam_ prefix; a missing or
                // non-string value gives null and a 400.
                string experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                {
                    ThrowTga("INVALID_PARAMETER", "experimentId is required", 400);
                }

                const string TRIOS_FACILITY = "TGA_QUEUE";
                const string TRIOS_COMMAND = "GET_EXPERIMENT_DETAILS";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // No QueueType is set here, unlike the list and validate-queue handlers; the
                // lookup is by experiment id only.
                request.InfoEx["ExperimentId"] = experimentId;

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // The backend's Data value is returned untouched whatever its type; without it,
                // the reply holds an anonymous object that only echoes the experiment id.
                var detailData = request.InfoEx != null && request.InfoEx.ContainsKey("Data")
                    ? request.InfoEx["Data"]
                    : new { experimentId };

                var response = new TgaExperimentDetailResponse
                {
                    Success = true,
                    Data = detailData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles DELETE /api/tga/queue/experiments/{experimentId} requests.
        /// </summary>
        public string RemoveExperimentFromQueue(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                string experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                {
                    ThrowTga("INVALID_PARAMETER", "experimentId is required", 400);
                }

                const string TRIOS_FACILITY = "TGA_QUEUE";
                const string TRIOS_COMMAND = "REMOVE_EXPERIMENT";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // Only the id is sent; success means the backend raised no ErrorCode.
                request.InfoEx["ExperimentId"] = experimentId;

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                var response = new TgaSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles PATCH /api/tga/queue/experiments/{experimentId} requests.
        /// </summary>
        public string ModifyExperimentInQueue(RequestContext context, string body)
        {
            try
            {
                ValidateTgaInstrument(context);

                string experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                {
                    ThrowTga("INVALID_PARAMETER", "experimentId is required", 400);
                }

                // Returns an empty dictionary for a blank body or non-object JSON and null only
                // when parsing threw.
                var modifyRequest = ParseModifyExperimentBody(body);
                // Only a parse failure on a non-blank body is rejected; a blank body or an object
                // without recognised fields passes with an empty payload.
                if (modifyRequest == null && !string.IsNullOrWhiteSpace(body))
                {
                    ThrowTga("INVALID_PARAMETER", "Invalid JSON body for PATCH", 400);
                }

                const string TRIOS_FACILITY = "TGA_QUEUE";
                const string TRIOS_COMMAND = "MODIFY_EXPERIMENT";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                request.InfoEx["ExperimentId"] = experimentId;
                // The null fallback keeps ModifyPayload non-null and case-insensitive, matching
                // what the parser builds.
                request.InfoEx["ModifyPayload"] = modifyRequest ?? new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                var response = new TgaSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Extracts the editable sample fields from a PATCH body. Only sampleName, operator and
        /// project under sampleInfo are copied; every other field, including procedure data, is
        /// dropped.
        /// </summary>
        private static Dictionary<string, object> ParseModifyExperimentBody(string body)
        {
            // Case-insensitive keys let the backend look up "SampleName" or "sampleName" alike.
            var result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(body))
            {
                return result;
            }

            try
            {
                // A non-object body returns the empty dictionary rather than null, so the caller
                // treats it as an empty change, not as invalid JSON.
                if (!(RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) is Newtonsoft.Json.Linq.JObject root))
                {
                    return result;
                }

                // When sampleInfo is missing or not an object the result stays empty.
                if (root["sampleInfo"] is Newtonsoft.Json.Linq.JObject sampleInfo)
                {
                    // A field is copied only when the key is present, so omitted fields are not
                    // sent and leave the queued value to the backend.
                    if (sampleInfo["sampleName"] is not null)
                        result["sampleName"] = sampleInfo["sampleName"]?.ToString();
                    if (sampleInfo["operator"] is not null)
                        result["operator"] = sampleInfo["operator"]?.ToString();
                    if (sampleInfo["project"] is not null)
                        result["project"] = sampleInfo["project"]?.ToString();
                }

                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Request body for moving a queued experiment; newPosition takes precedence over position.
        /// </summary>
        private class TgaMoveExperimentBody
        {
            [JsonProperty("newPosition")]
            public int? NewPosition { get; set; }

            [JsonProperty("position")]
            public int? Position { get; set; }

            [JsonProperty("queueType")]
            public string QueueType { get; set; }
        }

        /// <summary>
        /// Handles POST /api/tga/queue/experiments/{experimentId}/move requests.
        /// </summary>
        public string MoveExperimentInQueue(RequestContext context, string body)
        {
            try
            {
                ValidateTgaInstrument(context);

                string experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                {
                    ThrowTga("INVALID_PARAMETER", "experimentId is required", 400);
                }

                // A blank body gives null, which leaves newPosition without a value and produces
                // the 400 below.
                var move = DeserializeBody<TgaMoveExperimentBody>(body);

                const string TRIOS_FACILITY = "TGA_QUEUE";
                const string TRIOS_COMMAND = "MOVE_EXPERIMENT";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // The queue type is resolved before the position is validated, so an invalid
                // queueType is reported ahead of a missing position.
                request.Info["QueueType"] = GetEffectiveQueueType(context, move?.QueueType);
                request.InfoEx["ExperimentId"] = experimentId;

                // For example {"newPosition":2,"position":5} uses 2, and {"position":5} uses 5.
                var newPosition = move?.NewPosition ?? move?.Position;
                if (!newPosition.HasValue)
                {
                    ThrowTga("INVALID_PARAMETER", "newPosition is required (1-based queue position)", 400);
                }

                // Zero and negative values are rejected; no upper bound is checked in this
                // handler.
                if (newPosition.Value < 1)
                {
                    ThrowTga("INVALID_PARAMETER", "newPosition must be >= 1 (1-based)", 400);
                }

                // Converts to the internal 0-based index: 1 becomes 0 and 4 becomes 3.
                request.InfoEx["NewPosition"] = newPosition.Value - 1;

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                var response = new TgaSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles POST /api/tga/queue/experiments/{experimentId}/validate requests.
        /// </summary>
        public string ValidateQueuedExperiment(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                string experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                {
                    ThrowTga("INVALID_PARAMETER", "experimentId is required", 400);
                }

                const string TRIOS_FACILITY = "TGA_QUEUE";
                const string TRIOS_COMMAND = "VALIDATE_QUEUED_EXPERIMENT";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // Validates an experiment already in the queue by id; no definition body is read.
                request.InfoEx["ExperimentId"] = experimentId;

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // Uses the same mapping as ValidateExperimentDefinition, so both endpoints return
                // the same validation shape.
                var validationData = MapExperimentValidationFromInfoEx(request.InfoEx);

                var response = new TgaExperimentValidationResponse
                {
                    Success = true,
                    Data = validationData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        #endregion

        #region Autosampler Operations

        /// <summary>
        /// Handles GET /api/tga/autosampler/status requests.
        /// </summary>
        public string GetAutosamplerStatus(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                // The facility name uses mixed case, unlike the upper-case TGA_* facilities, and
                // must be sent exactly as written.
                const string TRIOS_FACILITY = "AutoSampler";
                const string TRIOS_COMMAND = "GET_AUTOSAMPLER_STATUS";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // ArmPosition defaults to "Unknown" and IsMoving to false when the keys are
                // missing.
                var autosamplerData = MapAutosamplerStatusFromInfoEx(request.InfoEx);
                
                var response = new TgaAutosamplerStatusResponse
                {
                    Success = true,
                    Data = autosamplerData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Request body for loading a pan; both properties name the same tray position.
        /// </summary>
        private class TgaAutosamplerPanBody
        {
            [JsonProperty("panNumber")]
            public int? PanNumber { get; set; }

            [JsonProperty("trayPosition")]
            public int? TrayPosition { get; set; }
        }

        /// <summary>
        /// Handles POST /api/tga/autosampler/load-pan requests.
        /// The tray position is taken from <c>panNumber</c>, falling back to <c>trayPosition</c>.
        /// </summary>
        public string LoadSamplePan(RequestContext context, string body)
        {
            try
            {
                ValidateTgaInstrument(context);

                var panRequest = DeserializeBody<TgaAutosamplerPanBody>(body);
                // panNumber wins, then trayPosition, then 0. For example {"trayPosition":5} sends
                // 5, and a blank body sends 0 without any check.
                var trayPosition = panRequest?.PanNumber ?? panRequest?.TrayPosition ?? 0;

                const string TRIOS_FACILITY = "AutoSampler";
                const string TRIOS_COMMAND = "LOAD_SAMPLE_PAN";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // Stored as a boxed int in InfoEx under PAN_NUMBER.
                request.InfoEx["PAN_NUMBER"] = trayPosition;
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // Checked before the motion failure test: an explicit STARTED=false means no
                // motion was issued, so the reply is 200 with no polling hint, even if SUCCESS is
                // false.
                if (TryConsumeTgaNoOpMotion(request, context))
                {
                    var response = new TgaSuccessResponse { Success = true };
                    return RestApiJsonSerializer.Serialize(response);
                }

                // Reached only when STARTED was not an explicit false; SUCCESS=false then gives a
                // 500.
                ThrowIfTgaMotionCommandFailed(request);

                // Motion was started, so 202 plus the autosampler hint tells the client to poll
                // rather than assume the pan is loaded.
                if (context != null)
                {
                    context.ResponseStatusCode = 202;
                }

                var asyncResponse = new TgaSuccessResponse
                {
                    Success = true,
                    Data = TgaAutosamplerMotionAccepted
                };
                return RestApiJsonSerializer.Serialize(asyncResponse);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles POST /api/tga/autosampler/unload-pan requests.
        /// </summary>
        public string UnloadSamplePan(RequestContext context, string body)
        {
            try
            {
                ValidateTgaInstrument(context);

                const string TRIOS_FACILITY = "AutoSampler";
                const string TRIOS_COMMAND = "UNLOAD_SAMPLE_PAN";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // Unload takes no position; only the async flag is sent.
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // Same no-op handling as LoadSamplePan: STARTED=false returns 200 and skips both
                // the failure check and the 202.
                if (TryConsumeTgaNoOpMotion(request, context))
                {
                    var response = new TgaSuccessResponse { Success = true };
                    return RestApiJsonSerializer.Serialize(response);
                }

                ThrowIfTgaMotionCommandFailed(request);

                if (context != null)
                {
                    context.ResponseStatusCode = 202;
                }

                var asyncResponse = new TgaSuccessResponse
                {
                    Success = true,
                    Data = TgaAutosamplerMotionAccepted
                };
                return RestApiJsonSerializer.Serialize(asyncResponse);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles GET /api/tga/autosampler/tare-pans requests.
        /// Returns the list of tare pan locations; empty list when none.
        /// </summary>
        public string GetTarePans(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                // Tare data is served by the Transducer facility rather than AutoSampler, though
                // the route sits under autosampler.
                const string facility = "Transducer";
                const string command = "GET_TARE_PANS";
                var request = NewRequest(facility, command);
                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);
                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // Returns an empty list when PAN_LOCATIONS is missing, null or of an unsupported
                // type, so the reply is an empty list rather than an error.
                List<int> locations = ReadIntListFromInfoEx(request.InfoEx, "PAN_LOCATIONS");
                // Each location becomes one item holding only its tray position.
                var data = new TgaTareListData
                {
                    Pans = locations.Select(p => new TgaTaredPanItem { PanLocation = p }).ToList()
                };

                var response = new TgaTareListResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles POST /api/tga/autosampler/tare-pans (immediate taring with explicit locations).
        /// </summary>
        public string StartTarePans(RequestContext context, string body)
        {
            try
            {
                ValidateTgaInstrument(context);

                // Blank bodies and JSON without panLocations both fail the check below with 400.
                var parsed = DeserializeBody<PanLocationsRequest>(body);
                // The TgaApiException is thrown directly here; the effect is the same as ThrowTga.
                if (parsed?.PanLocations == null || parsed.PanLocations.Count == 0)
                {
                    throw new TgaApiException(
                        "INVALID_PARAMETER",
                        "panLocations must contain at least one tray position.",
                        400);
                }

                const string facility = "Transducer";
                const string command = "START_TARE_PANS";
                var request = NewRequest(facility, command);
                // The parsed list object is put into InfoEx as it is, without copying or range
                // checks.
                request.InfoEx["PAN_LOCATIONS"] = parsed.PanLocations;
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);
                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);
                // Unlike load and unload, there is no no-op step, so a reply with STARTED=false
                // passes this check and still answers 202.
                ThrowIfTgaMotionCommandFailed(request);

                if (context != null)
                {
                    context.ResponseStatusCode = 202;
                }

                var asyncResponse = new TgaSuccessResponse
                {
                    Success = true,
                    Data = TgaAutosamplerMotionAccepted
                };
                return RestApiJsonSerializer.Serialize(asyncResponse);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles GET /api/tga/autosampler/pre-weigh requests.
        /// Returns pre-weigh mass for each pan in the pre-weigh list; empty list when none.
        /// </summary>
        public string GetPreWeighPans(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                const string facility = "Transducer";
                const string command = "GET_PRE_WEIGH_PANS";
                var request = NewRequest(facility, command);
                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);
                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // Rows are read from PREWEIGH_ITEMS; only pan location and mass reach the
                // response.
                List<PreWeighRow> rows = ReadPreWeighRowsFromInfoEx(request.InfoEx);
                // Each row keeps its backend order; missing values appear as location 0 or mass
                // 0.0.
                var data = new TgaPreWeighListData
                {
                    Pans = rows.Select(r => new TgaPreWeighPanItem
                    {
                        PanLocation = r.PanLocation,
                        MassMg = r.MassMg
                    }).ToList()
                };

                var response = new TgaPreWeighListResponse { Success = true, Data = data };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles POST /api/tga/autosampler/pre-weigh (immediate pre-weighing with explicit locations).
        /// </summary>
        public string StartPreWeighPans(RequestContext context, string body)
        {
            try
            {
                ValidateTgaInstrument(context);

                var parsed = DeserializeBody<PanLocationsRequest>(body);
                if (parsed?.PanLocations == null || parsed.PanLocations.Count == 0)
                {
                    throw new TgaApiException(
                        "INVALID_PARAMETER",
                        "panLocations must contain at least one tray position.",
                        400);
                }

                const string facility = "Transducer";
                const string command = "START_PRE_WEIGH_PANS";
                var request = NewRequest(facility, command);
                // Same list handling as StartTarePans, with the pre-weigh command.
                request.InfoEx["PAN_LOCATIONS"] = parsed.PanLocations;
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);
                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);
                ThrowIfTgaMotionCommandFailed(request);

                if (context != null)
                {
                    context.ResponseStatusCode = 202;
                }

                // Uses the pre-weigh hint, which points clients to the pre-weigh list once motion
                // ends.
                var asyncResponse = new TgaSuccessResponse
                {
                    Success = true,
                    Data = TgaPreWeighMotionAccepted
                };
                return RestApiJsonSerializer.Serialize(asyncResponse);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles POST /api/tga/autosampler/reset requests.
        /// </summary>
        public string ResetAutosampler(RequestContext context, string body)
        {
            try
            {
                ValidateTgaInstrument(context);

                const string TRIOS_FACILITY = "AutoSampler";
                const string TRIOS_COMMAND = "RESET_AUTOSAMPLER";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // The body is not read; the reset is sent with only the async flag.
                request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);
                // No no-op step here either, so only SUCCESS=false combined with a STARTED flag
                // that is not false gives 500.
                ThrowIfTgaMotionCommandFailed(request);

                if (context != null)
                {
                    context.ResponseStatusCode = 202;
                }

                var response = new TgaSuccessResponse
                {
                    Success = true,
                    Data = TgaAutosamplerMotionAccepted
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        #endregion

        #region Gas Flow Control

        /// <summary>
        /// Handles GET /api/tga/gas/status requests.
        /// </summary>
        public string GetGasStatus(RequestContext context)
        {
            try
            {
                ValidateTgaInstrument(context);

                const string TRIOS_FACILITY = "TGA_GAS";
                const string TRIOS_COMMAND = "GET_GAS_STATUS";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                // ActiveGas defaults to "Unknown"; the flow rate and gas types stay null when
                // missing.
                var gasStatus = MapGasStatusFromInfoEx(request.InfoEx);
                var response = new TgaGasStatusResponse
                {
                    Success = true,
                    Data = gasStatus
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        /// <summary>
        /// Handles POST /api/tga/gas/select requests.
        /// </summary>
        public string SelectGas(RequestContext context, string body)
        {
            try
            {
                ValidateTgaInstrument(context);

                var gasRequest = DeserializeBody<TgaSelectGasBody>(body);
                // Only presence is checked here; the value itself, for example "Gas1", is passed
                // on and judged by the backend.
                if (string.IsNullOrEmpty(gasRequest?.Gas))
                {
                    ThrowTga("INVALID_PARAMETER", "gas is required (Gas1 or Gas2)", 400);
                }

                const string TRIOS_FACILITY = "TGA_GAS";
                const string TRIOS_COMMAND = "SELECT_GAS";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                // Passed as given, with no case change or trimming.
                request.InfoEx["Gas"] = gasRequest.Gas;

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                var response = new TgaSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        private class TgaSelectGasBody
        {
            [JsonProperty("gas")]
            public string Gas { get; set; }
        }

        /// <summary>
        /// Request body for the flow rate; gas is optional and names which gas the rate applies to.
        /// </summary>
        private class TgaSetFlowRateBody
        {
            [JsonProperty("flowRateMlPerMin")]
            public double? FlowRateMlPerMin { get; set; }

            [JsonProperty("gas")]
            public string Gas { get; set; }
        }

        /// <summary>
        /// Handles POST /api/tga/gas/flow-rate requests.
        /// </summary>
        public string SetGasFlowRate(RequestContext context, string body)
        {
            try
            {
                ValidateTgaInstrument(context);

                var flowRequest = DeserializeBody<TgaSetFlowRateBody>(body);
                // Missing, zero and negative rates all give 400: 0 and -5 are rejected, while 50
                // is sent as 50.0.
                if (flowRequest == null || !flowRequest.FlowRateMlPerMin.HasValue || flowRequest.FlowRateMlPerMin <= 0)
                {
                    ThrowTga("INVALID_PARAMETER", "flowRateMlPerMin is required and must be > 0", 400);
                }

                const string TRIOS_FACILITY = "TGA_GAS";
                const string TRIOS_COMMAND = "SET_GAS_FLOW_RATE";

                var request = NewRequest(TRIOS_FACILITY, TRIOS_COMMAND);
                request.InfoEx["FlowRateMlPerMin"] = flowRequest.FlowRateMlPerMin.Value;
                // The gas key is added only when the property is non-null, so an empty string is
                // still sent while an omitted gas is not.
                if (flowRequest.Gas != null)
                {
                    request.InfoEx["Gas"] = flowRequest.Gas;
                }

                var completed = RequestCenter.RequestCenter.Manager.HandleRequest(request);

                if (!completed)
                {
                    return BackendUnavailable(context);
                }

                ThrowIfRequestError(request);

                var response = new TgaSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (System.Exception ex)
            {
                return HandleTgaError(context, ex);
            }
        }

        #endregion

        #region Common Helper Methods

        /// <summary>
        /// Creates a new Request object with properly initialized Info and InfoEx dictionaries to avoid null reference exceptions.
        /// </summary>
        private static RequestCenter.Request NewRequest(string facility, string command)
        {
            // Handlers write into Info and InfoEx right after creating a request, so both
            // dictionaries must exist. They use the default case-sensitive comparer, so every
            // later key lookup such as "IsOpen" must match the backend's casing exactly.
            return new RequestCenter.Request
            {
                Facility = facility,
                Command = command,
                Info = new Dictionary<string, string>(),
                InfoEx = new Dictionary<string, object>()
            };
        }

        /// <summary>
        /// Gets a route parameter from the request context.
        /// </summary>
        private static string GetRouteParam(RequestContext context, string paramName)
        {
            // For experimentId the key is "RouteParam_experimentId".
            var key = $"RouteParam_{paramName}";
            
            if (context?.Properties == null || !context.Properties.TryGetValue(key, out var value))
                return null;
            
            // A non-string value under the key yields null, which handlers treat like a missing
            // parameter.
            return value as string;
        }

        /// <summary>
        /// Returns a 503 JSON error when the backend handler did not complete.
        /// </summary>
        private string BackendUnavailable(RequestContext context)
        {
            // Sets 503 and returns a fixed error body; the status is skipped when the context is
            // null.
            if (context != null)
                context.ResponseStatusCode = 503;
            return RestApiJsonSerializer.Serialize(new TgaErrorResponse
            {
                Success = false,
                Error = new TgaErrorDetail { Code = "BACKEND_NOT_AVAILABLE", Message = "TGA backend not available" }
            });
        }

        /// <summary>
        /// Shared body reader: a blank body returns null for any class type, and a JsonException
        /// becomes a 400 INVALID_PARAMETER that carries the parser's message. Other exceptions
        /// propagate to the handler's catch.
        /// </summary>
        private static T DeserializeBody<T>(string body) where T : class
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return default;
            }

            try
            {
                return RestApiJsonSerializer.Deserialize<T>(body);
            }
            catch (Newtonsoft.Json.JsonException ex)
            {
                throw new TgaApiException("INVALID_PARAMETER", $"Invalid JSON in request body: {ex.Message}", 400);
            }
        }

        private static void ThrowIfRequestError(RequestCenter.Request request)
        {
            // A missing ErrorCode means the request succeeded.
            if (request.InfoEx == null || !request.InfoEx.ContainsKey("ErrorCode"))
            {
                return;
            }

            // A non-string ErrorCode becomes null through the as cast and is therefore treated as
            // no error.
            var code = request.InfoEx["ErrorCode"] as string;
            if (string.IsNullOrEmpty(code))
            {
                return;
            }

            // Exact, case-sensitive string matching: INSTRUMENT_BUSY gives 409, TIMEOUT 408,
            // INSTRUMENT_OFFLINE 503, and any code not listed, such as "X", falls to 400.
            var statusCode = code == "EXPERIMENT_NOT_FOUND" ? 404 :
                             code == "SEQUENCE_NOT_FOUND" ? 404 :
                             code == "INSTRUMENT_BUSY" ? 409 :
                             code == "AUTOSAMPLER_IN_MOTION" ? 409 :
                             code == "FURNACE_IN_MOTION" ? 409 :
                             code == "OPERATION_IN_PROGRESS" ? 409 :
                             code == "FEATURE_NOT_SUPPORTED" ? 501 :
                             code == "INSTRUMENT_OFFLINE" ? 503 :
                             code == "COMMUNICATION_ERROR" ? 503 :
                             code == "TIMEOUT" ? 408 :
                             400;

            // With no ErrorMessage key the generic text is used; a key present with a null value
            // gives a null message.
            var message = request.InfoEx.TryGetValue("ErrorMessage", out var msg)
                ? msg?.ToString()
                : "Operation was rejected";

            throw new TgaApiException(code, message, statusCode);
        }

        /// <summary>
        /// Always throws. The compiler does not know this, so code after a call still has to
        /// compile, but at runtime that path never continues.
        /// </summary>
        private static void ThrowTga(string code, string message, int statusCode)
        {
            throw new TgaApiException(code, message, statusCode);
        }

        /// <summary>
        /// An explicit <c>STARTED</c> = false in <c>INFO_EX</c> means no motion was issued.
        /// Maps to HTTP 200 instead of 202 so clients do not poll unnecessarily.
        /// </summary>
        private static bool TryConsumeTgaNoOpMotion(RequestCenter.Request request, RequestContext context)
        {
            if (request.InfoEx == null)
            {
                return false;
            }

            // Only a boxed bool false counts as a no-op: a missing key, true, or the string
            // "false" all leave noFlag false.
            bool noFlag;
            var hasStarted = request.InfoEx.TryGetValue("STARTED", out var startedObj);
            if (!hasStarted)
            {
                noFlag = false;
            }
            else if (startedObj is bool sb)
            {
                noFlag = !sb;
            }
            else
            {
                noFlag = false;
            }

            if (!noFlag)
            {
                return false;
            }

            // A no-op answers 200 rather than 202 so that callers do not start polling for motion
            // that never began.
            if (context != null)
            {
                context.ResponseStatusCode = 200;
            }

            return true;
        }

        private static void ThrowIfTgaMotionCommandFailed(RequestCenter.Request request)
        {
            // When SUCCESS is missing or is not a bool, nothing is checked and the motion counts
            // as accepted.
            if (request.InfoEx == null || !request.InfoEx.TryGetValue("SUCCESS", out var s) || s is not bool success)
            {
                return;
            }

            if (success)
            {
                return;
            }

            // SUCCESS=false with STARTED=false is not an error here, matching the no-op rule. For
            // example SUCCESS=false with STARTED=true, or with no STARTED key, gives 500.
            if (request.InfoEx.TryGetValue("STARTED", out var st) && st is bool started && !started)
            {
                return;
            }

            throw new TgaApiException("INTERNAL_ERROR", "The instrument rejected the motion command", 500);
        }

        /// <summary>
        /// Confirms a TGA instrument is available before dispatching queue/autosampler/gas work.
        /// </summary>
        private void ValidateTgaInstrument(RequestContext context)
        {
            // The instrument comes from the application object through IHasInstrument; an
            // application that does not implement it is treated like one with no instrument.
            var hasInstrument = MainApp.App as IHasInstrument;
            if (hasInstrument?.Instrument == null)
            {
                // Reported as INSTRUMENT_OFFLINE with 500, whereas the same code from the backend
                // maps to 503 in ThrowIfRequestError.
                ThrowTga("INSTRUMENT_OFFLINE", "No instrument available", 500);
            }

            var instrumentType = hasInstrument.Instrument.InstrumentType.ToString();
            // Case-insensitive substring test on the instrument type's name, so any type name
            // containing "tga" passes.
            if (instrumentType.IndexOf("TGA", System.StringComparison.OrdinalIgnoreCase) < 0)
            {
                ThrowTga("FEATURE_NOT_SUPPORTED", $"TGA endpoints require a TGA instrument. Current: {instrumentType}", 400);
            }
        }

        /// <summary>
        /// Resolves the queue type from query/body via <see cref="ThermalRestQueueTypeHelper"/>.
        /// Invalid input maps to HTTP 400.
        /// </summary>
        private string GetEffectiveQueueType(RequestContext context, string bodyOrDefaultQueueType = null)
        {
            try
            {
                // "running" is the last default after the query and body values; the helper
                // signals bad input with an ArgumentException.
                return ThermalRestQueueTypeHelper.Resolve(context, bodyOrDefaultQueueType, "running");
            }
            catch (ArgumentException ex)
            {
                // Converts the helper's ArgumentException into a 400 whose message is the helper's
                // own.
                ThrowTga("INVALID_PARAMETER", ex.Message, 400);
                throw;
            }
        }

        /// <summary>
        /// Handles exceptions by creating appropriate error responses.
        /// </summary>
        private string HandleTgaError(RequestContext context, System.Exception ex)
        {
            // Known API errors keep their own code, message and status code.
            if (ex is TgaApiException tgaEx)
            {
                if (context != null)
                    context.ResponseStatusCode = tgaEx.StatusCode;
                
                var error = new TgaErrorResponse
                {
                    Success = false,
                    Error = new TgaErrorDetail { Code = tgaEx.Code, Message = tgaEx.Message }
                };
                return RestApiJsonSerializer.Serialize(error);
            }

            // Log the full exception; only the HTTP body is sanitized.
            RestApiLogger.LogError($"Unexpected exception in TGA handler: {ex.GetType().Name}", ex);

            // ArgumentException, including subclasses such as ArgumentNullException, and
            // JsonException give 400; everything else gives 500 with the INTERNAL_ERROR code.
            int statusCode = ex is System.ArgumentException || ex is Newtonsoft.Json.JsonException ? 400 : 500;
            
            if (context != null)
                context.ResponseStatusCode = statusCode;

            // The message comes from ErrorSanitizer with a generic fallback text, so the client
            // does not receive the raw exception details that were logged.
            var errorResponse = new TgaErrorResponse
            {
                Success = false,
                Error = new TgaErrorDetail 
                { 
                    Code = "INTERNAL_ERROR", 
                    Message = ErrorSanitizer.SanitizeException(ex, "An error occurred processing your request.")
                }
            };
            return RestApiJsonSerializer.Serialize(errorResponse);
        }

        /// <summary>
        /// Map GET_STATUS INFO_EX to public TGA status camelCase shape.
        /// </summary>
        private static TgaInstrumentStatusData MapStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null) return new TgaInstrumentStatusData();
            // A missing or null AutosamplerMotionState becomes "Idle".
            var motionState = SafeToString(infoEx.TryGetValue("AutosamplerMotionState", out var amsObj) ? amsObj : null, "Idle");
            var movingX = infoEx.TryGetValue("LoaderInMotion", out var lOut) ? lOut : null;
            // Loader motion is true if LoaderInMotion is true or the motion state is "Moving" in
            // any casing, so a state of "moving" alone is enough.
            var loaderMoving = SafeToBool(movingX, false) || string.Equals(motionState, "Moving", StringComparison.OrdinalIgnoreCase);
            return new TgaInstrumentStatusData
            {
                ProcedureState = SafeToString(infoEx.TryGetValue("ProcedureState", out var p8) ? p8 : null, "Idle"),
                CurrentTemperature = SafeToDoubleNullable(infoEx.TryGetValue("CurrentTemperature", out var p9) ? p9 : null),
                CurrentWeight = SafeToDoubleNullable(infoEx.TryGetValue("CurrentWeight", out var p10) ? p10 : null),
                AutosamplerMotionState = motionState,
                LoaderInMotion = loaderMoving,
                FurnaceIsMoving = SafeToBool(infoEx.TryGetValue("FurnaceIsMoving", out var p) ? p : null, false),
                IsCalibrationState = SafeToBool(infoEx.TryGetValue("IsCalibrationState", out var a) ? a : null, false),
                InstrumentIsBusy = SafeToBool(infoEx.TryGetValue("InstrumentIsBusy", out var p2) ? p2 : null, false)
            };
        }

        /// <summary>
        /// Map GET_INSTRUMENT_ERRORS INFO_EX failures into a camelCase payload.
        /// </summary>
        private static TgaInstrumentErrorsData MapErrorsFromInfoEx(Dictionary<string, object> infoEx)
        {
            // A null InfoEx gives an explicit empty list and HasErrors=false rather than null
            // fields.
            if (infoEx == null) return new TgaInstrumentErrorsData { HasErrors = false, Errors = new List<TgaInstrumentErrorItem>() };
            
            var hasErrors = SafeToBool(infoEx.TryGetValue("HasErrors", out var x1) ? x1 : null, false);
            
            var errors = new List<TgaInstrumentErrorItem>();
            // A string is also IEnumerable, but its characters are not dictionaries, so a string
            // value yields no items.
            if (infoEx.TryGetValue("Errors", out var value) && value is System.Collections.IEnumerable errorsList)
            {
                foreach (var item in errorsList)
                {
                    if (item is Dictionary<string, object> errorDict)
                    {
                        errors.Add(new TgaInstrumentErrorItem
                        {
                            Code = errorDict.TryGetValue("Code", out var code) ? code?.ToString() : null,
                            Message = errorDict.TryGetValue("Message", out var message) ? message?.ToString() : null,
                            Severity = errorDict.TryGetValue("Severity", out var severity) ? severity?.ToString() : null,
                            Source = errorDict.TryGetValue("Source", out var source) ? source?.ToString() : null
                        });
                    }
                }
            }

            // For example HasErrors=false with two mapped items still reports hasErrors true.
            return new TgaInstrumentErrorsData
            {
                HasErrors = hasErrors || errors.Count > 0,
                Errors = errors
            };
        }

        /// <summary>
        /// Map GET furnace INFO_EX into a camelCase furnace status payload.
        /// </summary>
        private static TgaFurnaceStatusData MapFurnaceStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null) return new TgaFurnaceStatusData();
            
            // Each flag is converted with SafeToBool, so string values such as "True" also work.
            return new TgaFurnaceStatusData
            {
                IsOpen = SafeToBool(infoEx.TryGetValue("IsOpen", out var p2) ? p2 : null, false),
                IsMoving = SafeToBool(infoEx.TryGetValue("IsMoving", out var isMovingObj) ? isMovingObj : null, false),
                MotionState = SafeToString(infoEx.TryGetValue("MotionState", out var msObj) ? msObj : null, "closed")
            };
        }

        /// <summary>
        /// Map GET_AUTOSAMPLER_STATUS INFO_EX into <see cref="TgaAutosamplerStatusData"/>.
        /// </summary>
        private static TgaAutosamplerStatusData MapAutosamplerStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null) return new TgaAutosamplerStatusData();
            
            // A missing InfoEx gives a default object; missing keys give "Unknown" and false.
            return new TgaAutosamplerStatusData
            {
                ArmPosition = SafeToString(infoEx.TryGetValue("ArmPosition", out var p) ? p : null, "Unknown"),
                IsMoving = SafeToBool(infoEx.TryGetValue("IsMoving", out var x11) ? x11 : null, false)
            };
        }

        /// <summary>
        /// Accepts a List&lt;int&gt; or any IEnumerable&lt;object&gt;; any other type, such as
        /// List&lt;long&gt; or an int array, is not matched and gives an empty list.
        /// </summary>
        private static List<int> ReadIntListFromInfoEx(Dictionary<string, object> infoEx, string key)
        {
            var list = new List<int>();
            if (infoEx == null || !infoEx.TryGetValue(key, out var v) || v == null)
            {
                return list;
            }

            // The backend's own list instance is returned, not a copy.
            if (v is List<int> li)
            {
                return li;
            }

            // Needed separately because a List<int> is not an IEnumerable<object>; covariance
            // applies only to reference types.
            if (v is System.Collections.Generic.IEnumerable<object> en)
            {
                foreach (var o in en)
                {
                    if (o != null)
                    {
                        // Boxed ints and longs are taken directly and other items are parsed from
                        // their text, so "7" becomes 7; null and unparseable items are skipped.
                        if (o is int i) list.Add(i);
                        else if (o is long l) list.Add((int)l);
                        else if (int.TryParse(o.ToString(), out var j)) list.Add(j);
                    }
                }
                return list;
            }

            return list;
        }

        /// <summary>
        /// One pre-weigh result as read from the backend.
        /// </summary>
        private struct PreWeighRow
        {
            public int PanLocation;
            public double MassMg;
            public string SensorLocation;
        }

        private static List<PreWeighRow> ReadPreWeighRowsFromInfoEx(Dictionary<string, object> infoEx)
        {
            var list = new List<PreWeighRow>();
            if (infoEx == null || !infoEx.TryGetValue("PREWEIGH_ITEMS", out var v) || v == null) return list;
            // Only an exact List<Dictionary<string, object>> is read; any other shape gives an
            // empty list.
            if (!(v is List<Dictionary<string, object>> items)) return list;

            foreach (var item in items)
            {
                if (item == null) continue;
                
                // The camelCase key is tried first and PascalCase second. For example
                // {"PanLocation": 4} gives 4, and neither key gives 0.
                int panLoc = item.TryGetValue("panLocation", out var pl) 
                    ? SafeToInt(pl, 0) 
                    : (item.TryGetValue("PanLocation", out var pl2) ? SafeToInt(pl2, 0) : 0);
                
                // Mass follows the same key order, with 0.0 when missing or unparseable.
                double mass = item.TryGetValue("massMg", out var m) 
                    ? SafeToDouble(m, 0.0) 
                    : (item.TryGetValue("MassMg", out var m2) ? SafeToDouble(m2, 0.0) : 0.0);
                
                // Sensor location follows the same key order and stays null when neither key is
                // present.
                string sensorLoc = item.TryGetValue("sensorLocation", out var sl) 
                    ? (sl?.ToString()) 
                    : (item.TryGetValue("SensorLocation", out var sl2) ? (sl2?.ToString()) : null);

                list.Add(new PreWeighRow
                {
                    PanLocation = panLoc,
                    MassMg = mass,
                    SensorLocation = sensorLoc
                });
            }

            return list;
        }

        /// <summary>
        /// Map GET_GAS_STATUS INFO_EX to gas status camelCase shape.
        /// </summary>
        private static TgaGasStatusData MapGasStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null) return new TgaGasStatusData();
            
            // The gas type fields default to null rather than "Unknown".
            return new TgaGasStatusData
            {
                ActiveGas = SafeToString(infoEx.TryGetValue("ActiveGas", out var ag) ? ag : null, "Unknown"),
                FlowRateMlPerMin = SafeToDoubleNullable(infoEx.TryGetValue("FlowRateMlPerMin", out var fr) ? fr : null),
                Gas1Type = SafeToString(infoEx.TryGetValue("Gas1Type", out var g1) ? g1 : null, null),
                Gas2Type = SafeToString(infoEx.TryGetValue("Gas2Type", out var g2) ? g2 : null, null)
            };
        }

        /// <summary>
        /// Map queue validation INFO_EX into a camelCase queue validation payload.
        /// </summary>
        private static TgaQueueValidationData MapQueueValidationFromInfoEx(Dictionary<string, object> infoEx)
        {
            // A null InfoEx is reported as valid, with an empty list of invalid experiments.
            if (infoEx == null) return new TgaQueueValidationData { Valid = true, InvalidExperiments = new List<TgaQueuedExperimentValidationResult>() };
            
            // The overall Valid flag defaults to true, while each listed experiment's Valid
            // defaults to false.
            var valid = SafeToBool(infoEx.TryGetValue("Valid", out var v1) ? v1 : null, true);
            
            var invalidExperiments = new List<TgaQueuedExperimentValidationResult>();
            if (infoEx.TryGetValue("InvalidExperiments", out var invalidExps) && invalidExps is System.Collections.IEnumerable exps)
            {
                foreach (var exp in exps)
                {
                    if (exp is Dictionary<string, object> expDict)
                    {
                        invalidExperiments.Add(new TgaQueuedExperimentValidationResult
                        {
                            ExperimentId = expDict.TryGetValue("ExperimentId", out var eid) ? eid?.ToString() : null,
                            Valid = SafeToBool(expDict.TryGetValue("Valid", out var ev) ? ev : null, false),
                            Errors = MapValidationErrors(expDict, "Errors"),
                            Warnings = MapValidationErrors(expDict, "Warnings")
                        });
                    }
                }
            }

            return new TgaQueueValidationData
            {
                Valid = valid,
                InvalidExperiments = invalidExperiments
            };
        }

        /// <summary>
        /// Looks up key in d and maps each dictionary item to Code, Message and Path; a missing key
        /// or non-enumerable value gives an empty list.
        /// </summary>
        private static List<TgaValidationErrorItem> MapValidationErrors(Dictionary<string, object> d, string key)
        {
            var list = new List<TgaValidationErrorItem>();
            if (!d.TryGetValue(key, out var val) || !(val is System.Collections.IEnumerable items))
                return list;
            foreach (var item in items)
            {
                if (item is Dictionary<string, object> errDict)
                {
                    list.Add(new TgaValidationErrorItem
                    {
                        Code = errDict.TryGetValue("Code", out var c) ? c?.ToString() : null,
                        Message = errDict.TryGetValue("Message", out var m) ? m?.ToString() : null,
                        Path = errDict.TryGetValue("Path", out var p) ? p?.ToString() : null
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// Map LIST_EXPERIMENTS INFO_EX into a camelCase running queue payload.
        /// </summary>
        private static TgaRunningQueueData MapRunningQueueFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null) return new TgaRunningQueueData();
            
            // A ready-made typed list is used as it is; otherwise dictionary items are converted
            // one by one.
            var experiments = ConvertToExperimentItems(
                infoEx.TryGetValue("Experiments", out var experimentsObj) ? experimentsObj : null
            );
            
            return new TgaRunningQueueData
            {
                Experiments = experiments,
                IsRunning = SafeToBool(infoEx.TryGetValue("IsRunning", out var p3) ? p3 : null, false),
                CurrentExperimentIndex = InternalCurrentExperimentIndexToApiOneBased(
                    SafeToInt(infoEx.TryGetValue("CurrentExperimentIndex", out var ceiObj) ? ceiObj : null, -1)),
                Count = experiments.Count
            };
        }

        /// <summary>
        /// Map GET_STATUS INFO_EX into the camelCase running queue status payload.
        /// </summary>
        private static TgaQueueStatusData MapQueueStatusFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null) return new TgaQueueStatusData();
            
            // Unlike the running-queue mapper, Count here comes directly from InfoEx with a
            // default of 0.
            return new TgaQueueStatusData
            {
                IsRunning = SafeToBool(infoEx.TryGetValue("IsRunning", out var p3) ? p3 : null, false),
                CurrentExperimentId = infoEx.TryGetValue("CurrentExperimentId", out var ceidObj) ? ceidObj?.ToString() : null,
                CurrentExperimentIndex = InternalCurrentExperimentIndexToApiOneBased(
                    SafeToInt(infoEx.TryGetValue("CurrentExperimentIndex", out var ceiObj) ? ceiObj : null, -1)),
                Count = SafeToInt(infoEx.TryGetValue("Count", out var cntObj) ? cntObj : null, 0),
                RemainingTimeSeconds = SafeToDoubleNullable(infoEx.TryGetValue("RemainingTimeSeconds", out var rtObj) ? rtObj : null),
                RemainingSegmentTimeSeconds = SafeToDoubleNullable(infoEx.TryGetValue("RemainingSegmentTimeSeconds", out var rstObj) ? rstObj : null),
                MethodTimeSeconds = SafeToDoubleNullable(infoEx.TryGetValue("MethodTimeSeconds", out var mtObj) ? mtObj : null),
                CurrentSegment = infoEx.TryGetValue("CurrentSegment", out var segObj) ? segObj?.ToString() : null
            };
        }

        /// <summary>
        /// Internal queue: <c>CurrentExperimentIndex</c> is 0-based for indexing, or <c>-1</c> when idle.
        /// Api: <c>currentExperimentIndex</c> is 1-based for the active item, or <c>0</c> when idle.
        /// </summary>
        private static int InternalCurrentExperimentIndexToApiOneBased(int internalIndex)
        {
            // For example -1 gives 0, 0 gives 1 and 4 gives 5; any negative value gives 0.
            return internalIndex >= 0 ? internalIndex + 1 : 0;
        }

        /// <summary>
        /// API <c>position</c> / <c>insertAtPosition</c> is 1-based (1 = first); internal position is 0-based (0 = first), -1 when not given.
        /// </summary>
        private static int ApiOneBasedQueuePositionToInternalAdd(int? positionOneBased)
        {
            // Zero and negative positions are treated as not given and become -1, the same as
            // null.
            if (!positionOneBased.HasValue || positionOneBased.Value <= 0)
            {
                return -1;
            }

            return positionOneBased.Value - 1;
        }

        /// <summary>
        /// Map experiment validation INFO_EX into validation payload for queue experiment endpoints.
        /// </summary>
        private static TgaExperimentValidationData MapExperimentValidationFromInfoEx(Dictionary<string, object> infoEx)
        {
            // A null InfoEx counts as valid, with empty error and warning lists.
            if (infoEx == null) return new TgaExperimentValidationData { Valid = true, Errors = new List<TgaValidationErrorItem>(), Warnings = new List<TgaValidationErrorItem>() };
            
            var valid = SafeToBool(infoEx.TryGetValue("Valid", out var v) ? v : null, true);
            
            var errors = infoEx.TryGetValue("Errors", out var errorsObj) && errorsObj is System.Collections.IEnumerable errorsEnum
                ? MapValidationErrorsDict(errorsEnum) 
                : new List<TgaValidationErrorItem>();
            
            var warnings = infoEx.TryGetValue("Warnings", out var warningsObj) && warningsObj is System.Collections.IEnumerable warningsEnum
                ? MapValidationErrorsDict(warningsEnum) 
                : new List<TgaValidationErrorItem>();

            return new TgaExperimentValidationData
            {
                Valid = valid,
                Errors = errors,
                Warnings = warnings
            };
        }

        /// <summary>
        /// Same item mapping as MapValidationErrors, but on an enumerable that has already been
        /// taken out of InfoEx.
        /// </summary>
        private static List<TgaValidationErrorItem> MapValidationErrorsDict(System.Collections.IEnumerable en)
        {
            var list = new List<TgaValidationErrorItem>();
            foreach (var item in en)
            {
                if (item is Dictionary<string, object> errDict)
                {
                    list.Add(new TgaValidationErrorItem
                    {
                        Code = errDict.TryGetValue("Code", out var c) ? c?.ToString() : null,
                        Message = errDict.TryGetValue("Message", out var m) ? m?.ToString() : null,
                        Path = errDict.TryGetValue("Path", out var p) ? p?.ToString() : null
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// Map add-to-queue INFO_EX into an add-task summary payload.
        /// </summary>
        private static TgaAddToRunningQueueData MapAddToQueueFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null) return new TgaAddToRunningQueueData();
            
            var addedIds = new List<string>();
            // Ids can be of any type; each is turned into its string form.
            if (infoEx.TryGetValue("AddedExperimentIds", out var idsObj) && idsObj is System.Collections.IEnumerable ids)
            {
                foreach (var id in ids)
                {
                    // Null and empty ids are skipped, so Count can be lower than the number of
                    // entries the backend sent.
                    if (!string.IsNullOrEmpty(id?.ToString()))
                    {
                        addedIds.Add(id.ToString());
                    }
                }
            }
            
            return new TgaAddToRunningQueueData
            {
                AddedExperimentIds = addedIds,
                Count = addedIds.Count
            };
        }

        private static List<TgaQueuedExperimentItem> ConvertToExperimentItems(object experiments)
        {
            // A typed list is returned as the same instance; ListQueueExperiments builds a new
            // data object for its index filter instead of editing it.
            if (experiments is List<TgaQueuedExperimentItem> typedItems)
            {
                return typedItems;
            }
            
            var list = new List<TgaQueuedExperimentItem>();
            if (experiments is System.Collections.IEnumerable expItems)
            {
                foreach (var exp in expItems)
                {
                    // Items that are not dictionaries are skipped. Missing text fields become ""
                    // and a missing Status becomes "Queued".
                    if (exp is Dictionary<string, object> expDict)
                    {
                        list.Add(new TgaQueuedExperimentItem
                        {
                            ExperimentId = expDict.TryGetValue("ExperimentId", out var eid) ? eid?.ToString() ?? "" : "",
                            Name = expDict.TryGetValue("Name", out var nameVal) ? nameVal?.ToString() ?? "" : "",
                            Position = SafeToInt(expDict.TryGetValue("Position", out var posVal) ? posVal : null, 0),
                            Status = expDict.TryGetValue("Status", out var statVal) ? statVal?.ToString() ?? "Queued" : "Queued",
                            PanNumber = expDict.TryGetValue("PanNumber", out var panVal) && panVal != null ? (int?)SafeToInt(panVal, 0) : null
                        });
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Safely converts an object to int with a default value.
        /// </summary>
        private static int SafeToInt(object value, int defaultValue)
        {
            if (value == null) return defaultValue;
            if (value is int intVal) return intVal;
            // An out-of-range long such as 5000000000 fails this test, its text then fails
            // int.TryParse, and the default is returned.
            if (value is long longVal && longVal >= int.MinValue && longVal <= int.MaxValue)
                return (int)longVal;
            // Other types go through their text: a double 3.0 prints "3" and parses, while 3.5
            // falls back to the default.
            return int.TryParse(value.ToString(), out var parsed) ? parsed : defaultValue;
        }

        /// <summary>
        /// Safely converts an object to double with a default value.
        /// </summary>
        private static double SafeToDouble(object value, double defaultValue)
        {
            if (value == null) return defaultValue;
            if (value is double doubleVal) return doubleVal;
            if (value is float floatVal) return floatVal;
            if (value is int intVal) return intVal;
            if (value is long longVal) return longVal;
            // Strings are parsed with double.TryParse using the current culture, so the decimal
            // separator that is accepted depends on that culture.
            return double.TryParse(value.ToString(), out var parsed) ? parsed : defaultValue;
        }

        /// <summary>
        /// Safely converts an object to nullable double.
        /// </summary>
        private static double? SafeToDoubleNullable(object value)
        {
            if (value == null) return null;
            if (value is double doubleVal) return doubleVal;
            if (value is float floatVal) return floatVal;
            if (value is int intVal) return intVal;
            // There is no long branch, but a long's text still parses, so the value is kept.
            return double.TryParse(value.ToString(), out var parsed) ? parsed : null;
        }

        /// <summary>
        /// Safely converts an object to bool with a default value.
        /// </summary>
        private static bool SafeToBool(object value, bool defaultValue)
        {
            if (value == null) return defaultValue;
            if (value is bool boolVal) return boolVal;
            // bool.TryParse accepts "true" or "False" in any casing, but not "1" or "yes", which
            // give the default.
            return bool.TryParse(value.ToString(), out var parsed) ? parsed : defaultValue;
        }

        /// <summary>
        /// Safely converts an object to string with a default value.
        /// </summary>
        private static string SafeToString(object value, string defaultValue)
        {
            // The default is used both for a null value and for a ToString that returns null.
            return value?.ToString() ?? defaultValue;
        }
        #endregion
    }
}
