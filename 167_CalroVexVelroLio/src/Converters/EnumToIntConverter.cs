/*
 * A one-way value converter that unboxes an enum value to its integer form for binding and passes
 * values back unchanged.
 */
using System;
using System.Windows.Data;

namespace CalroVex.VelroLio.Converters
{
    class EnumToIntConverter : IValueConverter
    {
        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing a boxed enum to int works only when its underlying type is int. Other
            // underlying types throw InvalidCastException, and a null value throws too.
            return (int)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the incoming value as is, so converting back does not produce an enum.
            return value;
        }

        #endregion
    }
}
