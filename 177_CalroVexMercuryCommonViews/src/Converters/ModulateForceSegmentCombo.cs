/*
 * Converts between a step value shown as fixed text and the position of that value in a ten-item
 * combo box, for a WPF binding. Convert matches the text of the value and returns an index from 0
 * to 9, and ConvertBack turns an index back into the same text. Anything that does not match falls
 * back to index 0 or "0".
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using CalroVex.Common.Variables;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
namespace CalroVex.MercuryCommonViews.Converters
{
    class ModulateForceSegmentCombo : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Matching is on exact text, so the value must not be null. A double 0.1 prints as
            // "0.1", not "0.10", and so lands on index 0.
            if (value.ToString() == "0")
            {
                return 0;
            }
            else if (value.ToString() == "0.01")
            {
                return 1;
            }
            else if (value.ToString() == "0.02")
            {
                return 2;
            }
            else if (value.ToString() == "0.05")
            {
                return 3;
            }
            else if (value.ToString() == "0.10")
            {
                return 4;
            }
            else if (value.ToString() == "0.20")
            {
                return 5;
            }
            else if (value.ToString() == "0.50")
            {
                return 6;
            }
            else if (value.ToString() == "1.00")
            {
                return 7;
            }
            else if (value.ToString() == "1.50")
            {
                return 8;
            }
            else if (value.ToString() == "2.00")
            {
                return 9;
            }
            else
            {
                // Values outside the list, such as "0.03", share index 0 with "0". Because of
                // this, a round trip turns them into "0".
                return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int, because the unboxing cast throws for any other type,
            // including null or a long.
            if ((int)value == 0)
            {
                return "0";
            }
            else if ((int)value == 1)
            {
                return "0.01";
            }
            else if ((int)value == 2)
            {
                return "0.02";
            }
            else if ((int)value == 3)
            {
                return "0.05";
            }
            else if ((int)value == 4)
            {
                return "0.10";
            }
            else if ((int)value == 5)
            {
                return "0.20";
            }
            else if ((int)value == 6)
            {
                return "0.50";
            }
            else if ((int)value == 7)
            {
                return "1.00";
            }
            else if ((int)value == 8)
            {
                return "1.50";
            }
            else if ((int)value == 9)
            {
                return "2.00";
            }
            else
            {
                // Indexes outside 0 to 9, such as -1 for no selection, give "0".
                return "0";
            }
        }
    }
}
