/*
 * Turns raw asphalt rheometer results into formatted report scalars and pass/fail text.
 * AddAnalysis is the entry point: it looks at the requested scalar id and sends the results
 * documents to one of four analyses. These are repeated creep (two-stress or high-stress), LAS,
 * failure-temperature line fitting, or optional-procedure details. The constructor reads the test
 * definition once and caches the failure variables, which the failure summary methods use later.
 * Every analysis writes its output as strings or flags into the ScalarHelper it is given, so
 * callers read results from those scalar ids and not from return values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Asphalt.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Asphalt.Reports;
using CalroVex.Asphalt.Tests.LAS;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Asphalt
{
    /// <summary>
    /// A helper class for performing analysis and adding calculated scalars to the result.
    /// </summary>
    internal class AnalysisHandler
    {
        #region Private Constants

        /// <summary>
        /// Name of the two-stress repeated creep test.
        /// </summary>
        private const string RepeatedCreepTwoStressTestName = "MSCR";

        /// <summary>
        /// Name of the high-stress repeated creep test.
        /// </summary>
        private const string RepeatedCreepHighStressTestName = "HighStressRepeatedCreep";
        /// <summary>
        /// Percentages are written with PercentPrecision as fixed-point decimals; compliances are
        /// written with CompliancePrecision as significant digits.
        /// </summary>
        private const int PercentPrecision = 2;
        private const int CompliancePrecision = 3;

        /// <summary>
        /// The number of creep repeats at each stress level.
        /// </summary>
        private const int NumberOfCreepRepeatsPerStress = 10;

        /// <summary>
        /// The first stress level in Pa.
        /// </summary>
        private const double StressLevel1 = 100.0;

        /// <summary>
        /// The second stress level in Pa.
        /// </summary>
        private const double StressLevel2 = 3200.0;

        /// <summary>
        /// The creep step time in seconds.
        /// </summary>
        private const int CreepStepTime = 1;

        /// <summary>
        /// The recovery step time in seconds.
        /// </summary>
        private const int RecoveryStepTime = 9;

        /// <summary>
        /// The index of the point compared with the first point in the linearity check.
        /// </summary>
        private const int LinearityCheckPointIndex = 5;

        /// <summary>
        /// The ratio used in the linearity check.
        /// </summary>
        private const double LinearityCheckRatio = 0.9;

        #endregion

        #region Private Static Fields

        /// <summary>
        /// The repeated creep scalars.
        /// </summary>
        private static readonly List<Guid> RepeatedCreepScalars = new List<Guid>()
                                                                      {
                                                                          AsphaltScalarIds.AsphaltAveragePercentRecovery1,
                                                                          AsphaltScalarIds.AsphaltAveragePercentRecovery2,
                                                                          AsphaltScalarIds.
                                                                              AsphaltAveragePercentRecoveryDifference,
                                                                          AsphaltScalarIds.
                                                                              AsphaltNonRecoverableCompliance1,
                                                                          AsphaltScalarIds.
                                                                              AsphaltNonRecoverableCompliance2,
                                                                          AsphaltScalarIds.
                                                                              AsphaltNonRecoverableComplianceDifference
                                                                      };

        /// <summary>
        /// The failure test scalars.
        /// </summary>
        private static readonly List<Guid> FailureTestScalars = new List<Guid>()
                                                                    {
                                                                        AsphaltScalarIds.AsphaltFailTemperature,
                                                                        AsphaltScalarIds.AsphaltShowFailureInformation
                                                                    };

        /// <summary>
        /// The optional procedure scalars.
        /// </summary>
        private static readonly List<Guid> OptionalProcedureTestScalars = new List<Guid>()
                                                               {
                                                                   AsphaltScalarIds.AsphaltOptionalProcedureFileName,
                                                                   AsphaltScalarIds.AsphaltOptionalProcedureTemperature,
                                                                   AsphaltScalarIds.AsphaltOptionalProcedureFrequency
                                                               };
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisHandler"/> class.
        /// </summary>
        /// <param name="test">The definition for the test in the results file.</param>
        /// <exception cref="ArgumentNullException">Thrown if the test is null.</exception>
        public AnalysisHandler(TestHelper test)
        {
            CheckParameter.ForNull(test, "The test must be defined");
            Test = test;
            var definition = test.Test;
            // FailureVariables and TemperatureVariable are set only here and only for failure
            // tests, so they stay null otherwise; GetFailureAnalysis and GetAnalysisSummary check
            // for that null.
            if (definition.GetIsFailureTest())
            {
                List<IVariableDisplay> variables = new List<IVariableDisplay>();
                AsphaltVariableSupport variableSupport = AsphaltVariableSupport.Instance;
                // The list keeps the order of the definition's parameters, and CompareValues later
                // receives values in this same order.
                foreach (string parameter in definition.FailureTest.GetParameters())
                {
                    variables.Add(variableSupport.FindVariable(parameter));
                }

                FailureVariables = variables;
                TemperatureVariable = variableSupport.FindVariable(ScalarIds.Temperature);
            }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the line fit used for the failure analysis.
        /// </summary>
        /// <value>The failure line fit.</value>
        public RollingStraightLineFit FailureLineFit { get; private set; }

        /// <summary>
        /// Gets the failure test variable.
        /// </summary>
        /// <value>The failure test variable, or null if not defined.</value>
        public IVariableDisplay FailureTestVariable
        {
            get
            {
                // This is looked up again on every access. It is null when the test is not a
                // failure test or has no failure parameter, and AddFailureAnalysis then writes
                // nothing.
                var result = null as IVariableDisplay;
                if (this.IsFailureTest)
                {
                    var parameter = this.Test.Test.FailureTest.Parameter;
                    if (!string.IsNullOrEmpty(parameter))
                    {
                        result = AsphaltVariableSupport.Instance.FindVariable(parameter);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the failure test should have the result displayed on a logarithmic scale.
        /// </summary>
        /// <value><c>true</c> if the failure test should have the result displayed on a logarithmic scale; otherwise, <c>false</c>.</value>
        public bool FailureTestLogScale
        {
            // The short-circuit means FailureTest is read only when the definition reports a
            // failure test.
            get { return this.IsFailureTest && this.Test.Test.FailureTest.LogScale; }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Gets or sets the test.
        /// </summary>
        /// <value>The test.</value>
        private TestHelper Test { get; set; }

        /// <summary>
        /// Gets or sets the failure variables.
        /// </summary>
        /// <value>The failure variables.</value>
        private List<IVariableDisplay> FailureVariables { get; set; }

        /// <summary>
        /// Gets or sets the temperature variable.
        /// </summary>
        /// <value>The temperature variable.</value>
        private IVariableDisplay TemperatureVariable { get; set; }

        /// <summary>
        /// Gets a value indicating whether the test is a failure test.
        /// </summary>
        /// <value><c>true</c> if the test is a failure test; otherwise, <c>false</c>.</value>
        private bool IsFailureTest
        {
            get { return this.Test.Test.GetIsFailureTest(); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the analysis.
        /// </summary>
        /// <param name="scalarId">The scalar id.</param>
        /// <param name="scalars">The final location for the scalars.</param>
        /// <param name="resultsDocuments">The result documents.</param>
        public void AddAnalysis(Guid scalarId, ScalarHelper scalars, List<IResultsDoc> resultsDocuments)
        {
            // With no documents nothing is written. Otherwise the creep and LAS branches use only
            // the first document, while the failure and optional branches look at all of them.
            if (resultsDocuments.Count <= 0)
                return;
            // The checks run in a fixed order and only the first match runs. An id in none of the
            // lists, or a failure id on a non-failure test, adds nothing.
            if (RepeatedCreepScalars.Contains(scalarId))
            {
                AddRepeatedCreepAnalysis(scalars, resultsDocuments[0]);

            }
            else if (LasTestAnalysis.IsScalarForTest(scalarId))
            {
				// The LAS analysis must run before its scalars are added, because
				// AddAnalysisScalars publishes what Analyze computed.
				LasTestAnalysis analysis = new LasTestAnalysis(resultsDocuments[0]);
                analysis.Analyze();
                analysis.AddAnalysisScalars(scalars);
            }
            else if (IsFailureTest && FailureTestScalars.Contains(scalarId))
            {
                AddFailureAnalysis(scalars, resultsDocuments);
            }
            else if (OptionalProcedureTestScalars.Contains(scalarId))
            {
                AddOptionalProcedureScalars(scalars, resultsDocuments);
            }
        }

        /// <summary>
        /// Adds the repeated creep analysis.
        /// </summary>
        /// <param name="scalars">The scalars.</param>
        /// <param name="document">The document.</param>
        private static void AddRepeatedCreepAnalysis(ScalarHelper scalars, IResultsDoc document)
        {
            string testParameters;
            // The test name comes from the document. When it is empty nothing is written, not even
            // the temperature.
            string stepName = AsphaltRun.GetTestName(document, out testParameters);
            if (String.IsNullOrEmpty(stepName)) { return; }

            using (Transaction.On(scalars.ScalarPool))
            {
                // Names are matched without regard to case, so "mscr" also selects the two-stress
                // analysis.
                if (String.Compare(stepName, RepeatedCreepTwoStressTestName, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    AddRepeatedCreepAnalysisTwoStress(scalars, document);
                }
                else if (String.Compare(stepName, RepeatedCreepHighStressTestName, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    AddRepeatedCreepAnalysisHighStress(scalars, document);
                }

                // The temperature is written whenever a name was found, even if it matched neither
                // creep test.
                GetTestTemperature(document, scalars);

            }
        }

        private static void GetTestTemperature(IResultsDoc document, ScalarHelper scalars)
        {
            var results = document.Results;

            // The temperature comes from the first zone's scalar pool. A document with no zones or
            // no temperature scalar leaves AsphaltTestTemperatureValue unchanged.
            if (results.Count > 0 && results[0].ScalarPool.ContainsScalar(ScalarIds.Temperature))
            {
                double temp = results[0].ScalarPool[ScalarIds.Temperature].GetDouble();
                scalars.SetString(
                AsphaltScalarIds.AsphaltTestTemperatureValue,
                AsphaltVariableSupport.Instance.FormatValueOnly(temp, ScalarIds.Temperature));
            }
        }

        /// <summary>
        /// Zones alternate creep then recovery, so each cycle uses two zones. The first 10 cycles
        /// belong to the first stress level and later ones to the second. Per-cycle recovery and
        /// compliance are summed per level, averaged, and written with the difference and
        /// acceptability scalars.
        /// </summary>
        private static void AddRepeatedCreepAnalysisTwoStress(ScalarHelper scalars, IResults document)
        {
            // A trailing odd zone is ignored; for example, 21 zones give 10 cycles.
            int numberOfCycles = document.Results.Count / 2;

            int zone_index = 0;
            // The baseline for the first cycle is the strain at point 0 of the first creep zone.
            // After that, each cycle's baseline is the previous recovery end strain.
            double previousEndStrain = GetFirstStrainForZone(document, zone_index);
            double[] averagePercentRecovery = new double[2];
            double[] averageNonRecoverableCompliance = new double[2];
            using (Transaction.On(scalars.ScalarPool))
            {
                // The table always gets 20 rows, one per cycle at both stress levels.
                scalars.AddListScalar(AsphaltScalarIds.AsphaltMSCRValueTable, 20);

                for (int repeatIndex = 0; repeatIndex < numberOfCycles; repeatIndex++)
                {
                    double endStrainCreep = GetStrainForZone(document, zone_index, CreepStepTime);
                    ++zone_index;
                    double endStrainRecovery = GetStrainForZone(document, zone_index, RecoveryStepTime);
                    ++zone_index;

                    // N6-808 Update MSCR Analysis Equation
                    double e1 = endStrainCreep - previousEndStrain;
                    double e10 = endStrainRecovery - previousEndStrain;

                    // Repeats 0 to 9 add into slot 0 (first stress) and repeats 10 and up into
                    // slot 1 (second stress).
                    int d1OrD10 = repeatIndex >= NumberOfCreepRepeatsPerStress ? 1 : 0;

                    if (!DoubleRange.IsValueZero(e1))
                    {
                        // A cycle where creep strain e1 is effectively zero adds nothing to
                        // recovery but still adds compliance. Example: baseline 0.5, creep end 1.5
                        // and recovery end 0.9 give e1 = 1.0 and e10 = 0.4, so the summand is (1.0
                        // − 0.4) × 100 / 1.0 = 60.
                        double averagePercentRecoverySummand = (e1 - e10) * 100.0 / e1;
                        averagePercentRecovery[d1OrD10] += averagePercentRecoverySummand;
                    }

                    // N6-808 Update MSCR Analysis Equation
                    double averageNonRecoverableComplianceSummand = d1OrD10 == 0 ?
                        (e10 / StressLevel1) :
                        (e10 / StressLevel2);
                    // Compliance divides the unrecovered strain e10 by the stress level in Pa. For
                    // the example above at 100 Pa this is 0.004, shown later as 4 after the ×1000
                    // scaling.
                    averageNonRecoverableCompliance[d1OrD10] += averageNonRecoverableComplianceSummand;

                    // Each row is a tab-separated string written into the list scalar at index
                    // repeatIndex.
                    scalars.SetString(
                        AsphaltScalarIds.AsphaltMSCRValueTable,
                        repeatIndex,
                        MakeMscrTableValue(repeatIndex, NumberOfCreepRepeatsPerStress, previousEndStrain, endStrainCreep, endStrainRecovery, e1, e10));
                    // The next cycle is measured from where this recovery ended, so strains build
                    // up across cycles.
                    previousEndStrain = endStrainRecovery;
                }

                // The divisor is always 10 per level, not the number of cycles actually summed.
                averagePercentRecovery[0] /= NumberOfCreepRepeatsPerStress;
                averagePercentRecovery[1] /= NumberOfCreepRepeatsPerStress;
                averageNonRecoverableCompliance[0] /= NumberOfCreepRepeatsPerStress;
                averageNonRecoverableCompliance[1] /= NumberOfCreepRepeatsPerStress;

                // Compliance is multiplied by 1000 before formatting, so the reported value is
                // 1000 times the per-Pa average.
                SetFormattedScalarValue(scalars, averagePercentRecovery[0], PercentPrecision, AsphaltScalarIds.AsphaltAveragePercentRecovery1);
                SetFormattedScalarValue(scalars, averageNonRecoverableCompliance[0] * 1000.0, CompliancePrecision, AsphaltScalarIds.AsphaltNonRecoverableCompliance1, DoubleFormatter.DoubleFormat.SignificantDigits);
                SetFormattedScalarValue(scalars, averagePercentRecovery[1], PercentPrecision, AsphaltScalarIds.AsphaltAveragePercentRecovery2);
                SetFormattedScalarValue(scalars, averageNonRecoverableCompliance[1] * 1000.0, CompliancePrecision, AsphaltScalarIds.AsphaltNonRecoverableCompliance2, DoubleFormatter.DoubleFormat.SignificantDigits);

                // The recovery difference is (R1 − R2) × 100 / R1; for example, R1 = 60 and R2 =
                // 45 give 25. When R1 is near zero the UnknownDifference text is written, so the
                // division never happens.
                if (!averagePercentRecovery[0].IsZeroish())
                {
                    double averagePercentRecoveryDifference = (averagePercentRecovery[0] - averagePercentRecovery[1]) * 100.0 / averagePercentRecovery[0];
                    SetFormattedScalarValue(scalars, averagePercentRecoveryDifference, PercentPrecision, AsphaltScalarIds.AsphaltAveragePercentRecoveryDifference);
                }
                else
                {
                    scalars.SetString(AsphaltScalarIds.AsphaltAveragePercentRecoveryDifference, Resources.UnknownDifference);
                }

                // The compliance difference is measured the other way, (J2 − J1) × 100 / J1. For
                // example, J1 = 2 and J2 = 3 give 50.
                if (!averageNonRecoverableCompliance[0].IsZeroish())
                {
                    double averageNonRecoverableComplianceDifference = (averageNonRecoverableCompliance[1] - averageNonRecoverableCompliance[0]) * 100.0 / averageNonRecoverableCompliance[0];
                    SetFormattedScalarValue(scalars, averageNonRecoverableComplianceDifference, PercentPrecision, AsphaltScalarIds.AsphaltNonRecoverableComplianceDifference);
                }
                else
                {
                    scalars.SetString(AsphaltScalarIds.AsphaltNonRecoverableComplianceDifference, Resources.UnknownDifference);
                }

                // AASHTO TP 70 Section 9.1.15 Check if the current Tearing Threshold Table works for this test
                double tearingThreshold = 29.371 * Math.Pow(averageNonRecoverableCompliance[1] * 1000, -0.2633);
                // The result is marked acceptable only when the second-level average recovery is
                // strictly greater than the threshold. The threshold is computed from the
                // second-level compliance using the same ×1000 scaling as the reported value.
                scalars.SetString(AsphaltScalarIds.AsphaltMSCRResultAcceptable, (averagePercentRecovery[1] > tearingThreshold) ? Resources.MSCRResultOk : Resources.MSCRResultNotOk);

            }
        }

        /// <summary>
        /// Builds one table row of six tab-separated fields: the row number, then the baseline,
        /// creep end, recovery end, e1 and e10 strains, each formatted with the user's variable
        /// preferences.
        /// </summary>
        private static string MakeMscrTableValue(int repeatIndex, int repeatOffset, double startStrain, double endStrainCreep, double endStrainRecovery, double e1, double e10)
        {
            var resources = ApplicationHelper.VariablesHandler;
            IVariableDisplay strainVariable = AsphaltVariableSupport.Instance.FindVariable(AsphaltVariableConstants.AsphaltMSCRStrain);

            // The row label is repeatIndex + repeatOffset + 1. The two-stress caller passes an
            // offset of 10, so its first row is labelled 11, while the high-stress caller passes 0
            // and starts at 1.
            StringBuilder value = new StringBuilder((repeatIndex + repeatOffset + 1).ToString(CultureInfo.CurrentCulture));
            value.Append('\t');
            value.Append(strainVariable.Format(startStrain, resources.VariablePreferences, resources.SystemOverrides, false, 0));
            value.Append('\t');
            value.Append(strainVariable.Format(endStrainCreep, resources.VariablePreferences, resources.SystemOverrides, false, 0));
            value.Append('\t');
            value.Append(strainVariable.Format(endStrainRecovery, resources.VariablePreferences, resources.SystemOverrides, false, 0));
            value.Append('\t');
            value.Append(strainVariable.Format(e1, resources.VariablePreferences, resources.SystemOverrides, false, 0));
            value.Append('\t');
            value.Append(strainVariable.Format(e10, resources.VariablePreferences, resources.SystemOverrides, false, 0));
            return value.ToString();
        }

        private static void SetFormattedScalarValue(ScalarHelper scalars, double value, int precision, Guid scalarId, DoubleFormatter.DoubleFormat format = DoubleFormatter.DoubleFormat.FixedPoint)
        {
            // DoubleFormatter receives −1 as its third argument here in every call, and precision
            // is passed straight through.
            var formattedValue = DoubleFormatter.Format(value, format, -1, precision);
            scalars.SetString(scalarId, formattedValue);
        }

        /// <summary>
        /// Single-stress version of the cycle loop. Unlike the two-stress version, it starts from a
        /// zero baseline, sizes the table to the real cycle count and averages over that count. It
        /// writes only the level-1 recovery and compliance scalars.
        /// </summary>
        private static void AddRepeatedCreepAnalysisHighStress(ScalarHelper scalars, IResults document)
        {
            int numberOfCycles = document.Results.Count / 2;

            int zone_index = 0;
            // The baseline starts at 0, not at the first zone's initial strain, so the first e1
            // and e10 are absolute end strains.
            double previousEndStrain = 0;
            double averagePercentRecovery = 0;
            double averageNonRecoverableCompliance = 0;
            // This method opens no transaction of its own. It relies on the one opened by
            // AddRepeatedCreepAnalysis.
            scalars.AddListScalar(AsphaltScalarIds.AsphaltMSCRValueTable, numberOfCycles);

            for (int repeatIndex = 0; repeatIndex < numberOfCycles; repeatIndex++)
            {
                double endStrainCreep = GetStrainForZone(document, zone_index, CreepStepTime);
                ++zone_index;
                double endStrainRecovery = GetStrainForZone(document, zone_index, RecoveryStepTime);
                ++zone_index;

                // N6-808 Update MSCR Analysis Equation
                double e1 = endStrainCreep - previousEndStrain;
                double e10 = endStrainRecovery - previousEndStrain;

                if (!DoubleRange.IsValueZero(e1))
                {
                    double averagePercentRecoverySummand = (e1 - e10) * 100.0 / e1;
                    averagePercentRecovery += averagePercentRecoverySummand;
                }
                // Compliance here uses a fixed divisor of 10000 in place of the StressLevel
                // constants.
                double averageNonRecoverableComplianceSummand = e10 / 10000;
                averageNonRecoverableCompliance += averageNonRecoverableComplianceSummand;

                scalars.SetString(
                    AsphaltScalarIds.AsphaltMSCRValueTable,
                    repeatIndex,
                    MakeMscrTableValue(repeatIndex,0,previousEndStrain, endStrainCreep, endStrainRecovery, e1, e10));
                previousEndStrain = endStrainRecovery;
            }

            // The guard avoids dividing by zero when there are fewer than two zones; in that case
            // both averages are written as 0.
            if (numberOfCycles > 0)
            {
                averagePercentRecovery /= numberOfCycles;
                averageNonRecoverableCompliance /= numberOfCycles;
            }

            SetFormattedScalarValue(scalars, averagePercentRecovery, PercentPrecision, AsphaltScalarIds.AsphaltAveragePercentRecovery1);
            SetFormattedScalarValue(scalars, averageNonRecoverableCompliance * 1000.0, CompliancePrecision, AsphaltScalarIds.AsphaltNonRecoverableCompliance1, DoubleFormatter.DoubleFormat.SignificantDigits);
        }



        /// <summary>
        /// Returns the strain at point 0 of the zone, or 0 when the zone is null or has fewer than
        /// two points.
        /// </summary>
        public static double GetFirstStrainForZone(IResults document, int zoneIndex)
        {
            double result = 0;
            var zone = document.Results[zoneIndex];
            if (zone != null && zone.Matrix.PointCount > 1)
            {
                result = zone.Matrix.GetDouble(VariableConstants.Strain, 0);
            }

            return result;
        }

        /// <summary>
        /// Fits a line through the zone's last two (time, strain) points and returns Slope ×
        /// stepTime + Yield. For example, Slope 0.02, Yield 0.001 and stepTime 1 give 0.021. A zone
        /// with fewer than two points returns 0.
        /// </summary>
        public static double GetStrainForZone(IResults document, int zoneIndex, int stepTime)
        {
            double result = 0;
            var zone = document.Results[zoneIndex];
            if (zone != null && zone.Matrix.PointCount > 1)
            {
                int pointCount = zone.Matrix.PointCount;
                RollingStraightLineFit lineFit = new RollingStraightLineFit();

                // At least two points are needed here; the PointCount > 1 guard ensures pointCount
                // − 2 is a valid index.
                AddRepeatedCreepPointToLineFit(zone, pointCount - 2, lineFit);
                AddRepeatedCreepPointToLineFit(zone, pointCount - 1, lineFit);

                result = lineFit.Slope * stepTime + lineFit.Yield;
            }

            return result;
        }

        /// <summary>
        /// Adds the point's zone time in seconds as x and its strain as y.
        /// </summary>
        private static void AddRepeatedCreepPointToLineFit(IResultsZone zone, int pointNumber, RollingStraightLineFit lineFit)
        {
            double timeSeconds = zone.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, pointNumber);
            double strain = zone.Matrix.GetDouble(VariableConstants.Strain, pointNumber);

            lineFit.AddPoint(timeSeconds, strain);
        }

        /// <summary>
        /// Gets the failure analysis summary text for a results matrix.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <returns>The analysis text.</returns>
        public string GetFailureAnalysis(ResultsMatrix matrix)
        {
            var variables = this.FailureVariables;
            // The result is an empty string when there is no matrix, the test is not a failure
            // test, no failure variables are cached or the matrix is empty; GetPassFail treats
            // that empty string as not passing.
            if (matrix != null && this.IsFailureTest && variables != null && matrix.PointCount > 0)
            {
                var values = new List<double>();
                foreach (var variable in variables)
                {
                    values.Add(matrix.GetDouble(variable.Id, 0));
                }

                // Only point 0 of each failure variable is compared. A true result from
                // CompareValues means the sample failed.
                if (this.Test.Test.FailureTest.CompareValues(values))
                {
                    return Resources.FailTextReport;
                }
                else
                {
                    return Resources.PassTextReport;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the analysis summary for a document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="fileNumber">The file number.</param>
        /// <returns>The analysis text.</returns>
        public string GetAnalysisSummary(IResultsDoc document, int fileNumber)
        {
            // Builds one tab-separated summary row from the last zone of the document: file
            // number, file name, Pass/Fail, each failure value and then temperature. An example is
            // "3\tsample\tPass\t1.2\t64".
            var variables = this.FailureVariables;
            if (document != null && this.IsFailureTest && variables != null)
            {
                int count = document.Results.Count;
                if (count > 0)
                {
                    // Only the final zone is read; earlier zones do not affect the summary.
                    var lastZone = document.Results[count - 1];
                    if (lastZone.Matrix.PointCount > 0)
                    {
                        List<string> valueTexts = new List<string>();
                        List<double> values = new List<double>();
                        bool dataExists = true;
                        foreach (var variable in variables)
                        {
                            string valueText;
                            // A NaN value for any failure variable stops the loop and marks the
                            // data as missing.
                            var value = GetDouble(lastZone, variable, out valueText);
                            if (double.IsNaN(value))
                            {
                                dataExists = false;
                                break;
                            }
                            else
                            {
                                values.Add(value);
                                valueTexts.Add(valueText);
                            }
                        }

                        bool isPass = !this.Test.Test.FailureTest.CompareValues(values);

                        string fileIndex = fileNumber.ToString(CultureInfo.CurrentCulture);

                        StringBuilder builder = new StringBuilder();
                        // When data is missing the row holds only the file number, so the row
                        // still appears but has no values.
                        if (dataExists)
                        {
                            AppendStringAndSeparator(fileIndex, builder);
                            AppendStringAndSeparator(Path.GetFileName(document.FileName), builder);
                            AppendStringAndSeparator(isPass ? Resources.PassTextReport : Resources.FailTextReport, builder);
                            foreach (var valueText in valueTexts)
                            {
                                AppendStringAndSeparator(valueText, builder);
                            }

                            string text;
                            // The temperature text ends the row without a trailing tab, unlike the
                            // fields added through AppendStringAndSeparator.
                            GetDouble(lastZone, TemperatureVariable, out text);
                            builder.Append(text);
                        }
                        else
                        {
                            builder.Append(fileIndex);
                        }

                        return builder.ToString();
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets a value indicating whether the test status is pass for failure tests or true otherwise.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <returns><c>true</c> if the test status is pass or is not a failure test; otherwise, <c>false</c>.</returns>
        public bool GetPassFail(ResultsMatrix matrix)
        {
            // This compares against resource text for failure tests; a non-failure test returns
            // true.
            return !this.IsFailureTest || (this.GetFailureAnalysis(matrix) == Resources.PassTextReport);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds the failure analysis.
        /// </summary>
        /// <param name="scalars">The final location for the scalars.</param>
        /// <param name="resultsDocuments">The result documents.</param>
        private void AddFailureAnalysis(ScalarHelper scalars, IEnumerable<IResultsDoc> resultsDocuments)
        {
            // A new fit replaces any earlier one on every call, so FailureLineFit reflects only
            // the most recent analysis.
            this.FailureLineFit = new RollingStraightLineFit();
            var failureTestVariable = this.FailureTestVariable;
            if (failureTestVariable != null)
            {
                string failureTemperature = string.Empty;
                bool showFailureInformation = false;
                foreach (var result in resultsDocuments)
                {
                    // Only main test files add points, and each zone with data adds one
                    // (temperature, value) pair taken from its first point.
                    if (TestHelper.IsMainTestFile(result))
                    {
                        int count = result.Results.Count;
                        for (int index = 0; index < count; index++)
                        {
                            var zone = result.Results[index];
                            if (zone.Matrix.PointCount > 0)
                            {
                                double temperature = zone.Matrix.GetDouble(VariableConstants.Temperature, 0);
                                double value = zone.Matrix.GetDouble(failureTestVariable.Id, 0);
                                // On a log scale, values that are zero-ish or negative are
                                // skipped, and the rest are replaced by log10; for example, 1000
                                // becomes 3.
                                if (this.FailureTestLogScale)
                                {
                                    if (value.IsZeroish() || value < 0)
                                    {
                                        continue;
                                    }

                                    value = Math.Log10(value);
                                }

                                this.FailureLineFit.AddPoint(temperature, value);
                            }
                        }
                    }
                }

                // A line needs at least two points. With fewer, the temperature stays empty and
                // the show flag stays false.
                if (this.FailureLineFit.PointCount > 1)
                {
                    // The criterion value goes through the same log10 transform so it is
                    // comparable with the fitted points. A zero-ish criterion is left unchanged.
                    double value = this.Test.Test.FailureTest.Value;
                    if (this.FailureTestLogScale && !value.IsZeroish())
                    {
                        value = Math.Log10(value);
                    }

                    // Solves the fitted line for the temperature at which it reaches the criterion
                    // value.
                    double temperature = this.FailureLineFit.XValueAtY(value);
                    failureTemperature = AsphaltVariableSupport.Instance.FormatValueAndUnits(temperature, VariableConstants.Temperature);
                    showFailureInformation = true;
                }

                // Both scalars are always written once a failure variable exists, so a previous
                // result is overwritten even when no fit was possible.
                scalars.SetString(AsphaltScalarIds.AsphaltFailTemperature, failureTemperature);
                scalars.SetBool(AsphaltScalarIds.AsphaltShowFailureInformation, showFailureInformation);
            }
        }

        /// <summary>
        /// Gets the a double value given a variable, but return the string representation as well.
        /// </summary>
        /// <param name="zone">The zone.</param>
        /// <param name="variable">The variable.</param>
        /// <param name="valueText">The value text.</param>
        /// <returns>The value.</returns>
        private static double GetDouble(IResultsZone zone, IVariableDisplay variable, out string valueText)
        {
            // Reads point 0 of the variable and also returns its formatted text, which is how the
            // summary gets both the number and its display string in one step.
            var value = zone.Matrix.GetDouble(variable.Id, 0);
            valueText = AsphaltVariableSupport.Instance.FormatValueOnly(value, variable);
            return value;
        }
        #endregion

        #region Optional Procedure Methods
        /// <summary>
        /// Checks the optional procedure failure state,
        /// N7-696 Update Optional Procedure to check for a G* that is less than 90 percent.
        /// </summary>
        /// <param name="resultsDocument">The results document.</param>
        /// <param name="scalars">The final location for the scalars.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns>
        /// True if failed
        /// </returns>
        public static bool CheckOptionalProcedureFailureState(IResultsDoc resultsDocument, ScalarHelper scalars, out string errorMessage)
        {
            // failed is false unless the linearity comparison runs, so missing data or a missing
            // variable never reports a failure.
            bool failed = false;
            string displayValue = string.Empty;
            errorMessage = string.Empty;
            string gStarVariableName = "GStar";

            // The first zone must have more than 5 points so that index 5 exists. Otherwise an
            // error message is returned and the display text stays empty.
            if (!string.IsNullOrEmpty(gStarVariableName) && resultsDocument.Results.Count>0 && resultsDocument.Results[0].Matrix.PointCount > LinearityCheckPointIndex)
            {
                IVariableDisplay gStarVariable = AsphaltVariableSupport.Instance.FindVariable(gStarVariableName);
                if (gStarVariable != null)
                {
                    double startGStarValue = resultsDocument.Results[0].Matrix.GetDouble(gStarVariable.Id, 0);
                    double endGStarValue = resultsDocument.Results[0].Matrix.GetDouble(gStarVariable.Id, LinearityCheckPointIndex);
                    // The check compares point 5 with point 0. For example, a start of 2000 and an
                    // end of 1700 give 1700 > 1800, which is false.
                    failed = (endGStarValue > (startGStarValue * LinearityCheckRatio));

                    // The ratio end/start is shown with two decimals, so the example above shows
                    // 0.85. The ratio is skipped when the start is near zero so no division by
                    // zero occurs.
                    if (!startGStarValue.IsZeroish())
                    {
                        displayValue = string.Format(Properties.Resources.AdditionalProcedureResult, DoubleFormatter.Format(endGStarValue / startGStarValue, DoubleFormatter.DoubleFormat.FixedPoint, 0, 2));
                    }
                }
            }else
            {
                errorMessage =  Properties.Resources.LinearityCheckDataFail;
            }

            // AsphaltAdditionalInformation is always written, and is an empty string when no ratio
            // could be shown.
            scalars.SetString(AsphaltScalarIds.AsphaltAdditionalInformation, displayValue);
            return failed;
        }

        /// <summary>
        /// Adds the optional procedure scalars.
        /// </summary>
        /// <param name="scalars">The calculated final location for the scalars.</param>
        /// <param name="resultsDocuments">The result documents.</param>
        private void AddOptionalProcedureScalars(ScalarHelper scalars, IEnumerable<IResultsDoc> resultsDocuments)
        {
            // When no optional procedure document is found, no scalars are written at all.
            IResultsDoc optionalProcedureDocument = TestReportHelper.FindOptionalProcedureResults(resultsDocuments, this.Test.Test);

            if (optionalProcedureDocument != null)
            {
                using (Transaction.On(scalars.ScalarPool))
                {
                    // The file name is written whenever the document exists, even if it has no
                    // zones.
                    scalars.SetString(AsphaltScalarIds.AsphaltOptionalProcedureFileName, optionalProcedureDocument.FileName);

                    if (optionalProcedureDocument.Results.Count > 0)
                    {
                        // The temperature comes from the first zone's scalar pool and is written
                        // only if that scalar exists.
                        if (optionalProcedureDocument.Results[0].ScalarPool.ContainsScalar(ScalarIds.Temperature))
                        {
                            double temperatureValue = optionalProcedureDocument.Results[0].ScalarPool[ScalarIds.Temperature].GetDouble();
                            scalars.SetString(AsphaltScalarIds.AsphaltOptionalProcedureTemperature, AsphaltVariableSupport.Instance.FormatValueAndUnits(temperatureValue, VariableConstants.Temperature));
                        }

                        // The frequency comes from point 0 of the first zone's matrix. It is
                        // converted by FrequencyToAngularFrequency and written with angular
                        // frequency units.
                        if (optionalProcedureDocument.Results[0].Matrix.PointCount > 0 && optionalProcedureDocument.Results[0].Matrix.ContainsVariable(VariableConstants.Frequency))
                        {
                            double frequencyValue = optionalProcedureDocument.Results[0].Matrix.GetDouble(VariableConstants.Frequency, 0);
                            scalars.SetString(AsphaltScalarIds.AsphaltOptionalProcedureFrequency, AsphaltVariableSupport.Instance.FormatValueAndUnits(RheologyProcedureScalarHandler.FrequencyToAngularFrequency(frequencyValue), VariableConstants.AngularFrequency));
                        }
                    }
                }
            }
        }
        #endregion

        #region Private Static Methods

        /// <summary>
        /// Appends the string and the separator.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="builder">The builder.</param>
        private static void AppendStringAndSeparator(string text, StringBuilder builder)
        {
            // A tab follows every field, so the caller controls the last field's separator by
            // appending it directly.
            builder.Append(text);
            builder.Append("\t");
        }
        #endregion
    }
}
