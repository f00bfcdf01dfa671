namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Instrument mode written with a steel phase calibration (value of our own choosing).
    /// </summary>
    public enum KonduitInstrumentMode : uint
    {
        STEELCAL = 1,
    }

    /// <summary>
    /// Notification numbers of the DMA phase spline errors (value of our own choosing).
    /// </summary>
    public static class TTSErrorIds
    {
        public const ushort dmaFreqCalculation = 1;
    }

    /// <summary>
    /// Button pressed on the DMA touch screen, read back from the TartDB (value of our
    /// own choosing).
    /// </summary>
    public enum TouchScreenControlButtons
    {
        TSCB_ABORT = 1,
    }
}
