/*
 * Turns a ProcedureParameterTypeEnum value into its localized name for display. Any other input
 * gives an empty string, and the converter only works in one direction.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.TmaViews.Converters
{
    internal class ProcParamTypeToLocalized : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test sends null and values of other types straight to the empty-string
            // return without throwing, unlike the probe converters, which cast directly.
            if (value is ProcedureParameterTypeEnum)
            {
                switch ((ProcedureParameterTypeEnum)value)
                {
                    case ProcedureParameterTypeEnum.Force:
                        return Resources.Force;
                    case ProcedureParameterTypeEnum.Stress:
                        return Resources.Stress;
                    case ProcedureParameterTypeEnum.Strain:
                        return Resources.Strain;
                    case ProcedureParameterTypeEnum.None:
                        // The None parameter type reuses the same None resource that the probe
                        // converter shows for Undefined.
                        return Resources.None;
                }
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Localized text is never mapped back to an enum value, so this always returns null.
            return null;
        }
    }
}
