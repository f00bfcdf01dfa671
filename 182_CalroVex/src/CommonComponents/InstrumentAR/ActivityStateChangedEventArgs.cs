using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Event to carry state change information
    /// </summary>
    public class ActivityStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries no data; the event itself is the only information.
        /// </summary>
        public ActivityStateChangedEventArgs()
        {
        }
    }
}
