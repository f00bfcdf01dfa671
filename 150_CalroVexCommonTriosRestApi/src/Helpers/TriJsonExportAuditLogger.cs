/*
 * Writes audit log lines for JSON export: request start, completion and denial, plus async job
 * creation and finish. Request-level methods take the RequestContext and add the client IP and
 * user name, using "unknown" when the context or IP is null. Job-level methods log by job id and
 * take the client IP, if any, as a plain string.
 */
using System.Security.Principal;
using CalroVex.Common.TriosRestApi.Middleware;

namespace CalroVex.Common.TriosRestApi.Helpers
{
    internal static class TriJsonExportAuditLogger
    {
        public static void LogRequestStarted(RequestContext context, string path, bool async)
        {
            RestApiLogger.LogInfoFormat(
                "JSON export audit: started path={0} async={1} clientIp={2} user={3}",
                path,
                async,
                context?.ClientIp ?? "unknown",
                GetUserName(context));
        }

        public static void LogRequestCompleted(RequestContext context, string path, string outcome, string detail = null)
        {
            // The detail field is written only when detail is non-empty, so a null or empty detail
            // leaves no empty "detail=" in the line.
            var line = string.IsNullOrEmpty(detail)
                ? string.Format(
                    "JSON export audit: completed path={0} outcome={1} clientIp={2} user={3}",
                    path,
                    outcome,
                    context?.ClientIp ?? "unknown",
                    GetUserName(context))
                : string.Format(
                    "JSON export audit: completed path={0} outcome={1} detail={2} clientIp={3} user={4}",
                    path,
                    outcome,
                    detail,
                    context?.ClientIp ?? "unknown",
                    GetUserName(context));
            RestApiLogger.LogInfo(line);
        }

        public static void LogRequestDenied(RequestContext context, string path, string errorCode, string errorMessage)
        {
            // Denials are logged at warning level; the other events are logged at info.
            RestApiLogger.LogWarningFormat(
                "JSON export audit: denied path={0} code={1} message={2} clientIp={3} user={4}",
                path,
                errorCode,
                errorMessage,
                context?.ClientIp ?? "unknown",
                GetUserName(context));
        }

        /// <summary>
        /// Logs no user name; a null clientIp is written as "unknown".
        /// </summary>
        public static void LogJobCreated(System.Guid jobId, string path, string clientIp)
        {
            RestApiLogger.LogInfoFormat(
                "JSON export audit: job created jobId={0} path={1} clientIp={2}",
                jobId,
                path,
                clientIp ?? "unknown");
        }

        public static void LogJobFinished(System.Guid jobId, string path, string outcome, string detail = null)
        {
            var line = string.IsNullOrEmpty(detail)
                ? string.Format("JSON export audit: job finished jobId={0} path={1} outcome={2}", jobId, path, outcome)
                : string.Format(
                    "JSON export audit: job finished jobId={0} path={1} outcome={2} detail={3}",
                    jobId,
                    path,
                    outcome,
                    detail);
            RestApiLogger.LogInfo(line);
        }

        /// <summary>
        /// Returns "anonymous" for a null context, principal or identity, or for an unauthenticated
        /// identity. An authenticated identity with a null Name is logged as "authenticated".
        /// </summary>
        private static string GetUserName(RequestContext context)
        {
            IPrincipal p = context?.User;
            if (p?.Identity == null || !p.Identity.IsAuthenticated)
            {
                return "anonymous";
            }

            return p.Identity.Name ?? "authenticated";
        }
    }
}
