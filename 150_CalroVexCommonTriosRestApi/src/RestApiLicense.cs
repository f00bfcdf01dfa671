using CalroVex.Utils;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// Decides whether the API stack may turn on the process-wide HTTP listener.
    /// </summary>
    public static class RestApiLicense
    {
        /// <summary>
        /// HTTP listener for the TRIOS REST API (TriosRestApi). Falls back to the keyed option flag
        /// when the app does not expose <see cref="IRestApiLicenseContext"/>.
        /// </summary>
        public static bool IsHttpListenerPermitted(object app)
        {
            if (app is IRestApiLicenseContext rc)
                return rc.IsRestApiHttpListenerPermitted();
            return app is IKeyedOptionsApp koa && koa.IsOptionKeysEnabled(8589934592L);
        }

        /// <summary>Same as <see cref="IsHttpListenerPermitted"/> for callers that name it as an API-route gate.</summary>
        public static bool IsApiRoutePermitted(object app)
        {
            return IsHttpListenerPermitted(app);
        }
    }
}
