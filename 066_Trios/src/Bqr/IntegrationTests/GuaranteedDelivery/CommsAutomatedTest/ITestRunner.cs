/*
 * Runs one communications test that sends the given bytes under a millisecond timeout and a
 * cancellation token, yielding a TestRunResult.
 */
using System.Threading;
using System.Threading.Tasks;

using Immutable2;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    internal interface ITestRunner
    {
        ValueTask<TestRunResult> RunTestAsync(
            IImmutableList<byte> bytesToSend, 
            int sendTimeoutMS, 
            CancellationToken cancellationToken);
    }
}
