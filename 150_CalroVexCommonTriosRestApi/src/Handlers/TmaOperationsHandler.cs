/*
 * Exposes the REST endpoints for a thermomechanical analysis instrument: furnace, probe and length
 * motion, status polling, run-queue editing and validation, instrument errors and control-panel
 * signals. Each public method first confirms that the application's instrument has a type
 * containing TMA. It then builds one or more RequestCenter requests (facility TMAFEP for hardware,
 * TMA_QUEUE for queue work), sends them through the shared Manager, and turns any ErrorCode in the
 * reply into a TmaApiException before serializing a success envelope. Motion commands are refused
 * with 409 while a run, another motion or a length operation is active, and otherwise answer 202
 * with a polling hint. Each public method catches every exception and passes it to
 * HandleRestApiError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using CalroVex.Common.TriosRestApi.Helpers;
using CalroVex.Common.TriosRestApi.Infrastructure;
using CalroVex.Common.TriosRestApi.Middleware;
using RequestCenter;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Handler for TMA-specific REST API operations.
    /// Handles furnace control, probe control, and length measurement operations.
    /// </summary>
    internal class TmaOperationsHandler : BaseApiHandler
    {
        /// <summary>Fixed <c>data</c> for TMA motion commands that return 202 while work continues on the instrument.</summary>
        private static readonly ThermalMotionAcceptedData TmaFurnaceMotionAccepted = new ThermalMotionAcceptedData
        {
            StatusPollEndpoint = "furnace/status",
            Message = "Poll GET furnace/status until data.isMoving is false and the open/closed state matches the requested operation."
        };

        /// <summary>
        /// Single static instance reused as the data of every 202 answer from the three probe
        /// motion endpoints. The client is pointed at probe/status because the probe commands
        /// return before the motion ends.
        /// </summary>
        private static readonly ThermalMotionAcceptedData TmaProbeMotionAccepted = new ThermalMotionAcceptedData
        {
            StatusPollEndpoint = "probe/status",
            Message = "Poll GET probe/status until data.isMoving is false and position matches the requested operation."
        };

        /// <summary>
        /// Shared data for the 202 answers from the zero and measure endpoints. Completion is
        /// judged by the isMeasuring and isZeroing flags, which GetLengthStatusInternal reads from
        /// the backend reply.
        /// </summary>
        private static readonly ThermalMotionAcceptedData TmaLengthOperationAccepted = new ThermalMotionAcceptedData
        {
            StatusPollEndpoint = "length/status",
            Message = "Poll GET length/status until data.isMeasuring and data.isZeroing are false."
        };

        #region Furnace Control Operations

        /// <summary>
        /// Gets furnace status.
        /// Endpoint: GET /api/v1/instruments/{instrumentId}/furnace/status
        /// </summary>
        public string GetFurnaceStatus(RequestContext context)
        {
            try
            {
                // Only the furnace part is returned here. The busy flag and temperature read by
                // the same backend call are discarded, and they surface only through GetStatus.
                ValidateTmaInstrument(context);
                bool instrumentIsBusy;
                double? currentTemperatureC;
                var furnaceStatus = GetFurnaceStatusInternal(out instrumentIsBusy, out currentTemperatureC);
                var response = new TmaFurnaceStatusResponse
                {
                    Success = true,
                    Data = furnaceStatus
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Opens the furnace.
        /// Endpoint: POST /api/v1/instruments/{instrumentId}/furnace/open
        /// </summary>
        public string OpenFurnace(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                // Performs three status round trips (furnace, probe, length) before sending
                // anything, so an open is refused with 409 while a run, any motion or a length
                // operation is active. If the backend still rejects the command, its ErrorCode is
                // mapped by ThrowIfRequestError inside SendFurnaceCommand.
                EnsureNoConcurrentTmaMotion(context);
                SendFurnaceCommand("OPEN");
                // Uses 202 rather than the default because the furnace keeps moving after
                // SendFurnaceCommand returns. The status is set only after the command was
                // accepted, so a rejected command keeps the status chosen by HandleRestApiError.
                if (context != null) context.ResponseStatusCode = 202;
                var response = new TmaSuccessResponse
                {
                    Success = true,
                    Data = TmaFurnaceMotionAccepted
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Closes the furnace.
        /// Endpoint: POST /api/v1/instruments/{instrumentId}/furnace/close
        /// </summary>
        public string CloseFurnace(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                EnsureNoConcurrentTmaMotion(context);
                // Same flow as OpenFurnace. Only the position string differs, and
                // SendFurnaceCommand maps it to the FURNACE_CLOSE command.
                SendFurnaceCommand("CLOSE");
                if (context != null) context.ResponseStatusCode = 202;
                var response = new TmaSuccessResponse
                {
                    Success = true,
                    Data = TmaFurnaceMotionAccepted
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        #endregion

        #region Probe Control Operations

        /// <summary>
        /// Gets probe status.
        /// Endpoint: GET /api/v1/instruments/{instrumentId}/probe/status
        /// </summary>
        public string GetProbeStatus(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                // Makes one GET_PROBE_STATUS round trip. A reply without a Position entry becomes
                // a 503 instead of a default status.
                var probeStatus = GetProbeStatusInternal();
                var response = new TmaProbeStatusResponse
                {
                    Success = true,
                    Data = probeStatus
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Gets probe configuration.
        /// Endpoint: GET /api/v1/instruments/{instrumentId}/probe/configuration
        /// </summary>
        public string GetProbeConfiguration(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                // The backend reply must carry ProbeType, otherwise GetProbeConfigurationInternal
                // reports 503.
                var configData = GetProbeConfigurationInternal();
                var response = new TmaProbeConfigurationResponse
                {
                    Success = true,
                    Data = configData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Moves the probe up in two raise steps.
        /// Endpoint: POST /api/v1/instruments/{instrumentId}/probe/up
        /// </summary>
        public string MoveProbeUp(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                EnsureNoConcurrentTmaMotion(context);
                // Issue PROBE_UP twice; the first motion must finish before the second command is sent.
                SendProbeCommand("PROBE_UP");
                // Polls probe status every 500 ms for up to 120 s. If the first raise does not
                // finish in time, a 408 is returned even though the first PROBE_UP was already
                // accepted, so the probe can be left one step up.
                WaitUntilProbeNotMoving(120);
                // Checked again because state can change during the wait. A run, furnace motion or
                // length operation started meanwhile stops the second raise with 409.
                EnsureNoConcurrentTmaMotion(context);
                SendProbeCommand("PROBE_UP");
                // The 202 covers the second raise only, because the first raise has already
                // finished when this line runs.
                if (context != null) context.ResponseStatusCode = 202;
                var response = new TmaSuccessResponse
                {
                    Success = true,
                    Data = TmaProbeMotionAccepted
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Releases the probe by sending a single PROBE_UP.
        /// Endpoint: POST /api/v1/instruments/{instrumentId}/probe/release
        /// </summary>
        public string ReleaseProbe(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                EnsureNoConcurrentTmaMotion(context);
                // Sends the same command as the first half of MoveProbeUp, but only once and
                // without waiting for the motion to end.
                SendProbeCommand("PROBE_UP");
                if (context != null) context.ResponseStatusCode = 202;
                var response = new TmaSuccessResponse
                {
                    Success = true,
                    Data = TmaProbeMotionAccepted
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Moves probe down.
        /// Endpoint: POST /api/v1/instruments/{instrumentId}/probe/down
        /// </summary>
        public string MoveProbeDown(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                EnsureNoConcurrentTmaMotion(context);
                // Uses the same conflict check and 202 flow as the raise endpoints. Completion is
                // tracked through probe/status.
                SendProbeCommand("PROBE_DOWN");
                if (context != null) context.ResponseStatusCode = 202;
                var response = new TmaSuccessResponse
                {
                    Success = true,
                    Data = TmaProbeMotionAccepted
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        #endregion

        #region Length Control Operations

        /// <summary>
        /// Gets length status.
        /// Endpoint: GET /api/v1/instruments/{instrumentId}/length/status
        /// </summary>
        public string GetLengthStatus(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                // The reply must contain CurrentLength, otherwise this endpoint answers 503. Other
                // length fields fall back to defaults when they are absent.
                var lengthStatus = GetLengthStatusInternal();
                var response = new TmaLengthStatusResponse
                {
                    Success = true,
                    Data = lengthStatus
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Zeros the probe length.
        /// Endpoint: POST /api/v1/instruments/{instrumentId}/length/zero
        /// </summary>
        public string ZeroProbeLength(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                EnsureNoConcurrentTmaMotion(context);
                // ZERO_LENGTH goes to the TMAFEP facility like the motion commands. Its progress
                // shows up as IsZeroing in length status, which both EnsureNoConcurrentTmaMotion
                // and WaitForIdle check.
                SendLengthCommand("ZERO_LENGTH");
                if (context != null) context.ResponseStatusCode = 202;
                var response = new TmaSuccessResponse
                {
                    Success = true,
                    Data = TmaLengthOperationAccepted
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Measures sample length.
        /// Endpoint: POST /api/v1/instruments/{instrumentId}/length/measure
        /// </summary>
        public string MeasureSampleLength(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                EnsureNoConcurrentTmaMotion(context);
                // MEASURE_LENGTH progress shows up as IsMeasuring. The result is read later from
                // LastMeasurement in length status, not from this response.
                SendLengthCommand("MEASURE_LENGTH");
                if (context != null) context.ResponseStatusCode = 202;
                var response = new TmaSuccessResponse
                {
                    Success = true,
                    Data = TmaLengthOperationAccepted
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        #endregion

        #region Operational Logic Operations

        /// <summary>
        /// Waits for test to start (blocking until running).
        /// Endpoint: GET /api/v1/instruments/{instrumentId}/wait-for-test-started?timeout=<seconds>
        /// </summary>
        public string WaitForTestStarted(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                // A missing timeout gives 30 seconds, and a zero or negative value is replaced by
                // 30 on the next line. For example, timeout=0 and timeout=-5 both wait 30 s.
                var timeout = QueryStringHelper.ParseQueryInt(context, "timeout", 30);
                if (timeout <= 0) timeout = 30;
                // The deadline is computed in UTC, so local clock adjustments during the wait do
                // not stretch or shorten it.
                var deadline = DateTime.UtcNow.AddSeconds(timeout);
                while (true)
                {
                    bool isBusy;
                    double? currentTemperatureC;
                    // The furnace status call is used only for its InstrumentIsBusy flag, and a
                    // busy instrument is taken to mean that the test has started. A backend
                    // failure inside the loop ends the wait at once with its own error.
                    GetFurnaceStatusInternal(out isBusy, out currentTemperatureC);
                    if (isBusy)
                        break; // Test has started
                    // The deadline is checked after the status read, so at least one poll happens
                    // even with a very short timeout. With timeout=5 and 500 ms sleeps, the loop
                    // makes about ten status calls before the 408.
                    if (DateTime.UtcNow >= deadline)
                    {
                        throw new TmaApiException("TIMEOUT", "Timeout waiting for test to start", 408);
                    }
                    // The request thread blocks for the whole wait, and each iteration costs one
                    // backend round trip.
                    System.Threading.Thread.Sleep(500);
                }
                var response = new TmaSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Waits until the instrument is idle (no motion, no measure/zero on probe or length).
        /// Endpoint: GET /api/v1/instruments/{instrumentId}/wait-for-idle?timeout=<seconds>
        /// </summary>
        public string WaitForIdle(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                // The default and the zero-or-negative fallback are both 120 seconds here, longer
                // than in WaitForTestStarted.
                var timeout = QueryStringHelper.ParseQueryInt(context, "timeout", 120);
                if (timeout <= 0) timeout = 120;
                var deadline = DateTime.UtcNow.AddSeconds(timeout);
                while (true)
                {
                    bool instrumentIsBusy;
                    double? currentTemperatureC;
                    // Each pass makes three backend calls. Idle requires all five conditions to be
                    // false in the same pass, so a furnace that stops while the probe starts
                    // moving keeps the loop running.
                    var furnace = GetFurnaceStatusInternal(out instrumentIsBusy, out currentTemperatureC);
                    var probe = GetProbeStatusInternal();
                    var length = GetLengthStatusInternal();
                    if (!instrumentIsBusy &&
                        !furnace.IsMoving &&
                        !probe.IsMoving &&
                        !length.IsMeasuring &&
                        !length.IsZeroing)
                        break;
                    // Like WaitForTestStarted, the deadline is tested only after a failed idle
                    // check. An instrument that is idle on the first poll returns at once
                    // regardless of the timeout.
                    if (DateTime.UtcNow >= deadline)
                    {
                        throw new TmaApiException("TIMEOUT", "Timeout waiting for instrument to become idle", 408);
                    }
                    System.Threading.Thread.Sleep(500);
                }
                var response = new TmaSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Gets combined instrument status.
        /// Endpoint: GET /api/v1/instruments/{instrumentId}/instrument/status
        /// </summary>
        public string GetStatus(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                object instrumentIdOverride;
                // An InstrumentId string placed in the context properties takes priority over the
                // instrument's name. A value of another type is treated as absent.
                var instrumentId = context.Properties.TryGetValue("InstrumentId", out instrumentIdOverride)
                    ? instrumentIdOverride as string : null;

                // This can be null when the application exposes no instrument, but
                // ValidateTmaInstrument has already thrown in that case.
                var instrument = (MainApp.App as IHasInstrument)?.Instrument;
                bool instrumentIsBusy;
                double? currentTemperatureC;
                var furnaceStatus = GetFurnaceStatusInternal(out instrumentIsBusy, out currentTemperatureC);
                var probeStatus = GetProbeStatusInternal();
                var lengthStatus = GetLengthStatusInternal();

                var isMeasuringOrZeroing = lengthStatus.IsMeasuring || lengthStatus.IsZeroing;
                // The precedence is: busy gives running; a moving furnace or probe gives moving; a
                // measuring or zeroing length also gives moving; otherwise the value is idle. For
                // example, a busy instrument with a moving probe reports running.
                var currentOperation = instrumentIsBusy
                    ? "running"
                    : ((furnaceStatus.IsMoving || probeStatus.IsMoving)
                        ? "moving"
                        : (isMeasuringOrZeroing ? "moving" : "idle"));

                // Uses the same four conditions that EnsureNoConcurrentTmaMotion enforces, so true
                // means the motion endpoints would pass that check at this moment.
                var canPerformMotion = !instrumentIsBusy &&
                    !furnaceStatus.IsMoving &&
                    !probeStatus.IsMoving &&
                    !isMeasuringOrZeroing;

                var canStart = canPerformMotion;
                // When the instrument implements IInstrumentActivity, its CanStartRun replaces the
                // motion-based default. As a result, canStart can be true while motion is blocked,
                // or the reverse.
                if (instrument is IInstrumentActivity activity)
                {
                    canStart = activity.CanStartRun;
                }

                // InstrumentId falls back from the property value to the instrument name and then
                // to the literal TMA. IsOnline is false when no instrument object is found, and
                // ErrorState is null here.
                var statusData = new TmaInstrumentStatusData
                {
                    InstrumentId = instrumentId ?? instrument?.Name ?? "TMA",
                    InstrumentType = "TMA",
                    IsOnline = instrument?.IsOnline ?? false,
                    CurrentOperation = currentOperation,
                    IsInstrumentBusy = instrumentIsBusy,
                    CanPerformMotionOperations = canPerformMotion,
                    CanStart = canStart,
                    FurnaceStatus = furnaceStatus,
                    ProbeStatus = probeStatus,
                    LengthStatus = lengthStatus,
                    ErrorState = null,
                    CurrentTemperature = currentTemperatureC
                };

                var response = new TmaInstrumentStatusResponse
                {
                    Success = true,
                    Data = statusData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        #endregion

        #region Queue Management Operations

        /// <summary>
        /// Lists experiments in the specified queue.
        /// Endpoint: GET /api/v1/instruments/{instrumentId}/queue/experiments?queueType=running|design
        /// </summary>
        public string ListQueueExperiments(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                // ThermalRestQueueTypeHelper resolves the queue type with running as the fallback.
                // An ArgumentException from it becomes a 400 in GetEffectiveQueueType.
                string queueType = GetEffectiveQueueType(context);
                var experimentList = GetQueueExperimentsInternal(queueType);
                var response = new TmaQueueExperimentsResponse
                {
                    Success = true,
                    Data = experimentList
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Moves an experiment from its current position to newPosition (1-based).
        /// Endpoint: PATCH /api/v1/instruments/{instrumentId}/queue/experiments/{experimentId}/move
        /// </summary>
        public string MoveExperimentInQueue(RequestContext context, string body)
        {
            try
            {
                ValidateTmaInstrument(context);
                // Route values come from the context properties through GetRouteParam. A missing
                // value and an empty one are both rejected.
                string experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                {
                    throw new TmaApiException("INVALID_PARAMETER", "experimentId path parameter is required", 400);
                }
                TmaQueueMoveRequest request;
                try
                {
                    // An absent body is replaced by {}, so the missing-newPosition check below
                    // gives a specific 400 instead of a deserialization failure.
                    request = RestApiJsonSerializer.Deserialize<TmaQueueMoveRequest>(body ?? "{}");
                }
                catch (Newtonsoft.Json.JsonException je)
                {
                    throw new TmaApiException("INVALID_PARAMETER", "Invalid JSON in request body: " + je.Message, 400);
                }
                // The queue type may also come from a field in the same body. The helper reads it
                // from the raw text separately from the typed request.
                string queueType = GetEffectiveQueueType(context, ThermalRestQueueTypeHelper.TryReadFromJsonBody(body));
                if (request.NewPosition == null)
                {
                    throw new TmaApiException("INVALID_PARAMETER", "newPosition is required (1-based queue position)", 400);
                }
                // Rejects 0 and negative values because the API counts positions from 1, the front
                // of the queue.
                if (request.NewPosition.Value < 1)
                {
                    throw new TmaApiException("INVALID_PARAMETER", "newPosition must be >= 1 (1-based)", 400);
                }
                // Converts to 0-based here, so newPosition 3 becomes index 2. Upper bounds are
                // left to the backend, which reports problems through ErrorCode.
                MoveExperimentInQueueInternal(experimentId, queueType, request.NewPosition.Value - 1);
                var response = new TmaSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Removes an experiment from the queue by ID.
        /// Endpoint: DELETE /api/v1/instruments/{instrumentId}/queue/experiments/{experimentId}
        /// </summary>
        public string RemoveExperimentFromQueue(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                string experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                {
                    throw new TmaApiException("INVALID_PARAMETER", "experimentId path parameter is required", 400);
                }
                // No queue type is sent for removal; the backend receives only the experiment id.
                RemoveExperimentFromQueueInternal(experimentId);
                var response = new TmaSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Gets queue status.
        /// Endpoint: GET /api/v1/instruments/{instrumentId}/queue/status?queueType=running|design
        /// </summary>
        public string GetQueueStatus(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                string queueType = GetEffectiveQueueType(context);
                // When the backend reply lacks IsRunning, GetQueueStatusInternal returns a
                // not-running status with zero counts instead of an error.
                var queueStatus = GetQueueStatusInternal(queueType);
                var response = new TmaQueueStatusResponse
                {
                    Success = true,
                    Data = queueStatus
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Loads sequence into queue.
        /// Endpoint: POST /api/v1/instruments/{instrumentId}/queue/sequence/{sequenceId}?queueType=running|design
        /// </summary>
        public string LoadSequenceIntoQueue(RequestContext context, string body)
        {
            try
            {
                ValidateTmaInstrument(context);
                string sequenceId = GetRouteParam(context, "sequenceId");
                if (string.IsNullOrEmpty(sequenceId))
                {
                    throw new TmaApiException("INVALID_PARAMETER", "sequenceId path parameter is required", 400);
                }
                TmaQueueSequenceLoadRequest request;
                try
                {
                    // An absent body deserializes from {}, so Position stays unset and
                    // LoadSequenceIntoQueueInternal sends -1.
                    request = RestApiJsonSerializer.Deserialize<TmaQueueSequenceLoadRequest>(body ?? "{}");
                }
                catch (Newtonsoft.Json.JsonException je)
                {
                    throw new TmaApiException("INVALID_PARAMETER", "Invalid JSON in request body: " + je.Message, 400);
                }
                // The queue type resolved from the body, header or default overwrites whatever the
                // deserialized request carried. This field is what LoadSequenceIntoQueueInternal
                // sends.
                request.QueueType = GetEffectiveQueueType(context, ThermalRestQueueTypeHelper.TryReadFromJsonBody(body));
                LoadSequenceIntoQueueInternal(sequenceId, request);
                var response = new TmaSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Gets instrument errors.
        /// Endpoint: GET /api/v1/instruments/{instrumentId}/errors
        /// </summary>
        public string GetInstrumentErrors(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                var instrumentErrors = GetInstrumentErrorsInternal();
                var response = new TmaInstrumentErrorsResponse
                {
                    Success = true,
                    Data = instrumentErrors
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Gets control panel signals.
        /// Endpoint: GET /api/v1/instruments/{instrumentId}/control-panel/signals
        /// </summary>
        public string GetControlPanelSignals(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                var request = new RequestCenter.Request
                {
                    Facility = "CONTROL_PANEL_SIGNALS",
                    Command = "GET_SIGNALS",
                    Info = new Dictionary<string, string>(),
                    InfoEx = new Dictionary<string, object>()
                };
                // A false result means no handler took the request, and the endpoint answers 503
                // directly. The reply goes to the mapper without passing through
                // ThrowIfRequestError.
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                {
                    return BackendUnavailable(context);
                }
                // ControlPanelSignalsInfoExMapper builds the response data from the backend's
                // InfoEx entries.
                var signalsData = ControlPanelSignalsInfoExMapper.Map(request.InfoEx);
                var response = new ControlPanelSignalsResponse
                {
                    Success = true,
                    Data = signalsData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        #endregion

        #region TmaQueueController Parity Endpoints

        /// <summary>
        /// Validates the queue for the instrument.
        /// Endpoint: POST /api/v1/instruments/{instrumentId}/queue/validate
        /// </summary>
        public string ValidateQueue(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                string queueType = GetEffectiveQueueType(context);
                var request = new RequestCenter.Request
                {
                    Facility = "TMA_QUEUE",
                    Command = "VALIDATE_QUEUE",
                    Info = new Dictionary<string, string>
                    {
                        { "QueueType", queueType }
                    },
                    InfoEx = new Dictionary<string, object>()
                };
                // Follows the same pattern as every queue call: 503 when nothing handles the
                // request, then ErrorCode mapping, then reading InfoEx.
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                {
                    return BackendUnavailable(context);
                }
                ThrowIfRequestError(request);
                // A reply without a Valid entry counts as valid. Invalid rows are reported only
                // when they are Dictionary<string, object> instances.
                var valData = MapTmaQueueValidationFromInfoEx(request.InfoEx);
                var response = new TmaQueueValidationResponse
                {
                    Success = true,
                    Data = valData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Validates one queued experiment.
        /// Endpoint: GET /api/v1/instruments/{instrumentId}/queue/experiments/{experimentId}/validate
        /// </summary>
        public string ValidateQueuedExperiment(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                string queueType = GetEffectiveQueueType(context);
                string experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                {
                    throw new TmaApiException("INVALID_PARAMETER", "experimentId path parameter is required", 400);
                }
                // The experiment id travels in InfoEx and the queue type in Info, the same split
                // used by the other TMA_QUEUE commands.
                var request = new RequestCenter.Request
                {
                    Facility = "TMA_QUEUE",
                    Command = "VALIDATE_QUEUED_EXPERIMENT",
                    Info = new Dictionary<string, string>
                    {
                        { "QueueType", queueType }
                    },
                    InfoEx = new Dictionary<string, object>
                    {
                        { "ExperimentId", experimentId }
                    }
                };
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                {
                    return BackendUnavailable(context);
                }
                ThrowIfRequestError(request);
                var valData = MapTmaExperimentValidationFromInfoEx(request.InfoEx);
                var response = new TmaExperimentValidationResponse
                {
                    Success = true,
                    Data = valData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Validates a single TMA experiment definition JSON without adding it to the
        /// running queue.
        /// Endpoint: POST /api/v1/instruments/{instrumentId}/queue/experiments/validate
        /// </summary>
        public string ValidateExperimentDefinition(RequestContext context, string body)
        {
            try
            {
                ValidateTmaInstrument(context);
                // Accepts either a bare experiment object or a newExperiments wrapper with exactly
                // one item. Null means an empty body, a non-object body or unparsable JSON; an
                // object with neither sampleInfo nor procedure yields an empty dictionary and
                // passes.
                var definition = ParseSingleTmaNewExperimentDefinition(body);
                if (definition == null)
                {
                    throw new TmaApiException("INVALID_PARAMETER",
                        "Request body must be a valid TMA experiment definition (sampleInfo, procedure)",
                        400);
                }

                // The local shape check runs before the backend call, so a definition that has
                // semantic dimensions but no sampleShape fails with 400 without a round trip.
                ValidateTmaNewExperimentPayloadsForSampleShape(
                    new List<Dictionary<string, object>> { definition });

                // The parsed dictionary, with sampleShape already converted to instrument form, is
                // handed over as DefinitionItem. Nothing is added to a queue.
                var request = new RequestCenter.Request
                {
                    Facility = "TMA_QUEUE",
                    Command = "VALIDATE_EXPERIMENT_DEFINITION",
                    Info = new Dictionary<string, string>
                    {
                        { "QueueType", GetEffectiveQueueType(context,
                            ThermalRestQueueTypeHelper.TryReadFromJsonBody(body)) }
                    },
                    InfoEx = new Dictionary<string, object>
                    {
                        { "DefinitionItem", definition }
                    }
                };
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                {
                    return BackendUnavailable(context);
                }
                ThrowIfRequestError(request);
                var valData = MapTmaExperimentValidationFromInfoEx(request.InfoEx);
                var response = new TmaExperimentValidationResponse
                {
                    Success = true,
                    Data = valData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Appends new experiments to the queue.
        /// Endpoint: POST /api/v1/instruments/{instrumentId}/queue/experiments/add-new
        /// Body: <c>{ "newExperiments": [ { "sampleInfo": {...}, "procedure": { "segments": [...] } } ] }</c> (JSON property names are case-insensitive)
        /// </summary>
        public string AddNewExperimentsToQueue(RequestContext context, string body)
        {
            try
            {
                ValidateTmaInstrument(context);
                // Null covers an empty body, non-object JSON, a missing or empty newExperiments
                // array, and any parse exception. All of these give the same 400.
                var newExperimentList = ParseTmaNewExperimentsBody(body);
                if (newExperimentList == null)
                {
                    throw new TmaApiException("INVALID_PARAMETER", "Request body must be JSON with a 'newExperiments' array (min 1 item)", 400);
                }
                // Rejects the whole batch on the first item that has semantic sizes without a
                // shape, so no partial add reaches the backend.
                ValidateTmaNewExperimentPayloadsForSampleShape(newExperimentList);
                var request = new RequestCenter.Request
                {
                    Facility = "TMA_QUEUE",
                    Command = "ADD_NEW_EXPERIMENTS",
                    Info = new Dictionary<string, string>
                    {
                        { "QueueType", GetEffectiveQueueType(context, ThermalRestQueueTypeHelper.TryReadFromJsonBody(body)) }
                    },
                    InfoEx = new Dictionary<string, object>
                    {
                        { "NewExperiments", newExperimentList }
                    }
                };
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                {
                    return BackendUnavailable(context);
                }
                ThrowIfRequestError(request);
                // The ids reported back are those the backend lists under AddedExperimentIds, and
                // Count is the number of non-empty ids among them.
                var addData = MapTmaAddToQueueFromInfoEx(request.InfoEx);
                var response = new DscAddToRunningQueueResponse
                {
                    Success = true,
                    Data = addData
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Adds an existing experiment to the queue.
        /// Endpoint: POST /api/v1/instruments/{instrumentId}/queue/experiments/copy
        /// Optional JSON: <c>{ "experimentId": "&lt;ExperimentUniqueID&gt;", "position": 1 }</c> — position 1 = front of queue (1-based, matches list API).
        /// </summary>
        public string CopyExperimentToQueue(RequestContext context, string body)
        {
            try
            {
                ValidateTmaInstrument(context);
                // An empty body deserializes to null and is replaced by an empty request, which
                // then fails the experimentId check. Malformed JSON becomes a 400 in
                // DeserializeBody.
                var request = DeserializeBody<ThermalQueueCopyRequest>(body) ?? new ThermalQueueCopyRequest();
                if (string.IsNullOrWhiteSpace(request.ExperimentId))
                    throw new TmaApiException("INVALID_PARAMETER", "experimentId is required", 400);

                // Position is mapped from the 1-based API value: 1 becomes 0 (front) and 3 becomes
                // 2, while null, 0 or a negative value becomes -1 (append). The id is trimmed, so
                // surrounding spaces do not reach the backend.
                var rawRequest = new RequestCenter.Request
                {
                    Facility = "TMA_QUEUE",
                    Command = "ADD_EXPERIMENT",
                    Info = new Dictionary<string, string>
                    {
                        { "QueueType", GetEffectiveQueueType(context, request.QueueType) }
                    },
                    InfoEx = new Dictionary<string, object>
                    {
                        { "ExperimentId", request.ExperimentId.Trim() },
                        { "Position", ApiOneBasedQueuePositionToInternalAdd(request.Position) }
                    }
                };
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(rawRequest))
                {
                    return BackendUnavailable(context);
                }
                ThrowIfRequestError(rawRequest);
                var data = MapTmaAddToQueueFromInfoEx(rawRequest.InfoEx);
                var response = new DscAddToRunningQueueResponse
                {
                    Success = true,
                    Data = data
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Converts instrument <c>sampleShape</c> strings in experiment details to their REST form.
        /// </summary>
        private static object MapExperimentDetailDataSampleShapeForRest(object data)
        {
            // A null payload passes through unchanged, and GetExperimentDetails then serializes
            // null as data.
            if (data == null)
            {
                return null;
            }

            try
            {
                // Payloads that are not a JObject, including the anonymous fallback from
                // GetExperimentDetails, are converted with JObject.FromObject. The converted root
                // is returned even when no shape changes, so success yields a JObject.
                var root = data as Newtonsoft.Json.Linq.JObject
                    ?? Newtonsoft.Json.Linq.JObject.FromObject(data);
                // Both the camelCase and PascalCase spellings are looked up, and the first one
                // holding an object is used as sampleInfo.
                var si = root["sampleInfo"] as Newtonsoft.Json.Linq.JObject
                    ?? root["SampleInfo"] as Newtonsoft.Json.Linq.JObject;
                if (si == null)
                {
                    return root;
                }

                // Both key spellings are rewritten when both exist, so neither one can leave the
                // instrument form in the response.
                foreach (var key in new[] { "sampleShape", "SampleShape" })
                {
                    var token = si[key];
                    if (token == null || token.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        continue;
                    }

                    var s = token.ToString();
                    if (string.IsNullOrWhiteSpace(s))
                    {
                        continue;
                    }

                    var normalized = TmaRestApiConstants.DenormalizeTmaSampleShapeForRest(s);
                    // Writes back only when the REST form differs from the stored text. An
                    // unchanged value keeps its original token, including a non-string type.
                    if (!string.Equals(s, normalized, StringComparison.Ordinal))
                    {
                        si[key] = normalized;
                    }
                }

                return root;
            }
            catch
            {
                // Any conversion failure, such as FromObject on an unserializable type or indexing
                // a sampleInfo that is not an object, falls back to the untouched payload. Shape
                // mapping therefore does not fail the details request.
                return data;
            }
        }

        /// <summary>
        /// Experiment details for operator review before start.
        /// Endpoint: GET /api/v1/instruments/{instrumentId}/queue/experiments/{experimentId}/details
        /// </summary>
        public string GetExperimentDetails(RequestContext context)
        {
            try
            {
                ValidateTmaInstrument(context);
                var experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                {
                    throw new TmaApiException("INVALID_PARAMETER", "experimentId is required", 400);
                }

                var request = new RequestCenter.Request
                {
                    Facility = "TMA_QUEUE",
                    Command = "GET_EXPERIMENT_DETAILS",
                    Info = new Dictionary<string, string>(),
                    InfoEx = new Dictionary<string, object>
                    {
                        { "ExperimentId", experimentId }
                    }
                };
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                {
                    return BackendUnavailable(context);
                }
                ThrowIfRequestError(request);
                // When the backend reply has no Data entry, the response still succeeds and
                // carries only the experiment id.
                var detailPayload = request.InfoEx != null
                    && request.InfoEx.ContainsKey("Data")
                    ? request.InfoEx["Data"]
                    : new { ExperimentId = experimentId };
                // Reverses the instrument-form conversion that ParseTmaNewExperimentsBody and
                // ParseTmaModifyExperimentBody apply, so clients see shapes in the same form they
                // send.
                detailPayload = MapExperimentDetailDataSampleShapeForRest(detailPayload);
                var response = new DscExperimentDetailResponse
                {
                    Success = true,
                    Data = detailPayload
                };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Modifies a queued experiment.
        /// Endpoint: PATCH /api/v1/instruments/{instrumentId}/queue/experiments/{experimentId}
        /// Body may carry <c>sampleInfo</c> and <c>procedure</c> fields to update.
        /// </summary>
        public string ModifyExperimentInQueue(RequestContext context, string body)
        {
            try
            {
                ValidateTmaInstrument(context);
                var experimentId = GetRouteParam(context, "experimentId");
                if (string.IsNullOrEmpty(experimentId))
                {
                    throw new TmaApiException("INVALID_PARAMETER", "experimentId is required", 400);
                }

                // An empty body yields an empty dictionary, not null. Null here therefore means
                // the body was not a JSON object or could not be parsed.
                var payload = ParseTmaModifyExperimentBody(body);
                if (payload == null && !string.IsNullOrWhiteSpace(body))
                {
                    throw new TmaApiException("INVALID_PARAMETER", "Invalid JSON body for PATCH", 400);
                }
                // An empty payload is still sent, so a PATCH without a body reaches the backend as
                // a modify request with no fields.
                var request = new RequestCenter.Request
                {
                    Facility = "TMA_QUEUE",
                    Command = "MODIFY_EXPERIMENT",
                    Info = new Dictionary<string, string>(),
                    InfoEx = new Dictionary<string, object>
                    {
                        { "ExperimentId", experimentId },
                        { "ModifyPayload", payload ?? new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) }
                    }
                };
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                {
                    return BackendUnavailable(context);
                }
                ThrowIfRequestError(request);
                var response = new TmaSuccessResponse { Success = true };
                return RestApiJsonSerializer.Serialize(response);
            }
            catch (Exception ex)
            {
                return HandleRestApiError(context, ex);
            }
        }

        /// <summary>
        /// Parses <c>{ "newExperiments": [ experimentJsonItem, ... ] }</c> into payload dictionaries.
        /// Returns null when the body is empty, invalid, or has no items.
        /// </summary>
        private static List<Dictionary<string, object>> ParseTmaNewExperimentsBody(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return null;
            }

            try
            {
                // The lookups below use exact camelCase keys such as newExperiments and
                // sampleInfo. They depend on the key form that ParseJsonWithNormalizedKeys
                // produces.
                var root = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) as Newtonsoft.Json.Linq.JObject;
                if (root == null)
                {
                    return null;
                }

                var newExperiments = root["newExperiments"] as Newtonsoft.Json.Linq.JArray;
                // An empty array is treated like a missing one, which lets the caller report the
                // "min 1 item" rule.
                if (newExperiments == null || newExperiments.Count == 0)
                {
                    return null;
                }

                var outList = new List<Dictionary<string, object>>();
                foreach (var o in newExperiments)
                {
                    // Keys compare without regard to case, so PayloadHasNonEmptySampleShape and
                    // the backend find sampleShape however it is spelled later.
                    var destination = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    // Indexing an array item that is not an object throws. The catch below then
                    // discards the whole body.
                    var si = o["sampleInfo"] as Newtonsoft.Json.Linq.JObject;
                    if (si != null)
                    {
                        // Text fields are copied with ToString, so a numeric sampleName 42 becomes
                        // "42". An explicit JSON null is a token rather than a C# null and becomes
                        // an empty string.
                        if (si["sampleName"] != null)
                        {
                            destination["sampleName"] = si["sampleName"].ToString();
                        }
                        if (si["operator"] != null)
                        {
                            destination["operator"] = si["operator"].ToString();
                        }
                        if (si["project"] != null)
                        {
                            destination["project"] = si["project"].ToString();
                        }
                        if (si["sampleShape"] != null)
                        {
                            // The shape is stored in instrument form.
                            // MapExperimentDetailDataSampleShapeForRest converts it back when
                            // details are returned.
                            destination["sampleShape"] = TmaRestApiConstants
                                .NormalizeTmaSampleShapeForInstrument(si["sampleShape"].ToString());
                        }

                        // The numbered size parameters are copied only when they hold a number or
                        // a numeric string. Other values are dropped without an error.
                        TryPutDoubleProperty(si, destination, "sampleSizeParam1");
                        TryPutDoubleProperty(si, destination, "sampleSizeParam2");
                        TryPutDoubleProperty(si, destination, "sampleSizeParam3");
                        // Semantic dimension names come from TmaRestApiConstants.
                        // ValidateTmaNewExperimentPayloadsForSampleShape later checks whether any
                        // of them landed in the dictionary.
                        AppendTmaSemanticSampleSizeFromSampleInfo(si, destination);
                    }

                    var proc = o["procedure"] as Newtonsoft.Json.Linq.JObject;
                    // Segments are added only when procedure.segments holds at least one object.
                    // An item without a procedure gets no segments key.
                    AppendThermalSegmentsToDict(proc, destination);

                    outList.Add(destination);
                }

                return outList;
            }
            catch
            {
                // Any exception discards the whole list rather than returning the items parsed so
                // far.
                return null;
            }
        }

        /// <summary>
        /// Parses the body of <c>POST .../queue/experiments/validate</c>: same shape as one
        /// item of <c>newExperiments</c>, or an exact <c>{ "newExperiments": [ item ] }</c> wrapping one item.
        /// </summary>
        private static Dictionary<string, object> ParseSingleTmaNewExperimentDefinition(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return null;
            }

            try
            {
                var root = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body)
                    as Newtonsoft.Json.Linq.JObject;
                if (root == null)
                {
                    return null;
                }

                // Starts from the root itself. Only a newExperiments array with exactly one object
                // replaces it, so a wrapper with two items is read as a bare item whose sampleInfo
                // and procedure are looked up on the root.
                var itemToken = root;
                var newExperiments = root["newExperiments"] as Newtonsoft.Json.Linq.JArray;
                if (newExperiments != null && newExperiments.Count == 1)
                {
                    var first = newExperiments[0] as Newtonsoft.Json.Linq.JObject;
                    if (first != null)
                    {
                        itemToken = first;
                    }
                }

                // Rewraps the chosen item and reuses ParseTmaNewExperimentsBody, so single
                // definitions and batch items are mapped identically. The JSON text is parsed a
                // second time in the process.
                var wrapped = new Newtonsoft.Json.Linq.JObject
                {
                    ["newExperiments"] = new Newtonsoft.Json.Linq.JArray { itemToken }
                };
                var list = ParseTmaNewExperimentsBody(wrapped.ToString(Newtonsoft.Json.Formatting.None));
                // An item the batch parser accepts yields one dictionary, which may be empty when
                // the item had neither sampleInfo nor procedure.
                return list != null && list.Count > 0 ? list[0] : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Copies each object in procedure.segments through
        /// ThermalNewExperimentsBodyParser.CopyProcedureSegmentRow and skips entries that are not
        /// objects. When no rows remain, segments is left unset rather than overwritten with an
        /// empty list.
        /// </summary>
        private static void AppendThermalSegmentsToDict(Newtonsoft.Json.Linq.JObject proc, Dictionary<string, object> d)
        {
            if (proc == null)
            {
                return;
            }

            var segments = proc["segments"] as Newtonsoft.Json.Linq.JArray;
            if (segments == null || segments.Count == 0)
            {
                return;
            }

            var list = new List<Dictionary<string, object>>();
            foreach (var s in segments)
            {
                var sj = s as Newtonsoft.Json.Linq.JObject;
                if (sj != null)
                {
                    list.Add(ThermalNewExperimentsBodyParser.CopyProcedureSegmentRow(sj));
                }
            }

            if (list.Count > 0)
            {
                d["segments"] = list;
            }
        }

        /// <summary>
        /// Payload dictionary for <c>MODIFY_EXPERIMENT</c> built from the optional <c>sampleInfo</c> and
        /// <c>procedure</c> properties. Returns an empty dictionary for an empty body and null for invalid JSON.
        /// </summary>
        private static Dictionary<string, object> ParseTmaModifyExperimentBody(string body)
        {
            // This empty dictionary is what an empty body returns. ModifyExperimentInQueue sends
            // it unchanged as ModifyPayload.
            var result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(body))
            {
                return result;
            }

            try
            {
                var root = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) as Newtonsoft.Json.Linq.JObject;
                if (root == null)
                {
                    // Valid JSON that is not an object, such as an array or a number, also returns
                    // null and becomes a 400 in the caller.
                    return null;
                }

                // Uses the same field mapping as ParseTmaNewExperimentsBody, so modify and add
                // payloads share keys. Fields absent from the body are simply left out of the
                // payload.
                var si = root["sampleInfo"] as Newtonsoft.Json.Linq.JObject;
                if (si != null)
                {
                    if (si["sampleName"] != null)
                    {
                        result["sampleName"] = si["sampleName"].ToString();
                    }
                    if (si["operator"] != null)
                    {
                        result["operator"] = si["operator"].ToString();
                    }
                    if (si["project"] != null)
                    {
                        result["project"] = si["project"].ToString();
                    }
                    if (si["sampleShape"] != null)
                    {
                        result["sampleShape"] = TmaRestApiConstants
                            .NormalizeTmaSampleShapeForInstrument(si["sampleShape"].ToString());
                    }

                    TryPutDoubleProperty(si, result, "sampleSizeParam1");
                    TryPutDoubleProperty(si, result, "sampleSizeParam2");
                    TryPutDoubleProperty(si, result, "sampleSizeParam3");
                    AppendTmaSemanticSampleSizeFromSampleInfo(si, result);
                }

                var modProc = root["procedure"] as Newtonsoft.Json.Linq.JObject;
                AppendThermalSegmentsToDict(modProc, result);

                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Copies each name in SemanticSampleSizePropertyNames that holds a number or numeric
        /// string. PayloadHasSemanticSampleSizes iterates the same constant, so both stay in step.
        /// </summary>
        private static void AppendTmaSemanticSampleSizeFromSampleInfo(
            Newtonsoft.Json.Linq.JObject si,
            Dictionary<string, object> d)
        {
            if (si == null || d == null)
            {
                return;
            }

            foreach (var name in TmaRestApiConstants.SemanticSampleSizePropertyNames)
            {
                TryPutDoubleProperty(si, d, name);
            }
        }

        /// <summary>
        /// Adds <c>jo[propertyName]</c> to <paramref name="d"/> as a <see cref="double"/> when the
        /// JSON value is a number or numeric string. Used for optional sample geometry fields.
        /// </summary>
        private static void TryPutDoubleProperty(
            Newtonsoft.Json.Linq.JObject jo,
            Dictionary<string, object> d,
            string propertyName)
        {
            if (jo == null || d == null || string.IsNullOrEmpty(propertyName))
            {
                return;
            }

            double numeric;
            // A value such as "abc" or true is skipped silently and leaves any earlier entry for
            // that key untouched.
            if (!TryJTokenToDouble(jo[propertyName], out numeric))
            {
                return;
            }

            d[propertyName] = numeric;
        }

        /// <summary>
        /// Accepts only JSON numbers and numeric strings. Strings parse with the invariant culture
        /// and NumberStyles.Float, so "12.5" and "1e3" succeed while "12,5" and "1,000" fail;
        /// booleans, objects and arrays return false with the value left at 0.
        /// </summary>
        private static bool TryJTokenToDouble(Newtonsoft.Json.Linq.JToken t, out double value)
        {
            value = 0;
            if (t == null || t.Type == Newtonsoft.Json.Linq.JTokenType.Null
                || t.Type == Newtonsoft.Json.Linq.JTokenType.Undefined)
            {
                return false;
            }

            switch (t.Type)
            {
                case Newtonsoft.Json.Linq.JTokenType.Float:
                case Newtonsoft.Json.Linq.JTokenType.Integer:
                    // The catches turn numeric conversion failures into a false result instead of
                    // letting the exception reach the parser's outer catch.
                    try
                    {
                        value = t.Value<double>();
                        return true;
                    }
                    catch (FormatException)
                    {
                        return false;
                    }
                    catch (OverflowException)
                    {
                        return false;
                    }
                case Newtonsoft.Json.Linq.JTokenType.String:
                    return double.TryParse(
                        t.ToString(),
                        NumberStyles.Float,
                        CultureInfo.InvariantCulture,
                        out value);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Requires <c>sampleShape</c> on every <c>newExperiments</c> item that carries semantic
        /// <c>sampleSize</c> properties. Skips validation when <c>payloads</c> is null (parser failure).
        /// </summary>
        internal static void ValidateTmaNewExperimentPayloadsForSampleShape(List<Dictionary<string, object>> payloads)
        {
            // Both callers already reject a null payload list before calling, so this return
            // covers only direct calls.
            if (payloads == null)
            {
                return;
            }

            foreach (var d in payloads)
            {
                // The first item that carries any semantic size while lacking a sampleShape, or
                // having only whitespace, fails the whole request with 400. Items without semantic
                // sizes need no shape.
                if (PayloadHasSemanticSampleSizes(d) && !PayloadHasNonEmptySampleShape(d))
                {
                    throw new TmaApiException(
                        "INVALID_PARAMETER",
                        "sampleInfo.sampleShape is required when sending semantic dimension fields (lengthMm, widthMm, "
                        + "thicknessMm, etc.).",
                        400);
                }
            }
        }

        /// <summary>
        /// The parsers store only successfully converted doubles, so a present key with a non-null
        /// value means a numeric semantic size was supplied.
        /// </summary>
        private static bool PayloadHasSemanticSampleSizes(Dictionary<string, object> d)
        {
            if (d == null)
            {
                return false;
            }

            foreach (var name in TmaRestApiConstants.SemanticSampleSizePropertyNames)
            {
                object v;
                if (d.TryGetValue(name, out v) && v != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the value stored after conversion to instrument form, because the parsers store
        /// the converted shape rather than the raw text.
        /// </summary>
        private static bool PayloadHasNonEmptySampleShape(Dictionary<string, object> d)
        {
            object v;
            if (d == null || !d.TryGetValue("sampleShape", out v) || v == null)
            {
                return false;
            }

            var s = v.ToString();
            return !string.IsNullOrWhiteSpace(s);
        }

        /// <summary>
        /// Maps Manager InfoEx from the queue controller add request.
        /// </summary>
        private static DscAddToRunningQueueData MapTmaAddToQueueFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                // A null reply map yields default data, which the caller still reports as a
                // success.
                return new DscAddToRunningQueueData();
            }

            var ids = new List<string>();
            object raw;
            if (infoEx.TryGetValue("AddedExperimentIds", out raw))
            {
                var enumerable = raw as System.Collections.IEnumerable;
                if (enumerable != null)
                {
                    foreach (var o in enumerable)
                    {
                        // Null entries and entries whose text is empty are dropped. Count is taken
                        // after filtering, so it matches the ids returned.
                        var s = o != null ? o.ToString() : null;
                        if (!string.IsNullOrEmpty(s))
                        {
                            ids.Add(s);
                        }
                    }
                }
            }

            return new DscAddToRunningQueueData
            {
                AddedExperimentIds = ids,
                Count = ids.Count
            };
        }

        /// <summary>
        /// The defaults differ by level. The overall Valid defaults to true when missing or
        /// unparsable, while each row's Valid defaults to false, so a listed row without a flag
        /// counts as invalid. Rows that are not Dictionary&lt;string, object&gt; are skipped.
        /// </summary>
        private static TmaQueueValidationData MapTmaQueueValidationFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                return new TmaQueueValidationData
                {
                    Valid = true,
                    InvalidExperiments = new List<TmaQueuedExperimentValidationResult>()
                };
            }

            var valid = SafeToBool(infoEx.TryGetValue("Valid", out var validObj) ? validObj : null, defaultValue: true);
            var invalid = new List<TmaQueuedExperimentValidationResult>();
            if (infoEx.TryGetValue("InvalidExperiments", out var listObj))
            {
                if (listObj is IEnumerable listIt)
                {
                    foreach (var item in listIt)
                    {
                        if (item is Dictionary<string, object> row)
                        {
                            invalid.Add(new TmaQueuedExperimentValidationResult
                            {
                                ExperimentId = row.TryGetValue("ExperimentId", out var eo) ? eo?.ToString() : null,
                                Valid = SafeToBool(row.TryGetValue("Valid", out var vo) ? vo : null, defaultValue: false),
                                Errors = MapTmaValidationErrorItemsFromDict(row, "Errors"),
                                Warnings = MapTmaValidationErrorItemsFromDict(row, "Warnings"),
                            });
                        }
                    }
                }
            }

            return new TmaQueueValidationData
            {
                Valid = valid,
                InvalidExperiments = invalid
            };
        }

        /// <summary>
        /// A missing reply map or Valid entry counts as valid with empty error and warning lists.
        /// The backend must report failures explicitly.
        /// </summary>
        private static TmaExperimentValidationData MapTmaExperimentValidationFromInfoEx(Dictionary<string, object> infoEx)
        {
            if (infoEx == null)
            {
                return new TmaExperimentValidationData
                {
                    Valid = true,
                    Errors = new List<TmaValidationErrorItem>(),
                    Warnings = new List<TmaValidationErrorItem>()
                };
            }

            return new TmaExperimentValidationData
            {
                Valid = SafeToBool(infoEx.TryGetValue("Valid", out var v) ? v : null, defaultValue: true),
                Errors = MapTmaValidationErrorItemsFromDict(infoEx, "Errors"),
                Warnings = MapTmaValidationErrorItemsFromDict(infoEx, "Warnings"),
            };
        }

        /// <summary>
        /// Returns an empty list when the key is missing or its value is not enumerable. Code and
        /// Message become empty strings when absent or null, while Path stays null.
        /// </summary>
        private static List<TmaValidationErrorItem> MapTmaValidationErrorItemsFromDict(Dictionary<string, object> d, string key)
        {
            var result = new List<TmaValidationErrorItem>();
            if (d == null || !d.TryGetValue(key, out var obj) || !(obj is IEnumerable en))
            {
                return result;
            }

            foreach (var jo in en)
            {
                if (jo is Dictionary<string, object> dictError)
                {
                    result.Add(new TmaValidationErrorItem
                    {
                        Code = dictError.TryGetValue("Code", out var c) ? c?.ToString() ?? "" : "",
                        Message = dictError.TryGetValue("Message", out var m) ? m?.ToString() ?? "" : "",
                        Path = dictError.TryGetValue("Path", out var p) ? p?.ToString() : null,
                    });
                }
            }

            return result;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Rejects furnace/probe/length motion while a run, calibration, or another concurrent motion is in progress.
        /// </summary>
        private void EnsureNoConcurrentTmaMotion(RequestContext context)
        {
            bool instrumentIsBusy;
            double? currentTemperatureC;
            var furnace = GetFurnaceStatusInternal(out instrumentIsBusy, out currentTemperatureC);
            var probe = GetProbeStatusInternal();
            var length = GetLengthStatusInternal();
            // The checks run in this order and the first match wins, so a busy instrument with a
            // moving probe reports INSTRUMENT_BUSY. All three statuses are fetched first, so a
            // backend failure in any of them takes priority over the conflict codes.
            if (instrumentIsBusy)
            {
                throw new TmaApiException(
                    "INSTRUMENT_BUSY",
                    "A test or calibration is running; motion and length operations are not allowed",
                    409);
            }
            if (furnace.IsMoving)
            {
                throw new TmaApiException("FURNACE_IN_MOTION", "Furnace is currently in motion", 409);
            }
            if (probe.IsMoving)
            {
                throw new TmaApiException("PROBE_ALREADY_MOVING", "Probe is currently moving", 409);
            }
            if (length.IsMeasuring || length.IsZeroing)
            {
                throw new TmaApiException(
                    "LENGTH_OPERATION_IN_PROGRESS",
                    "A length zero or measure operation is in progress",
                    409);
            }
        }

        /// <summary>
        /// Validates that the instrument supports TMA operations.
        /// </summary>
        private void ValidateTmaInstrument(RequestContext context)
        {
            var hasInstrument = MainApp.App as IHasInstrument;
            // No instrument is reported as 500 rather than 503. Every public endpoint hits this
            // check before any backend call.
            if (hasInstrument?.Instrument == null)
            {
                throw new TmaApiException("INSTRUMENT_OFFLINE", "No instrument available", 500);
            }
            string instrumentType = hasInstrument.Instrument.InstrumentType.ToString();
            // Uses a case-insensitive substring test, so any type name containing TMA passes,
            // including TMARH. Any other type yields 400 with the current type named in the
            // message.
            if (instrumentType.IndexOf("TMA", StringComparison.OrdinalIgnoreCase) < 0 &&
                instrumentType.IndexOf("TMARH", StringComparison.OrdinalIgnoreCase) < 0)
            {
                throw new TmaApiException("FEATURE_NOT_SUPPORTED", "TMA endpoints require a TMA instrument. Current instrument: " + instrumentType, 400);
            }
        }

        /// <summary>
        /// Effective queue type: explicit optional <paramref name="bodyOrDefaultQueueType"/> for mutating
        /// body-based queue actions, else <c>X-Instrument-Queue-Type</c>, else inference with default <c>running</c>.
        /// </summary>
        private string GetEffectiveQueueType(RequestContext context, string bodyOrDefaultQueueType = null)
        {
            try
            {
                // An ArgumentException from Resolve becomes 400 INVALID_PARAMETER carrying the
                // helper's message. Other exceptions propagate to the endpoint's catch.
                return ThermalRestQueueTypeHelper.Resolve(
                    context,
                    bodyOrDefaultQueueType,
                    "running");
            }
            catch (ArgumentException ex)
            {
                throw new TmaApiException("INVALID_PARAMETER", ex.Message, 400);
            }
        }

        private string BackendUnavailable(RequestContext context)
        {
            // Produces the same body and 503 status that the internal helpers produce when they
            // throw BACKEND_NOT_AVAILABLE. CreateErrorResponse sets the status code again.
            if (context != null) context.ResponseStatusCode = 503;
            return CreateErrorResponse(context, "BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
        }

        /// <summary>
        /// Sends furnace command via request center (returns immediately; motion continues asynchronously).
        /// </summary>
        private void SendFurnaceCommand(string position)
        {
            // Ordinal comparison, so only the exact upper-case words pass; "open" is rejected with
            // 400 before any backend call.
            if (!string.Equals(position, "OPEN", StringComparison.Ordinal)
                && !string.Equals(position, "CLOSE", StringComparison.Ordinal))
            {
                throw new TmaApiException(
                    "INVALID_PARAMETER",
                    "Furnace position must be 'OPEN' or 'CLOSE', not '" + position + "'",
                    400);
            }
            RequestCenter.Request request = new RequestCenter.Request
            {
                Facility = "TMAFEP",
                Command = string.Equals(position, "OPEN", StringComparison.Ordinal) ? "FURNACE_OPEN" : "FURNACE_CLOSE",
                Info = new Dictionary<string, string>(),
                InfoEx = new Dictionary<string, object>()
            };
            // Marks the furnace request with THERMAL_REST_MOTION_ASYNC. The probe and length
            // commands in this class are sent without this entry.
            request.InfoEx["THERMAL_REST_MOTION_ASYNC"] = true;
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
            {
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            }
            ThrowIfRequestError(request);
        }

        /// <summary>
        /// Gets furnace status via request center.
        /// </summary>
        private TmaFurnaceStatusData GetFurnaceStatusInternal(out bool instrumentIsBusy, out double? currentTemperatureC)
        {
            // Both out values are assigned up front, as the language requires before any normal
            // return; the real values are filled in further down.
            instrumentIsBusy = false;
            currentTemperatureC = null;
            RequestCenter.Request request = new RequestCenter.Request
            {
                Facility = "TMAFEP",
                Command = "GET_FURNACE_STATUS",
                Info = new Dictionary<string, string>(),
                InfoEx = new Dictionary<string, object>()
            };
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
            {
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            }
            ThrowIfRequestError(request);
            // IsOpen marks a real status reply. Without it the reply is treated as an unavailable
            // backend (503) rather than reported as a closed furnace.
            if (request.InfoEx == null || !request.InfoEx.ContainsKey("IsOpen"))
            {
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            }
            // Busy defaults to false when the flag is absent or not a boolean. The temperature
            // stays null when absent or not numeric.
            instrumentIsBusy = SafeToBool(
                request.InfoEx.TryGetValue("InstrumentIsBusy", out object instrumentBusyObj) ? instrumentBusyObj : null,
                defaultValue: false);
            currentTemperatureC = SafeToDoubleNullable(
                request.InfoEx.TryGetValue("CurrentTemperature", out object tempObj) ? tempObj : null);
            // IsOpen is read directly because its presence was checked above. MotionState defaults
            // to closed independently of IsOpen.
            return new TmaFurnaceStatusData
            {
                IsOpen = SafeToBool(request.InfoEx["IsOpen"], defaultValue: false),
                IsMoving = SafeToBool(request.InfoEx.TryGetValue("IsMoving", out object isMovingObj) ? isMovingObj : null, defaultValue: false),
                MotionState = SafeToString(request.InfoEx.TryGetValue("MotionState", out object stateObj) ? stateObj : null, defaultValue: "closed")
            };
        }

        /// <summary>
        /// Sends probe command via request center (returns immediately).
        /// </summary>
        private void SendProbeCommand(string command)
        {
            // The command string is passed through unchecked. The callers in this class supply
            // only PROBE_UP or PROBE_DOWN.
            RequestCenter.Request request = new RequestCenter.Request
            {
                Facility = "TMAFEP",
                Command = command,
                Info = new Dictionary<string, string>(),
                InfoEx = new Dictionary<string, object>()
            };
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
            {
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            }
            ThrowIfRequestError(request);
        }

        /// <summary>
        /// Blocks until probe <c>IsMoving</c> is false or timeout (used only between consecutive <c>PROBE_UP</c> calls).
        /// </summary>
        private void WaitUntilProbeNotMoving(int timeoutSeconds)
        {
            // The only caller passes 120, so this fallback matters only if that value changes.
            if (timeoutSeconds <= 0)
            {
                timeoutSeconds = 120;
            }

            var deadline = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (true)
            {
                var p = GetProbeStatusInternal();
                if (!p.IsMoving)
                {
                    break;
                }

                // The deadline is checked after each status read, so a probe still moving at 120 s
                // leads to a 408 while the first raise may still be running.
                if (DateTime.UtcNow >= deadline)
                {
                    throw new TmaApiException(
                        "TIMEOUT",
                        "Timeout waiting for probe motion to complete before second raise step",
                        408);
                }

                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Gets probe status via request center.
        /// </summary>
        private TmaProbeStatusData GetProbeStatusInternal()
        {
            RequestCenter.Request request = new RequestCenter.Request
            {
                Facility = "TMAFEP",
                Command = "GET_PROBE_STATUS",
                Info = new Dictionary<string, string>(),
                InfoEx = new Dictionary<string, object>()
            };
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
            {
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            }
            ThrowIfRequestError(request);
            // Position marks a real reply, just as IsOpen does for the furnace. Without it the
            // call answers 503 instead of assuming down.
            if (request.InfoEx == null || !request.InfoEx.ContainsKey("Position"))
            {
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            }
            // When present, each field is copied with ToString; the defaults down and
            // PROBE_POSITION_STATE_DOWN apply only when a value is null or missing.
            return new TmaProbeStatusData
            {
                Position = SafeToString(request.InfoEx["Position"], defaultValue: "down"),
                IsMoving = SafeToBool(request.InfoEx.TryGetValue("IsMoving", out object pmoveObj) ? pmoveObj : null, defaultValue: false),
                PositionState = SafeToString(request.InfoEx.TryGetValue("PositionState", out object ppsObj) ? ppsObj : null, defaultValue: "PROBE_POSITION_STATE_DOWN")
            };
        }

        /// <summary>
        /// Gets the probe type from the instrument.
        /// </summary>
        private TmaProbeConfigurationData GetProbeConfigurationInternal()
        {
            var request = new RequestCenter.Request
            {
                Facility = "TMAFEP",
                Command = "GET_PROBE_CONFIGURATION",
                Info = new Dictionary<string, string>(),
                InfoEx = new Dictionary<string, object>()
            };
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
            {
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            }
            ThrowIfRequestError(request);
            // A reply without ProbeType is treated as an unavailable backend. A ProbeType entry
            // holding null becomes none.
            if (request.InfoEx == null || !request.InfoEx.ContainsKey("ProbeType"))
            {
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            }
            return new TmaProbeConfigurationData
            {
                ProbeType = SafeToString(request.InfoEx["ProbeType"], defaultValue: "none")
            };
        }

        /// <summary>
        /// Sends length command (<c>ZERO_LENGTH</c> / <c>MEASURE_LENGTH</c>) via request center (returns immediately).
        /// </summary>
        private void SendLengthCommand(string command)
        {
            // The command is passed through unchecked. The callers supply ZERO_LENGTH or
            // MEASURE_LENGTH.
            RequestCenter.Request request = new RequestCenter.Request
            {
                Facility = "TMAFEP",
                Command = command,
                Info = new Dictionary<string, string>(),
                InfoEx = new Dictionary<string, object>()
            };
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
            {
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            }
            ThrowIfRequestError(request);
        }

        /// <summary>
        /// Maps an <c>ErrorCode</c> entry in the request's <c>InfoEx</c> to the matching API exception.
        /// </summary>
        private static void ThrowIfRequestError(RequestCenter.Request request)
        {
            // A missing ErrorCode, or one that is not a non-empty string, means success. Callers
            // invoke this right after HandleRequest returns true and before reading other InfoEx
            // entries.
            if (request.InfoEx == null || !request.InfoEx.ContainsKey("ErrorCode"))
            {
                return;
            }
            var code = request.InfoEx["ErrorCode"] as string;
            if (string.IsNullOrEmpty(code))
            {
                return;
            }
            // Known codes map to fixed messages and statuses: conflicts give 409, bad input and
            // unsupported features give 400, a missing experiment or sequence gives 404, and
            // communication or offline failures give 503.
            switch (code)
            {
                case "INSTRUMENT_BUSY":
                    throw new TmaApiException(
                        "INSTRUMENT_BUSY",
                        "A test or calibration is running; motion and length operations are not allowed",
                        409);
                case "PROBE_ALREADY_MOVING":
                    throw new TmaApiException("PROBE_ALREADY_MOVING", "Probe is already moving", 409);
                case "LENGTH_OPERATION_IN_PROGRESS":
                    throw new TmaApiException(
                        "LENGTH_OPERATION_IN_PROGRESS",
                        "A length zero or measure operation is in progress",
                        409);
                case "FURNACE_IN_MOTION":
                    throw new TmaApiException("FURNACE_IN_MOTION", "Furnace is currently in motion", 409);
                case "FURNACE_ALREADY_MOVING":
                    throw new TmaApiException("FURNACE_ALREADY_MOVING", "Furnace is already in motion", 409);
                case "FEATURE_NOT_SUPPORTED":
                    // The message is fixed and mentions furnace control, whichever command
                    // produced the code.
                    throw new TmaApiException(
                        "FEATURE_NOT_SUPPORTED",
                        "Furnace control is not supported on this instrument type (TMARH)",
                        400);
                case "INVALID_PARAMETER":
                    var paramMsg = "Invalid parameter in request";
                    // A non-empty ErrorMessage from the backend replaces the generic text, so
                    // callers see which parameter was rejected.
                    if (request.InfoEx.TryGetValue("ErrorMessage", out var pe) && !string.IsNullOrEmpty(pe?.ToString()))
                    {
                        paramMsg = pe.ToString();
                    }
                    throw new TmaApiException("INVALID_PARAMETER", paramMsg, 400);
                case "EXPERIMENT_NOT_FOUND":
                    throw new TmaApiException("EXPERIMENT_NOT_FOUND", "Experiment not found", 404);
                case "SEQUENCE_NOT_FOUND":
                    throw new TmaApiException("SEQUENCE_NOT_FOUND", "Sequence file not found", 404);
                case "COMMUNICATION_ERROR":
                    // When the ErrorMessage key exists its value is used as is. The default text
                    // applies only when the key is missing.
                    var commMsg = request.InfoEx.TryGetValue("ErrorMessage", out var ce) ? ce?.ToString() : "Instrument communication failed";
                    throw new TmaApiException("COMMUNICATION_ERROR", commMsg, 503);
                case "INSTRUMENT_OFFLINE":
                    throw new TmaApiException("INSTRUMENT_OFFLINE", "Instrument offline or not connected", 503);
                default:
                    // Unknown codes pass through as the API code with 400. For example, ErrorCode
                    // QUEUE_LOCKED produces code QUEUE_LOCKED and the message "Operation was
                    // rejected".
                    throw new TmaApiException(code, "Operation was rejected", 400);
            }
        }

        /// <summary>
        /// Gets length status via request center (TMAFEP/GET_LENGTH_STATUS).
        /// </summary>
        private TmaLengthStatusData GetLengthStatusInternal()
        {
            var request = new RequestCenter.Request
            {
                Facility = "TMAFEP",
                Command = "GET_LENGTH_STATUS",
                Info = new Dictionary<string, string>(),
                InfoEx = new Dictionary<string, object>()
            };
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
            {
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            }
            ThrowIfRequestError(request);
            // CurrentLength marks a real length reply. Without it the call answers 503.
            if (request.InfoEx == null || !request.InfoEx.ContainsKey("CurrentLength"))
            {
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            }
            // CurrentLength falls back to 0 only when its value is null or unparsable.
            // LastMeasurement stays null when absent or null, so clients can tell that no
            // measurement exists yet.
            return new TmaLengthStatusData
            {
                CurrentLength = SafeToDouble(request.InfoEx["CurrentLength"], defaultValue: 0),
                LengthUnits = SafeToString(request.InfoEx.TryGetValue("LengthUnits", out object lu) ? lu : null, defaultValue: "mm"),
                IsZeroed = SafeToBool(request.InfoEx.TryGetValue("IsZeroed", out object iz) ? iz : null, defaultValue: false),
                IsMeasuring = SafeToBool(request.InfoEx.TryGetValue("IsMeasuring", out object im) ? im : null, defaultValue: false),
                IsZeroing = SafeToBool(request.InfoEx.TryGetValue("IsZeroing", out object iz2) ? iz2 : null, defaultValue: false),
                LastMeasurement = request.InfoEx.TryGetValue("LastMeasurement", out object lm) && lm != null
                    ? (double?)SafeToDouble(lm, 0) : null,
                LastMeasurementUnits = SafeToString(request.InfoEx.TryGetValue("LastMeasurementUnits", out object lmu) ? lmu : null, defaultValue: "mm")
            };
        }

        /// <summary>
        /// Lists experiments in a queue via request center (TMA_QUEUE/LIST_EXPERIMENTS).
        /// </summary>
        private TmaQueueExperimentsData GetQueueExperimentsInternal(string queueType)
        {
            var request = new RequestCenter.Request
            {
                Facility = "TMA_QUEUE",
                Command = "LIST_EXPERIMENTS",
                Info = new Dictionary<string, string> { { "QueueType", queueType ?? "running" } },
                InfoEx = new Dictionary<string, object>()
            };
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            ThrowIfRequestError(request);
            // A reply without Experiments gives an empty list with IsRunning false, index 0 and
            // count 0, rather than an error.
            if (request.InfoEx == null || !request.InfoEx.ContainsKey("Experiments"))
                return new TmaQueueExperimentsData { Experiments = new List<TmaQueueExperimentItem>(), QueueType = queueType };
            var items = ConvertToExperimentItems(request.InfoEx["Experiments"]);
            // The internal current index defaults to -1, which the conversion turns into 0 (no
            // current experiment). Count prefers the backend's value and falls back to the number
            // of converted items.
            return new TmaQueueExperimentsData
            {
                Experiments = items,
                QueueType = queueType,
                IsRunning = SafeToBool(request.InfoEx.TryGetValue("IsRunning", out object ir) ? ir : null, false),
                CurrentExperimentIndex = TmaInternalCurrentExperimentIndexToApiOneBased(
                    SafeToInt(request.InfoEx.TryGetValue("CurrentExperimentIndex", out object cei) ? cei : null, -1)),
                Count = request.InfoEx.TryGetValue("Count", out object cnt) ? SafeToInt(cnt, items.Count) : items.Count
            };
        }

        /// <summary>Maps the internal current experiment index to API <c>currentExperimentIndex</c> (0 = no current slot, 1+ = 1-based index).</summary>
        private static int TmaInternalCurrentExperimentIndexToApiOneBased(int internalIndex)
        {
            // Examples: -1 becomes 0, 0 becomes 1 and 4 becomes 5, so 0 is free to mean that no
            // experiment is current.
            if (internalIndex < 0)
            {
                return 0;
            }

            return internalIndex + 1;
        }

        /// <summary>
        /// HTTP/API position is 1-based (1 = front of the queue); -1 = append. The internal position is 0-based.
        /// </summary>
        private static int ApiOneBasedQueuePositionToInternalAdd(int? positionOneBased)
        {
            // Examples: null, 0 and -2 become -1 (append), 1 becomes 0 (front) and 3 becomes 2.
            if (positionOneBased == null || positionOneBased.Value <= 0)
            {
                return -1;
            }

            return positionOneBased.Value - 1;
        }

        /// <summary>
        /// An empty body yields null for the caller to replace with a default. Malformed JSON
        /// becomes 400 INVALID_PARAMETER carrying the parser's message.
        /// </summary>
        private static T DeserializeBody<T>(string body) where T : class
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return null;
            }
            try
            {
                return RestApiJsonSerializer.Deserialize<T>(body);
            }
            catch (Newtonsoft.Json.JsonException je)
            {
                throw new TmaApiException("INVALID_PARAMETER", "Invalid JSON in request body: " + je.Message, 400);
            }
        }

        /// <summary>
        /// Accepts a typed list as is or a list of dictionaries; any other shape yields an empty
        /// list. Missing ids and names become empty strings, Position becomes 0 and Status becomes
        /// Queued, with Position passed on as the backend gives it.
        /// </summary>
        private static List<TmaQueueExperimentItem> ConvertToExperimentItems(object experiments)
        {
            if (experiments is List<TmaQueueExperimentItem> typed)
            {
                return typed;
            }
            if (experiments is List<Dictionary<string, object>> dictList)
            {
                return dictList.Select(d => new TmaQueueExperimentItem
                {
                    ExperimentId = d.TryGetValue("ExperimentId", out var id) ? id?.ToString() ?? "" : "",
                    ExperimentName = d.TryGetValue("ExperimentName", out var name) ? name?.ToString() ?? "" : "",
                    Position = SafeToInt(d.TryGetValue("Position", out var pos) ? pos : null, 0),
                    Status = d.TryGetValue("Status", out var status) ? status?.ToString() ?? "Queued" : "Queued"
                }).ToList();
            }
            return new List<TmaQueueExperimentItem>();
        }

        private static int SafeToInt(object value, int defaultValue)
        {
            if (value == null) return defaultValue;
            if (value is int iv) return iv;
            // A long within int range is cast directly. For example, 5000000000L falls through to
            // text parsing, fails there and returns the default.
            if (value is long lv && lv >= int.MinValue && lv <= int.MaxValue) return (int)lv;
            // Other values are parsed from their text, so "7" gives 7 while "7.5" or "abc" gives
            // the default.
            if (int.TryParse(value.ToString(), out int parsed)) return parsed;
            return defaultValue;
        }

        private static bool SafeToBool(object value, bool defaultValue)
        {
            if (value == null) return defaultValue;
            if (value is bool bv) return bv;
            // bool.TryParse accepts only true or false text in any case, so "1" or "yes" yields
            // the default.
            if (bool.TryParse(value.ToString(), out bool parsed)) return parsed;
            return defaultValue;
        }

        private static double SafeToDouble(object value, double defaultValue)
        {
            if (value == null) return defaultValue;
            if (value is double dv) return dv;
            if (value is float fv) return fv;
            if (value is int iv) return iv;
            if (value is long lv) return lv;
            // Other numeric types such as decimal go through text. This parse uses the current
            // culture, unlike TryJTokenToDouble, which uses the invariant culture.
            if (double.TryParse(value.ToString(), out double parsed)) return parsed;
            return defaultValue;
        }

        private static string SafeToString(object value, string defaultValue)
        {
            if (value == null) return defaultValue;
            // Only null gets the default. An empty string is returned as is.
            return value.ToString();
        }

        private static double? SafeToDoubleNullable(object value)
        {
            // Follows the same conversion order as SafeToDouble but returns null instead of a
            // default, so an absent temperature or time stays null in the JSON.
            if (value == null) return null;
            if (value is double dv) return dv;
            if (value is float fv) return fv;
            if (value is int iv) return iv;
            if (value is long lv) return lv;
            if (double.TryParse(value.ToString(), out double parsed)) return parsed;
            return null;
        }

        /// <summary>
        /// Moves an experiment in queue via request center (TMA_QUEUE/MOVE_EXPERIMENT).
        /// newPositionZeroBased is 0-based index within the queue (caller passes newPosition - 1).
        /// </summary>
        private void MoveExperimentInQueueInternal(string experimentId, string queueType, int newPositionZeroBased)
        {
            // The caller has already converted to 0-based. An absent queue type is sent as
            // running.
            var request = new RequestCenter.Request
            {
                Facility = "TMA_QUEUE",
                Command = "MOVE_EXPERIMENT",
                Info = new Dictionary<string, string> { { "QueueType", queueType ?? "running" } },
                InfoEx = new Dictionary<string, object>
                {
                    { "ExperimentId", experimentId },
                    { "NewPosition", newPositionZeroBased }
                }
            };
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            ThrowIfRequestError(request);
        }

        /// <summary>
        /// Removes experiment from queue via request center (TMA_QUEUE/REMOVE_EXPERIMENT).
        /// </summary>
        private void RemoveExperimentFromQueueInternal(string experimentId)
        {
            // Only the experiment id is sent, with no queue type in Info.
            var request = new RequestCenter.Request
            {
                Facility = "TMA_QUEUE",
                Command = "REMOVE_EXPERIMENT",
                Info = new Dictionary<string, string>(),
                InfoEx = new Dictionary<string, object>
                {
                    { "ExperimentId", experimentId }
                }
            };
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            ThrowIfRequestError(request);
        }

        /// <summary>
        /// Gets queue status via request center (TMA_QUEUE/GET_STATUS).
        /// </summary>
        private TmaQueueStatusData GetQueueStatusInternal(string queueType = null)
        {
            var request = new RequestCenter.Request
            {
                Facility = "TMA_QUEUE",
                Command = "GET_STATUS",
                Info = new Dictionary<string, string> { { "QueueType", queueType ?? "running" } },
                InfoEx = new Dictionary<string, object>()
            };
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            ThrowIfRequestError(request);
            // IsRunning marks a full reply. Without it, a stopped status with zero counts is
            // returned, and the optional times and segment stay null.
            if (request.InfoEx == null || !request.InfoEx.ContainsKey("IsRunning"))
                return new TmaQueueStatusData { IsRunning = false, ScheduledQueueCount = 0, DesignQueueCount = 0 };
            return new TmaQueueStatusData
            {
                IsRunning = SafeToBool(request.InfoEx["IsRunning"], false),
                CurrentExperimentId = request.InfoEx.ContainsKey("CurrentExperimentId") ? request.InfoEx["CurrentExperimentId"]?.ToString() : null,
                ScheduledQueueCount = SafeToInt(request.InfoEx.TryGetValue("ScheduledQueueCount", out object sq) ? sq : null, 0),
                DesignQueueCount = SafeToInt(request.InfoEx.TryGetValue("DesignQueueCount", out object dq) ? dq : null, 0),
                RemainingTimeSeconds = SafeToDoubleNullable(request.InfoEx.TryGetValue("RemainingTimeSeconds", out object rsn) ? rsn : null),
                RemainingSegmentTimeSeconds = SafeToDoubleNullable(request.InfoEx.TryGetValue("RemainingSegmentTimeSeconds", out object rseg) ? rseg : null),
                MethodTimeSeconds = SafeToDoubleNullable(request.InfoEx.TryGetValue("MethodTimeSeconds", out object mt) ? mt : null),
                CurrentSegment = request.InfoEx.TryGetValue("CurrentSegment", out object cse) ? cse?.ToString() : null
            };
        }

        /// <summary>
        /// Loads sequence into queue via request center (TMA_QUEUE/LOAD_SEQUENCE).
        /// </summary>
        private void LoadSequenceIntoQueueInternal(string sequenceId, TmaQueueSequenceLoadRequest request)
        {
            // Position is sent as given in the request body, and as -1 when absent. No 1-based
            // conversion happens here, unlike CopyExperimentToQueue.
            var req = new RequestCenter.Request
            {
                Facility = "TMA_QUEUE",
                Command = "LOAD_SEQUENCE",
                Info = new Dictionary<string, string> { { "QueueType", request?.QueueType ?? "running" } },
                InfoEx = new Dictionary<string, object>
                {
                    { "SequenceId", sequenceId },
                    { "Position", request?.Position ?? -1 }
                }
            };
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(req))
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            ThrowIfRequestError(req);
        }

        /// <summary>
        /// Gets instrument errors via request center (TMAFEP/GET_INSTRUMENT_ERRORS).
        /// </summary>
        private TmaInstrumentErrorsData GetInstrumentErrorsInternal()
        {
            var request = new RequestCenter.Request
            {
                Facility = "TMAFEP",
                Command = "GET_INSTRUMENT_ERRORS",
                Info = new Dictionary<string, string>(),
                InfoEx = new Dictionary<string, object>()
            };
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                throw new TmaApiException("BACKEND_NOT_AVAILABLE", "TMA backend not available", 503);
            ThrowIfRequestError(request);
            var errorsList = new List<TmaInstrumentErrorItem>();
            if (request.InfoEx != null && request.InfoEx.TryGetValue("Errors", out object errorsObj))
            {
                // Only a List<Dictionary<string, object>> is read; any other shape yields no
                // errors and HasErrors false.
                if (errorsObj is List<Dictionary<string, object>> errDictList)
                {
                    foreach (var d in errDictList)
                    {
                        errorsList.Add(new TmaInstrumentErrorItem
                        {
                            Code = d.TryGetValue("Code", out object c) ? c?.ToString() ?? "" : "",
                            Message = d.TryGetValue("Message", out object m) ? m?.ToString() ?? "" : "",
                            Severity = d.TryGetValue("Severity", out object s) ? s?.ToString() : null,
                            Source = d.TryGetValue("Source", out object src) ? src?.ToString() : null
                        });
                    }
                }
            }
            return new TmaInstrumentErrorsData
            {
                HasErrors = errorsList.Count > 0,
                Errors = errorsList
            };
        }

        private string GetRouteParam(RequestContext context, string paramName)
        {
            // Route values are read from the context properties under RouteParam_ plus the name,
            // such as RouteParam_experimentId. A non-string value gives null, which callers treat
            // as missing.
            string key = "RouteParam_" + paramName;
            if (!context.Properties.TryGetValue(key, out object val))
                return null;
            return val as string;
        }

        private string CreateErrorResponse(RequestContext context, string code, string message, int statusCode)
        {
            // Sets the HTTP status on the context when one exists. The body always carries success
            // false plus the code and message.
            if (context != null) context.ResponseStatusCode = statusCode;
            var response = new ErrorResponse
            {
                Success = false,
                Error = new ErrorDetail
                {
                    Code = code,
                    Message = message
                }
            };
            return RestApiJsonSerializer.Serialize(response);
        }

        private string HandleRestApiError(RequestContext context, Exception ex)
        {
            var apiEx = ex as TmaApiException;
            // API exceptions keep their own code, message and status, which covers every
            // TmaApiException thrown in this class.
            if (apiEx != null)
            {
                return CreateErrorResponse(context, apiEx.Code, apiEx.Message, apiEx.StatusCode);
            }
            RestApiLogger.LogError("Unexpected exception in TMA handler: " + ex.GetType().Name, ex);
            // ArgumentNullException derives from ArgumentException, so both land here with 400, as
            // do JSON errors that were not already wrapped. Every other exception becomes 500.
            int statusCode = (ex is ArgumentException || ex is ArgumentNullException || ex is Newtonsoft.Json.JsonException) ? 400 : 500;
            // The client receives a sanitized message under INTERNAL_ERROR. The full exception
            // goes only to RestApiLogger.
            return CreateErrorResponse(context, "INTERNAL_ERROR", ErrorSanitizer.SanitizeException(ex, "An error occurred processing your request."), statusCode);
        }

        #endregion
    }
}
