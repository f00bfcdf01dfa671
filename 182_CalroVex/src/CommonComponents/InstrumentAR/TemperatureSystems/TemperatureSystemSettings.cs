/*
 * Mutable holder pairing a TemperatureSystem with its offset, span and compensation values. The
 * constructor stores the four arguments as given, with no range checks, and every property can be
 * reassigned later.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR.TemperatureSystems
{
    public class TemperatureSystemSettings
    {
        public TemperatureSystemSettings(TemperatureSystem temperatureSystem, double offset, double span,
            double compensation)
        {
            TemperatureSystem = temperatureSystem;
            Offset = offset;
            Span = span;
            Compensation = compensation;
        }

        public TemperatureSystem TemperatureSystem { get; set; }
        public double Offset { get; set; }
        public double Span { get; set; }
        public double Compensation { get; set; }
    }
}
