/*
 * Drives a suite of timed sends: StartTestingAsync checks its arguments, then on a pool thread
 * repeats runs, each one building a TestRunner, choosing a random payload size and pause, raising
 * a delay status, sleeping, raising a started status, awaiting the send, adding the result to the
 * summary tracker and raising an ended status. The loop ends at the run limit, when
 * StopTestingAsync clears the keep-running flag, when a later StartTestingAsync call bumps the
 * suite generation, or when the token is cancelled; the suite then returns the tracker's summary.
 * _lock guards the flag, the generation and the current run task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    internal class TestSuiteRunner : ITestSuiteRunner
    {
        /// <summary>
        /// Read and written only through GetKeepRunning and SetKeepRunning, which also take _lock.
        /// </summary>
        private volatile bool _keepRunning;
        private readonly ITestRunnerFactory _testRunnerFactory;
        private readonly ITimeProvider _timeProvider;
        private readonly ITestSuiteSummaryTracker _testSuiteSummaryTracker;
        private readonly Random _random;
        /// <summary>
        /// Task of the run in progress, assigned under _lock before it is awaited.
        /// </summary>
        private ValueTask<TestRunResult> _testRunnerTask;
        private readonly object _lock;
        /// <summary>
        /// Raised by one for each StartTestingAsync suite; a suite's loop stops once this value no
        /// longer matches the one it took, so starting a new suite ends the older one at its next
        /// loop check.
        /// </summary>
        private int _suiteGeneration;

        public event EventHandler<ITestSuiteStatus> StatusUpdated;

        public TestSuiteRunner(
            ITestRunnerFactory testRunnerFactory,
            ITimeProvider timeProvider,
            ITestSuiteSummaryTracker testSuiteSummaryTracker,
            Random random)
        {
            _testRunnerFactory = testRunnerFactory.ThrowIfNull(nameof(testRunnerFactory));
            _timeProvider = timeProvider.ThrowIfNull(nameof(timeProvider));
            _testSuiteSummaryTracker = testSuiteSummaryTracker.ThrowIfNull(nameof(testSuiteSummaryTracker));
            _random = random.ThrowIfNull(nameof(random));

            _lock = new object();
        }

        public ValueTask<TestSuiteSummary> StartTestingAsync(
            int minBytesToSend,
            int maxBytesToSend,
            int minDelayBetweenSendMS,
            int maxDelayBetweenSendMS,
            bool runForever,
            int maxNumberOfRuns,
            int timeoutMS,
            CancellationToken cancellationToken)
        {
            // Zero is allowed for every count and delay here, so maxNumberOfRuns 0 without
            // runForever runs nothing and only returns the summary; the timeout must be at least 1
            // ms.
            minBytesToSend.ThrowIfLessThan(0, nameof(minBytesToSend));
            maxBytesToSend.ThrowIfLessThan(0, nameof(maxBytesToSend));
            minDelayBetweenSendMS.ThrowIfLessThan(0, nameof(minDelayBetweenSendMS));
            maxDelayBetweenSendMS.ThrowIfLessThan(0, nameof(maxDelayBetweenSendMS));
            maxNumberOfRuns.ThrowIfLessThan(0, nameof(maxNumberOfRuns));
            timeoutMS.ThrowIfLessThan(1, nameof(timeoutMS));

            if (minBytesToSend > maxBytesToSend)
            {
                throw new ArgumentOutOfRangeException(
                    $"{nameof(minBytesToSend)} ({minBytesToSend}) cannot be greater than {nameof(maxBytesToSend)} ({maxBytesToSend})");
            }

            if (minDelayBetweenSendMS > maxDelayBetweenSendMS)
            {
                throw new ArgumentOutOfRangeException(
                    $"{nameof(minDelayBetweenSendMS)} ({minDelayBetweenSendMS}) cannot be greater than {nameof(maxDelayBetweenSendMS)} ({maxDelayBetweenSendMS})");
            }

            return new ValueTask<TestSuiteSummary>(Task.Run(async () =>
            {
                // With runForever the loop is bounded only by int.MaxValue, by a call to
                // StopTestingAsync and by the cancellation token.
                var maxRuns = runForever ? int.MaxValue : maxNumberOfRuns;

                int suiteGeneration;
                lock (_lock)
                {
                    SetKeepRunning(true);
                    suiteGeneration = ++_suiteGeneration;
                }

                // All stop conditions are checked only here, between runs, so a stop, a newer
                // suite or cancellation lets the run in progress, its delay included, finish
                // first.
                for (var runNumber = 1;
                     runNumber <= maxRuns && GetKeepRunning() && IsCurrentSuite(suiteGeneration) && !cancellationToken.IsCancellationRequested;
                     runNumber++)
                {
                    var runRecorded = false;
                    try
                    {
                        var testRunner = _testRunnerFactory.Create();

                        var bytesToSendCount = GetRandomInt(_random, minBytesToSend, maxBytesToSend);
                        // Run 1 starts at once; later runs wait a random time between the two
                        // delay bounds.
                        var nextSendDelay = runNumber == 1
                            ? 0
                            : GetRandomInt(_random, minDelayBetweenSendMS, maxDelayBetweenSendMS);

                        var bytesToSend = DcrTestHelper.TextToBytes(
                            DcrTestHelper.GenerateTestData(bytesToSendCount));

                        RaiseDelayStatus(
                            this,
                            StatusUpdated,
                            runNumber,
                            nextSendDelay);

                        if (nextSendDelay > 0)
                        {
                            // Thread.Sleep blocks this pool thread and does not watch the
                            // cancellation token.
                            Thread.Sleep(nextSendDelay);
                        }

                        RaiseRunStartedStatus(
                            this,
                            StatusUpdated,
                            runNumber,
                            _timeProvider.Now);

                        lock (_lock)
                        {
                            _testRunnerTask = testRunner.RunTestAsync(
                                bytesToSend,
                                timeoutMS,
                                cancellationToken);
                        }

                        var testRunResult = await _testRunnerTask;

                        _testSuiteSummaryTracker.Update(testRunResult);
                        // Set right after the result is stored, so that an exception from the
                        // ended-status handlers does not add a second, exception result for the
                        // same run.
                        runRecorded = true;

                        RaiseRunEndedStatus(
                            this,
                            StatusUpdated,
                            runNumber,
                            testRunResult);
                    }
                    catch (Exception ex)
                    {
                        // Any failure outside the send itself before the result is recorded,
                        // including a status handler that throws, is recorded as an exception run
                        // and the loop goes on to the next run.
                        if (!runRecorded)
                        {
                            _testSuiteSummaryTracker.Update(new TestRunResult(ex));
                        }
                    }
                }

                // This method never clears the tracker, so the summary covers every result added
                // to it, including those from earlier suites that used the same tracker.
                var testSuiteSummary = _testSuiteSummaryTracker.CalculateSummary();
                return testSuiteSummary;
            }));
        }

        private bool GetKeepRunning()
        {
            lock (_lock)
            {
                return _keepRunning;
            }
        }

        private void SetKeepRunning(bool value)
        {
            lock (_lock)
            {
                _keepRunning = value;
            }
        }

        private bool IsCurrentSuite(int suiteGeneration)
        {
            lock (_lock)
            {
                return _suiteGeneration == suiteGeneration;
            }
        }

        /// <summary>
        /// Each Raise method builds one status object and invokes the event synchronously on the
        /// caller's thread; with no subscribers the null-conditional call does nothing.
        /// </summary>
        public static void RaiseDelayStatus(
            ITestSuiteRunner testSuiteRunner,
            EventHandler<ITestSuiteStatus> statusUpdatedEvent,
            int runNumber,
            int runDelayMS)
        {
            ITestSuiteStatus status = new TestSuiteRunDelayStatus(runNumber, runDelayMS);
            statusUpdatedEvent?.Invoke(testSuiteRunner, status);
        }

        public static void RaiseRunStartedStatus(
            ITestSuiteRunner testSuiteRunner,
            EventHandler<ITestSuiteStatus> statusUpdatedEvent,
            int runNumber,
            DateTime startDateTime)
        {
            ITestSuiteStatus status = new TestSuiteRunStartedStatus(runNumber, startDateTime);
            statusUpdatedEvent?.Invoke(testSuiteRunner, status);
        }

        public static void RaiseRunEndedStatus(
            ITestSuiteRunner testSuiteRunner,
            EventHandler<ITestSuiteStatus> statusUpdatedEvent,
            int runNumber,
            TestRunResult testRunResult)
        {
            ITestSuiteStatus status = new TestSuiteRunEndedStatus(runNumber, testRunResult);
            statusUpdatedEvent?.Invoke(testSuiteRunner, status);
        }

        /// <summary>
        /// Random.Next excludes its upper bound, so the result lies in [minValue, maxValue) unless
        /// the two are equal, in which case minValue comes back; e.g. 10 and 20 give 10 to 19, and
        /// 0 and 0 give 0.
        /// </summary>
        public static int GetRandomInt(Random random, int minValue, int maxValue)
        {
            if (minValue == 0)
            {
                return random.Next(maxValue);
            }

            return random.Next(minValue, maxValue);
        }

        /// <summary>
        /// Only clears the keep-running flag and returns true at once; it does not wait for the
        /// loop, which sees the change at its next condition check. SetKeepRunning re-enters _lock,
        /// which Monitor permits.
        /// </summary>
        public ValueTask<bool> StopTestingAsync()
        {
            lock (_lock)
            {
                try
                {
                    SetKeepRunning(false);
                    return new ValueTask<bool>(Task.FromResult(true));
                }
#pragma warning disable CA1031 // Do not catch general exception types
                catch
#pragma warning restore CA1031 // Do not catch general exception types
                {
                    return new ValueTask<bool>(Task.FromResult(false));
                }
            }
        }
    }
}
