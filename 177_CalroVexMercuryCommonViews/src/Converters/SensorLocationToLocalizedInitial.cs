/*
 * Converts a sensor location to its localized one-letter initial and converts that initial back.
 * Sample and Reference get their letters, while other locations and other types pass through
 * unchanged.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
    class SensorLocationToLocalizedInitial : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is MercurySensorLocation)
            {
                MercurySensorLocation loc = (MercurySensorLocation)value;

                return loc switch
                {
                    MercurySensorLocation.Sample => Resources.S,
                    MercurySensorLocation.Reference => Resources.R,
                    _ => value
                };
            }
            // Non-location input, including null, is returned as it is.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and non-string values give null instead of a location.
            if (value is string == false)
            {
                return null;
            }

            string? textValue = value as string;

            // Only the R initial maps to Reference. Any other text, including an empty string,
            // gives Sample.
            return textValue == Resources.R ? MercurySensorLocation.Reference : MercurySensorLocation.Sample;
        }
    }
}
