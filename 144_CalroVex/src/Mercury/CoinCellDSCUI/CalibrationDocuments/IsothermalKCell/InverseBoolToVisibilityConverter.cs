/*
 * Maps true to Collapsed and false to Visible, the reverse of the standard boolean converter, and
 * maps any visibility other than Visible back to true.
 */
namespace CalroVex.Mercury.CoinCellDSCUI.CalibrationDocuments.IsothermalKCell
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Visibility helper, with reversed logic from the provided Converter  {BooleanToVisibilityConverter}
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class InverseBoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                bool bValue = (bool) value;
                return (bValue) ? Visibility.Collapsed : Visibility.Visible;
            }

            // Non-bool input, including null, stays visible.
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Visibility)
            {
                Visibility visibility = (Visibility) value;
                // Hidden also maps back to true, not only Collapsed.
                return (visibility != Visibility.Visible);
            }
            // Input that is not a Visibility maps back to false.
            return false;

        }
    }
}
