/*
 * Multi-binding converter that returns the second bound value minus the first as a string, or null
 * when the binding does not supply exactly two boxed float values; converting back always yields
 * null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CalroVex.Mercury.RuboTGAUI.CalibrationDocuments.CurieCal
{
    class RuboCurieCalMeasuredToOffset : IMultiValueConverter
    {
        /// <summary>
        /// this converter takes two floating point values and subtracts value[0] from value[1]
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
            {
                return null;
            }

            if (values[0] is float == false ||
                values[1] is float == false)
            {
                return null;
            }

            float setpoint = (float)values[0];
            float measuredValue = (float)values[1];

            // Example: setpoint 100 and measured 102.5 give "2.5"; the result is negative when the
            // measurement is below the setpoint.
            float difference = measuredValue - setpoint;

            return difference.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => null;
    }
}
