/*
 * Value converter that negates a bool in both binding directions; the incoming value must be a
 * non-null bool.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Converters
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
