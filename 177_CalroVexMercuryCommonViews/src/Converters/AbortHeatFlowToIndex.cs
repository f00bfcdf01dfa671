/*
 * Maps a heat-flow unit label to a combo index and back: the mW resource is 0 and WperG is 1.
 * Unknown text gives 0 and any index other than 1 gives mW, so both directions fall back to the
 * same first entry.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
    class AbortHeatFlowToIndex : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value.ToString() == Resources.mW)
            {
                return 0;
            }
            else if (value.ToString() == Resources.WperG)
            {
                return 1;
            }
            else
            {
                return 0;
            }

        }
        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {

            if ((int)value == 0)
            {
                return Resources.mW;
            }
            else if ((int)value == 1)
            {
                return Resources.WperG;
            }
            else
            {
                return Resources.mW;
            }

        }
    }
}
