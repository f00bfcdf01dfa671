namespace CalroVex.Common.PublicInterfaces.RestApi
{
    /// <summary>
    /// Hooks for extra diagnostics after JSON REST verification requests learn the HR HTTP binding.
    /// </summary>
    public interface IHrRestApiVerificationHost
    {
        /// <summary>
        /// Gets the HR REST verification base URL exposed on the HTTP/1.1 port, if available.
        /// </summary>
        /// <remarks>
        /// The <paramref name="instrumentBaseUrl"/> value ends with a forward slash (for example, <c>http://127.0.0.1:9420/</c>).
        /// </remarks>
        bool TryGetHrInstrumentRestVerificationBaseUrl(out string instrumentBaseUrl, out string unavailableReason);
    }
}
