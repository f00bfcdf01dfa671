using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>Event data for the start of a ramp</summary>
    public class RampStartedEventArgs : EventArgs
    {
        /// <summary>The amount of time the instrument had been running when the ramp started</summary>
        public double RunTimeAtStart { get; set; }
    }
}
