/*
 * Status raised after a run's result is recorded in the summary tracker, carrying the run number
 * and that run's TestRunResult.
 */
namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    public sealed class TestSuiteRunEndedStatus : BaseTestSuiteStatus
    {
        public TestSuiteRunEndedStatus(
            int runNumber,
            TestRunResult testRunResult)
            : base(TestSuiteStatusType.RunEnded)
        {
            RunNumber = runNumber;
            TestRunResult = testRunResult;
        }

        public int RunNumber { get; }

        public TestRunResult TestRunResult { get; }
    }
}
