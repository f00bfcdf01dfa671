/*
 * Maps a count and an integer parameter to the strings Visible or Collapsed for WPF bindings. The
 * value is compared with the parameter, and a '-' in the parameter reverses the comparison. Any
 * input that fails to parse gives Collapsed, except a non-integer value starting with '*', which
 * gives Visible. Conversion works one way only.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using Annotations = System.Diagnostics.CodeAnalysis.SuppressMessageAttribute;

namespace CalroVex.Asphalt.Reports
{
    /// <summary>
    ///     Class converts a value that represents an integer to a boolean value
    ///     that indicates that the item should not be visible if its value is greater-than
    ///     or equal to the selected value.
    /// </summary>
    /// <remarks></remarks>
    public class VisibilityFromCountConverter : IValueConverter
    {
        #region -- Public Methods & Properties -------

        /// <summary>
        ///     Converts a count value to a visibility string.
        /// </summary>
        /// <remarks></remarks>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts false, so every check that fails below ends in Collapsed.
            var booleanReturn = false;

            // A null value, a value whose string is empty, or a missing parameter skips all
            // parsing.
            var strValue = value?.ToString();
            if (!string.IsNullOrEmpty(strValue) && parameter != null)
            {
                int selectorValue;
                var parsedSelectorValue = int.TryParse(strValue,
                    System.Globalization.NumberStyles.Integer, culture, out selectorValue);
                if (parsedSelectorValue)
                {
                    int booleanValue;
                    // Example: parameter "-3" becomes 3 and shows the item only while the value is
                    // below 3, so 2 is Visible and 3 is Collapsed. Every '-' in the parameter is
                    // removed, not only a leading one.
                    if (parameter.ToString().Contains("-"))
                    {
                        var invertedValue = int.TryParse(parameter.ToString().Replace('-', ' ').Trim(),
                            System.Globalization.NumberStyles.Integer, culture, out booleanValue);
                        if (invertedValue)
                            booleanReturn = (booleanValue > selectorValue);
                        else
                            Trace.WriteLine(@"VisibilityFromCountConverter - parameter is not an integer " +
                                            parameter);
                    }
                    else
                    {
                        // Example: parameter "3" shows the item only when the value is above 3, so
                        // 4 is Visible and 3 is Collapsed.
                        var notInvertedValue = int.TryParse(parameter.ToString().Trim(),
                            System.Globalization.NumberStyles.Integer, culture, out booleanValue);
                        if (notInvertedValue)
                            booleanReturn = (booleanValue < selectorValue);
                        else
                            Trace.WriteLine(@"VisibilityFromCountConverter - parameter is not an integer " +
                                            parameter);
                    }
                }
                else
                {
                    // A non-integer value such as "*" or "*5" still counts as visible.
                    if (strValue.StartsWith("*")) booleanReturn = true;

                    Trace.WriteLine(@"VisibilityFromCountConverter - value is not an integer " + strValue);
                }
            }
            else
            {
                Trace.WriteLine(@"VisibilityFromCountConverter - value is not convertible to a string");
            }

            // The result is a string, not a Visibility value.
            return !booleanReturn ? @"Collapsed" : @"Visible";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any binding that uses this converter must be one-way.
            throw new NotSupportedException();
        }

        #endregion
    }
}
