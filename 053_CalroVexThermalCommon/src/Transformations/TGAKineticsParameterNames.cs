using CalroVex.CommonComponents.Analysis.ThermalTransforms;

namespace CalroVex.ThermalCommon.Transformations
{
    /// <summary>
    /// Indices of the TGA kinetics conversion model's input parameters that bound its temperature
    /// range (the ones 065's isoconversion transformation reads as 2 and 3).
    /// </summary>
    public static class TGAKineticsParameterNames
    {
        public const int UpperLimit = 2;
        public const int LowerLimit = 3;
    }

    /// <summary>
    /// Ramp types of the zones the TGA kinetics heating-rate transformation reads and writes.
    /// </summary>
    public static class RampTypes
    {
        /// <summary>The conversion ramps the kinetics model ran on.</summary>
        public const int Customer = (int)AnalysisThermalRampType.TGAConversionRamp;

        /// <summary>The heating-rate zones the transformation writes.</summary>
        public const int AnalysisOutput = (int)AnalysisThermalRampType.TGAHeatingRate;
    }
}
