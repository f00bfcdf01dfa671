using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>Helper class for the Starch Cell Geometry to make dealing with UI values easier</summary>
    /// <remarks>This geometry has narrower gap limits than most others since it goes outside the tube</remarks>
    public static class StarchCellHelper
    {
        /// <summary>Dimension for gap</summary>
        /// <remarks>NOTE: This geometry has narrower gap limits than most others since it goes outside the tube</remarks>
        public static InstrumentGeneral.GeometryParameterDefinition GapDimension => StarchCellGapDimension;

        /// <summary>Dimension for its calibration factor</summary>
        public static InstrumentGeneral.GeometryParameterDefinition CalibrationFactorDimension => StarchCellCalibrationFactorDimension;

        /// <summary>Calculate the final geometry factors from this geometries input dimensions</summary>
        /// <param name="dimensionsToUse">The current user values for the dimensions</param>
        public static ScalarBucket CalculateFactors(ScalarBucket dimensionsToUse)
        {
            // The calibration factor is used directly as the stress constant; its limits are the
            // full double range, default 10800.
            var calibration = dimensionsToUse[StarchCellCalibrationFactorDimension.ScalarId].GetDouble();

            var factorCalculations = new ScalarBucket(InstrumentGeneral.ScalarBucketIdsInstrument.GeometryFactors);

            // A strain constant of 1 leaves strain unscaled for this geometry.
            factorCalculations[RheologyScalarIds.StrainConstant].SetValue(1.0);
            factorCalculations[RheologyScalarIds.StressConstant].SetValue(calibration);
            // factor to convert g/ml to ug.s/µm4²
            factorCalculations[RheologyScalarIds.FluidDensityFactor].SetValue(1e-15);
            factorCalculations[RheologyScalarIds.NormalForceFactor].SetValue(1.0);

            return factorCalculations;
        }

        /// <summary>Flag to indicate whether the field Fluid Density Constant should be visible in UI.</summary>
        public static bool DoShowFluidDensityConstant = true;

        /// <summary>Flag to indicate whether the field Environmental Control System should be visible in UI.</summary>
        public static bool DoShowEnvironmentalSystem = true;

        /// <summary>Flag to indicate whether the field Gap Temperature Compensation should be visible in UI.</summary>
        public static bool DoShowGapTemperatureCompensation = false;

        /// <summary>Flag to indicate whether the field Geometry Thermal Comp Mode should be visible in UI.</summary>
        public static bool DoShowGeometryThermalCompMode = false;

        /// <summary>Flag to indicate whether the field Compliance should be visible in UI.</summary>
        public static bool DoShowCompliance = false;

        /// <summary>Flag to indicate whether the field Bearing Friction should be visible in UI.</summary>
        public static bool DoShowBearingFriction = true;

        // Dimension used for Calibration
        private static readonly InstrumentGeneral.GeometryParameterDefinition StarchCellCalibrationFactorDimension = new InstrumentGeneral.GeometryParameterDefinition(ARScalarIds.ARGeometryStarchCellCalibrationFactor, -1.7976931348623157E+308, 1.7976931348623157E+308, 10800.0);

        // NOTE: This geometry has narrower gap limits than most others since it goes outside the tube
        private static readonly InstrumentGeneral.GeometryParameterDefinition StarchCellGapDimension = new InstrumentGeneral.GeometryParameterDefinition(RheologyScalarIds.Gap, -0.02, 0.05, 0.0055);
    }
}
