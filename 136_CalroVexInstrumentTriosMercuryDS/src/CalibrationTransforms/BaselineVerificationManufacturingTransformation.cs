/*
 * Turns a DSC baseline verification run, whose zones repeat in groups of low isotherm, ramp and
 * high isotherm, into a summary zone of cycle-averaged ramp data. CanTransform decides which files
 * qualify. TransformIndividualFile sets _cycleCount from the zone count and then calls
 * PrepareMatrix, which averages the ramps into the shared _matrix, feeds the part after the first
 * 120 seconds to a Statistics object, and fills the best-fit and difference columns; those columns
 * are then copied into a new Summary zone. PrepareT1Matrix and DoDataRange read the same ramp
 * zones and also need _cycleCount set first, and AddSummaryEntry appends one row of test value,
 * pass values and result codes to a summary zone.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.CommonComponents.Variables;

using CalroVex.ThermalCommon;
using CalroVex.InstrumentMercuryTypesDsc;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms
{
    /// <summary>
    /// The protected fields carry state between the helper calls and are overwritten for each file
    /// that TransformIndividualFile processes, so derived classes must call the helpers in order on
    /// one file at a time.
    /// </summary>
    public class BaselineVerificationManufacturingTransformation : ResultsTransformation
    {
        #region Fields

        protected const int LowIsotherm = 0;
        protected const int HighIsotherm = 1;
        /// <summary>
        /// Column indices into the six-column _matrix and _matrixT1 built by PrepareMatrix and
        /// PrepareT1Matrix; the summary zone's columns are numbered separately by AddVariable.
        /// </summary>
        protected const int TemperatureMeanColumn = 0;
        protected const int HeatFlowMeanColumn = 1;
        protected const int HeatFlowStandardDeviationColumn = 2;
        protected const int HeatFlowBestFitColumn = 3;
        protected const int HeatFlowDiffColumn = 4;
        protected const int TimeMeanColumn = 5;
        /// <summary>
        /// Zone offsets inside one three-zone cycle: cycle i's ramp is zone FirstRampStepIndex + i
        /// * 3, so cycle 2 uses zone 7.
        /// </summary>
        protected const int FirstLowIsoStepIndex = 0;
        protected const int FirstRampStepIndex = 1;
        protected const int FirstHighIsoStepIndex = 2;

        /// <summary>   Number of cycles. </summary>
        protected int _cycleCount;
        /// <summary>   The matrix. </summary>
        protected TAMatrix _matrix;
        /// <summary>
        /// Same layout as _matrix, built from the T1 heat flow and sample thermocouple signals;
        /// filled only when _performT1 is set.
        /// </summary>
        protected TAMatrix _matrixT1;
        /// <summary>   The mean stastics. </summary>
        protected Statistics _meanStastics;
        /// <summary>   The first mean temporary. </summary>
        protected double _firstMeanTemp;
        /// <summary>
        /// Mean temperature interpolated 120 seconds after the first averaged ramp time in
        /// _matrixT1.
        /// </summary>
        protected double _firstMeanTempT1;

        protected const string PassText = "-pass ";
        protected const string FailText = "-fail ";
        /// <summary>
        /// Undefined is 0, so a result left at the int default reads as Undefined.
        /// </summary>
        protected enum TestResult { Undefined = 0, Pass = 1, Fail = 2 };

        /// <summary>
        /// Decides whether PrepareT1Matrix does any work and whether AddSummaryEntry writes the T1
        /// columns.
        /// </summary>
        protected bool _performT1;

        #endregion

        #region Properties

        /// <summary>   Gets the transformation type. </summary>
        /// <value> The type. </value>
        public override string Type
        {
            get
            {
                return MercuryDscTransformationTypes.MfgBaseline;
            }
        }

        /// <summary>   Gets the filename modifier. </summary>
        /// <value> The filename modifier. </value>
        public override string FileNameModifier
        {
            get
            {
                return "-mbaseline";
            }
        }

        /// <summary>   Gets the transformation name. </summary>
        /// <value> The name of the transformation. </value>
        public override string TransformationName
        {
            get
            {
                return ThermalResources.Properties.Resources.TransformationNameBaselineVerificationManufacturing;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>   Query if 'results' can transform. </summary>
        /// <param name="results">  The results. </param>
        /// <returns>   True if it can transform, false if not. </returns>
        public override bool CanTransform(List<IResultsFile> results)
        {
            bool res = false;
            // UserLevel is compared by value, so Expert and any level with a lower value pass; an
            // empty list always gives false.
            if (Utils.MainApp.App.UserLevel <= CalroVex.Utils.UserLevels.Expert && results.Count > 0)
            {
                res = true;
                InstrumentType InstType = InstrumentType.DSC;

                // A wrong instrument type, a file that is not a ResultsFileMercury, or missing
                // variables end the check at once, while a wrong test type, running state or
                // existing summary only clear res and let the loop go on.
                foreach (IResultsFile resultsFile in results)
                {
                    if (resultsFile.InstrumentType != InstType)
                    {
                        return false;
                    }
                    ResultsFileMercury mercuryResultsFile = resultsFile as ResultsFileMercury;
                    if (mercuryResultsFile == null)
                    {
                        return false;
                    }

                    // Both the manufacturing baseline test and the Standard test type are
                    // accepted.
                    if (mercuryResultsFile.ProcedurePreamble == null ||
                        (mercuryResultsFile.ProcedurePreamble.Test_TestType != InstrumentMercuryTypesDsc.TestOptionDSC.BaselineVerificationManufacturing &&
                         mercuryResultsFile.ProcedurePreamble.Test_TestType != InstrumentMercuryTypesDsc.TestOptionDSC.Standard)) // Manufacturing test
                    {
                        res = false;
                    }
                    // A file that is still acquiring data is rejected.
                    if (resultsFile.Doc.RunningState == RunningState.Running)
                    {
                        res = false;
                    }
                    // Any Summary zone, such as the one TransformIndividualFile adds, excludes the
                    // file, so a file that has been transformed is not offered again.
                    foreach (IResultsZone resultsZone in resultsFile)
                    {
                        if (resultsZone.ProcedureType == ProcedureType.Summary)
                        {
                            res = false;
                        }
                    }

                    // Only the first zone is checked for the Temperature and HeatFlow variables
                    // that PrepareMatrix and GetMeanHeatFlow read.
                    if (!resultsFile[0].Matrix.ContainsVariable(VariableConstants.Temperature) ||
                        !resultsFile[0].Matrix.ContainsVariable(VariableConstants.HeatFlow)) //starts at zero not 1
                    {
                        return false;
                    }
                }
            }
            return res;
        }

        /// <summary>   Query if 'results' can transform. </summary>
        /// <param name="results">      The results. </param>
        /// <param name="stepIndices">  The step indices. </param>
        /// <returns>   True if it can transform, false if not. </returns>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            // Transforming a selected subset of steps is never offered.
            return false;
        }

        /// <summary>   Transforms.</summary>
        /// <param name="results">  The results. </param>
        /// <returns>   An IResultsFile. </returns>
        public List<IResultsFile> Transform(IResultsFile results)
        {
            int successCount;
            // Delegates to the inherited list overload of Transform and discards its success
            // count.
            return Transform(new List<IResultsFile> { results }, out successCount);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Form for when no T1 test exists: the T1 value, T1 pass value and T1 result are passed as
        /// zero.
        /// </summary>
        protected void AddSummaryEntry(IResultsZone summaryZone, string testName, double testValueT4T4P,
                                       double testPassValueT4, double testPassValueT4P,
                                       int testResultT4, int testResultT4P)
        {
            AddSummaryEntry(summaryZone, testName, testValueT4T4P, 0.0, 0.0, testPassValueT4, testPassValueT4P, 0, testResultT4, testResultT4P);
        }

        /// <summary>
        /// Appends one row to summaryZone's matrix; nothing is written when the T4T4P test value
        /// variable cannot be found.
        /// </summary>
        protected void AddSummaryEntry(IResultsZone summaryZone, string testName, double testValueT4T4P, double testValueT1, double testPassValueT1,
                                       double testPassValueT4, double testPassValueT4P,
                                       int testResultT1, int testResultT4, int testResultT4P)
        {
            Variable v = VariablesManager.Instance.FindVariable(ThermalVariableConstants.BaselineVerification_T4T4PTestValue);
            IVariablePreferences preferences = (Utils.MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            if (v != null)
            {
                // The new row's index is the point count before AddPoint, so a matrix with 3 rows
                // gets its new row at index 3.
                int pointIndex = summaryZone.Matrix.PointCount;
                summaryZone.Matrix.AddPoint();
                summaryZone.Matrix.SetValue(ThermalVariableConstants.BaselineVerification_TestName, pointIndex, testName);
                summaryZone.Matrix.SetValue(ThermalVariableConstants.BaselineVerification_T4T4PTestValue, pointIndex, testValueT4T4P);
                // T1 columns are written only when _performT1 is set, so otherwise the summary has
                // no T1 values.
                if (_performT1)
                {
                    summaryZone.Matrix.SetValue(ThermalVariableConstants.BaselineVerification_T1TestValue, pointIndex, testValueT1);
                }

                // Each pass value is converted with the T4T4P variable's display conversion and
                // the user's preferences, so the pass limits are stored in display form while the
                // test values are stored as passed in.
                testPassValueT1 = v.ConvertToDisplay(testPassValueT1, preferences, null);
                if (_performT1)
                {
                    summaryZone.Matrix.SetValue(ThermalVariableConstants.BaselineVerification_TestPassValueT1, pointIndex, testPassValueT1);
                }
                if (_performT1)
                {
                    summaryZone.Matrix.SetValue(ThermalVariableConstants.BaselineVerification_TestResultT1, pointIndex, testResultT1);
                }

                testPassValueT4 = v.ConvertToDisplay(testPassValueT4, preferences, null);
                summaryZone.Matrix.SetValue(ThermalVariableConstants.BaselineVerification_TestPassValueT4, pointIndex, testPassValueT4);
                summaryZone.Matrix.SetValue(ThermalVariableConstants.BaselineVerification_TestResultT4, pointIndex, testResultT4);

                testPassValueT4P = v.ConvertToDisplay(testPassValueT4P, preferences, null);
                summaryZone.Matrix.SetValue(ThermalVariableConstants.BaselineVerification_TestPassValueT4P, pointIndex, testPassValueT4P);
                summaryZone.Matrix.SetValue(ThermalVariableConstants.BaselineVerification_TestResultT4P, pointIndex, testResultT4P);
            }
        }

        /// <summary>   Gets the mean heat flow. </summary>
        /// <param name="zone"> The zone. </param>
        /// <returns>   The mean heat flow. </returns>
        protected double GetMeanHeatFlow(IResultsZone zone)
        {
            // Takes the last 100 points at most: with 250 points the window is indices 150 to 249,
            // and with 40 points it is all 40 from index 0.
            int start = Math.Max(zone.Matrix.PointCount - 100, 0);
            int hundredOrFewer = Math.Min(zone.Matrix.PointCount, 100);
            int nanCount = 0;
            double avg = Double.NaN;
            double sum = 0.0;
            for (int i = 0; i < hundredOrFewer; ++i)
            {
                double hf = zone.Matrix.GetDouble(VariableConstants.HeatFlow, start + i);
                // NaN samples are skipped and left out of the divisor.
                if (!Double.IsNaN(hf))
                {
                    sum += hf;
                }
                else
                {
                    nanCount++;
                }
            }
            // When every sample is NaN, or the zone has no points, avg stays NaN; 100 samples with
            // 10 NaN divide the sum by 90.
            if (nanCount < hundredOrFewer)
            {
                avg = sum / (hundredOrFewer - nanCount);
            }

            return avg;
        }

        /// <summary>   Prepare matrix. </summary>
        /// <param name="input">    The input. </param>
        protected void PrepareMatrix(IResultsFile input)
        {
            // Ramps differ in length, so every cycle is cut to the shortest ramp: ramps of 500,
            // 480 and 510 points give 480 rows. Rows line up by index, not by time or temperature.
            int minSize = 0;
            for (int i = 0; i < _cycleCount; ++i)
            {
                // Needs _cycleCount set beforehand; the mean divisions below assume it is above
                // zero.
                int cycleSize = input[FirstRampStepIndex + i * 3].Matrix.PointCount;
                if (i == 0 || cycleSize < minSize)
                {
                    minSize = cycleSize;
                }
            }
            _matrix = new TAMatrix(minSize, 6);

            List<double[]> heatFlows = new List<double[]>();
            List<double[]> temperatures = new List<double[]>();
            List<double[]> times = new List<double[]>();
            for (int i = 0; i < _cycleCount; ++i)
            {
                heatFlows.Add(input[FirstRampStepIndex + i * 3].Matrix.GetDoubles(VariableConstants.HeatFlow, 0, minSize, true));
                temperatures.Add(input[FirstRampStepIndex + i * 3].Matrix.GetDoubles(VariableConstants.Temperature, 0, minSize, true));
                times.Add(input[FirstRampStepIndex + i * 3].Matrix.GetDoubles(VariableConstants.ExperimentTimeSeconds, 0, minSize, true));
            }

            // Each row holds the per-index means over all cycles of temperature, time and heat
            // flow, plus the heat flow spread.
            for (int i = 0; i < minSize; ++i)
            {
                //Temperature Mean
                double sum = 0;
                for (int c = 0; c < _cycleCount; ++c)
                {
                    sum = sum + temperatures[c][i];
                }
                double avg = sum / _cycleCount;
                _matrix[i, 0] = avg;
                //Time Mean
                sum = 0;
                for (int c = 0; c < _cycleCount; ++c)
                {
                    sum = sum + times[c][i];
                }
                avg = sum / _cycleCount;
                _matrix[i, 5] = avg;

                //HeatFlow Mean
                sum = 0;
                for (int c = 0; c < _cycleCount; c++)
                {
                    sum = sum + heatFlows[c][i];
                }
                avg = sum / _cycleCount;
                _matrix[i, 1] = avg;

                //HeatFlow Sigma
                double sumOfMeanDifferenceSquared = 0;
                for (int c = 0; c < _cycleCount; c++)
                {
                    double hf = heatFlows[c][i];
                    double diffWithAvg = avg - hf;
                    sumOfMeanDifferenceSquared += diffWithAvg * diffWithAvg;
                }

                // Sample variance divides by n - 1, and a single cycle gives a spread of 0. Heat
                // flows 1.0, 1.2 and 1.4 have a mean of 1.2, squared differences summing to 0.08,
                // a variance of 0.04 and a deviation of 0.2.
                double variance = _cycleCount > 1 ? sumOfMeanDifferenceSquared / (_cycleCount - 1) : 0.0;
                double stdDev = variance > 0.0 ? Math.Sqrt(variance) : 0.0;
                _matrix[i, 2] = stdDev;

            }

            // The first 120 seconds after the first averaged ramp time are left out of the fit, so
            // a first mean time of 30 s puts the cut-off at 150 s; with no rows the cut-off is 0.
            double secondsAfterStart = minSize > 0 ? _matrix[0, 5] + 120.0 : 0.0;
            // _firstMeanTemp is the mean temperature interpolated at the cut-off time.
            _firstMeanTemp = _matrix.LinearInterpolate(TimeMeanColumn, TemperatureMeanColumn, secondsAfterStart, false);
            int firstMeanIndex = _matrix.FindNearestIndex(TimeMeanColumn, secondsAfterStart, -1, -1);

            // Statistics gets the temperature and mean heat flow columns for the minSize -
            // firstMeanIndex rows from firstMeanIndex on, so 480 rows with the cut-off nearest row
            // 60 give 420 rows.
            _meanStastics = new Statistics(_matrix, TemperatureMeanColumn, HeatFlowMeanColumn, minSize - firstMeanIndex, firstMeanIndex);

            for (int i = 0; i < minSize; ++i)
            {
                // Rows before the cut-off get NaN in the best-fit and difference columns. Later
                // rows get the value GetYAt returns for their temperature, and their mean heat
                // flow minus that value.
                bool isEarly = _matrix[i, TimeMeanColumn] < secondsAfterStart;
                double temperature = _matrix[i, TemperatureMeanColumn];
                double hfMean = _matrix[i, HeatFlowMeanColumn];
                double hfExpectedInLateRegion = _meanStastics.GetYAt(temperature);
                double hfDifference = hfMean - hfExpectedInLateRegion;

                _matrix[i, HeatFlowBestFitColumn] = isEarly ? Double.NaN : hfExpectedInLateRegion;
                _matrix[i, HeatFlowDiffColumn] = isEarly ? Double.NaN : hfDifference;
            }
        }

        /// <summary>
        /// Repeats PrepareMatrix for the T1 heat flow and sample thermocouple signals, writing
        /// _matrixT1 and _firstMeanTempT1; it does nothing unless _performT1 is set.
        /// </summary>
        protected void PrepareT1Matrix(IResultsFile file)
        {
            if (_performT1)
            {
                int minSize = 0;
                for (int i = 0; i < _cycleCount; ++i)
                {
                    int cycleSize = file[FirstRampStepIndex + i * 3].Matrix.PointCount;
                    if (i == 0 || cycleSize < minSize)
                    {
                        minSize = cycleSize;
                    }
                }
                _matrixT1 = new TAMatrix(minSize, 6);

                List<double[]> heatFlows = new List<double[]>();
                List<double[]> temperatures = new List<double[]>();
                List<double[]> times = new List<double[]>();
                for (int i = 0; i < _cycleCount; ++i)
                {
                    heatFlows.Add(file[FirstRampStepIndex + i * 3].Matrix.GetDoubles(
                        ThermalVariableConstants.HeatFlowT1, 0, minSize, true));
                    temperatures.Add(file[FirstRampStepIndex + i * 3].Matrix.GetDoubles(
                        ThermalVariableConstants.SampleTC, 0, minSize, true));
                    times.Add(file[FirstRampStepIndex + i * 3].Matrix.GetDoubles(VariableConstants.ExperimentTimeSeconds, 0, minSize, true));
                }

                for (int i = 0; i < minSize; ++i)
                {
                    //Temperature Mean
                    double sum = 0;
                    for (int c = 0; c < _cycleCount; ++c)
                    {
                        sum = sum + temperatures[c][i];
                    }
                    double avg = sum / _cycleCount;
                    _matrixT1[i, 0] = avg;
                    //Time Mean
                    sum = 0;
                    for (int c = 0; c < _cycleCount; ++c)
                    {
                        sum = sum + times[c][i];
                    }
                    avg = sum / _cycleCount;
                    _matrixT1[i, 5] = avg;

                    //HeatFlow Mean
                    sum = 0;
                    for (int c = 0; c < _cycleCount; c++)
                    {
                        sum = sum + heatFlows[c][i];
                    }
                    avg = sum / _cycleCount;
                    _matrixT1[i, 1] = avg;

                    //HeatFlow Sigma
                    double sumOfMeanDifferenceSquared = 0;
                    for (int c = 0; c < _cycleCount; c++)
                    {
                        double hf = heatFlows[c][i];
                        double diffWithAvg = avg - hf;
                        sumOfMeanDifferenceSquared += diffWithAvg * diffWithAvg;
                    }

                    double variance = _cycleCount > 1 ? sumOfMeanDifferenceSquared / (_cycleCount - 1) : 0.0;
                    double stdDev = variance > 0.0 ? Math.Sqrt(variance) : 0.0;
                    _matrixT1[i, 2] = stdDev;
                }

                double secondsAfterStart = minSize > 0 ? _matrixT1[0, 5] + 120.0 : 0.0;
                _firstMeanTempT1 = _matrixT1.LinearInterpolate(TimeMeanColumn, TemperatureMeanColumn, secondsAfterStart, false);
                int firstMeanIndex = _matrixT1.FindNearestIndex(TimeMeanColumn, secondsAfterStart, -1, -1);

                // Overwrites _meanStastics, so after this call the field holds the T1 statistics
                // instead of those from PrepareMatrix.
                _meanStastics = new Statistics(_matrixT1, TemperatureMeanColumn, HeatFlowMeanColumn, minSize - firstMeanIndex, firstMeanIndex);

                for (int i = 0; i < minSize; ++i)
                {
                    bool isEarly = _matrixT1[i, TimeMeanColumn] < secondsAfterStart;
                    double temperature = _matrixT1[i, TemperatureMeanColumn];
                    double hfMean = _matrixT1[i, HeatFlowMeanColumn];
                    double hfExpectedInLateRegion = _meanStastics.GetYAt(temperature);
                    double hfDifference = hfMean - hfExpectedInLateRegion;

                    _matrixT1[i, HeatFlowBestFitColumn] = isEarly ? Double.NaN : hfExpectedInLateRegion;
                    _matrixT1[i, HeatFlowDiffColumn] = isEarly ? Double.NaN : hfDifference;
                }
            }
        }

        /// <summary>
        /// Finds the lowest and highest heat flow across all cycle ramps, cut to the shortest ramp
        /// as in PrepareMatrix, and ignores each ramp's first 120 seconds.
        /// </summary>
        protected void DoDataRange(IResultsFile file, out double minAttained, out double maxAttained)
        {
            int minSize = 0;
            for (int i = 0; i < _cycleCount; ++i)
            {
                int cycleSize = file[FirstRampStepIndex + i * 3].Matrix.PointCount;
                if (i == 0 || cycleSize < minSize)
                {
                    minSize = cycleSize;
                }
            }

            // If no point lies past 120 s, or _cycleCount is 0, minAttained stays at positive
            // infinity and maxAttained at negative infinity.
            minAttained = Double.PositiveInfinity;
            maxAttained = Double.NegativeInfinity;
            for (int i = 0; i < _cycleCount; ++i)
            {
                TAVector heatFlows = new TAVector(file[FirstRampStepIndex + i * 3].Matrix.GetDoubles(VariableConstants.HeatFlow, 0, minSize, true));
                TAVector times = new TAVector(file[FirstRampStepIndex + i * 3].Matrix.GetDoubles(VariableConstants.ExperimentTimeSeconds, 0, minSize, true));

                double firstTime = Double.NaN;
                for (int j = 0; j < minSize; ++j)
                {
                    double currentTime = times[j];
                    if (j == 0)
                    {
                        firstTime = currentTime;
                    }

                    // Time is measured from each cycle's own first ramp point and must be strictly
                    // over 120 s: with a first time of 1000 s, a point at 1120 s is skipped and
                    // one at 1121 s counts.
                    if (currentTime - firstTime > 120.0) // 2 minutes isothermal
                    {
                        double hf = heatFlows[j];
                        if (hf > maxAttained)
                        {
                            maxAttained = hf;
                        }
                        if (hf < minAttained)
                        {
                            minAttained = hf;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the verification on one results file: its cycles (low isotherm, ramp, high
        /// isotherm) are averaged by PrepareMatrix and the mean temperature, mean heat flow,
        /// standard deviation, best fit and difference are added to the file as a summary zone.
        /// </summary>
        /// <param name="file">The results file of one sample.</param>
        protected void TransformIndividualFile(IResultsFile file)
        {
            // Integer division, so 7 zones give 2 cycles and the seventh zone is ignored; fewer
            // than 3 zones give 0, and the file is left unchanged.
            _cycleCount = file.Count / 3;
            if (_cycleCount == 0)
            {
                return;
            }

            // _cycleCount must be set before this call, since PrepareMatrix divides by it and uses
            // it to find the ramp zones.
            PrepareMatrix(file);

            using (CalroVex.CommonComponents.General.Transaction.On(file))
            {
                IResultsZone summaryZone = file.AddZone(ProcedureType.Summary);
                summaryZone.Name = TransformationName;
                int pointCount = _matrix.RowCount;
                // The summary zone gets five columns; the time mean column of _matrix is not
                // copied.
                int temperatureColumn = summaryZone.Matrix.AddVariable(ThermalVariableConstants.BaselineVerification_TemperatureMean);
                int meanColumn = summaryZone.Matrix.AddVariable(ThermalVariableConstants.BaselineVerification_HeatFlowMean);
                int deviationColumn = summaryZone.Matrix.AddVariable(ThermalVariableConstants.BaselineVerification_HeatFlowStandardDeviation);
                int bestFitColumn = summaryZone.Matrix.AddVariable(ThermalVariableConstants.BaselineVerification_HeatFlowBestFit);
                int diffColumn = summaryZone.Matrix.AddVariable(ThermalVariableConstants.BaselineVerification_HeatFlowDiff);
                // With no rows, the zone still exists with its columns but no points.
                if (pointCount > 0)
                {
                    summaryZone.Matrix.AddPoint(pointCount);
                    summaryZone.Matrix.SetValues(temperatureColumn, 0, pointCount, _matrix.GetColumn(TemperatureMeanColumn).ToArray());
                    summaryZone.Matrix.SetValues(meanColumn, 0, pointCount, _matrix.GetColumn(HeatFlowMeanColumn).ToArray());
                    summaryZone.Matrix.SetValues(deviationColumn, 0, pointCount, _matrix.GetColumn(HeatFlowStandardDeviationColumn).ToArray());
                    summaryZone.Matrix.SetValues(bestFitColumn, 0, pointCount, _matrix.GetColumn(HeatFlowBestFitColumn).ToArray());
                    summaryZone.Matrix.SetValues(diffColumn, 0, pointCount, _matrix.GetColumn(HeatFlowDiffColumn).ToArray());
                }
            }
        }
        #endregion
    }
}
