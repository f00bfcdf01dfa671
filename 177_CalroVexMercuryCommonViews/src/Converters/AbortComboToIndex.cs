/*
 * Maps between a unit label and a zero-based combo box index for a WPF binding: the wgtpercent
 * resource is 0, wgtpercentPerMin is 1, mW is 2 and WperG is 3. Convert compares the value's
 * string form with each resource text in turn. ConvertBack unboxes the index as an int and returns
 * the matching text, so both directions agree only while the combo lists these four in this order.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
    class AbortComboToIndex : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value.ToString() == Resources.wgtpercent) //0
            {
                return 0;
            }
            else if (value.ToString() == Resources.wgtpercentPerMin)//1
            {
                return 1;
            }
            else if (value.ToString() == Resources.mW)//2
            {
                return 2;
            }
            else if (value.ToString() == Resources.WperG)//3
            {
                return 3;
            }
            else
            {
                // Text that matches no label selects index 0, the same index as wgtpercent.
                return 0;
            }
        }
        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {

            if ((int)value == 0)
            {
                return Resources.wgtpercent;
            }
            else if ((int)value == 1)
            {
                return Resources.wgtpercentPerMin;
            }
            else if ((int)value == 2)
            {
                return Resources.mW;
            }
            else if ((int)value == 3)
            {
                return Resources.WperG;
            }
            else
            {
                return Resources.wgtpercent;
            }

        }
    }
}
