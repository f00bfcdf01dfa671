/*
 * Factory contract whose Create returns a concrete TestRunner.
 */
namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    internal interface ITestRunnerFactory
    {
        TestRunner Create();
    }
}
