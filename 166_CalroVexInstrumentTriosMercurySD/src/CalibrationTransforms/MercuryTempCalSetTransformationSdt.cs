/*
 * Builds a single temperature or cell-constant calibration analysis file from one or more Mercury
 * SDT calibration runs. CanTransform checks each input for a valid test type, a ramp segment, at
 * least 200 points of calibration data in its last zone and the required signals, and records the
 * outcome in LastResult. Transform then measures each run through the shared analysis helper,
 * groups the per-run rows by standard, and copies each run's last-zone curve into its own zone. It
 * finishes with SetAnalysisScalarsAndMeta and SetAnalysisSummarries. The type field carries each
 * run's test type into the measurement step. Once the loop ends, it holds the last run's type,
 * which chooses the file name and the summary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using System.ComponentModel;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    public class MercuryTempCalSetTransformationSdt : SdtBaseTransformation
    {
        /// <summary>
        /// Test type of the run being processed. Transform overwrites it for each file, so after
        /// the loop it holds the last file's type, and SetAnalysisSummarries,
        /// SetAnalysisScalarsAndMeta and UpdateFileAnalysisOffsetsAndEnthalpy all read it. Until
        /// Transform runs it keeps the enum's default value.
        /// </summary>
        private MercuryProcedureType type;
        /// <summary>
        /// One helper instance is reused for every file. Transform reads its LeftTemp, RightTemp
        /// and RightTemp2 after each file's measurements to build the zone comment, so those values
        /// are whatever the helper holds at that point.
        /// </summary>
        private MercuryTempCalKCellAnalysisHelper analysisHelper = new MercuryTempCalKCellAnalysisHelper();

        public override string FileNameModifier
        {
            get { return ThermalResources.Properties.Resources.FileNameModifierTempCalSet; }
        }

        [Localizable(false)] // type is not for display
        public override string Type
        {
            get { return MercurySdtTransformationTypes.TempCal; }
        }

        public override string TransformationName
        {
            get { return ThermalResources.Properties.Resources.TransformationNameTempCalSet; }
        }

        /// <summary>
        /// LastResult is set to UnknownError first, so an early return from the base check leaves
        /// no stale pass. Each failing branch below replaces it with a specific message, and it
        /// becomes TempKCellCalPass only when every file passes. The first failing file stops the
        /// scan.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            LastResult = AutoCalResult.UnknownError;

            if (!base.CanTransform(results))
            {
                return false;
            }

            foreach (var file in results)
            {
                if (file == null)
                {
                    return false;
                }

                // A non-null file that is not a ResultsFileMercury gives no test type and is
                // rejected by the type check below.
                var fileObj = file as ResultsFileMercury;
                var fileType = fileObj?.TestObject.TestType;
                if (fileType != MercuryProcedureType.CalibrationTemperature && fileType != MercuryProcedureType.CalibrationCellConstant)
                {
                    LastResult = AutoCalResult.MessageCantPreCal;
                    return false;
                }

                var resultsFileMercury = file as ResultsFileMercury;
                if (resultsFileMercury != null)
                {
                    // A run made only of non-ramp segments has no ramp to analyse, so it is
                    // rejected even when its test type matches.
                    if (resultsFileMercury.TestObject.Procedure.Segments.All(x => x.Type != SegmentType.Ramp))
                    {
                        LastResult = AutoCalResult.MessageCantPreCal;
                        return false;
                    }
                }

                // The ramp is taken to be the file's last zone. Both the 200-point data check and
                // the signal check look only at that zone.
                var rampIndex = file.Count - 1;
                if (!MercuryTransformationBase.HasCalData(file, rampIndex, 200))
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Selected Files missing data in the ramp or ramp has less than 200 points");
                    LastResult = AutoCalResult.MessageCalPhysicsMissing;
                    return false;
                }

                var errors = new System.Text.StringBuilder();

                // All six RequiredSignals must be present, including both the
                // temperature-difference and weight signals, even though a given standard plots
                // only one of them.
                if (!MercuryTransformationBase.HasVariables(file, RequiredSignals, rampIndex, out errors))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, TAMessageId.TA10000ProcedureExecutionError, $"Failed TempCal Analysis condition: {errors}");
                    LastResult = AutoCalResult.MessageTempKCellCalFailed;
                    return false;
                }
            }
            LastResult = AutoCalResult.TempKCellCalPass;

            return true;
        }

        /// <summary>
        /// A new list is built on each read. The order matters: GetYVariableFromStandard takes
        /// index 4 (UncalibratedTemperatureDifference) for non-Curie standards and index 5 (Weight)
        /// for Curie ones. Reordering or inserting entries changes which signal is copied and
        /// analysed.
        /// </summary>
        public List<Guid> RequiredSignals
        {
            get
            {
                return new List<Guid>
                    {
                        VariableConstants.ExperimentTimeSeconds,
                        VariableConstants.Temperature,
                        SDTTempCalAnalysisVariables.UncalibratedHeatFlow,
                        SDTTempCalAnalysisVariables.UncalibratedTemperature,
                        SDTTempCalAnalysisVariables.UncalibratedTemperatureDifference,
                        ThermalVariableConstants.Weight
                    };
            }
        }

        /// <summary>
        /// Sets the Analysis Summaries
        /// </summary>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            var summaryList = new List<ICalibrationSummaryBase>();
            // At most one summary is added, chosen by the type field, which Transform leaves set
            // to the last processed file's type. Any other type adds nothing, so AnalysisSummaries
            // becomes an empty list and the method still returns true.
            if (type == MercuryProcedureType.CalibrationCellConstant)
            {
                ICalibrationSummaryBase cellConstantSummary = instrument.CreateSpecificCalSummary(CalibrationTypes.CellConstant,
                                                                                                    file);
                // A null summary returns false before AnalysisSummaries is assigned, so the file
                // keeps whatever list it had.
                if (cellConstantSummary == null)
                {
                    return false;
                }

                summaryList.Add(cellConstantSummary);
            }

            if (type == MercuryProcedureType.CalibrationTemperature)
            {
                ICalibrationSummaryBase kCellConstantSummary = instrument.CreateSpecificCalSummary(CalibrationTypes.Temperature,
                                                                                                    file);
                if (kCellConstantSummary == null)
                {
                    return false;
                }

                summaryList.Add(kCellConstantSummary);
            }

            file.AnalysisSummaries = new List<ICalibrationSummaryBase>(summaryList);
            return true;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            // Starts as a pass. The loop can only lower it to MessageInvalidBaseFile, and a later
            // good file does not restore the pass.
            LastResult = AutoCalResult.TempKCellCalPass;
            baseFileIndex = 0;


            var analysisFile = new ResultsFileMercurySdtCalAnalysis();

            // Inputs that are not ResultsFileMercury are dropped here; CanTransform rejects them
            // as well.
            var files = results.OfType<ResultsFileMercury>().Select(file => file).ToList();

            // Rows are keyed by the standard used, so repeated runs on the same standard collect
            // into one list. The whole map is stored on the analysis file as TempCalRows metadata.
            var normalizedStandardCellsRows = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

            foreach (ResultsFileMercury file in files)
            {
                type = file.TestObject.TestType;
                var rowSummary = analysisHelper.CreateFileAnalysisObject(file);
                // A file whose row summary is null still gets a curve zone below, but it
                // contributes no row to the map.
                if (rowSummary != null)
                {
                    UpdateFileAnalysisOffsetsAndEnthalpy(rowSummary, file);

                    if (file.TestObject.TestType == MercuryProcedureType.CalibrationCellConstant)
                    {
                        // UpdateFileAnalysisOffsetsAndEnthalpy starts this value at 0. An exact 0
                        // here therefore marks the cell-constant run as giving no temperature
                        // result.
                        if (rowSummary.TempMeasured[MercuryHeatFlowType.Differential].Float.Equals(0f))
                        {
                            LastResult = AutoCalResult.MessageInvalidBaseFile;
                        }
                    }

                    if (file.TestObject.TestType == MercuryProcedureType.CalibrationTemperature)
                    {
                        // Temperature runs store their enthalpy in KCellMeasured, so a zero
                        // enthalpy marks the file as unusable.
                        if (rowSummary.KCellMeasured[MercuryHeatFlowType.Differential].Float.Equals(0f))
                        {
                            LastResult = AutoCalResult.MessageInvalidBaseFile;
                        }
                    }

                    var key = ((MercuryStandard)rowSummary.Standard).Standard;
                    if (normalizedStandardCellsRows.ContainsKey(key))
                    {
                        normalizedStandardCellsRows[key].Add(rowSummary);
                    }
                    else
                    {
                        normalizedStandardCellsRows.Add(key, new List<TempCalKCellAnalysis> { rowSummary });
                    }
                }

                // Each input run gets its own curve zone with five columns: time, temperature,
                // uncalibrated heat flow, uncalibrated temperature, and the Y signal that depends
                // on the standard.
                var zone = (ResultsZone)analysisFile.AddZone(ZoneName.AnalysisCurvesMercury, false, false, false, false);
                zone.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
                zone.Matrix.AddVariable(VariableConstants.Temperature);
                zone.Matrix.AddVariable(SDTTempCalAnalysisVariables.UncalibratedHeatFlow);
                zone.Matrix.AddVariable(SDTTempCalAnalysisVariables.UncalibratedTemperature);
                zone.Matrix.AddVariable(GetYVariableFromStandard(file.TestObject));

                // Every point of the run's last zone is copied one to one, so point i of the new
                // zone matches point i of the ramp.
                var ramp = file[file.Count - 1].Matrix;
                for (int i = 0; i < ramp.PointCount; i++)
                {
                    zone.Matrix.AddPoint();
                    zone.Matrix.CopyPointFrom(ramp, i, i, new List<Guid>
                    {
                        VariableConstants.ExperimentTimeSeconds,
                        VariableConstants.Temperature,
                        SDTTempCalAnalysisVariables.UncalibratedHeatFlow,
                        SDTTempCalAnalysisVariables.UncalibratedTemperature,
                        GetYVariableFromStandard(file.TestObject)
                    });
                }

                {
                    // Sample size is copied only when the file's sample is a SampleThermal;
                    // otherwise the zone gets no sample size value.
                    SampleThermal sample = (file as ResultsFile).Sample as SampleThermal;
                    if (sample != null)
                    {
                        zone.ScalarPool.MainBucket[ScalarIds.ThermalSampleSize].SetValue(sample.SampleSize);
                    }
                }

                // Links the zone to its procedure step. Guid.Parse throws if the procedureGUID
                // entry is not a valid GUID string.
                zone.ProcedureStepId = Guid.Parse(file.Metadata["procedureGUID"]);
                // The comment records the helper's temperatures as invariant-culture numbers. For
                // example, LeftTemp 150.5 and RightTemp 160 give 150.5,160. For a Curie standard
                // the text starts with Curie and RightTemp2 is appended, so a RightTemp2 of 170
                // gives Curie,150.5,160,170.
                zone.AddComment(((MercuryTemperatureKCellStandard)file.TestObject.Standard).IsCurie
                                    ? $"{"Curie"},{analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture)},{analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)},{analysisHelper.RightTemp2.ToString(CultureInfo.InvariantCulture)}"
                                    : $"{analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture)},{analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)}");
                zone.Name = (file as ResultsFile).Name;
            }

            (analysisFile as ResultsFile).MetadataEx["TempCalRows"] = normalizedStandardCellsRows;

            // This runs after the loop, so the type field already holds the last file's type,
            // which chooses the file name template.
            SetAnalysisScalarsAndMeta(results, analysisFile);

            {
                // The instrument comes from the document of the first input file. Summaries are
                // attached only when it is a TriosMercuryCommonInstrument, and a false return from
                // SetAnalysisSummarries does not change the result.
                var trios = ((IHasInstrument)(results[0] as IResultsFileMain).Doc).Instrument as TriosMercuryCommonInstrument;

                if (trios != null)
                {
                    SetAnalysisSummarries(analysisFile, trios);
                }
            }

            // All inputs are merged into one analysis file, so baseFileIndex is always 0.
            return new List<IResultsFile> { analysisFile };
        }

        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                // Returns a new object on each read, with the Mercury default view plus the
                // calibration analysis view.
                return new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.Mercury)
                {
                    AdditionalViews = { AppViewType.MercuryCalibrationAnalysis }
                };
            }
        }

        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            // Base values are set first, then the calibration-specific scalars below are written
            // on top. Each of them is read from the first input file only.
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);
            ScalarBucket outputBucket = (analysisFile as ResultsFile).ScalarPool.MainBucket;
            ScalarBucket inbucket = (inputFiles[0] as IHasScalars).ScalarPool.MainBucket;

            outputBucket[ThermalScalarIds.HeatFlowCalId].SetValue(inbucket[ThermalScalarIds.HeatFlowCalId].GetString());

            outputBucket[ThermalScalarIds.LowerTempLimit].SetNumericValue(MercuryTempCalKCellAnalysisHelper.GetStartTemp(inputFiles[0] as ResultsFileMercury));
            outputBucket[ThermalScalarIds.UpperTempLimit].SetNumericValue(MercuryTempCalKCellAnalysisHelper.GetRampStopTemp(inputFiles[0] as ResultsFileMercury));

            // IsExothermDown is true only when the first file has the scalar and its value is
            // true; a missing scalar gives false.
            outputBucket[ScalarIds.IsExothermDown].SetValue((inputFiles[0] as IHasScalars).ScalarPool.ContainsScalar(ScalarIds.IsExothermDown) && ((inputFiles[0] as IHasScalars).ScalarPool[ScalarIds.IsExothermDown]).GetBool());

            // file name
            DateTime d = DateTime.Now;
            // Local time is written as year, month, day, underscore, hour and minute, with D2
            // padding. For example, a month of 3 becomes 03 and a minute of 5 becomes 05.
            var time = $"{d.Year}{d.Month.ToString("D2")}{d.Day.ToString("D2")}_{d.Hour.ToString("D2")}{d.Minute.ToString("D2")}";

            // The template is picked by the last file's type: CalibrationCellConstant uses
            // TempKCellCalFileNameTemplate and every other type uses
            // CellConstantCalibrationFileName. The format receives the serial number as {0} and
            // the timestamp as {1}.
            var name = string.Format(type == MercuryProcedureType.CalibrationCellConstant
                ? ThermalResources.Properties.Resources.TempKCellCalFileNameTemplate
                : ThermalResources.Properties.Resources.CellConstantCalibrationFileName, GetSerialNumber(analysisFile), time);

            analysisFile.FullFileName = "[override]" + name;
        }

        private void UpdateFileAnalysisOffsetsAndEnthalpy(TempCalKCellAnalysis rowSummary, ResultsFileMercury rf)
        {
            // All three measurement maps are replaced with a single Differential entry of 0, which
            // discards any earlier values on the row. Any value still at 0 after the analysis
            // below is read as no result in Transform.
            rowSummary.TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
                                                                                {
                                                                                    {
                                                                                        MercuryHeatFlowType.Differential, new FloatPropertyChangeWrapper
                                                                                                                          {
                                                                                                                              Float =
                                                                                                                                  0f
                                                                                                                          }
                                                                                    }
                                                                                };
            rowSummary.KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
                                                                                {
                                                                                    {
                                                                                        MercuryHeatFlowType.Differential, new FloatPropertyChangeWrapper
                                                                                                                          {
                                                                                                                              Float =
                                                                                                                                  0f
                                                                                                                          }
                                                                                    }
                                                                                };
            rowSummary.OnsetSlope = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
                                                                                {
                                                                                    {
                                                                                        MercuryHeatFlowType.Differential, new FloatPropertyChangeWrapper
                                                                                                                          {
                                                                                                                              Float =
                                                                                                                                  0f
                                                                                                                          }
                                                                                    }
                                                                                };

            // Cell-constant runs record only an onset temperature. Every other type, including
            // CalibrationTemperature, records enthalpy, onset temperature and onset slope, so the two ifs
            // below never both run.
            if (type == MercuryProcedureType.CalibrationCellConstant)
            {
                // Files with protocol version 2 or lower are always analysed as non-endotherm.
                // Newer files take the direction from the sample's IsExothermDown flag, which
                // needs the sample to be a SampleThermal.
                bool isEndotherm = false;
                if (rf.InstrumentProtocolVersion > 2)
                {
                    isEndotherm = !((rf as ResultsFile).Sample as SampleThermal).IsExothermDown;
                }

                // Curie standards use an endset temperature on the Y signal, searched relative to
                // the standard's UserTemperature. Other standards use the onset temperature with
                // the endotherm flag from above. Either result is narrowed to float.
                var onsetTemp = (rowSummary.Standard as MercuryTemperatureKCellStandard).IsCurie ? analysisHelper.GetEndsetTemp(rf, GetYVariableFromStandard(rf.TestObject), SDTTempCalAnalysisVariables.UncalibratedTemperature, (rowSummary.Standard as MercuryTemperatureKCellStandard).UserTemperature, false) :

                    analysisHelper.GetTempOnset(rf, GetYVariableFromStandard(rf.TestObject), SDTTempCalAnalysisVariables.UncalibratedTemperature, isEndotherm);
                rowSummary.TempMeasured[MercuryHeatFlowType.Differential].Float = Convert.ToSingle(onsetTemp);
            }
            if (type != MercuryProcedureType.CalibrationCellConstant)
            {
                // Enthalpy, onset temperature and onset slope come from one helper call on
                // uncalibrated heat flow against TemperatureVariable, not on the
                // standard-dependent Y signal.
                var results = analysisHelper.GetEnthalpyAndTempOnset(rf, SDTTempCalAnalysisVariables.UncalibratedHeatFlow,
                                                         SDTTempCalAnalysisVariables.TemperatureVariable);

                rowSummary.KCellMeasured[MercuryHeatFlowType.Differential].Float = results.Enthalpy;

                rowSummary.TempMeasured[MercuryHeatFlowType.Differential].Float = results.TemperatureOnset;
                rowSummary.OnsetSlope[MercuryHeatFlowType.Differential].Float = results.OnsetSlope;
            }
        }

        /// <summary>
        /// Curie standards are analysed on Weight and all others on
        /// UncalibratedTemperatureDifference, taken from positions 5 and 4 of RequiredSignals.
        /// </summary>
        private Guid GetYVariableFromStandard(ITest test)
        {
            return ((test.Standard as MercuryTemperatureKCellStandard).IsCurie) ? RequiredSignals[5] : RequiredSignals[4];
        }
    }
}
