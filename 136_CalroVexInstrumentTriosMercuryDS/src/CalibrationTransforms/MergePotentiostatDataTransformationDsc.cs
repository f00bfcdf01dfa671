/*
 * Merges a DSC run's temperature onto a second results file's time series. The list overload of
 * CanTransform accepts exactly two files: one must be a Mercury DSC file whose document
 * RunningState is Run and which has experiment time and a temperature variable; the other must
 * have experiment time plus at least one further variable. Transform collects the DSC
 * time/temperature pairs into a matrix sorted by time. It then clones the other file and writes a
 * linearly interpolated temperature at each of the clone's time points. Only the clone is
 * returned, with baseFileIndex set to the source file's position, and the source file name becomes
 * the results log text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using Properties = CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms
{
    public class MergePotentiostatDataTransformationDsc : ResultsTransformation
    {
        private const string FileNameModifierValue = "-temp";
        /// <summary>
        /// Checked in this order, and the first one a matrix contains wins, so the generic
        /// Temperature variable is preferred over the sample, average and uncalibrated sample
        /// temperatures.
        /// </summary>
        private static readonly Guid[] DscTemperatureCandidates =
            {
                VariableConstants.Temperature,
                ThermalVariableConstants.IdFepSampleTemperature_C,
                ThermalVariableConstants.IdFepSampleTemperatureAvg_C,
                ThermalVariableConstants.IdFepSampleTemperatureUncal_C,
            };

        [Localizable(false)]
        public override string Type => MercuryDscTransformationTypes.MergePotentiostatData;

        public override string FileNameModifier => FileNameModifierValue;

        public override string TransformationName => Properties.Resources.TransformationNameMergePotentiostatData;

        public override ResultsDocDefaultViews DefaultViews => new(false, ResultsDocDefaultViewType.TimeSeries);

        /// <summary>
        /// The single-file overloads always refuse, because this transformation needs a DSC file
        /// and a second file together.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            return false;
        }

        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        public override bool CanTransform(List<IResultsFile> results)
        {
            // Null input, or any count other than two, is refused before either file is inspected.
            if (results == null || results.Count != 2)
            {
                return false;
            }

            // The result is -1 when neither file is DSC, and also when both are, so the roles are
            // never ambiguous.
            var dscBaseIndex = FindDscBaseIndex(results);
            if (dscBaseIndex < 0)
            {
                return false;
            }

            var cyclerIndex = dscBaseIndex == 0 ? 1 : 0;
            return IsCyclerSeriesFile(results[cyclerIndex], results[dscBaseIndex]);
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = -1;
            // Cleared first so that an early return leaves no log text from an earlier call.
            AdditionalTextForResultsLog = null;
            var output = new List<IResultsFile>();

            if (!CanTransform(results))
            {
                return output;
            }

            var dscBaseIndex = FindDscBaseIndex(results);
            var cyclerIndex = dscBaseIndex == 0 ? 1 : 0;
            if (dscBaseIndex < 0 || cyclerIndex < 0)
            {
                return output;
            }

            var potBaseFile = results[cyclerIndex];
            // The name is taken from the original file's document before cloning, and only the
            // bare file name without its directory is kept.
            var potentiostatFilename = string.Empty;
            if (potBaseFile.Doc != null && !string.IsNullOrEmpty(potBaseFile.Doc.FileName))
            {
                potentiostatFilename = Path.GetFileName(potBaseFile.Doc.FileName);
            }

            TimeSeries tempSeries;
            // The DSC file is read under a Transaction, which the using block disposes on both the
            // early return and the normal exit.
            using (Transaction.On(results[dscBaseIndex]))
            {
                if (!TryBuildDscTemperatureSeries(results[dscBaseIndex], out tempSeries))
                {
                    return output;
                }
            }

            baseFileIndex = cyclerIndex;
            var potBaseClone = potBaseFile.Clone() as IResultsFile;
            if (potBaseClone == null)
            {
                return output;
            }

            // Temperatures are written into the clone's matrices, and the clone is the only file
            // in the output.
            ApplyDscTemperatureToCycler(potBaseClone, tempSeries);
            output.Add(potBaseClone);

            if (!string.IsNullOrEmpty(potentiostatFilename))
            {
                AdditionalTextForResultsLog = potentiostatFilename;
            }

            return output;
        }

        /// <summary>
        /// Scans every file. A second DSC match returns -1 at once; for example, [dsc, other] gives
        /// 0 and [dsc, dsc] gives -1.
        /// </summary>
        private static int FindDscBaseIndex(IReadOnlyList<IResultsFile> results)
        {
            var dscIndex = -1;
            for (var i = 0; i < results.Count; i++)
            {
                if (IsDscResultsFile(results[i]))
                {
                    if (dscIndex >= 0)
                    {
                        return -1;
                    }

                    dscIndex = i;
                }
            }

            return dscIndex;
        }

        /// <summary>
        /// A file qualifies only if at least one of its zones has points, experiment time and one
        /// of the candidate temperature variables; a non-Run document or a different file type
        /// fails at once.
        /// </summary>
        private static bool IsDscResultsFile(IResultsFile file)
        {
            if (file == null || file.Doc?.RunningState != RunningState.Run)
            {
                return false;
            }

            if (file is not ResultsFileMercuryDSC || file.Count == 0)
            {
                return false;
            }

            for (var j = 0; j < file.Count; j++)
            {
                var matrix = file[j].Matrix;
                if (matrix.PointCount == 0 ||
                    !matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds))
                {
                    continue;
                }

                var dscTempVariable = FindDscTemperatureSourceVariable(matrix);
                if (dscTempVariable != Guid.Empty)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Guid.Empty is the "no temperature variable" result that callers test for.
        /// </summary>
        private static Guid FindDscTemperatureSourceVariable(ResultsMatrix matrix)
        {
            foreach (var candidate in DscTemperatureCandidates)
            {
                if (matrix.ContainsVariable(candidate))
                {
                    return candidate;
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// The second file must be a different object from the DSC file, with at least one zone
        /// that has points, experiment time and at least one merge candidate, so the clone has data
        /// for the temperature to line up with.
        /// </summary>
        private static bool IsCyclerSeriesFile(IResultsFile file, IResultsFile dscFile)
        {
            if (file == null || file == dscFile || file.Count == 0)
            {
                return false;
            }

            for (var i = 0; i < file.Count; i++)
            {
                var matrix = file[i].Matrix;
                if (matrix.PointCount == 0 ||
                    !matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds) ||
                    !GetMergeCandidateVariables(matrix).Any())
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Temperature is excluded because the merge writes it, so a file holding only time and
        /// temperature is not treated as mergeable data.
        /// </summary>
        private static IEnumerable<Guid> GetMergeCandidateVariables(ResultsMatrix matrix)
        {
            return matrix
                .GetVariables()
                .Where(v => v != VariableConstants.ExperimentTimeSeconds &&
                            v != VariableConstants.Temperature);
        }

        /// <summary>
        /// Pairs from every usable zone are pooled, and each zone may use a different candidate
        /// variable. Rows with NaN time are dropped, but NaN temperatures are kept. The method
        /// returns false when no pair survives.
        /// </summary>
        private static bool TryBuildDscTemperatureSeries(IResultsFile dscFile, out TimeSeries temperatureSeries)
        {
            temperatureSeries = null;
            var timeTempPairs = new List<double[]>();
            for (var fileZone = 0; fileZone < dscFile.Count; fileZone++)
            {
                var matrix = dscFile[fileZone].Matrix;
                if (matrix.PointCount == 0 ||
                    !matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds))
                {
                    continue;
                }

                var dscTempVariable = FindDscTemperatureSourceVariable(matrix);
                if (dscTempVariable == Guid.Empty)
                {
                    continue;
                }

                var pointCount = matrix.PointCount;
                var timeSeconds = matrix.GetDoubles(
                    matrix.GetVariableIndex(VariableConstants.ExperimentTimeSeconds),
                    0,
                    pointCount,
                    true);
                var temperature = matrix.GetDoubles(
                    matrix.GetVariableIndex(dscTempVariable),
                    0,
                    pointCount,
                    true);
                for (var i = 0; i < pointCount; i++)
                {
                    if (double.IsNaN(timeSeconds[i]))
                    {
                        continue;
                    }

                    timeTempPairs.Add(new[] { timeSeconds[i], temperature[i] });
                }
            }

            if (timeTempPairs.Count == 0)
            {
                return false;
            }

            // Pooled zones can overlap or arrive out of order, so the pairs go into a two-column
            // matrix that is sorted on column 0 (time) for the interpolation lookup.
            var sortedPairs = new TAMatrix(timeTempPairs.Count, 2);
            for (var i = 0; i < timeTempPairs.Count; i++)
            {
                sortedPairs[i, 0] = timeTempPairs[i][0];
                sortedPairs[i, 1] = timeTempPairs[i][1];
            }

            sortedPairs.Sort(0);

            // Because the sort comes first, MaxTime is the latest DSC time. Any cycler point later
            // than that gets NaN.
            temperatureSeries = new TimeSeries
                                {
                                    Matrix = sortedPairs,
                                    MaxTime = sortedPairs[sortedPairs.RowCount - 1, 0],
                                };
            return true;
        }

        private static void ApplyDscTemperatureToCycler(IResultsFile cyclerClone, TimeSeries dscTemperatureSeries)
        {
            // Zones without points or without experiment time are left untouched.
            for (var fileZone = 0; fileZone < cyclerClone.Count; fileZone++)
            {
                var matrix = cyclerClone[fileZone].Matrix;
                if (matrix.PointCount == 0 ||
                    !matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds))
                {
                    continue;
                }

                // An existing Temperature column in the clone is overwritten, and a missing one is
                // created first.
                if (!matrix.ContainsVariable(VariableConstants.Temperature))
                {
                    matrix.AddVariable(VariableConstants.Temperature);
                }

                var pointCount = matrix.PointCount;
                var timeSeconds = matrix.GetDoubles(
                    matrix.GetVariableIndex(VariableConstants.ExperimentTimeSeconds),
                    0,
                    pointCount,
                    true);
                var interpolatedTemperature = new double[pointCount];
                for (var i = 0; i < pointCount; i++)
                {
                    var time = timeSeconds[i];
                    // Each point is interpolated on its own, so a NaN time produces a NaN
                    // temperature only for that row.
                    interpolatedTemperature[i] = Interpolate(
                        dscTemperatureSeries.Matrix,
                        dscTemperatureSeries.MaxTime,
                        time);
                }

                matrix.SetValues(
                    matrix.GetVariableIndex(VariableConstants.Temperature),
                    0,
                    pointCount,
                    interpolatedTemperature);
            }
        }

        /// <summary>
        /// Linear interpolation on the sorted DSC matrix. With rows (10 s, 50) and (20 s, 70) and
        /// thisTime 15, the result is (70-50)*(15-10)/(20-10)+50 = 60.
        /// </summary>
        private static double Interpolate(TAMatrix matrix, double maxTime, double thisTime)
        {
            if (double.IsNaN(thisTime) || thisTime > maxTime)
            {
                return double.NaN;
            }

            // rowIndices supplies the two rows used as the lower and upper points for thisTime.
            matrix.IndexOf(0, thisTime, true, out var rowIndices);
            var x1 = matrix[rowIndices[0], 0];
            var x2 = matrix[rowIndices[1], 0];
            var y1 = matrix[rowIndices[0], 1];
            var y2 = matrix[rowIndices[1], 1];
            // When both indices name the same row, the division would be by zero, so that row's
            // temperature is returned directly.
            if (rowIndices[0] != rowIndices[1])
            {
                return ((y2 - y1) * (thisTime - x1) / (x2 - x1)) + y1;
            }

            return y2;
        }

        /// <summary>
        /// Holds the time-sorted DSC matrix and its last time, which together form the range that
        /// Interpolate may use.
        /// </summary>
        private sealed class TimeSeries
        {
            public TAMatrix Matrix { get; set; }
            public double MaxTime { get; set; }
        }
    }
}
