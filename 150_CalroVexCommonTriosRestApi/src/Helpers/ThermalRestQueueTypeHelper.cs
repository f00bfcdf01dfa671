/*
 * Picks and validates the queue type, either "running" or "design", for thermal modify and insert
 * requests. A caller can read a root-level queueType from the body with TryReadFromJsonBody and
 * pass it to Resolve. Resolve gives the query string priority, then that value, then falls back on
 * the instrument's online state. Every explicit value passes through NormalizeAndValidate, so bad
 * input surfaces as an ArgumentException. TryReadFromJsonBody itself swallows parse errors and
 * returns null.
 */
using Newtonsoft.Json.Linq;
using System;
using CalroVex.Common.TriosRestApi.Middleware;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.Common.TriosRestApi.Helpers
{
    /// <summary>Thermal REST modify/insert routing: <c>running</c> vs <c>design</c> (JSON body or <c>?queueType=</c>).</summary>
    internal static class ThermalRestQueueTypeHelper
    {
        public const string RunningQueueType = "running";

        public const string DesignQueueType = "design";

        /// <summary>
        /// Resolution order: non-empty <c>queueType</c> query; else non-empty <paramref name="bodyOrDefaultQueueType"/>;
        /// else offline → design; else <paramref name="defaultWhenOnline"/> (or <c>running</c> when null).
        /// </summary>
        public static string Resolve(RequestContext context, string bodyOrDefaultQueueType, string defaultWhenOnline)
        {
            // The query parameter wins even when the body also names a queue type.
            string q = QueryStringHelper.TryGetQueryParameter(context, "queueType");
            if (!string.IsNullOrWhiteSpace(q))
            {
                return NormalizeAndValidate(q);
            }

            if (!string.IsNullOrWhiteSpace(bodyOrDefaultQueueType))
            {
                return NormalizeAndValidate(bodyOrDefaultQueueType);
            }

            // An app that does not implement IHasInstrument, or has a null instrument, counts as
            // offline. In that case the result is design, and defaultWhenOnline is neither used
            // nor validated.
            var hi = MainApp.App as IHasInstrument;
            if (hi?.Instrument == null || !hi.Instrument.IsOnline)
            {
                return DesignQueueType;
            }

            return NormalizeAndValidate(defaultWhenOnline ?? RunningQueueType);
        }

        /// <summary>Root-level <c>queueType</c> when body is a JSON object; else null.</summary>
        public static string TryReadFromJsonBody(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return null;
            }

            try
            {
                var jo = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) as JObject;
                if (jo == null)
                {
                    return null;
                }

                // The key must match exactly. A non-string value such as 5 comes back as its text
                // and is then rejected by NormalizeAndValidate.
                JToken t = jo["queueType"];
                if (t == null || t.Type == JTokenType.Null)
                {
                    return null;
                }

                string s = t.ToString();
                return string.IsNullOrWhiteSpace(s) ? null : s.Trim();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Trims the value and compares it case-insensitively, then returns the canonical constant,
        /// so " RUNNING " becomes "running". "scheduled" gets its own error message, and any other
        /// value gets the generic one.
        /// </summary>
        public static string NormalizeAndValidate(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw))
            {
                throw new ArgumentException("queueType cannot be empty.");
            }

            string t = raw.Trim();
            if (string.Equals(t, RunningQueueType, StringComparison.OrdinalIgnoreCase))
            {
                return RunningQueueType;
            }

            if (string.Equals(t, DesignQueueType, StringComparison.OrdinalIgnoreCase))
            {
                return DesignQueueType;
            }

            if (string.Equals(t, "scheduled", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("queueType 'scheduled' is not supported; use 'running' or 'design'.");
            }

            throw new ArgumentException("queueType must be 'design' or 'running'.");
        }
    }
}
