/*
 * Translates between unit label strings from ThermalResources and integer indexes 0 to 6 for WPF
 * data binding. Convert compares the bound value's text with each resource string in turn and
 * returns the index of the first match, or 0 when nothing matches. ConvertBack returns the
 * resource string for an index, so the two directions are not exact inverses.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CalroVex.MercuryCommonViews.Converters
{
    internal class AbortTMAToIndex : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // The == comparison is ordinal and case-sensitive against the resource text; a null
            // value throws NullReferenceException at this first ToString call.
            if (value.ToString() == ThermalResources.Properties.Resources.min)
            {
                return 0;
            }
            if (value.ToString() == ThermalResources.Properties.Resources.DegreesC)
            {
                return 1;
            }
            if (value.ToString() == ThermalResources.Properties.Resources.MicroMeter)
            {
                return 2;
            }
            if (value.ToString() == ThermalResources.Properties.Resources.Newton)
            {
                return 3;
            }
            if (value.ToString() == ThermalResources.Properties.Resources.UnitMlperMin)
            {
                return 4;
            }
            if (value.ToString() == ThermalResources.Properties.Resources.DegreesC)
            {
                return 5;
            }
            if (value.ToString() == ThermalResources.Properties.Resources.Watts)
            {
                return 6;
            }
            // Unmatched text falls back to 0, so it reads back as min.
            return 0;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // This cast unboxes, so value must be a boxed int; null or any other type throws
            // instead of reaching the default.
            if ((int)value == 0)
            {
                return ThermalResources.Properties.Resources.min;
            }
            if ((int)value == 1)
            {
                return ThermalResources.Properties.Resources.DegreesC;
            }
            if ((int)value == 2)
            {
                return ThermalResources.Properties.Resources.MicroMeter;
            }
            if ((int)value == 3)
            {
                return ThermalResources.Properties.Resources.Newton;
            }
            if ((int)value == 4)
            {
                return ThermalResources.Properties.Resources.UnitMlperMin;
            }
            if ((int)value == 5)
            {
                return ThermalResources.Properties.Resources.DegreesC;
            }
            if ((int)value == 6)
            {
                return ThermalResources.Properties.Resources.Watts;
            }
            // Any other index, e.g. -1 or 7, returns wgtpercent, which Convert has no branch for,
            // so that text turns into 0.
            return ThermalResources.Properties.Resources.wgtpercent;
        }
    }
}
