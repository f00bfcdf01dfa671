using System;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalroVex.Common.TriosRestApi.Helpers
{
    /// <summary>
    /// Canonical list of common-trios routes merged into every instrument OpenAPI document.
    /// <para>
    /// <c>InstrumentOpenApiCommonMerge</c> adds these common paths at <c>"/api" + registryPath</c>
    /// (e.g. <c>/control/start</c> → <c>/api/control/start</c>) and prefixes instrument paths with
    /// <c>/api/v1/instruments/{instrumentId}</c>, so all paths in a merged instrument spec are absolute
    /// from a single <c>servers</c> <c>url</c> of <c>http://{trios-api-base}</c>.
    /// </para>
    /// </summary>
    internal static class RestApiCommonRouteContract
    {
        internal readonly struct Operation
        {
            public Operation(string openApiPathKey, string httpMethod, bool requiresJwtEnabled)
            {
                OpenApiPathKey = openApiPathKey;
                HttpMethod = httpMethod;
                RequiresJwtEnabled = requiresJwtEnabled;
            }

            /// <summary>Common-trios OpenAPI <c>paths</c> key (under <c>/api</c>), e.g. <c>/health</c>, <c>/info</c>.</summary>
            public string OpenApiPathKey { get; }

            /// <summary>HTTP method as it appears in OpenAPI (uppercase), e.g. GET, POST, PUT.</summary>
            public string HttpMethod { get; }

            /// <summary>True when the operation is only registered while JWT is enabled.</summary>
            public bool RequiresJwtEnabled { get; }
        }

        /// <summary>Every route merged into instrument specs, in stable order for diagnostics.</summary>
        internal static readonly Operation[] MergedCommonOperations =
        {
            new Operation("/health", "GET", requiresJwtEnabled: false),
            new Operation("/instances", "GET", requiresJwtEnabled: false),
            new Operation("/auth/login", "POST", requiresJwtEnabled: true),
            new Operation("/auth/verify-token", "POST", requiresJwtEnabled: true),
            new Operation("/auth/refresh-token", "POST", requiresJwtEnabled: true),
            new Operation("/app/ui-enabled", "GET", requiresJwtEnabled: false),
            new Operation("/app/ui-enabled", "PUT", requiresJwtEnabled: false),
            new Operation("/app/show", "POST", requiresJwtEnabled: false),
            new Operation("/app/hide", "POST", requiresJwtEnabled: false),
            new Operation("/app/settings/user", "GET", requiresJwtEnabled: false),
            new Operation("/app/settings/user", "PUT", requiresJwtEnabled: false),
            new Operation("/app/settings/json", "GET", requiresJwtEnabled: false),
            new Operation("/app/settings/json", "PUT", requiresJwtEnabled: false),
            new Operation("/app/settings/analysis", "GET", requiresJwtEnabled: false),
            new Operation("/app/settings/analysis", "PUT", requiresJwtEnabled: false),
            new Operation("/app/settings/lims", "GET", requiresJwtEnabled: false),
            new Operation("/app/settings/lims", "PUT", requiresJwtEnabled: false),
            new Operation("/control/start", "POST", requiresJwtEnabled: false),
            new Operation("/control/stop", "POST", requiresJwtEnabled: false),
            new Operation("/dialog/show-message", "POST", requiresJwtEnabled: false),
            new Operation("/dialog/notification", "POST", requiresJwtEnabled: false),
            new Operation("/info", "GET", requiresJwtEnabled: false),
        };

        /// <summary>
        /// Distinct OpenAPI <c>paths</c> keys on <b>common</b>-trios only (under <c>/api</c>). Merged instrument
        /// documents use <c>"/api" + this key</c> (e.g. <c>/api/health</c>).
        /// </summary>
        internal static string[] OpenApiMergedPathKeys { get; } =
            MergedCommonOperations.Select(o => o.OpenApiPathKey).Distinct().ToArray();

        /// <summary>
        /// Returns the registry path for a merged OpenAPI key (no leading slash).
        /// </summary>
        internal static string ToRegistryRelativePath(string openApiPathKey)
        {
            // Null and empty input are returned as they are rather than throwing.
            if (string.IsNullOrEmpty(openApiPathKey))
            {
                return openApiPathKey;
            }

            return openApiPathKey.TrimStart('/');
        }

        /// <summary>Returns a human-readable failure reason, or <c>null</c> when all merged operations exist on common-trios paths.</summary>
        internal static string ValidateMergedOperationsAgainstCommonOpenApiJson(string commonTriosOpenApiJson)
        {
            if (string.IsNullOrWhiteSpace(commonTriosOpenApiJson))
            {
                return "common-trios OpenAPI JSON is null or empty.";
            }

            JObject root;
            try
            {
                root = JObject.Parse(commonTriosOpenApiJson);
            }
            catch (JsonException ex)
            {
                return "common-trios OpenAPI JSON is invalid: " + ex.Message;
            }

            if (!(root["paths"] is JObject paths))
            {
                return "common-trios OpenAPI JSON has no \"paths\" object.";
            }

            foreach (var op in MergedCommonOperations)
            {
                // Only the first problem is reported; validation stops at the first missing path
                // or method.
                if (!(paths[op.OpenApiPathKey] is JObject pathItem))
                {
                    return "Merged contract expects path \"" + op.OpenApiPathKey + "\" in common-trios spec paths (missing).";
                }

                // OpenAPI operation keys are lowercase, so "POST" is looked up as "post".
                var operationKey = op.HttpMethod.ToLowerInvariant();
                if (pathItem[operationKey] == null)
                {
                    return "Merged contract expects " + op.HttpMethod + " on \"" + op.OpenApiPathKey + "\" (no \""
                           + operationKey + "\" operation in common-trios spec).";
                }
            }

            return null;
        }
    }
}
