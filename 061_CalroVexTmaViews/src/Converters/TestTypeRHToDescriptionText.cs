/*
 * Maps a MercuryProcedureType value to its localized description text for WPF bindings. Each
 * recognized procedure type selects one resource string, and three isotherm-style types share the
 * isohume description. Any other value, including null or an object of another type, falls through
 * to the localized Unknown text. ConvertBack performs no conversion and returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaViews.Converters
{
    /// <summary>
    /// Converts an TestTypeRH enum to a string
    /// </summary>
    internal class TestTypeRHToDescriptionText : IValueConverter
    {
        #region IValueConverter implementation
        /// <summary>
        /// Converts an TestTypeRH enum to a string
        /// </summary>
        /// <param name="value">TestTypeRHEnum</param>
        /// <param name="targetType">string</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>the Name for the TestTypeRH value</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test also rejects null, so a null value reaches the Unknown return below.
            if (value is MercuryProcedureType)
            {
                switch ((MercuryProcedureType)value)
                {
                    // Each case returns at once. A procedure type with no case here is shown as
                    // Unknown and does not raise an error.
                    case MercuryProcedureType.TempRamp:
                        return Resources.TempRampRHDescription;
                    case MercuryProcedureType.ForceRamp:
                        return Resources.ForceRampRHDescription;
                    case MercuryProcedureType.StrainRamp:
                        return Resources.StrainRampRHDescription;
                    case MercuryProcedureType.StressRamp:
                        return Resources.StressRampRHDescription;
                    case MercuryProcedureType.IsoStrainTempRamp:
                        return Resources.IsostrainTempRampRHDescription;
                    case MercuryProcedureType.StressCreep:
                        return Resources.StressCreepRHDescription;
                    case MercuryProcedureType.ForceCreep:
                        return Resources.ForceCreepRHDescription;
                    case MercuryProcedureType.StressRelaxation:
                        return Resources.StressRelaxationRHDescription;
                    case MercuryProcedureType.DynamicTempRamp:
                        return Resources.DynamicTempRampRHDescription;
                    case MercuryProcedureType.ModulatedTempRamp:
                        // The modulated ramp uses a description resource without the RH suffix
                        // that the ramp, creep and relaxation cases above use.
                        return Resources.ModulatedTempRampDescription;
                    case MercuryProcedureType.StandardCustom:
                        return Resources.CustomDescription;
                    case MercuryProcedureType.CalibrationCTE:
                        return Resources.CalibrationCTEDescription;
                    // Isohume and the stress and strain RH isotherm types fall through to one
                    // label, so these three procedures show identical description text.
                    case MercuryProcedureType.Isohume:
                    case MercuryProcedureType.TmaRhStressIsotherm:
                    case MercuryProcedureType.TmaRhStrainIsotherm:
                        return Resources.IsohumeDescription;
                    case MercuryProcedureType.SorptionIsothermTmaRH:
                        return Resources.SorptionIsothermDescription;
                    case MercuryProcedureType.HumidityRamp:
                        return Resources.HumidityRampDescription;
                    case MercuryProcedureType.AdsorptionDesorptionTmaRH:
                        return Resources.AdsorptionDesorptionTmaRHDescription;
                    case MercuryProcedureType.TmaRhSaltDeliquescence:
                        return Resources.SaltDeliquescenceDescription;
                    // The step and iso cases below also use resources without the RH suffix.
                    case MercuryProcedureType.TempStep:
                        return Resources.TempStepDescription;
                    case MercuryProcedureType.DynamicStep:
                        return Resources.DynamicStepDescription;
                    case MercuryProcedureType.IsoStrainStep:
                        return Resources.IsoStrainStepDescription;
                    case MercuryProcedureType.DynamicIso:
                        return Resources.DynamicIsoDescritpion;
                    case MercuryProcedureType.IsoStrainIso:
                        return Resources.IsoStrainDescription;
                    // The default branch only breaks and hands off to the shared Unknown return.
                    default:
                        break;
                }
            }

            // This line is reached for null, non-enum input and unmapped procedure types. It
            // returns the localized Unknown text, not null or an empty string.
            return Resources.Unknown;
        }

        /// <summary>
        /// Converts the text back to the resource object (ResourceObject)
        /// </summary>
        /// <param name="value">the Name for the channel resource</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>null</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Description text is never parsed back into a procedure type, and null is returned
            // for any input.
            return null;
        }
        #endregion
    }
}
