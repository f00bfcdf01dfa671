using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using CalroVex;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentTriosSa;
using CalroVex.InstrumentTriosSa.CalibrationSummarySa;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Utils;
using ResultsFileMercury = CalroVex.Mercury.General.ResultsFileMercury;

namespace MercurySaContainer.transformation
{
    /// <summary>
    /// Turns one humidity verification result into a calibration analysis file with one zone per
    /// standard, and records each standard's measured deliquescence point and its error against the
    /// expected value.
    /// </summary>
    public class HumidityVerificationTransformation : MercuryTransformationBase
    {
        // Start humidity is .01 percent because 0 percent can cause errors and no
        // measurements have to be 0 percent because none of the verification materials
        // have a deliquescence point below 1 percent.
        public double StartHumidity = .01;

        // End humidity can be changed to as high as 98% because none of the verification materials
        // have a deliquescence point above 95%.
        public double EndHumidity = 100;

        private Guid yVariable = ThermalVariableConstants.WeightPercent;

        private Guid xVariable = ThermalVariableConstants.IdHumiditySetting_PercentRH;

        public override string FileNameModifier
        {
            get { return CalroVex.ThermalResources.Properties.Resources.FileNameModifierSAHumidityVerSet; }
        }

        [Localizable(false)]
        public override string Type
        {
            get
            {
                return "HumidityVerSetTransformation";
            }
        }

        public override string TransformationName
        {
            get { return CalroVex.ThermalResources.Properties.Resources.TransformationNameHumidityVerification; }
        }

