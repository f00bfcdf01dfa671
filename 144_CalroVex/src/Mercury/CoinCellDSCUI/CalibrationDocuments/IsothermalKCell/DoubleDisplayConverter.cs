/*
 * Formats doubles as text for WPF bindings and parses text back, with NaN standing for an empty
 * value in both directions.
 */
namespace CalroVex.Mercury.CoinCellDSCUI.CalibrationDocuments.IsothermalKCell
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Helper to convert doubles to strings for display in WPF
    /// </summary>
    [ValueConversion(typeof(double), typeof(string))]
    public class DoubleDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double && !double.IsNaN((double)value))
            {
                // The binding parameter is the format string; without one, "F4" turns 3.14159 into
                // "3.1416" in a culture that uses a period.
                return ((double)value).ToString(parameter as string ?? "F4", CultureInfo.CurrentCulture);
            }

            // Non-double values and NaN both display as a dash.
            return "—";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string s = value as string;
            double result;
            if (s != null && double.TryParse(s, System.Globalization.NumberStyles.Float, CultureInfo.CurrentCulture, out result))
            {
                return result;
            }

            // Null or unparseable text becomes NaN, which Convert shows as the dash.
            return double.NaN;
        }
    }
}
