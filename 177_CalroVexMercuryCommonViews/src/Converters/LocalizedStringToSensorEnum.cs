/*
 * Translates a sensor location enum into localized display text and back, for use in a WPF
 * binding. Convert turns Sample or Reference into its resource string, and ConvertBack expects the
 * selected ComboBoxItem and matches its content text against the same resource strings.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
    class LocalizedStringToSensorEnum : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is MercurySensorLocation)
            {
                MercurySensorLocation si = (MercurySensorLocation)value;

                if (si == MercurySensorLocation.Sample)
                {
                    return Resources.Sample;
                }
                else if (si == MercurySensorLocation.Reference)
                {
                    return Resources.Reference;
                }

            }
            // Null, non-enum values and any other location pass through unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ComboBoxItem enumValue = value as ComboBoxItem;

            if (enumValue != null)
            {
                String strEnum = enumValue.Content.ToString();

                // The match is exact, case-sensitive string equality, so the item text must equal
                // the resource text.
                if (strEnum == Resources.Sample)
                {
                    return MercurySensorLocation.Sample;
                }
                else if (strEnum == Resources.Reference)
                {
                    return MercurySensorLocation.Reference;
                }
            }

            return value;
        }
    }
}
