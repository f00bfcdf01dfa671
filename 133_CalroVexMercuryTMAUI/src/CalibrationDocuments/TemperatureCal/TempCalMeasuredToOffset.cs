/*
 * A WPF multi-binding converter that turns two float inputs into the text of their difference,
 * second minus first. Anything other than exactly two floats gives null.
 */
using System;
using System.Windows.Data;

namespace CalroVex.Mercury.TmaUI.CalibrationDocuments.TemperatureCal
{
    class TempCalMeasuredToOffset : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != 2 || !(values[0] is float) || !(values[1] is float))
                return null;

            // For example, values 25.0 and 26.5 give "1.5".
            return ((float) values[1] - (float) values[0]).ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
