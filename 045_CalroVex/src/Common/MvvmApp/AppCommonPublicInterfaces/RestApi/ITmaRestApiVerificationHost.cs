namespace CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi
{
    /// <summary>
    /// Implemented by the TMA REST instrument host so commands can resolve the HTTP base URL that the
    /// TMA REST verification report targets.
    /// </summary>
    public interface ITmaRestApiVerificationHost
    {
        /// <param name="instrumentBaseUrl">On success, an absolute base URL without a trailing slash.</param>
        /// <param name="unavailableReason">On failure, human-readable reason suitable for a message box.</param>
        /// <returns>True when <paramref name="instrumentBaseUrl"/> is available.</returns>
        bool TryGetTmaInstrumentRestVerificationBaseUrl(out string instrumentBaseUrl, out string unavailableReason);
    }
}
