/*
 * Lets BoolToVisibilityCollapsed be written inline in a XAML binding. Each instance holds its own
 * inner converter and passes Convert and ConvertBack straight to it.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using CalroVex.VelroLio.Converters;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// BoolToVisibilityCollapsed for inline use in XAML: true shows the element, false collapses it.
    /// </summary>
    public class BoolToVis : MarkupExtension, IValueConverter
    {
        private readonly BoolToVisibilityCollapsed _converter = new BoolToVisibilityCollapsed();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _converter.Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _converter.ConvertBack(value, targetType, parameter, culture);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the instance itself lets the extension serve directly as the binding's
            // Converter, with no resource to declare.
            return this;
        }
    }
}
