using System;
using System.Globalization;
using System.Windows.Data;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Converter for use in the XAML Conditions code-behind
    /// </summary>
    public class COnOffBooleanStringConverter : IMultiValueConverter
    {
        /// <summary>
        /// Override to convert boolean to a string of On or Off
        /// </summary>
        /// <param name="values">Array containing the boolean condition</param>
        /// <param name="targetType">Standard object in a multivalue converter</param>
        /// <param name="parameter">Standard object in a multivalue converter</param>
        /// <param name="culture">Standard object in a multivalue converter</param>
        /// <returns>Returns a string value of "ON" or "OFF"</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
                // Only the first element is read; a bool true renders as "True", so anything else
                // (false, a non-bool, or a string of different casing) yields "OFF". A null first
                // element throws.
                return (values[0].ToString() == "True") ? "ON" : "OFF";

        }

        /// <summary>
        /// Not Implemented
        /// </summary>
        /// <param name="value">Standard object in a multivalue converter</param>
        /// <param name="targetTypes">Standard object in a multivalue converter</param>
        /// <param name="parameter">Standard object in a multivalue converter</param>
        /// <param name="culture">Standard object in a multivalue converter</param>
        /// <returns>Standard object in a multivalue converter</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; nothing is pushed back to the sources.
            return null;
        }
    }
}
