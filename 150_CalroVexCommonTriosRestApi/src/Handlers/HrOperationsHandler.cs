/*
 * Turns HR rheometer REST calls into HR_REST requests for RequestCenter's manager and wraps the
 * replies in success or error JSON envelopes. Most endpoints delegate to GetJsonOrDefault for
 * reads, PostJsonOrDefault for writes or Post202Motion for long-running moves; each of these
 * checks the instrument, calls TryHrDriver and sends every exception through HandleHrError. The
 * driver answers by filling the same InfoEx dictionary: HR_REST_JSON_RESULT holds the payload,
 * ErrorCode and ErrorMessage hold a failure, and HR_REST_DIALOG_WARNINGS holds any warnings.
 * Normal-force setpoint writes are guarded by a weak ETag hashed from status JSON, and a static
 * field keeps the last confirmed stress mode for synthetic rheology data.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RequestCenter;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.TriosRestApi.Middleware;
using CalroVex.Utils;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// HR (Hybrid Rheometer) / rheometer REST surface. Mutating operations always forward through
    /// RequestCenter to the active instrument host.
    /// Read-only paths forward when a live HR instrument returns payloads; otherwise they may return
    /// synthetic placeholders so the API remains explorable without changing instrument state.
    /// </summary>
    internal class HrOperationsHandler : BaseApiHandler
    {
        /// <summary>
        /// The handler keeps no instance state; besides the static stress mode, each call works
        /// from its RequestContext, its body and the instrument reached through MainApp.App.
        /// </summary>
        public HrOperationsHandler()
        {
        }

        // --- Responses (handler + errors) ---

        /// <summary>Round-trip ISO 8601 UTC timestamp.</summary>
        private static string UtcNowIso()
        {
            // The "o" format with the invariant culture gives a round-trip string with fractional
            // seconds and a Z suffix for UTC, so the timestamps in Me and MeGapLengthTimed read
            // the same on any machine locale.
            return DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Mirror HROps <c>mode</c> field after <c>PUT …/stress-mode</c> into synthetic rheology state. HROps emits a
        /// compact JSON confirmation (e.g. <c>{"mode":"controlledStress"}</c>); we must read <c>mode</c> from that JSON.
        /// If HR_REST_JSON_RESULT is missing or unparseable, fall back to JSON "mode" from the posted body.
        /// </summary>
        private static void SyncSyntheticRheologyStressModeFromDriver(Dictionary<string, object> ex, string modeFromBody)
        {
            // A confirmation is used only when HR_REST_JSON_RESULT is present and holds a string;
            // a result of any other type goes straight to the body check below.
            if (ex != null && ex.TryGetValue("HR_REST_JSON_RESULT", out var confirmationObj))
            {
                string confirmationJson = confirmationObj as string;
                if (confirmationJson != null)
                {
                    try
                    {
                        var o = JObject.Parse(confirmationJson);
                        string m = o["mode"]?.Value<string>();
                        if (!string.IsNullOrEmpty(m))
                        {
                            // Any non-empty mode from the driver is stored unchanged, without the
                            // case folding and two-value filter that the body path applies, and
                            // the early return skips the body entirely.
                            _syntheticRheologyStressMode = m;
                            return;
                        }
                    }
                    catch (JsonException)
                    {
                        /* fall through: body may still be valid */
                    }
                }
            }

            if (string.IsNullOrEmpty(modeFromBody))
            {
                return;
            }
            // Body values are matched case-insensitively and stored in canonical casing. For
            // example, a body mode of CONTROLLEDSTRAIN stores controlledStrain, while any other
            // value leaves the previous mode in place.
            if (string.Equals(modeFromBody, "controlledStress", StringComparison.OrdinalIgnoreCase))
            {
                _syntheticRheologyStressMode = "controlledStress";
            }
            else if (string.Equals(modeFromBody, "controlledStrain", StringComparison.OrdinalIgnoreCase))
            {
                _syntheticRheologyStressMode = "controlledStrain";
            }
        }

        /// <summary>Measure object (value/unit/timestamp).</summary>
        private static JObject Me(double value, string unit)
        {
            // Builds the value/unit/timestamp shape used by the synthetic measurements. The
            // timestamp is taken at call time, so two defaults built one after the other can
            // differ in it.
            return new JObject
            {
                ["value"] = value,
                ["unit"] = unit,
                ["timestamp"] = UtcNowIso()
            };
        }

        /// <summary>
        /// GET …/gap/status uses MeGapLength (value, unit, timestamp, quality).
        /// </summary>
        private static JObject MeGapLengthTimed(double value, string unit, string quality)
        {
            // Same shape as Me plus a quality string; DefaultGapStatus passes ok.
            return new JObject
            {
                ["value"] = value,
                ["unit"] = unit,
                ["timestamp"] = UtcNowIso(),
                ["quality"] = quality
            };
        }

        /// <summary>Requires a connected instrument of a Hybrid Rheometer type.</summary>
        private static void ValidateHrInstrument(RequestContext context)
        {
            // The instrument is read through MainApp.App's IHasInstrument interface. If the app
            // does not implement it, iface is null and the request is treated as having no
            // instrument, which gives 500.
            var iface = MainApp.App as IHasInstrument;
            var inst = iface?.Instrument;
            if (inst == null)
            {
                throw new HrApiException("INSTRUMENT_OFFLINE", "No instrument available", 500);
            }
            // IsHrInstrumentType judges the name of the type enum, and the same string is echoed
            // in the 400 message so the caller sees which type was connected.
            string t = inst.InstrumentType.ToString();
            if (!InstrumentRouteDispatcher.IsHrInstrumentType(t))
            {
                throw new HrApiException("INVALID_INSTRUMENT_TYPE", "HR endpoints require a Hybrid Rheometer class instrument. Current: " + t, 400);
            }
        }

        /// <summary>
        /// Handlers call this after ValidateHrInstrument. It reads the instrument again, so an
        /// instrument that is missing at this point gives 503 instead of the validator's 500.
        /// </summary>
        private static void EnsureHrOnline(RequestContext context)
        {
            var iface = MainApp.App as IHasInstrument;
            var inst = iface?.Instrument;
            if (inst == null || !inst.IsOnline)
            {
                throw new HrApiException("INSTRUMENT_OFFLINE", "Instrument offline or not connected", 503);
            }
        }

        /// <summary>True when an HR instrument is connected and reported online.</summary>
        private static bool IsHrInstrumentOnline()
        {
            // Unlike EnsureHrOnline, this only reports and never throws. Read paths use it to
            // choose between a 501 error and a synthetic payload after the driver gave no JSON.
            var iface = MainApp.App as IHasInstrument;
            return iface?.Instrument != null && iface.Instrument.IsOnline;
        }

        private static string ErrorResponseJson(RequestContext context, string code, string message, int status, bool? canForce = null)
        {
            // A null context still yields a serialized error body; only the HTTP status is left
            // unset.
            if (context != null)
            {
                context.ResponseStatusCode = status;
            }
            // CanForce stays null unless a value is passed in, which HandleHrError does when it
            // forwards an HrApiException.
            return RestApiJsonSerializer.Serialize(new ErrorResponse
            {
                Success = false,
                Error = new ErrorDetail
                {
                    Code = code,
                    Message = message,
                    CanForce = canForce
                }
            });
        }

        /// <summary>
        /// GET query <c>force=true|false|1|0</c> maps to <c>HR_REST_FORCE_MODAL</c> on HR_REST driver InfoEx.
        /// Omitted or unparseable leaves the flag unset.
        /// </summary>
        private static void HrApplyForceQueryParam(RequestContext context, Dictionary<string, object> infoEx)
        {
            // Without a context there is no query string to read. Callers that pass null, such as
            // the error list and the wait polls, therefore never send the force flag.
            if (context == null || infoEx == null)
            {
                return;
            }
            // Only a true value sets the key. With force=false, HR_REST_FORCE_MODAL stays absent
            // rather than false, so the driver sees the same InfoEx as when the parameter is
            // omitted.
            bool force = QueryStringHelper.ParseQueryBool(context, "force", false);
            if (force)
            {
                infoEx["HR_REST_FORCE_MODAL"] = true;
            }
        }

        private static List<RestApiDialogWarningWire> HrMapDialogWarnings(Dictionary<string, object> infoEx)
        {
            // Returns null when there are no warnings so SerializeHrSuccess can leave Warnings
            // unset. A value of some other type under the key is ignored in the same way as an
            // empty list.
            if (infoEx == null || !infoEx.TryGetValue("HR_REST_DIALOG_WARNINGS", out var o)
                || !(o is IReadOnlyList<RestApiDialogWarning> w) || w.Count == 0)
            {
                return null;
            }
            // Copies only Code and Message into the wire type and keeps the driver's order.
            var list = new List<RestApiDialogWarningWire>(w.Count);
            foreach (RestApiDialogWarning x in w)
            {
                list.Add(new RestApiDialogWarningWire { Code = x.Code, Message = x.Message });
            }
            return list;
        }

        private static string SerializeHrSuccess(object data, Dictionary<string, object> infoEx)
        {
            // Warnings are attached only when the driver left a non-empty list in InfoEx;
            // otherwise the envelope is built without that property.
            var warnings = HrMapDialogWarnings(infoEx);
            if (warnings == null)
            {
                return RestApiJsonSerializer.Serialize(new HrSuccessResponse { Success = true, Data = data });
            }
            return RestApiJsonSerializer.Serialize(new HrSuccessResponse { Success = true, Data = data, Warnings = warnings });
        }

        /// <summary>Parses JSON returned by the driver; malformed text is a server-side error.</summary>
        private static JToken ParseDriverJson(string json)
        {
            // Read paths use this so broken driver output becomes an InvalidOperationException,
            // which HandleHrError reports as 500. A bare JsonException would be reported as 400.
            try
            {
                return JToken.Parse(json);
            }
            catch (JsonException jx)
            {
                throw new InvalidOperationException("The instrument returned malformed JSON.", jx);
            }
        }

        /// <summary>
        /// Sends one HR_REST request. It returns false when no handler claimed the command, and
        /// true when the command was handled with no ErrorCode. Results come back through changes
        /// to the caller's infoEx dictionary, so callers read HR_REST_JSON_RESULT and warnings from
        /// the same object they passed in.
        /// </summary>
        private static bool TryHrDriver(string command, Dictionary<string, object> infoEx, RequestContext context = null)
        {
            // A null infoEx is replaced by a new dictionary that the caller never sees. The
            // callers in this class pass their own dictionary so they can read the results.
            infoEx = infoEx ?? new Dictionary<string, object>();
            // The force flag is merged into the same dictionary before sending, so it travels with
            // Body, Limit or any other keys already set.
            HrApplyForceQueryParam(context, infoEx);
            var req = new Request
            {
                Facility = "HR_REST",
                Command = command,
                Info = new Dictionary<string, string>(),
                InfoEx = infoEx
            };
            // Errors are checked only for handled requests. An unhandled request returns false at
            // once, and the caller decides between a 501 and a synthetic default.
            bool handled = RequestCenter.RequestCenter.Manager.HandleRequest(req);
            if (!handled)
            {
                return false;
            }
            ThrowIfHrDriverError(req);
            return true;
        }

        /// <summary>
        /// Maps an ErrorCode set on InfoEx by the driver to an HrApiException with the matching HTTP status.
        /// </summary>
        private static void ThrowIfHrDriverError(IRequest request)
        {
            // A missing or null ErrorCode means success, and the driver's result keys are left for
            // the caller.
            if (request?.InfoEx == null || !request.InfoEx.TryGetValue("ErrorCode", out object codeObj) || codeObj == null)
            {
                return;
            }
            string code = codeObj.ToString();
            // A present but null ErrorMessage gives a null message here, which is replaced by
            // Error when the exception is thrown.
            string message = request.InfoEx.TryGetValue("ErrorMessage", out object m) ? m?.ToString() : "Error";
            bool? canForce = null;
            if (request.InfoEx.TryGetValue("HR_REST_MODAL_REJECTION_CAN_FORCE", out object cf) && cf is bool b)
            {
                canForce = b;
            }
            // Codes map to HTTP statuses by case-insensitive match, each code matches at most one
            // branch, and unknown codes stay 500. For example, out_of_range gives 422,
            // NO_PROCEDURE gives 404 and PRECONDITION_FAILED gives 412.
            int status = 500;
            if (string.Equals(code, "INVALID_PARAMETER", StringComparison.OrdinalIgnoreCase))
            {
                status = 400;
            }
            if (string.Equals(code, "OUT_OF_RANGE", StringComparison.OrdinalIgnoreCase))
            {
                status = 422;
            }
            if (string.Equals(code, "UI_UNAVAILABLE", StringComparison.OrdinalIgnoreCase))
            {
                status = 503;
            }
            if (string.Equals(code, "COMMUNICATION_ERROR", StringComparison.OrdinalIgnoreCase))
            {
                status = 503;
            }
            if (string.Equals(code, "INSTRUMENT_OFFLINE", StringComparison.OrdinalIgnoreCase))
            {
                status = 503;
            }
            if (string.Equals(code, "STATE_TRANSITION_NOT_ALLOWED", StringComparison.OrdinalIgnoreCase))
            {
                status = 409;
            }
            if (string.Equals(code, "INSTRUMENT_BUSY", StringComparison.OrdinalIgnoreCase))
            {
                status = 409;
            }
            if (string.Equals(code, "PROCEDURE_RUNNING", StringComparison.OrdinalIgnoreCase))
            {
                status = 409;
            }
            if (string.Equals(code, "WRONG_RHEOLOGY_MODE", StringComparison.OrdinalIgnoreCase))
            {
                status = 409;
            }
            if (string.Equals(code, "NOT_IMPLEMENTED", StringComparison.OrdinalIgnoreCase))
            {
                status = 501;
            }
            if (string.Equals(code, "FEATURE_NOT_SUPPORTED", StringComparison.OrdinalIgnoreCase))
            {
                status = 501;
            }
            if (string.Equals(code, "GEOMETRY_NOT_MOUNTED", StringComparison.OrdinalIgnoreCase))
            {
                status = 404;
            }
            if (string.Equals(code, "NO_EXPERIMENT", StringComparison.OrdinalIgnoreCase))
            {
                status = 404;
            }
            if (string.Equals(code, "NO_PROCEDURE", StringComparison.OrdinalIgnoreCase))
            {
                status = 404;
            }
            if (string.Equals(code, "FILE_NOT_FOUND", StringComparison.OrdinalIgnoreCase))
            {
                status = 404;
            }
            if (string.Equals(code, "NOT_FOUND", StringComparison.OrdinalIgnoreCase))
            {
                status = 404;
            }
            if (string.Equals(code, "PRECONDITION_FAILED", StringComparison.OrdinalIgnoreCase))
            {
                status = 412;
            }
            // A modal rejection that the driver marks as forceable overrides the code mapping. For
            // example, OUT_OF_RANGE with HR_REST_MODAL_REJECTION_CAN_FORCE true becomes 409, and
            // canForce is carried into the error body.
            if (canForce == true)
            {
                status = 409;
            }
            throw new HrApiException(code, message ?? "Error", status, canForce);
        }

        /// <summary>Procedure override accepts JSON only, with a non-empty 'overrides' array.</summary>
        private static string HrRestValidateProcedureOverrideBody(string body)
        {
            // Returns null when the body is acceptable and an error message otherwise;
            // PatchProcedureOverride turns that message into a 400 INVALID_PARAMETER.
            if (string.IsNullOrWhiteSpace(body))
            {
                return "Request body is required.";
            }
            try
            {
                JObject jo = JObject.Parse(body);
                // The pattern match rejects a missing key, a non-array value and an empty array
                // alike. For example, {"overrides":{}} and {"overrides":[]} both fail, while
                // {"overrides":[{}]} passes because the entries are not inspected.
                if (!(jo["overrides"] is JArray oa) || oa.Count == 0)
                {
                    return "Request body must contain a non-empty 'overrides' array.";
                }
            }
            catch (JsonException)
            {
                return "Request body must be JSON with an 'overrides' array.";
            }
            return null;
        }

        /// <summary>
        /// Validates PUT state body.
        /// </summary>
        private static string HrRestParseInstrumentStateBody(string body, out string requestedState)
        {
            // requestedState is set before any return so PutState can read it on every path. On
            // the empty-body path the request is accepted as a move to idle.
            requestedState = "idle";
            if (string.IsNullOrWhiteSpace(body))
            {
                return null;
            }
            JObject jo;
            try
            {
                jo = JObject.Parse(body);
            }
            catch (JsonException)
            {
                return "Request body must be JSON with a 'state' property.";
            }
            // A missing state property also falls back to idle. The required message below is
            // therefore reached only when state is present but blank, such as {"state":"  "}.
            requestedState = jo["state"]?.Value<string>() ?? "idle";
            if (string.IsNullOrWhiteSpace(requestedState))
            {
                return "Property 'state' is required.";
            }
            // Matching is case-insensitive. safe is accepted even though the error text lists only
            // idle and standby, and testing and running are refused in favor of the experiment
            // start endpoint.
            switch (requestedState.ToLowerInvariant())
            {
                case "idle":
                case "standby":
                case "safe":
                    return null;
                case "testing":
                case "running":
                    return "Cannot transition to testing/running via state endpoint. Use experiment start endpoint.";
                default:
                    return "Unknown state '" + requestedState + "'. Valid states: idle, standby.";
            }
        }

        /// <summary>What GET instrument status should report after a successful PUT when no live JSON is supplied.</summary>
        private static string HrRestDefaultStateAfterPut(string requestedState)
        {
            // Maps a validated request to the state reported when the driver returns no JSON. safe
            // and idle both report idle; only standby is kept as is.
            if (string.Equals(requestedState, "standby", StringComparison.OrdinalIgnoreCase))
            {
                return "standby";
            }
            return "idle";
        }

        // --- Shared forwarders ---

        private string GetJsonOrDefault(RequestContext context, string command, Func<JObject> buildDefault, bool requireOnline = true)
        {
            // Shared read path. Live JSON from the driver wins. If the driver gave none while the
            // instrument reports online, the caller gets 501 rather than made-up data.
            // buildDefault runs only when the instrument is not reported online at that point.
            try
            {
                ValidateHrInstrument(context);
                if (requireOnline)
                {
                    EnsureHrOnline(context);
                }
                var ex = new Dictionary<string, object>();
                // The dictionary is new for each call, so no result from an earlier request can
                // appear here. A non-string result is treated as no result.
                if (TryHrDriver(command, ex, context) && ex.TryGetValue("HR_REST_JSON_RESULT", out var jr))
                {
                    if (jr is string s)
                    {
                        return SerializeHrSuccess(ParseDriverJson(s), ex);
                    }
                }
                if (IsHrInstrumentOnline())
                {
                    return ErrorResponseJson(
                        context,
                        "NOT_IMPLEMENTED",
                        "The connected instrument did not handle this read operation; no live data is available.",
                        501);
                }
                // ex is passed so any dialog warnings from a handled request still appear beside
                // the synthetic data.
                return SerializeHrSuccess(buildDefault(), ex);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        /// <summary>
        /// Shared write path. successCode is set only on success. When the driver handled the
        /// command but returned no JSON, buildDefault supplies a placeholder body, so the reply
        /// shows a default shape rather than the value that was written.
        /// </summary>
        private string PostJsonOrDefault(RequestContext context, string body, string command, Action<Dictionary<string, object>> fill, Func<string> buildDefault, int successCode = 200, string whenNotImplemented = null)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                var ex = new Dictionary<string, object>();
                // Body is added only when present. fill can then add or overwrite keys, and
                // TryHrDriver merges the force flag last.
                if (body != null)
                {
                    ex["Body"] = body;
                }
                if (fill != null)
                {
                    fill(ex);
                }
                if (TryHrDriver(command, ex, context))
                {
                    if (ex.TryGetValue("HR_REST_JSON_RESULT", out var jr))
                    {
                        if (jr is string js)
                        {
                            if (context != null) { context.ResponseStatusCode = successCode; }
                            // The driver's JSON is returned as is under data, together with any
                            // warnings from the same InfoEx.
                            return SerializeHrSuccess(JToken.Parse(js), ex);
                        }
                    }
                    if (context != null) { context.ResponseStatusCode = successCode; }
                    return SerializeHrSuccess(JToken.Parse(buildDefault()), ex);
                }
                // whenNotImplemented lets a caller supply its own text for the 501 reply when no
                // handler claimed the command.
                if (whenNotImplemented != null)
                {
                    if (context != null) { context.ResponseStatusCode = 501; }
                    return ErrorResponseJson(
                        context,
                        "NOT_IMPLEMENTED",
                        whenNotImplemented,
                        501);
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle this write operation; no changes were applied.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        /// <summary>
        /// Start path for long-running work. A handled command answers 202 Accepted, with either
        /// the driver's JSON or a body naming pollPath, such as gap/status, for the client to poll
        /// until the work completes.
        /// </summary>
        private string Post202Motion(RequestContext context, string body, string command, string pollPath, string message, Action<Dictionary<string, object>> fill = null)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                var ex = new Dictionary<string, object>();
                if (body != null)
                {
                    ex["Body"] = body;
                }
                if (fill != null)
                {
                    fill(ex);
                }
                if (TryHrDriver(command, ex, context))
                {
                    if (ex.TryGetValue("HR_REST_JSON_RESULT", out var jr2))
                    {
                        if (jr2 is string js2)
                        {
                            if (context != null)
                            {
                                context.ResponseStatusCode = 202;
                            }
                            return SerializeHrSuccess(JToken.Parse(js2), ex);
                        }
                    }
                    if (context != null)
                    {
                        context.ResponseStatusCode = 202;
                    }
                    // An anonymous object is serialized directly, and a null message becomes Poll
                    // until complete. For example, PostGapZero yields pollUrl gap/status with the
                    // message Poll GET gap/status until zero completes.
                    object body202 = new { pollUrl = pollPath, message = message ?? "Poll until complete" };
                    return SerializeHrSuccess(body202, ex);
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle this operation; no motion or asynchronous work was started.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        /// <summary>
        /// Returns an empty body with the given status. The default is 204;
        /// PostGeometrySmartSwapWrite passes 200 to send an empty 200.
        /// </summary>
        private string NoContent(RequestContext context, int code = 204)
        {
            if (context != null)
            {
                context.ResponseStatusCode = code;
            }
            return string.Empty;
        }

        /// <summary>Trim an If-Match header value and drop any comma-delimited tail.</summary>
        private static string HrNormalizeEtag(string etag)
        {
            if (string.IsNullOrWhiteSpace(etag))
            {
                return string.Empty;
            }
            // Only the first entry of a list such as `W/"a", W/"b"` is kept; later entries are
            // dropped.
            etag = etag.Trim();
            // Example: the value '  W/"abc" , W/"def"' is trimmed first, then cut at the comma and
            // trimmed again, which leaves W/"abc".
            int comma = etag.IndexOf(',');
            if (comma >= 0)
            {
                etag = etag.Substring(0, comma).Trim();
            }
            return etag;
        }

        /// <summary>Weak ETag over the normal-force status JSON.</summary>
        private static string HrComputeWeakEtag(JToken token)
        {
            // A null token still yields a fixed tag, W/"0", so even a null status can be compared.
            if (token == null)
            {
                return "W/\"0\"";
            }
            // The compact serialization is hashed, so property order and every value, timestamps
            // included, affect the tag. Two statuses that differ only in a timestamp get different
            // tags.
            string json = token.ToString(Formatting.None);
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
            {
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(json));
            }
            // SHA-256 gives 32 bytes, which Base64 encodes as 44 characters ending in one '='.
            // Trimming leaves 43, and '+' and '/' become '-' and '_'. The first 16 characters are
            // kept, which gives W/"…" over 96 bits of the hash.
            string b64 = Convert.ToBase64String(hash).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            string short16 = b64.Length > 16 ? b64.Substring(0, 16) : b64;
            return "W/\"" + short16 + "\"";
        }

        private static void HrSetResponseEtag(RequestContext context, string etag)
        {
            // Without a response object or a tag there is nothing to set; the body is still
            // returned as usual.
            if (context?.Response == null || string.IsNullOrEmpty(etag))
            {
                return;
            }
            context.Response.Headers["ETag"] = etag;
        }

        /// <summary>
        /// Fetches live normal-force status only for ETag use. It never throws and never falls back
        /// to DefaultNfStatus, so an unhandled request, a missing JSON result, a driver error or a
        /// parse failure all yield false.
        /// </summary>
        private bool HrTryGetNormalForceStatusObject(RequestContext context, out JObject status)
        {
            status = null;
            try
            {
                var ex = new Dictionary<string, object>();
                if (TryHrDriver("GET_NORMAL_FORCE_STATUS", ex, context) && ex.TryGetValue("HR_REST_JSON_RESULT", out var jr)
                    && jr is string s)
                {
                    // JObject.Parse rejects a JSON array or scalar, and the catch turns that into
                    // false.
                    status = JObject.Parse(s);
                    return true;
                }
            }
            catch (Exception)
            {
                // Caller decides behavior (412 when If-Match present but status unavailable).
            }
            return false;
        }

        /// <summary>
        /// Returns null to let the write proceed, or a ready 412 error body. With no header there
        /// is no check. If a header is present but the status is unavailable, the write is refused
        /// rather than allowed unchecked.
        /// </summary>
        private string HrValidateNormalForceSetpointIfMatch(RequestContext context, string ifMatchHeader)
        {
            if (string.IsNullOrWhiteSpace(ifMatchHeader))
            {
                return null;
            }
            if (!HrTryGetNormalForceStatusObject(context, out var status))
            {
                return ErrorResponseJson(
                    context,
                    "PRECONDITION_FAILED",
                    "If-Match was supplied but normal-force status is unavailable; cannot verify precondition.",
                    412);
            }
            // The current tag is computed the same way GetNormalForceStatus computes it. An ETag
            // copied from that response into If-Match therefore matches as long as the status JSON
            // is unchanged.
            string current = HrComputeWeakEtag(status);
            // Ordinal comparison of each listed tag, normalized; "*" matches any current status. A
            // strong tag without W/ never matches, because every computed tag is weak.
            bool matched = false;
            // Example: the header W/"abc", * splits into W/"abc" and " *". The second normalizes
            // to *, which matches whatever the current tag is.
            foreach (string candidate in ifMatchHeader.Split(','))
            {
                string tag = HrNormalizeEtag(candidate);
                if (tag == "*" || string.Equals(tag, HrNormalizeEtag(current), StringComparison.Ordinal))
                {
                    matched = true;
                    break;
                }
            }
            if (!matched)
            {
                return ErrorResponseJson(
                    context,
                    "PRECONDITION_FAILED",
                    "If-Match precondition failed; normal-force state has changed. GET normal-force/status for the current ETag.",
                    412);
            }
            return null;
        }

        /// <summary>
        /// Final catch for the public handlers. An HrApiException keeps its own code, status and
        /// CanForce; any other exception is logged, and its text is passed through ErrorSanitizer.
        /// </summary>
        private string HandleHrError(RequestContext context, Exception ex)
        {
            if (ex is HrApiException hr)
            {
                return ErrorResponseJson(context, hr.Code, hr.Message, hr.StatusCode, hr.CanForce);
            }
            RestApiLogger.LogError("HR handler: " + ex.GetType().Name, ex);
            // JsonException and ArgumentException are treated as bad input and map to 400.
            // Anything else, including the InvalidOperationException from ParseDriverJson, maps to
            // 500.
            int sc = (ex is JsonException || ex is ArgumentException) ? 400 : 500;
            return ErrorResponseJson(
                context,
                "INTERNAL_ERROR",
                ErrorSanitizer.SanitizeException(ex, "An error occurred processing your request."),
                sc);
        }

        // --- Synthetic default payloads (used when the instrument serves no live data) ---

        private static JObject DefaultGapStatus()
        {
            // Synthetic gap status: a 1.0 mm gap with quality ok and an idle state. DefaultAxial
            // also reuses it.
            return new JObject
            {
                ["currentGap"] = MeGapLengthTimed(1.0, "mm", "ok"),
                ["state"] = "idle"
            };
        }

        /// <summary>
        /// Normal-force control reported as off, with zero current and setpoint force.
        /// </summary>
        private static JObject DefaultNfStatus()
        {
            return new JObject
            {
                ["currentNormalForce"] = Me(0.0, "N"),
                ["mode"] = "off",
                ["setpointForce"] = Me(0.0, "N")
            };
        }

        /// <summary>
        /// Combines the gap and normal-force defaults so the axial payload nests the same shapes
        /// that their own status reads fall back to.
        /// </summary>
        private static JObject DefaultAxial()
        {
            return new JObject
            {
                ["gap"] = DefaultGapStatus(),
                ["normalForce"] = DefaultNfStatus()
            };
        }

        /// <summary>
        /// Idle, unlocked rotation with zero velocity, torque and displacement in SI units and
        /// motor mode auto.
        /// </summary>
        private static JObject DefaultRotation()
        {
            return new JObject
            {
                ["angularVelocity"] = Me(0.0, "rad/s"),
                ["torque"] = Me(0.0, "N.m"),
                ["angularDisplacement"] = Me(0.0, "rad"),
                ["motorMode"] = "auto",
                ["motorLocked"] = false,
                ["state"] = "idle"
            };
        }

        /// <summary>Starting synthetic stress mode for REST idle defaults when HROps does not serve status (synced from PUT confirmation JSON).</summary>
        private static string _syntheticRheologyStressMode = "controlledStrain";

        /// <summary>
        /// Reads the static stress mode at call time, so once PUT …/stress-mode succeeds, the next
        /// synthetic rheology payload reports the confirmed mode, including the one inside the
        /// instrument root. The field is static, so the value is shared by all handler instances
        /// for the life of the process and starts as controlledStrain.
        /// </summary>
        private static JObject DefaultRheology()
        {
            return new JObject
            {
                // Keep in sync with SyncSyntheticRheologyStressModeFromDriver / PUT …/stress-mode HR handling throughout this file.
                ["stressMode"] = _syntheticRheologyStressMode,
                ["strainTarget"] = Me(0.0, "1"),
                ["shearRateTarget"] = Me(0.0, "1/s"),
                ["torqueTarget"] = Me(0.0, "N.m")
            };
        }

        /// <summary>
        /// Nests the rotation and rheology defaults with a locked bearing and encoder slot 1, the
        /// same values used by the separate bearing and slot fallbacks.
        /// </summary>
        private static JObject DefaultRotational()
        {
            return new JObject
            {
                ["rotation"] = DefaultRotation(),
                ["rheology"] = DefaultRheology(),
                ["bearing"] = new JObject { ["mode"] = "locked" },
                ["encoderSlot"] = new JObject { ["currentSlot"] = 1, ["state"] = "idle" }
            };
        }

        /// <summary>
        /// Environment defaults: 298.15 K current and setpoint with control off, an empty bath at
        /// zero level, zero humidity and no purge flow. The temperature, fluid-bath, humidity and
        /// purge-gas reads each take their subtree from a new call to this method.
        /// </summary>
        private static JObject DefaultEnvironment()
        {
            return new JObject
            {
                ["temperature"] = new JObject
                {
                    ["current"] = Me(298.15, "K"),
                    ["setpoint"] = Me(298.15, "K"),
                    ["controlState"] = "off"
                },
                ["fluidBath"] = new JObject { ["state"] = "empty", ["level"] = Me(0.0, "m") },
                ["humidity"] = new JObject { ["current"] = Me(0.0, "%RH"), ["setpoint"] = Me(0.0, "%RH") },
                ["purgeGas"] = new JObject { ["state"] = "off", ["flowRate"] = Me(0.0, "m3/s") }
            };
        }

        /// <summary>
        /// Trimmer and interfacial pump are reported as off and not installed or connected. The
        /// trimmer status fallback takes its subtree from here.
        /// </summary>
        private static JObject DefaultAccessories()
        {
            return new JObject
            {
                ["trimmer"] = new JObject { ["motion"] = "off", ["busy"] = false, ["installed"] = false },
                ["interfacialPump"] = new JObject { ["state"] = "off", ["connected"] = false }
            };
        }

        /// <summary>
        /// Geometry axis with nothing mounted: JSON nulls for id, name and type, not ready, and a
        /// catalog count of zero.
        /// </summary>
        private static JObject DefaultGeometryAxis()
        {
            return new JObject
            {
                ["active"] = new JObject
                {
                    ["mounted"] = false,
                    ["geometryId"] = null,
                    ["name"] = null,
                    ["geometryType"] = null,
                    ["ready"] = false
                },
                ["catalogApproximateCount"] = 0,
                ["calibrationAttentionNeeded"] = false
            };
        }

        /// <summary>
        /// Whole-instrument placeholder assembled from the section defaults, so its axial,
        /// rotational, environment, accessories and geometry parts match what those separate reads
        /// use as fallbacks.
        /// </summary>
        private JObject DefaultInstrumentRoot()
        {
            return new JObject
            {
                ["instrumentState"] = "idle",
                ["instrumentIsBusy"] = false,
                ["currentTemperature"] = null,
                ["procedure"] = null,
                ["capabilities"] = new JObject { ["capabilityCount"] = 0, ["lastRefreshedAt"] = UtcNowIso() },
                ["errors"] = new JObject { ["outstandingCount"] = 0, ["hasBlockingErrors"] = false },
                ["axial"] = DefaultAxial(),
                ["rotational"] = DefaultRotational(),
                ["environment"] = DefaultEnvironment(),
                ["accessories"] = DefaultAccessories(),
                ["geometry"] = DefaultGeometryAxis(),
                ["experiment"] = new JObject { ["experiment"] = null, ["sample"] = null, ["procedure"] = null },
                ["calibration"] = new JObject { ["calibrationInProgress"] = false, ["summary"] = new JObject() }
            };
        }

        // --- Instrument state (REST compat) ---

        public string GetLightweightStatus(RequestContext context)
        {
            // Uses the same driver command that the wait endpoints poll; the fallback repeats the
            // first four fields of the root default.
            return GetJsonOrDefault(
                context,
                "GET_HR_LIGHTWEIGHT_STATUS",
                () => new JObject
                {
                    ["instrumentState"] = "idle",
                    ["instrumentIsBusy"] = false,
                    ["currentTemperature"] = null,
                    ["procedure"] = null
                });
        }

        public string GetInstrumentRootStatus(RequestContext context)
        {
            // Full status snapshot. Every section comes from one driver call, or from
            // DefaultInstrumentRoot when the fallback is chosen.
            return GetJsonOrDefault(
                context,
                "GET_HR_INSTRUMENT_STATUS",
                () => DefaultInstrumentRoot());
        }

        /// <summary>GET /api/errors — instrument error collection.</summary>
        public string GetErrorsList(RequestContext context)
        {
            // Paged error list with no synthetic fallback: an unhandled request or a missing JSON
            // result gives 501.
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                // limit defaults to 50 and is passed through unchanged. cursor is forwarded only
                // when it is non-empty, so an empty cursor= is the same as no cursor.
                int limit = QueryStringHelper.ParseQueryInt(context, "limit", 50);
                var ex = new Dictionary<string, object> { ["Limit"] = limit };
                var q = context?.Request?.QueryString;
                if (q != null && !string.IsNullOrEmpty(q["cursor"]))
                {
                    ex["Cursor"] = q["cursor"];
                }
                // context is not passed, so force= in the query is not applied. The reply is also
                // serialized without the dialog warnings that SerializeHrSuccess would add.
                if (TryHrDriver("GET_HR_ERRORS", ex, null) && ex.TryGetValue("HR_REST_JSON_RESULT", out var jr))
                {
                    if (jr is string s)
                    {
                        return RestApiJsonSerializer.Serialize(new HrSuccessResponse
                        {
                            Success = true,
                            Data = ParseDriverJson(s)
                        });
                    }
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle this read operation; no live data is available.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        public string GetErrorsStatus(RequestContext context)
        {
            // Error counters only; the fallback matches the errors section of
            // DefaultInstrumentRoot.
            return GetJsonOrDefault(
                context,
                "GET_ERRORS_STATUS",
                () => new JObject { ["outstandingCount"] = 0, ["hasBlockingErrors"] = false });
        }

        /// <summary>GET /api/instrument/errors — shared instrument error route (same payload as HR GET …/errors).</summary>
        public string GetInstrumentErrorsForSharedRoute(RequestContext context)
        {
            // Delegates so the shared route and the HR route use the same paging, driver command
            // and error mapping.
            return GetErrorsList(context);
        }

        /// <summary>GET /api/control-panel/signals — analog input signals.</summary>
        public string GetControlPanelSignals(RequestContext context)
        {
            try
            {
                // Requires an HR type but not online status, and uses the CONTROL_PANEL_SIGNALS
                // facility instead of HR_REST. ThrowIfHrDriverError and the force flag therefore
                // do not apply here.
                ValidateHrInstrument(context);
                var ex = new Dictionary<string, object>();
                bool handled = RequestCenter.RequestCenter.Manager.HandleRequest(new Request
                {
                    Facility = "CONTROL_PANEL_SIGNALS",
                    Command = "GET_SIGNALS",
                    Info = new Dictionary<string, string>(),
                    InfoEx = ex,
                });
                if (!handled)
                {
                    // An unhandled request is reported as 503 FEATURE_NOT_SUPPORTED, unlike the
                    // 501 used for unhandled HR_REST commands.
                    return ErrorResponseJson(
                        context,
                        "FEATURE_NOT_SUPPORTED",
                        "Control-panel signals are not available (instrument backend did not handle the request).",
                        503);
                }
                // The mapper reads the signal values that the backend left in InfoEx. The result
                // is wrapped in its own response type rather than HrSuccessResponse, so no dialog
                // warnings are attached.
                ControlPanelSignalsData data = ControlPanelSignalsInfoExMapper.Map(ex);
                return RestApiJsonSerializer.Serialize(
                    new ControlPanelSignalsResponse { Success = true, Data = data });
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        public string WaitUntilIdle(RequestContext context)
        {
            try
            {
                ValidateHrInstrument(context);
                // timeout is in seconds with a default of 120, and zero or negative values also
                // fall back to 120. Each poll is followed by a 500 ms sleep, so timeout=2 allows
                // about four polls before 408 TIMEOUT.
                int timeout = QueryStringHelper.ParseQueryInt(context, "timeout", 120);
                if (timeout <= 0)
                {
                    timeout = 120;
                }
                // The deadline uses UtcNow, so local clock changes do not stretch or cut the wait.
                // The request thread blocks for the whole wait.
                DateTime end = DateTime.UtcNow.AddSeconds(timeout);
                while (DateTime.UtcNow < end)
                {
                    JObject st = new JObject();
                    try
                    {
                        // Offline, not-implemented and parse failures are rethrown here, so they
                        // reach HandleHrError instead of ending the wait as idle.
                        st = (JObject)ParseDriverJson(GetLightweightStatusForWait(context));
                    }
                    catch
                    {
                        // status unavailable: the state is unknown, so the error is reported
                        throw;
                    }
                    // A status without instrumentIsBusy reads as not busy and ends the wait with
                    // success.
                    bool busy = st["instrumentIsBusy"]?.Value<bool>() ?? false;
                    if (!busy)
                    {
                        return RestApiJsonSerializer.Serialize(new HrSuccessResponse { Success = true });
                    }
                    // Fixed half-second pause between polls. The deadline is checked only before
                    // each poll, so a slow driver call can run a little past it.
                    Thread.Sleep(500);
                }
                throw new HrApiException("TIMEOUT", "Timeout waiting for idle", 408);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        /// <summary>
        /// Strict status fetch for the wait loops. It checks type and online state again on every
        /// poll and throws 501 instead of returning a default, so a wait never reads synthetic idle
        /// data. context is not forwarded, so force= is not applied.
        /// </summary>
        private string GetLightweightStatusForWait(RequestContext context)
        {
            ValidateHrInstrument(context);
            EnsureHrOnline(context);
            var ex = new Dictionary<string, object>();
            if (TryHrDriver("GET_HR_LIGHTWEIGHT_STATUS", ex, null) && ex.TryGetValue("HR_REST_JSON_RESULT", out var jr))
            {
                if (jr is string s)
                {
                    return s;
                }
            }
            throw new HrApiException(
                "NOT_IMPLEMENTED",
                "The connected instrument did not handle lightweight status; cannot poll wait-until-idle.",
                501);
        }

        public string WaitForTestStarted(RequestContext context)
        {
            try
            {
                ValidateHrInstrument(context);
                // Same timeout rules as WaitUntilIdle: seconds, default 120, and non-positive
                // values fall back to 120.
                int timeout = QueryStringHelper.ParseQueryInt(context, "timeout", 120);
                if (timeout <= 0)
                {
                    timeout = 120;
                }
                DateTime end = DateTime.UtcNow.AddSeconds(timeout);
                while (DateTime.UtcNow < end)
                {
                    JObject st = new JObject();
                    try
                    {
                        // Parsed with JObject.Parse directly; any failure, including offline or
                        // 501 from the fetch, leaves st as an empty object.
                        st = JObject.Parse(GetLightweightStatusForWait(context));
                    }
                    catch
                    {
                        // instrument unavailable: continue polling
                    }
                    // An empty status, or one without a state, reads as idle, so a failed poll
                    // never ends the wait. The loop continues until a testing state appears or 408
                    // TIMEOUT is thrown.
                    string state = st["instrumentState"]?.Value<string>() ?? "idle";
                    // Only testing, in any letter case, ends the wait; running does not.
                    if (string.Equals(state, "testing", StringComparison.OrdinalIgnoreCase))
                    {
                        return RestApiJsonSerializer.Serialize(new HrSuccessResponse { Success = true });
                    }
                    Thread.Sleep(500);
                }
                throw new HrApiException("TIMEOUT", "Timeout waiting for test", 408);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        /// <summary>Explicit 404 body for paths that are not part of the HR instrument API.</summary>
        public string JsonNotSupportedOnThisPath(RequestContext context, string path)
        {
            // The requested path is echoed in the message. The status is 404, unlike the 501 used
            // for whole path groups below.
            return ErrorResponseJson(
                context,
                "FEATURE_NOT_SUPPORTED",
                "Path '" + path + "' is not part of the HR instrument API for this installation.",
                404);
        }

        /// <summary>501 body for path groups that do not apply to HR instruments.</summary>
        public string ThermalPathNotForHr(RequestContext context, string group)
        {
            // 501 marks a known path group that has no HR meaning, while 404 in
            // JsonNotSupportedOnThisPath marks a path outside the API.
            return ErrorResponseJson(
                context,
                "FEATURE_NOT_SUPPORTED",
                "Path group '" + group + "' does not apply to HR instruments.",
                501);
        }

        // --- Gap ---

        public string GetGapStatus(RequestContext context)
        {
            // The gap motion endpoints below name this status as their poll target.
            return GetJsonOrDefault(context, "GET_GAP_STATUS", DefaultGapStatus);
        }

        public string PostGapGoToGap(RequestContext context, string body)
        {
            // Gap moves answer 202 and point the client at gap/status. The body is passed to the
            // driver as raw text, without parsing.
            return Post202Motion(context, body, "POST_GAP_GO_TO_GAP", "gap/status", "Poll GET gap/status until gap motion completes.");
        }

        public string PostGapZero(RequestContext context, string body)
        {
            return Post202Motion(context, body, "POST_GAP_ZERO", "gap/status", "Poll GET gap/status until zero completes.");
        }

        public string PostGapGoToGeometryGap(RequestContext context, string body)
        {
            return Post202Motion(context, body, "POST_GAP_GO_TO_GEOMETRY_GAP", "gap/status", "Poll GET gap/status until motion completes.");
        }

        public string PostGapGoToTrimGap(RequestContext context, string body)
        {
            return Post202Motion(context, body, "POST_GAP_GO_TO_TRIM_GAP", "gap/status", "Poll GET gap/status until trim-gap motion completes.");
        }

        public string PostGapRaiseHead(RequestContext context, string body)
        {
            return Post202Motion(context, body, "POST_GAP_RAISE_HEAD", "gap/status", "Poll GET gap/status until head raised.");
        }

        /// <summary>
        /// Stop commands answer 204 with no body when handled; any JSON result from the driver is
        /// not returned.
        /// </summary>
        public string PostGapStop(RequestContext context, string body)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                var ex = new Dictionary<string, object>();
                if (body != null)
                {
                    ex["Body"] = body;
                }
                if (TryHrDriver("POST_GAP_STOP", ex, context))
                {
                    return NoContent(context, 204);
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle gap stop; no action was taken.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        // --- Normal force ---

        public string GetNormalForce(RequestContext context)
        {
            // A single measurement; the fallback is zero newtons with the current timestamp.
            return GetJsonOrDefault(
                context,
                "GET_NORMAL_FORCE",
                () => Me(0.0, "N"));
        }

        public string PostNormalForceStart(RequestContext context, string body)
        {
            // Starts normal-force control. Progress is watched through normal-force/status, the
            // same status whose ETag guards setpoint writes.
            return Post202Motion(context, body, "POST_NORMAL_FORCE_START", "normal-force/status", "Poll GET normal-force/status.");
        }

        /// <summary>
        /// Same stop pattern as gap stop: 204 when handled and 501 otherwise, with the body
        /// forwarded if present.
        /// </summary>
        public string PostNormalForceStop(RequestContext context, string body)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                var ex = new Dictionary<string, object>();
                if (body != null)
                {
                    ex["Body"] = body;
                }
                if (TryHrDriver("POST_NORMAL_FORCE_STOP", ex, context))
                {
                    return NoContent(context, 204);
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle normal-force stop; no action was taken.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        public string PutNormalForceConfiguration(RequestContext context, string body)
        {
            // Configuration writes return the driver's JSON, or an empty object when it returns
            // none.
            return PostJsonOrDefault(
                context,
                body,
                "PUT_NORMAL_FORCE_CONFIGURATION",
                null,
                () => "{}",
                200);
        }

        /// <summary>
        /// Conditional write. The If-Match check runs before the driver call, so a stale tag
        /// rejects the write with 412 and nothing is sent. On success the reply carries a new ETag,
        /// so the client can chain further conditional writes.
        /// </summary>
        public string PutNormalForceSetpoint(RequestContext context, string body)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                // The header lookup yields null when If-Match is absent, which skips the check.
                string ifMatch = context?.Request?.Headers["If-Match"];
                string ifMatchError = HrValidateNormalForceSetpointIfMatch(context, ifMatch);
                if (ifMatchError != null)
                {
                    return ifMatchError;
                }
                var ex = new Dictionary<string, object>();
                if (body != null)
                {
                    ex["Body"] = body;
                }
                if (TryHrDriver("PUT_NORMAL_FORCE_SETPOINT", ex, context))
                {
                    if (ex.TryGetValue("HR_REST_JSON_RESULT", out var jr))
                    {
                        if (jr is string js)
                        {
                            JObject data = JObject.Parse(js);
                            if (context != null)
                            {
                                context.ResponseStatusCode = 200;
                            }
                            // The ETag is recomputed from a new status read after the write so it
                            // lines up with a later GET normal-force/status. If that read fails,
                            // the tag is hashed from the setpoint result instead, which is a
                            // different document from the status.
                            if (HrTryGetNormalForceStatusObject(context, out JObject forEtag))
                            {
                                HrSetResponseEtag(context, HrComputeWeakEtag(forEtag));
                            }
                            else
                            {
                                HrSetResponseEtag(context, HrComputeWeakEtag(data));
                            }
                            return SerializeHrSuccess(data, ex);
                        }
                    }
                    if (context != null)
                    {
                        context.ResponseStatusCode = 200;
                    }
                    // Without driver JSON the body is an empty object, and the ETag header is set
                    // only if the status read succeeds.
                    JObject sp = JObject.Parse("{}");
                    if (HrTryGetNormalForceStatusObject(context, out JObject sObj))
                    {
                        HrSetResponseEtag(context, HrComputeWeakEtag(sObj));
                    }
                    return SerializeHrSuccess(sp, ex);
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle this write operation; no changes were applied.",
                    501);
            }
            catch (Exception ex2)
            {
                return HandleHrError(context, ex2);
            }
        }

        public string GetNormalForceMode(RequestContext context)
        {
            return GetJsonOrDefault(
                context,
                "GET_NORMAL_FORCE_MODE",
                () => new JObject { ["mode"] = "off" });
        }

        /// <summary>
        /// Mode writes return the driver's JSON or, when there is none, a placeholder mode of off
        /// whatever mode was requested.
        /// </summary>
        public string PutNormalForceMode(RequestContext context, string body)
        {
            return PostJsonOrDefault(
                context,
                body,
                "PUT_NORMAL_FORCE_MODE",
                null,
                () => new JObject { ["mode"] = "off" }.ToString(),
                200);
        }

        /// <summary>
        /// Generic normal-force command, run as asynchronous work with a 202 reply that points at
        /// normal-force/status.
        /// </summary>
        public string PostNormalForceCommand(RequestContext context, string body)
        {
            return Post202Motion(context, body, "POST_NORMAL_FORCE_COMMAND", "normal-force/status", "Poll GET normal-force/status.");
        }

        public string PostNormalForceTare(RequestContext context, string body)
        {
            // Tare is also asynchronous and reports 202 with normal-force/status as the poll
            // target.
            return Post202Motion(context, body, "POST_NORMAL_FORCE_TARE", "normal-force/status", "Poll GET normal-force/status after tare.");
        }

        /// <summary>
        /// Written out by hand instead of using GetJsonOrDefault because each successful body, live
        /// or synthetic, also gets an ETag header for If-Match on the setpoint endpoint.
        /// </summary>
        public string GetNormalForceStatus(RequestContext context)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                var ex = new Dictionary<string, object>();
                if (TryHrDriver("GET_NORMAL_FORCE_STATUS", ex, context) && ex.TryGetValue("HR_REST_JSON_RESULT", out var jr))
                {
                    if (jr is string js)
                    {
                        JObject data = (JObject)ParseDriverJson(js);
                        HrSetResponseEtag(context, HrComputeWeakEtag(data));
                        return SerializeHrSuccess(data, ex);
                    }
                }
                if (IsHrInstrumentOnline())
                {
                    return ErrorResponseJson(
                        context,
                        "NOT_IMPLEMENTED",
                        "The connected instrument did not handle this read operation; no live data is available.",
                        501);
                }
                // Because Me stamps the current time, the fallback's tag changes from one call to
                // the next.
                JObject fallback = DefaultNfStatus();
                HrSetResponseEtag(context, HrComputeWeakEtag(fallback));
                return SerializeHrSuccess(fallback, ex);
            }
            catch (Exception ex2)
            {
                return HandleHrError(context, ex2);
            }
        }

        // --- Rotation ---

        public string GetAxialStatus(RequestContext context)
        {
            // Axial status combines gap and normal force; with no live data it is built from the
            // two section defaults.
            return GetJsonOrDefault(context, "GET_AXIAL_STATUS", DefaultAxial);
        }

        public string GetRotationStatus(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_ROTATION_STATUS", DefaultRotation);
        }

        public string GetRotationMotorMode(RequestContext context)
        {
            return GetJsonOrDefault(
                context,
                "GET_ROTATION_MOTOR_MODE",
                () => new JObject { ["motorMode"] = "auto" });
        }

        /// <summary>
        /// Motor-mode writes return the driver's JSON, or a placeholder of auto when there is none.
        /// </summary>
        public string PutRotationMotorMode(RequestContext context, string body)
        {
            return PostJsonOrDefault(
                context,
                body,
                "PUT_ROTATION_MOTOR_MODE",
                null,
                () => new JObject { ["motorMode"] = "auto" }.ToString(),
                200);
        }

        public string PostRotationStop(RequestContext context, string body)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                var ex = new Dictionary<string, object>();
                if (body != null)
                {
                    ex["Body"] = body;
                }
                if (TryHrDriver("POST_ROTATION_STOP", ex, context))
                {
                    return NoContent(context, 204);
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle rotation stop; no action was taken.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        /// <summary>
        /// Lock state read; the fallback reports unlocked, matching motorLocked in DefaultRotation.
        /// </summary>
        public string GetRotationMotorLock(RequestContext context)
        {
            return GetJsonOrDefault(
                context,
                "GET_ROTATION_MOTOR_LOCK",
                () => new JObject { ["locked"] = false });
        }

        public string PutRotationMotorLock(RequestContext context, string body)
        {
            return PostJsonOrDefault(
                context,
                body,
                "PUT_ROTATION_MOTOR_LOCK",
                null,
                () => new JObject { ["locked"] = false }.ToString(),
                200);
        }

        /// <summary>
        /// No body is forwarded for zero displacement, unlike the other stop-style commands that
        /// pass Body through.
        /// </summary>
        public string PostRotationZeroDisplacement(RequestContext context, string body)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                var ex = new Dictionary<string, object>();
                if (TryHrDriver("POST_ROTATION_ZERO_DISPLACEMENT", ex, context))
                {
                    return NoContent(context, 204);
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle zero displacement; no action was taken.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        /// <summary>
        /// Homing is asynchronous; clients poll rotation/status until the axis reports idle.
        /// </summary>
        public string PostRotationGoHome(RequestContext context, string body)
        {
            return Post202Motion(context, body, "POST_ROTATION_GO_HOME", "rotation/status", "Poll GET rotation/status until the axis is idle.");
        }

        public string PostRotationGoToAlignment(RequestContext context, string body)
        {
            return Post202Motion(
                context,
                body,
                "POST_ROTATION_GO_TO_ALIGNMENT",
                "rotation/status",
                "Poll GET rotation/status until the axis is idle.");
        }

        public string GetRotationDisplacement(RequestContext context)
        {
            return GetJsonOrDefault(
                context,
                "GET_ROTATION_DISPLACEMENT",
                () => new JObject { ["displacement"] = Me(0.0, "rad") });
        }

        /// <summary>
        /// Displacement moves go through the write path with a 200 reply, unlike velocity, which
        /// answers 202.
        /// </summary>
        public string PostRotationDisplacement(RequestContext context, string body)
        {
            return PostJsonOrDefault(
                context,
                body,
                "POST_ROTATION_DISPLACEMENT",
                null,
                () => new JObject { ["displacement"] = Me(0.0, "rad") }.ToString(),
                200);
        }

        public string PostRotationVelocity(RequestContext context, string body)
        {
            return Post202Motion(context, body, "POST_ROTATION_VELOCITY", "rotation/status", "Poll GET rotation/status until settled.");
        }

        /// <summary>
        /// Torque control has no placeholder result. A handled command without JSON still gives
        /// 501, and 200 is set only when the driver returns JSON.
        /// </summary>
        public string PostRotationTorque(RequestContext context, string body)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                var ex = new Dictionary<string, object>();
                if (body != null)
                {
                    ex["Body"] = body;
                }
                if (TryHrDriver("POST_ROTATION_TORQUE", ex, context))
                {
                    if (ex.TryGetValue("HR_REST_JSON_RESULT", out var jr))
                    {
                        if (jr is string js)
                        {
                            context.ResponseStatusCode = 200;
                            return SerializeHrSuccess(JToken.Parse(js), ex);
                        }
                    }
                    return ErrorResponseJson(
                        context,
                        "NOT_IMPLEMENTED",
                        "The connected instrument did not return a torque command result.",
                        501);
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle torque control; no changes were applied.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        /// <summary>
        /// Slot read; the fallback is slot 1 idle, the same as the encoderSlot section of
        /// DefaultRotational.
        /// </summary>
        public string GetRotationSlot(RequestContext context)
        {
            return GetJsonOrDefault(
                context,
                "GET_ROTATION_SLOT",
                () => new JObject { ["currentSlot"] = 1, ["state"] = "idle" });
        }

        /// <summary>
        /// Slot moves point at rotation/slot rather than rotation/status.
        /// </summary>
        public string PostRotationGoToSlot(RequestContext context, string body)
        {
            return Post202Motion(context, body, "POST_ROTATION_GO_TO_SLOT", "rotation/slot", "Poll GET rotation/slot until move completes.");
        }

        // --- Rheology & bearings ---

        public string GetRotationalStatus(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_ROTATIONAL_STATUS", DefaultRotational);
        }

        /// <summary>
        /// Rheology has no driver command of its own here. It reads GET_ROTATIONAL_STATUS and
        /// returns only the rheology subtree. A live status without a rheology object is filled
        /// from DefaultRheology, which carries the stress mode last confirmed by PUT …/stress-mode.
        /// </summary>
        public string GetRheologyStatus(RequestContext context)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                var ex = new Dictionary<string, object>();
                if (TryHrDriver("GET_ROTATIONAL_STATUS", ex, context) && ex.TryGetValue("HR_REST_JSON_RESULT", out var jr))
                {
                    if (jr is string s)
                    {
                        var data = (JObject)ParseDriverJson(s);
                        return SerializeHrSuccess(data["rheology"] as JObject ?? DefaultRheology(), ex);
                    }
                }
                if (IsHrInstrumentOnline())
                {
                    return ErrorResponseJson(
                        context,
                        "NOT_IMPLEMENTED",
                        "The connected instrument did not handle this read operation; no live data is available.",
                        501);
                }
                return SerializeHrSuccess(DefaultRheology(), ex);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        public string PutRheologyStrain(RequestContext context, string body)
        {
            return PostJsonOrDefault(
                context,
                body,
                "PUT_RHEOLOGY_STRAIN",
                null,
                () => new JObject { ["strain"] = Me(0.0, "1") }.ToString(),
                200);
        }

        public string PutRheologyShearRate(RequestContext context, string body)
        {
            return PostJsonOrDefault(
                context,
                body,
                "PUT_RHEOLOGY_SHEAR_RATE",
                null,
                () => new JObject { ["shearRate"] = Me(0.0, "1/s") }.ToString(),
                200);
        }

        /// <summary>
        /// The body is parsed before the driver call so its mode can serve as a fallback. A
        /// malformed body throws JsonException, which HandleHrError reports as 400 before anything
        /// is sent.
        /// </summary>
        public string PutRheologyStressMode(RequestContext context, string body)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                var ex = new Dictionary<string, object>();
                if (body != null)
                {
                    ex["Body"] = body;
                }
                string modeFromBody = null;
                if (!string.IsNullOrEmpty(body))
                {
                    // JObject.Parse also rejects valid JSON that is not an object, such as
                    // ["controlledStress"], with a JsonException.
                    JObject bo = JObject.Parse(body);
                    modeFromBody = bo["mode"]?.Value<string>();
                }
                if (TryHrDriver("PUT_RHEOLOGY_STRESS_MODE", ex, context))
                {
                    // Prefer the driver's confirmation JSON; fall back to the request body only if it is missing or unparseable.
                    SyncSyntheticRheologyStressModeFromDriver(ex, modeFromBody);
                    if (ex.TryGetValue("HR_REST_JSON_RESULT", out var jr))
                    {
                        if (jr is string js)
                        {
                            return SerializeHrSuccess(JToken.Parse(js), ex);
                        }
                    }
                    // Without driver JSON, the reply reports the mode now held in the static
                    // field. That value reflects the body's mode only if the body named one of the
                    // two recognized modes.
                    return SerializeHrSuccess(new JObject { ["mode"] = _syntheticRheologyStressMode }, ex);
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle stress-mode configuration; no changes were applied.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        /// <summary>
        /// Bearing mode writes return the driver's JSON, or a placeholder of locked when there is
        /// none.
        /// </summary>
        public string PutBearingMode(RequestContext context, string body)
        {
            return PostJsonOrDefault(
                context,
                body,
                "PUT_BEARING_MODE",
                null,
                () => new JObject { ["mode"] = "locked" }.ToString(),
                200);
        }

        public string GetBearingStatus(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_BEARING_STATUS", () => new JObject { ["mode"] = "locked" });
        }

        // --- Environment ---

        public string GetTemperature(RequestContext context)
        {
            // The temperature fallback is 298.15 K, the same value as the environment default.
            return GetJsonOrDefault(context, "GET_TEMPERATURE", () => Me(298.15, "K"));
        }

        public string PutTemperatureSetpoint(RequestContext context, string body)
        {
            // Uses the default success code of 200. The placeholder reply is 298.15 K, not the
            // requested setpoint.
            return PostJsonOrDefault(context, body, "PUT_TEMPERATURE_SETPOINT", null, () =>
                Me(298.15, "K").ToString());
        }

        public string PutTemperatureState(RequestContext context, string body)
        {
            return PostJsonOrDefault(
                context,
                body,
                "PUT_TEMPERATURE_STATE",
                null,
                () => new JObject { ["state"] = "off" }.ToString(),
                200);
        }

        public string GetTemperatureStatus(RequestContext context)
        {
            // Takes the temperature subtree of a new environment default, so this fallback matches
            // the environment section.
            return GetJsonOrDefault(context, "GET_TEMPERATURE_STATUS", () => (JObject)DefaultEnvironment()["temperature"]);
        }

        public string PostFluidBathFill(RequestContext context, string body)
        {
            // Bath fill and drain are asynchronous, and both point at fluid-bath/status.
            return Post202Motion(context, body, "POST_FLUID_BATH_FILL", "fluid-bath/status", "Poll GET fluid-bath/status.");
        }

        public string PostFluidBathDrain(RequestContext context, string body)
        {
            return Post202Motion(context, body, "POST_FLUID_BATH_DRAIN", "fluid-bath/status", "Poll GET fluid-bath/status.");
        }

        public string GetFluidBathStatus(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_FLUID_BATH_STATUS", () => (JObject)DefaultEnvironment()["fluidBath"]);
        }

        public string GetHumidity(RequestContext context)
        {
            // Humidity fallback is 0 %RH, matching the humidity section of the environment
            // default.
            return GetJsonOrDefault(context, "GET_HUMIDITY", () => Me(0.0, "%RH"));
        }

        public string PutHumiditySetpoint(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_HUMIDITY_SETPOINT", null, () =>
                Me(0.0, "%RH").ToString());
        }

        public string GetHumidityStatus(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_HUMIDITY_STATUS", () => (JObject)DefaultEnvironment()["humidity"]);
        }

        public string PutPurgeGasState(RequestContext context, string body)
        {
            return PostJsonOrDefault(
                context,
                body,
                "PUT_PURGE_GAS_STATE",
                null,
                () => new JObject { ["state"] = "off" }.ToString(),
                200);
        }

        public string GetPurgeGasStatus(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_PURGE_GAS_STATUS", () => (JObject)DefaultEnvironment()["purgeGas"]);
        }

        public string GetEnvironmentStatus(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_ENVIRONMENT_STATUS", DefaultEnvironment);
        }

        // --- Accessories ---

        public string PutTrimmerMotion(RequestContext context, string body)
        {
            return PostJsonOrDefault(
                context,
                body,
                "PUT_TRIMMER_MOTION",
                null,
                () => new JObject { ["motion"] = "off" }.ToString(),
                200);
        }

        public string PostTrimmerGoToGap(RequestContext context, string body)
        {
            return Post202Motion(context, body, "POST_TRIMMER_GO_TO_GAP", "trimmer/status", "Poll GET trimmer/status.");
        }

        public string GetTrimmerStatus(RequestContext context)
        {
            // The trimmer fallback reuses the accessories default subtree.
            return GetJsonOrDefault(context, "GET_TRIMMER_STATUS", () => (JObject)DefaultAccessories()["trimmer"]);
        }

        public string GetInterfacialPump(RequestContext context)
        {
            return GetJsonOrDefault(
                context,
                "GET_INTERFACIAL_PUMP",
                () => new JObject { ["state"] = "off", ["connected"] = false });
        }

        public string PutInterfacialPumpState(RequestContext context, string body)
        {
            return PostJsonOrDefault(
                context,
                body,
                "PUT_INTERFACIAL_PUMP_STATE",
                null,
                () => new JObject { ["state"] = "off" }.ToString(),
                200);
        }

        public string GetInterfacialPumpStatus(RequestContext context)
        {
            // Pump status returns the same payload and driver command as GET interfacial-pump.
            return GetInterfacialPump(context);
        }

        public string GetAccessoriesStatus(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_ACCESSORIES_STATUS", DefaultAccessories);
        }

        // --- Geometry ---

        public string GetGeometrySummary(RequestContext context)
        {
            // The summary fallback names a parallel-plate geometry, whereas the geometry axis
            // default reports nothing mounted.
            return GetJsonOrDefault(
                context,
                "GET_GEOMETRY",
                () => new JObject { ["id"] = "default", ["name"] = "default", ["type"] = "parallelPlate" });
        }

        /// <summary>
        /// Paged catalog read with the same rules as the error list: limit defaults to 50, cursor
        /// is forwarded when non-empty, and there is no synthetic fallback. Here context is passed,
        /// so force= and dialog warnings apply.
        /// </summary>
        public string GetGeometryAvailable(RequestContext context)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                int limit = QueryStringHelper.ParseQueryInt(context, "limit", 50);
                var ex = new Dictionary<string, object> { ["Limit"] = limit };
                var q = context?.Request?.QueryString;
                if (q != null && !string.IsNullOrEmpty(q["cursor"]))
                {
                    ex["Cursor"] = q["cursor"];
                }
                if (TryHrDriver("GET_GEOMETRY_AVAILABLE", ex, context) && ex.TryGetValue("HR_REST_JSON_RESULT", out var jr))
                {
                    if (jr is string s)
                    {
                        return SerializeHrSuccess(ParseDriverJson(s), ex);
                    }
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle this read operation; no live data is available.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        public string GetGeometryActiveStatus(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_GEOMETRY_ACTIVE_STATUS", () => (JObject)DefaultGeometryAxis()["active"]);
        }

        public string GetGeometryStatusAxis(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_GEOMETRY_STATUS", DefaultGeometryAxis);
        }

        public string GetGeometryActiveDetail(RequestContext context)
        {
            return GetJsonOrDefault(
                context,
                "GET_GEOMETRY_ACTIVE",
                () => new JObject
                {
                    ["id"] = "default",
                    ["name"] = "default",
                    ["type"] = "parallelPlate",
                    ["mountedAt"] = UtcNowIso(),
                    ["dimensions"] = new JObject { ["geometryType"] = "parallelPlate" },
                    ["calibration"] = new JObject { ["geometryType"] = "parallelPlate" }
                });
        }

        public string PutGeometryActive(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_GEOMETRY_ACTIVE", null, () => "{}", 200);
        }

        public string PostGeometryCreate(RequestContext context, string body)
        {
            // Creation answers 201 on success and returns the driver's JSON, or {} when there is
            // none.
            return PostJsonOrDefault(context, body, "POST_GEOMETRY_CREATE", null, () => "{}", 201);
        }

        public string PostGeometryDelete(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "POST_GEOMETRY_DELETE", null, () => "{}", 200);
        }

        public string GetGeometryActiveDimensions(RequestContext context)
        {
            return GetJsonOrDefault(
                context,
                "GET_GEOMETRY_ACTIVE_DIMENSIONS",
                () => new JObject { ["geometryType"] = "parallelPlate", ["plateDiameter"] = Me(0.04, "m") });
        }

        public string GetGeometryActiveCalibration(RequestContext context)
        {
            return GetJsonOrDefault(
                context,
                "GET_GEOMETRY_ACTIVE_CALIBRATION",
                () => new JObject { ["geometryType"] = "parallelPlate" });
        }

        public string PostGeometryCalInertia(RequestContext context, string body)
        {
            // Calibration moves are asynchronous and point at calibration/status.
            return Post202Motion(context, body, "POST_GEOMETRY_ACTIVE_CAL_INERTIA", "calibration/status", "Poll GET calibration/status.");
        }

        public string PostGeometryCalMass(RequestContext context, string body)
        {
            return Post202Motion(context, body, "POST_GEOMETRY_ACTIVE_CAL_MASS", "calibration/status", "Poll GET calibration/status.");
        }

        public string PostGeometryCalGapZero(RequestContext context, string body)
        {
            return Post202Motion(
                context,
                body,
                "POST_GEOMETRY_ACTIVE_CAL_GAP_ZERO",
                "calibration/status",
                "Poll GET calibration/status.");
        }

        public string PutGeometryActiveDimensions(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_GEOMETRY_ACTIVE_DIMENSIONS", null, () => "{}", 200);
        }

        public string PutGeometryActiveCalibration(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_GEOMETRY_ACTIVE_CALIBRATION", null, () => "{}", 200);
        }

        /// <summary>
        /// Smart Swap read is a POST with a body, so it uses the write path with a 200 reply and a
        /// parallel-plate placeholder.
        /// </summary>
        public string PostGeometrySmartSwapRead(RequestContext context, string body)
        {
            return PostJsonOrDefault(
                context,
                body,
                "POST_GEOMETRY_SMART_SWAP_READ",
                null,
                () => new JObject { ["geometryType"] = "parallelPlate" }.ToString());
        }

        /// <summary>
        /// A handled write replies 200 with an empty body, not 204.
        /// </summary>
        public string PostGeometrySmartSwapWrite(RequestContext context, string body)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                var ex = new Dictionary<string, object>();
                if (body != null)
                {
                    ex["Body"] = body;
                }
                if (TryHrDriver("POST_GEOMETRY_SMART_SWAP_WRITE", ex, context))
                {
                    return NoContent(context, 200);
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle Smart Swap write; no action was taken.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        // --- Experiment & procedure ---

        public string GetExperiment(RequestContext context)
        {
            // Experiment read has three outcomes: 204 when the driver sets NoExperiment, the
            // driver's JSON when present, and 501 otherwise. There is no synthetic experiment.
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                var ex = new Dictionary<string, object>();
                if (!TryHrDriver("GET_EXPERIMENT", ex, context))
                {
                    return ErrorResponseJson(
                        context,
                        "NOT_IMPLEMENTED",
                        "The connected instrument did not handle this read operation; no live data is available.",
                        501);
                }
                // Only the presence of NoExperiment matters; its value is not read, and it is
                // checked before any JSON result.
                if (ex.ContainsKey("NoExperiment"))
                {
                    return NoContent(context, 204);
                }
                if (ex.TryGetValue("HR_REST_JSON_RESULT", out var jr))
                {
                    if (jr is string s)
                    {
                        return SerializeHrSuccess(ParseDriverJson(s), ex);
                    }
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle this read operation; no live data is available.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        public string PostExperimentCreate(RequestContext context, string body)
        {
            // The fallback describes an empty new experiment with 201; the driver's JSON replaces
            // it when one is returned.
            return PostJsonOrDefault(
                context,
                body,
                "POST_EXPERIMENT_CREATE",
                null,
                () => new JObject
                {
                    ["name"] = "New experiment",
                    ["filePath"] = "",
                    ["createdAt"] = UtcNowIso(),
                    ["hasSample"] = false,
                    ["hasProcedure"] = false,
                    ["procedureState"] = "idle"
                }.ToString(),
                201);
        }

        public string GetSampleInfo(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_SAMPLE_INFO", () => new JObject { ["name"] = "Sample" });
        }

        public string PutSampleInfo(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_SAMPLE_INFO", null, () => "{}", 200);
        }

        public string GetSampleDimensions(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_SAMPLE_DIMENSIONS", () => new JObject { ["thickness"] = Me(0.001, "m") });
        }

        public string PutSampleDimensions(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_SAMPLE_DIMENSIONS", null, () => "{}", 200);
        }

        public string GetProcedureDocument(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_PROCEDURE", () => new JObject { ["type"] = "flow" });
        }

        public string PutProcedureDocument(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_PROCEDURE", null, () => "{}", 200);
        }

        /// <summary>
        /// The body is checked locally first, so malformed overrides get 400 without a driver call.
        /// PostJsonOrDefault then checks the instrument and online state again.
        /// </summary>
        public string PatchProcedureOverride(RequestContext context, string body)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                string bodyError = HrRestValidateProcedureOverrideBody(body);
                if (bodyError != null)
                {
                    return ErrorResponseJson(context, "INVALID_PARAMETER", bodyError, 400);
                }
                return PostJsonOrDefault(context, body, "PATCH_PROCEDURE_OVERRIDE", null, () => "{}", 200);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        public string GetExperimentStatus(RequestContext context)
        {
            return GetJsonOrDefault(context, "GET_EXPERIMENT_STATUS", () => new JObject { ["state"] = "idle" });
        }

        // --- Capabilities ---

        public string GetCapabilities(RequestContext context)
        {
            // The fallback is an empty capability list with total 0.
            return GetJsonOrDefault(
                context,
                "GET_CAPABILITIES",
                () => new JObject { ["items"] = new JArray(), ["total"] = 0 });
        }

        public string GetCapabilitiesStatus(RequestContext context)
        {
            return GetJsonOrDefault(
                context,
                "GET_CAPABILITIES_STATUS",
                () => new JObject { ["capabilityCount"] = 0, ["lastRefreshedAt"] = UtcNowIso() });
        }

        /// <summary>
        /// The fallback is built from the live instrument object: its type name as model, Name as
        /// serial, and an empty firmware version.
        /// </summary>
        public string GetHrInstrumentInfo(RequestContext context)
        {
            try
            {
                ValidateHrInstrument(context);
                var iface = MainApp.App as IHasInstrument;
                var inst = iface?.Instrument;
                if (inst == null)
                {
                    return ErrorResponseJson(context, "INSTRUMENT_OFFLINE", "No instrument", 503);
                }
                // instrumentId comes from the InstrumentId context property when present. A
                // present non-string value gives null, and an absent property gives HR.
                return GetJsonOrDefault(
                    context,
                    "GET_HR_INSTRUMENT_INFO",
                    () => new JObject
                    {
                        ["model"] = inst.InstrumentType.ToString(),
                        ["serial"] = inst.Name ?? "",
                        ["firmwareVersion"] = "",
                        ["instrumentId"] = context.Properties.TryGetValue("InstrumentId", out var iid) ? iid as string : "HR"
                    });
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        // --- Calibration (thin) ---

        public string GetCalibrationSummary(RequestContext context)
        {
            // The calibration summary fallback is an empty object.
            return GetJsonOrDefault(context, "GET_CALIBRATION", () => new JObject());
        }

        public string GetCalibrationStatus(RequestContext context)
        {
            return GetJsonOrDefault(
                context,
                "GET_CALIBRATION_STATUS",
                () => new JObject { ["calibrationInProgress"] = false, ["summary"] = new JObject() });
        }

        public string PutCalibrationTempSpanOffset(RequestContext context, string body)
        {
            return PostJsonOrDefault(context, body, "PUT_CALIBRATION_TEMP_SPAN_OFFSET", null, () => "{}", 200);
        }

        public string PostCalibrationBearingFriction(RequestContext context, string body)
        {
            // Bearing friction calibration runs asynchronously and is watched through
            // calibration/status.
            return Post202Motion(
                context,
                body,
                "POST_CALIBRATION_ROTATION_BEARING_FRICTION",
                "calibration/status",
                "Poll GET calibration/status.");
        }

        public string PostCalibrationBearingCompliance(RequestContext context, string body)
        {
            return Post202Motion(
                context,
                body,
                "POST_CALIBRATION_ROTATION_BEARING_COMPLIANCE",
                "calibration/status",
                "Poll GET calibration/status.");
        }

        public string PostCalibrationTransducerZero(RequestContext context, string body)
        {
            return Post202Motion(
                context,
                body,
                "POST_CALIBRATION_TRANSDUCER_ZERO",
                "calibration/status",
                "Poll GET calibration/status.");
        }

        // --- Instrument state write ---

        public string PutState(RequestContext context, string body)
        {
            // State changes are checked locally before any driver call, so unknown states and
            // testing or running get 400 without reaching the instrument.
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                string stateError = HrRestParseInstrumentStateBody(body, out string requestedState);
                if (stateError != null)
                {
                    return ErrorResponseJson(context, "INVALID_PARAMETER", stateError, 400);
                }
                // The raw body is forwarded even when null or empty, so the driver sees the
                // original text, not the state as normalized here.
                var ex = new Dictionary<string, object> { ["Body"] = body };
                if (TryHrDriver("PUT_HR_INSTRUMENT_STATE", ex, context))
                {
                    if (ex.TryGetValue("HR_REST_JSON_RESULT", out var jr))
                    {
                        if (jr is string s)
                        {
                            if (context != null)
                            {
                                context.ResponseStatusCode = 200;
                            }
                            return SerializeHrSuccess(JToken.Parse(s), ex);
                        }
                    }
                    if (context != null)
                    {
                        context.ResponseStatusCode = 200;
                    }
                    // The fallback reports standby or idle through HrRestDefaultStateAfterPut. For
                    // example, an empty body or {"state":"safe"} reports idle.
                    return SerializeHrSuccess(
                        new JObject { ["state"] = HrRestDefaultStateAfterPut(requestedState) },
                        ex);
                }
                return ErrorResponseJson(
                    context,
                    "NOT_IMPLEMENTED",
                    "The connected instrument did not handle this write operation; no changes were applied.",
                    501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }

        // --- Events ---

        public string PostEvents(RequestContext context, string body)
        {
            // The event fallback creates a new GUID on each call and always uses eventNumber 1, so
            // placeholder events carry no sequence.
            return PostJsonOrDefault(
                context,
                body,
                "POST_EVENTS",
                null,
                () => new JObject
                {
                    ["eventId"] = Guid.NewGuid().ToString("D"),
                    ["eventNumber"] = 1,
                    ["triggeredAt"] = UtcNowIso()
                }.ToString(),
                200);
        }

        public string PostAcknowledgeError(RequestContext context, string body)
        {
            try
            {
                ValidateHrInstrument(context);
                EnsureHrOnline(context);
                // errorId comes from the RouteParam_errorId context property. A missing,
                // non-string or blank value gives 400 before any driver call.
                string id = context.Properties.TryGetValue("RouteParam_errorId", out var eo) ? eo as string : null;
                if (string.IsNullOrWhiteSpace(id))
                {
                    return ErrorResponseJson(context, "INVALID_PARAMETER", "Missing errorId path parameter.", 400);
                }
                // The id goes in ErrorId and the optional body in Body; a handled acknowledgment
                // answers 204.
                var ex = new Dictionary<string, object> { ["ErrorId"] = id };
                if (body != null)
                {
                    ex["Body"] = body;
                }
                if (TryHrDriver("POST_ERROR_ACKNOWLEDGE", ex, context))
                {
                    return NoContent(context, 204);
                }
                return ErrorResponseJson(context, "NOT_IMPLEMENTED", "The connected instrument did not handle error acknowledgment.", 501);
            }
            catch (Exception ex)
            {
                return HandleHrError(context, ex);
            }
        }
    }
}
