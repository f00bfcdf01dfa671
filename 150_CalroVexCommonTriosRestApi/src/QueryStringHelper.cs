/*
 * Reads query-string values from a request context, looking up a key in the test query string,
 * then the parsed QueryString collection, then the raw URL query, and stopping at the first hit.
 * The bool and int helpers read only the QueryString collection and fall back to a given default.
 */
using System;
using CalroVex.Common.TriosRestApi.Middleware;

namespace CalroVex.Common.TriosRestApi
{
    internal static class QueryStringHelper
    {
        /// <summary>
        /// Gets a query parameter by trying multiple methods:
        /// 1. UnitTestQueryString (raw query parsing)
        /// 2. QueryString collection (case-insensitive)
        /// 3. Raw URL parsing
        /// </summary>
        public static string TryGetQueryParameter(RequestContext context, string key)
        {
            // A null or empty key always yields null, before any source is checked.
            if (string.IsNullOrEmpty(key))
                return null;

            // Method 0: Parse query from raw URL first (primary path in production & tests)
            string rawValue = TryGetFromRawQuery(context?.UnitTestQueryString, key);
            // An empty string also stops the search here, so a parameter present without a value
            // returns "" rather than falling through.
            if (rawValue != null)
                return rawValue;

            // Method 1: QueryString collection from HttpListenerRequest
            if (context?.Request != null && context.Request.QueryString != null)
            {
                var queryString = context.Request.QueryString;

                // Try case-insensitive match
                foreach (string paramKey in queryString.AllKeys)
                {
                    if (paramKey != null && string.Equals(paramKey, key, StringComparison.OrdinalIgnoreCase))
                    {
                        string value = queryString[paramKey];
                        // Keys with empty values are skipped, letting the search go on to the next
                        // key and then to the raw URL.
                        if (!string.IsNullOrEmpty(value))
                            return value;
                    }
                }
            }

            // Method 2: Raw query from current request URL
            string rawUrlValue = TryGetFromRawQuery(context?.Request?.Url?.Query, key);
            if (rawUrlValue != null)
                return rawUrlValue;

            return null;
        }

        /// <summary>
        /// Returns the decoded value of the first pair whose decoded name matches
        /// case-insensitively, "" when that pair has no value, or null; for example
        /// "?a=1&amp;B=x%20y" with key "b" gives "x y".
        /// </summary>
        private static string TryGetFromRawQuery(string rawQuery, string key)
        {
            if (string.IsNullOrEmpty(rawQuery))
                return null;

            string cleanQuery = rawQuery.StartsWith("?") ? rawQuery.Substring(1) : rawQuery;
            string[] pairs = cleanQuery.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string pair in pairs)
            {
                int separatorIndex = pair.IndexOf('=');
                // A pair without '=' is treated entirely as a name, e.g. "flag".
                string name = separatorIndex >= 0 ? pair.Substring(0, separatorIndex) : pair;

                if (!string.Equals(Uri.UnescapeDataString(name), key, StringComparison.OrdinalIgnoreCase))
                    continue;

                // Both "flag" and "flag=" give an empty string, marking the key present with no
                // value.
                if (separatorIndex < 0 || separatorIndex >= pair.Length - 1)
                    return string.Empty;

                // Uri.UnescapeDataString decodes percent escapes but leaves '+' as a literal plus,
                // not a space.
                return Uri.UnescapeDataString(pair.Substring(separatorIndex + 1));
            }

            return null;
        }

        /// <summary>
        /// Parses a boolean query parameter
        /// </summary>
        public static bool ParseQueryBool(RequestContext context, string key, bool defaultValue)
        {
            if (context == null || context.Request == null || context.Request.QueryString == null)
                return defaultValue;

            string value = context.Request.QueryString[key];
            if (string.IsNullOrEmpty(value))
                return defaultValue;

            // Any non-empty value other than "true" (any case) or "1" gives false, not the
            // default; "yes" returns false.
            return value.Equals("true", StringComparison.OrdinalIgnoreCase) || value == "1";
        }

        /// <summary>
        /// Parses an integer query parameter
        /// </summary>
        public static int ParseQueryInt(RequestContext context, string key, int defaultValue)
        {
            if (context == null || context.Request == null || context.Request.QueryString == null)
                return defaultValue;

            string value = context.Request.QueryString[key];
            if (string.IsNullOrEmpty(value))
                return defaultValue;

            // Text that does not parse or overflows Int32, such as "12abc" or "99999999999",
            // returns the default.
            return int.TryParse(value, out int result) ? result : defaultValue;
        }
    }
}
