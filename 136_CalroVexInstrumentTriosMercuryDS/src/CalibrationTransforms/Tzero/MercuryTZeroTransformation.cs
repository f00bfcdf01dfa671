/*
 * Builds a TZero calibration result document from two Mercury DSC results files: a baseline run
 * and a sapphire run. CanTransform gates the work. It needs exactly two files, a TriosMercuryDSC
 * single-sample instrument, the TZero calibration test type, a usable second-to-last zone and the
 * required signals, and it records the reason for any failure in LastResult. Transform then calls
 * BuildMercuryTZeroCalDoc, which picks the baseline and sapphire roles from the first file's
 * masses and fits straight-line corrections for two delta-T signals from the ends of isothermal
 * segments. It then corrects and smooths both curve matrices and hands them to TZCalResults.
 * Finally it writes the coefficient table, scalars, file name and calibration summaries into a new
 * document.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.Mercury.General.Transformations;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Mercury.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.Tzero
{
    /// <summary>
    /// Transformation reported under the TZero type; it overrides the gating, build and metadata
    /// steps of the Mercury DSC base transformation.
    /// </summary>
    public class MercuryTZeroTransformation : MercuryDSCBaseTransformation
    {
        /// <summary>
        /// Hides the base constant with new; CanTransform passes this value to HasCalData for the
        /// second-to-last zone of each input file.
        /// </summary>
        public new const int MinCalibrationPoints = 100;

        /// <summary>
        /// Returns a new list on every read; CanTransform checks these five signals in the ramp
        /// zone, and ResultsType looks for them in each zone.
        /// </summary>
        public static List<Guid> StaticRequiredSignals
        {
            get
            {
                return new List<Guid>
                {
                    VariableConstants.ExperimentTimeSeconds,
                    ThermalVariableConstants.SampleTCUnc,
                    ThermalVariableConstants.DeltaTUncUVFilt,
                    ThermalVariableConstants.DeltaT0UncUVFilt,
                    ThermalVariableConstants.T0UncorrectedCFilt
                };
            }
        }

        public override string Type
        {
            get
            {
                return MercuryDscTransformationTypes.TZero;
            }
        }

        public override string FileNameModifier
        {
            get
            {
                return Resources.FileNameModifierTZeroCalibration;
            }
        }

        public override string TransformationName
        {
            get
            {
                return Resources.TransformationNameTZeroCalibration;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, leaving the matching
        /// AutoCalResult in LastResult; it starts at InvalidInput, so a failure in the base check
        /// keeps that value.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            LastResult = AutoCalResult.InvalidInput;
            if (!base.CanTransform(results))
            {
                return false;
            }

            // Exactly two files are needed, the baseline and the sapphire run; fewer and more are
            // reported as different results.
            if (results.Count != 2)
            {
                if (results.Count < 2)
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Less than two files selected, TZero calibration must have 2 files selected ", null);
                    }

                    LastResult = AutoCalResult.LessThanRequiredFilesAreSelected;
                    return false;
                }

                if (CanTransformLoggingEnabled)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: More than two files selected, TZero calibration must have 2 files selected ", null);
                }

                LastResult = AutoCalResult.MoreThanRequiredFilesAreSelected;
                return false;
            }

            // Only the first file's instrument is checked for type here; the loop below checks
            // test type, zone data and signals for both files.
            var container = ((IHasInstrument)results[0].Doc).Instrument as TriosMercuryDSCInstrument;
            if (container == null)
            {
                if (CanTransformLoggingEnabled)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Data file instrumnet type does not match connected instrument", null);
                }

                LastResult = AutoCalResult.UnknownError;
                return false;
            }

            // Multi-sample instruments do not support this procedure yet; running it caused a crash.
            if (((DSCInstrument)container.TheMercuryInstrument).IsMultiSample)
            {
                // LastResult keeps InvalidInput on this path and nothing is logged.
                return false;
            }

            foreach (var resultsFile in results)
            {
                var result = (ResultsFileMercury)resultsFile;
                if (result.TestObject == null)
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Failed to read test object", null);
                    }

                    LastResult = AutoCalResult.InvalidInputFile;
                    return false;
                }

                if (result.TestObject.TestType != MercuryProcedureType.CalibrationTzero)
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Test type is not TZero Calibration", null);
                    }

                    LastResult = AutoCalResult.PreviousCalibrationTestType;
                    return false;
                }

                // Index of the second-to-last zone, where the calibration ramp is expected; for a
                // file with 5 zones this is 3.
                var rampIndex = resultsFile.Count - 2;
                if (!MercuryTransformationBase.HasCalData(resultsFile, rampIndex, MinCalibrationPoints))
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Second to last zone is not a ramp or does not have 100 points", null);
                    }

                    LastResult = AutoCalResult.InvalidInputFile;
                    return false;
                }

                // All five signals must be present in that ramp zone; unlike the other checks,
                // this one notifies whether or not CanTransformLoggingEnabled is set.
                if (
                    !MercuryTransformationBase.HasVariables(resultsFile, StaticRequiredSignals, rampIndex, out var missingVariables))
                {
                    LastResult = AutoCalResult.MissingAnalysisVariables;
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 10000, "Failed TZero Analysis condition: " + missingVariables?.ToString(), null);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Single-file, step-based calibration is never offered for TZero.
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        /// <summary>
        /// baseFileIndex is always 0. If Parameter does not parse as an AutoCalAction, autoAnalysis
        /// keeps the enum's default value and is still written to the AutoAnalysisMode scalar.
        /// </summary>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;
            Enum.TryParse<AutoCalAction>(Parameter, out var autoAnalysis);
            var newFiles = new List<IResultsFile>();
            IResultsFile newFile = new ResultsFile();
            LogInputFiles(results);

            // Any exception from the build is shown as an error and recorded in LastResult; the
            // returned list is then empty, so callers must check its count instead of assuming one
            // result.
            try
            {
                newFile = BuildMercuryTZeroCalDoc(results, autoAnalysis);
                newFiles.Add(newFile);
            }
            catch (Exception e)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10804, e.Message, null);
                LastResult = AutoCalResult.ImportFilesResultCombineFailed;
            }

            return newFiles;
        }

        /// <summary>
        /// Each read builds a fresh view set: a blank scalar view plus the thermal calibration
        /// view.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                var retval = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.BlankScalarView)
                {
                    AdditionalViews = { AppViewType.ThermalCalibration }
                };
                return retval;
            }
        }

        /// <summary>
        /// Appends the instrument's TZero summary for the file and creates the list if needed; it
        /// returns false and adds nothing when the instrument gives no summary. Because it appends
        /// rather than replaces, a T1 summary set earlier by BuildMercuryTZeroCalDoc stays first.
        /// </summary>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            var calSummery = instrument.CreateSpecificCalSummary(CalibrationTypes.TZero, file);
            if (calSummery == null)
            {
                return false;
            }

            if (file.AnalysisSummaries == null)
            {
                file.AnalysisSummaries = new List<ICalibrationSummaryBase>();
            }

            file.AnalysisSummaries.Add(calSummery);
            return true;
        }

        /// <summary>
        /// Ids of the input columns; _t0Guid supplies the x values and _deltaT and _deltaT0 the y
        /// values of the two line fits.
        /// </summary>
        private readonly Guid _timeGuid = VariableConstants.ExperimentTimeSeconds;
        private readonly Guid _sampleTemperature = ThermalVariableConstants.SampleTCUnc;
        private readonly Guid _deltaT = ThermalVariableConstants.DeltaTUncUVFilt;
        private readonly Guid _deltaT0 = ThermalVariableConstants.DeltaT0UncUVFilt;
        private readonly Guid _t0Guid = ThermalVariableConstants.T0UncorrectedCFilt;

        /// <summary>
        /// Steps depend on each other in order: the line fits from the baseline feed the
        /// corrections of both matrices, both matrices feed TZCalResults, and the output matrix
        /// must be filled before its first and last temperatures are stored as limits.
        /// </summary>
        public IResultsFile BuildMercuryTZeroCalDoc(List<IResultsFile> results, AutoCalAction analysisMode)
        {
            // Calibration constants
            var startTemp = 500;
            // finishTemp is passed to BuildMatrix for both runs; startTemp is passed as the first
            // TZCalResults argument and also sets the number of output rows copied.
            var finishTemp = 1000;
            var inputSmoothingWindow = 8.0;
            var resultSmoothingWindow = 8.0;
            // Offset and width for the hook extrapolation of the four TZCalResults columns below.
            var hookTimeOffset = 30.0;
            var hookTimeWidth = 30.0;

            var doc = new ResultsFileMercuryDscCalAnalysis();
            // Stays false, so the baseline test compares against BaselineBare and TZCalResults
            // gets the five-argument constructor.
            var isSinglePair = false;

            // Work out from the first file which of the two files holds the baseline run.
            var resultsType = ResultsType2(results[0]);

            // Example: if the first file has all sample and pan masses zeroish, ResultsType2
            // returns BaselineBare, so results[0] is the baseline and results[1] the sapphire; if
            // the first file has both sample and reference sizes set, it returns CrucibleMass and
            // the roles swap.
            var condition = isSinglePair
                ? resultsType == CalResultsType.BaselinePans
                : resultsType == CalResultsType.BaselineBare;

            var baselineCurve = condition ? results[0] : results[1];
            var sapphireFile = condition ? results[1] : results[0];

            // Masses are read from the sapphire file's sample, not from the baseline's.
            var sapSample = sapphireFile.Sample as SampleThermal;

            // Values above 1.0 are divided by 1,000,000 and smaller ones are kept: a sample size
            // of 25000 becomes 0.025, while 0.025 stays 0.025.
            var sampleMass = sapSample.SampleSize > 1.0 ? sapSample.SampleSize / 1000000 : sapSample.SampleSize;
            var referenceMass = sapSample.ReferenceSize > 1.0
                ? sapSample.ReferenceSize / 1000000
                : sapSample.ReferenceSize;

            var temp0Slope = 0.0;
            var temp0Offset = 0.0;

            var temp0SlopeC = 0.0;

            var tempSlope = 0.0;

            var tempOffset = 0.0;

            var tempOffsetC = 0.0;

            // The out order is slope, x offset, y offset, so temp0SlopeC receives the T0 value at
            // the first isothermal end and temp0Offset the matching DeltaT; the second call fits
            // DeltaT0 the same way into tempSlope, tempOffsetC and tempOffset. Both fits come from
            // the baseline only and are reused for the sapphire.
            GetIsoRampIsoSlope(baselineCurve, 20, _t0Guid, _deltaT, out temp0Slope, out temp0SlopeC, out temp0Offset);
            GetIsoRampIsoSlope(baselineCurve, 20, _t0Guid, _deltaT0, out tempSlope, out tempOffsetC, out tempOffset);

            // Calculate base matrix.
            var baseMatrix = TZCalMatrix.BuildMatrix(baselineCurve, finishTemp, CalResultsType.BaselineBare);

            // Column 1 is read as the temperature, and columns 2 and 3 have the fitted lines
            // subtracted. Example: slope 0.002, x offset 100, y offset 0.2 and temperature 200
            // remove 0.002*(200-100)+0.2 = 0.4.
            for (var k = 0; k < baseMatrix.RowCount; ++k)
            {
                var temp = baseMatrix[k, 1];
                baseMatrix[k, 2] -= temp0Slope * (temp - temp0SlopeC) + temp0Offset;
                baseMatrix[k, 3] -= tempSlope * (temp - tempOffsetC) + tempOffset;
            }

            // Columns 1, 9, 2 and 3 are smoothed before CalcSignals runs and columns 7, 8 and 10
            // after it, so moving CalcSignals changes the result.
            if (inputSmoothingWindow > 0)
            {
                baseMatrix.FFTSmooth(1, inputSmoothingWindow);
                baseMatrix.FFTSmooth(9, inputSmoothingWindow);
                baseMatrix.FFTSmooth(2, inputSmoothingWindow);
                baseMatrix.FFTSmooth(3, inputSmoothingWindow);
            }

            baseMatrix.CalcSignals();
            if (inputSmoothingWindow > 0)
            {
                baseMatrix.FFTSmooth(7, inputSmoothingWindow);
                baseMatrix.FFTSmooth(8, inputSmoothingWindow);
                baseMatrix.FFTSmooth(10, inputSmoothingWindow);
            }

            // Calculate sapphire matrix.
            var sapMatrix = TZCalMatrix.BuildMatrix(sapphireFile, finishTemp, CalResultsType.SapphireBare);

            // Same correction as for the baseline and with the baseline's fitted lines, so both
            // runs are corrected against one reference.
            for (var k = 0; k < sapMatrix.RowCount; ++k)
            {
                var temp = sapMatrix[k, 1];
                sapMatrix[k, 2] -= temp0Slope * (temp - temp0SlopeC) + temp0Offset;
                sapMatrix[k, 3] -= tempSlope * (temp - tempOffsetC) + tempOffset;
            }

            if (inputSmoothingWindow > 0)
            {
                sapMatrix.FFTSmooth(1, inputSmoothingWindow);
                sapMatrix.FFTSmooth(2, inputSmoothingWindow);
                sapMatrix.FFTSmooth(3, inputSmoothingWindow);
                sapMatrix.FFTSmooth(9, inputSmoothingWindow);
            }

            // After CalcSignals, only columns 7 and 8 are smoothed here; column 10 is smoothed
            // only in the baseline matrix.
            sapMatrix.CalcSignals();
            if (inputSmoothingWindow > 0)
            {
                sapMatrix.FFTSmooth(7, inputSmoothingWindow);
                sapMatrix.FFTSmooth(8, inputSmoothingWindow);
            }

            TZCalResults calData;

            if (isSinglePair)
            {
                var samplePanMass = (sapphireFile.Sample as SampleThermal).SamplePanMass;
                var referencePanMass = (sapphireFile.Sample as SampleThermal).ReferencePanMass;
                calData = new TZCalResults(startTemp, sampleMass, referenceMass, samplePanMass,
                    referencePanMass, samplePanMass, referencePanMass, baseMatrix, sapMatrix);
            }
            else
            {
                // Combines the start value, both masses and the two corrected matrices; the output
                // table is copied from this object.
                calData = new TZCalResults(startTemp, sampleMass, referenceMass, baseMatrix, sapMatrix);
            }

            // Extrapolate all curves at ends.
            calData.ExtrapolateAwayHook(hookTimeOffset, hookTimeWidth, 3);
            // Each call works on one TZCalResults column with an offset and width of 30; columns
            // 3, 4, 1 and 2 are all treated before the result smoothing.
            calData.ExtrapolateAwayHook(hookTimeOffset, hookTimeWidth, 4);
            calData.ExtrapolateAwayHook(hookTimeOffset, hookTimeWidth, 1);
            calData.ExtrapolateAwayHook(hookTimeOffset, hookTimeWidth, 2);

            // smooth out the curves
            if (resultSmoothingWindow > 0)
            {
                // Result smoothing runs after the hook extrapolation, so the extrapolated ends are
                // smoothed too.
                calData.FFTSmooth(4, resultSmoothingWindow);
                calData.FFTSmooth(3, resultSmoothingWindow);
                calData.FFTSmooth(2, resultSmoothingWindow);
                calData.FFTSmooth(1, resultSmoothingWindow);
            }

            // The output document gets a single zone that holds the calibration table.
            var resultZone = doc.AddZone();

            resultZone.Name = Resources.TZeroCalResultsFactory_BuildTZeroCalDoc_TZero_Cal;
            resultZone.ProcedureType = ProcedureType.TZeroCalibration;
            resultZone.RampType = 1;

            var matrix = resultZone.Matrix;
            // The edits are grouped in a transaction that ends when the using block exits,
            // including on an exception.
            using (Transaction.On(matrix))
            {
                // Adds Temperature and then the four coefficients in resultsList order, so output
                // column j receives calData column j for every column calData reports.
                foreach (var id in resultsList)
                {
                    matrix.AddVariable(id);
                }

                // Adds startTemp (500) points and fills rows 0 to 499 from calData, so calData
                // must hold at least 500 rows. Row 0 and the last row of the temperature column
                // later become the lower and upper temperature limit scalars.
                matrix.AddPoint(startTemp);
                for (var i = 0; i < startTemp; i++)
                {
                    for (var j = 0; j < calData.ColumnCount; j++)
                    {
                        matrix.SetValue(j, i, calData[i, j], FromExperiment.Analysis);
                    }
                }
            }

            // Scalar updates.
            var scalars = doc.ScalarPool.MainBucket;
            ((SuperValue)scalars[ThermalScalarIds.TZeroCalMode]).SetValue(isSinglePair ? 1 : 0);
            ((SuperValue)scalars[ThermalScalarIds.AutoAnalysisMode]).SetValue((int)analysisMode);
            ((SuperValue)scalars[ThermalScalarIds.LowerTempLimit]).SetNumericValue(matrix.GetDouble(0, 0));
            ((SuperValue)scalars[ThermalScalarIds.UpperTempLimit]).SetNumericValue(matrix.GetDouble(0, matrix.PointCount - 1));
            ((SuperValue)scalars[ThermalScalarIds.DeltaTCalSlope]).SetNumericValue(temp0Slope);
            ((SuperValue)scalars[ThermalScalarIds.DeltaTCalOffset]).SetNumericValue(temp0Offset);
            ((SuperValue)scalars[ThermalScalarIds.DeltaTCalOffsetC]).SetNumericValue(temp0SlopeC);
            ((SuperValue)scalars[ThermalScalarIds.DeltaTZeroCalSlope]).SetNumericValue(tempSlope);
            ((SuperValue)scalars[ThermalScalarIds.DeltaTZeroCalOffset]).SetNumericValue(tempOffset);
            ((SuperValue)scalars[ScalarIds.HeatingRate]).SetNumericValue(calData.RampRate);
            ((SuperValue)scalars[ScalarIds.ThermalSampleSize]).SetNumericValue(sampleMass);
            ((SuperValue)scalars[ThermalScalarIds.CalibrationType]).SetValue(CalibrationTypes.TZero.ToString());
            ((SuperValue)scalars[ThermalScalarIds.TZeroBaselineRefFile]).SetValue(baselineCurve.Sample.FileName.Length == 0 ? baselineCurve.Name : baselineCurve.Sample.FileName);
            ((SuperValue)scalars[ThermalScalarIds.TZeroSapphireRefFile]).SetValue(sapphireFile.Sample.FileName.Length == 0 ? sapphireFile.Name : sapphireFile.Sample.FileName);
            ((SuperValue)scalars[ThermalScalarIds.ExperimentId]).SetValue(Guid.NewGuid().ToString());

            // Runs after the scalars are set; the override here also assigns the output file name.
            SetAnalysisScalarsAndMeta(results, doc);

            // If the first file's instrument is not a TriosMercuryCommonInstrument, the document
            // is returned with scalars but no calibration summaries.
            if (!(((IHasInstrument)results[0].Doc).Instrument is TriosMercuryCommonInstrument instrument))
            {
                return doc;
            }
            // At user levels 2 and below, the baseline run also goes through a T1 transformation,
            // and its summary becomes the first entry; it gets this document's ExperimentId so the
            // two results can be matched.
            if ((int)MainApp.App.UserLevel <= 2)
            {
                var baseTransform = new MercuryT1Transformation();
                var unused = 0;
                var analysisFile = baseTransform.Transform(new List<IResultsFile> { baselineCurve }, out unused)[0];

                ((SuperValue)((IHasScalars)analysisFile).ScalarPool.MainBucket[ThermalScalarIds.ExperimentId]).SetValue((scalars[ThermalScalarIds.ExperimentId] as SuperValue).GetString());

                var analysisSummery = instrument.CreateSpecificCalSummary(CalibrationTypes.T1, analysisFile);
                doc.AnalysisSummaries = new List<ICalibrationSummaryBase> { analysisSummery };
            }

            // Appends the TZero summary after any T1 summary; its boolean result is ignored, so a
            // missing summary does not stop the document from being returned.
            SetAnalysisSummarries(doc, instrument);
            return doc;
        }

        /// <summary>
        /// Base metadata is applied first. The file name is then built from the resource template
        /// with the serial number and a local timestamp made of year, two-digit month and day, an
        /// underscore, and two-digit hour and minute, and it is stored with an "[override]" prefix.
        /// </summary>
        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);
            var t = DateTime.Now;
            var date = string.Format("{0}{1}{2}_{3}{4}", t.Year, t.Month.ToString("D2"), t.Day.ToString("D2"), t.Hour.ToString("D2"), t.Minute.ToString("D2"));
            var finalFileName = string.Format(Resources.TZeroFileNameTemplate, GetSerialNumber(analysisFile), date);
            analysisFile.FullFileName = "[override]" + finalFileName;
        }

        /// <summary>
        /// Fits a straight line between the ends of the first and last zones whose procedure
        /// segment has the given item id; the code needs at least two such zones. Each end value is
        /// the mean of the last windowWidth points (20 in both calls) of that zone. Example: ends
        /// at x=100, y=0.2 and x=300, y=0.6 give slope 0.002, x offset 100 and y offset 0.2.
        /// </summary>
        static void GetIsoRampIsoSlope(IResultsFile rf, int windowWidth, Guid xId, Guid yId, out double slope, out double xOffset, out double yOffset)
        {
            // Iso temperature ramps are used to assure that at each transformed temperature there is equilibrium.
            // At equilibrium, T0=Temp=X, DeltaT=DeltaT0=Y.
            var found = false;
            ResultsMatrix matrix1 = null;
            ResultsMatrix matrix2 = null;
            // Null zones, zones without a procedure segment and zones whose segment has a
            // different id are skipped.
            for (var i = 0; i < rf.Count; ++i)
            {
                var rfZone = rf[i];
                if (null == rfZone)
                {
                    continue;
                }

                var segment = ((ResultsFileMercury)rf).GetProcedureSegment(rfZone);
                if (segment == null || ((IInstrumentItem)segment).Id != 196612u)
                {
                    continue;
                }
                // The first match fills matrix1, and every later match overwrites matrix2, so with
                // three matches the third one is used.
                if (!found)
                {
                    found = true;
                    matrix1 = rfZone.Matrix;
                }
                else
                {
                    matrix2 = rfZone.Matrix;
                }
            }

            // Averaging starts windowWidth points before the end of each zone, so each matrix
            // needs at least windowWidth points.
            var x1 = ThermalUtils.AverageRange(matrix1, xId, matrix1.PointCount - windowWidth, windowWidth);
            var y1 = ThermalUtils.AverageRange(matrix1, yId, matrix1.PointCount - windowWidth, windowWidth);
            var x2 = ThermalUtils.AverageRange(matrix2, xId, matrix2.PointCount - windowWidth, windowWidth);
            var y2 = ThermalUtils.AverageRange(matrix2, yId, matrix2.PointCount - windowWidth, windowWidth);
            slope = (y2 - y1) / (x2 - x1);
            yOffset = y1;
            xOffset = x1;
        }

        /// <summary>
        /// Classifies a file by its sample masses only, without looking at its curves. Nonzero-ish
        /// pan masses and sizes give HoustingAndCrucible, pan masses alone give HousingMass, sizes
        /// alone give CrucibleMass, and neither gives BaselineBare. A sample that is not
        /// SampleThermal gives Invalid.
        /// </summary>
        internal static CalResultsType ResultsType2(IResultsFile rf)
        {
            // Check for the empty matrix case, we have no curves
            if (!(rf.Sample is SampleThermal sampleThermal))
            {
                return CalResultsType.Invalid;
            }

            var refHousingMassGood = sampleThermal.ReferencePanMass.NotZeroish() && sampleThermal.SamplePanMass.NotZeroish();
            var refCrucibleMassGood = sampleThermal.SampleSize.NotZeroish() && sampleThermal.ReferenceSize.NotZeroish();

            CalResultsType result;
            if (refHousingMassGood)
            {
                result = refCrucibleMassGood ? CalResultsType.HoustingAndCrucible : CalResultsType.HousingMass;
            }
            else
            {
                result = refCrucibleMassGood ? CalResultsType.CrucibleMass : CalResultsType.BaselineBare;
            }

            return result;
        }

        /// <summary>
        /// Needs at least three zones and classifies by masses at the first zone that contains
        /// every required signal. In a zone that lacks any of them, each absent signal is traced by
        /// name, and if no zone qualifies the result is Invalid.
        /// </summary>
        internal static CalResultsType ResultsType(IResultsFile rf)
        {
            // Check for the empty matrix case, we have no curves, the only one I care about.
            if (rf.Count < 3)
            {
                return CalResultsType.Invalid;
            }

            foreach (var rfZone in rf)
            {
                var mat = rfZone.Matrix;
                if (mat.ContainsVariables(StaticRequiredSignals))
                {
                    // For a non-thermal sample, continue skips both the classification and the
                    // trace of missing variables for this zone.
                    if (!(rf.Sample is SampleThermal))
                    {
                        continue;
                    }
                    var sampleThermal = rf.Sample as SampleThermal;
                    var refHousingMassGood = sampleThermal.ReferencePanMass.NotZeroish() && sampleThermal.SamplePanMass.NotZeroish();
                    var refCrucibleMassGood = sampleThermal.SampleSize.NotZeroish() && sampleThermal.ReferenceSize.NotZeroish();
                    if (refHousingMassGood)
                    {
                        return refCrucibleMassGood ? CalResultsType.HoustingAndCrucible : CalResultsType.HousingMass;
                    }
                    return refCrucibleMassGood ? CalResultsType.CrucibleMass : CalResultsType.BaselineBare;
                }

                foreach (var v in StaticRequiredSignals)
                {
                    if (!mat.ContainsVariable(v))
                    {
                        var variable = VariablesManager.Instance.FindVariable(v);
                        System.Diagnostics.Trace.WriteLine("Missing TZero variable: " + v + " name: " + variable.Name);
                    }
                }
            }

            return CalResultsType.Invalid;
        }

        /// <summary>
        /// Column layout of the output zone: temperature first, then the four coefficients, in the
        /// order the copy from calData relies on.
        /// </summary>
        private static readonly List<Guid> resultsList = new List<Guid>
            {
                VariableConstants.Temperature,
                ThermalVariableConstants.CoefficientRr,
                ThermalVariableConstants.CoefficientRs,
                ThermalVariableConstants.CoefficientCr,
                ThermalVariableConstants.CoefficientCs
            };
    }
}
