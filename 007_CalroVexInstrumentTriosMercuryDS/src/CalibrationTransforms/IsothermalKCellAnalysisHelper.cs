/*
 * Finds heat-flow pulses in an isothermal K-cell zone, measures their heat, and turns electrical
 * and measured heat into a cell constant. SelectHeatFlowVariable picks a non-flat heat-flow
 * channel by priority. DetectAndRankPeaks locates the stabilization point and gets candidate
 * apexes from a DSCAuto run on a copied zone, or from turning points when that finds nothing. It
 * then estimates one baseline and noise level, walks each candidate's limits out to the flat and
 * ranks the windows by area, falling back to one region over the whole zone. IntegrateHeatFlow
 * runs a headless peak integration over given limits and undoes its scalar side effects;
 * ComputeActualHeat gives I²R·t for a current and pulse length, and ComputeKCell divides that by
 * the measured heat. Per-zone values are kept as tag-comma comments, written for limits by
 * FormatLimitComment and read back by ParseZoneComments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.Mercury.General;
using CalroVex.ThermalCommon;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.InstrumentTriosMercuryDSCCoinCell.CalibrationTransforms
{
    public class IsothermalKCellAnalysisHelper
    {
        /// <summary>
        /// Fixed load resistance in ohms used by ComputeActualHeat; with it, 10 mA over 120 s gives
        /// 12 J.
        /// </summary>
        public const double ResistanceOhms = 1000;
        public const double MinCurrentMilliAmps = 0.001;
        public const double MaxCurrentMilliAmps = 1000;
        public const double MinPulseLengthSeconds = 1;
        public const double MaxPulseLengthSeconds = 3600;
        public const double DefaultPulseWidthSeconds = 120;
        /// <summary>
        /// Divisor that turns milliamps into amps in ComputeActualHeat.
        /// </summary>
        private const double MilliToBaseConversion = 1000;
        /// <summary>
        /// Magnitude below which a value counts as zero. It rejects flat heat-flow channels, zero
        /// currents, zero heats and flat segments, and it is the floor for the noise sigma.
        /// </summary>
        private const double ZeroThreshold = 1e-12;
        /// <summary>
        /// Layout of a limit comment: tag, left time, right time. FormatLimitComment writes it and
        /// the ISO branch of ParseZoneComments reads it back.
        /// </summary>
        private const string LimitCommentFormat = "{0},{1},{2}";
        /// <summary>
        /// Tags of the comma-separated zone comments; ParseZoneComments matches them exactly and
        /// case-sensitively against the first field. ISO on its own, or ISO followed by the index
        /// separator and a number as in ISO_2, keys one pulse's limits.
        /// </summary>
        public const string CommentTagIso = "ISO";
        public const string CommentTagIndexSeparator = "_";
        public const string CommentTagHoldTemp = "HOLDTEMP";
        public const string CommentTagPulseCount = "PULSE_COUNT";
        public const string CommentTagHeatFlowVar = "HEATFLOW_VAR";
        public const string CommentTagExoDown = "EXO_DOWN";
        public const string CommentFieldSeparator = ",";
        public const string HoldTempCommentFormat = "HOLDTEMP,{0}";
        public const string PulseCountCommentFormat = "PULSE_COUNT,{0}";
        public const string HeatFlowVarCommentFormat = "HEATFLOW_VAR,{0}";
        public const string ExoDownCommentFormat = "EXO_DOWN,{0}";

        /// <summary>
        /// Turning-point tuning: sensitivity is 15% of the heat-flow range, at least 5 points
        /// either side, a side count derived from an expected 20 pulses, and peaks kept at least 5%
        /// of the rows apart.
        /// </summary>
        private const double TurningPointSensitivityFraction = 0.15;
        private const int DefaultEitherSideCount = 5;
        private const int MaxExpectedPulses = 20;
        private const double MinPeakSeparationFraction = 0.05;

        /// <summary>
        /// Stabilization search: a window of max(20, rows/20) points, flat once the slope magnitude
        /// falls below 10% of the starting slope, and skipped when the starting slope magnitude is
        /// under 1e-10.
        /// </summary>
        private const int MinStabilizationWindowSize = 20;
        private const int StabilizationWindowDivisor = 20;
        private const double StabilizationSlopeFraction = 0.1;
        private const double StabilizationMinAbsSlope = 1e-10;

        /// <summary>
        /// Ranking settings: DSCAuto needs 100 points, 25 °C replaces an all-invalid temperature
        /// column, 2 is the DSCAuto minimum enthalpy height percentage, limits lie within 3 sigma
        /// of baseline, 8 candidates enter de-duplication, and the left limit is pushed out by 15%.
        /// </summary>
        private const int MinPointCountForIA = 100;
        private const double FallbackNominalTemperatureCelsius = 25;
        private const int IAMinEnthalpyHeightPercentage = 2;
        private const double NoiseMultiple = 3;
        private const double MadScale = 1.4826;
        private const int TopKForRanking = 8;
        private const double LeftLimitMarginFraction = 0.15;

        // Priority list for the heat-flow variable used both for stabilization and peak detection.
        // Filtered channels come first, then the coin-cell channels, then the normalized equivalents,
        // and finally the plain HeatFlow variable as the last fallback.
        private static readonly Guid[] HeatFlowVariablePriority = new Guid[]
        {
            ThermalVariableConstants.HeatFlowT4PFilt,
            ThermalVariableConstants.HeatFlowT4Filt,
            ThermalVariableConstants.HeatFlowT1Filt,
            ThermalVariableConstants.IdHeatFlowT4CoinCellFilt,
            ThermalVariableConstants.IdHeatFlowT4CoinCell,
            ThermalVariableConstants.NormalizedHeatFlowT4PFilt,
            ThermalVariableConstants.NormalizedHeatFlowT4Filt,
            ThermalVariableConstants.NormalizedHeatFlowT1Filt,
            ThermalVariableConstants.Normalized_IdHeatFlowT4CoinCellFilt,
            ThermalVariableConstants.Normalized_IdHeatFlowT4CoinCell,
            VariableConstants.HeatFlow
        };

        // The Enthalpy scalars a headless peak integration may write into the zone's main bucket.
        private static readonly Guid[] PeakIntegrationMainBucketScalarIds = new Guid[]
        {
            ScalarIds.Enthalpy,
            ScalarIds.EnthalpyNormalized,
            ScalarIds.EnthalpyUnsigned,
            ScalarIds.EnthalpyNormalizedUnsigned
        };

        /// <summary>
        /// Finds where the heat flow stops drifting. A linear regression of heat flow against time
        /// is seeded with the first W rows, and its slope there is the reference drift. Each later
        /// row is fed in, and once the slope stays under 10% of the reference for W/2 counted rows,
        /// an index near the start of that flat run is returned. Too few rows, a NaN in the seed
        /// rows, a starting drift under 1e-10, or no flat run all give 0, which doubles as "start
        /// from the first row".
        /// </summary>
        public static int FindStabilizationEndIndex(IResultsMatrix matrix, int timeIdx, int hfIdx)
        {
            int n = matrix.PointCount;
            // Example: 1000 rows give W = max(20, 50) = 50, so at least 100 rows are needed and
            // the flat run must last 25 rows; 300 rows give W = 20.
            int W = Math.Max(MinStabilizationWindowSize, n / StabilizationWindowDivisor);
            if (n < W * 2)
                return 0;

            var reg = new CalroVex.Common.Analysis.MovingWindowLinearRegression(W);
            for (int i = 0; i < W; i++)
            {
                double t = matrix.GetDouble(timeIdx, i);
                double hf = matrix.GetDouble(hfIdx, i);
                if (double.IsNaN(t) || double.IsNaN(hf))
                    return 0;
                reg.AddPoint(t, hf, i);
            }

            double baselineSlopeMag = Math.Abs(reg.Slope);
            if (baselineSlopeMag < StabilizationMinAbsSlope)
                return 0;

            double threshold = baselineSlopeMag * StabilizationSlopeFraction;
            int consecutive = 0;
            int requiredConsecutive = W / 2;

            for (int i = W; i < n; i++)
            {
                double t = matrix.GetDouble(timeIdx, i);
                double hf = matrix.GetDouble(hfIdx, i);
                // Unlike in the seed rows, a NaN row here is skipped without resetting the
                // flat-run count.
                if (double.IsNaN(t) || double.IsNaN(hf))
                    continue;
                reg.AddPoint(t, hf, i);

                if (Math.Abs(reg.Slope) < threshold)
                {
                    consecutive++;
                    // When the 25th flat row arrives at i, the run began at i - 24 if no NaN rows
                    // fell inside it, so i - 25 is the row just before the run.
                    if (consecutive >= requiredConsecutive)
                        return i - requiredConsecutive;
                }
                else
                {
                    consecutive = 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// Greedy thinning: candidates are visited from largest |Y| down, and each is kept only if
        /// its row index is at least minSeparation from every peak already kept. Example with
        /// minSeparation 40: peaks at rows 100 (Y 5), 110 (Y 8) and 300 (Y 3) are visited as 110,
        /// 100, 300. Row 100 is dropped for being 10 rows from 110, giving [110, 300] in row order.
        /// </summary>
        private static List<TurningPoint> EnforceMinimumSeparation(List<TurningPoint> peaks, int minSeparation)
        {
            var candidates = peaks
                .OrderByDescending(tp => Math.Abs(tp.Y))
                .ToList();

            var selected = new List<TurningPoint>();
            foreach (var candidate in candidates)
            {
                bool tooClose = selected.Any(s => Math.Abs(candidate.Index - s.Index) < minSeparation);
                if (!tooClose)
                    selected.Add(candidate);
            }
            return selected.OrderBy(tp => tp.Index).ToList();
        }

        // Runs TurningPointFinder on a two-column TAMatrix (col0 = time, col1 = heat flow) and
        // converts the peaks into PeakRegion entries. For exothermic-down data the heat-flow column
        // is negated in place first so that valleys are found as peaks; the reported PeakValue keeps
        // the original sign. Each region extends halfway to its neighbouring peaks, or to the ends
        // of the segment.
        //
        // Parameters:
        //   taMatrix           - 2-column TAMatrix: col0 = time, col1 = heat flow.
        //   isExoDown          - true for exothermic-down devices (picks valleys).
        //   peakIndexRowOffset - added to every emitted PeakRegion.PeakIndex so callers that pass
        //                        a sliced matrix can still report absolute indices.
        private static List<PeakRegion> TryBuildPeakRegionsFromTurningPoints(
            TAMatrix taMatrix,
            bool isExoDown,
            int peakIndexRowOffset = 0)
        {
            if (taMatrix == null || taMatrix.RowCount < 2)
                return null;

            if (isExoDown)
                taMatrix.MultiplyColumnBy(1, -1);

            // NaN rows are ignored for the range. If every row is NaN, colMax stays below colMin,
            // the range is negative and null is returned.
            double colMin = double.MaxValue;
            double colMax = double.MinValue;
            for (int r = 0; r < taMatrix.RowCount; r++)
            {
                double v = taMatrix[r, 1];
                if (double.IsNaN(v)) continue;
                if (v < colMin) colMin = v;
                if (v > colMax) colMax = v;
            }
            double colRange = colMax - colMin;
            if (colRange < ZeroThreshold)
                return null;

            double sensitivity = colRange * TurningPointSensitivityFraction;
            // Example: 2000 rows give eitherSideCount = max(5, 2000 / 80) = 25, and below,
            // minSeparation = max(50, 100) = 100 rows.
            int eitherSideCount = Math.Max(DefaultEitherSideCount, taMatrix.RowCount / (MaxExpectedPulses * 4));

            var turningPoints = new TurningPointFinder(taMatrix, 0, 1, sensitivity, eitherSideCount).TurningPoints;
            var peaks = turningPoints.Where(tp => tp.IsPeak).ToList();
            // No peaks, or none left after thinning, gives null, which DetectAndRankPeaks treats
            // as no candidates.
            if (peaks.Count == 0)
                return null;

            int minSeparation = Math.Max(eitherSideCount * 2, (int)(taMatrix.RowCount * MinPeakSeparationFraction));
            peaks = EnforceMinimumSeparation(peaks, minSeparation);
            if (peaks.Count == 0)
                return null;

            double segmentLeftTime = taMatrix[0, 0];
            double segmentRightTime = taMatrix[taMatrix.RowCount - 1, 0];

            var picks = new List<PeakRegion>();
            for (int k = 0; k < peaks.Count; k++)
            {
                double peakTime = peaks[k].X;
                double peakValue = peaks[k].Y;
                // Example: peaks at 100 s, 300 s and 450 s in a segment from 0 s to 500 s give
                // regions [0, 200], [200, 375] and [375, 500].
                double leftLimit = k == 0
                    ? segmentLeftTime
                    : (peaks[k - 1].X + peakTime) / 2.0;
                double rightLimit = k == peaks.Count - 1
                    ? segmentRightTime
                    : (peakTime + peaks[k + 1].X) / 2.0;

                picks.Add(new PeakRegion
                {
                    PeakIndex = peakIndexRowOffset + peaks[k].Index,
                    PeakTime = peakTime,
                    PeakValue = isExoDown ? -peakValue : peakValue,
                    LeftTimeLimit = leftLimit,
                    RightTimeLimit = rightLimit
                });
            }
            return picks;
        }

        // Builds a two-column TAMatrix slice starting at stabEnd and runs the turning-point-based
        // peak detector on it.
        private static List<PeakRegion> DetectPeaksOnPostStabilizationSegment(
            ResultsFileMercury rf, int zoneIndex, Guid heatFlowVariable, int stabEnd)
        {
            // Any invalid input returns null, leaving DetectAndRankPeaks with its single-region
            // fallback.
            if (rf == null || zoneIndex < 0 || zoneIndex >= rf.Count || heatFlowVariable == Guid.Empty)
                return null;

            ResultsMatrix rm = rf[zoneIndex]?.Matrix;
            if (rm == null || rm.PointCount < 2)
                return null;

            int timeIdx = rm.GetVariableIndex(VariableConstants.ExperimentTimeSeconds);
            int hfIdx = rm.GetVariableIndex(heatFlowVariable);
            if (timeIdx < 0 || hfIdx < 0)
                return null;

            if (stabEnd < 0) stabEnd = 0;
            int postPoints = rm.PointCount - stabEnd;
            if (postPoints < 2)
                return null;

            // The rows from stabEnd onward are copied into a fresh TAMatrix, so the in-place
            // negation done for exothermic-down data never touches the zone's own matrix.
            var taMatrix = new TAMatrix(postPoints, 2);
            for (int i = 0; i < postPoints; i++)
            {
                int src = stabEnd + i;
                taMatrix[i, 0] = rm.GetDouble(timeIdx, src);
                taMatrix[i, 1] = rm.GetDouble(hfIdx, src);
            }

            bool isExoDown = analysisHelper.IsExothermDown(rf);

            // Passing stabEnd as the offset turns slice-relative indices back into row indices of
            // the zone matrix, which DetectAndRankPeaks uses directly as apex rows.
            return TryBuildPeakRegionsFromTurningPoints(taMatrix, isExoDown, stabEnd);
        }

        /// <summary>
        /// Returns the first variable in HeatFlowVariablePriority that the matrix holds and that
        /// has at least one non-NaN value above 1e-12 in magnitude. A channel that is entirely NaN
        /// counts as all zero and is skipped. Guid.Empty comes back when nothing qualifies, and
        /// IntegrateHeatFlow and DetectAndRankPeaks both treat that as no heat flow.
        /// </summary>
        public static Guid SelectHeatFlowVariable(IResultsMatrix matrix)
        {
            foreach (var candidate in HeatFlowVariablePriority)
            {
                if (!matrix.ContainsVariable(candidate))
                    continue;

                int vIdx = matrix.GetVariableIndex(candidate);
                if (vIdx < 0)
                    continue;

                // Reject candidates that contain no non-zero value - a flat or sentinel-zero heat-flow
                // channel would produce a peak integration that silently returns an enthalpy of 0.
                bool allZero = true;
                for (int r = 0; r < matrix.PointCount; r++)
                {
                    double v = matrix.GetDouble(vIdx, r);
                    if (double.IsNaN(v))
                        continue;
                    if (Math.Abs(v) > ZeroThreshold)
                    {
                        allZero = false;
                        break;
                    }
                }
                if (allZero)
                    continue;

                return candidate;
            }
            return Guid.Empty;
        }

        // Runs the PeakIntegrationModel headlessly against the given zone and heat-flow variable,
        // bounded by the time limits (clamped to the zone's time range), and returns the unsigned
        // enthalpy.
        //
        // Running the model writes Enthalpy scalars into the zone. This helper snapshots which of the
        // four Enthalpy scalars existed before the integration, restores their pre-existing values
        // after, and removes any that were newly attached, so callers can safely call us repeatedly.
        //
        // Returns 0 when the helper can't produce a result (no matrix, no heat flow variable, or the
        // analysis pipeline fails). Callers should treat 0 as "couldn't compute" rather than a
        // literal zero-enthalpy observation.
        public static double IntegrateHeatFlow(IResultsZone zone, Guid heatFlowVariable, double leftTime, double rightTime)
        {
            if (zone?.Matrix == null || heatFlowVariable == Guid.Empty)
                return 0.0;

            ResultsMatrix matrix = zone.Matrix;
            if (!matrix.ContainsVariable(heatFlowVariable) || !matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds))
                return 0.0;
            if (matrix.PointCount < 2)
                return 0.0;

            try
            {
                // The time range is read from a NaN-stripped copy of the time column, so NaN rows
                // can't affect the clamp.
                TAMatrix probe = new TAMatrix(matrix, new List<Guid> { VariableConstants.ExperimentTimeSeconds }, false);
                probe.RemoveNaN();
                probe.GetRange(0, out double minTime, out double maxTime);
                // Example: for a zone spanning 0 s to 1000 s, requested limits of -50 s and 1200 s
                // become 0 s and 1000 s.
                if (minTime > leftTime) leftTime = minTime;
                if (maxTime < rightTime) rightTime = maxTime;

                AnalysisVariables variables = new AnalysisVariables(AnalysisAxesType.XY)
                {
                    [0] = VariableConstants.ExperimentTimeSeconds,
                    [1] = heatFlowVariable
                };

                var pim = AnalysisManager.Instance.Create(AnalysisModels.PeakIntegration) as PeakIntegrationModel;
                if (pim == null)
                    return 0.0;

                pim.SetInputData(null, zone, null, null, variables);
                var step = pim.Step as PeakIntegrationStep;
                if (step == null)
                    return 0.0;

                step.BaselineType = PeakIntegrationBaseline.Linear;
                step.LinearBaselineType = PeakIntegrationLinearBaseline.Horizontal;
                step.CalculateOnset = false;

                // Cursor 0 takes the left limit and cursor 5 the right limit. Cursors 2 to 4 sit
                // at the midpoint, so a left of 100 s and a right of 300 s put them at 200 s.
                // Cursor 1 is not set here.
                step.LimitParameters[0].Value = leftTime;
                step.LimitParameters[5].Value = rightTime;
                for (int i = 2; i <= 4; i++)
                    step.LimitParameters[i].Value = (leftTime + rightTime) / 2.0;

                // The model's Id is kept as the id of the child bucket that the revert deletes
                // after the run.
                Guid throwawayBucketId = pim.Id;
                // The snapshot has to be taken before Start, which writes the Enthalpy scalars, so
                // that the revert can tell pre-existing scalars from ones the run added.
                bool[] preExisted = new bool[PeakIntegrationMainBucketScalarIds.Length];
                double[] preValues = new double[PeakIntegrationMainBucketScalarIds.Length];
                for (int i = 0; i < PeakIntegrationMainBucketScalarIds.Length; i++)
                {
                    Guid id = PeakIntegrationMainBucketScalarIds[i];
                    preExisted[i] = zone.ScalarPool.MainBucket.Contains(id);
                    if (preExisted[i])
                        preValues[i] = zone.ScalarPool.MainBucket[id].GetDouble();
                }

                try
                {
                    pim.Start(AnalysisModelThreading.Synchronous);
                    // EnthalpyUnsigned is read before the finally block runs, so reverting the
                    // zone's scalars does not change the value handed back.
                    return step.EnthalpyUnsigned;
                }
                finally
                {
                    RevertHeadlessIntegrationSideEffects(zone, throwawayBucketId, preExisted, preValues);
                }
            }
            catch
            {
                return 0.0;
            }
        }

        // Undoes the scalar-bucket side-effects of the headless integration: deletes the throwaway
        // child bucket created by the model and restores or removes the four Enthalpy scalars in the
        // zone's MainBucket to their pre-integration state. Exceptions are swallowed - we're running
        // inside a finally block and can't leave the caller stuck mid-unwind if the scalar pool is in
        // an unexpected shape.
        private static void RevertHeadlessIntegrationSideEffects(IResultsZone zone, Guid throwawayBucketId,
                                                                 bool[] preExisted, double[] preValues)
        {
            try
            {
                // All bucket removals and scalar restores run inside one transaction on the zone.
                using (var transaction = Transaction.On(zone))
                {
                    var throwaway = zone.ScalarPool.GetChildBucket(throwawayBucketId);
                    if (throwaway != null)
                        zone.ScalarPool.RemoveBucket(throwaway);

                    for (int i = 0; i < PeakIntegrationMainBucketScalarIds.Length; i++)
                    {
                        Guid id = PeakIntegrationMainBucketScalarIds[i];
                        // Scalars that existed before get their saved value back and ones the run
                        // created are removed. A scalar that was absent before and is still absent
                        // is left alone.
                        if (preExisted[i])
                        {
                            zone.ScalarPool.MainBucket[id].SetValue(preValues[i]);
                        }
                        else if (zone.ScalarPool.MainBucket.Contains(id))
                        {
                            zone.ScalarPool.MainBucket.Remove(id);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        // Q = I*I*R*PulseLength. Units:
        //   I           entered in mA, converted to A via /MilliToBaseConversion
        //   R           Ohms (fixed 1000)
        //   PulseLength seconds
        //   Q           Joules
        public static double ComputeActualHeat(double measuredCurrentMilliAmps, double pulseLengthSeconds)
        {
            // Example: 10 mA over 120 s is 0.01 A, giving 0.01 × 0.01 × 1000 × 120 = 12 J. The
            // current is squared, so its sign does not matter.
            double amps = measuredCurrentMilliAmps / MilliToBaseConversion;
            return amps * amps * ResistanceOhms * pulseLengthSeconds;
        }

        /// <summary>
        /// The K-cell constant is actual over measured heat, so 12 J electrical against 10 J
        /// integrated gives 1.2. Either heat within 1e-12 of zero gives NaN, which also covers the
        /// 0 that IntegrateHeatFlow returns when it can't compute.
        /// </summary>
        public static double ComputeKCell(double actualHeatJoules, double measuredHeatJoules)
        {
            if (Math.Abs(measuredHeatJoules) < ZeroThreshold)
                return double.NaN;
            if (Math.Abs(actualHeatJoules) < ZeroThreshold)
                return double.NaN;
            return actualHeatJoules / measuredHeatJoules;
        }

        /// <summary>
        /// The hold temperature of an isothermal K-cell run: the first equilibrate segment's
        /// temperature in the file's test procedure. A file with no test or no equilibrate
        /// segment gives 0.
        /// </summary>
        public static float GetHoldTemperature(ResultsFileMercury rf)
        {
            var test = rf.TestObject;
            if (test == null)
            {
                return 0f;
            }
            var equilibrate = test.Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.Equilibrate);
            // Only the first equilibrate segment is read. If its instrument item is not a
            // MercuryEquilibrateSegment, the cast gives null and the result is 0.
            var segment = equilibrate?.InstrumentItemSegment as Thermal.Mercury.InstrumentMercuryTypes.Segments.MercuryEquilibrateSegment;
            return segment?.EquilibrateTemperature ?? 0f;
        }

        /// <summary>
        /// The exotherm direction stored with the file's sample (false when it is not set).
        /// </summary>
        public bool IsExothermDown(ResultsFileMercury rf)
        {
            // Instance wrapper around analysisHelper.IsExothermDown, the same call the peak
            // detectors in this class make.
            return analysisHelper.IsExothermDown(rf);
        }

        /// <summary>
        /// Numbers are written with the invariant culture, so ParseZoneComments, which also parses
        /// with the invariant culture, reads them back under any machine locale. Example: tag ISO_1
        /// with 120.5 and 480 gives ISO_1,120.5,480.
        /// </summary>
        public static string FormatLimitComment(string tag, double leftTime, double rightTime)
        {
            return string.Format(
                LimitCommentFormat,
                tag,
                leftTime.ToString(CultureInfo.InvariantCulture),
                rightTime.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Values read back from a zone's comments by ParseZoneComments. A field whose comment is
        /// absent keeps 0, Guid.Empty or the default set there.
        /// </summary>
        public struct ParsedZoneComments
        {
            public double HoldTemperature;
            public int PulseCount;
            public Guid HeatFlowVariable;
            /// <summary>
            /// Keyed by pulse index from the ISO tag; Item1 is the left and Item2 the right time
            /// limit.
            /// </summary>
            public Dictionary<int, Tuple<double, double>> PulseLimits;
        }

        // Parses the integration limits, pulse count, heat-flow variable and hold temperature stored
        // in Zone.Comments. A missing HEATFLOW_VAR comment leaves HeatFlowVariable as Guid.Empty.
        public static ParsedZoneComments ParseZoneComments(IResultsZone zone)
        {
            // PulseCount starts at 1 and PulseLimits starts empty, so a null zone or a zone
            // without comments still gives a usable result.
            var result = new ParsedZoneComments
            {
                PulseCount = 1,
                PulseLimits = new Dictionary<int, Tuple<double, double>>()
            };

            if (zone == null) return result;

            char sep = CommentFieldSeparator[0];
            for (int i = 0; i < zone.CommentCount; i++)
            {
                // Comments are split on commas, and one with fewer than two fields is skipped.
                // When a tag repeats, the later comment overwrites the earlier value.
                var parts = zone.GetComment(i).Split(sep);
                if (parts.Length < 2) continue;

                switch (parts[0])
                {
                    case CommentTagPulseCount:
                        if (int.TryParse(parts[1], out int pc)) result.PulseCount = pc;
                        break;

                    // An ISO comment needs at least three fields; with fewer it matches no case
                    // and is ignored.
                    case string t when parts.Length >= 3 && (t == CommentTagIso || t.StartsWith(CommentTagIso + CommentTagIndexSeparator)):
                    {
                        // A field that fails to parse leaves its limit at 0, and the entry is
                        // still stored.
                        double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double left);
                        double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out double right);
                        if (t == CommentTagIso)
                        {
                            // A bare "ISO" comment carries the limits of the first region.
                            result.PulseLimits[0] = Tuple.Create(left, right);
                            break;
                        }

                        // The text after ISO_ must be an integer, so ISO_3 stores under key 3. A
                        // bare ISO and ISO_0 both write key 0, so whichever comes later wins.
                        if (int.TryParse(t.Substring((CommentTagIso + CommentTagIndexSeparator).Length), out int idx))
                            result.PulseLimits[idx] = Tuple.Create(left, right);
                        break;
                    }
                    case CommentTagHoldTemp:
                        if (double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double ht))
                            result.HoldTemperature = ht;
                        break;

                    case CommentTagHeatFlowVar:
                        if (Guid.TryParse(parts[1], out Guid hfVar))
                            result.HeatFlowVariable = hfVar;
                        break;
                }
            }
            return result;
        }

        // Scans a results file's first zone for the given current channel, paired with the given time
        // channel, and returns the average absolute current of the non-zero samples plus the time span
        // those samples cover. Samples at (or within ZeroThreshold of) zero are excluded so the
        // pre-pulse hold phase can't pull the average down.
        public static Tuple<double, double> ExtractPotentiostatTimeSeries(IResultsFile resultsFile, Guid currentVariableId, Guid timeVariableId)
        {
            if (resultsFile == null || resultsFile.Count == 0)
                return null;

            // Only the first zone of the file is read.
            ResultsMatrix matrix = resultsFile[0].Matrix;
            if (matrix == null || matrix.PointCount == 0)
                return null;

            if (!matrix.ContainsVariable(currentVariableId) || !matrix.ContainsVariable(timeVariableId))
                return null;

            double sumCurrentAbs = 0;
            int validCount = 0;
            double minTime = double.NaN;
            double maxTime = double.NaN;

            for (int i = 0; i < matrix.PointCount; i++)
            {
                double current = matrix.GetDouble(currentVariableId, i);
                // Rows whose current is NaN or within 1e-12 of zero are skipped before the time is
                // read, so they count toward neither the average nor the span.
                if (double.IsNaN(current) || Math.Abs(current) <= ZeroThreshold)
                    continue;

                double time = matrix.GetDouble(timeVariableId, i);
                if (double.IsNaN(time))
                    continue;

                sumCurrentAbs += Math.Abs(current);
                validCount++;

                // minTime is the time of the first kept row and maxTime that of the last kept row
                // in row order, not the smallest and largest times.
                if (double.IsNaN(minTime))
                    minTime = time;
                maxTime = time;
            }

            if (validCount == 0)
                return null;

            double avgCurrentAbs = sumCurrentAbs / validCount;
            // Example: currents 0, 0, 5, -5, 5, 0 at times 0 to 5 s keep rows 2 to 4. That gives
            // an average of 5 and a span of 4 - 2 = 2 s, measured from the first to the last kept
            // sample.
            double pulseLengthSeconds = maxTime - minTime;
            return Tuple.Create(avgCurrentAbs, pulseLengthSeconds);
        }

        // Estimates a constant baseline (median) and a robust noise sigma (MAD-scaled) over the
        // samples in [sampleStartIdx, sampleEndExclusiveIdx).
        public static void EstimateBaselineAndNoise(
            IResultsMatrix matrix, int hfIdx, int sampleStartIdx, int sampleEndExclusiveIdx,
            out double baseline, out double sigma)
        {
            // With no usable samples the outputs stay at baseline 0 and sigma 1e-12.
            baseline = 0;
            sigma = ZeroThreshold;
            if (matrix == null || hfIdx < 0) return;

            // The index range is clipped to the matrix, and an empty or reversed range leaves the
            // defaults.
            int start = Math.Max(0, sampleStartIdx);
            int end = Math.Min(matrix.PointCount, sampleEndExclusiveIdx);
            if (end - start <= 0) return;

            var samples = new List<double>(end - start);
            for (int i = start; i < end; i++)
            {
                double hf = matrix.GetDouble(hfIdx, i);
                if (double.IsNaN(hf) || double.IsInfinity(hf))
                    continue;
                samples.Add(hf);
            }
            if (samples.Count == 0) return;

            // Example: samples 1, 2, 3, 4, 100 give median 3 and absolute deviations 2, 1, 0, 1,
            // 97 with median 1, so sigma = 1.4826. The outlier 100 moves neither value.
            baseline = Median(samples);

            var absDev = new List<double>(samples.Count);
            for (int i = 0; i < samples.Count; i++)
                absDev.Add(Math.Abs(samples[i] - baseline));

            // 1.4826 * MAD ~ sigma for Gaussian-like distributions.
            double scaledMad = Median(absDev) * MadScale;
            // Sigma is floored at 1e-12, so the 3-sigma threshold used by RefinePeakLimits is
            // never zero.
            sigma = scaledMad > ZeroThreshold ? scaledMad : ZeroThreshold;
        }

        /// <summary>
        /// Sorts a copy, so the caller's list keeps its order; a null or empty list gives 0.
        /// </summary>
        private static double Median(List<double> values)
        {
            if (values == null || values.Count == 0) return 0;
            var arr = values.ToArray();
            Array.Sort(arr);
            int n = arr.Length;
            // An odd count takes the middle element and an even count averages the two middle
            // ones, so 1, 2, 3, 4 gives 2.5.
            return n % 2 == 1 ? arr[n / 2] : 0.5 * (arr[n / 2 - 1] + arr[n / 2]);
        }

        // Walks outward from an apex index until heat flow stays within baseline ± threshold for
        // `requiredStable` consecutive points, i.e. the local flat for both sides. The neighbor
        // slope check (deltaDev over `slopeWindow`) guards against the walker stopping inside a
        // sloping tail - where a single point near the baseline could hide much further down the
        // flank.
        public static void RefinePeakLimits(
            IResultsMatrix matrix, int timeIdx, int hfIdx,
            int apexIdx, int clampLeftIdx, int clampRightIdx,
            double baseline, double sigma,
            out int leftIdx, out int rightIdx)
        {
            // On bad input the outputs are the clamp indices exactly as passed in.
            leftIdx = clampLeftIdx;
            rightIdx = clampRightIdx;
            if (matrix == null || timeIdx < 0 || hfIdx < 0) return;
            int n = matrix.PointCount;
            if (n < 2) return;

            // The apex is pulled into the matrix and each clamp onto its own side of the apex, so
            // a left clamp past the apex becomes the apex itself.
            apexIdx = Math.Max(0, Math.Min(n - 1, apexIdx));
            int clampL = Math.Max(0, Math.Min(apexIdx, clampLeftIdx));
            int clampR = Math.Min(n - 1, Math.Max(apexIdx, clampRightIdx));
            leftIdx = clampL;
            rightIdx = clampR;

            double devThreshold = NoiseMultiple * sigma;
            int slopeWindow = 20;
            // A row is flat when it lies within 3 sigma of baseline and the values 10 rows either
            // side of it differ by at most 3 sigma. The limit needs 10 such rows in a row.
            int requiredStable = Math.Max(1, 10);
            // Each side starts one row beyond the apex and stops at its clamp. A side that never
            // finds 10 flat rows returns the clamp.
            leftIdx = WalkOutToFlat(matrix, hfIdx, apexIdx - 1, clampL, -1, baseline, devThreshold, slopeWindow, requiredStable, n, clampL);
            rightIdx = WalkOutToFlat(matrix, hfIdx, apexIdx + 1, clampR, +1, baseline, devThreshold, slopeWindow, requiredStable, n, clampR);

            // The walk-out stops as soon as the flat condition holds, which lands just inside the
            // real baseline, so the left limit is moved further out by a fraction of its distance
            // from the left clamp.
            int extra = (int)((leftIdx - clampL) * LeftLimitMarginFraction);
            // Example: a left clamp of 100 and a walk-out result of 300 give extra = 30, so the
            // left limit becomes 270. The right limit gets no such margin.
            leftIdx = Math.Max(clampL, leftIdx - extra);
        }

        /// <summary>
        /// Steps from startIdx toward endIdxInclusive (step -1 or +1) and returns the first row of
        /// the first run of requiredStable flat rows, which is the end of the run nearest the apex.
        /// Any non-flat row resets the run. If startIdx already lies beyond the end, as when the
        /// apex sits on its clamp, the loop never runs and fallbackIdx is returned.
        /// </summary>
        private static int WalkOutToFlat(
            IResultsMatrix matrix, int hfIdx,
            int startIdx, int endIdxInclusive, int step,
            double baseline, double devThreshold,
            int slopeWindow, int requiredStable,
            int pointCount, int fallbackIdx)
        {
            int consecutive = 0;
            int firstStableIdx = -1;
            for (int i = startIdx; step > 0 ? i <= endIdxInclusive : i >= endIdxInclusive; i += step)
            {
                if (IsFlatAt(matrix, hfIdx, i, baseline, devThreshold, slopeWindow, pointCount))
                {
                    if (firstStableIdx < 0) firstStableIdx = i;
                    consecutive++;
                    if (consecutive >= requiredStable)
                        return firstStableIdx;
                }
                else
                {
                    consecutive = 0;
                    firstStableIdx = -1;
                }
            }
            return fallbackIdx;
        }

        /// <summary>
        /// A row is flat when its heat flow is within devThreshold of baseline and the values
        /// slopeWindow/2 rows before and after it, clipped to the matrix, differ by at most
        /// devThreshold. A NaN row is never flat, but NaN neighbours do not block it.
        /// </summary>
        private static bool IsFlatAt(
            IResultsMatrix matrix, int hfIdx, int i, double baseline, double devThreshold,
            int slopeWindow, int pointCount)
        {
            double hf = matrix.GetDouble(hfIdx, i);
            if (double.IsNaN(hf)) return false;
            if (Math.Abs(hf - baseline) > devThreshold) return false;

            int halfW = Math.Max(1, slopeWindow / 2);
            int iLo = Math.Max(0, i - halfW);
            int iHi = Math.Min(pointCount - 1, i + halfW);
            // When the clipped window collapses to a single row, the row counts as flat on its
            // deviation alone.
            if (iHi <= iLo) return true;

            double lo = matrix.GetDouble(hfIdx, iLo);
            double hi = matrix.GetDouble(hfIdx, iHi);
            if (double.IsNaN(lo) || double.IsNaN(hi)) return true;
            return Math.Abs(hi - lo) <= devThreshold;
        }

        // Candidate score: trapezoidal area of |heatflow - baseline| over [leftIdx..rightIdx].
        // NaN-safe; gaps between neighbors simply extend the trapezoid rather than decay to zero.
        public static double ScoreBaselineSubtractedArea(
            IResultsMatrix matrix, int timeIdx, int hfIdx,
            int leftIdx, int rightIdx, double baseline)
        {
            if (matrix == null || timeIdx < 0 || hfIdx < 0) return 0;
            int n = matrix.PointCount;
            if (n < 2) return 0;
            int left = Math.Max(0, leftIdx);
            int right = Math.Min(n - 1, rightIdx);
            // Limits are clipped to the matrix, and a range of one row or less scores 0.
            if (right <= left) return 0;

            double prevTime = double.NaN;
            double prevAbsDev = double.NaN;
            double area = 0;
            for (int i = left; i <= right; i++)
            {
                double t = matrix.GetDouble(timeIdx, i);
                double hf = matrix.GetDouble(hfIdx, i);
                if (double.IsNaN(t) || double.IsNaN(hf)) continue;
                double absDev = Math.Abs(hf - baseline);
                // Example: times 0, 1, 2 s with deviations 0, 2, 0 give 0.5 × (0 + 2) × 1 + 0.5 ×
                // (2 + 0) × 1 = 2. A step where time does not increase adds nothing but still
                // becomes the previous point.
                if (!double.IsNaN(prevTime))
                {
                    double dT = t - prevTime;
                    if (dT > 0)
                        area += 0.5 * (prevAbsDev + absDev) * dT;
                }
                prevTime = t;
                prevAbsDev = absDev;
            }
            return area;
        }

        // Detects peaks via a DSCAuto analysis run on a copy of the zone that starts at stabEnd.
        // Returns one PeakRegion per PeakIntegrationModel child, using the first and last limit
        // cursors of its step as the time limits, or null when nothing usable was found.
        private static List<PeakRegion> DetectPeaksViaIntelligentAnalysis(
            ResultsFileMercury rf, int zoneIndex, Guid heatFlowVariable, int stabEnd)
        {
            if (rf == null || zoneIndex < 0 || zoneIndex >= rf.Count || heatFlowVariable == Guid.Empty)
                return null;

            IResultsZone sourceZone = rf[zoneIndex];
            // DSCAuto runs only when the zone, and below it the part after stabEnd, hold at least
            // 100 rows.
            if (sourceZone?.Matrix == null || sourceZone.Matrix.PointCount < MinPointCountForIA)
                return null;

            try
            {
                int srcTimeIdx = sourceZone.Matrix.GetVariableIndex(VariableConstants.ExperimentTimeSeconds);
                int srcHfIdx = sourceZone.Matrix.GetVariableIndex(heatFlowVariable);
                if (srcTimeIdx < 0 || srcHfIdx < 0)
                    return null;

                if (stabEnd < 0) stabEnd = 0;
                int postPoints = sourceZone.Matrix.PointCount - stabEnd;
                if (postPoints < MinPointCountForIA)
                    return null;

                // The analysis runs on a separate results file, so what DSCAuto writes stays out
                // of the caller's file.
                var analysis = new ResultsFile();
                analysis.CreateDefaultSample();

                // When the source sample carries IsExothermDown, it is copied onto the new sample
                // so DSCAuto works in the same direction. Otherwise the sample is left as
                // CreateDefaultSample made it.
                var src = rf as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasSample;
                if (src != null && src.Sample.ScalarPool.ContainsScalar(CalroVex.CommonComponents.General.ScalarIds.IsExothermDown))
                {
                    analysis.Sample.ScalarPool[CalroVex.CommonComponents.General.ScalarIds.IsExothermDown]
                        .SetValue(src.Sample.ScalarPool[CalroVex.CommonComponents.General.ScalarIds.IsExothermDown].GetBool());
                }

                var analysisZone = analysis.AddZone();
                var columns = new List<Guid>
                {
                    VariableConstants.ExperimentTimeSeconds,
                    heatFlowVariable
                };
                if (sourceZone.Matrix.ContainsVariable(VariableConstants.Temperature))
                    columns.Add(VariableConstants.Temperature);

                foreach (var varId in columns)
                    analysisZone.Matrix.AddVariable(varId);

                var srcMatrix = sourceZone.Matrix;
                var dstMatrix = analysisZone.Matrix;
                // Source row r lands in row r - stabEnd with its time kept, so limits found in the
                // copy are experiment times usable against the source zone. The per-column branch
                // is reached only when one of the matrices is null.
                for (int srcRow = stabEnd; srcRow < sourceZone.Matrix.PointCount; srcRow++)
                {
                    analysisZone.Matrix.AddPoint();
                    if (srcMatrix != null && dstMatrix != null)
                    {
                        dstMatrix.CopyPointFrom(srcMatrix, srcRow, srcRow - stabEnd, columns);
                    }
                    else
                    {
                        for (int c = 0; c < columns.Count; c++)
                        {
                            int srcColIdx = sourceZone.Matrix.GetVariableIndex(columns[c]);
                            int dstColIdx = analysisZone.Matrix.GetVariableIndex(columns[c]);
                            if (srcColIdx >= 0 && dstColIdx >= 0)
                                analysisZone.Matrix.SetValue(dstColIdx, srcRow - stabEnd, sourceZone.Matrix.GetDouble(srcColIdx, srcRow), CalroVex.CommonComponents.ResultsHandler.FromExperiment.No);
                        }
                    }
                }

                // The copied temperature column is overwritten with its own mean over finite
                // values, which makes it constant for the analysis.
                if (analysisZone.Matrix.ContainsVariable(VariableConstants.Temperature))
                {
                    int tempIdx = analysisZone.Matrix.GetVariableIndex(VariableConstants.Temperature);
                    if (tempIdx >= 0 && analysisZone.Matrix.PointCount > 0)
                    {
                        int ptCount = analysisZone.Matrix.PointCount;
                        double avgTemp = 0;
                        int validCount = 0;
                        for (int i = 0; i < ptCount; i++)
                        {
                            double temp = analysisZone.Matrix.GetDouble(tempIdx, i);
                            if (!double.IsNaN(temp) && !double.IsInfinity(temp))
                            {
                                avgTemp += temp;
                                validCount++;
                            }
                        }
                        // If no finite temperature exists, every row is set to 25.
                        double finalTemp = validCount > 0 ? avgTemp / validCount : FallbackNominalTemperatureCelsius;
                        for (int i = 0; i < ptCount; i++)
                        {
                            analysisZone.Matrix.SetValue(tempIdx, i, finalTemp, CalroVex.CommonComponents.ResultsHandler.FromExperiment.No);
                        }
                    }
                }

                var variables = new AnalysisVariables(AnalysisAxesType.XY)
                {
                    [0] = VariableConstants.ExperimentTimeSeconds,
                    [1] = heatFlowVariable
                };

                var model = AnalysisManager.Instance.Create(AnalysisModels.DSCAuto) as DSCAutoModel;
                if (model == null)
                    return null;

                if (!model.SetInputData(null, analysisZone, string.Empty, string.Empty, variables))
                    return null;

                model.DSCOptions.DontAnalyzeZeroMass = false;
                model.DSCOptions.MinimumEnthalpyHeightPercentageRelativeToWidth = IAMinEnthalpyHeightPercentage;

                model.Start(AnalysisModelThreading.Synchronous);

                var step = model.Step as DSCAutoStep;
                if (step == null || step.QueuedAnalyses.Count == 0)
                    return null;

                var peaks = new List<PeakRegion>();
                foreach (var qa in step.QueuedAnalyses)
                {
                    // Only queued analyses that are peak integrations with a PeakIntegrationStep
                    // yield regions; other queued analyses are ignored.
                    if (!(qa.Model is PeakIntegrationModel pim))
                        continue;

                    var pimStep = pim.Step as PeakIntegrationStep;
                    if (pimStep == null)
                        continue;

                    double leftTime = pimStep.LimitParameters[0].Value;
                    // The first and last X cursors give the limits. A region is kept only if both
                    // are numbers and the right lies after the left.
                    double rightTime = pimStep.LimitParameters[pimStep.XCursorCount - 1].Value;

                    if (!double.IsNaN(leftTime) && !double.IsNaN(rightTime) && rightTime > leftTime)
                    {
                        // PeakIndex and PeakValue are 0 and PeakTime is the window midpoint.
                        // DetectAndRankPeaks finds the apex itself from the time limits with
                        // FindApexIndexInTimeWindow.
                        peaks.Add(new PeakRegion
                        {
                            PeakIndex = 0,
                            PeakTime = (leftTime + rightTime) / 2.0,
                            PeakValue = 0,
                            LeftTimeLimit = leftTime,
                            RightTimeLimit = rightTime
                        });
                    }
                }
                return peaks.Count > 0 ? peaks : null;
            }
            catch
            {
                // Any exception during copying or analysis gives null, so DetectAndRankPeaks moves
                // on to the turning-point detector.
                return null;
            }
        }

        // Finds peaks after the stabilization point and ranks them by baseline-subtracted area. The
        // baseline and noise sigma are estimated from the stretch before the first candidate apex;
        // each candidate's limits are refined by walking out to the flat on both sides. Ties are
        // broken by lowest apex index. The eight best-ranked candidates are de-duplicated by
        // overlapping time ranges and up to topN are returned in time order.
        public List<PeakRegion> DetectAndRankPeaks(
            ResultsFileMercury rf, int zoneIndex, Guid heatFlowVariable, int topN)
        {
            // A topN below 1 is raised to 1. An invalid file, zone index or Guid.Empty variable
            // falls back to one region over the file's last zone.
            if (topN < 1) topN = 1;
            if (rf == null || zoneIndex < 0 || zoneIndex >= rf.Count || heatFlowVariable == Guid.Empty)
                return SingleRegionFallback(rf, heatFlowVariable);

            ResultsMatrix rm = rf[zoneIndex]?.Matrix;
            if (rm == null || rm.PointCount < 2)
                return SingleRegionFallback(rf, zoneIndex, heatFlowVariable);

            int timeIdx = rm.GetVariableIndex(VariableConstants.ExperimentTimeSeconds);
            int hfIdx = rm.GetVariableIndex(heatFlowVariable);
            if (timeIdx < 0 || hfIdx < 0)
                return SingleRegionFallback(rf, zoneIndex, heatFlowVariable);

            // stabEnd is where both detectors start and where the first candidate's left clamp
            // sits; 0 means the whole zone is searched.
            int stabEnd = FindStabilizationEndIndex(rm, timeIdx, hfIdx);
            if (stabEnd < 0) stabEnd = 0;

            bool isExoDown = analysisHelper.IsExothermDown(rf);

            // Primary detector: DSCAuto. The turning-point detector on the post-stabilization
            // segment is used only when DSCAuto yields no candidate.
            var candidateIndices = new List<int>();
            var intelligentPeaks = DetectPeaksViaIntelligentAnalysis(rf, zoneIndex, heatFlowVariable, stabEnd);
            if (intelligentPeaks != null)
            {
                foreach (var peak in intelligentPeaks)
                {
                    if (double.IsNaN(peak.LeftTimeLimit) || double.IsNaN(peak.RightTimeLimit))
                        continue;
                    if (peak.RightTimeLimit <= peak.LeftTimeLimit)
                        continue;

                    // The apex is looked up by time over the whole zone: the minimum for
                    // exothermic-down data, otherwise the maximum. Two windows that yield the same
                    // row add it only once.
                    int apexIdx = FindApexIndexInTimeWindow(rm, timeIdx, hfIdx,
                        peak.LeftTimeLimit, peak.RightTimeLimit, isExoDown);

                    if (apexIdx >= 0 && !candidateIndices.Contains(apexIdx))
                        candidateIndices.Add(apexIdx);
                }
            }

            if (candidateIndices.Count == 0)
            {
                var segmentPeaks = DetectPeaksOnPostStabilizationSegment(rf, zoneIndex, heatFlowVariable, stabEnd);
                if (segmentPeaks != null)
                {
                    foreach (var p in segmentPeaks)
                    {
                        // A turning-point peak whose value is 0 and that sits exactly on the first
                        // row of the segment is skipped.
                        if (p.PeakValue == 0 && p.PeakIndex == stabEnd)
                            continue;

                        if (p.PeakIndex >= 0 && !candidateIndices.Contains(p.PeakIndex))
                            candidateIndices.Add(p.PeakIndex);
                    }
                }
            }

            if (candidateIndices.Count == 0)
                return SingleRegionFallback(rf, zoneIndex, heatFlowVariable);

            // Sorting by row makes neighbouring candidates adjacent, which the midpoint clamps
            // below rely on.
            candidateIndices.Sort();

            // Baseline and noise come from the stretch between the stabilization end and the first
            // candidate apex (at least 20 points).
            int neighbourLeftClamp = Math.Max(0, stabEnd);
            // Example: stabEnd 200 and a first apex at 450 take rows 200 to 449, while a first
            // apex at 210 still takes rows 200 to 219, the 20-row minimum. Every candidate shares
            // this one baseline and sigma.
            int neighbourRightClamp = Math.Min(rm.PointCount, Math.Max(neighbourLeftClamp + 20,
                candidateIndices[0]));
            EstimateBaselineAndNoise(
                rm, hfIdx, neighbourLeftClamp, neighbourRightClamp, out double globalBaseline, out double globalSigma);

            int globalRightBoundLimit = rm.PointCount - 1;

            var candidates = new List<CandidateRegion>();
            for (int k = 0; k < candidateIndices.Count; k++)
            {
                int apexIdx = candidateIndices[k];

                // Clamps split the space halfway between neighbouring apexes. Example: apexes 400
                // and 800 with stabEnd 200 and 1500 rows give clamps [200, 600] and [600, 1499].
                int candidateLeftClamp = k == 0
                    ? stabEnd
                    : (candidateIndices[k - 1] + apexIdx) / 2;
                int candidateRightClamp = k == candidateIndices.Count - 1
                    ? globalRightBoundLimit
                    : (apexIdx + candidateIndices[k + 1]) / 2;

                RefinePeakLimits(
                    rm, timeIdx, hfIdx, apexIdx, candidateLeftClamp, candidateRightClamp,
                    globalBaseline, globalSigma,
                    out int refinedLeftIdx, out int refinedRightIdx);

                if (refinedRightIdx <= refinedLeftIdx)
                    continue;

                double score = ScoreBaselineSubtractedArea(
                    rm, timeIdx, hfIdx, refinedLeftIdx, refinedRightIdx,
                    globalBaseline);

                // Candidates whose refined window has an area of 1e-12 or less are dropped.
                if (double.IsNaN(score) || score <= ZeroThreshold)
                    continue;

                double apexTime = rm.GetDouble(timeIdx, apexIdx);
                // ApexValue keeps the raw sign, so exothermic-down apexes stay negative.
                double apexHfRaw = rm.GetDouble(hfIdx, apexIdx);
                double refinedLeftTime = rm.GetDouble(timeIdx, refinedLeftIdx);
                double refinedRightTime = rm.GetDouble(timeIdx, refinedRightIdx);
                if (double.IsNaN(refinedLeftTime) || double.IsNaN(refinedRightTime) || refinedRightTime <= refinedLeftTime)
                    continue;

                candidates.Add(new CandidateRegion
                {
                    ApexIdx = apexIdx,
                    ApexTime = apexTime,
                    ApexValue = apexHfRaw,
                    LeftSec = refinedLeftTime,
                    RightSec = refinedRightTime,
                    Score = score
                });
            }

            if (candidates.Count == 0)
                return SingleRegionFallback(rf, zoneIndex, heatFlowVariable);

            // Larger area ranks first, and equal areas go to the earlier apex.
            var ranked = candidates.OrderByDescending(c => c.Score).ThenBy(c => c.ApexIdx);

            // With topN 1, the best candidate is returned without any overlap check.
            if (topN == 1)
                return new List<PeakRegion> { ToPeakRegion(ranked.First()) };

            // Walk the top-ranked candidates in order and skip any whose time range overlaps a
            // candidate already accepted.
            var top = ranked.Take(TopKForRanking).ToList();
            var deduped = new List<CandidateRegion>();
            foreach (var c in top)
            {
                // Ranges are closed, so two candidates that merely touch at one time count as
                // overlapping. Only the top eight are considered, so fewer than topN regions may
                // come back.
                bool overlapsWinner = deduped.Any(w =>
                    !(c.RightSec < w.LeftSec) && !(c.LeftSec > w.RightSec));
                if (overlapsWinner) continue;

                deduped.Add(c);
                if (deduped.Count >= topN) break;
            }

            if (deduped.Count == 0)
                return SingleRegionFallback(rf, zoneIndex, heatFlowVariable);

            // The accepted regions come back in apex order, not score order.
            return deduped.OrderBy(c => c.ApexIdx).Select(ToPeakRegion).ToList();
        }

        /// <summary>
        /// Copies a ranked candidate into PeakRegion, with limits and apex time in experiment
        /// seconds.
        /// </summary>
        private static PeakRegion ToPeakRegion(CandidateRegion c)
        {
            return new PeakRegion
            {
                PeakIndex = c.ApexIdx,
                PeakTime = c.ApexTime,
                PeakValue = c.ApexValue,
                LeftTimeLimit = c.LeftSec,
                RightTimeLimit = c.RightSec
            };
        }

        // Finds the apex index in the time window [leftTimeSec, rightTimeSec].
        // For exothermic-down instrument-space data (heat flow more negative at apex),
        // finds the minimum value. For exothermic-up data, finds the maximum value.
        private static int FindApexIndexInTimeWindow(
            IResultsMatrix matrix, int timeIdx, int hfIdx,
            double leftTimeSec, double rightTimeSec, bool isExoDown)
        {
            // Scans every row and tests its time against the closed window, so rows need not be in
            // time order. Returns -1 when no row in the window has both a time and a heat flow.
            int n = matrix.PointCount;
            int apexIdx = -1;
            double bestValue = isExoDown ? double.MaxValue : double.MinValue;

            for (int i = 0; i < n; i++)
            {
                double time = matrix.GetDouble(timeIdx, i);
                if (double.IsNaN(time)) continue;

                if (time < leftTimeSec || time > rightTimeSec) continue;

                double hf = matrix.GetDouble(hfIdx, i);
                if (double.IsNaN(hf)) continue;

                // The comparison is strict, so among equal values the earliest row wins.
                bool isBetter = isExoDown
                    ? (hf < bestValue)
                    : (hf > bestValue);

                if (isBetter)
                {
                    bestValue = hf;
                    apexIdx = i;
                }
            }

            return apexIdx;
        }

        /// <summary>
        /// The fallback reads the given zone, or the last zone of the file when no zone is given. It returns one region running from
        /// the stabilization point (or the first row) to the last row, with PeakValue 0. When there
        /// is no usable matrix or time channel, both limits are 0.
        /// </summary>
        private static List<PeakRegion> SingleRegionFallback(ResultsFileMercury rf, Guid heatFlowVariable)
        {
            // A null or empty file gives index -1, so no zone is read.
            return SingleRegionFallback(rf, (rf?.Count ?? 0) - 1, heatFlowVariable);
        }

        private static List<PeakRegion> SingleRegionFallback(ResultsFileMercury rf, int zoneIndex, Guid heatFlowVariable)
        {
            int lastZoneIdx = zoneIndex;
            int stabIdx = 0;
            int lastIdx = 0;
            int stabTimeIdx = -1;
            IResultsMatrix lastMatrix = null;
            if (lastZoneIdx >= 0)
            {
                lastMatrix = rf[lastZoneIdx].Matrix;
                if (lastMatrix != null && lastMatrix.PointCount >= 2)
                {
                    stabTimeIdx = lastMatrix.GetVariableIndex(VariableConstants.ExperimentTimeSeconds);
                    lastIdx = lastMatrix.PointCount - 1;
                    if (stabTimeIdx >= 0 && heatFlowVariable != Guid.Empty)
                    {
                        int stabHfIdx = lastMatrix.GetVariableIndex(heatFlowVariable);
                        if (stabHfIdx >= 0)
                        {
                            int computed = FindStabilizationEndIndex(lastMatrix, stabTimeIdx, stabHfIdx);
                            // The stabilization index is used only when it lies strictly between
                            // the first and last rows; otherwise the region starts at row 0.
                            if (computed > 0 && computed < lastIdx)
                                stabIdx = computed;
                        }
                    }
                }
            }

            double leftFallback = 0;
            double rightFallback = 0;
            if (lastMatrix != null && stabTimeIdx >= 0 && lastIdx > 0)
            {
                // Example: 500 rows with stabilization at row 120 give limits time[120] and
                // time[499], with PeakTime at their midpoint and PeakIndex 120.
                leftFallback = lastMatrix.GetDouble(stabTimeIdx, stabIdx);
                rightFallback = lastMatrix.GetDouble(stabTimeIdx, lastIdx);
            }

            return new List<PeakRegion>
            {
                new PeakRegion
                {
                    PeakIndex = stabIdx,
                    PeakTime = (leftFallback + rightFallback) / 2.0,
                    PeakValue = 0,
                    LeftTimeLimit = leftFallback,
                    RightTimeLimit = rightFallback
                }
            };
        }

        /// <summary>
        /// One ranked candidate: its apex row, time and raw heat flow, its refined limits in
        /// seconds, and its baseline-subtracted area as the score.
        /// </summary>
        private struct CandidateRegion
        {
            public int ApexIdx;
            public double ApexTime;
            public double ApexValue;
            public double LeftSec;
            public double RightSec;
            public double Score;
        }
    }
}
