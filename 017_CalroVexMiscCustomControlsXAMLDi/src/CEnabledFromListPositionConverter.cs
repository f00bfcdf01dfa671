using System;
using System.Linq;
using System.Windows.Data;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Converter for use in XAML Conditions with lists
    /// </summary>
    public class CEnabledFromListPositionConverter : IValueConverter
    {
        /// <summary>
        /// overrides IValueConverter.Convert method
        /// </summary>
        /// <param name="value">specified by IValueConverter, the index of the current list item</param>
        /// <param name="targetType">specified by IValueConverter, not used here</param>
        /// <param name="parameter">numeric cutoff for index + or - await the maximum or minimum index</param>
        /// <param name="culture">specified by IValueConverter, not used here</param>
        /// <returns>returns a bool string based on the index and the parameter</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Results are the strings "true" or "false", left for the binding to turn into a bool;
            // any unparsable value or parameter gives "false".
            string output = "false";
            int parsedValue = 0;
            int parseOut = 0;
            if (Int32.TryParse(value.ToString().Trim(), out parseOut))
            {
                // A leading minus means "enable below the cutoff": with parameter "-3", index 2
                // gives "true" and 3 gives "false". The minus is stripped, so the cutoff itself is
                // never negative.
                if(parameter.ToString().Contains("-"))
                {
                    if(Int32.TryParse(parameter.ToString().Replace('-', ' ').Trim(), out parsedValue))
                    {
                        if(parseOut < parsedValue) output = "true";
                    }
                }
                else
                {
                    // Without a minus, "enable above the cutoff": with parameter "0", index 1
                    // gives "true" and 0 gives "false".
                    if(Int32.TryParse(parameter.ToString().Trim(), out parsedValue))
                    {
                        if(parseOut > parsedValue) output = "true";
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// not implemented
        /// </summary>
        /// <param name="value">not implemented</param>
        /// <param name="targetType">not implemented</param>
        /// <param name="parameter">not implemented</param>
        /// <param name="culture">not implemented</param>
        /// <returns>returns zero</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; the return value carries no meaning.
            return 0;
        }
    }

}
