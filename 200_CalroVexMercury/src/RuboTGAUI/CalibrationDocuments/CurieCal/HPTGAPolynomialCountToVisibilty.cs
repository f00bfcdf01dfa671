using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CalroVex.Mercury.RuboTGAUI.CalibrationDocuments.CurieCal
{
    /// <summary>
    /// this converets an int to a visibilty if the int is greater than or equal to the int in the paramter test.
    /// </summary>
    public class HPTGAPolynomialCountToVisibilty : IValueConverter
    {
        /// <summary>
        /// A null or non-int value, or a parameter that does not parse as an int, gives Collapsed.
        /// With a count of 3, parameters "1" to "3" show the element and "4" hides it.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int == false)
            {
                return Visibility.Collapsed;
            }

            int actualCount = (int)value;

            int shiftCount;

            // A parameter that is not a string makes this cast throw.
            if (int.TryParse((String)parameter, out shiftCount) == false)
            {
                return Visibility.Collapsed;
            }

            if (shiftCount <= actualCount)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture) => null;
    }
}
