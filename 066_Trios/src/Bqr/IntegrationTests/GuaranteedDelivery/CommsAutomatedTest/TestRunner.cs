/*
 * Runs one timed send through the guaranteed-delivery protocol and packs the outcome into a
 * TestRunResult. TestRunnerFactory builds one runner per run with a shared protocol and time
 * provider, and TestSuiteRunner awaits the ValueTask that RunTestAsync returns. Time is read from
 * the time provider just before the send and again in a finally block once it ends, so a send that
 * throws still has a measured duration.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    internal sealed class TestRunner : ITestRunner
    {
        private readonly IGuaranteedDeliveryProtocol _guaranteedDeliveryProtocol;
        private readonly ITimeProvider _timeProvider;

        public TestRunner(
            IGuaranteedDeliveryProtocol guaranteedDeliveryProtocol,
            ITimeProvider timeProvider)
        {
            _guaranteedDeliveryProtocol = guaranteedDeliveryProtocol.ThrowIfNull(nameof(guaranteedDeliveryProtocol));
            _timeProvider = timeProvider.ThrowIfNull(nameof(timeProvider));
        }

        public ValueTask<TestRunResult> RunTestAsync(
            Immutable2.IImmutableList<byte> bytesToSend,
            int sendTimeoutMS,
            CancellationToken cancellationToken)
        {
            // The send runs inside Task.Run; an exception from SendAsync is caught and stored in
            // the result, so it does not surface from the returned task.
            var testStatusResultValueTask = Task.Run(async () =>
            {
                var endTime = 0L;
                var startTime = _timeProvider.MilliSeconds;
                Exception testStatusResultTaskException = null;

                // testStatusResultTaskException2 holds the protocol response and stays null when
                // SendAsync throws.
                GuaranteedDeliveryProtocolSendResponse testStatusResultTaskException2 = null;
                try
                {
                    testStatusResultTaskException2 = await _guaranteedDeliveryProtocol.SendAsync(
                        bytesToSend,
                        sendTimeoutMS,
                        cancellationToken);
                }
                catch (Exception ex)
                {
                    testStatusResultTaskException = ex;
                }
                finally
                {
                    endTime = _timeProvider.MilliSeconds;
                }

                // Received bytes count only for a non-null response whose Ok is true, e.g. an Ok
                // response with 64 data items gives 64; anything else gives 0.
                var receivedByteCount = testStatusResultTaskException2 is not null
                    && testStatusResultTaskException2.Ok
                        ? testStatusResultTaskException2.Data!.Count
                        : 0;
                return new TestRunResult(
                    testStatusResultTaskException2,
                    testStatusResultTaskException,
                    startTime,
                    endTime,
                    bytesToSend.Count,
                    receivedByteCount);
            });
            
            return new ValueTask<TestRunResult>(testStatusResultValueTask);
        }
    }
}
