/*
 * Maps a unit label to a two-entry combo index and back: the MicroMeter resource is 0 and Percent
 * is 1. Both directions fall back to the Percent entry, so unknown text selects 1 and any index
 * other than 0 returns the Percent text.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
    class AbortTmaRHComboToIndex : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value.ToString() == Resources.MicroMeter) //um
            {
                return 0;
            }
            else if (value.ToString() == Resources.Percent)//%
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
                return Resources.MicroMeter;
            }
            else if ((int)value == 1)
            {
                return Resources.Percent;
            }
            else
            {
                return Resources.Percent;
            }

        }
    }
}
