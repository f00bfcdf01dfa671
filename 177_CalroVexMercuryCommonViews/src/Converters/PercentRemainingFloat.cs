/*
 * Converts a percentage to its remainder out of 100 in both directions, keeping float input as
 * float and int input as int. For example, 25f gives 75f and 40 gives 60.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using CalroVex.Common.Variables;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;

namespace CalroVex.MercuryCommonViews.Converters
{
    class PercentRemainingFloat : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is float)
            {
                return 100f - (float)value;
            }
            else if (value is int)
            {
                return 100 - (int)value;
            }
            else
            {
                // A double, a decimal or null does not match either branch and gives a boxed int
                // 0, whatever the target type.
                return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is float)
            {
                // Subtract from 100 since the the return is itself, which is the inverse/negative
                return 100f - (float)value;
            }
            else if (value is int)
            {
                // Subtract from 100 since the the return is itself, which is the inverse/negative
                return 100 - (int)value;
            }
            else
            {
                // Input that is neither float nor int gives int 0, just as in Convert.
                return 0;
            }
        }
    }
}
