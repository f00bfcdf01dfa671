/*
 * Defines the stages of a temperature set operation and a monitor that reports the current stage,
 * set temperature and tolerance, raising an event on stage changes.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
    public enum TemperatureSetState
    {
        Idle,
        SettingTemperature,
        WaitingForTemperature,
        InTolerance,
        WaitingForSoakTime,
        /// <summary>
        /// Equilibrated and IsSetting share the values of InTolerance and SettingTemperature, so a
        /// switch cannot list both names of a pair.
        /// </summary>
        Equilibrated = InTolerance,
        IsSetting = SettingTemperature,
        Failed,
        Unknown,
    }

    public interface IArTemperatureControlMonitor
    {
        event EventHandler<TemperatureSetStateChangedEventArgs> TemperatureSetStateChanged;

        double CurrentSetTemperature { get; }
        double CurrentTemperatureTolerance { get; }
        TemperatureSetState TemperatureSetState { get; }
    }
}
