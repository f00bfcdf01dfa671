/*
 * Read-only set of suite statistics built in one constructor call by
 * TestSuiteSummaryTracker.CalculateSummary; as filled there, -1 marks an average or percentage
 * that had no data.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    public sealed class TestSuiteSummary
    {
        public TestSuiteSummary(
            int runCountTarget,
            int runCountActual,
            int exceptionCount,
            int successCount,
            int failureCount,
            double successPercent,
            double failurePercent,
            double throughputAverageBytePerS,
            double throughputLowestBytePerS,
            double throughputHighestBytePerS,
            long bytesTransmittedTotal,
            double bytesTransmittedAverage,
            int bytesTransmittedSmallest,
            int bytesTransmittedLargest,
            long elapsedTimeTotalMS,
            double elapsedTimeAverageMS,
            int elapsedTimeMinMS,
            int elapsedTimeMaxMS)
        {
            RunCountTarget = runCountTarget;
            RunCountActual = runCountActual;

            ExceptionCount = exceptionCount;

            SuccessCount = successCount;
            FailureCount = failureCount;
            SuccessPercent = successPercent;
            FailurePercent = failurePercent;

            ThroughputAverageBytePerS = throughputAverageBytePerS;
            ThroughputLowestBytePerS = throughputLowestBytePerS;
            ThroughputHighestBytePerS = throughputHighestBytePerS;

            BytesTransmittedTotal = bytesTransmittedTotal;
            BytesTransmittedAverage = bytesTransmittedAverage;
            BytesTransmittedSmallest = bytesTransmittedSmallest;
            BytesTransmittedLargest = bytesTransmittedLargest;

            ElapsedTimeTotalMS = elapsedTimeTotalMS;
            ElapsedTimeAverageMS = elapsedTimeAverageMS;
            ElapsedTimeMinMS = elapsedTimeMinMS;
            ElapsedTimeMaxMS = elapsedTimeMaxMS;
        }

        /// <summary>
        /// Set to -1 by CalculateSummary.
        /// </summary>
        public int RunCountTarget { get; }

        /// <summary>
        /// Runs that ended without an exception; exception runs are counted only in ExceptionCount.
        /// </summary>
        public int RunCountActual { get; }

        public int ExceptionCount { get; }

        public int SuccessCount { get; }

        public int FailureCount { get; }

        /// <summary>
        /// Share of RunCountActual with an Ok response, e.g. 6 of 8 gives 75.
        /// </summary>
        public double SuccessPercent { get; }

        public double FailurePercent { get; }

        /// <summary>
        /// Total bytes times 1000 over total elapsed milliseconds across counted runs, not the mean
        /// of per-run rates.
        /// </summary>
        public double ThroughputAverageBytePerS { get; }

        /// <summary>
        /// Stays double.MaxValue, and ThroughputHighestBytePerS stays double.MinValue, when no
        /// counted run had an elapsed time above zero.
        /// </summary>
        public double ThroughputLowestBytePerS { get; }

        public double ThroughputHighestBytePerS { get; }

        /// <summary>
        /// Byte figures come from TestRunResult.TotalByteCount, which is the sent byte count.
        /// </summary>
        public long BytesTransmittedTotal { get; }

        public double BytesTransmittedAverage { get; }

        /// <summary>
        /// Stays int.MaxValue, and BytesTransmittedLargest stays int.MinValue, when no run was
        /// counted; ElapsedTimeMinMS and ElapsedTimeMaxMS behave the same way.
        /// </summary>
        public int BytesTransmittedSmallest { get; }

        public int BytesTransmittedLargest { get; }

        public long ElapsedTimeTotalMS { get; }

        public double ElapsedTimeAverageMS { get; }

        public int ElapsedTimeMinMS { get; }

        public int ElapsedTimeMaxMS { get; }
    }
}
