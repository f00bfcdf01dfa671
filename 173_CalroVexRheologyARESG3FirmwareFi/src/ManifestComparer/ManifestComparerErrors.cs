namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestComparer
{
    /// <summary>Defines the error codes for the ManifestComparer class.
    /// </summary>
    public enum ManifestComparerErrors
    {
        /// <summary>
        /// Exception is the only code here that is not a manifest mismatch.
        /// </summary>
        UnsupportedVersion,
        UnsupportedInstrument,
        Exception
    }
}
