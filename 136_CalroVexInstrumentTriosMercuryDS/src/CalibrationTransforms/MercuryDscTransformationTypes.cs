namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms
{
    /// <summary>
    /// Strings used for registering enabled Thermal Calibration Transformations in dsc profile
    /// </summary>
    public static class MercuryDscTransformationTypes
    {
        /// <summary>Tzero</summary>
        public static string TZero = "TZeroCalibrationTransformation";

        /// <summary>TzeroMultiSample</summary>
        public static string TZeroMultiSample = "TZeroMultiSampleCalibrationTransformation";

        /// <summary>T1</summary>
        public static string T1 = "T1CalibrationTransformation";

        /// <summary>Temperature</summary>
        public static string Temperature = "MercuryTempCalSetTransformationDsc";

        /// <summary>TemperatureMultiSample</summary>
        public static string TemperatureMultiSample = "TemperatureMultiSampleCalibrationTransformationDsc";

        /// <summary>HeatCapacity</summary>
        public static string HeatCap = "HeatCapCalTransformation";

        /// <summary>HeatCapacityMultiSample</summary>
        public static string HeatCapMultiSample = "HeatCapMultiSampleCalTransformation";

        /// <summary>User Baseline</summary>
        public static string UserBaseline = "BaselineVerificationUserTransformation";

        /// <summary>MFG Baseline</summary>
        public static string MfgBaseline = "BaselineVerificationManufacturingTransformation";

        /// <summary>Mfg Stability</summary>
        public static string MfgStability = "StabilityVerificationManufacturingTransformation";

        /// <summary>Merge Potentiostat Data To Main File DSC</summary>
        public static string MergePotentiostatData = "MergePotentiostatDataTransformationDsc";
    }
}
