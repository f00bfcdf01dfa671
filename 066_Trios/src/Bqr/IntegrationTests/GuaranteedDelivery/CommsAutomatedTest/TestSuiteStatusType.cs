/*
 * Stages a test suite reports: a run started, a run ended, or a delay.
 */
namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    public enum TestSuiteStatusType
    {
        RunStarted,
        RunEnded,
        RunDelay
    }
}
