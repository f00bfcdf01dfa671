using System;
using System.Globalization;
using System.Windows.Data;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryDscViews.Converters
{
    /// <summary>
    /// Turns a heat-flow mode into its localized display text.
    /// </summary>
    class HeatFlowEnumToLocalizedString : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is MercuryHeatFlowType)
            {
                switch ((MercuryHeatFlowType)value)
                {
                    case MercuryHeatFlowType.T1:
                        return Resources.HeatFlowT1;
                    case MercuryHeatFlowType.T4:
                        return Resources.HeatFlowT4;
                    case MercuryHeatFlowType.T4_P:
                        return Resources.HeatFlowT4P;
                    case MercuryHeatFlowType.T4_X:
                        // T4_X has no resource of its own. It reuses the T4P text with "X"
                        // appended.
                        return Resources.HeatFlowT4P + "X";
                    default:
                        break;
                }
            }
            // Values that are not heat-flow modes, or modes not listed above, pass through
            // unchanged.
            return value;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (MercuryHeatFlowType)value;
        }

        #endregion // IValueConverter
    }
}
