/*
 * Status raised just before a run's send begins, carrying the run number and the time provider's
 * Now at that moment.
 */
using System;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    internal sealed class TestSuiteRunStartedStatus : BaseTestSuiteStatus
    {
        public TestSuiteRunStartedStatus(
            int runNumber,
            DateTime startDateTime)
            : base(TestSuiteStatusType.RunStarted)
        {
            RunNumber = runNumber;
            StartDateTime = startDateTime;
        }

        public int RunNumber { get; }

        public DateTime StartDateTime { get; }
    }
}
