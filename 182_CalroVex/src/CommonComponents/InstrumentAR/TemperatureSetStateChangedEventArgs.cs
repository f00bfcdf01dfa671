using System;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Defines the arguments supplied by the Temperature System State Change event.
    /// </summary>
    public class TemperatureSetStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the TemperatureSetStateChangedEventArgs class.
        /// </summary>
        /// <param name="state">The Temperature Set State</param>
        /// <param name="setTemperature">the set temperature</param>
        /// <param name="temperatureTolerance">the temperature tolerance</param>
        public TemperatureSetStateChangedEventArgs(TemperatureSetState state, double setTemperature, double temperatureTolerance)
        {
            // The values are captured when the event is raised. Handlers receive them as they were
            // at that moment.
            State = state;
            SetTemperature = setTemperature;
            Tolerance = temperatureTolerance;
        }

        /// <summary>
        /// Gets or sets the new Temperature System State.
        /// </summary>
        public TemperatureSetState State { get; set; }

        /// <summary>
        /// Gets or sets the set Temperature.
        /// </summary>
        public double SetTemperature { get; set; }

        /// <summary>
        /// Gets or sets the temperature tolerance.
        /// </summary>
        public double Tolerance { get; set; }
        
    }
}
