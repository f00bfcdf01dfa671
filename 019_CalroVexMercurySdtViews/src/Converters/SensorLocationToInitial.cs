/*
 * Converts sensor locations A and B to their localized initials for display and turns edited text
 * back into a location.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercurySdtViews.Converters;

internal class SensorLocationToInitial : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is MercurySensorLocation sensorLocation)
        {
            switch (sensorLocation)
            {
                case MercurySensorLocation.A:
                    return Resources.A;
                case MercurySensorLocation.B:
                    return Resources.B;
            }
        }

        // Values other than locations A and B, including objects of other types, pass through
        // unchanged.
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is string temp)
        {
            // Only the exact B initial maps to B; every other string, including empty text,
            // becomes A, while non-string input yields null.
            return temp == Resources.B ? MercurySensorLocation.B : MercurySensorLocation.A;
        }

        return null;
    }
}
