/*
 * Shows a MercurySourceTwoGasType as a short label from ThermalResources, e.g. Argon as the Ar
 * resource and Nitrogen as N2, for one-way display. Each listed enum member picks one resource
 * string, and any other input is passed through unchanged. ConvertBack returns null, so a two-way
 * binding would try to write null back to the source.
 */
using System;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViews.Converters
{
    internal class GasTypeToAbbreviationString : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Null and non-enum inputs skip the switch and are returned as they are.
            if (value is MercurySourceTwoGasType)
            {
                // An enum value with no case here, such as an integer cast to the enum, falls out
                // of the switch and is returned unchanged as the enum value.
                switch ((MercurySourceTwoGasType)value)
                {
                    // Air, None, OutsidePurge, Unset and Unknown use the same resources as
                    // GasTypeToString; the other gases use abbreviation resources.
                    case MercurySourceTwoGasType.Air:
                        return ThermalResources.Properties.Resources.Air;

                    case MercurySourceTwoGasType.Argon:
                        return ThermalResources.Properties.Resources.Ar;

                    case MercurySourceTwoGasType.Helium:
                        return ThermalResources.Properties.Resources.He;

                    case MercurySourceTwoGasType.Nitrogen:
                        return ThermalResources.Properties.Resources.N2;

                    case MercurySourceTwoGasType.None:
                        return ThermalResources.Properties.Resources.None;

                    case MercurySourceTwoGasType.OutsidePurge:
                        return ThermalResources.Properties.Resources.OutsidePurge;

                    case MercurySourceTwoGasType.Oxygen:
                        return ThermalResources.Properties.Resources.O2;

                    case MercurySourceTwoGasType.Unset:
                        return ThermalResources.Properties.Resources.Unset;

                    case MercurySourceTwoGasType.Unknown:
                        return ThermalResources.Properties.Resources.Unknown;

                    case MercurySourceTwoGasType.Carbon_Dioxide:
                        return ThermalResources.Properties.Resources.CO2;

                    case MercurySourceTwoGasType.Carbon_Monoxide:
                        return ThermalResources.Properties.Resources.CO;

                    case MercurySourceTwoGasType.Forming_Gas:
                        return ThermalResources.Properties.Resources.Forming;
                }
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
