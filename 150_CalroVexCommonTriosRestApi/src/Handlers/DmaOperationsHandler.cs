/*
 * Serves the DMA instrument REST routes by turning each call into a RequestCenter request to the
 * DMA_REST facility and wrapping the driver's JSON reply in a success envelope. Most routes go
 * through GetJsonOrDefault or PostJsonOrDefault. These first check that the app's instrument is a
 * DMA (ValidateDmaInstrument) and is online (EnsureDmaOnline), then call TryDmaDriver and read
 * DMA_REST_JSON_RESULT from the dictionary they passed in. Error codes reported by the driver
 * become DmaApiException with a mapped HTTP status. Errors on these paths are caught and passed to
 * HandleDmaError, so the routes return a JSON error body instead of throwing. Two wait routes poll
 * the lightweight status every half second until their condition holds or the timeout passes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using CalroVex.Common.TriosRestApi.Middleware;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RequestCenter;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// DMA routes. Commands are forwarded through RequestCenter to the DMA_REST facility.
    /// </summary>
    internal class DmaOperationsHandler : BaseApiHandler
    {
        /// <summary>
        /// Throws 500 INSTRUMENT_OFFLINE when the app exposes no instrument. Throws 400
        /// INVALID_INSTRUMENT_TYPE when the instrument's type name is not a DMA type, unless the
        /// request context carries an InstrumentId string that resolves to the Dma kind.
        /// </summary>
        private static void ValidateDmaInstrument(RequestContext context)
        {
            var appWithInst = MainApp.App as IHasInstrument;
            if (appWithInst?.Instrument == null)
            {
                throw new DmaApiException("INSTRUMENT_OFFLINE", "No instrument available", (int)HttpStatusCode.InternalServerError);
            }

            var typeName = appWithInst.Instrument.InstrumentType.ToString();
            var matchedDefinition = InstrumentRouteDispatcher.IsDmaInstrumentType(typeName);
            if (!matchedDefinition)
            {
                // Also allow when the instrument was resolved via InstrumentId.
                if (context?.Properties != null && context.Properties.TryGetValue("InstrumentId", out var iidObj)
                    && iidObj is string iid
                    && InstrumentRouteDispatcher.TryResolveKindFromInstrumentId(iid).GetValueOrDefault() == InstrumentRouteDispatcher.InstrumentKind.Dma)
                {
                    return;
                }

                throw new DmaApiException("INVALID_INSTRUMENT_TYPE", "DMA endpoints require an NGDMA instrument. Current: " + typeName,
                    (int)HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Unlike ValidateDmaInstrument, a missing instrument here gives 503 rather than 500, the
        /// same as an instrument that reports itself offline.
        /// </summary>
        private static void EnsureDmaOnline(RequestContext context)
        {
            var app = MainApp.App as IHasInstrument;
            if (app?.Instrument == null || !app.Instrument.IsOnline)
            {
                throw new DmaApiException("INSTRUMENT_OFFLINE", "Instrument offline or not connected",
                    (int)HttpStatusCode.ServiceUnavailable);
            }
        }

        /// <summary>
        /// Builds the envelope with Success false and records the HTTP status on the context. With
        /// a null context the JSON is still returned, but no status is set.
        /// </summary>
        private static string ErrorResponseJson(RequestContext context, string code, string message, int status)
        {
            if (context != null)
            {
                context.ResponseStatusCode = status;
            }

            return RestApiJsonSerializer.Serialize(new ErrorResponse
            {
                Success = false,
                Error = new ErrorDetail
                {
                    Code = code,
                    Message = message
                }
            });
        }

        /// <summary>
        /// Returns false when no handler took the command. When a handler took it, error codes left
        /// in InfoEx are thrown as DmaApiException before returning true, and callers then read any
        /// result from the dictionary they passed in. A null infoEx is replaced by a new one, so a
        /// caller that passes null learns only the true or false outcome.
        /// </summary>
        internal static bool TryDmaDriver(string command, Dictionary<string, object> infoEx)
        {
            // Info is always sent empty; arguments and results travel only in InfoEx.
            var req = new Request
            {
                Facility = "DMA_REST",
                Command = command,
                Info = new Dictionary<string, string>(),
                InfoEx = infoEx ?? new Dictionary<string, object>()
            };
            if (!RequestCenter.RequestCenter.Manager.HandleRequest(req))
            {
                return false;
            }

            // Error codes are inspected only for handled requests; an unhandled request returns
            // false without looking at InfoEx.
            ThrowIfDmaDriverError(req);
            return true;
        }

        /// <summary>
        /// Does nothing unless InfoEx holds a non-null ErrorCode; otherwise it always throws. The
        /// code is compared case-insensitively to pick a status that defaults to 500. For example,
        /// OUT_OF_RANGE gives 422, STATE_TRANSITION_NOT_ALLOWED gives 409 and an unlisted code
        /// keeps 500. The code string itself is passed through unchanged.
        /// </summary>
        private static void ThrowIfDmaDriverError(IRequest request)
        {
            if (request?.InfoEx == null || !request.InfoEx.TryGetValue("ErrorCode", out var codeObj) || codeObj == null)
            {
                return;
            }

            var code = codeObj.ToString();
            // A missing ErrorMessage key gives "Error". A key that is present but null gives null
            // here, and the throw below also turns that into "Error".
            var message = request.InfoEx.TryGetValue("ErrorMessage", out var messageObj) ? messageObj?.ToString() : "Error";
            var status = (int)HttpStatusCode.InternalServerError;
            if (string.Equals(code, "INVALID_PARAMETER", StringComparison.OrdinalIgnoreCase))
            {
                status = (int)HttpStatusCode.BadRequest;
            }

            if (string.Equals(code, "OUT_OF_RANGE", StringComparison.OrdinalIgnoreCase))
            {
                status = 422;
            }

            if (string.Equals(code, "UI_UNAVAILABLE", StringComparison.OrdinalIgnoreCase))
            {
                status = (int)HttpStatusCode.ServiceUnavailable;
            }

            if (string.Equals(code, "INSTRUMENT_OFFLINE", StringComparison.OrdinalIgnoreCase))
            {
                status = (int)HttpStatusCode.ServiceUnavailable;
            }

            if (string.Equals(code, "STATE_TRANSITION_NOT_ALLOWED", StringComparison.OrdinalIgnoreCase))
            {
                status = (int)HttpStatusCode.Conflict;
            }

            if (string.Equals(code, "INSTRUMENT_BUSY", StringComparison.OrdinalIgnoreCase))
            {
                status = (int)HttpStatusCode.Conflict;
            }

            if (string.Equals(code, "FEATURE_NOT_SUPPORTED", StringComparison.OrdinalIgnoreCase))
            {
                status = 501;
            }

            if (string.Equals(code, "NO_EXPERIMENT", StringComparison.OrdinalIgnoreCase))
            {
                status = (int)HttpStatusCode.NotFound;
            }

            throw new DmaApiException(code, message ?? "Error", status);
        }

        /// <summary>
        /// Shared read path. It validates the instrument, checks that it is online unless
        /// requireOnline is false, runs the command and wraps the JSON result as Data. A command
        /// that goes unhandled, or is handled without a string result, gives 501 NOT_IMPLEMENTED.
        /// The success path leaves the context status as it was.
        /// </summary>
        private string GetJsonOrDefault(RequestContext context, string command, bool requireOnline = true)
        {
            try
            {
                ValidateDmaInstrument(context);
                if (requireOnline)
                {
                    EnsureDmaOnline(context);
                }

                var infoEx = new Dictionary<string, object>();
                if (TryDmaDriver(command, infoEx) && infoEx.TryGetValue("DMA_REST_JSON_RESULT", out var jObj) && jObj is string jsonStr)
                {
                    // The driver result must be JSON text. JToken.Parse throws a JsonException on
                    // malformed text, which HandleDmaError reports as 400.
                    return RestApiJsonSerializer.Serialize(new DmaSuccessResponse { Success = true, Data = JToken.Parse(jsonStr) });
                }

                return ErrorResponseJson(context, "NOT_IMPLEMENTED", "The connected instrument did not handle this read operation.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleDmaError(context, ex);
            }
        }

        /// <summary>
        /// Shared write path. It always requires an online DMA and sets successCode on handled
        /// commands: 200 by default, 201 where the caller passes it for creates. A handled command
        /// with no string result still succeeds, just without Data. An unhandled one returns 501
        /// stating that nothing was applied.
        /// </summary>
        private string PostJsonOrDefault(RequestContext context, string body, string command, int successCode = 200)
        {
            try
            {
                ValidateDmaInstrument(context);
                EnsureDmaOnline(context);
                var infoEx = new Dictionary<string, object>();
                // A null body leaves the Body key out entirely, while an empty string is still
                // passed.
                if (body != null)
                {
                    infoEx["Body"] = body;
                }

                if (TryDmaDriver(command, infoEx))
                {
                    if (infoEx.TryGetValue("DMA_REST_JSON_RESULT", out var jObj) && jObj is string jsonStr)
                    {
                        if (context != null)
                        {
                            context.ResponseStatusCode = successCode;
                        }

                        return RestApiJsonSerializer.Serialize(new DmaSuccessResponse
                        {
                            Success = true,
                            Data = JToken.Parse(jsonStr)
                        });
                    }

                    if (context != null)
                    {
                        context.ResponseStatusCode = successCode;
                    }

                    return RestApiJsonSerializer.Serialize(new DmaSuccessResponse { Success = true });
                }

                return ErrorResponseJson(context, "NOT_IMPLEMENTED",
                    "The connected instrument did not handle this write operation; no changes were applied.", 501);
            }
            catch (Exception ex)
            {
                return HandleDmaError(context, ex);
            }
        }

        /// <summary>
        /// DmaApiException keeps its own code, message and status. Any other exception is logged
        /// and reported as INTERNAL_ERROR with a sanitized message.
        /// </summary>
        private string HandleDmaError(RequestContext context, Exception ex)
        {
            if (ex is DmaApiException dmaEx)
            {
                return ErrorResponseJson(context, dmaEx.Code, dmaEx.Message, dmaEx.StatusCode);
            }

            RestApiLogger.LogError("DMA handler: " + ex.GetType().Name, ex);
            // JsonException and ArgumentException, including JSON parse failures of driver
            // results, give 400; every other exception gives 500.
            var status = ex is JsonException || ex is ArgumentException ? (int)HttpStatusCode.BadRequest : (int)HttpStatusCode.InternalServerError;
            return ErrorResponseJson(context, "INTERNAL_ERROR",
                ErrorSanitizer.SanitizeException(ex, "An error occurred processing your request."), status);
        }

        /// <summary>
        /// Plain read routes use GetJsonOrDefault with its online check and return the driver JSON
        /// unchanged as Data.
        /// </summary>
        public string GetStatus(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_DMA_STATUS");
        }

        public string GetInstrumentErrors(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_DMA_ERRORS");
        }

        /// <summary>
        /// Uses the CONTROL_PANEL_SIGNALS facility instead of DMA_REST and does not require the
        /// instrument to be online. It does not run ThrowIfDmaDriverError, so any error keys in
        /// InfoEx go straight to the mapper. An unhandled request gives 503 FEATURE_NOT_SUPPORTED.
        /// </summary>
        public string GetControlPanelSignals(RequestContext context)
        {
            try
            {
                ValidateDmaInstrument(context);
                var request = new Request
                {
                    Facility = "CONTROL_PANEL_SIGNALS",
                    Command = "GET_SIGNALS",
                    Info = new Dictionary<string, string>(),
                    InfoEx = new Dictionary<string, object>()
                };
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                {
                    return ErrorResponseJson(context, "FEATURE_NOT_SUPPORTED",
                        "Control-panel signals are not available (instrument backend did not handle the request).", 503);
                }

                var payload = ControlPanelSignalsInfoExMapper.Map(request.InfoEx);
                return RestApiJsonSerializer.Serialize(new ControlPanelSignalsResponse { Success = true, Data = payload });
            }
            catch (Exception ex)
            {
                return HandleDmaError(context, ex);
            }
        }

        /// <summary>
        /// Polls the lightweight status every 500 ms until instrumentIsBusy is false, returning a
        /// bare success, or until the timeout passes, giving 408 TIMEOUT. The timeout is the
        /// timeout query value in seconds, so timeout=5 allows roughly ten polls. Zero or a
        /// negative value falls back to 120.
        /// </summary>
        public string WaitUntilIdle(RequestContext context)
        {
            try
            {
                ValidateDmaInstrument(context);
                var timeoutSec = QueryStringHelper.ParseQueryInt(context, "timeout", 120);
                if (timeoutSec <= 0)
                {
                    timeoutSec = 120;
                }

                // The deadline is computed in UTC so that local clock changes such as daylight
                // saving do not move it.
                var endUtc = DateTime.UtcNow.AddSeconds(timeoutSec);
                while (DateTime.UtcNow < endUtc)
                {
                    // Any failure while reading status, including an offline instrument, ends the
                    // wait with that error, since the state is unknown.
                    var statusJson = JObject.Parse(GetLightweightStatusJson(context));

                    // A status without instrumentIsBusy counts as not busy and ends the wait at
                    // once. When the driver gives no result, the fallback from
                    // GetLightweightStatusJson reports busy, so the loop then runs until the
                    // timeout.
                    var busy = statusJson["instrumentIsBusy"]?.Value<bool>() ?? false;
                    if (!busy)
                    {
                        return RestApiJsonSerializer.Serialize(new DmaSuccessResponse { Success = true });
                    }

                    // The sleep blocks the request thread for the whole wait.
                    Thread.Sleep(500);
                }

                throw new DmaApiException("TIMEOUT", "Timeout waiting for idle", (int)HttpStatusCode.RequestTimeout);
            }
            catch (Exception ex)
            {
                return HandleDmaError(context, ex);
            }
        }

        /// <summary>
        /// Returns the raw status JSON with no envelope. It throws for a non-DMA or offline
        /// instrument and for driver errors. When the command is unhandled or returns no string, it
        /// returns a fixed object with procedureState Idle and instrumentIsBusy true.
        /// </summary>
        private string GetLightweightStatusJson(RequestContext context)
        {
            ValidateDmaInstrument(context);
            EnsureDmaOnline(context);
            var infoEx = new Dictionary<string, object>();
            if (TryDmaDriver("GET_DMA_LIGHTWEIGHT_STATUS", infoEx)
                && infoEx.TryGetValue("DMA_REST_JSON_RESULT", out var jObj)
                && jObj is string jsonStr)
            {
                return jsonStr;
            }

            return new JObject { ["procedureState"] = "Idle", ["instrumentIsBusy"] = true }.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Polls like WaitUntilIdle but waits for procedureState to equal Test, ignoring case. The
        /// default and fallback timeout is 30 seconds.
        /// </summary>
        public string WaitForTestStarted(RequestContext context)
        {
            try
            {
                ValidateDmaInstrument(context);
                var timeoutSec = QueryStringHelper.ParseQueryInt(context, "timeout", 30);
                if (timeoutSec <= 0)
                {
                    timeoutSec = 30;
                }

                var endUtc = DateTime.UtcNow.AddSeconds(timeoutSec);
                while (DateTime.UtcNow < endUtc)
                {
                    // Unlike WaitUntilIdle, a failure while reading status, including an offline
                    // instrument, does not end this wait. The status stays an empty object for
                    // that poll, its missing procedureState reads as Idle, and polling continues
                    // until the deadline.
                    var statusJson = new JObject();
                    try
                    {
                        statusJson = JObject.Parse(GetLightweightStatusJson(context));
                    }
                    catch
                    {
                        // ignore
                    }

                    var ps = statusJson["procedureState"]?.Value<string>() ?? "Idle";
                    if (string.Equals(ps, "Test", StringComparison.OrdinalIgnoreCase))
                    {
                        return RestApiJsonSerializer.Serialize(new DmaSuccessResponse { Success = true });
                    }

                    Thread.Sleep(500);
                }

                throw new DmaApiException("TIMEOUT", "Timeout waiting for test to start", (int)HttpStatusCode.RequestTimeout);
            }
            catch (Exception ex)
            {
                return HandleDmaError(context, ex);
            }
        }

        /// <summary>
        /// Returns code FEATURE_NOT_SUPPORTED with status 404, whereas the same code coming from
        /// the driver maps to 501 in ThrowIfDmaDriverError.
        /// </summary>
        public string JsonNotSupportedOnThisPath(RequestContext context, string path)
        {
            return ErrorResponseJson(context, "FEATURE_NOT_SUPPORTED",
                "Path '" + path + "' is not part of the DMA instrument API for this installation.", (int)HttpStatusCode.NotFound);
        }

        public string GetMotorStatus(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_DMA_MOTOR_STATUS");
        }

        /// <summary>
        /// The write routes differ only in command name. PUT and PATCH routes also go through
        /// PostJsonOrDefault, so they share its online check, its Body key and its success status.
        /// </summary>
        public string PostMotorMode(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "POST_DMA_MOTOR_MODE");
        }

        public string PutMotorAbsolutePosition(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_DMA_MOTOR_ABSOLUTE_POSITION");
        }

        public string PutMotorPreload(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_DMA_MOTOR_PRELOAD");
        }

        public string GetTemperature(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_DMA_TEMPERATURE");
        }

        public string PutTemperature(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_DMA_TEMPERATURE");
        }

        public string GetCoolingGas(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_DMA_COOLING_GAS");
        }

        public string PutCoolingGas(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_DMA_COOLING_GAS");
        }

        public string GetGeometry(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_DMA_GEOMETRY");
        }

        /// <summary>
        /// Paged read. Limit defaults to 50 and is passed on as given, with no clamping in this
        /// method. The cursor is forwarded only when it is non-empty, so a request without one
        /// sends no Cursor key.
        /// </summary>
        public string GetGeometryAvailable(RequestContext context)
        {
            try
            {
                ValidateDmaInstrument(context);
                EnsureDmaOnline(context);
                var infoEx = new Dictionary<string, object>
                {
                    ["Limit"] = QueryStringHelper.ParseQueryInt(context, "limit", 50)
                };
                // A null context or request skips the cursor but still sends Limit to the driver.
                var qs = context?.Request?.QueryString;
                if (qs != null && !string.IsNullOrEmpty(qs["cursor"]))
                {
                    infoEx["Cursor"] = qs["cursor"];
                }

                if (TryDmaDriver("GET_DMA_GEOMETRY_AVAILABLE", infoEx)
                    && infoEx.TryGetValue("DMA_REST_JSON_RESULT", out var jObj)
                    && jObj is string jsonStr)
                {
                    return RestApiJsonSerializer.Serialize(new DmaSuccessResponse { Success = true, Data = JToken.Parse(jsonStr) });
                }

                return ErrorResponseJson(context, "NOT_IMPLEMENTED", "The connected instrument did not handle this read operation.", 501);
            }
            catch (Exception ex)
            {
                return HandleDmaError(context, ex);
            }
        }

        /// <summary>
        /// Creates report 201 instead of the default 200.
        /// </summary>
        public string PostGeometryCreate(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "POST_DMA_GEOMETRY_CREATE", 201);
        }

        public string PostGeometryDelete(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "POST_DMA_GEOMETRY_DELETE");
        }

        public string PutGeometry(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_DMA_GEOMETRY");
        }

        public string PatchGeometry(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PATCH_DMA_GEOMETRY");
        }

        /// <summary>
        /// Unlike GetJsonOrDefault, an unhandled command or a missing result is reported as 404
        /// NO_EXPERIMENT instead of 501. Driver error codes still throw and are mapped as usual.
        /// </summary>
        public string GetExperiment(RequestContext context)
        {
            try
            {
                ValidateDmaInstrument(context);
                EnsureDmaOnline(context);
                var infoEx = new Dictionary<string, object>();
                if (TryDmaDriver("GET_DMA_EXPERIMENT", infoEx))
                {
                    if (infoEx.TryGetValue("DMA_REST_JSON_RESULT", out var jObj) && jObj is string jsonStr)
                    {
                        return RestApiJsonSerializer.Serialize(new DmaSuccessResponse { Success = true, Data = JToken.Parse(jsonStr) });
                    }
                }

                if (context != null)
                {
                    context.ResponseStatusCode = (int)HttpStatusCode.NotFound;
                }

                return ErrorResponseJson(context, "NO_EXPERIMENT", "No experiment is loaded.", (int)HttpStatusCode.NotFound);
            }
            catch (Exception ex)
            {
                return HandleDmaError(context, ex);
            }
        }

        public string PostProcedureLoad(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "POST_DMA_PROCEDURE_LOAD", 201);
        }

        /// <summary>
        /// Follows the same pattern as GetExperiment. A missing procedure result gives 404 with the
        /// NO_EXPERIMENT code, and the message names the procedure.
        /// </summary>
        public string GetProcedure(RequestContext context)
        {
            try
            {
                ValidateDmaInstrument(context);
                EnsureDmaOnline(context);
                var infoEx = new Dictionary<string, object>();
                if (TryDmaDriver("GET_DMA_PROCEDURE", infoEx))
                {
                    if (infoEx.TryGetValue("DMA_REST_JSON_RESULT", out var jObj) && jObj is string jsonStr)
                    {
                        return RestApiJsonSerializer.Serialize(new DmaSuccessResponse { Success = true, Data = JToken.Parse(jsonStr) });
                    }
                }

                if (context != null)
                {
                    context.ResponseStatusCode = (int)HttpStatusCode.NotFound;
                }

                return ErrorResponseJson(context, "NO_EXPERIMENT", "No procedure is loaded.", (int)HttpStatusCode.NotFound);
            }
            catch (Exception ex)
            {
                return HandleDmaError(context, ex);
            }
        }

        /// <summary>
        /// PATCH is sent as the PATCH_DMA_PROCEDURE_OVERRIDE command, with the body passed unparsed
        /// under Body.
        /// </summary>
        public string PatchProcedure(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PATCH_DMA_PROCEDURE_OVERRIDE");
        }

        /// <summary>
        /// Sample routes use the shared read and write paths with no extra checks.
        /// </summary>
        public string GetSampleInfo(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_DMA_SAMPLE_INFO");
        }

        public string PutSampleInfo(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_DMA_SAMPLE_INFO");
        }

        public string GetSampleDimensions(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_DMA_SAMPLE_DIMENSIONS");
        }

        public string PutSampleDimensions(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_DMA_SAMPLE_DIMENSIONS");
        }
    }
}
