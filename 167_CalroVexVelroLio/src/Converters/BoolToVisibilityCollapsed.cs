using System;
using System.Windows;
using System.Windows.Data;

namespace CalroVex.VelroLio.Converters
{
    /// <summary>
    /// True shows the element; false (or no bool) collapses it, so it takes no space.
    /// </summary>
    public class BoolToVisibilityCollapsed : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool visible && visible ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is Visibility visibility && visibility == Visibility.Visible;
        }
    }
}
