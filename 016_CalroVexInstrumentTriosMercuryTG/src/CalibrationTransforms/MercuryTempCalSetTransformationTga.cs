using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryTGATestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercuryTGA.CalibrationTransforms
{
    public class MercuryTempCalSetTransformationTga : TgaBaseTransformation
    {
        private readonly MercuryTempCalKCellAnalysisHelper analysisHelper
            = new MercuryTempCalKCellAnalysisHelper();

        internal static List<Guid> RequiredSignalsCurie
            = new List<Guid> { ThermalVariableConstants.SampleTemperatureUncorrected,
                               ThermalVariableConstants.Weight };

        // "Delta Temperature" is what we get from the Autozero procedure
        // Use this value to determine the temperature of the sample
        internal static List<Guid> RequiredSignalsDta
            = new List<Guid> { ThermalVariableConstants.SampleTemperatureUncorrected,
                               ThermalVariableConstants.DeltaTCorrected };

        /// <summary>
        /// Set a string that we use for other things (i.e. custom file name)
        /// We prefer to use Names rather than Types.
        /// These are auto transformations and should not be directly accessed.
        /// </summary>
        public override string FileNameModifier
        {
            get { return Resources.FileNameModifierTGATempCalSet; }
        }

        /// <summary>
        /// We prefer to use Names rather than Types.
        /// These are auto transformations and should not be directly accessed.
        /// </summary>
        [Localizable(false)]
        public override string Type
        {
            get { return "TGATempCalSetTransformation"; }
        }

        /// <summary>
        /// This is the name of the transformation as listed in the analysis menu.
        /// </summary>
        public override string TransformationName
        {
            get { return Resources.TransformationNameTGATempCalSet; }
        }

        /// <summary>
        /// Returns true if the transformation can be performed
        /// See documentation of Transformation interface for details.
        /// Note: Only checking for first selected file, because the remaining selected
        /// files should all be from the same test.
        /// This function is checked on each file selection for the CUSTOM category,
        /// because AUTO transformations should be performed on every file. It is not checked
        /// for individual selected files on any other category.
        /// </summary>
        /// <param name="results"></param>
        /// <returns></returns>
        public override bool CanTransform(List<IResultsFile> results)
        {
            // LastResult is reset at the start of each check, so after a rejection it holds the
            // reason for the first file that failed.
            LastResult = AutoCalResult.Success;

            // When the base check fails, LastResult stays Success.
            if (!base.CanTransform(results))
            {
                return false; // false logged in the base
            }

            foreach (var selectedResult in results)
            {
                // Every selected file is assumed to be a ResultsFileMercury with an ITgaTest; any
                // other type throws here, before the null checks further down.
                var test = (ITgaTest)(selectedResult as ResultsFileMercury).TestObject;

                // Only Calibration Curie tests are accepted, and this test type covers both
                // magnetic and melting standards.
                if (test.TestType != MercuryProcedureType.CalibrationCurie)
                {
                    if (CanTransformLoggingEnabled)// log only once
                    {
                        MainAppNotify.NotifyNoDialogDebug(
                            "Calibration options disabled, Test type is not Calibration Curie");
                    }
                    LastResult = AutoCalResult.FileLacksRamps;
                    return false;
                }

                var resultsFileMercury = selectedResult as ResultsFileMercury;
                if (resultsFileMercury != null
                    && resultsFileMercury.TestObject.Procedure.Segments.All(x => x.Type != SegmentType.Equilibrate))
                {
                    if (CanTransformLoggingEnabled)// log only once
                    {
                        MainAppNotify.NotifyNoDialogDebug(
                            "Calibration options disabled, No equilibrate in the data file");
                    }
                    LastResult = AutoCalResult.FileLacksRamps;
                    return false;
                }

                if (resultsFileMercury != null
                    && resultsFileMercury.TestObject.Procedure.Segments.All(x => x.Type != SegmentType.Ramp))
                {
                    if (CanTransformLoggingEnabled)// log only once
                    {
                        MainAppNotify.NotifyNoDialogDebug(
                            "Calibration options disabled, No ramp in the data file");
                    }
                    LastResult = AutoCalResult.FileLacksRamps;
                    return false;
                }

                // check to see if the file contains the points
                var endIndex = ((ResultsFile)resultsFileMercury).Count - 1;
                // A ramp must hold at least 200 points to be used for calibration.
                var configuredPointCount = 200;

                if (!MercuryTransformationBase.HasCalData(selectedResult, endIndex, configuredPointCount))
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Selected Files missing data in the ramp or ramp has less than 200 points");
                    LastResult = AutoCalResult.DataPointCountTooLow;
                    return false;
                }

                var errString = new StringBuilder();
                // Magnetic (Curie) standards need the weight signal, while melting standards need
                // the corrected delta T signal.
                var requiredSignals
                    = ((MercuryTemperatureKCellStandard)test.Standard).IsCurie ? RequiredSignalsCurie : RequiredSignalsDta;

                var attrOk = MercuryTransformationBase.HasVariables(selectedResult,
                    requiredSignals, endIndex, out errString);

                if (!attrOk)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000,
                        "Failed TempCal Analysis condition: " + errString);
                    LastResult = AutoCalResult.InvalidCalAnalysisFile;
                    return false;
                }
            }

            return true; //no error
        }

        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            var summary = instrument.CreateSpecificCalSummary(CalibrationTypes.TempCalKCell, file);

            // A null summary leaves AnalysisSummaries unchanged.
            if (summary == null)
                return false;

            file.AnalysisSummaries = new List<MercuryCommonCalibrationService.ICalibrationSummaryBase>
            {
                summary
            };

            return true;
        }

        /// <summary>
        /// Transform the selected result files into api results files.
        /// </summary>
        /// <param name="results"> </param>
        /// <param name="baseFileIndex"> </param>
        /// <returns></returns>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0; //useless
            var analysisFile = new ResultsFileMercuryTgaCalAnalysis();

            var kCellFiles = results.OfType<ResultsFileMercury>().Select(file => file).ToList();

            // sort the files by standard user temperature
            // so we can use curie index as the actual index order
            kCellFiles.Sort((x, y) =>
                ((MercuryTemperatureKCellStandard)x.TestObject.Standard).UserTemperature
                    .CompareTo(((MercuryTemperatureKCellStandard)y.TestObject.Standard).UserTemperature));

            var curieRows = new
                Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

            foreach (var rf in kCellFiles)
            {
                var test = rf.TestObject;
                var standard = (MercuryTemperatureKCellStandard)test.Standard;
                var rowSummary = analysisHelper.CreateFileAnalysisObject(rf);

                // When CreateFileAnalysisObject returns null, the run adds no row but still gets a
                // zone below.
                if (rowSummary != null)
                {
                    this.UpdateFileAnalysisOffsetsAndEnthalpy(rowSummary, rf);

                    // TempMeasured might be 0 for some reason
                    var temp = rowSummary.TempMeasured[MercuryHeatFlowType.MeasuredHeatFlow].Float;
                    // The measured temperature starts at 0 in
                    // UpdateFileAnalysisOffsetsAndEnthalpy, so an exact 0 means no transition was
                    // extracted; the whole transform then returns an empty list and no analysis
                    // file is built.
                    if (temp.Equals(0.0f))
                    {
                        LastResult = AutoCalResult.AnalysisExtractionFailed;
                        return new List<IResultsFile>();
                    }

                    // Runs are grouped by standard, so several runs of one standard end up in one
                    // list.
                    if (curieRows.ContainsKey(rowSummary.Standard.Standard))
                    {
                        curieRows[rowSummary.Standard.Standard].Add(rowSummary);
                    }
                    else
                    {
                        curieRows.Add(rowSummary.Standard.Standard,
                            new List<TempCalKCellAnalysis> { rowSummary });
                    }
                }

                var zone = analysisFile.AddZone(ProcedureType.Undefined);

                zone.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
                zone.Matrix.AddVariable(VariableConstants.Temperature);
                zone.Matrix.AddVariable(GetYVariableFromStandard(test));
                zone.Matrix.AddVariable(GetXVariableFromStandard(test));

                // Points are copied only from the last zone of each run, keeping the same point
                // indices in the new zone.
                var countMatrix = rf[rf.Count - 1].Matrix;

                for (int i = 0; i < countMatrix.PointCount; i++)
                {
                    zone.Matrix.AddPoint();
                    zone.Matrix.CopyPointFrom(countMatrix, i, i,
                        new List<Guid>
                        {
                            VariableConstants.ExperimentTimeSeconds,
                            VariableConstants.Temperature,
                            GetYVariableFromStandard(test),
                            GetXVariableFromStandard(test)
                        });
                }

                var sample = rf.Sample as SampleThermal;
                if (sample != null)
                {
                    zone.ScalarPool.MainBucket[ScalarIds.ThermalSampleSize]
                        .SetValue(sample.SampleSize);
                }

                // set analysis specific curie rows in comments and zone type
                zone.RampType = standard.IsCurie
                    ? (int)RampType.Curie
                    : (int)RampType.Dta;

                // This throws if the source metadata lacks "procedureGUID" or holds a value that
                // is not a valid GUID.
                zone.ProcedureStepId = Guid.Parse(rf.Metadata["procedureGUID"]);

                // LeftTemp, RightTemp and RightTemp2 are written after CreateFileAnalysisObject
                // and the endset or onset search for this file. They are formatted with the
                // invariant culture so the comment parses the same under any locale.
                zone.AddComment(string.Format("{0},{1},{2},{3}", "Curie",
                    analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture),
                    analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture),
                    analysisHelper.RightTemp2.ToString(CultureInfo.InvariantCulture)));

                // name the zone the same as the file so we can parse it
                // when performing the analysis
                zone.Name = rf.Name;
            }

            analysisFile.MetadataEx["TempCalRows"] = curieRows;

            SetAnalysisScalarsAndMeta(results, analysisFile);

            // Summaries are set only when the first file's instrument is a
            // TriosMercuryCommonInstrument, and the return value is ignored.
            var instrument = results[0].Doc.Instrument as TriosMercuryCommonInstrument;
            if (instrument != null)
                SetAnalysisSummarries(analysisFile, instrument);

            return new List<IResultsFile>{ analysisFile };
        }

        /// <summary>
        /// The display of results files created by the transformation when the user does not apply in custom dialog
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                var views = new ResultsDocDefaultViews(false);
                views.AdditionalViews.Add(AppViewType.InstrumentCalibration);
                return views;
            }
        }

        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);

            var bucket = analysisFile.ScalarPool.MainBucket;

            // Both limits come from the first input file only.
            bucket[ThermalScalarIds.LowerTempLimit].SetNumericValue(
                MercuryTempCalKCellAnalysisHelper.GetStartTemp(inputFiles[0] as ResultsFileMercury));

            bucket[ThermalScalarIds.UpperTempLimit].SetNumericValue(
                MercuryTempCalKCellAnalysisHelper.GetRampStopTemp(inputFiles[0] as ResultsFileMercury));

            //override the file name
            var timenow = DateTime.Now;
            // This produces a timestamp in the form yyyyMMdd_HHmm, using local time; for example,
            // 3 May 2024 at 09:05 becomes "20240503_0905".
            var stringDate = string.Format("{0}{1}{2}_{3}{4}",
                timenow.Year, timenow.Month.ToString("D2"), timenow.Day.ToString("D2"),
                timenow.Hour.ToString("D2"), timenow.Minute.ToString("D2"));

            var fileName
                = string.Format(Resources.TempKCellCalFileNameTemplate,
                    bucket[ThermalScalarIds.TransducerSerialNumber].GetString(),
                    stringDate);

            // The "[override]" prefix marks the name as replacing the default file name.
            analysisFile.FullFileName = "[override]" + fileName;
        }

        /// <summary>
        /// Update the row summary with the Offset temperature, onset temperature and enthalpy value
        /// </summary>
        /// <param name="rowSummary"></param>
        /// <param name="rf"></param>
        private void UpdateFileAnalysisOffsetsAndEnthalpy(TempCalKCellAnalysis rowSummary, ResultsFileMercury rf)
        {
            // The dictionary is replaced with a single zero entry, so a failed search shows up as
            // 0 to the check in Transform.
            rowSummary.TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
            {
                { MercuryHeatFlowType.MeasuredHeatFlow, new FloatPropertyChangeWrapper { Float=0.0f } }
            };

            double temp;

            if (rowSummary.Standard.IsCurie)
            {
                var lastMinDt = GetDataPointXMinutesInLastZone(rf,
                    GetYVariableFromStandard(rf.TestObject), 1.0);
                //get last minute of data and temp near Ms
                var sampleDropSpike = GetDataPointXMinutesInLastZone(rf,
                    GetYVariableFromStandard(rf.TestObject), 1.0, true);
                // A Curie drop is judged by comparing the signal one minute into the last zone
                // with the signal one minute before its end: a higher early value counts as a
                // drop. For example, 10.0 at the start against 9.2 at the end gives isDrop = true.
                var isDrop = (lastMinDt > sampleDropSpike);
                temp = analysisHelper.GetEndsetTemp(rf,
                    GetYVariableFromStandard(rf.TestObject),
                    GetXVariableFromStandard(rf.TestObject),
                    rowSummary.Standard.UserTemperature, isDrop);
            }
            else
            {
                temp = analysisHelper.GetTgaMeltOnsetTemp(rf,
                    GetYVariableFromStandard(rf.TestObject),
                    GetXVariableFromStandard(rf.TestObject),
                    rowSummary.Standard.UserTemperature);
            }

            MainAppNotify.NotifyNoDialogDebug("Endset Measured temp found to be: " + temp);
            rowSummary.TempMeasured[MercuryHeatFlowType.MeasuredHeatFlow].Float = Convert.ToSingle(temp);
        }

        /// <summary>
        /// </summary>
        /// <param name="resultFile"></param>
        /// <param name="variableId"></param>
        /// <param name="minutes"></param>
        /// <param name="fromEnd"></param>
        /// <returns></returns>
        public double GetDataPointXMinutesInLastZone(ResultsFile resultFile, Guid variableId,
            double minutes, bool fromEnd = false)
        {
            // Retrieve the last zone in the result file
            var lastZone = resultFile.LastZone();

            if (lastZone == null)
            {
                throw new InvalidOperationException("No zones found in the result file.");
            }

            // Find the matrix within the last zone
            var matrix = lastZone.Matrix;
            // If the zone has no points and fromEnd is true, reading the point at index -1 comes
            // before any search.
            var pointCount = matrix.PointCount;

            // Convert minutes to seconds
            var secondsThreshold = minutes * 60.0;

            // Determine/define our starting point
            var startTime = fromEnd
                ? matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, pointCount - 1) - secondsThreshold
                : matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 0) + secondsThreshold;

            // Start from the beginning
            // Iterate through the data points in the matrix
            for (int i = 0; i < pointCount; i++)
            {
                // The first point at or after the threshold is returned, with no interpolation
                // between points.
                if (matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, i) >= startTime)
                {
                    // Get the value of the requested variable
                    return matrix.GetDouble(variableId, i);
                }
            }

            // This is reached when every point's time is below the threshold, for example when the
            // zone is shorter than the requested period.
            throw new InvalidOperationException($"No data point found {minutes} minutes into the zone.");
        }

        /// <summary>
        /// Function to do another "AsMercuryTest()" cast
        /// since the "test" isnt usuable (KO).
        /// Set X axis signal id to tempID/dtID depending on standard name
        /// </summary>
        /// <param name="test"></param>
        /// <returns></returns>
        private Guid GetXVariableFromStandard(ITest test)
        {
            if (!((MercuryTemperatureKCellStandard)test.Standard).IsCurie)
            {
                return RequiredSignalsDta[0];
            }

            return RequiredSignalsCurie[0];
        }

        /// <summary>
        /// Function to do another "AsMercuryTest()" cast
        /// since the "test" isnt usuable (KO).
        /// Set Y axis signal id to weightID/dtID depending on standard name
        /// </summary>
        /// <param name="test"></param>
        /// <returns></returns>
        private Guid GetYVariableFromStandard(ITest test)
        {
            if (!((MercuryTemperatureKCellStandard)test.Standard).IsCurie)
            {
                return RequiredSignalsDta[1];
            }

            return RequiredSignalsCurie[1];
        }
    }
}
