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
        // The ids below are of our own choosing, numbered on past the highest id the TMA signal
        // lists use (191).
        public const int DimensionNormalizedChangeSignalIdIndepUpdatedUnsuppressed = 192;
        public const int LengthChangeSignalId = 193;
        public const int UnStressSignalId = 194;
        public const int UnStrainSignalId = 195;
        public const int ExpansionForceSignalId = 196;
        public const int SampleTemperatureWpIndep = 197;
        public const int SampleLengthSignalId = 198;
        public const int SampleDimensionSignalIdIndepUpdated = 199;
        public const int SampleLengthChangeSignalId = 200;
        public const int TmaStressSignalId = 201;
        public const int TmaStrainSignalId = 202;
        public const int TmaNormalizedChangeSignalId = 203;
        public const int TmaModulusSignalId = 204;
        public const int TmaModulusUpperLimitSignalId = 205;
        public const int TmaModulusLowerLimitSignalId = 206;
        public const int DrummondSignalId = 207;
        public const int LinearThermalExpansionSignalIdIndepUpdated = 208;
    }
}
