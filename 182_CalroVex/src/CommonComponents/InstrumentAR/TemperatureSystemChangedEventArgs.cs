using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Defines the arguments supplied by the Temperature System Changed event.
    /// </summary>
    public class TemperatureSystemChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the TemperatureSystemChangedEventArgs class.
        /// </summary>
        /// <param name="temperatureSystem">The Temperature System</param>
        public TemperatureSystemChangedEventArgs(TemperatureSystem temperatureSystem)
        {
           // The value may be null; it is stored as given.
           TemperatureSystem = temperatureSystem;            
        }

        /// <summary>
        /// Gets or sets the new Temperature System.
        /// </summary>
        public TemperatureSystem TemperatureSystem { get; set;}
    }
}
