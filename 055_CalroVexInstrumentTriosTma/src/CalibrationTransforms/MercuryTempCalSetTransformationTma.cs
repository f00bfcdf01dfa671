/*
 * Builds a TMA temperature-calibration analysis file from a set of Mercury TMA runs, one run per
 * temperature standard. CanTransform checks that every input is a temperature-calibration run with
 * an equilibrate segment, a dynamic segment and enough ramp data, and records the reason for any
 * rejection in LastResult. Transform sorts the runs by standard temperature and measures an onset
 * temperature on each run with a shared helper. It groups the resulting rows by standard, copies
 * each run's last segment into a new zone, and then fills scalars, metadata and the calibration
 * summary. The abstract base adds probe-type and gas scalars decoded from instrument records of
 * the first input file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using TAResources = CalroVex.ThermalResources.Properties.Resources;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.InstrumentTriosTma.CalibrationSummaryTma;

namespace CalroVex.InstrumentTriosTma.CalibrationTransforms
{
    public class MercuryTempCalSetTransformationTma : TmaBaseTransformation
    {
        /// <summary>
        /// Order matters: the two axis methods below read entries 1 and 2 by position, so
        /// reordering this list changes which signal each one returns.
        /// </summary>
        internal static List<System.Guid> RequiredSignalsTemperature = new List<System.Guid>
                                                           {
                                                               ThermalVariableConstants.TimeInMinutes,
                                                               ThermalVariableConstants.IdFepSampleTemperatureUncal_C,
                                                               ThermalVariableConstants.IdLength_um
                                                           };

        /// <summary>
        /// One helper instance is shared by every Transform call; LeftTemp and RightTemp are read
        /// from it after onset detection, so it carries state between steps.
        /// </summary>
        TMATempCalKCellAnalysisHelper analysisHelper = new TMATempCalKCellAnalysisHelper();

        #region IResultsTransformation Members

        public override string FileNameModifier
        {
            get { return TAResources.FileNameModifierTMATempCalSet; }
        }
        [System.ComponentModel.Localizable(false)]
        public override string Type
        {
            get { return "MercuryTempCalSetTransformationTMA"; }
        }
        public override string TransformationName
        {
            get { return TAResources.TransformationNameTempCalSet; }
        }

        public override bool CanTransform(List<IResultsFile> results)
        {
            // Resetting first means a rejection left by an earlier call does not survive a
            // successful check.
            LastResult = AutoCalResult.NoError;

            if (!base.CanTransform(results))
            {
                return false;
            }

            foreach (var file in results)
            {
                if (!(file is ResultsFileMercuryTMA))
                {
                    return false;
                }
                var mfile = (Mercury.General.ResultsFileMercury)file;
                if (mfile.TestObject.TestType != MercuryProcedureType.CalibrationTemperature)
                {
                    // profile improvement
                    if (CanTransformLoggingEnabled)
                    {
                        Utils.MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Test type is not Calibration Temperature");
                    }

                    LastResult = AutoCalResult.TransformErrorCalSetWrongTestType;
                    return false;
                }

                // All returns true when no segment is an equilibrate segment, so an empty segment
                // list is rejected here as well.
                if (mfile.TestObject.Procedure.Segments.All(x => x.Type != MercuryCommonTestService.Enums.SegmentType.Equilibrate))
                {
                    // profile improvement
                    if (CanTransformLoggingEnabled)
                    {
                        Utils.MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, No equilibrate in the data file");
                    }
                    LastResult = AutoCalResult.TransformErrorCalSetWrongTestType;
                    return false;
                }

                if (mfile.TestObject.Procedure.Segments.All(x => x.Type != MercuryCommonTestService.Enums.SegmentType.Dynamic))
                {
                    // profile improvement
                    if (CanTransformLoggingEnabled)
                    {
                        Utils.MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, No ramp in the data file");
                    }
                    LastResult = AutoCalResult.TransformErrorCalSetWrongTestType;
                    return false;
                }

                // The last segment index is passed as the ramp segment; according to the message
                // below, the run fails if that segment lacks data or has fewer than 200 points.
                var rampsegId = mfile.Count - 1;
                if (!Mercury.General.Transformations.MercuryTransformationBase.HasCalData(file, rampsegId, 200))
                {
                    // Unlike the three checks above, this notification is sent whether or not
                    // CanTransformLoggingEnabled is set.
                    Utils.MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Selected Files missing data in the ramp or ramp has less than 200 points");
                    LastResult = AutoCalResult.TransformMissingRampOrLessThan200;
                    return false;
                }
            }

            return true;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            // The single output file stands in for all inputs, so the base index is always 0.
            baseFileIndex = 0;
            var tempCalAnalysis = new ResultsFileTmaCalAnalysis();
            var biggestStdFile = results.OfType<Mercury.General.ResultsFileMercury>().Select(file => file).ToList();

            // The sort is ascending by the standard's user temperature. For example, runs at 160,
            // 60 and 230 are processed as 60, 160, 230, which is also the order of zones and rows.
            // A standard that is not a MercuryTemperatureKCellStandard makes the cast throw
            // InvalidCastException.
            biggestStdFile.Sort(delegate(Mercury.General.ResultsFileMercury x, Mercury.General.ResultsFileMercury y)
            {
                return ((MercuryTemperatureKCellStandard)x.TestObject.Standard).UserTemperature.CompareTo(((MercuryTemperatureKCellStandard)y.TestObject.Standard).UserTemperature);
            });

            // Rows are keyed by standard, so two runs on the same standard share one list in
            // sorted order.
            var tempCalRows = new Dictionary<DefaultStandardsEnum, List<TMATempCalAnalysis>>();

            foreach (var file in biggestStdFile)
            {
                var tma = (TmaTestService.ITmaTest)file.TestObject;
                var kstd = (MercuryTemperatureKCellStandard)tma.Standard;

                var row = analysisHelper.CreateFileAnalysisObjectTMA(file);
                // A null row skips the onset measurement, but the zone for this file is still
                // built below.
                if (row != null)
                {
                    double onsetPoint = analysisHelper.GetTmaOnsetPoint(file, ThermalVariableConstants.IdDimensionChange_um, ThermalVariableConstants.IdFepSampleTemperatureUncal_C);

                    Utils.MainAppNotify.NotifyNoDialogDebug("Endset Measured temp found to be: " + onsetPoint.ToString());

                    row.TempMeasured = Convert.ToSingle(onsetPoint);
                    // An onset of exactly 0 is treated as a failed measurement. The whole
                    // transform then returns an empty list with TransformHandleNanTempMeasure, and
                    // zones already built for earlier files are discarded.
                    if (row.TempMeasured.Equals(0.0f))
                    {
                        LastResult = AutoCalResult.TransformHandleNanTempMeasure;
                        return new List<IResultsFile> { };
                    }
                    if (tempCalRows.ContainsKey(row.Standard.Standard))
                    {
                        tempCalRows[row.Standard.Standard].Add(row);
                    }
                    else
                    {
                        tempCalRows.Add(row.Standard.Standard, new List<TMATempCalAnalysis> { row });
                    }

                }

                // One measurement zone is added per input file, holding the same four variables
                // that are copied from the run.
                var zone = tempCalAnalysis.AddZone(ProcedureType.TmaTempCalMeasurement, false);
                zone.Matrix.AddVariable(VariableConstants.Temperature);
                zone.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
                zone.Matrix.AddVariable(ThermalVariableConstants.IdDimensionChange_um);
                zone.Matrix.AddVariable(ThermalVariableConstants.IdFepSampleTemperatureUncal_C);

                // Only the last segment of the run is copied. AddPoint must come before
                // CopyPointFrom so that destination index i exists, keeping source and destination
                // indexes equal.
                var matrix = file[file.Count - 1].Matrix;
                for (int i = 0; i < matrix.PointCount; i++)
                {
                    zone.Matrix.AddPoint();
                    zone.Matrix.CopyPointFrom(matrix, i, i, new List<Guid>
                                                                {
                                                                    VariableConstants.Temperature,
                                                                    VariableConstants.ExperimentTimeSeconds,
                                                                    ThermalVariableConstants.IdDimensionChange_um,
                                                                    ThermalVariableConstants.IdFepSampleTemperatureUncal_C
                                                                });
                }

                var sample = file.Sample as SampleThermal;
                if (sample != null)
                {
                    // This is set only when the sample is a SampleThermal; otherwise the zone's
                    // sample size stays at its default.
                    zone.ScalarPool.MainBucket[ScalarIds.ThermalSampleSize].SetValue(sample.SampleSize);
                }

                // The number 7 is written as given.
                zone.RampType = 7;
                // Guid.Parse throws FormatException if the stored procedure id is not a valid GUID
                // string.
                zone.ProcedureStepId = Guid.Parse(file.Metadata["procedureGUID"]);
                // The comment has the form "Temperature,left,right". The invariant culture keeps
                // '.' as the decimal separator, so the commas stay unambiguous. Both temperatures
                // come from the shared helper's current state.
                zone.AddComment(string.Format("{0},{1},{2}", "Temperature", analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture), analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)));
                zone.Name = file.Name;
            }

            // The grouped rows travel to later consumers through MetadataEx rather than as
            // scalars.
            tempCalAnalysis.MetadataEx["TempCalRows"] = tempCalRows;

            SetAnalysisScalarsAndMeta(results, tempCalAnalysis);

            // The instrument is taken from the first result only; when it is not a
            // TriosMercuryCommonInstrument, no calibration summary is attached.
            var instrument = results[0].Doc.Instrument as Mercury.General.TriosMercuryCommonInstrument;
            if (instrument != null)
            {
                SetAnalysisSummarries(tempCalAnalysis, instrument);
            }

            return new List<IResultsFile> { tempCalAnalysis };

        }

        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                ResultsDocDefaultViews defaultViews = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.CalibrationManualTemperature);
                defaultViews.AdditionalViews.Add(Utils.AppViewType.TemperatureEventsPlot);
                return defaultViews;
            }
        }

        #endregion

        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, Mercury.General.ResultsFileMercuryCalAnalysis analysisFile)
        {
            // The base call runs first, so the base scalars, including the transducer serial
            // number read below, are in place before this method uses them.
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);

            var mainBucket = analysisFile.ScalarPool.MainBucket;
            // Both temperature limits come from the first input file only, even when runs cover
            // several standards.
            mainBucket[ThermalScalarIds.LowerTempLimit].SetNumericValue(Mercury.General.Transformations.MercuryTempCalKCellAnalysisHelper.GetStartTemp(inputFiles[0] as Mercury.General.ResultsFileMercury));
            mainBucket[ThermalScalarIds.UpperTempLimit].SetNumericValue(Mercury.General.Transformations.MercuryTempCalKCellAnalysisHelper.GetRampStopTemp(inputFiles[0] as Mercury.General.ResultsFileMercury));

            var date = DateTime.Now;
            // The stamp is local time laid out as year, month, day, underscore, hour, minute, with
            // month, day, hour and minute padded to two digits; for example, month 3 becomes "03"
            // and minute 5 becomes "05".
            var dateTimeString = string.Format("{0}{1}{2}_{3}{4}", date.Year, date.Month.ToString("D2"), date.Day.ToString("D2"), date.Hour.ToString("D2"), date.Minute.ToString("D2"));
            var newFileName = string.Format(TAResources.TempKCellCalFileNameTemplate, mainBucket[ThermalScalarIds.TransducerSerialNumber].GetString(), dateTimeString);

            // The "[override]" prefix is prepended verbatim to the name built from the resource
            // template.
            analysisFile.FullFileName = "[override]" + newFileName;
        }

        public override bool SetAnalysisSummarries(Mercury.General.ResultsFileMercuryCalAnalysis file, Mercury.General.TriosMercuryCommonInstrument instrument)
        {
            // Returning false leaves AnalysisSummaries unchanged; on success, the list is replaced
            // with just this one summary.
            var aSummary = instrument.CreateSpecificCalSummary(CalibrationTypes.TempCalibration, file);

            if (aSummary == null)
                return false;

            file.AnalysisSummaries = new List<CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase>{aSummary};
            return true;
        }

        #region IResultsTransformation Members

        /// <summary>
        /// Return the defintion ID of the x-axis variable to plot from the first file in the results list.
        /// This transformation plots only the onset point from the first file in the list, so it returns
        /// the variable to use for the x-axis of that onset point.
        /// </summary>
        /// <returns>The ID of the x-axis temperature variable.</returns>
        /// <remarks>
        /// If this transformation plotted more that the onset point, you would need to use the results
        /// parameter and possibly the outResultsObject parameter to determine which variable to plot.
        /// </remarks> 
        Guid GetXVariableFromStandard(MercuryCommonTestService.ITest test)
        {
            return RequiredSignalsTemperature[1];
        }

        /// <summary>
        /// Return the defintion ID of the y-axis variable to plot from the first file in the results list.
        /// This transformation plots only the onset point from the first file in the list, so it returns
        /// the variable to use for the y-axis of that onset point.
        /// </summary>
        /// <returns>The ID of the y-axis Length variable.</returns>
        /// <remarks>
        /// If this transformation plotted more that the onset point, you would need to use the results
        /// parameter and possibly the outResultsObject parameter to determine which variable to plot.
        /// </remarks>
        Guid GetYVariableFromStandard(MercuryCommonTestService.ITest test)
        {
            return RequiredSignalsTemperature[2];
        }

        #endregion
    }

    /// <summary>
    /// Shared base for TMA calibration transforms. It narrows the input check to TMA result files
    /// and adds the instrument-derived scalars.
    /// </summary>
    public abstract class TmaBaseTransformation : Mercury.General.Transformations.MercuryTransformationBase
    {
        #region ITransformation Members

        public override bool CanTransform(List<IResultsFile> results)
        {
            if (!base.CanTransform(results))
            {
                return false;
            }

            // This runs only after the base check passes; every file, not just the first, must be
            // a ResultsFileMercuryTMA.
            if (!results.All(file => file is ResultsFileMercuryTMA))
            {
                return false;
            }
            return true;
        }

        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, Mercury.General.ResultsFileMercuryCalAnalysis analysisFile)
        {
            // The base scalars are set first; the code below then adds or overwrites individual
            // scalars in the main bucket.
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);

            // add Probe Type Scalar
            var getRecords = (from item in ((CalroVex.Mercury.General.ResultsFileMercury)(inputFiles[0])).Records.OfType<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryGetRecord>() select item).ToList();
            var scalarPool = analysisFile.ScalarPool;
            // The first record with this substatus code is used; if none exists, the probe-type
            // scalar is not added at all.
            var record = getRecords.FirstOrDefault(x => x.Substatus == 0x600200D);

            //TmaCmdGetProbeTypeResponse
            var response = new CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TmaCmdGetProbeTypeResponse();
            if (record != null)
            {
                Exception exception;
                // The first 4 bytes of the record data are skipped before decoding, and the
                // payload is read with the first file's protocol version. The same layout is used
                // for every record below.
                CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(response,
                     record.Data.GetRange(4, record.Data.Count() - 4), ((Mercury.General.ResultsFileMercury)inputFiles[0]).InstrumentProtocolVersion, out exception);
                // The scalar is added only if absent, so the indexer below has an entry to set and
                // a repeated call does not add a duplicate id.
                if (!scalarPool.MainBucket.Contains(ThermalScalarIds.ProbeType))
                {
                    scalarPool.MainBucket.Add(ThermalScalarIds.ProbeType);
                }

                scalarPool.MainBucket[ThermalScalarIds.ProbeType].SetValue((int)response.ProbeType);
            }

            // add GasSourceSelection
            if (((Mercury.General.ResultsFileMercury)inputFiles[0]).InstrumentType != InstrumentType.Q20Aux460Gcu)
            {
                // Gas scalars are read only when the first file's instrument type is not
                // Q20Aux460Gcu; for that type, none of the three gas scalars are set.
                record = getRecords.FirstOrDefault(x => x.Substatus == 0x1008007);

                var gdmResponse = new Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM.MercuryGDMGetSampleGasInputResponse();
                Exception exception;
                if (record != null)
                {
                    CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(gdmResponse, record.Data.GetRange(4, record.Data.Count() - 4), ((Mercury.General.ResultsFileMercury)inputFiles[0]).InstrumentProtocolVersion, out exception);
                    if (!scalarPool.MainBucket.Contains(ThermalScalarIds.GasSourceSelection))
                    {
                        scalarPool.MainBucket.Add(ThermalScalarIds.GasSourceSelection);
                    }

                    scalarPool.MainBucket[ThermalScalarIds.GasSourceSelection].SetValue((int)gdmResponse.SampleGasInput);
                }


                // add GasType2Id
                record = getRecords.FirstOrDefault(x => x.Substatus == 0x1008008);
                var gdmSrc2Response = new Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM.MercuryGDMGetSourceTwoGasTypeResponse();
                if (record != null)
                {
                    CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(gdmSrc2Response, record.Data.GetRange(4, record.Data.Count() - 4), ((Mercury.General.ResultsFileMercury)inputFiles[0]).InstrumentProtocolVersion, out exception);
                    if (!scalarPool.MainBucket.Contains(ThermalScalarIds.GasType2Id))
                    {
                        scalarPool.MainBucket.Add(ThermalScalarIds.GasType2Id);
                    }

                    scalarPool.MainBucket[ThermalScalarIds.GasType2Id].SetValue((int)gdmSrc2Response.SourceTwoSampleGas);
                }


                // add GasType1Id
                record = getRecords.FirstOrDefault(x => x.Substatus == 0x100800A);
                var gdmSrc1Response = new Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM.MercuryGDMGetSourceOneGasResponse();
                if (record != null)
                {
                    CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(gdmSrc1Response, record.Data.GetRange(4, record.Data.Count() - 4), ((Mercury.General.ResultsFileMercury)inputFiles[0]).InstrumentProtocolVersion, out exception);
                    if (!scalarPool.MainBucket.Contains(ThermalScalarIds.GasType1Id))
                    {
                        scalarPool.MainBucket.Add(ThermalScalarIds.GasType1Id);
                    }

                    scalarPool.MainBucket[ThermalScalarIds.GasType1Id].SetValue((int)gdmSrc1Response.SourceOneSampleGas);
                }
            }
        }
        #endregion
    }
}
