/*
 * Serves reads and writes of four groups of application settings (user, JSON, analysis and LIMS)
 * through a provider taken from RestApiApplicationSettingsInterop, and turns each result or
 * exception into a serialized API response. Reads call the provider getter inside App.InvokeForUI
 * and wrap the returned value in a success response. Writes reject a blank body, optionally reject
 * a top-level "permissions" key, pass the body through a merge function for that settings group,
 * deserialize the merged JSON into the typed settings class, and call the provider setter inside
 * App.InvokeForUI. User settings take their own path because the setter also receives the property
 * names the client sent. Exceptions become error responses whose status code follows from the
 * exception type.
 */
using System;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Common.TriosRestApi.Helpers;
using CalroVex.Common.TriosRestApi.Middleware;
using static CalroVex.Utils.MainApp;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// REST handler for user, JSON, analysis and LIMS settings operations.
    /// </summary>
    internal class ApplicationSettingsHandler : BaseApiHandler
    {
        /// <summary>
        /// The provider is read afresh on every call rather than cached. When none is registered,
        /// NotSupportedException is thrown, and BaseApiHandler maps that to status 501.
        /// </summary>
        private static IRestApiApplicationSettingsProvider GetProvider()
        {
            var provider = RestApiApplicationSettingsInterop.Provider;
            if (provider == null)
            {
                throw new NotSupportedException("Application settings provider is not available.");
            }

            return provider;
        }

        public string GetUserSettings(RequestContext context)
        {
            return ReadSettings(context, provider => provider.GetUser());
        }

        public string SetUserSettings(RequestContext context, string requestBody)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(requestBody))
                {
                    return CreateErrorResponse(context, new ArgumentException("Request body is required."));
                }

                // This check runs on the raw client body, before any merge. A top-level
                // "permissions" key therefore causes a 400 error instead of being merged into the
                // stored settings.
                RejectReadOnlyPermissionsProperty(requestBody);
                // The names are taken from the client's own body, not from the merged result. They
                // are passed to SetUser alongside the deserialized settings.
                var explicitProperties = ApplicationSettingsPutMerge.GetExplicitPropertyNames(requestBody);
                string mergedJson = null;
                // The merge needs the current user settings from the provider, so it runs inside
                // InvokeForUI. mergedJson is assigned in the delegate and is read only after
                // InvokeForUI returns.
                App.InvokeForUI(new Action(delegate
                {
                    var provider = GetProvider();
                    mergedJson = ApplicationSettingsPutMerge.MergeUserPutBody(requestBody, provider.GetUser());
                }));

                // Deserialization and the provider setter run in ApplyMergedSettingsUpdate. A
                // malformed merged document comes back as a 400 "Invalid JSON format" error.
                return ApplyMergedSettingsUpdate<RestApiUserSettings>(
                    context,
                    mergedJson,
                    (provider, settings) => provider.SetUser(settings, explicitProperties));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        public string GetJsonSettings(RequestContext context)
        {
            return ReadSettings(context, provider => provider.GetJson());
        }

        public string SetJsonSettings(RequestContext context, string requestBody)
        {
            // The JSON merge is a static function that takes only the body, so it runs on the
            // request thread. Only the setter call is marshalled to the UI thread.
            return ApplySettingsUpdate<RestApiJsonSettings>(
                context,
                requestBody,
                ApplicationSettingsPutMerge.MergeJsonPutBody,
                (provider, settings) => provider.SetJson(settings));
        }

        public string GetAnalysisSettings(RequestContext context)
        {
            return ReadSettings(context, provider => provider.GetAnalysis());
        }

        public string SetAnalysisSettings(RequestContext context, string requestBody)
        {
            // Analysis settings are the only group routed through ApplySettingsUpdate that also
            // reject a top-level "permissions" key.
            return ApplySettingsUpdate<RestApiAnalysisSettings>(
                context,
                requestBody,
                ApplicationSettingsPutMerge.MergeAnalysisPutBody,
                (provider, settings) => provider.SetAnalysis(settings),
                rejectReadOnlyPermissions: true);
        }

        public string GetLimsSettings(RequestContext context)
        {
            return ReadSettings(context, provider => provider.GetLims());
        }

        public string SetLimsSettings(RequestContext context, string requestBody)
        {
            // The LIMS merge needs defaults from the provider, so it goes through a wrapper that
            // runs on the UI thread.
            return ApplySettingsUpdate<RestApiLimsSettings>(
                context,
                requestBody,
                MergeLimsPutBodyOnUiThread,
                (provider, settings) => provider.SetLims(settings));
        }

        /// <summary>
        /// The wrapper has the Func&lt;string, string&gt; shape that ApplySettingsUpdate expects.
        /// It fetches the provider's LIMS PUT defaults inside InvokeForUI and merges the body
        /// against them.
        /// </summary>
        private static string MergeLimsPutBodyOnUiThread(string requestBody)
        {
            string mergedJson = null;
            App.InvokeForUI(new Action(delegate
            {
                var provider = GetProvider();
                mergedJson = ApplicationSettingsPutMerge.MergeLimsPutBody(requestBody, provider.GetLimsPutDefaults());
            }));

            return mergedJson;
        }

        /// <summary>
        /// The provider is resolved on the calling thread, and only the getter runs through
        /// InvokeForUI. A missing provider or an exception from the getter becomes an error
        /// response.
        /// </summary>
        private string ReadSettings<T>(RequestContext context, Func<IRestApiApplicationSettingsProvider, T> getAction)
        {
            try
            {
                var provider = GetProvider();
                var data = App.InvokeForUI(() => getAction(provider));
                return CreateSuccessResponse(data);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// This is the tail of ApplySettingsUpdate without the blank-body, permissions and merge
        /// steps, because SetUserSettings has already done them.
        /// </summary>
        private string ApplyMergedSettingsUpdate<T>(
            RequestContext context,
            string mergedJson,
            Action<IRestApiApplicationSettingsProvider, T> setAction)
        {
            try
            {
                T request;
                try
                {
                    // A Newtonsoft JsonException is rewrapped as ArgumentException so the response
                    // carries status 400 and a fixed message, not 500.
                    request = RestApiJsonSerializer.Deserialize<T>(mergedJson);
                }
                catch (Newtonsoft.Json.JsonException ex)
                {
                    return CreateErrorResponse(context, new ArgumentException("Invalid JSON format in request body.", ex));
                }

                var provider = GetProvider();
                // The setter is always invoked on the UI thread. On success the response data is
                // simply true.
                App.InvokeForUI(new Action(delegate
                {
                    setAction(provider, request);
                }));

                return CreateSuccessResponse(true);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// A null mergePutBody means the body is deserialized unchanged. Every caller in this file
        /// passes a merge function.
        /// </summary>
        private string ApplySettingsUpdate<T>(
            RequestContext context,
            string requestBody,
            Func<string, string> mergePutBody,
            Action<IRestApiApplicationSettingsProvider, T> setAction,
            bool rejectReadOnlyPermissions = false)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(requestBody))
                {
                    return CreateErrorResponse(context, new ArgumentException("Request body is required."));
                }

                if (rejectReadOnlyPermissions)
                {
                    RejectReadOnlyPermissionsProperty(requestBody);
                }

                var mergedJson = mergePutBody != null
                    ? mergePutBody(requestBody)
                    : requestBody;

                T request;
                try
                {
                    request = RestApiJsonSerializer.Deserialize<T>(mergedJson);
                }
                catch (Newtonsoft.Json.JsonException ex)
                {
                    return CreateErrorResponse(context, new ArgumentException("Invalid JSON format in request body.", ex));
                }

                var provider = GetProvider();
                App.InvokeForUI(new Action(delegate
                {
                    setAction(provider, request);
                }));
                return CreateSuccessResponse(true);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// Only top-level property names are checked, ignoring case. For example,
        /// {"Permissions":{}} is rejected, while {"a":{"permissions":1}} passes. A body that fails
        /// to parse is ignored here so that the typed deserializer reports the error.
        /// </summary>
        private static void RejectReadOnlyPermissionsProperty(string requestBody)
        {
            try
            {
                var root = Newtonsoft.Json.Linq.JObject.Parse(requestBody);
                foreach (var prop in root.Properties())
                {
                    if (string.Equals(prop.Name, "permissions", StringComparison.OrdinalIgnoreCase))
                    {
                        throw new ArgumentException("The permissions property is read-only and must not be included in PUT request bodies.");
                    }
                }
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                // Let typed deserialization report invalid JSON
            }
        }
    }
}
