/*
 * Builds a delta-T baseline calibration from a single SDT run. CanTransform adds these checks to
 * the shared SDT checks: exactly one file, a thermocouple-type scalar, an accepted test type, a
 * thermal sample with both pan masses unset, exactly one step, and both uncalibrated signals
 * present. Transform runs that check again and resamples the step's temperature-difference signal
 * onto a reference-temperature grid with a fixed 5.0 spacing. It puts the curve in a new ramp zone
 * of a calibration analysis file, then fills scalars and a generated file name. It attaches a
 * baseline summary when the document's instrument is a TriosMercuryCommonInstrument. The
 * temperature range found in Transform is kept in fields that SetAnalysisScalarsAndMeta reads, so
 * that method must run after the grid is built.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.MercurySDTTestService;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    /// <summary>
    /// Defines SDT Baseline transformation
    /// </summary>
    public class SdtMercuryBaselineCalTransformation : SdtBaseTransformation
    {
        #region Properties
        public override string Type
        {
            get { return MercurySdtTransformationTypes.Baseline; }
        }

        public override string FileNameModifier
        {
            get { return Resources.FileNameModifierBaselineCalibration; }
        }

        public override string TransformationName
        {
            get { return Resources.TransformationNameBaselineCalibration; }
        }
        #endregion Properties

        #region Private Fields

        /// <summary>
        /// Order matters: Transform uses the first entry as the grid axis and the second as the
        /// resampled signal.
        /// </summary>
        private readonly List<Guid> _requiredSignals = new List<Guid>
        {
            SDTBaselineAnalysisVariables.UncalibratedReferenceTemperature,
            SDTBaselineAnalysisVariables.UncalibratedTemperatureDifference
        };

        /// <summary>
        /// Both masses are filled by CanTransform, scaled by 1e-6, and used only to check that no
        /// pan mass was entered.
        /// </summary>
        private double _sampleMass = 0;
        private double _referenceMass = 0;
        private bool _isTypeR;
        /// <summary>
        /// Set by Transform from the first and last usable reference temperatures, then read by
        /// SetAnalysisScalarsAndMeta.
        /// </summary>
        private double _stopTemperature;
        private double _startTemperature;
        /// <summary>
        /// Spacing of the resampled grid.
        /// </summary>
        private const double _temperatureIncrementC = 5.0;
        #endregion Private Fields


        #region Public Methods
        /// <summary>
        /// Starting at Unknown stops a result from an earlier call from carrying over. Once the
        /// base check passes, LastResult is Success; each later refusal overwrites it, and a full
        /// pass leaves Success.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            //default initialization
            LastResult = AutoCalResult.Unknown;

            if (!base.CanTransform(results))
            {
                return false;
            }

            // The base check can accept several matching files, but a baseline uses one run, so
            // more files give MoreThanOneFileSelected.
            if (results.Count != 1)
            {
                LastResult = AutoCalResult.MoreThanOneFileSelected;
                return false;
            }

            IResultsFile firstFile = results[0];

            // This reads the scalar in the file's own bucket, separate from the raw record the
            // base check decoded, so a file can pass the base check and still fail here.
            if (firstFile.ScalarPool.MainBucket.Contains(ThermalScalarIds.ThermocoupleType_int))
            {
                _isTypeR = firstFile.ScalarPool.MainBucket[ThermalScalarIds.ThermocoupleType_int].GetInt() ==
                           (int) MercuryThermocoupleTypeEnum.R;
            }
            else
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10000, "Cannot transform Delta T baseline: Thermocouple Type is not present in the file");
                LastResult = AutoCalResult.NoThermocoupleType;
                return false;
            }

            var sdtFile = firstFile as ResultsFileMercurySDT;
            // The test-type check reads as: not SDTTEST, not CalibrationDeltaTBaseline and not TGATEST. Any of
            // the three passes.
            if (sdtFile == null || sdtFile.ProcedurePreamble == null || sdtFile.TestObject == null ||
                ((sdtFile.ProcedurePreamble.Test_TestType != MercuryProcedureType.SDTTEST &&
                  sdtFile.ProcedurePreamble.Test_TestType != MercuryProcedureType.CalibrationDeltaTBaseline)) &&
                (sdtFile.ProcedurePreamble.Test_TestType != MercuryProcedureType.TGATEST))
            {
                LastResult = AutoCalResult.InvalidCalibration;
                return false;
            }

            // Only a SampleThermal sample leads on to the pan checks below. Any other sample,
            // including null, fails with SignalNaN.
            if (firstFile.Sample is SampleThermal)
            {
                if (firstFile.ScalarPool.MainBucket.Contains(ThermalScalarIds.ThermocoupleType_int))
                {
                    _isTypeR = firstFile.ScalarPool.MainBucket[ThermalScalarIds.ThermocoupleType_int].GetInt() ==
                               (int) MercuryThermocoupleTypeEnum.R;
                }
                else
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10000, "Cannot transform Delta T baseline: Thermocouple Type is not present in the file");
                    LastResult = AutoCalResult.NoThermocoupleType;
                    return false;
                }

                // These casts depend on the earlier check that this is an SDT file with a
                // TestObject.
                _sampleMass = (firstFile as ResultsFileMercurySDT).TestObject.SamplePan.SampleMass.DoubleValue * 1.0e-6;
                _referenceMass = ((firstFile as ResultsFileMercurySDT).TestObject as ISdtTest).ReferencePan.SampleMass
                    .DoubleValue * 1.0e-6;
                // A pan counts as unset when its mass is NaN or IsZeroish; a baseline run needs
                // both pans unset.
                bool samplePanMassNotSet = double.IsNaN(_sampleMass) ||
                                           _sampleMass.IsZeroish();
                bool referencePanMassNotSet = double.IsNaN(_referenceMass) ||
                                              _referenceMass.IsZeroish();
                // Either pan being set fails. When both are set, both warnings are shown but there
                // is a single SampleSizeNotZero result.
                if (!samplePanMassNotSet || !referencePanMassNotSet)
                {
                    if (!samplePanMassNotSet)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10000, "Cannot transform Delta T baseline: Sample Size is not 0");
                    }
                    if (!referencePanMassNotSet)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10000, "Cannot transform Delta T baseline: Reference Size is not 0");
                    }

                    LastResult = AutoCalResult.SampleSizeNotZero;
                    return false;
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10000, "Cannot transform Delta T baseline: Sample information in file is null");
                LastResult = AutoCalResult.SignalNaN;
                return false;
            }



            // Step count and signal presence are tested together, then tested again separately so
            // each failure gets its own warning. Both cases report MissingSignal.
            if (firstFile.Count != 1 || !firstFile[0].Matrix.ContainsVariables(_requiredSignals))
            {
                if (firstFile.Count != 1)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10000, "Cannot transform Delta T baseline: More than 1 step in file");
                }
                if (!firstFile[0].Matrix.ContainsVariables(_requiredSignals))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10000, "Cannot transform Delta T baseline: Missing signal");
                }

                LastResult = AutoCalResult.MissingSignal;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Step-based calibration is not offered; this overload refuses every file.
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        /// <summary>
        /// Returns null when CanTransform refuses, with the reason left in LastResult.
        /// baseFileIndex is 0 because only one file is ever accepted.
        /// </summary>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;
            if (!CanTransform(results))
            {
                return null;
            }

            ResultsFileMercurySdtCalAnalysis analysisFile = new ResultsFileMercurySdtCalAnalysis();
            Guid xVariable = _requiredSignals[0];
            Guid yVariable = _requiredSignals[1];
            int pointCount = results[0][0].Matrix.PointCount;
            // Start and stop come from the first and last valid, defined, not-hidden indices
            // rather than the array ends, so unusable points at either end of the run are skipped.
            double[] tValues = results[0][0].Matrix.GetDoubles(xVariable, 0, pointCount, true);
            _startTemperature = tValues[results[0][0].Matrix.GetFirstValidDefinedAndNotHiddenIndex(xVariable)];
            _stopTemperature = tValues[results[0][0].Matrix.GetLastValidDefinedAndNotHiddenIndex(xVariable)];

            TAMatrix matrix = new TAMatrix(results[0][0].Matrix, _requiredSignals, false);
            // The int cast truncates toward zero, so the grid never goes past the stop
            // temperature. Example: start 30.0 and stop 1502.3 give 1472.3 / 5.0 = 294.46,
            // truncated to 294, plus 1 = 295 points from 30 to 1500.
            int newPointCount = ((int) ((_stopTemperature - _startTemperature)/_temperatureIncrementC)) + 1;

            IResultsZone zone = analysisFile.AddZone(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Ramp);
            zone.RampType = (int) RampType.General;
            ResultsMatrix newMatrix = zone.Matrix;
            newMatrix.AddVariable(xVariable);
            newMatrix.AddVariable(yVariable);
            newMatrix.AddPoint(newPointCount);

            // Grid point i sits at start + 5.0 * i, and its Y value comes from linear
            // interpolation of the source curve at that temperature.
            for (int i = 0; i < newPointCount; i++)
            {
                double newTV = _startTemperature + (_temperatureIncrementC*i);
                newMatrix.SetValue(xVariable, i, newTV);
                double newDT = matrix.LinearInterpolate(0, 1, newTV, false);
                newMatrix.SetValue(yVariable, i, newDT);
            }

            // Must run after _startTemperature and _stopTemperature are set, because the override
            // writes them as the temperature limits.
            SetAnalysisScalarsAndMeta(results, analysisFile);

            TriosMercuryCommonInstrument instrument =
                    results[0].Doc.Instrument as TriosMercuryCommonInstrument;
            // Without this instrument type the file is still returned, but with no analysis
            // summary.
            if (instrument != null)
            {
                SetAnalysisSummarries(analysisFile, instrument);
            }

            return new List<IResultsFile>{ analysisFile };
        }


        /// <summary>
        /// Each get builds a new view set: the generic thermal layout plus the baseline curve view.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                return new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.ThermalGeneric)
                {
                    AdditionalViews = {AppViewType.MercuryBaselineCurveView}
                };
            }
        }

        /// <summary>
        /// If the instrument creates no baseline summary, this returns false and leaves
        /// AnalysisSummaries unchanged; otherwise it replaces them with a one-item list.
        /// </summary>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            var summary = instrument.CreateSpecificCalSummary(Thermal.Mercury.InstrumentSupport.CalibrationTypes.Baseline, file);
            if (summary == null)
            {
                return false;
            }

            file.AnalysisSummaries = new List<MercuryCommonCalibrationService.ICalibrationSummaryBase>
                                         {summary};
            return true;
        }



        /// <summary>
        /// The SDT base step runs first, so values written here replace anything it wrote to the
        /// same scalars.
        /// </summary>
        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);
            ScalarBucket fileBucket = analysisFile.ScalarPool.MainBucket;
            ScalarBucket inputFilebucket = inputFiles[0].ScalarPool.MainBucket;
            fileBucket[ThermalScalarIds.LowerTempLimit].SetNumericValue(_startTemperature);
            fileBucket[ThermalScalarIds.UpperTempLimit].SetNumericValue(_stopTemperature);
            // Stores whether the input thermocouple type is R, replacing the integer type that the
            // base step wrote.
            fileBucket[ThermalScalarIds.ThermocoupleType_int]
                .SetValue(inputFiles[0].ScalarPool.MainBucket[ThermalScalarIds.ThermocoupleType_int].GetInt() ==
                          (int)MercuryThermocoupleTypeEnum.R);
            // Weight range is copied from the input; the bucket indexers require the scalars to
            // exist in both files.
            fileBucket[ThermalScalarIds.WeightRange_int].SetValue(
                Convert.ToInt32(inputFilebucket[ThermalScalarIds.WeightRange_int].GetInt()));



            // Local time is formatted as year, then zero-padded month, day, underscore, hour and
            // minute. Seconds are dropped, so two baselines made within the same minute get the
            // same timestamp.
            DateTime current = DateTime.Now;
            string timeStamp = string.Format("{0}{1}{2}_{3}{4}", current.Year, current.Month.ToString("D2"),
                                             current.Day.ToString("D2"), current.Hour.ToString("D2"),
                                             current.Minute.ToString("D2"));
            // The name is the resource template filled with the serial number from GetSerialNumber
            // and the timestamp.
            string baselineName = string.Format(Resources.BaselineFileNameTemplate,
                                                GetSerialNumber(analysisFile),
                                                timeStamp);
            analysisFile.FullFileName = "[override]" + baselineName;
        }
        #endregion Public Methods
    }
}
