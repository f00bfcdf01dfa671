/*
 * Shows a MercurySourceTwoGasType as its full name from ThermalResources, e.g. Helium as the
 * Helium resource, for one-way display. It switches over the same members as
 * GasTypeToAbbreviationString but picks full-name resources, keeping CO2 and CO short. An enum
 * value with no case comes back as its integer, any other input unchanged, and ConvertBack returns
 * null.
 */
using System;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViews.Converters
{
    internal class GasTypeToString : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Null and non-enum inputs skip the switch and reach the final return unchanged.
            if (value is MercurySourceTwoGasType)
            {
                switch ((MercurySourceTwoGasType)value)
                {
                    case MercurySourceTwoGasType.Air:
                        return ThermalResources.Properties.Resources.Air;

                    case MercurySourceTwoGasType.Argon:
                        return ThermalResources.Properties.Resources.Argon;

                    case MercurySourceTwoGasType.Helium:
                        return ThermalResources.Properties.Resources.Helium;

                    case MercurySourceTwoGasType.Nitrogen:
                        return ThermalResources.Properties.Resources.Nitrogen;

                    case MercurySourceTwoGasType.None:
                        return ThermalResources.Properties.Resources.None;

                    case MercurySourceTwoGasType.OutsidePurge:
                        return ThermalResources.Properties.Resources.OutsidePurge;

                    case MercurySourceTwoGasType.Oxygen:
                        return ThermalResources.Properties.Resources.Oxygen;

                    case MercurySourceTwoGasType.Unset:
                        return ThermalResources.Properties.Resources.Unset;

                    case MercurySourceTwoGasType.Unknown:
                        return ThermalResources.Properties.Resources.Unknown;

                    case MercurySourceTwoGasType.Carbon_Dioxide:
                        return ThermalResources.Properties.Resources.CO2;

                    case MercurySourceTwoGasType.Carbon_Monoxide:
                        return ThermalResources.Properties.Resources.CO;

                    // Forming_Gas maps to FormingGas here, where the abbreviation converter uses
                    // the shorter Forming resource.
                    case MercurySourceTwoGasType.Forming_Gas:
                        return ThermalResources.Properties.Resources.FormingGas;
                }
            }
            // Only an enum value with no matching case is still an enum here; it is unboxed to
            // int, so a value cast from 42 is returned as the number 42 rather than as the enum.
            return value is MercurySourceTwoGasType ? (int)value : value;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // With null returned, a two-way binding would push null back to the source.
            return null;
        }
    }
}
