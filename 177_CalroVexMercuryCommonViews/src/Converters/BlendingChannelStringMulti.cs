/*
 * Labels one channel as A or B in a multi-binding: given two BlendingChannelSelectionEnum values
 * and a channel number in ConverterParameter, it returns the A resource when the first value's
 * integer equals that number, the B resource when only the second does, and an empty string
 * otherwise; ConvertBack returns null.
 */
using System;
using System.Windows.Data;
using System.Linq;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViews.Converters
{
    public class BlendingChannelStringMulti : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Wrong count or wrong types yield an empty label rather than an exception.
            if (values.Count() != 2)
            {
                return "";
            }
            if (!(values[0] is BlendingChannelSelectionEnum) || !(values[1] is BlendingChannelSelectionEnum))
            {
                return "";
            }
            var sourceOne = (BlendingChannelSelectionEnum)values[0];
            var sourceTwo = (BlendingChannelSelectionEnum)values[1];
            var stringIndex = (string)parameter;

            // parameter must be a numeric string such as "2"; a null or non-numeric parameter
            // throws, and when both sources equal it, A wins because it is checked first.
            if ((int)sourceOne == int.Parse(stringIndex))
            {
                return ThermalResources.Properties.Resources.A;
            }
            if ((int)sourceTwo == int.Parse(stringIndex))
            {
                return ThermalResources.Properties.Resources.B;
            }
            return "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
