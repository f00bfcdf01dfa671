using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDscViews.Converters
{
    /// <summary>
    /// Row height for a settings row. The row is hidden only when the procedure is not Tzero, the
    /// autosampler is off, and the heat flow is neither T4_P nor T4_X.
    /// </summary>
    public class AutoSamplerDisableAndHeatFlowT1T4RowHeight0Multi : IMultiValueConverter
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
            // Binding order is [autosampler enabled (bool), heat flow, procedure type]. A wrong
            // count or any wrong type leaves the row at Auto, so the row shows.
            if (values.Count() != 3)
            {
                return GridLength.Auto;
            }

            bool autoSaplerEnabledTemp;
            MercuryHeatFlowType heatFlow;
            MercuryProcedureType m_procedureType;
            if (values[0] is bool)
            {
                autoSaplerEnabledTemp = (bool)values[0];
                if ((values[1] is MercuryHeatFlowType))
                {
                    heatFlow = (MercuryHeatFlowType)values[1];
                    if ((values[2] is MercuryProcedureType))
                    {
                        m_procedureType = (MercuryProcedureType)values[2];
                    }
                    else
                    {
                        return GridLength.Auto;
                    }
                }
                else
                {
                    return GridLength.Auto;
                }
            }
            else
            {
                return GridLength.Auto;
            }


            // Plain T4 does not count here. Only the T4_P and T4_X variants keep the row visible.
            var isT4 = heatFlow == MercuryHeatFlowType.T4_P ||
                       heatFlow == MercuryHeatFlowType.T4_X;


            // Tzero always shows the row, whatever the other two inputs are.
            if (m_procedureType == MercuryProcedureType.DSCTzero)
            {
                return GridLength.Auto;
            }
            else if ((!autoSaplerEnabledTemp && (!isT4)))
            {
                return new GridLength(0);
            }
            else
            {
                return GridLength.Auto;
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
