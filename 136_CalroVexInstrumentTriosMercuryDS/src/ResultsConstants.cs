namespace CalroVex.InstrumentTriosMercuryDSC
{
    /// <summary>
    /// Ramp types of DSC calibration zones. The values are of our own choosing (no file gives
    /// them): they must stay distinct from the DSCCalibrationRampType values (0..56) the same
    /// switch compares against, so they start at 100.
    /// </summary>
    public static class ResultsConstants
    {
        public const int DSCTemperatureCalibrationPeakRamp = 100;
        public const int DSCHeatFlowCalibrationPeakRamp = 101;
        public const int DLSCHeatFlowCalibrationPeakRamp = 102;
        public const int DSCTemperatureCalibrationRampMulti = 103;
        public const int DSCHeatFlowCalibrationRampMulti = 104;
        public const int DSCHeatCapacityCalibrationRampAD = 105;
        public const int TMDSCTemperatureRamp = 106;
    }
}
