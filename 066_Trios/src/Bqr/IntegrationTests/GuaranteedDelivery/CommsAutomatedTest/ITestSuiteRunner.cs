/*
 * Starts a test suite bounded by minimum and maximum byte counts and send delays, a run limit or
 * forever mode, and a timeout. It reports progress through StatusUpdated and returns a summary.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    internal interface ITestSuiteRunner
    {
        event EventHandler<ITestSuiteStatus> StatusUpdated;

        ValueTask<TestSuiteSummary> StartTestingAsync(
            int minBytesToSend,
            int maxBytesToSend,
            int minDelayBetweenSendMS,
            int mmxDelayBetweenSendMS,
            bool runForever,
            int maxNumberOfRuns,
            int timeoutMS,
            CancellationToken cancellationToken);

        ValueTask<bool> StopTestingAsync();
    }
}
