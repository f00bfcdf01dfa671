/*
 * Writes REST queue-status entries into a dictionary supplied by the caller, using the execution
 * service and the test service. PopulateInfoEx always writes its four timing keys. Values stay
 * null when no procedure is running, when the current segment is a paused isothermal one, or when
 * a remaining time is TimeSpan.MaxValue. PopulateRunningExperimentInfo writes whether a current
 * test exists, that test's id, and its position in the queue-filtered test list.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>Queue/status timing helpers for REST queue status output.</summary>
    public static class ThermalRestQueueStatusTiming
    {
        /// <summary>
        /// Fills experiment and per-segment timing keys for <c>GetQueueStatus</c> JSON output.
        /// Keys: RemainingTimeSeconds, RemainingSegmentTimeSeconds, MethodTimeSeconds, CurrentSegment.
        /// </summary>
        public static void PopulateInfoEx(
            MercuryCommonExecutionService.IExecutionService executionService,
            IDictionary<string, object> infoEx)
        {
            // All values start as null, and only the branches below fill them in.
            double? experimentRemainingSeconds = null;
            double? remainingSegmentTimeSeconds = null;
            double? methodTimeSeconds = null;
            string currentSegment = null;

            if (executionService != null
                && executionService.ProcedureRunStatus == MercuryProcedureRunStatus.Running
                && executionService.CurrentTest?.Procedure != null)
            {
                IProcedure procedure = executionService.CurrentTest.Procedure;
                if (procedure.StartTime != DateTime.MinValue)
                    methodTimeSeconds = Math.Max(0, (DateTime.Now - procedure.StartTime).TotalSeconds);

                ISegment seg = executionService.CurrentSegment;
                currentSegment = seg?.ToString();

                // Counts as paused only when the segment is both IPausableSegment and of
                // Isothermal type. In that case both remaining times stay null, while method time
                // and the current segment are still reported.
                bool isPaused = seg is IPausableSegment pausable
                    && seg.Type == MercuryCommonTestService.Enums.SegmentType.Isothermal
                    && pausable.IsPaused;

                if (!isPaused)
                {
                    TimeSpan procedureRemaining = procedure.RemainingTime;
                    // TimeSpan.MaxValue is reported as null rather than as a number. Negative
                    // spans are clamped, so -3 s becomes 0.
                    experimentRemainingSeconds = procedureRemaining == TimeSpan.MaxValue
                        ? (double?)null
                        : Math.Max(0, procedureRemaining.TotalSeconds);

                    // With no current segment, the first segment's remaining time is used, or zero
                    // when the segment list is null or empty.
                    TimeSpan segRemaining = seg?.RemainingTime
                        ?? (procedure.Segments != null && procedure.Segments.Count > 0
                            ? procedure.Segments[0].RemainingTime
                            : TimeSpan.Zero);
                    remainingSegmentTimeSeconds = segRemaining == TimeSpan.MaxValue
                        ? (double?)null
                        : Math.Max(0, segRemaining.TotalSeconds);
                }
            }

            // All four keys are written on every call, overwriting any earlier values with null
            // where nothing was computed.
            infoEx["RemainingTimeSeconds"] = experimentRemainingSeconds;
            infoEx["RemainingSegmentTimeSeconds"] = remainingSegmentTimeSeconds;
            infoEx["MethodTimeSeconds"] = methodTimeSeconds;
            infoEx["CurrentSegment"] = currentSegment;
        }

        /// <summary>
        /// Running experiment: <c>IsRunning</c>, <c>CurrentExperimentId</c>, and <c>CurrentExperimentIndex</c>
        /// (-1 if not found in <see cref="ITestService.GetListFilteredTests"/> with <see
        /// cref="Enums.FilterType.Queue"/>).
        /// </summary>
        public static void PopulateRunningExperimentInfo(
            MercuryCommonExecutionService.IExecutionService executionService,
            ITestService testService,
            IDictionary<string, object> infoEx)
        {
            ITest current = executionService?.CurrentTest;
            // This is true whenever a current test exists, without the Running status check that
            // PopulateInfoEx performs.
            infoEx["IsRunning"] = current != null;
            infoEx["CurrentExperimentId"] = current?.RestExperimentId.ToString();

            int index = -1;
            if (current != null && testService != null)
            {
                IList<ITest> queueTests =
                    testService.GetListFilteredTests(Enums.FilterType.Queue);
                // IndexOf returns -1 when the current test is not in the queue list. The index
                // also stays -1 when there is no current test or no test service.
                index = queueTests.IndexOf(current);
            }

            infoEx["CurrentExperimentIndex"] = index;
        }
    }
}
