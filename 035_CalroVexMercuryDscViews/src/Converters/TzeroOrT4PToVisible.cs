using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDscViews.Converters
{
    /// <summary>
    /// Visibility from [procedure type, heat flow]. The control shows for any Tzero procedure, or
    /// for T4_P or T4_X heat flow.
    /// </summary>
    public class TzeroOrT4PToVisible : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty" />.<see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding" />.<see cref="F:System.Windows.Data.Binding.DoNothing" /> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> or the default value.
        /// </returns>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding" /> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A wrong count or a mistyped value collapses the control, so it does not show.
            if (values.Count() != 2)
            {
                return Visibility.Collapsed;
            }

            if (values[0] is MercuryProcedureType)
            {
                var procedureType = (MercuryProcedureType)values[0];
                if (!(values[1] is MercuryHeatFlowType)) return Visibility.Collapsed;
                var heatFlow = (MercuryHeatFlowType)values[1];
                var isTzero = procedureType == MercuryProcedureType.DSCTzero;
                // T4_X counts as T4_P here, matching the T4P-based text it gets in
                // HeatFlowEnumToLocalizedString.
                var isT4P = heatFlow == MercuryHeatFlowType.T4_P || heatFlow == MercuryHeatFlowType.T4_X;

                if (isTzero || isT4P) { return Visibility.Visible; }
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Collapsed;
            }
            
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion // IMultiValueConverter

    }
}
