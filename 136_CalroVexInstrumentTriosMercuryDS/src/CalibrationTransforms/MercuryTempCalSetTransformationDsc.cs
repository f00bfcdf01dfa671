/*
 * Turns a set of DSC calibration runs into one temperature and cell-constant calibration analysis
 * file. CanTransform screens every selected run before anything is built: the instrument type, the
 * test type, an equilibrate segment, a decodable heat flow type shared by all runs, a shared
 * calibration GUID, enough ramp points and the required signals. Transform then sorts the runs by
 * standard temperature and has the shared helper measure enthalpy, onset and slope per heat flow
 * signal. It groups those row results by standard and copies each run's final zone into a new zone
 * of the output. It finishes by writing scalars, the file name and the calibration summaries onto
 * the output file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using CalroVex.Common.ResultsHandler;
using CalroVex.Utils;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercury;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.Mercury.General;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryCommonTestService.Enums;
using ProcedureType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms
{
    /// <summary>
    /// Applies only to temperature-type DSC calibration data; see the overview for how validation
    /// and transformation fit together.
    /// </summary>
    public class MercuryTempCalSetTransformationDsc : MercuryDSCBaseTransformation
    {
        private readonly Guid _t4PHeatFlow = ThermalVariableConstants.NormalizedHeatFlowT4PFilt;
        private readonly Guid _t4HeatFlow = ThermalVariableConstants.NormalizedHeatFlowT4Filt;
        private readonly Guid _t1HeatFlow = ThermalVariableConstants.NormalizedHeatFlowT1Filt;
        private readonly Guid _samplePanTempUncalibrated = ThermalVariableConstants.SamplePanTCUncalib;
        private readonly Guid _sampleSensorTempUncalibrated = ThermalVariableConstants.SampleTCUncalib;
        /// <summary>
        /// One helper instance is shared by every Transform call, and Transform reads its LeftTemp
        /// and RightTemp after analysing each file, so the values it holds persist between calls.
        /// </summary>
        private readonly MercuryTempCalKCellAnalysisHelper analysisHelper = new MercuryTempCalKCellAnalysisHelper();

        public override string FileNameModifier => Resources.FileNameModifierTempCalSet;

        /// <summary>
        /// Determines the class of the test object to which this transformation will apply.
        /// This is provided as a way to avoid presenting the ability to make a transformation based on results objects
        /// that will be handled elsewhere.
        /// </summary>
        [Localizable(false)]
        public override string Type => MercuryDscTransformationTypes.Temperature;

        public override string TransformationName => Resources.TransformationNameTempCalSet;


        /// <summary>
        /// Checks all Results to see if they qualify for TempCal
        /// </summary>
        /// <param name="results"></param>
        /// <returns></returns>
        public override bool CanTransform(List<IResultsFile> results)
        {
            //make sure to start with NoError
            LastResult = AutoCalResult.NoError;
            // The base checks run first; once they pass, the code below reads results[0] to get
            // the instrument.
            if (!base.CanTransform(results))
                return false;

            var instrument = results[0].Doc.Instrument as TriosMercuryDSCInstrument;
            if (instrument == null)
            {
                if (CanTransformLoggingEnabled)
                {
                    MainAppNotify.NotifyNoDialogDebug(
                        "Calibration options disabled: Data file instrumnet type does not match connected instrument");
                }

                LastResult = AutoCalResult.UserSelectedIncorrectInstrumentForTest;
                return false;
            }

            // Multi-sample instruments are rejected here without setting LastResult, so it keeps
            // the NoError value set above.
            if (((DSCInstrument)instrument.TheMercuryInstrument).IsMultiSample)
                return false;

            Exception error;
            var heatFlowTypeOld = MercuryHeatFlowType.Unknown;
            string tzeroCalibrationId = null;
            foreach (var result in results)
            {
                var res = result as ResultsFileMercury;
                if (res == null || res.TestObject == null)
                {
                    // A wrong input type throws instead of returning false, unlike every other
                    // rejection in this loop.
                    throw new Exception("DSC Temperarure Cal input file not a correct Results File type");
                }

                // Materialises the file's get-records once, so the lookups below by Substatus all
                // search the same list.
                var records = res.Records.OfType<MercuryGetRecord>().Select(item => item).ToList();
                if (res.TestObject.TestType != MercuryProcedureType.CalibrationCellConstant &&
                    res.TestObject.TestType != MercuryProcedureType.CalibrationTemperature)
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug(
                            "Calibration options disabled: Test type is not KCell or Temperature calibration ");
                    }

                    LastResult = AutoCalResult.UserSelectedIncorrectTestTypeForTest;
                    return false;

                }

                // All() on an empty segment list is true, so a procedure with no segments is
                // rejected as well.
                if (res.TestObject.Procedure.Segments.All(x => x.Type != SegmentType.Equilibrate))
                {
                    MainAppNotify.NotifyNoDialogDebug(
                        "Calibration options disabled: Selected Files missing equilibrate segment");
                    LastResult = AutoCalResult.UserDataMissingRequired;
                    return false;
                }

                var hf = new DSCCmdGetHeatFlowTypeResponse();
                // The matching record is decoded as a heat flow type response; GetRange skips the
                // first four bytes of its data and throws if the data holds fewer than four.
                var success = records.FirstOrDefault(x => x.Substatus == (uint)UInt32.Parse("0100000A", NumberStyles.HexNumber));
                if (success != null)
                {
                    hf.FromBinary(success.Data.GetRange(4, success.Data.Count() - 4), res.InstrumentProtocolVersion, out error);
                    if (error != null)
                    {
                        MainAppNotify.NotifyNoDialogDebug(
                            "Calibration options disabled: Selected Files missing heat flow selection");
                        LastResult = AutoCalResult.UserDataMissingRequired;
                        return false;
                    }

                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug(
                        "Calibration options disabled: Selected Files missing heat flow selection");
                    LastResult = AutoCalResult.UserDataMissingRequired;
                    return false;
                }

                // Unknown acts as "not yet seen": the first file sets the reference type and each
                // later file must equal it, so runs of T4 and T1 cannot be mixed.
                if (heatFlowTypeOld == MercuryHeatFlowType.Unknown)
                {
                    heatFlowTypeOld = hf.HeatFlowType;
                }
                else
                {
                    if (heatFlowTypeOld != hf.HeatFlowType)
                    {
                        MainAppNotify.NotifyNoDialogDebug(
                            "Calibration options disabled: Selected Files not run on same heat flow type");
                        LastResult = AutoCalResult.SelectedFilesNotSameHeatflowType;
                        return false;
                    }
                    heatFlowTypeOld = hf.HeatFlowType;
                }

                // T1 runs are checked against the T1 calibration record and all other types
                // against the TZero record. Because every file already shares one heat flow type,
                // the single id variable below always compares GUIDs of the same kind.
                if (hf.HeatFlowType == MercuryHeatFlowType.T1)
                {
                    var t1Cal = new DSCCmdGetT1CalibrationResponse();
                    success = records.FirstOrDefault(x => x.Substatus == (uint)UInt32.Parse("0100000D", NumberStyles.HexNumber));
                    if (success != null)
                    {
                        t1Cal.FromBinary(success.Data.GetRange(4, success.Data.Count() - 4), res.InstrumentProtocolVersion, out error);
                        if (error != null)
                        {
                            MainAppNotify.NotifyNoDialogDebug(
                                "Calibration options disabled: Selected Files missing T1 calibration");
                            LastResult = AutoCalResult.SelectedFilesMissingCalibration;
                            return false;
                        }
                    }
                    else
                    {
                        MainAppNotify.NotifyNoDialogDebug(
                            "Calibration options disabled: Selected Files missing T1 calibration");
                        LastResult = AutoCalResult.SelectedFilesMissingCalibration;
                        return false;
                    }

                    // GUIDs are compared as strings: the first file's calibration id becomes the
                    // reference, and any later file with a different one disables calibration.
                    if (tzeroCalibrationId == null)
                    {
                        tzeroCalibrationId = t1Cal.GUID.ToString();
                    }
                    else
                    {
                        if (tzeroCalibrationId != t1Cal.GUID.ToString())
                        {
                            MainAppNotify.NotifyNoDialogDebug(
                                "Calibration options disabled: Selected Files not run on same T1 calibration");
                            LastResult = AutoCalResult.SelectedFilesNotSameT1Calibration;
                            return false;
                        }
                        tzeroCalibrationId = t1Cal.GUID.ToString();
                    }
                }
                else
                {
                    var tzeroCal = new DSCCmdGetTZeroCalibrationResponse();
                    // Same decoding pattern as the heat flow record, but the result is read as a
                    // TZero calibration response.
                    success = records.FirstOrDefault(x => x.Substatus == (uint)UInt32.Parse("01000002", NumberStyles.HexNumber));
                    if (success != null)
                    {
                        tzeroCal.FromBinary(success.Data.GetRange(4, success.Data.Count() - 4), res.InstrumentProtocolVersion, out error);
                        if (error != null)
                        {
                            MainAppNotify.NotifyNoDialogDebug(
                                "Calibration options disabled: Selected Files missing TZero calibration");
                            LastResult = AutoCalResult.SelectedFilesMissingCalibration;
                            return false;
                        }
                    }
                    else
                    {
                        MainAppNotify.NotifyNoDialogDebug(
                            "Calibration options disabled: Selected Files missing TZero calibration");
                        LastResult = AutoCalResult.SelectedFilesMissingCalibration;
                        return false;
                    }

                    if (tzeroCalibrationId == null)
                    {
                        tzeroCalibrationId = tzeroCal.GUID.ToString();
                    }
                    else
                    {
                        if (tzeroCalibrationId != tzeroCal.GUID.ToString())
                        {
                            MainAppNotify.NotifyNoDialogDebug(
                                "Calibration options disabled: Selected Files not run on same TZero calibration");
                            LastResult = AutoCalResult.SelectedFilesNotSameCalibration;
                            return false;
                        }
                        tzeroCalibrationId = tzeroCal.GUID.ToString();
                    }
                }

                // Validation looks only at the last zone of each file, the same zone Transform
                // later copies; it must hold at least 200 points.
                var ramp1Index = res.Count - 1;
                if (!MercuryTransformationBase.HasCalData(res, ramp1Index, 200))
                {
                    MainAppNotify.NotifyNoDialogDebug(
                        "Calibration options disabled: Selected Files missing data in the ramp or ramp has less than 200 points");
                    LastResult = AutoCalResult.UserDataMissingRequired;
                    return false;
                }

                var conditionsFailed = new StringBuilder();
                // The out StringBuilder replaces the one just created and lists the missing
                // signals, which are reported at error level instead of as a debug note.
                if (!MercuryTransformationBase.HasVariables(res, RequiredSignals, ramp1Index, out conditionsFailed))
                {
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10000, "Failed TempCal Analysis condition: " + conditionsFailed);
                    LastResult = AutoCalResult.FileMissingTempCalAnalysisData;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A new list is built on each access, so a caller that changes the returned list does not
        /// affect later checks. StaticRequiredSignals holds the same five ids for use without an
        /// instance.
        /// </summary>
        public List<Guid> RequiredSignals => new List<Guid>() { _t4PHeatFlow, _t4HeatFlow, _t1HeatFlow, _samplePanTempUncalibrated, _sampleSensorTempUncalibrated };
        public static List<Guid> StaticRequiredSignals => new List<Guid>() { ThermalVariableConstants.NormalizedHeatFlowT4PFilt, ThermalVariableConstants.NormalizedHeatFlowT4Filt, ThermalVariableConstants.NormalizedHeatFlowT1Filt, ThermalVariableConstants.SamplePanTCUncalib, ThermalVariableConstants.SampleTCUncalib };

        /// <summary>
        /// If both summaries exist, AnalysisSummaries is replaced with exactly two entries,
        /// temperature first and then KCell, and true is returned.
        /// </summary>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            // Both the temperature and cell constant summaries must exist; if either is missing, the existing
            // AnalysisSummaries are left untouched.
            var temperature = instrument.CreateSpecificCalSummary(CalibrationTypes.Temperature, file);
            if (temperature == null)
            {
                return false;
            }

            var kcell = instrument.CreateSpecificCalSummary(CalibrationTypes.KCell, file);
            if (kcell == null)
            {
                return false;
            }

            //bring in our new calibration summaries
            file.AnalysisSummaries = new List<ICalibrationSummaryBase>() { temperature, kcell };

            return true;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            //log the selection in the main log
            LogInputFiles(results);
            // The output is always one new file, so the base index is always 0.
            baseFileIndex = 0;

            var file = new ResultsFileMercuryDscCalAnalysis();
            // Inputs that are not DSC results files are dropped here without notice, while
            // SetAnalysisScalarsAndMeta below still receives the unfiltered list.
            var inputResults = results.OfType<ResultsFileMercuryDSC>().Select(item => item).ToList();
            // Ascending by UserTemperature, so standards at 100 and 200 produce zones and row
            // entries in that order whatever order the user picked. The casts throw if a standard
            // is not a MercuryTemperatureKCellStandard, and List.Sort is unstable, so runs with
            // equal temperatures may swap places.
            inputResults.Sort((a, b) => ((MercuryTemperatureKCellStandard)a.TestObject.Standard).UserTemperature.CompareTo(((MercuryTemperatureKCellStandard)b.TestObject.Standard).UserTemperature));
            // Row results are keyed by standard; repeated runs of one standard are appended to the
            // same list in ascending-temperature order.
            var tempCalRows = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();
            foreach (var rf in inputResults)
            {
                //determine heat flow type first, do analysis and add to dictionary if not null
                var heatFlowType = (MercuryHeatFlowType)Enum.Parse(typeof(MercuryHeatFlowType), rf.ScalarPool.MainBucket[ThermalScalarIds.SelectHeatFlow].GetString());
                var rowSummary = analysisHelper.CreateFileAnalysisObject(rf);

                if (rowSummary != null)
                {
                    // This fills the measured values only for the signals the file's heat flow
                    // type supports; see the method below.
                    UpdateFileAnalysisOffsetsAndEnthalpy(heatFlowType, rowSummary, rf);
                    // Only the file's own heat flow type is checked. A computed enthalpy or onset
                    // of exactly 0 rejects the whole set and returns an empty list with no zones
                    // kept. A NaN enthalpy never equals 0 and passes.
                    if (rowSummary.KCellMeasured[heatFlowType].Float.Equals(0.0f) || rowSummary.TempMeasured[heatFlowType].Float.Equals(0.0f))
                    {
                        LastResult = AutoCalResult.TAFileInvalidForCalibration;
                        return new List<IResultsFile>();
                    }

                    // Because the first run of a standard creates its list and later runs append
                    // to it, duplicate runs are kept and not overwritten.
                    if (!tempCalRows.ContainsKey(((MercuryStandard)rowSummary.Standard).Standard))
                    {
                        tempCalRows.Add(((MercuryStandard)rowSummary.Standard).Standard, new List<TempCalKCellAnalysis>() { rowSummary });
                    }
                    else
                    {
                        tempCalRows[((MercuryStandard)rowSummary.Standard).Standard].Add(rowSummary);
                    }
                }

                //So in here we're only adding the data pieces we need, not cranking the whole file, so we don't have to change instrument

                var zone = file.AddZone(ProcedureType.DSC_TempCalAnalysis);
                zone.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
                zone.Matrix.AddVariable(VariableConstants.Temperature);
                zone.Matrix.AddVariable(ThermalVariableConstants.NormalizedHeatFlowT4PFilt);
                zone.Matrix.AddVariable(ThermalVariableConstants.NormalizedHeatFlowT4Filt);
                zone.Matrix.AddVariable(ThermalVariableConstants.NormalizedHeatFlowT1Filt);
                zone.Matrix.AddVariable(ThermalVariableConstants.SamplePanTCUncalib);
                zone.Matrix.AddVariable(ThermalVariableConstants.SampleTCUncalib);
                // The last zone of the input is copied, the same zone CanTransform checked for 200
                // points and the required signals.
                var zr = rf[rf.Count - 1].Matrix;
                for (var j = 0; j < zr.PointCount; j++)
                {
                    // The new zone starts empty and gains one point per pass, so source index j
                    // and target index j stay aligned.
                    zone.Matrix.AddPoint();
                    zone.Matrix.CopyPointFrom(zr, j, j, new List<Guid>()
                    {
                        VariableConstants.ExperimentTimeSeconds,
                        VariableConstants.Temperature,
                        ThermalVariableConstants.NormalizedHeatFlowT4PFilt,
                        ThermalVariableConstants.NormalizedHeatFlowT4Filt,
                        ThermalVariableConstants.NormalizedHeatFlowT1Filt,
                        ThermalVariableConstants.SamplePanTCUncalib,
                        ThermalVariableConstants.SampleTCUncalib

                    });
                }

                // Fill in sample size
                if (rf.Sample is SampleThermal sample)
                {
                    zone.ScalarPool.MainBucket[ScalarIds.ThermalSampleSize].SetValue(sample.SampleSize);
                }
                // The Guid constructor throws if the procedureGUID metadata is not valid GUID
                // text.
                zone.ProcedureStepId = new Guid(rf.Metadata["procedureGUID"]);
                // The three comments carry the same left and right temperatures from the shared
                // helper, formatted with the invariant culture so the decimal separator is always
                // a period, e.g. "T4P,150.5,160".
                zone.AddComment($"{"T4P"},{analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture)},{analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)}");
                zone.AddComment($"{"T4"},{analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture)},{analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)}");
                zone.AddComment($"{"T1"},{analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture)},{analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)}");
                zone.Name = rf.Name;
            }
            // The grouped row results travel with the file under this metadata key.
            file.MetadataEx["TempCalRows"] = tempCalRows;

            // Scalars and the file name are set after all zones exist; they are taken from the
            // first entry of the unfiltered input list.
            SetAnalysisScalarsAndMeta(results, file);

            if (results[0].Doc.Instrument is TriosMercuryCommonInstrument instrument)
            {
                // The boolean result is ignored, so the file is returned even when the summaries
                // could not be created.
                SetAnalysisSummarries(file, instrument);
            }
            // Completed is set whether or not the instrument check or the summary step succeeded.
            LastResult = AutoCalResult.Completed;
            return new List<IResultsFile>() { file };
        }

        /// <summary>
        /// Get the specific summary and assign the base offsets
        /// </summary>
        /// <param name="heatFlowType"></param>
        /// <param name="rowSummary"></param>
        /// <param name="rf"></param>
        private void UpdateFileAnalysisOffsetsAndEnthalpy(MercuryHeatFlowType heatFlowType, TempCalKCellAnalysis rowSummary, ResultsFileMercury rf)
        {
            // All three dictionaries are rebuilt on each call with only these three keys, so
            // looking one up with any other heat flow type would throw KeyNotFoundException.
            // Entries that are not computed keep onset 0, enthalpy NaN and slope 0.
            rowSummary.TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                {{MercuryHeatFlowType.BothT1AndT4, new FloatPropertyChangeWrapper() {Float = 0}}, {MercuryHeatFlowType.T4, new FloatPropertyChangeWrapper() {Float = 0}}, {MercuryHeatFlowType.T1, new FloatPropertyChangeWrapper() {Float = 0}}};
            rowSummary.KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                {{MercuryHeatFlowType.BothT1AndT4, new FloatPropertyChangeWrapper() {Float = float.NaN}}, {MercuryHeatFlowType.T4, new FloatPropertyChangeWrapper() {Float = float.NaN}}, {MercuryHeatFlowType.T1, new FloatPropertyChangeWrapper() {Float = float.NaN}}};
            rowSummary.OnsetSlope = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                {{MercuryHeatFlowType.BothT1AndT4, new FloatPropertyChangeWrapper() {Float = 0}}, {MercuryHeatFlowType.T4, new FloatPropertyChangeWrapper() {Float = 0}}, {MercuryHeatFlowType.T1, new FloatPropertyChangeWrapper() {Float = 0}}};

            TempKcellAnalysisResult result;
            // The cases nest: BothT1AndT4 analyses T4P, T4 and T1; T4 analyses T4 and T1; T1
            // analyses only T1. T4P is paired with the uncalibrated pan temperature, and T4 and T1
            // with the uncalibrated sensor temperature.
            if (heatFlowType == MercuryHeatFlowType.BothT1AndT4)
            {
                MainAppNotify.NotifyNoDialogDebug("Performing Analysis On T4P for kcell/temp");
                result = analysisHelper.GetEnthalpyAndTempOnset(rf, _t4PHeatFlow, _samplePanTempUncalibrated);
                rowSummary.KCellMeasured[MercuryHeatFlowType.BothT1AndT4].Float = result.Enthalpy;
                rowSummary.TempMeasured[MercuryHeatFlowType.BothT1AndT4].Float = result.TemperatureOnset;
                rowSummary.OnsetSlope[MercuryHeatFlowType.BothT1AndT4].Float = result.OnsetSlope;

                MainAppNotify.NotifyNoDialogDebug(
                    $"Calculated T4P for kcell/temp = enthalpy: {result.Enthalpy}, onset {result.TemperatureOnset}, slope {result.OnsetSlope}");
            }

            if (heatFlowType == MercuryHeatFlowType.BothT1AndT4 || heatFlowType == MercuryHeatFlowType.T4)
            {
                MainAppNotify.NotifyNoDialogDebug("Performing Analysis On T4 for kcell/temp");
                result = analysisHelper.GetEnthalpyAndTempOnset(rf, _t4HeatFlow, _sampleSensorTempUncalibrated);
                rowSummary.KCellMeasured[MercuryHeatFlowType.T4].Float = result.Enthalpy;
                rowSummary.TempMeasured[MercuryHeatFlowType.T4].Float = result.TemperatureOnset;
                rowSummary.OnsetSlope[MercuryHeatFlowType.T4].Float = result.OnsetSlope;

                MainAppNotify.NotifyNoDialogDebug(
                    $"Calculated T4 for kcell/temp = enthalpy: {result.Enthalpy}, onset {result.TemperatureOnset}, slope {result.OnsetSlope}");
            }

            if (heatFlowType == MercuryHeatFlowType.BothT1AndT4 || heatFlowType == MercuryHeatFlowType.T4 || heatFlowType == MercuryHeatFlowType.T1)
            {
                MainAppNotify.NotifyNoDialogDebug("Performing Analysis On T1 for kcell/temp");
                result = analysisHelper.GetEnthalpyAndTempOnset(rf, _t1HeatFlow, _sampleSensorTempUncalibrated);
                rowSummary.KCellMeasured[MercuryHeatFlowType.T1].Float = result.Enthalpy;
                rowSummary.TempMeasured[MercuryHeatFlowType.T1].Float = result.TemperatureOnset;
                rowSummary.OnsetSlope[MercuryHeatFlowType.T1].Float = result.OnsetSlope;

                MainAppNotify.NotifyNoDialogDebug(
                    $"Calculated T1 for kcell/temp = enthalpy: {result.Enthalpy}, onset {result.TemperatureOnset}, slope {result.OnsetSlope}");

            }
        }

        /// <summary>
        /// Extends the base metadata with the calibration id, the temperature range and a generated
        /// file name. All three come from the first input file, which must be a DSC results file or
        /// the casts throw.
        /// </summary>
        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);
            var scalars = analysisFile.ScalarPool.MainBucket;
            var tzero = GetTzeroGuidFromFile((ResultsFileMercuryDSC)inputFiles[0]);
            var t1 = GetT1GuidFromFile((ResultsFileMercuryDSC)inputFiles[0]);
            var heatFlow = GetHeatFlowFromFile((ResultsFileMercuryDSC)inputFiles[0]);
            // Matches the choice made in CanTransform: a T1 run uses its T1 calibration GUID, and
            // any other heat flow type uses the TZero GUID.
            var calId = heatFlow == MercuryHeatFlowType.T1 ? t1 : tzero;

            // Now set the CalibrationId and the Upper and Lower temp range from the first input file
            scalars[ThermalScalarIds.TZereoCalId].SetValue(calId);
            // The lower limit is the start temperature of the first input and the upper limit is
            // its ramp stop temperature.
            scalars[ThermalScalarIds.LowerTempLimit].SetNumericValue(MercuryTempCalKCellAnalysisHelper.GetStartTemp(inputFiles[0] as ResultsFileMercury));
            scalars[ThermalScalarIds.UpperTempLimit].SetNumericValue(MercuryTempCalKCellAnalysisHelper.GetRampStopTemp(inputFiles[0] as ResultsFileMercury));


            var dt = DateTime.Now;
            // The timestamp uses local time as year, two-digit month and day, an underscore, then
            // two-digit hour and minute; for example, month 3 is written as 03.
            var datetimeString = $"{dt.Year}{dt.Month:D2}{dt.Day:D2}_{dt.Hour:D2}{dt.Minute:D2}";
            var fileName = string.Format(Resources.TempKCellCalFileNameTemplate, GetSerialNumber(analysisFile), datetimeString);

            // The "[override]" prefix is prepended to the generated name built from the serial
            // number and the timestamp.
            analysisFile.FullFileName = "[override]" + fileName;
        }

        /// <summary>
        /// A new view description is built on each access, with the analysis results view as the
        /// main view and the calibration set results view added.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews =>
            new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.AnalysisResultsView)
            { AdditionalViews = { AppViewType.MercuryCalibrationSetResultsView }
            };


    }
}
