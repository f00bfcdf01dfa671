namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    public enum ArAccessoryState
    {
        /// <summary>
        /// This software does not support this accessory even if a compatible hardware device is connected.
        /// </summary>
        NotSupported,

        /// <summary>
        /// The system has not scanned as yet to find devices.
        /// </summary>
        NotAvailable,

        /// <summary>
        /// The accessory is ready to be used, but the user has selected another option.
        /// </summary>
        Disabled,

        /// <summary>
        /// The accessory is selected by the user and ready for use.
        /// </summary>
        Enabled,

        /// <summary>
        /// An error has occurred in communications. Reconnect to try again.
        /// </summary>
        Failed,
        None,
        NotConfigured,
        NotInstalled,
    }
}
