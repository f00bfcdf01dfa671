/*
 * Builds TestRunner instances for the suite runner. Create returns a new runner on every call, and
 * all of them share the protocol and time provider given to this factory's constructor, which
 * passes each through ThrowIfNull before storing it.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    internal sealed class TestRunnerFactory : ITestRunnerFactory
    {
        private IGuaranteedDeliveryProtocol _guaranteedDeliveryProtocol;
        private ITimeProvider _timeProvider;

        public TestRunnerFactory(
            IGuaranteedDeliveryProtocol guaranteedDeliveryProtocol, ITimeProvider timeProvider)
        {
            _guaranteedDeliveryProtocol = guaranteedDeliveryProtocol.ThrowIfNull(nameof(guaranteedDeliveryProtocol));
            _timeProvider = timeProvider.ThrowIfNull(nameof(timeProvider));
        }

        public TestRunner Create()
        {
            return new TestRunner(_guaranteedDeliveryProtocol, _timeProvider);
        }
    }
}
