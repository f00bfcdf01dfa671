/*
 * Collects TestRunResults from the suite runner and reduces them to a TestSuiteSummary. A one-slot
 * semaphore serialises access to an immutable list: Update swaps in a new list with the result
 * appended, and CalculateSummary only copies the list reference under the semaphore, then makes a
 * single pass over that snapshot while further updates go on. Runs with an exception are counted
 * and skipped; every other run adds to the success, failure, timing and byte figures.
 */
using System.Threading;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    internal sealed class TestSuiteSummaryTracker : ITestSuiteSummaryTracker
    {
        private IImmutableList<TestRunResult> _testRunResults;
        /// <summary>
        /// Created with one free slot and a maximum of one, so it acts as a mutex around
        /// _testRunResults.
        /// </summary>
        private Semaphore _semaphore;
        public TestSuiteSummaryTracker()
        {
            _testRunResults = Immutable2.ImmutableList<TestRunResult>.Empty;
            _semaphore = new Semaphore(1, 1);
        }

        public void Update(TestRunResult testRunResult)
        {
            _semaphore.WaitOne();
            try
            {
                _testRunResults = _testRunResults.Add(testRunResult);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public TestSuiteSummary CalculateSummary()
        {
            IImmutableList<TestRunResult> copyTestRunResults;

            // Start values are extremes that any real value replaces on the first comparison; they
            // are returned as they stand when nothing replaced them.
            double throughputLowestBytePerS = double.MaxValue;
            double throughputHighestBytePerS = double.MinValue;

            long bytesTransmittedTotal = 0;

            var elapsedTimeMinMS = int.MaxValue;
            var elapsedTimeMaxMS = int.MinValue;
            long elapsedTimeTotalMS = 0;

            int bytesTransmittedLargest = int.MinValue;
            int bytesTransmittedSmallest = int.MaxValue;

            int exceptionCount = 0;
            int successCount = 0;
            int failureCount = 0;
            // copy the collection and do the heavy-lifting from there
            _semaphore.WaitOne();
            try
            {
                copyTestRunResults = _testRunResults;
            }
            finally
            {
                _semaphore.Release();
            }

            foreach (var item in copyTestRunResults)
            {
                if (item.ExceptionThrown is not null)
                {
                    exceptionCount++;
                    continue;

                }

                // Each counted run lands in exactly one of success or failure, by Response.Ok.
                successCount += item.Response.Ok ? 1 : 0;
                failureCount += item.Response.Ok ? 0 : 1;

                var elapsedTimeMS = item.ElapsedTimeMS;
                elapsedTimeTotalMS += elapsedTimeMS;

                elapsedTimeMinMS = elapsedTimeMS < elapsedTimeMinMS
                    ? elapsedTimeMS
                    : elapsedTimeMinMS;

                elapsedTimeMaxMS = elapsedTimeMS > elapsedTimeMaxMS
                    ? elapsedTimeMS
                    : elapsedTimeMaxMS;

                // A zero-length run is left out of the lowest and highest throughput to avoid a
                // division by zero, but still adds to the byte and time totals; e.g. 1000 bytes in
                // 250 ms gives 4000 B/s.
                if (elapsedTimeMS > 0)
                {
                    var throughputBytePerS = (item.TotalByteCount * 1000.0) / elapsedTimeMS;

                    throughputLowestBytePerS = throughputBytePerS < throughputLowestBytePerS
                        ? throughputBytePerS
                        : throughputLowestBytePerS;

                    throughputHighestBytePerS = throughputBytePerS > throughputHighestBytePerS
                        ? throughputBytePerS
                        : throughputHighestBytePerS;
                }

                var bytesTransmitted = item.TotalByteCount;
                bytesTransmittedTotal += bytesTransmitted;

                bytesTransmittedSmallest = bytesTransmitted < bytesTransmittedSmallest
                    ? bytesTransmitted
                    : bytesTransmittedSmallest;

                bytesTransmittedLargest = bytesTransmitted > bytesTransmittedLargest
                    ? bytesTransmitted
                    : bytesTransmittedLargest;
            }

            // Runs with an exception are removed from the count used for every average and
            // percentage; e.g. 10 results with 2 exceptions, 6 Ok and 2 not Ok give 8, so 75 and
            // 25 percent.
            var resultCount = copyTestRunResults.Count;
            resultCount -= exceptionCount;

            var successPercent = resultCount == 0
                ? -1
                : (successCount * 100.0) / resultCount;
            var failurePercent = resultCount == 0
                ? -1
                : (failureCount * 100.0) / resultCount;
            var bytesTransmittedAverage = resultCount == 0
                ? -1
                : bytesTransmittedTotal / (double)resultCount;
            var elapsedTimeAverageMS = resultCount == 0
                ? -1
                : elapsedTimeTotalMS / (double)resultCount;
            // Total bytes over total time: runs of 1000 bytes in 250 ms and 600 bytes in 100 ms
            // give 1600 * 1000 / 350, about 4571 B/s, not the 5000 mean of their 4000 and 6000
            // rates.
            var throughputAverageBytePerS = elapsedTimeTotalMS == 0
                ? -1
                : bytesTransmittedTotal * 1000.0 / elapsedTimeTotalMS;

            // runCountTarget is always -1 here, and runCountActual excludes exception runs.
            var result = new TestSuiteSummary(
                runCountTarget: -1,
                runCountActual: resultCount,
                exceptionCount,
                successCount: successCount,
                failureCount: failureCount,
                successPercent: successPercent,
                failurePercent: failurePercent,
                throughputAverageBytePerS: throughputAverageBytePerS,
                throughputLowestBytePerS: throughputLowestBytePerS,
                throughputHighestBytePerS: throughputHighestBytePerS,
                bytesTransmittedTotal: bytesTransmittedTotal,
                bytesTransmittedAverage: bytesTransmittedAverage,
                bytesTransmittedSmallest: bytesTransmittedSmallest,
                bytesTransmittedLargest: bytesTransmittedLargest,
                elapsedTimeTotalMS: elapsedTimeTotalMS,
                elapsedTimeAverageMS: elapsedTimeAverageMS,
                elapsedTimeMinMS: elapsedTimeMinMS,
                elapsedTimeMaxMS: elapsedTimeMaxMS);
            return result;
        }
    }
}
