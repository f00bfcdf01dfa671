/*
 * Maps the Mercury SDT calibration transformation kinds to the fixed type-key strings that each
 * transformation reports through its Type property.
 */
namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    public static class MercurySdtTransformationTypes
    {
        public static string HeatFlow = "SdtMercuryHeatFlowCalTransformation";
        public static string Weight = "SdtMercuryWeightCalTransformation";
        public static string Baseline = "SdtMercuryBaselineCalTransformation";
        public static string TempCal = "MercuryTempCalSetTransformationSdt";
        public static string HeatCap = "HeatCapCalTransformation";
    }
}
