/*
 * Declares the instrument's limits as read-only floats that can raise change notifications and be
 * disposed; the units and how the values are filled are left to implementations.
 */
using System;
using System.ComponentModel;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// The instrument's temperature, pressure and flow limits.
    /// </summary>
    public interface IMercuryInstrumentLimits : INotifyPropertyChanged, IDisposable
    {
        float MaxTemperature { get; }

        float MaxServiceTemperature { get; }

        float MinTemperature { get; }

        float MaxPressure { get; }

        float MinPressure { get; }

        float MaxFlow { get; }

        float MinFlow { get; }
    }
}
