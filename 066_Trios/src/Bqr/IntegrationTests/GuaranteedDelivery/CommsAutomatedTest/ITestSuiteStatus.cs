/*
 * Status payload that exposes its TestSuiteStatusType: run start, run end or delay.
 */
namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    public interface ITestSuiteStatus
    {
        TestSuiteStatusType StatusType { get; }
    }
}
