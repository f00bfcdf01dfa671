using CalroVex.CommonComponents.Analysis;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt
{
    /// <summary>
    /// Ramp types that mark the zones of an SDT calibration analysis file, one per calibration
    /// property. The values are those the SDT calibration transforms give their zones.
    /// </summary>
    public static class CalProperty
    {
        public const int Baseline = 0;
        public const int Cp = (int)AnalysisRampType.HeatFlowCalibrationRamp;
        public const int DualWeight = (int)AnalysisRampType.DualWeightCalibration;
        public const int DualDeltaT = (int)AnalysisRampType.DualDeltaTCalibration;
    }
}
