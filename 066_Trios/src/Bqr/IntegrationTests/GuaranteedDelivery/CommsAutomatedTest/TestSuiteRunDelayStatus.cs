/*
 * Status raised before each run's send delay, with the run number and the delay in milliseconds
 * that TestSuiteRunner then sleeps, zero for run 1.
 */
namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    internal class TestSuiteRunDelayStatus : BaseTestSuiteStatus
    {
        public TestSuiteRunDelayStatus(
            int runNumber,
            long delayMS) 
            : base(TestSuiteStatusType.RunDelay)
        {
            RunNumber = runNumber;
            DelayMS = delayMS;
        }

        public int RunNumber { get; }

        public long DelayMS { get; }
    }
}
