using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace CalroVex.VelroLio.Controls
{
    /// <summary>
    /// True when the numeric value equals the integer converter parameter, so several radio buttons
    /// or entries can each stand for one value of the same number. Used inline in XAML.
    /// </summary>
    public class NumericFlipFlopMaskDoubleToBoolean : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is no number (null, an object) matches no parameter.
            if (!(value is IConvertible))
            {
                return false;
            }
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) == System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the checked side gives its number back; unchecking leaves the source alone.
            if (value is bool isSet && isSet)
            {
                return System.Convert.ChangeType(System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture), targetType, CultureInfo.InvariantCulture);
            }
            return Binding.DoNothing;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
