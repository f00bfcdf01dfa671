/*
 * Multi-binding converter that turns a pair of float values into the text of their difference,
 * second minus first, for one-way display.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.CurieCal
{
    internal class CurieCalMeasuredToOffset : IMultiValueConverter
    {
        public object Convert(
            object[] values,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Any count other than two, or any item that is not a float, yields null; otherwise
            // the values 100f and 102.5f give "2.5".
            return values.Length != 2 || !(values[0] is float) || !(values[1] is float)
                ? null
                : ((float) values[1] - (float) values[0]).ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
