using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Conversions between raw instrument units and rheological units use the current geometry
    /// constants. Every method gives NaN when there is no instrument or no geometry.
    /// </summary>
    internal static class ArInstrumentConversion
    {
        /// <summary>
        /// One hertz gives 2π, about 6.283 rad/s.
        /// </summary>
        public static double FrequencyToAngularFrequency(double frequencyValue) { return frequencyValue * MathConstants.TwoPi; }
        public static double AngularFrequencyToFrequency(this double angularFrequencyValue) { return angularFrequencyValue / MathConstants.TwoPi; }
        /// <summary>
        /// Convert angulat displacement to strain using current geometry.
        /// </summary>
        /// <param name="value">radians.</param>
        /// <returns>strain.</returns>
        [Obsolete("PercentStrain and engineering strain(%) are now called strain")]
        public static double DisplacementToStrain(double value, ArInstrument instrument)
        {
            return instrument != null && instrument.CurrentGeometry != null
                ? value * instrument.CurrentGeometry.StrainConstant
                : double.NaN;
        }
        /// <summary>
        /// Convert angular displacement to strain using the gap
        /// </summary>
        /// <param name="value">radians</param>
        /// <param name="gap">mm</param>
        /// <returns>strain</returns>
        [Obsolete("PercentStrain and engineering strain(%) are now called strain")]
        public static double DisplacementToStrain(double value, GapValue gap, ArInstrument instrument)
        {
            if (instrument != null && instrument.CurrentGeometry != null)
            {
                Guid gapDimension = instrument.CurrentGeometry.GapDimensionId;
                if (gapDimension != Guid.Empty)
                {
                    // When the geometry has a gap dimension, its factors are recalculated for this
                    // gap. Otherwise the fixed geometry constant is used.
                    ScalarBucket gapFactors = instrument.CurrentGeometry.GetFactors(gapDimension, gap.GapForConversion);
                    return value * gapFactors[RheologyScalarIds.StrainConstant].GetDouble();
                }
                else
                {
                    return value * instrument.CurrentGeometry.StrainConstant;
                }
            }
            return double.NaN;
        }
        /// <summary>
        /// Convert strain using the current geometry to a displacement in angular units
        /// </summary>
        /// <param name="value">strain</param>
        /// <returns>radians</returns>
        [Obsolete("PercentStrain and engineering strain(%) are now called strain")]
        public static double StrainToDisplacement(double value, ArInstrument instrument)
        {
            if (instrument != null && instrument.CurrentGeometry != null)
            {
                // A zero strain constant gives an infinite or NaN result instead of an exception,
                // because this is double division.
                return value / instrument.CurrentGeometry.StrainConstant;
            }
            return double.NaN;
        }
        /// <summary>
        /// Convert strain using the gap to a displacement in angular units
        /// </summary>
        /// <param name="value">strain</param>
        /// <param name="gap">millimeters</param>
        /// <returns>radians</returns>
        [Obsolete("PercentStrain and engineering strain(%) are now called strain")]
        public static double StrainToDisplacement(double value, GapValue gap, ArInstrument instrument)
        {
            if (instrument != null && instrument.CurrentGeometry != null)
            {
                var gapDimension = instrument.CurrentGeometry.GapDimensionId;
                if (gapDimension != Guid.Empty)
                {
                    var gapFactors = instrument.CurrentGeometry.GetFactors(gapDimension, gap.GapForConversion);
                    return value / gapFactors[RheologyScalarIds.StrainConstant].GetDouble();
                }
                return value / instrument.CurrentGeometry.StrainConstant;
            }
            return double.NaN;
        }
        /// <summary>
        /// Convert angular displacement to percent strai using current geometry.
        /// </summary>
        /// <param name="value">radians.</param>
        /// <returns>percent.</returns>
        public static double DisplacementToPercentStrain(double value, ArInstrument instrument)
        {
            // For example, 0.01 rad with a strain constant of 5 gives 0.05 strain, shown as 5
            // percent.
            return DisplacementToStrain(value, instrument) * 100;
        }
        /// <summary>
        /// Convert angular displacemnt to percent strain using the gap
        /// </summary>
        /// <param name="value">radians</param>
        /// <param name="gap">mm</param>
        /// <returns>percent</returns>
        public static double DisplacementToPercentStrain(double value, GapValue gap, ArInstrument instrument)
        {
            return DisplacementToStrain(value, gap, instrument) * 100;
        }
        /// <summary>
        /// Convert percent strain to an angular displacement using the current geometry.
        /// </summary>
        /// <param name="value">percent</param>
        /// <returns>radians</returns>
        public static double PercentStrainToDisplacement(double value, ArInstrument instrument)
        {
            // Percent values are divided by 100 first, so 5 percent becomes 0.05 strain before the
            // geometry conversion.
            return StrainToDisplacement(value / 100.0, instrument);
        }
        /// <summary>
        /// Convert percent strain to an angular displacement using the gap
        /// </summary>
        /// <param name="value">percent</param>
        /// <param name="gap">mm</param>
        /// <returns>radians</returns>
        public static double PercentStrainToDisplacement(double value, GapValue gap, ArInstrument instrument)
        {
            return StrainToDisplacement(value / 100.0, gap, instrument);
        }
        /// <summary>
        /// Percent Strain = strain * 100
        /// </summary>
        /// <param name="value">strain</param>
        /// <returns>Percent strain</returns>
        public static double StrainToPercentStrain(double value)
        {
            return value * 100;
        }
        /// <summary>
        /// engineering strain(%) to strain = strain / 100
        /// </summary>
        /// <param name="value">percent strain</param>
        /// <returns>strain</returns>
        public static double PercentStrainToStrain(double value)
        {
            return value / 100;
        }
        /// <summary>
        /// Convert linear displacement to strain using the current geometry.
        /// </summary>
        /// <param name="value">mm</param>
        /// <returns>strain</returns>
        public static double AxialDisplacementToStrain(double value, ArInstrument instrument)
        {
            return instrument != null && instrument.CurrentGeometry != null
                ? value * instrument.CurrentGeometry.LinearStrainConstant
                : double.NaN;
        }
        /// <summary>
        /// Convert linear displacement to strain using the gap
        /// </summary>
        /// <param name="value">mm</param>
        /// <param name="gap">mm</param>
        /// <returns>strain</returns>
        public static double AxialDisplacementToStrain(double value, GapValue gap, ArInstrument instrument)
        {
            if (instrument != null && instrument.CurrentGeometry != null)
            {
                Guid gapDimension = instrument.CurrentGeometry.GapDimensionId;
                if (gapDimension != Guid.Empty)
                {
                    ScalarBucket gapFactors = instrument.CurrentGeometry.GetFactors(gapDimension, gap.GapForConversion);
                    return value * gapFactors[RheologyScalarIds.LinearStrainConstant].GetDouble();
                }
                return value * instrument.CurrentGeometry.LinearStrainConstant;
            }
            return double.NaN;
        }
        /// <summary>
        /// Convert strain to linear displacement using the current geometry
        /// </summary>
        /// <param name="value">strain</param>
        /// <returns>mm</returns>
        public static double AxialStrainToDisplacement(double value, ArInstrument instrument)
        {
            if (instrument != null && instrument.CurrentGeometry != null)
            {
                return value / instrument.CurrentGeometry.LinearStrainConstant;
            }
            return double.NaN;
        }
        /// <summary>
        /// Convert strain to a linear displacement using the gap
        /// </summary>
        /// <param name="value">strain</param>
        /// <param name="gap">mm</param>
        /// <returns>mm</returns>
        public static double AxialStrainToDisplacement(double value, GapValue gap, ArInstrument instrument)
        {
            if (instrument != null && instrument.CurrentGeometry != null)
            {
                var gapDimension = instrument.CurrentGeometry.GapDimensionId;
                if (gapDimension != Guid.Empty)
                {
                    var gapFactors = instrument.CurrentGeometry.GetFactors(gapDimension, gap.GapForConversion);
                    return value / gapFactors[RheologyScalarIds.LinearStrainConstant].GetDouble();
                }
                return value / instrument.CurrentGeometry.LinearStrainConstant;
            }
            return double.NaN;
        }
        /// <summary>
        /// Convert linear displacement to percent strain using current geometry.
        /// </summary>
        /// <param name="value">mm.</param>
        /// <returns>percent.</returns>
        public static double AxialDisplacementToPercentStrain(double value, ArInstrument instrument)
        {
            return AxialDisplacementToStrain(value, instrument) * 100;
        }
        /// <summary>
        /// Convert linear displacement to percent stain using the gap
        /// </summary>
        /// <param name="value">mm</param>
        /// <param name="gap">mm</param>
        /// <returns>percent</returns>
        public static double AxialDisplacementToPercentStrain(double value, GapValue gap, ArInstrument instrument)
        {
            return AxialDisplacementToStrain(value, gap, instrument) * 100;
        }
        /// <summary>
        /// Convert percent strain to a linear displacement using the current geometry
        /// </summary>
        /// <param name="value">percent</param>
        /// <returns>mm</returns>
        public static double AxialPercentStrainToDisplacement(double value, ArInstrument instrument)
        {
            return AxialStrainToDisplacement(value / 100.0, instrument);
        }
        /// <summary>
        /// Convert percent strain to a linear displacement using the gap
        /// </summary>
        /// <param name="value">percent</param>
        /// <param name="gap">mm</param>
        /// <returns>mm</returns>
        public static double AxialPercentStrainToDisplacement(double value, GapValue gap, ArInstrument instrument)
        {
            return AxialStrainToDisplacement(value / 100.0, gap, instrument);
        }
        /// <summary>
        /// Convert torque to stress using current geometry.
        /// </summary>
        /// <param name="value">micro newton-meter.</param>
        /// <returns>Pa.</returns>
        public static double TorqueToStress(double value, ArInstrument instrument)
        {
            return instrument != null && instrument.CurrentGeometry != null
                ? TorqueToStress(value, instrument.CurrentGeometry.StressConstant)
                : double.NaN;
        }
        /// <summary>
        /// Stress is torque multiplied by the factor, and StressToTorque reverses it by dividing,
        /// so a round trip with the same factor returns the input value.
        /// </summary>
        public static double TorqueToStress(double value, double stressFactor)
        {
            return value * stressFactor;
        }
        /// <summary>
        /// Convert torque to stress using the current geometry engine rule
        /// </summary>
        /// <param name="value">micro newton-meters</param>
        /// <param name="gap">mm</param>
        /// <returns>Pa</returns>
        public static double TorqueToStress(double value, GapValue gap, ArInstrument instrument)
        {
            if (instrument != null && instrument.CurrentGeometry != null)
            {
                Guid gapDimension = instrument.CurrentGeometry.GapDimensionId;
                if (gapDimension != Guid.Empty)
                {
                    ScalarBucket gapFactors = instrument.CurrentGeometry.GetFactors(gapDimension, gap.GapForConversion);
                    return TorqueToStress(value, gapFactors[RheologyScalarIds.StressConstant].GetDouble());
                }
                return TorqueToStress(value, instrument.CurrentGeometry.StressConstant);
            }
            return double.NaN;
        }
        /// <summary>
        /// Convert stress to torque using current geometry
        /// </summary>
        /// <param name="value">Pa</param>
        /// <returns>micro newton-meters</returns>
        public static double StressToTorque(double value, ArInstrument instrument)
        {
            return instrument != null && instrument.CurrentGeometry != null
                ? StressToTorque(value, instrument.CurrentGeometry.StressConstant)
                : double.NaN;
        }
        public static double StressToTorque(double value, double stressFactor)
        {
            return value / stressFactor;
        }
        /// <summary>
        /// Convert stress to torque using the current geometry engine rule
        /// </summary>
        /// <param name="value">Pa</param>
        /// <param name="gap">mm</param>
        /// <returns>micro newton-meters</returns>
        public static double StressToTorque(double value, GapValue gap, ArInstrument instrument)
        {
            if (instrument != null && instrument.CurrentGeometry != null)
            {
                Guid gapDimension = instrument.CurrentGeometry.GapDimensionId;
                if (gapDimension != Guid.Empty)
                {
                    ScalarBucket gapFactors = instrument.CurrentGeometry.GetFactors(gapDimension, gap.GapForConversion);
                    return StressToTorque(value, gapFactors[RheologyScalarIds.StressConstant].GetDouble());
                }
                return StressToTorque(value, instrument.CurrentGeometry.StressConstant);
            }
            return double.NaN;
        }
        /// <summary>
        /// Convert velocity to shear rate using current geometry.
        /// </summary>
        /// <param name="value">radians/second.</param>
        /// <returns>1/second.</returns>
        public static double VelocityToShearRate(double value, ArInstrument instrument)
        {
            // Shear rate uses the same strain constant as angular strain, because it is the time
            // rate of that strain.
            return instrument != null && instrument.CurrentGeometry != null
                ? value * instrument.CurrentGeometry.StrainConstant
                : double.NaN;
        }

        /// <summary>
        /// Convert velocity to shear rate using the current geometry engine rule.
        /// This may be different than the current instrument geometry
        /// </summary>
        /// <param name="value">RadiansPerSecond</param>
        /// <param name="gap">millimeter</param>
        /// <returns>OnePerSecond</returns>
        public static double VelocityToShearRate(double value, GapValue gap, ArInstrument instrument)
        {
            // Uses the gap-aware overload that accepts a geometry, so callers can also pass a
            // geometry other than the instrument's current one.
            return instrument != null && instrument.CurrentGeometry != null
                ? VelocityToShearRate(value, gap, instrument.CurrentGeometry)
                : double.NaN;
        }

        /// <summary>
        /// Convert velocity to shear rate using the specified geometry engine rule.
        /// </summary>
        /// <param name="value">RadiansPerSecond</param>
        /// <param name="gap">millimeter</param>
        public static double VelocityToShearRate(double value, GapValue gap, RheologyGeometry geometry)
        {
            if (geometry != null)
            {
                Guid gapDimension = geometry.GapDimensionId;

                if (gapDimension != Guid.Empty)
                {
                    // The gap factors are looked up by the geometry's gap dimension id, so
                    // GetFactors must supply a StrainConstant entry for that id.
                    ScalarBucket gapFactors = geometry.GetFactors(gapDimension, gap.GapForConversion);
                    return value * gapFactors[RheologyScalarIds.StrainConstant].GetDouble();
                }
                return value * geometry.StrainConstant;
            }
            return double.NaN;
        }

        /// <summary>
        /// Convert shear rate to velocity using current geometry.
        /// </summary>
        /// <param name="value">One per Second.</param>
        /// <returns>radians/second.</returns>
        public static double ShearRateToVelocity(double value, ArInstrument instrument)
        {
            return instrument != null && instrument.CurrentGeometry != null
                ? value / instrument.CurrentGeometry.StrainConstant
                : double.NaN;
        }

        /// <summary>
        /// Convert shear rate to velocity using the current geometry engine rule.
        /// This may be different than the current instrument geometry
        /// </summary>
        /// <param name="value">OnePerSecond</param>
        /// <param name="gap">millimeter</param>
        /// <returns>RadiansPerSecond</returns>
        public static double ShearRateToVelocity(double value, GapValue gap, ArInstrument instrument)
        {
            if (instrument != null && instrument.CurrentGeometry != null)
            {
                var gapDimension = instrument.CurrentGeometry.GapDimensionId;
                if (gapDimension != Guid.Empty)
                {
                    var gapFactors = instrument.CurrentGeometry.GetFactors(gapDimension, gap.GapForConversion);
                    return value / gapFactors[RheologyScalarIds.StrainConstant].GetDouble();
                }
                return value / instrument.CurrentGeometry.StrainConstant;
            }
            return double.NaN;
        }
        /// <summary>
        /// Convert normal force to stress using current geometry.
        /// </summary>
        /// <param name="value">newton.</param>
        /// <returns>Pa.</returns>
        public static double NormalForceToNormalStress(double value, ArInstrument instrument)
        {
            return instrument != null && instrument.CurrentGeometry != null
                ? NormalForceToNormalStress(value, instrument.CurrentGeometry.NormalForceFactor)
                : double.NaN;
        }
        /// <summary>
        /// Normal stress is normal force multiplied by the factor, and NormalStressToNormalForce
        /// divides by it.
        /// </summary>
        public static double NormalForceToNormalStress(double value, double normalForceFactor)
        {
            return value * normalForceFactor;
        }
        /// <summary>
        /// Convert normal force to stress using the current geometry engine rule
        /// </summary>
        /// <param name="value">newton</param>
        /// <param name="gap">mm</param>
        /// <returns>Pa</returns>
        public static double NormalForceToNormalStress(double value, GapValue gap, ArInstrument instrument)
        {
            if (instrument != null && instrument.CurrentGeometry != null)
            {
                Guid gapDimension = instrument.CurrentGeometry.GapDimensionId;
                if (gapDimension != Guid.Empty)
                {
                    ScalarBucket gapFactors = instrument.CurrentGeometry.GetFactors(gapDimension, gap.GapForConversion);
                    return NormalForceToNormalStress(value, gapFactors[RheologyScalarIds.NormalForceFactor].GetDouble());
                }
                return NormalForceToNormalStress(value, instrument.CurrentGeometry.NormalForceFactor);
            }
            return double.NaN;
        }
        /// <summary>
        /// Convert stress to normal force using current geometry.
        /// </summary>
        /// <param name="value">Pa.</param>
        /// <returns>newton.</returns>
        public static double NormalStressToNormalForce(double value, ArInstrument instrument)
        {
            return instrument != null && instrument.CurrentGeometry != null
                ? NormalStressToNormalForce(value, instrument.CurrentGeometry.NormalForceFactor)
                : double.NaN;
        }
        public static double NormalStressToNormalForce(double value, double normalForceFactor)
        {
            return value / normalForceFactor;
        }

        /// <summary>
        /// Convert stress to normal force using the current geometry engine rule
        /// </summary>
        /// <param name="value">Pa</param>
        /// <param name="gap">millimeters</param>
        /// <returns>newton</returns>
        public static double NormalStressToNormalForce(double value, GapValue gap, ArInstrument instrument)
        {
            if (instrument != null && instrument.CurrentGeometry != null)
            {
                Guid gapDimension = instrument.CurrentGeometry.GapDimensionId;
                if (gapDimension != Guid.Empty)
                {
                    ScalarBucket gapFactors = instrument.CurrentGeometry.GetFactors(gapDimension, gap.GapForConversion);
                    return NormalStressToNormalForce(value, gapFactors[RheologyScalarIds.NormalForceFactor].GetDouble());
                }
                return NormalStressToNormalForce(value, instrument.CurrentGeometry.NormalForceFactor);
            }
            return double.NaN;
        }
        /// <summary>
        /// Convert linear force to stress using current geometry.
        /// </summary>
        /// <param name="value">newton.</param>
        /// <returns>Pa.</returns>
        public static double LinearForceToStress(double value, ArInstrument instrument)
        {
            return instrument != null && instrument.CurrentGeometry != null
                ? LinearForceToStress(value, instrument.CurrentGeometry.LinearStressConstant)
                : double.NaN;
        }
        public static double LinearForceToStress(double value, double stressFactor)
        {
            return value * stressFactor;
        }
        /// <summary>
        /// Convert linear force to stress using the current geometry engine rule
        /// </summary>
        /// <param name="value">newton</param>
        /// <param name="gap">mm</param>
        /// <returns>Pa</returns>
        public static double LinearForceToStress(double value, GapValue gap, ArInstrument instrument)
        {
            if (instrument != null && instrument.CurrentGeometry != null)
            {
                Guid gapDimension = instrument.CurrentGeometry.GapDimensionId;
                if (gapDimension != Guid.Empty)
                {
                    ScalarBucket gapFactors = instrument.CurrentGeometry.GetFactors(gapDimension, gap.GapForConversion);
                    return LinearForceToStress(value, gapFactors[RheologyScalarIds.LinearStressConstant].GetDouble());
                }
                return LinearForceToStress(value, instrument.CurrentGeometry.LinearStressConstant);
            }
            return double.NaN;
        }
        /// <summary>
        /// Convert stress to linear force using current geometry.
        /// </summary>
        /// <param name="value">Pa.</param>
        /// <returns>newton.</returns>
        public static double LinearStressToForce(double value, ArInstrument instrument)
        {
            return instrument != null && instrument.CurrentGeometry != null
                ? LinearStressToForce(value, instrument.CurrentGeometry.LinearStressConstant)
                : double.NaN;
        }
        public static double LinearStressToForce(double value, double stressFactor)
        {
            return value / stressFactor;
        }
        /// <summary>
        /// Convert stress to linear force using the gap
        /// </summary>
        /// <param name="value">Pa</param>
        /// <param name="gap">millimeters</param>
        /// <returns>newton</returns>
        public static double LinearStressToForce(double value, GapValue gap, ArInstrument instrument)
        {
            if (instrument != null && instrument.CurrentGeometry != null)
            {
                Guid gapDimension = instrument.CurrentGeometry.GapDimensionId;
                if (gapDimension != Guid.Empty)
                {
                    ScalarBucket gapFactors = instrument.CurrentGeometry.GetFactors(gapDimension, gap.GapForConversion);
                    return LinearStressToForce(value, gapFactors[RheologyScalarIds.LinearStressConstant].GetDouble());
                }
                return LinearStressToForce(value, instrument.CurrentGeometry.LinearStressConstant);
            }
            return double.NaN;
        }

        /// <summary>
        /// Displacement converted to tangential shear displacement
        /// Only has meaning for double concentric cylinder cxn.
        /// </summary>
        /// <param name="value">distance</param>
        /// <returns>tangential shear displacement</returns>
        public static double DistanceToShearDisplacement(double value, ArInstrument instrument)
        {
            // Any other geometry type gives NaN, because this conversion is defined only for
            // double concentric cylinders.
            if (instrument != null && instrument.CurrentGeometry is DoubleConcentricCylinders)
            {
                var doubleCylinder = (DoubleConcentricCylinders)instrument.CurrentGeometry;
                // Turn into tangential shear displacement (radians), where
                //   distance = (Do + Di)/4 * shear_displacement
                double squeezeFlowGap = (doubleCylinder.OutsideBobDiameter + doubleCylinder.InsideBobDiameter) / 2 / 2;
                // Divides by the mean of the two bob radii. For example, diameters of 30 mm and 20
                // mm give (30 + 20) / 4 = 12.5, so a distance of 1.25 converts to 0.1.
                return value / squeezeFlowGap;
            }
            return double.NaN;
        }
    }
}
