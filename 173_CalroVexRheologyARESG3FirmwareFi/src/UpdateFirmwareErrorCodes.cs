namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager
{
    /// <summary>Defines the error codes for updating the firmware.
    /// </summary>
    public enum UpdateFirmwareErrorCodes
    {
        /// <summary>
        /// The first four members name the update step that failed, in the order the steps run.
        /// </summary>
        Connecting,
        UploadManifest,
        UploadComponentFirmware,
        FinalizeFirmwareUpdate,
        Timeout,
        Cancelled,
        Exception
    }
}
