namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    /// <summary>
    /// Base of the statuses a test suite run reports: the kind of status.
    /// </summary>
    public abstract class BaseTestSuiteStatus : ITestSuiteStatus
    {
        protected BaseTestSuiteStatus(TestSuiteStatusType statusType)
        {
            StatusType = statusType;
        }

        public TestSuiteStatusType StatusType { get; }
    }
}