        public override bool CanTransform(List<IResultsFile> results)
        {
            // Only a single results file of type ResultsFileSa is accepted.
            if (!base.CanTransform(results)) return false;
            if (results.Count > 1)
            {
                return false;
            }

            foreach (IResultsFile r in results)
            {
                if (r as ResultsFileSa == null)
                    return false;

                // Humidity Verification transformation is only allowed on humidity verification
                // procedure results.
                if (((CalroVex.MercurySATestService.ISaTest)((ResultsFileMercury)r).TestObject).TestType != MercuryProcedureType.HumidityVerificationSA)
                {
                    if (CanTransformLoggingEnabled)
                        MainAppNotify.NotifyNoDialogDebug("Humidity Verification options disabled, Test type is not Humidity Verification");
                    return false;
                }
            }

            return true;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;

            // Resulting file that will contain a zone for each humidity calibration standard.
            var resultFile = new ResultsFileSaCalAnalysis();

            // Only the Mercury results files of the input are processed.
            var fileList = results
                .OfType<ResultsFileMercury>()
                .Select((file => file))
                .ToList();

            var hash = new Dictionary<DefaultStandardsEnum, HumidityVerifyAnalysis>();

            // For each file find and add that parameters and rows of data to appropriate collections.
            foreach (var rf in fileList)
            {
                var humidityStandard = (MercuryHumidityStandard)((CalroVex.MercurySATestService.ISaTest)rf.TestObject).Standard;

                var analysisRow = CreateFileAnalysisObject(rf);
                if (analysisRow != null)
                {
                    // Get the measured deliquescence point.
                    var measuredDeliqPt = GetMeasuredDeliqPt(rf, yVariable, xVariable);

                    // Get the deliquescence point of the humidity calibration standard.
                    var reportedDeliqPt = analysisRow.Standard.UserDeliquescencePoint;

                    MainAppNotify.NotifyNoDialogDebug("Measured Deliq point: " + measuredDeliqPt);

                    // Set the Humidity Verification Summary rows pertaining to Humdity,
                    // Reported Deliquescence Point and Measured Delquescence Point.

                    analysisRow.MeasuredDeliqPt = Convert.ToSingle(measuredDeliqPt);
                    // A measured point of exactly zero or NaN counts as a failed calculation. The whole
                    // transformation then returns no files and gives up any zones already built.
                    if (analysisRow.MeasuredDeliqPt.Equals(0.0f) || float.IsNaN(analysisRow.MeasuredDeliqPt))
                    {
                        LastResult = AutoCalResult.FailedCalculations;
                        return new List<IResultsFile>();
                    }
                    // The error is signed, measured minus expected. For example, a measured 76.1
                    // against an expected 75.3 gives +0.8.
                    analysisRow.ErrorMeasured = Convert.ToSingle(measuredDeliqPt - reportedDeliqPt);

                    // Add the Row to the row dictionary when its completed so it can be added to the
                    // analysis summary object.
                    hash.Add(humidityStandard.Standard, analysisRow);
                }

                // Create the file output zone.
                var resultZone = resultFile.AddZone((ProcedureType)ProcedureExtendedType.HumiditySelfCheck);
                resultZone.Matrix.AddVariable(VariableConstants.Temperature);
                resultZone.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
                resultZone.Matrix.AddVariable(ThermalVariableConstants.WeightPercent);
                resultZone.Matrix.AddVariable(ThermalVariableConstants.IdHumiditySetting_PercentRH);
                // Only the last zone of the file is copied and analysed. An empty file makes this
                // index -1.
                var lastZone = rf[rf.Count - 1];

                // Save the last segment points of the file.
                ResultsMatrix matrix = lastZone.Matrix;
                for (int i = 0; i < matrix.PointCount; i++)
                {
                    resultZone.Matrix.AddPoint();
                    resultZone.Matrix.CopyPointFrom(matrix, i, i, new List<Guid>() { VariableConstants.Temperature, VariableConstants.ExperimentTimeSeconds, ThermalVariableConstants.WeightPercent, ThermalVariableConstants.IdHumiditySetting_PercentRH });
                }
                resultZone.RampType = (int)RampType.Isothermal;

                // Set the zone procedural guid to the result file's procedural guid.
                resultZone.ProcedureStepId = Guid.Parse(rf.Metadata["procedureGUID"]);

                // The comment records the window in invariant culture so it reads the same in any
                // locale. By this point the fields hold the last standard's window, or the
                // defaults if no window was set.
                resultZone.AddComment(String.Format("{0},{1},{2}", "Humidity", StartHumidity.ToString(CultureInfo.InvariantCulture), EndHumidity.ToString(CultureInfo.InvariantCulture)));
                resultZone.Name = rf.Name;
            }

            // Set the calibration summary's humidity verification metadata items.
            resultFile.MetadataEx["HumidityVerRows"] = hash;

            // Sets the analysis scalars and metadata.
            SetAnalysisScalarsAndMeta(results, resultFile);

            // Set the most recent calibration analysis summary data.
            TriosMercuryCommonInstrument inst = (results[0].Doc.Instrument as TriosMercuryCommonInstrument);
            if (inst != null)
                SetAnalysisSummarries(resultFile, inst);

            return new List<IResultsFile> { resultFile };
        }

