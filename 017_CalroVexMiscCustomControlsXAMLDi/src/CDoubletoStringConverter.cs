using System;
using System.Globalization;
using System.Windows.Data;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Converter for use in XAML double to string.
    /// </summary>
    public class CDoubletoStringConverter : IValueConverter
    {
        /// <summary>
        /// Implemented IValueConverter.Convert
        /// </summary>
        /// <param name="value">A double value</param>
        /// <param name="targetType">Standard object in a multivalue converter</param>
        /// <param name="parameter">Standard object in a multivalue converter</param>
        /// <param name="culture">Standard object in a multivalue converter</param>
        /// <returns>Returns the value formatted as a string with two decimals</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // F2 always gives two decimals and uses the current thread culture, so 3.14159 shows
            // as "3.14" and 2 as "2.00". A null value formats as an empty string.
            return string.Format("{0:F2}", value);
        }

        /// <summary>
        /// Implemented IValueConverter.ConvertBack, not implemented
        /// </summary>
        /// <param name="value">Standard IValueConverter object</param>
        /// <param name="targetType">Standard IValueConverter object</param>
        /// <param name="parameter">Standard IValueConverter object</param>
        /// <param name="culture">Standard IValueConverter object</param>
        /// <returns>Standard IValueConverter object</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; edits in the target are not written back.
            return null;
        }
    }
}
