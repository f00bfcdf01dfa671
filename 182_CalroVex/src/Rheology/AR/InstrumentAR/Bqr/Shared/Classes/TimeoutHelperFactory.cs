/*
 * Builds TimeoutHelper instances that share the time provider given here. Each CreateNew call
 * starts a new deadline from that moment, and TimeoutHelper checks the timeoutMs value.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    public sealed class TimeoutHelperFactory : ITimeoutHelperFactory
    {
        private readonly ITimeProvider _timeProvider;

        public TimeoutHelperFactory(ITimeProvider timeProvider)
        {
            _timeProvider = timeProvider.ThrowIfNull<ITimeProvider>(nameof(timeProvider));
        }

        public ITimeoutHelper CreateNew(int timeoutMs)
        {
            return new TimeoutHelper(timeoutMs, _timeProvider);
        }
    }
}
