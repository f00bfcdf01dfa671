/*
 * Adapts the static Times values and the system clock to ITimeProvider, so callers can depend on
 * the interface and use another clock in its place.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Facades
{
    public class TimeProvider : ITimeProvider
    {
        public int GetTimeoutMilliSeconds => Times.Milliseconds.TimeoutInMilliSeconds;

        public int GetDelayMilliSeconds => Times.Milliseconds.DelayInMilliSeconds;

        public int GetDelayMicroSeconds => Times.Microseconds.DelayInMicroSeconds;

        public DateTime Now => DateTime.Now;

        public DateTime UtcNow => DateTime.UtcNow;

        /// <summary>
        /// Reads the same stopwatch counter that TimeoutHelper uses for its deadlines.
        /// </summary>
        public long MilliSeconds => Times.Stopwatch.CurrentMilliSeconds;
    }
}
