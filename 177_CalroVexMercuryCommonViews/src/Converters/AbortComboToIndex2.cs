/*
 * Maps between a two-entry combo's text and its index by exact string comparison: the AbortTmaTime
 * resource is 0 and the literal text "Weight Change(%)" is 1. Any other text also selects 1, and
 * an index other than 0 or 1 returns the min resource.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
    class AbortComboToIndex2 : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value.ToString() == Resources.AbortTmaTime) //0
            {
                return 0;
            }
            else if (value.ToString() == "Weight Change(%)")
            {
                return 1;
            }
            else
            {
                return 1;
            }
        }
        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if ((int)value == 0)
            {
                return Resources.AbortTmaTime;
            }
            else if ((int)value == 1)
            {
                return "Weight Change(%)";
            }
            else
            {
                return Resources.min;
            }
        }
    }
}
