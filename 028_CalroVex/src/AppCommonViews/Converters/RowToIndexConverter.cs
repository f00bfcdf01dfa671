/*
 * Turns a DataGridRow into a one-based row number for display, shifted by an optional int
 * parameter. As a markup extension it hands every XAML use one shared instance, created on first
 * use.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace CalroVex.AppCommonViews.Converters {
    public class RowToIndexConverter : System.Windows.Markup.MarkupExtension, IValueConverter {
        static RowToIndexConverter converter;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            DataGridRow row = value as DataGridRow;
            // A parameter that is not a boxed int, including null or a string from XAML, counts as
            // offset 0.
            int offset = parameter is int ? (int)parameter : 0;
            if (row != null) {
                // Example: GetIndex() 2 with offset 10 gives 2 + 1 + 10 = 13.
                return row.GetIndex() + 1 + offset;
            }
            return -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider) {
            if (converter == null) {
                converter = new RowToIndexConverter();
            }
            return converter;
        }
    }
}
