/*
 * Turns a ProbeTypeEnum value into the matching localized display string from the Resources
 * properties class. A null value or an unlisted member gives an empty string. The converter only
 * works in one direction.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.TmaViews.Converters
{
    internal class ProbeTypeEnumToLocalizedString : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Unboxing throws InvalidCastException if value is boxed as a type other than
                // ProbeTypeEnum or its underlying integer type.
                switch ((ProbeTypeEnum)value)
                {
                    // Undefined shows the None text. ProbeTypeNoneToStringUnknown shows Unknown
                    // for the same value.
                    case ProbeTypeEnum.Undefined:
                        return Resources.None;
                    case ProbeTypeEnum.Expansion:
                        return Resources.Expansion;
                    case ProbeTypeEnum.Penetration:
                        return Resources.Penetration;
                    case ProbeTypeEnum.Macroexpansion:
                        return Resources.Macroexpansion;
                    case ProbeTypeEnum.Hemispherical:
                        return Resources.Hemispherical;
                    case ProbeTypeEnum.Flexural:
                        return Resources.Flexural;
                    case ProbeTypeEnum.Volumetric:
                        return Resources.Volumetric;
                    case ProbeTypeEnum.ParallelPlateRheometer:
                        return Resources.ParallelPlateRheometer;
                    // Tension probes are labeled with the FilmORFiber text, not a Tension string.
                    case ProbeTypeEnum.Tension:
                        return Resources.FilmORFiber;
                }
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No text is parsed back into a ProbeTypeEnum, so this always returns null.
            return null;
        }
    }
}
