/*
 * Multi-binding converter that shows the ratio of the second bound float to the first as text with
 * three decimals; ConvertBack returns null.
 */
using System;
using System.Windows.Data;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Temperature_KCell
{
    public class EnthalpyMeasuredToOffset : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != 2)
                return null;

            if (!(values[0] is float) || !(values[1] is float))
                return null;

            var x = (float)values[1];
            var y = (float)values[0];

            // Example: values {2f, 3f} give 3/2, shown as "1.500" in the current thread culture
            // rather than the culture argument.
            return (x / y).ToString("N3");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
