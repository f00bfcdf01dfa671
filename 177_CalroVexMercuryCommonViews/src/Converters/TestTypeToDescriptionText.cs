/*
 * Turns a procedure type enum into a localized description text for display, one resource string
 * per known procedure. The mapping is one-way: ConvertBack gives null, so bindings using it should
 * only read. Anything that is not a procedure type, and any type with no case here, shows the
 * Unknown text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
    class TestTypeToDescriptionText : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is MercuryProcedureType)
            {
                // The cast cannot fail after the type check above; a null value fails that check
                // and reaches the final Unknown return.
                switch ((MercuryProcedureType)value)
                {
                    // The CTE procedure is described with the temperature ramp text.
                    case MercuryProcedureType.ProcedureCTE:

                        return Resources.TempRampDescription;

                    case MercuryProcedureType.ProcedureForceRamp:

                        return Resources.ForceRampDescription;

                    case MercuryProcedureType.ProcedureStrain:

                        return Resources.StrainRampDescription;

                    case MercuryProcedureType.ProcedureStressRamp:

                        return Resources.StressRampDescription;

                    case MercuryProcedureType.ProcedureIsostrain:

                        // Isostrain uses its own temperature ramp text, distinct from the plain
                        // CTE one.
                        return Resources.IsostrainTempRampDescription;

                    case MercuryProcedureType.ProcedureStressCreep:

                        return Resources.StressCreepDescription;

                    case MercuryProcedureType.ProcedureForceCreep:

                        return Resources.ForceCreepDescription;

                    case MercuryProcedureType.ProcedureStressRelaxation:

                        return Resources.StressRelaxationDescription;

                    case MercuryProcedureType.CreateTempRampProcedureDynamic:

                        return Resources.DynamicTempRampDescription;

                    case MercuryProcedureType.ProcedureMTempRamp:

                        return Resources.ModulatedTempRampDescription;

                    case MercuryProcedureType.CustomProcedure:

                        return Resources.CustomDescription;

                    // Calibration and verification expansion procedures use temperature
                    // descriptions rather than expansion ones.
                    case MercuryProcedureType.ProcedureCalibrationExpansion:

                        return Resources.CalibrationTemperatureDescription;

                    case MercuryProcedureType.ProcedureVerificationExpansion:

                         return Resources.VerificationTemperatureDescription;

                    case MercuryProcedureType.ProcedureCalibrationHeatFlow:

                        // The heat flow calibration type shows the CTE calibration description.
                        return Resources.CalibrationCTEDescription;

                    // The expansion macro shares the custom procedure description, so two types
                    // show the same text.
                    case MercuryProcedureType.ProcedureExpansionMacro:

                        return Resources.CustomDescription;

                    //moisture
                    case MercuryProcedureType.ProcedureIsohume:

                        return Resources.IsohumeDescription;

                    case MercuryProcedureType.ProcedureIsohumeStep:

                        return Resources.IsohumeStepDescription;

                    case MercuryProcedureType.ProcedureIsohumeRamp:

                        return Resources.IsohumeRampDescription;


                    // The relative humidity isotherm procedure is shown as a sorption isotherm;
                    // the SA variant below has its own text.
                    case MercuryProcedureType.ProcedureIsothermRH:

                        return Resources.SorptionIsothermDescription;

                    case MercuryProcedureType.ProcedureHumidityRamp:

                        return Resources.HumidityRampDescription;

                    // The hydration macro is described as adsorption/desorption, and the TMA RH
                    // variant below has its own adsorption/desorption text.
                    case MercuryProcedureType.ProcedureHydrationMacro:

                        return Resources.AdsorptionDesorptionDescription;
                    case MercuryProcedureType.ProcedureAdsorptionDesorptionTMARH:
                        return Resources.AdsorptionDesorptionTmaRHDescription;

                    case MercuryProcedureType.ProcedureIsothermSA:

                        return Resources.SorptionIsothermSADescription;

                    case MercuryProcedureType.ProcedureSaltDeliquescence:

                        return Resources.SaltDeliquescenceDescription;

                    case MercuryProcedureType.ProcedureMoistureVerification:

                        return Resources.HumidityVerDescription;

                    // Any enum value without a case here, including one cast from an undefined
                    // number, shows Unknown instead of throwing.
                    default:
                        return Resources.Unknown;
                }
            }
            return Resources.Unknown;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No reverse mapping exists; any value coming back from the target converts to null.
            return null;
        }
    }
}
