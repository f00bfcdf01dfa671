namespace CalroVex.InstrumentMercuryTma.ProcedureClasses
{
    /// <summary>
    /// Signal ids by name, for the procedure templates. The five base signals every TMA template
    /// records are, in the same order, the ids the other templates add inline (1, 7, 106, 38, 70:
    /// TmaSignalLists.FundamentalList without 169 and 36).
    /// </summary>
    public static class SignalNameId
    {
        public const int TimeIdAligned = 1;
        public const int HeatFlowSignalIdWPIndepUpdatedUnsuppressed = 7;
        public const int DilatometerSampleTempSignalIdIUnAligned = 106;
        public const int ExpansionForceSignalIdUnAligned = 38;
        public const int DilationSampleTempDcMercUnAligned = 70;
    }
}
