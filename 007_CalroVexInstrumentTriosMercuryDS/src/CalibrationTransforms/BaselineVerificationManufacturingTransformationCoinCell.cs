/*
 * Builds the manufacturing baseline verification result for the coin cell T1 heat-flow sensor from
 * a results file whose steps repeat in groups of three per cycle: low isothermal, ramp, high
 * isothermal. CanTransform accepts a file only when the user level, instrument type, procedure
 * type, run state and the first zone's columns all qualify. PrepareT1Matrix reads _cycleCount and
 * _performT1, which must be set before it is called. It averages the ramp steps of all cycles
 * point by point into _matrixT1 and fits the later part of that curve. It then records each
 * point's deviation from the fit. AddSummaryEntry appends one row per test to a summary zone.
 */
namespace CalroVex.InstrumentTriosMercuryDSCCoinCell.CalibrationTransforms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CalroVex.CommonComponents.Analysis;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.General;
    using CalroVex.Mercury.General;
    using CalroVex.MercuryDSCTestService;

    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.ThermalCommon;

    using CalroVex.Utils;

    using CalroVex.Thermal.Mercury.InstrumentSupport;


    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.ThermalResources.Properties;
    using System.Windows;
    using CalroVex.Common.PublicInterfaces;

    /// <summary>
    /// Manufacturing baseline verification for the coin cell T1 sensor.
    /// </summary>
    public partial class BaselineVerificationManufacturingTransformationCoinCell : ResultsTransformation
    {
        #region Fields

        /// <summary>
        /// Outcome code for one verification test; Undefined is the zero default.
        /// </summary>
        protected enum TestResult
        {
            Undefined = 0,
            Pass = 1,
            Fail = 2
        }

        /// <summary>
        /// Column indexes into the six-column _matrixT1 built by PrepareT1Matrix; the best-fit and
        /// diff columns hold NaN for points before the fit window.
        /// </summary>
        protected const int TemperatureMeanColumn = 0;
        protected const int HeatFlowMeanColumn = 1;
        protected const int HeatFlowStandardDeviationColumn = 2;
        protected const int HeatFlowBestFitColumn = 3;
        protected const int HeatFlowDiffColumn = 4;
        protected const int TimeMeanColumn = 5;

        /// <summary>
        /// Step indexes within the first cycle; for cycle c the step is this index plus c * 3, so
        /// cycle 2's ramp is step 1 + 2 * 3 = 7.
        /// </summary>
        protected const int FirstLowIsoStepIndex = 0;
        protected const int FirstRampStepIndex = 1;
        protected const int FirstHighIsoStepIndex = 2;

        /// <summary>
        /// Number of cycles averaged by PrepareT1Matrix; when it is zero, minPoints stays 0 and the
        /// matrix gets no rows.
        /// </summary>
        protected int _cycleCount;

        protected TAMatrix _matrixT1;
        protected Statistics _meanStastics;

        /// <summary>
        /// Mean temperature interpolated at the time 120 s after the first averaged point, which is
        /// where the fit window starts.
        /// </summary>
        protected double _firstMeanTempT1;

        protected const string PassText = "-pass ";
        protected const string FailText = "-fail ";

        /// <summary>
        /// When false, PrepareT1Matrix leaves the matrix untouched and AddSummaryEntry writes only
        /// the test name.
        /// </summary>
        protected bool _performT1;

        #endregion

        #region Properties

        public override string Type
        {
            get { return MercuryDscTransformationTypesCoinCell.MfgBaselineCoinCell; }
        }
        
        public override string FileNameModifier
        {
            get { return "-mbaseline"; }
        }


        public override string TransformationName
        {
            get{ return Resources.TransformationNameBaselineVerificationManufacturing; }
        }

        #endregion
        #region Public interface

        /// <summary>
        /// An empty list gives false. A non-coin-cell file, a file that is not a
        /// ResultsFileMercury, or a first zone missing Temperature or HeatFlow ends the check at
        /// once. A wrong procedure type, a running document or a noise zone only clears result, so
        /// later files are still checked.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            bool result = false;
            // The user level must compare at or below Expert in the UserLevels ordering.
            if (CalroVex.Utils.MainApp.App.UserLevel <= CalroVex.Utils.UserLevels.Expert
                && results.Count > 0)
            {
                result = true;

                foreach (IResultsFile file in results)
                {
                    // Don't support multiple instruments at this time
                    if (file.InstrumentType != InstrumentType.MercuryDSCCoinCell)
                    {
                        return(false);
                    }
                    ResultsFileMercury fileMercury = file as ResultsFileMercury;

                    if (fileMercury == null)
                    {
                        return false;
                    }
                    if (fileMercury.ProcedurePreamble == null || fileMercury.ProcedurePreamble.Test_TestType != MercuryProcedureType.BaselineVerificationCoinCellManufacturing)
                    {
                        result = false;
                    }

                    // Double check that result is a valid data. If it is just started, the data matrix may not be loaded.
                    if (file.Doc.RunningState == RunningState.Running)
                    {
                        result = false;
                    }

                    foreach (IResultsZone zone in file)
                    {
                        if (zone.ProcedureType == ProcedureType.DscMfgBaselineNoiseCoinCell)
                        {
                            result = false;
                        }

                    }

                    // Only the first zone, file[0], is checked for the temperature and heat-flow
                    // columns.
                    if (!file[0].Matrix.ContainsVariable(VariableConstants.Temperature) ||
                        !file[0].Matrix.ContainsVariable(VariableConstants.HeatFlow))
                    {
                        return false;
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Indicates that test declares itself as unable to operate on the given data file
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }


        /// <summary>
        /// Wraps the single file in a list and calls the list overload, discarding the out index it
        /// returns.
        /// </summary>
        public List<IResultsFile> Transform(IResultsFile results)
        {
            int index;
            return Transform(new List<IResultsFile> { results }, out index);
        }



        #endregion
        #region Protected methods

        /// <summary>
        /// The new row index equals the current point count, so a summary matrix holding 3 rows
        /// receives the entry at row 3. The test value is stored as given. The pass value is
        /// converted to display units only when both the variable and the preferences were found.
        /// </summary>
        protected void AddSummaryEntry(IResultsZone summaryZone, string testName, double testValueT1, double testPassValueT1, int testResultT1)
        {
            // The T1 test-value variable supplies the units used to convert the pass value, so
            // both columns are shown in the same units.
            Variable testPassVariable =
                VariablesManager.Instance.FindVariable(ThermalVariableConstants.BaselineVerification_T1TestValue);
            IVariablePreferences variablePrefs = null;
            if (testPassVariable != null && MainApp.App is IVariablesApp)
            {
                variablePrefs = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            }

            int rowIndex = summaryZone.Matrix.PointCount;
            summaryZone.Matrix.AddPoint();

            summaryZone.Matrix.SetValue(ThermalVariableConstants.BaselineVerification_TestName, rowIndex, testName,
                FromExperiment.Yes);

            if (_performT1)
            {

                summaryZone.Matrix.SetValue(ThermalVariableConstants.BaselineVerification_T1TestValue, rowIndex, testValueT1,
                    FromExperiment.Yes);
                if (testPassVariable != null && variablePrefs != null)
                {
                    testPassValueT1 = testPassVariable.ConvertToDisplay(testPassValueT1, variablePrefs, null);
                }
                summaryZone.Matrix.SetValue(ThermalVariableConstants.BaselineVerification_TestPassValueT1, rowIndex, testPassValueT1, FromExperiment.Yes);
                summaryZone.Matrix.SetValue(ThermalVariableConstants.BaselineVerification_TestResultT1, rowIndex, testResultT1, FromExperiment.Yes);

            }
        }

        protected void PrepareT1Matrix(IResultsFile file)
        {

            if (_performT1)
            {
                // Determine the shortest data sequenece in all the cycles
                int minPoints = 0;
                for (int cycle = 0; cycle < _cycleCount; cycle++)
                {
                    int pointCount = file[FirstRampStepIndex + cycle * 3].Matrix.PointCount;
                    if (cycle == 0 || pointCount < minPoints)
                    {
                        minPoints = pointCount;
                    }
                }

                // Six columns, matching the column constants 0 through 5.
                _matrixT1 = new TAMatrix(minPoints, 6);


                List<double[]> heatFlowSensors = new List<double[]>();
                List<double[]> boxTemps = new List<double[]>();
                List<double[]> expTimes = new List<double[]>();

                // Get the data from individual cycles

                for (int cycle = 0; cycle < _cycleCount; cycle++)
                {
                    // All three series come from the ramp step of each cycle and cover points 0 to
                    // minPoints - 1.
                    heatFlowSensors.Add(file[FirstRampStepIndex + cycle * 3].Matrix.GetDoubles(ThermalVariableConstants.HeatFlowT1, 0, minPoints));
                    boxTemps.Add(file[FirstRampStepIndex + cycle * 3].Matrix.GetDoubles(ThermalVariableConstants.SampleTC, 0, minPoints));
                    expTimes.Add(file[FirstRampStepIndex + cycle * 3].Matrix.GetDoubles(VariableConstants.ExperimentTimeSeconds, 0, minPoints));
                }

                // Average the data of multiple cycles
                for (int point = 0; point < minPoints; point++)
                {
                    double sum = 0;
                    for (int cycle = 0; cycle < _cycleCount; cycle++)
                    {
                        sum += boxTemps[cycle][point];
                    }
                    double avg = sum / _cycleCount;
                    _matrixT1[point, TemperatureMeanColumn] = avg;

                    // Average the experiment times of the cycles
                    sum = 0;
                    for (int cycle = 0; cycle < _cycleCount; cycle++)
                    {
                        sum += expTimes[cycle][point];
                    }
                    avg = sum / _cycleCount;
                    _matrixT1[point, TimeMeanColumn] = avg;

                    // Compute the avegare of the heat flows
                    sum = 0;

                    for (int cycle = 0; cycle < _cycleCount; cycle++)
                    {
                        sum += heatFlowSensors[cycle][point];
                    }
                    avg = sum / _cycleCount;
                    _matrixT1[point, HeatFlowMeanColumn] = avg;

                    double heatFlowError = 0;

                    for (int cycle = 0; cycle < _cycleCount; cycle++)
                    {
                        double heatFlow = heatFlowSensors[cycle][point];
                        double diff = avg - heatFlow;
                        heatFlowError += diff * diff;
                    }

                    // The sample variance divides by n - 1, and a single cycle gives 0. For heat
                    // flows 1.0 and 3.0 the mean is 2 and the squared differences sum to 2. The
                    // variance is then 2 / 1 = 2, so sDev is about 1.414.
                    double variance = (_cycleCount > 1) ? heatFlowError / (_cycleCount - 1) : 0;
                    double sDev = (variance > 0) ? Math.Sqrt(variance) : 0;

                    _matrixT1[point, HeatFlowStandardDeviationColumn] = sDev;
                }

                // This value is a time in seconds, not a temperature. It is the first mean time
                // plus 120, so a first mean time of 600 s gives 720. With no points it is 0.
                double tempForUserMean = (minPoints > 0) ? _matrixT1[0, TimeMeanColumn] + 120 : 0;

                _firstMeanTempT1 = _matrixT1.LinearInterpolate(TimeMeanColumn, TemperatureMeanColumn, tempForUserMean);

                // The fit covers the points from the index nearest that time to the end; the point
                // count passed is minPoints minus that index.
                int lastPointForMean = _matrixT1.FindNearestIndex(TimeMeanColumn, tempForUserMean);
                _meanStastics = new Statistics(_matrixT1, TemperatureMeanColumn, HeatFlowMeanColumn, minPoints - lastPointForMean, lastPointForMean);


                // Turn the mean into a simple matrix

                for (int point = 0; point < minPoints; point++)
                {
                    // Points earlier than the window start get NaN in the fit and diff columns, so
                    // only points inside the window carry a deviation.
                    bool lowT = (_matrixT1[point, TimeMeanColumn] < tempForUserMean);
                    double temperature = _matrixT1[point, TemperatureMeanColumn];

                    double heatFlow = _matrixT1[point, HeatFlowMeanColumn];

                    // The fitted heat flow is evaluated at the point's mean temperature, so diff
                    // is measured heat flow minus fitted heat flow at the same temperature.
                    double fitHeatFlow = _meanStastics.GetYAt(temperature);

                    double diff = heatFlow - fitHeatFlow;

                    _matrixT1[point, HeatFlowBestFitColumn] = (lowT) ? double.NaN : fitHeatFlow;
                    _matrixT1[point, HeatFlowDiffColumn] = (lowT) ? double.NaN : diff;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Plain data holder for a peak's index, time, value and left and right time limits; it has no
    /// logic of its own.
    /// </summary>
    public class PeakRegion
    {
        public int PeakIndex { get; set; }
        public double PeakTime { get; set; }
        public double PeakValue { get; set; }
        public double LeftTimeLimit { get; set; }
        public double RightTimeLimit { get; set; }
    }
}
