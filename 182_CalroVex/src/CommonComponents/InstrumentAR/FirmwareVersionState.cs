namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Firmware version check results
    /// </summary>
    public enum FirmwareVersionState
    {
        /// <summary>
        /// Unknown is 0, so an unset field reads as Unknown, not Ok.
        /// </summary>
        Unknown = 0,
        Ok = 1,
        Warn = 2,
        Invalid = 3,
        Failed = 4,
        // The installed version is the desired one, or only recommended for upgrade.
        Current = Ok,
        Recommended = Warn
    }
}
