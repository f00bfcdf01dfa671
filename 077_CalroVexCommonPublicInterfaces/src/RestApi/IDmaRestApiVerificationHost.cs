namespace CalroVex.Common.PublicInterfaces.RestApi
{
    /// <summary>
    /// Hooks for extra diagnostics after JSON REST verification requests learn the DMA HTTP binding.
    /// </summary>
    public interface IDmaRestApiVerificationHost
    {
        /// <summary>
        /// Gets the DMA REST verification base URL exposed on the HTTP/1.1 port, if available.
        /// </summary>
        /// <remarks>
        /// The <paramref name="instrumentBaseUrl"/> value ends with a forward slash (for example, <c>http://127.0.0.1:9500/</c>).
        /// </remarks>
        bool TryGetDmaInstrumentRestVerificationBaseUrl(out string instrumentBaseUrl, out string unavailableReason);
    }
}
