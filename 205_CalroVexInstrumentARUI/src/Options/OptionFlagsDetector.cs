namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// Keyed option bits of the AR (DHR) instruments that the info page lists. The values are the
    /// option bits the instrument code checks (ArInstrument.CanRunOption and the touchscreen's
    /// keyed options list).
    /// </summary>
    public enum OptionFlagsDetector
    {
        DHR_DMA_BENDING = 32768,
        CONTINUOUS_OSC = 4194304,
        DHR_AXIAL = 8388608,
        OWCH = 67108864,
        FAST_SAMPLING = 134217728,
        TRANSIENT_DATA_ACQUISITION = 268435456
    }
}
