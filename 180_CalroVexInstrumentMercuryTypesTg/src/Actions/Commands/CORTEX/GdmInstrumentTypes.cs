namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX {

    #region GDM
    
    ///=<summary>
    /// This enumeration is used for GDM related messages.  It defines all instrument types that we can query or set in the GDM
    ///</summary>
    public enum GdmInstrumentTypes : int {
        /// <summary>
        /// The numbers are part of the message contract, so existing values must not be renumbered.
        /// Zero is INVALID, so a default or unset field reads as invalid rather than as a real
        /// instrument.
        /// </summary>
        INVALID = 0,
        DSC = 1,
        TGA = 2,
        SDT = 3,
        SA = 4,
        DMA = 5,
        TMA = 6,
        NANO = 7
    }
    #endregion // GDM
}
