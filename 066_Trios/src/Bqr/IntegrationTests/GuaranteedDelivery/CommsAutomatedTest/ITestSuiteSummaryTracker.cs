/*
 * Gathers each TestRunResult through Update, then computes a suite summary from them.
 */
namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    public interface ITestSuiteSummaryTracker
    {
        void Update(TestRunResult testRunResult);

        TestSuiteSummary CalculateSummary();
    }
}
