/*
 * Clock abstraction that gives local time, UTC time and a millisecond counter.
 */
using System;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces
{
    public interface ITimeProvider
    {
        DateTime Now { get; }

        DateTime UtcNow { get; }

        long MilliSeconds { get; }

    }
}
