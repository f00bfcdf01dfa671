namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager
{
    /// <summary>Defines the error codes for the manifest delta.
    /// </summary>
    public enum ManifestDeltaErrorCodes
    {
        /// <summary>
        /// The two factory codes split a failure by which manifest was being fetched, client or
        /// server.
        /// </summary>
        ManifestFactoryClient,
        ManifestFactoryServer,
        ManifestCompare,
        Timeout,
        Cancelled,
        Exception
    }
}
