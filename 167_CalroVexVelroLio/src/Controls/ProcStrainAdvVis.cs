using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// Shows the strain advanced options when the oscillation controlled variable is a strain one
    /// (values above 1: displacement, strain, strain percent); collapses them otherwise.
    /// </summary>
    public class ProcStrainAdvVis : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IValidatableScalarProperty property && property.ValueAsInt > 1 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
