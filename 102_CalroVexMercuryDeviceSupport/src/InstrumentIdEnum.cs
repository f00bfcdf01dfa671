namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// The instrument a log message is associated with.
    /// </summary>
    public enum InstrumentIdEnum
    {
        /// <summary>
        /// Common to all instruments.
        /// </summary>
        Common,
        /// <summary>
        /// DSC.
        /// </summary>
        Dsc,
        /// <summary>
        /// TGA.
        /// </summary>
        Tga,
        /// <summary>
        /// SDT.
        /// </summary>
        Sdt,
        /// <summary>
        /// SA.
        /// </summary>
        Sa,
        /// <summary>
        /// Nano.
        /// </summary>
        Nano,
        /// <summary>
        /// TMA.
        /// </summary>
        Tma,
        /// <summary>
        /// Flash.
        /// </summary>
        Flash,
        Instrument_ID_Current,
    }
}
