/*
 * Runs a JSON export of the results files under a requested path and reports the outcome over
 * REST. The export runs either synchronously with a timeout or as a background job. POST requests
 * are checked for a backend, a body and an allowed path, in that order, and then go to
 * StartAsyncExport or RunSyncExport. Background jobs live in the process-wide
 * TriJsonExportJobStore, which GetExportJsonJob polls by GUID. Finished results from both modes
 * pass through MapCompletedExportResponse, which chooses the HTTP status. Every error body is
 * built by CreateStructuredErrorResponse, which also sets the status code on the request context.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.Common.TriosRestApi.Helpers;
using CalroVex.Common.TriosRestApi.Middleware;
using CalroVex.Utils;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Extends ApiException with an optional CanForce flag, which stays null when the caller does
    /// not supply it, so it differs from an explicit false.
    /// </summary>
    internal class HrApiException : ApiException
    {
        public bool? CanForce { get; }

        public HrApiException(string code, string message, int statusCode, bool? canForce = null)
            : base(code, message, statusCode)
        {
            CanForce = canForce;
        }
    }

    /// <summary>
    /// Triggers TRIOS JSON export through the IRestApiTriJsonExportHost service.
    /// </summary>
    internal sealed class ResultsExportHandler : BaseApiHandler
    {
        /// <summary>
        /// Supplies the allowed export roots and the synchronous timeout, and is read on every
        /// request.
        /// </summary>
        private readonly RestApiSettings _settings;
        /// <summary>
        /// Shared singleton, so a job created through one handler instance can be polled through
        /// any other.
        /// </summary>
        private readonly TriJsonExportJobStore _jobStore;

        public ResultsExportHandler(RestApiSettings settings = null)
        {
            // Settings are loaded once, at construction, so preference changes made later are not
            // seen by this instance.
            _settings = settings ?? LoadSettings();
            _jobStore = TriJsonExportJobStore.Instance;
        }

        public string PostExportJson(RequestContext context, string body)
        {
            try
            {
                // The backend check runs before the body is parsed, so while no export host exists
                // even a malformed body gets 503 rather than 400.
                var host = MainApp.App as IRestApiTriJsonExportHost;
                if (host == null)
                {
                    return CreateStructuredErrorResponse(
                        context,
                        ErrorCodes.BackendUnavailable,
                        "TRIOS JSON export backend is not available",
                        503);
                }

                // A blank body or JSON that is not an object (for example an array) makes
                // ParseRequest return null, which is reported the same as a missing path.
                var request = ParseRequest(body);
                if (request == null || string.IsNullOrWhiteSpace(request.Path))
                {
                    return CreateStructuredErrorResponse(
                        context,
                        ErrorCodes.InvalidParameter,
                        "path is required",
                        400);
                }

                // Only the canonical path produced by the policy is exported and logged; the raw
                // input is used only when the request is denied, since no canonical form exists
                // then.
                var trimmedPath = request.Path.Trim();
                string canonicalPath;
                string policyMessage;
                if (!TriJsonExportPathPolicy.TryValidateExportPath(
                        trimmedPath,
                        _settings.JsonExportAllowedPathRoots,
                        out canonicalPath,
                        out policyMessage))
                {
                    TriJsonExportAuditLogger.LogRequestDenied(context, trimmedPath, ErrorCodes.PathNotAllowed, policyMessage);
                    return CreateStructuredErrorResponse(
                        context,
                        ErrorCodes.PathNotAllowed,
                        policyMessage,
                        403);
                }

                // Both flags default to true when absent or not a JSON boolean, so a string like
                // "false" still gives a compressed async export.
                var compressed = request.Compressed ?? true;
                var async = request.Async ?? true;
                TriJsonExportAuditLogger.LogRequestStarted(context, canonicalPath, async);

                return async
                    ? StartAsyncExport(context, host, canonicalPath, compressed)
                    : RunSyncExport(context, host, canonicalPath, compressed);
            }
            catch (JsonException)
            {
                // Malformed JSON thrown while parsing lands here; unescaped backslashes in Windows
                // paths (such as "C:\data", where \d is an invalid escape) are the case the
                // message addresses.
                return CreateStructuredErrorResponse(
                    context,
                    ErrorCodes.InvalidParameter,
                    "Request body must be valid JSON (use forward slashes in Windows paths, or escape each backslash as \\\\)",
                    400);
            }
            catch (Exception ex)
            {
                // Any other exception, including one rethrown from a synchronous export, is turned
                // into a response by the base handler.
                return CreateErrorResponse(context, ex);
            }
        }

        public string GetExportJsonJob(RequestContext context)
        {
            try
            {
                // A value that is missing or is not a GUID gets the same 400 message.
                var jobIdValue = GetRouteParam(context, "jobId");
                if (string.IsNullOrWhiteSpace(jobIdValue) || !Guid.TryParse(jobIdValue, out var jobId))
                {
                    return CreateStructuredErrorResponse(
                        context,
                        ErrorCodes.InvalidParameter,
                        "jobId is required",
                        400);
                }

                if (!_jobStore.TryGetJob(jobId, out var job))
                {
                    return CreateStructuredErrorResponse(
                        context,
                        ErrorCodes.JobNotFound,
                        "Export job not found",
                        404);
                }

                // Unfinished jobs return 202 with only the id and status, and no outputs.
                if (job.Status == TriJsonExportJobStatus.Pending ||
                    job.Status == TriJsonExportJobStatus.Running)
                {
                    context.ResponseStatusCode = 202;
                    return CreateSuccessResponse(new TriJsonExportResponseData
                    {
                        JobId = job.JobId.ToString("D"),
                        Status = MapJobStatus(job.Status)
                    });
                }

                // Completed, failed and timed-out jobs share the synchronous mapping, with the job
                // id and status passed along so that error bodies carry them as well.
                return MapCompletedExportResponse(
                    context,
                    job.Result,
                    job.JobId.ToString("D"),
                    MapJobStatus(job.Status));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        private string StartAsyncExport(
            RequestContext context,
            IRestApiTriJsonExportHost host,
            string path,
            bool compressed)
        {
            // The job is stored before the task starts, so a poll arriving right after the 202 can
            // always find it.
            var job = _jobStore.CreateJob(path);
            TriJsonExportAuditLogger.LogJobCreated(job.JobId, path, context?.ClientIp);
            var jobId = job.JobId;

            // The task is not awaited; the caller gets 202 at once, and the work reports only
            // through the job store and the logs.
            System.Threading.Tasks.Task.Run(() =>
            {
                // MarkRunning sits outside the try, so only failures of the export call and the
                // completion steps are recorded as a failed job.
                _jobStore.MarkRunning(jobId);
                try
                {
                    var result = host.ExportTriToJson(path, compressed);
                    // A result that carries an ErrorCode still completes the job; that code
                    // becomes the HTTP status only when the job is polled.
                    _jobStore.CompleteJob(jobId, result);
                    TriJsonExportAuditLogger.LogJobFinished(jobId, path,
                        string.IsNullOrEmpty(result.ErrorCode) ? "completed" : result.ErrorCode, null);
                }
                catch (Exception ex)
                {
                    // An exception becomes a failed job with ExportFailed and the exception text,
                    // which CreateStructuredErrorResponse sanitizes when the job is polled.
                    _jobStore.FailJob(jobId, ErrorCodes.ExportFailed, ex.Message);
                    TriJsonExportAuditLogger.LogJobFinished(jobId, path, "failed", ex.Message);
                    RestApiLogger.LogError("Async JSON export job failed", ex);
                }
            });

            // Status "pending" is hard-coded, though the background task may already be running by
            // the time this is serialized.
            context.ResponseStatusCode = 202;
            return CreateSuccessResponse(new TriJsonExportResponseData
            {
                JobId = job.JobId.ToString("D"),
                Status = "pending"
            });
        }

        private string RunSyncExport(
            RequestContext context,
            IRestApiTriJsonExportHost host,
            string path,
            bool compressed)
        {
            // A zero or negative setting falls back to 300 seconds.
            var timeoutSeconds = _settings.JsonExportTimeoutSeconds > 0
                ? _settings.JsonExportTimeoutSeconds
                : 300;
            var task = System.Threading.Tasks.Task.Run(() => host.ExportTriToJson(path, compressed));
            // After a timeout the export task is not cancelled and keeps running after the 504 is
            // returned. If the export throws before the timeout, Wait rethrows it wrapped in an
            // AggregateException, which PostExportJson's general catch handles.
            if (!task.Wait(TimeSpan.FromSeconds(timeoutSeconds)))
            {
                TriJsonExportAuditLogger.LogRequestCompleted(context, path, ErrorCodes.ExportTimeout, null);
                return CreateStructuredErrorResponse(
                    context,
                    ErrorCodes.ExportTimeout,
                    "JSON export did not complete within " + timeoutSeconds + " seconds",
                    504);
            }

            var exportResult = task.Result;
            TriJsonExportAuditLogger.LogRequestCompleted(
                context,
                path,
                string.IsNullOrEmpty(exportResult.ErrorCode) ? "completed" : exportResult.ErrorCode,
                exportResult.ErrorMessage);

            // Synchronous responses carry no job id or job status.
            return MapCompletedExportResponse(context, exportResult, null, null);
        }

        private string MapCompletedExportResponse(
            RequestContext context,
            RestApiTriJsonExportResult exportResult,
            string jobId,
            string jobStatus)
        {
            // Outputs are mapped first, so that error responses can still report per-file results.
            var outputs = MapOutputs(exportResult?.Outputs);
            // A backend error code takes priority over the per-file outcomes and is translated by
            // MapErrorCodeToStatus.
            if (!string.IsNullOrEmpty(exportResult?.ErrorCode))
            {
                var statusCode = MapErrorCodeToStatus(exportResult.ErrorCode);
                return CreateStructuredErrorResponse(
                    context,
                    exportResult.ErrorCode,
                    exportResult.ErrorMessage ?? exportResult.ErrorCode,
                    statusCode,
                    outputs,
                    jobId,
                    jobStatus);
            }

            var successStatusCode = DetermineSuccessStatusCode(exportResult.Outputs);
            context.ResponseStatusCode = successStatusCode;

            // When every file failed, the response becomes an error envelope with status 422 that
            // still lists the outputs.
            if (successStatusCode == 422)
            {
                return CreateStructuredErrorResponse(
                    context,
                    ErrorCodes.ExportFailed,
                    "All files failed to export",
                    422,
                    outputs,
                    jobId,
                    jobStatus);
            }

            return CreateSuccessResponse(new TriJsonExportResponseData
            {
                Outputs = outputs,
                JobId = jobId,
                Status = jobStatus
            });
        }

        /// <summary>
        /// Fields are looked up by lowercase names on the object returned after key normalization;
        /// a blank body yields null without parsing.
        /// </summary>
        private static TriJsonExportRequest ParseRequest(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return null;
            }

            var normalized = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body);
            if (!(normalized is JObject jo))
            {
                return null;
            }

            return new TriJsonExportRequest
            {
                Path = jo["path"]?.Value<string>(),
                Compressed = jo["compressed"]?.Type == JTokenType.Boolean
                    ? (bool?)jo["compressed"].Value<bool>()
                    : null,
                Async = jo["async"]?.Type == JTokenType.Boolean
                    ? (bool?)jo["async"].Value<bool>()
                    : null
            };
        }

        /// <summary>
        /// Never returns null: a missing or empty list becomes an empty array.
        /// </summary>
        private static TriJsonExportOutputWire[] MapOutputs(IReadOnlyList<TriJsonExportOutputItem> outputs)
        {
            if (outputs == null || outputs.Count == 0)
            {
                return Array.Empty<TriJsonExportOutputWire>();
            }

            return outputs.Select(MapOutput).ToArray();
        }

        private static TriJsonExportOutputWire MapOutput(TriJsonExportOutputItem item)
        {
            // A null OutputPaths becomes an empty array, so clients always receive a list.
            return new TriJsonExportOutputWire
            {
                SourcePath = item.SourcePath,
                OutputPaths = item.OutputPaths?.ToArray() ?? Array.Empty<string>(),
                Status = MapStatus(item.Status),
                Message = item.Message
            };
        }

        /// <summary>
        /// Succeeded and Skipped have their own strings; every other value, including any added
        /// later, is reported as "failed".
        /// </summary>
        private static string MapStatus(TriJsonExportFileStatus status)
        {
            switch (status)
            {
                case TriJsonExportFileStatus.Succeeded:
                    return "succeeded";
                case TriJsonExportFileStatus.Skipped:
                    return "skipped";
                default:
                    return "failed";
            }
        }

        /// <summary>
        /// Any value not listed, Pending included, maps to "pending".
        /// </summary>
        private static string MapJobStatus(TriJsonExportJobStatus status)
        {
            switch (status)
            {
                case TriJsonExportJobStatus.Running:
                    return "running";
                case TriJsonExportJobStatus.Completed:
                    return "completed";
                case TriJsonExportJobStatus.Failed:
                    return "failed";
                case TriJsonExportJobStatus.TimedOut:
                    return "timed_out";
                default:
                    return "pending";
            }
        }

        /// <summary>
        /// Skipped files count as neither success nor failure. For example, 2 succeeded and 1
        /// failed gives 207, 0 succeeded and 2 failed gives 422, and 3 skipped gives 200, as does
        /// an empty list.
        /// </summary>
        private static int DetermineSuccessStatusCode(IReadOnlyList<TriJsonExportOutputItem> outputs)
        {
            if (outputs == null || outputs.Count == 0)
            {
                return 200;
            }

            var hasSucceeded = outputs.Any(o => o.Status == TriJsonExportFileStatus.Succeeded);
            var hasFailed = outputs.Any(o => o.Status == TriJsonExportFileStatus.Failed);

            if (hasSucceeded && hasFailed)
            {
                return 207;
            }

            if (!hasSucceeded && hasFailed)
            {
                return 422;
            }

            return 200;
        }

        private static int MapErrorCodeToStatus(string errorCode)
        {
            switch (errorCode)
            {
                case ErrorCodes.FileNotFound:
                    return 404;
                // This string literal equals ErrorCodes.ExportInProgress, so the two stay matched
                // only while both are unchanged.
                case "EXPORT_IN_PROGRESS":
                    return 409;
                case ErrorCodes.PathNotAllowed:
                    return 403;
                case ErrorCodes.ExportTimeout:
                    return 504;
                case ErrorCodes.JobNotFound:
                    return 404;
                case ErrorCodes.ExportFailed:
                case ErrorCodes.InvalidFileType:
                case ErrorCodes.NoTriFiles:
                    return 422;
                case ErrorCodes.BackendUnavailable:
                    return 503;
                // Unrecognized backend codes are treated as client errors.
                default:
                    return 400;
            }
        }

        /// <summary>
        /// Wire values sent in error.code, and also the values that backend result codes are
        /// compared against in MapErrorCodeToStatus.
        /// </summary>
        internal static class ErrorCodes
        {
            public const string InvalidParameter = "INVALID_PARAMETER";
            public const string FileNotFound = "FILE_NOT_FOUND";
            public const string InvalidFileType = "INVALID_FILE_TYPE";
            public const string NoTriFiles = "NO_TRI_FILES";
            public const string ExportFailed = "EXPORT_FAILED";
            public const string ExportInProgress = "EXPORT_IN_PROGRESS";
            public const string BackendUnavailable = "BACKEND_UNAVAILABLE";
            public const string PathNotAllowed = "PATH_NOT_ALLOWED";
            public const string ExportTimeout = "EXPORT_TIMEOUT";
            public const string JobNotFound = "JOB_NOT_FOUND";
        }

        /// <summary>
        /// Nullable flags keep an absent or non-boolean value apart from an explicit false.
        /// </summary>
        private sealed class TriJsonExportRequest
        {
            public string Path { get; set; }
            public bool? Compressed { get; set; }
            public bool? Async { get; set; }
        }

        /// <summary>
        /// Used both as the success payload and as the data of error envelopes; the JSON names come
        /// from the JsonProperty attributes.
        /// </summary>
        private sealed class TriJsonExportResponseData
        {
            [JsonProperty("outputs")]
            public TriJsonExportOutputWire[] Outputs { get; set; }

            [JsonProperty("jobId")]
            public string JobId { get; set; }

            [JsonProperty("status")]
            public string Status { get; set; }
        }

        private sealed class TriJsonExportOutputWire
        {
            [JsonProperty("sourcePath")]
            public string SourcePath { get; set; }

            [JsonProperty("outputPaths")]
            public string[] OutputPaths { get; set; }

            [JsonProperty("status")]
            public string Status { get; set; }

            [JsonProperty("message")]
            public string Message { get; set; }
        }

        private static string CreateStructuredErrorResponse(
            RequestContext context,
            string code,
            string message,
            int statusCode,
            TriJsonExportOutputWire[] outputs = null,
            string jobId = null,
            string jobStatus = null)
        {
            // The context check lets the method serialize an error body even without a request
            // context to set the status on.
            if (context != null)
            {
                context.ResponseStatusCode = statusCode;
            }

            var payload = new ErrorResponse
            {
                Success = false,
                Data = (outputs != null && outputs.Length > 0) || jobId != null
                    ? new TriJsonExportResponseData
                    {
                        Outputs = outputs ?? Array.Empty<TriJsonExportOutputWire>(),
                        JobId = jobId,
                        Status = jobStatus
                    }
                    : null,
                Error = new ErrorDetail
                {
                    Code = code,
                    Message = ErrorSanitizer.SanitizeErrorMessage(message, "An error occurred processing your request.")
                }
            };

            return RestApiJsonSerializer.Serialize(payload);
        }

        /// <summary>
        /// Without an app or preferences, the defaults of a new RestApiSettings are used.
        /// </summary>
        private static RestApiSettings LoadSettings()
        {
            var settings = new RestApiSettings();
            if (MainApp.App?.Prefs != null)
            {
                settings.Load(MainApp.App.Prefs);
            }

            return settings;
        }

        private static string GetRouteParam(RequestContext context, string paramName)
        {
            // Route values are kept in the context properties under a prefixed key, for example
            // "RouteParam_jobId"; a missing or non-string value yields null.
            var key = "RouteParam_" + paramName;
            return context.Properties.TryGetValue(key, out var value) ? value as string : null;
        }
    }
}
