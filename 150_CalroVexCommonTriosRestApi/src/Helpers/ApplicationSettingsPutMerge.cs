/*
 * Turns a partial settings PUT body into a complete JSON object by copying a default payload and
 * overwriting it with each top-level key the body supplies, except "permissions". The defaults
 * come from ApplicationSettingsPutDefaults, or from a caller-supplied object for LIMS. User PUTs
 * take one more step: a few text settings the body omits are copied from the current settings
 * instead of being reset to defaults. GetExplicitPropertyNames reports which keys the body set,
 * applying the same "permissions" exclusion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalroVex.CommonComponents.ApplicationSupport;

namespace CalroVex.Common.TriosRestApi.Helpers
{
    /// <summary>
    /// Merges partial application-settings PUT JSON bodies with a full server-side default payload.
    /// Keys present in the request body overwrite defaults; omitted keys keep the default payload.
    /// </summary>
    internal static class ApplicationSettingsPutMerge
    {
        /// <summary>
        /// Returns an empty collection for a blank body or one that is not a JSON object. Only
        /// top-level names are listed.
        /// </summary>
        public static IReadOnlyCollection<string> GetExplicitPropertyNames(string requestBody)
        {
            if (string.IsNullOrWhiteSpace(requestBody))
            {
                return Array.Empty<string>();
            }

            var obj = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(requestBody) as JObject;
            if (obj == null)
            {
                return Array.Empty<string>();
            }

            return obj.Properties()
                .Select(p => p.Name)
                .Where(name => !string.Equals(name, "permissions", StringComparison.OrdinalIgnoreCase))
                .ToArray();
        }

        /// <summary>
        /// Merge runs first, so a blank or non-object body throws before any current settings are
        /// read. With no current settings, omitted keys keep the defaults.
        /// </summary>
        public static string MergeUserPutBody(string requestBody, RestApiUserSettings current)
        {
            var merged = Merge(requestBody, ApplicationSettingsPutDefaults.UserJObject());
            if (current == null)
            {
                return merged;
            }

            var mergedObj = JObject.Parse(merged);
            var explicitObj = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(requestBody) as JObject;
            if (explicitObj == null)
            {
                return merged;
            }

            var currentObj = JObject.FromObject(ApplicationSettingsPutDefaults.WithoutPermissions(current), Newtonsoft.Json.JsonSerializer.Create(RestApiJsonSerializer.DefaultSettings));
            // The check uses the request's own keys. A key sent as JSON null is present as a null
            // token and does not count as omitted, so null is kept instead of the current value.
            foreach (var key in UserPreserveWhenOmitted)
            {
                if (explicitObj[key] == null)
                {
                    // If the current settings lack the key, the merged value is set to null.
                    mergedObj[key] = currentObj[key]?.DeepClone();
                }
            }

            return mergedObj.ToString();
        }

        public static string MergeJsonPutBody(string requestBody)
        {
            return Merge(requestBody, ApplicationSettingsPutDefaults.JsonJObject());
        }

        public static string MergeAnalysisPutBody(string requestBody)
        {
            return Merge(requestBody, ApplicationSettingsPutDefaults.AnalysisJObject());
        }

        public static string MergeLimsPutBody(string requestBody, RestApiLimsSettings defaults)
        {
            if (defaults == null)
            {
                throw new ArgumentNullException(nameof(defaults));
            }

            return Merge(requestBody, JObject.FromObject(defaults, Newtonsoft.Json.JsonSerializer.Create(RestApiJsonSerializer.DefaultSettings)));
        }

        /// <summary>
        /// The merge is shallow: a nested object in the request replaces the whole default value
        /// for that key rather than being merged into it.
        /// </summary>
        private static string Merge(string requestBody, JObject defaultPayload)
        {
            if (string.IsNullOrWhiteSpace(requestBody))
            {
                throw new ArgumentException("Request body is required.");
            }

            var requestToken = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(requestBody);
            var requestObject = requestToken as JObject;
            if (requestObject == null)
            {
                throw new ArgumentException("Request body must be a JSON object.");
            }

            // Cloning keeps the caller's default payload unchanged, so one payload can be reused
            // across calls.
            var merged = (JObject)defaultPayload.DeepClone();
            foreach (var prop in requestObject.Properties())
            {
                if (string.Equals(prop.Name, "permissions", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // An explicit JSON null in the request overwrites the default with null.
                merged[prop.Name] = prop.Value?.DeepClone();
            }

            return merged.ToString();
        }

        /// <summary>
        /// These names are compared exactly with the JObject keys, so they must match the property
        /// names produced by the serializer settings and by key normalization.
        /// </summary>
        private static readonly string[] UserPreserveWhenOmitted =
        {
            "savePath",
            "saveFileNameTemplate",
            "companyNameForXmlExport"
        };
    }
}
