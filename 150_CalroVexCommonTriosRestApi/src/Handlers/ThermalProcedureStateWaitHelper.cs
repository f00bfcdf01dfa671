/*
 * Blocks the calling thread in a poll loop until the instrument reports the wanted state, then
 * returns the caller's success payload. Both public methods run the same cycle: read a timeout in
 * seconds from the "timeout" query value, build a new status request through the caller's factory,
 * dispatch it through the RequestCenter manager, and inspect the InfoEx it carries back. A failed
 * dispatch returns the caller's backend-unavailable response at once. Running past the deadline
 * throws the caller's exception, and between polls the thread sleeps PollIntervalMs.
 */
using System;
using System.Threading;
using RequestCenter;
using CalroVex.Common.TriosRestApi.Middleware;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Shared thermal API long-polling until the procedure is idle or a test has started.
    /// </summary>
    internal static class ThermalProcedureStateWaitHelper
    {
        /// <summary>Default interval while waiting for motion to finish (ms).</summary>
        public const int PollIntervalMs = 500;

        public static string WaitUntilIdle(
            RequestContext context,
            int defaultTimeoutSeconds,
            Func<Request> createStatusRequest,
            Func<RequestContext, string> backendUnavailable,
            Func<string> serializeSuccess,
            Func<Exception> createTimeoutException)
        {
            var timeoutSeconds = QueryStringHelper.ParseQueryInt(context, "timeout", defaultTimeoutSeconds);
            // Zero or negative timeouts fall back to the default, so ?timeout=0 never means "check
            // once".
            if (timeoutSeconds <= 0)
            {
                timeoutSeconds = defaultTimeoutSeconds;
            }

            var deadline = DateTime.UtcNow.AddSeconds(timeoutSeconds);

            while (true)
            {
                // A new request each pass means only the InfoEx filled by this dispatch is read.
                var request = createStatusRequest();
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                {
                    return backendUnavailable(context);
                }

                if (ReadIsFullyIdle(request))
                {
                    return serializeSuccess();
                }

                // The deadline is checked only after a status read, so at least one poll always
                // runs. The wait can overrun the timeout by up to one sleep plus the request time.
                if (DateTime.UtcNow >= deadline)
                {
                    throw createTimeoutException();
                }

                Thread.Sleep(PollIntervalMs);
            }
        }

        public static string WaitForTestStarted(
            RequestContext context,
            int defaultTimeoutSeconds,
            Func<Request> createStatusRequest,
            Func<RequestContext, string> backendUnavailable,
            Func<string> serializeSuccess,
            Func<Exception> createTimeoutException)
        {
            var timeoutSeconds = QueryStringHelper.ParseQueryInt(context, "timeout", defaultTimeoutSeconds);
            if (timeoutSeconds <= 0)
            {
                timeoutSeconds = defaultTimeoutSeconds;
            }

            var deadline = DateTime.UtcNow.AddSeconds(timeoutSeconds);

            while (true)
            {
                var request = createStatusRequest();
                if (!RequestCenter.RequestCenter.Manager.HandleRequest(request))
                {
                    return backendUnavailable(context);
                }

                var ps = ReadProcedureState(request);
                // Any state other than Idle, compared case-insensitively, counts as started. A
                // missing or null state reads as Idle, so the loop keeps polling until the
                // timeout.
                if (!string.Equals(ps, "Idle", StringComparison.OrdinalIgnoreCase))
                {
                    return serializeSuccess();
                }

                if (DateTime.UtcNow >= deadline)
                {
                    throw createTimeoutException();
                }

                Thread.Sleep(PollIntervalMs);
            }
        }

        private static string ReadProcedureState(Request req)
        {
            if (req.InfoEx == null || !req.InfoEx.TryGetValue("ProcedureState", out var o))
            {
                return "Idle";
            }

            return SafeToString(o, "Idle");
        }

        private static bool ReadIsFullyIdle(Request req)
        {
            // A bool or bool-parsable InstrumentIsBusy value decides alone: busy=false with
            // ProcedureState "Running" still counts as idle. Other values fall through to the
            // ProcedureState check, where a missing state also means idle.
            if (req.InfoEx != null && req.InfoEx.TryGetValue("InstrumentIsBusy", out var busy))
            {
                if (busy is bool bb)
                {
                    return !bb;
                }

                if (bool.TryParse(busy?.ToString(), out var p))
                {
                    return !p;
                }
            }

            var ps = ReadProcedureState(req);
            return string.Equals(ps, "Idle", StringComparison.OrdinalIgnoreCase);
        }

        private static string SafeToString(object value, string defaultValue)
        {
            return value == null ? defaultValue : value.ToString();
        }
    }
}
