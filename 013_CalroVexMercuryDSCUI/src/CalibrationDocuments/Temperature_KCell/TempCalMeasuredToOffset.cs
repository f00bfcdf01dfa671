/*
 * Multi-binding converter that shows the second bound float minus the first as text with three
 * decimals; ConvertBack returns null.
 */
using System;
using System.Windows.Data;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Temperature_KCell
{
    public class TempCalMeasuredToOffset : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != 2)
                return null;

            if (!(values[0] is float) || !(values[1] is float))
                return null;

            var i1 = (float)values[0];
            var i2 = (float)values[1];
            
            // Example: values {156.6f, 156.8f} give "0.200"; the result is negative when the first
            // value is the larger.
            return (i2 - i1).ToString("N3");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