        /// <summary>
        /// Creates a humidity verify analysis object to contain the humidity calibration standard's parameters.
        /// </summary>
        /// <param name="rf">The results file containing the humdity verification standard.</param>
        /// <returns>The analysis object containing the standard's parameters.</returns>
        public HumidityVerifyAnalysis CreateFileAnalysisObject(ResultsFileMercury rf)
        {
            var analysisRow = new HumidityVerifyAnalysis();
            var test = rf.TestObject;
            // With no test object, the row comes back with no standard, and the caller then reads
            // Standard.UserDeliquescencePoint from it.
            if (test == null)
                return analysisRow;

            analysisRow.Standard = test.Standard as MercuryHumidityStandard;
            // Returning null tells Transform to skip the deliquescence calculation but still build
            // the output zone.
            if (analysisRow.Standard == null)
                return null;

            analysisRow.ResultFileProcedureGuid = new Guid(rf.Metadata["procedureGUID"]);
            // The search window is the expected deliquescence point plus or minus 7. For example,
            // 75.3 gives a window from 68.3 to 82.3.
            analysisRow.LowerHumidityRange = analysisRow.Standard.UserDeliquescencePoint - 7.0f;
            // This overwrites the StartHumidity field, so GetMeasuredDeliqPt searches only this
            // standard's window. It must run before GetMeasuredDeliqPt for the same file.
            StartHumidity = analysisRow.LowerHumidityRange;
            analysisRow.UpperHumidityRange = analysisRow.Standard.UserDeliquescencePoint + 7.0f;
            // The upper bound is capped at 98, so 93 gives 98 rather than 100. The lower bound has
            // no floor, so a point below 7 makes it negative.
            if (analysisRow.UpperHumidityRange > 98)
            {
                analysisRow.UpperHumidityRange = 98;
            }
            EndHumidity = analysisRow.UpperHumidityRange;
            MainAppNotify.NotifyDialogDebug("Auto Analysis Left Humidity = " + analysisRow.LowerHumidityRange, null, false, false, null);
            MainAppNotify.NotifyDialogDebug("Auto Analysis Right Humidity = " + analysisRow.UpperHumidityRange, null, false, false, null);
            return analysisRow;
        }

        /// <summary>
        /// Gets the deliquescence point using the Data Graph Signal Max Model
        /// Analysis code and the results file's last zone points.
        /// </summary>
        /// <param name="rf">The results file used to get the deliquescence point.</param>
        /// <param name="yVariable">The y variable of the isothermal segment, weight percent.</param>
        /// <param name="xVariable">The x variable of the isothermal segment, humidity percent.</param>
        /// <returns>The calculated deliquescence point of the material.</returns>
        public double GetMeasuredDeliqPt(IResultsFile rf, Guid yVariable, Guid xVariable)
        {
            // Declare value to be returned
            double measurement = 0.0;

            try
            {
                // Build the Analysis Variables list
                var analysisVariables = new AnalysisVariables(AnalysisAxesType.XY)
                {
                    [(int)AxesType.X] = xVariable,
                    [(int)AxesType.Y] = yVariable
                };

                // Get a new instance of the signal max model
                var smm = AnalysisManager.Instance.Create(AnalysisModels.SignalMax) as SignalMaxModel;

                // The signal max analysis runs on the last zone, with humidity setting on X and
                // weight percent on Y.
                smm.SetInputData(null, rf[rf.Count - 1], null, null, analysisVariables);
                var smms = smm.Step as SignalMaxStep;
                if (smms != null)
                {
                    // When these signal max step parameters are set, calculating the
                    // results file's deliquescence point only preforms on the material's
                    // expected humidity range
                    smms.LimitParameters[0].Value = StartHumidity;
                    smms.LimitParameters[1].Value = EndHumidity;

                    // Start the analysis
                    smm.Start(0);

                    // The second output parameter is read as the deliquescence point. If the step
                    // type does not match, the result stays 0.0, which Transform treats as a
                    // failure.
                    measurement = smms.OutputParameters[1].Value;
                }
            }
            catch (Exception)
            {
                // Any failure becomes NaN, which Transform treats as a failed calculation.
                measurement = double.NaN;
            }

            return measurement;
        }
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                return new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.Tga)
                {
                    AdditionalViews = { AppViewType.HumidityCalibrationSummary }
                };
            }
        }
        #region Sets calibration summaries

        /// <summary>
        /// Sets the calibration summary analysis object to the most recent
        /// calibration summary data.
        /// </summary>
        /// <param name="file">The file to set the calibration summary.</param>
        /// <param name="instrument">The instrument that contains the calibration summaries.</param>
        /// <returns>True if the calibration summary has been set, false if there was a problem.</returns>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            // When the instrument cannot build a humidity verification summary, the file keeps its
            // existing summaries.
            var summary = instrument.CreateSpecificCalSummary(CalibrationTypes.HumidityVerification, file);
            if (summary == null) return false;

            file.AnalysisSummaries = new List<CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase> { summary };
            return true;
        }

        #endregion
    }
}
