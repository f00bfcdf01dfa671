using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    /// <summary>
    /// Wraps the system clock behind ITimeProvider so callers can substitute a fixed time.
    /// </summary>
    public class TimeProvider : ITimeProvider
    {
        public DateTime Now => DateTime.Now;

        public DateTime UtcNow => DateTime.UtcNow;

        /// <summary>
        /// Ticks are 100 ns units, so dividing by TicksPerMillisecond gives milliseconds; for
        /// example, 10,000 ticks give 1.
        /// </summary>
        public long MilliSeconds => DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
    }
}
