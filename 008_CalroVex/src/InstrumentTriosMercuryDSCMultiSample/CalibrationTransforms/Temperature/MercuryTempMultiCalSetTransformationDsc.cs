/*
 * Checks and combines multi-sample DSC temperature-calibration result files into one calibration
 * analysis file. CanTransform walks the inputs one file at a time through a series of checks: file
 * type, ABC sensor location, procedure type, equilibrate segment, heat flow record, TZero record,
 * ramp data and required variables. It stops at the first failure and leaves the reason in
 * LastResult. Transform sorts the files by the standard's user temperature. For each file it
 * builds an analysis row of onset temperature, enthalpy and onset slope per heat flow type and
 * sample location, and copies the file's last zone into a new output zone. It then sets scalars,
 * metadata, file name and summaries. A single analysisHelper instance serves every file, and its
 * LeftTemp and RightTemp are read after each file's row is built.
 */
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
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationTransforms.Temperature
{
    /// <summary>
    /// Overrides the base validation, transform and scalar steps for the multi-sample temperature
    /// calibration type, and keeps the variable ids and analysis helper declared at the bottom of
    /// the class.
    /// </summary>
    public class MercuryTempMultiCalSetTransformationDsc : MercuryDSCBaseTransformation
    {
        /// <summary>
        /// Modifier use to generate file names for analysis result files
        /// Override in derived classes to meet expected file naming conventions for the specific analysis type
        /// </summary>
        public override string FileNameModifier
        {
            get { return Resources.FileNameModifierTempCalSet; }
        }

        /// <summary>
        /// Transformation type name
        /// </summary>
        [Localizable(false)]
        public override string Type
        {
            get { return MercuryDscTransformationTypes.TemperatureMultiSample; }
        }

        /// <summary>
        /// Get analysis name
        /// </summary>
        public override string TransformationName
        {
            get { return Resources.TransformationNameTempCalSet; }
        }

        /// <summary>
        /// Determines if the input files are valid for this transformation given the 
        /// "auto-detected" instrument and test types
        /// </summary>
        /// <param name="results">List of results files to check for valid transforms based the list of test and instrument types</param>
        /// <returns>True if files have valid test and instrument types in association with this trnasform.
        /// False otherwise.</returns>
        public override bool CanTransform(List<IResultsFile> results)
        {
            // Cleared first so a code left by an earlier call does not survive. Every rejection
            // below sets its own code before returning false. This method does not set a success
            // code itself; Transform sets Success.
            LastResult = AutoCalResult.None;

            //filter out non-res files
            bool filesValidForTransform = results.All(x => x is ResultsFileMercuryDscMultiSample);

            //file type wrong, return quickly to preserved wrong last result code
            if (!filesValidForTransform)
            {
                LastResult = AutoCalResult.Failed_Not_A_Valid_Calibration_File;

                return false;
            }

            //Use the base compatibility test
            var baseCheck = base.CanTransform(results);

            //Failed base check, return quickly to preserve wrong last result code
            if (!baseCheck)
            {
                return false;
            }

            // hfType and guid start as "no file seen yet" markers. The first file fills them, and
            // every later file is compared against those values.
            MercuryHeatFlowType hfType = MercuryHeatFlowType.Unknown;

            string guid = null;

            foreach (var f in results)
            {
                var mercuryResult = f as ResultsFileMercury;

                //Make sure we are using the correct sample size
                if (mercuryResult.ScalarPool.MainBucket.Contains(ThermalScalarIds.MultiSampleFileSensorLocation))
                {
                    // The file must carry the multi-sample sensor location scalar with the value
                    // ABC. Any other value is rejected as an invalid calibration file, the same as
                    // a missing scalar.
                    if (mercuryResult.ScalarPool.MainBucket[ThermalScalarIds.MultiSampleFileSensorLocation].GetInt() != (int)SampleLocationEnum.ABC)
                    {
                        LastResult = AutoCalResult.Failed_Not_A_Valid_Calibration_File;
                        return false;
                    }
                }

                else
                {
                    // The scalar is absent from the main bucket, so the file is rejected with the
                    // same code as a wrong location.
                    LastResult = AutoCalResult.Failed_Not_A_Valid_Calibration_File;
                    return false;
                }

                // This case throws instead of returning false, so the caller gets an exception and
                // LastResult keeps whatever the earlier checks left.
                if (mercuryResult == null || mercuryResult.TestObject == null)
                {
                    throw new Exception("DSC Temperarure Cal input file not a correct Results File type");
                }

                // The get records are collected once per file and reused for both the heat flow
                // lookup and the TZero lookup below.
                var getRecords = mercuryResult.Records.OfType<MercuryGetRecord>().Select(item => item).ToList();

                //ensure scheduled test type
                if (mercuryResult.TestObject.TestType != MercuryProcedureType.SCHEDULED && mercuryResult.TestObject.TestType != MercuryProcedureType.KCELL)
                {
                    // This is the only rejection whose debug message depends on
                    // CanTransformLoggingEnabled; the other rejections in this loop notify
                    // unconditionally.
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Test type is not KCell or Temperature calibration ");
                    }

                    // Both SCHEDULED and KCELL procedures are accepted; any other procedure type
                    // rejects the whole selection.
                    LastResult = AutoCalResult.Failed_Procedure_Type_Invalid;

                    return false;
                }

                //Make sure it has an equilibrate segment
                if (mercuryResult.TestObject.Procedure.Segments.All(x => x.Type != CalroVex.MercuryCommonTestService.Enums.SegmentType.EquilibrateStep))
                {
                    // All on the segments is true when no segment is an EquilibrateStep, and also
                    // when the procedure has no segments at all, so both cases are rejected.
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Selected Files missing equilibrate segment");

                    LastResult = AutoCalResult.Failed_Calibration_File_Does_Not_Contain_Valid_Data;

                    return false;
                }

                //get heat flow type
                DSCCmdGetHeatFlowTypeResponse heatFlow = new DSCCmdGetHeatFlowTypeResponse();
                
                //get heat flow record and make sure they are all the same heat flow type. you cant combine different heat flow types together to create a cal set
                Exception ex;
                // Only the first get record with substatus 0x0100000A is read; later records with
                // the same substatus are ignored.
                MercuryGetRecord record = getRecords.FirstOrDefault(x => x.Substatus == 0x0100000A);

                if (record != null)
                {
                    // The first four entries of the record data are dropped before parsing. Data
                    // with fewer than four entries makes GetRange throw
                    // ArgumentOutOfRangeException, because the count would be negative.
                    heatFlow.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4), mercuryResult.InstrumentProtocolVersion, out ex);

                    // FromBinary reports a parse failure through the out exception rather than
                    // throwing, so a non-null ex is the only sign that the bytes could not be
                    // read.
                    if (ex != null)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Selected Files heat flow selection could not be read");
                        LastResult = AutoCalResult.Failed_Calibration_File_Does_Not_Contain_Valid_Data;
                        return false;
                    }
                }

                else
                {
                    //no record, assume not a valid cal file.....it has at least not seen/ran a cal, for sure
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Selected Files missing heat flow selection");
                    LastResult = AutoCalResult.Failed_Calibration_File_Does_Not_Contain_Valid_Data;
                    return false;
                }

                // The first file sets the heat flow type, and each later file must match it. For
                // example, files read as Normal, Normal, Total fail on the third with
                // Failed_Selected_Files_Not_Run_On_Same_HeatFlow_Type.
                if (hfType == MercuryHeatFlowType.Unknown)
                {
                    hfType = heatFlow.HeatFlowType;
                }

                else if (hfType != heatFlow.HeatFlowType)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Selected Files not run on same heat flow type");
                    LastResult = AutoCalResult.Failed_Selected_Files_Not_Run_On_Same_HeatFlow_Type;
                    return false;
                }

                hfType = heatFlow.HeatFlowType;

                //get tZero guid
                DSCCmdGetMultiTZeroResponse TZeroId = new DSCCmdGetMultiTZeroResponse();

                //get tZero record and make sure they are all run on the same tZero calibration
                record = getRecords.FirstOrDefault(x => x.Substatus == 0x01000017);

                if (record != null)
                {
                    // This parses the record with substatus 0x01000017, with the same four-entry
                    // skip as the heat flow record.
                    TZeroId.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4), mercuryResult.InstrumentProtocolVersion, out ex);

                    if (ex != null)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Selected Files TZero calibration could not be read");
                        // A read failure here and a missing record below both map to
                        // Failed_No_Upper_Right_TZero_Detected, so the code alone does not tell
                        // which case happened.
                        LastResult = AutoCalResult.Failed_No_Upper_Right_TZero_Detected;
                        return false;
                    }
                }

                else
                {
                    //no record, assume not a valid cal file.....it has at least not seen/ran a cal, for sure
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Selected Files missing TZero calibration");
                    LastResult = AutoCalResult.Failed_No_Upper_Right_TZero_Detected;

                    return false;
                }

                // The GUIDs are compared as strings. The first file's TZero id becomes the
                // reference, and any later file with a different id rejects the selection.
                if (guid == null)
                {
                    guid = TZeroId.GUID.ToString();
                }

                else if (guid != TZeroId.GUID.ToString())
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Selected Files not run on same TZero calibration");
                    LastResult = AutoCalResult.Failed_Selected_Files_Not_Run_On_Same_TZero;
                    return false;
                }

                guid = TZeroId.GUID.ToString();

                //Don't break process if code is moved, we still need to get the guids on multi-file selection
                //if we find a file that fails the check, then bail out

                //Minimum required valid data in a ramp to run temp cal analysis
                var lenght = mercuryResult.Count - 1;

                // HasCalData is passed the index of the file's last zone (Count - 1) and the
                // minimum of 200. The notification text describes this as the ramp needing at
                // least 200 points.
                if (!HasCalData(mercuryResult, lenght, 200))
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Selected Files missing data in the ramp or ramp has less than 200 points");
                    LastResult = AutoCalResult.Failed_Calibration_File_Does_Not_Contain_Valid_Data;
                    return false;
                }

                //make sure it has required variables
                List<Guid> requiredVariables = new List<Guid>();

                // This is a direct cast, so a procedure that does not implement IDscProcedure
                // throws InvalidCastException instead of failing the check.
                var proc = (IDscProcedure)mercuryResult.TestObject.Procedure;

                // Only the samples the procedure uses contribute their heat flow and temperature
                // pair. For example, with A and C enabled the list holds four ids. With no sample
                // enabled the list is empty.
                if (proc.UseSampleA)
                {
                    requiredVariables.Add(_t4PAHeatFlow);
                    requiredVariables.Add(_uncalibratedTemperatureA);
                }

                if (proc.UseSampleB)
                {
                    requiredVariables.Add(_t4PBHeatFlow);
                    requiredVariables.Add(_uncalibratedTemperatureB);
                }

                if (proc.UseSampleC)
                {
                    requiredVariables.Add(_t4PCHeatFlow);
                    requiredVariables.Add(_uncalibratedTemperatureC);
                }

                var missingVariables = new StringBuilder();

                // Unlike the debug messages above, a missing variable is posted at Error level,
                // and the text includes the names HasVariables wrote into missingVariables.
                if (!HasVariables(mercuryResult, requiredVariables, lenght, out missingVariables))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Failed TempCal Analysis condition: " + missingVariables);

                    LastResult = AutoCalResult.Failed_Calibration_File_Does_Not_Contain_Expected_Variables;
                    return false;
                }
            }

            // Reached only after every file has passed every check and shares one heat flow type
            // and one TZero GUID with the others.
            return true;
        }

        /// <summary>
        /// Returns a new list on each call, always holding all six ids whether or not a sample is
        /// used. CanTransform, by contrast, builds its list from the samples enabled in each file.
        /// </summary>
        public List<Guid> RequiredSignals
        {
            get
            {
                return new List<Guid> { _t4PAHeatFlow, _t4PBHeatFlow, _t4PCHeatFlow, _uncalibratedTemperatureA, _uncalibratedTemperatureB, _uncalibratedTemperatureC };
            }
        }

        /// <summary>
        /// Builds the Kcell summary first and then the Temperature summary through the instrument.
        /// If either comes back null the method returns false and leaves file.AnalysisSummaries
        /// untouched. On success the list holds exactly those two rows, Kcell first.
        /// </summary>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {

            ICalibrationSummaryBase kcellRow = instrument.CreateSpecificCalSummary(
                    CalibrationTypes.Kcell,
                    file);

            if (kcellRow == null)
            {
                return false;
            }

            ICalibrationSummaryBase tCalRow = instrument.CreateSpecificCalSummary(
                    CalibrationTypes.Temperature,
                    file);

            if (tCalRow == null)
            {
                return false;
            }

            file.AnalysisSummaries = new List<ICalibrationSummaryBase> { kcellRow, tCalRow };

            return true;
        }


        /// <summary>
        /// baseFileIndex is always 0, and the returned list always holds exactly one new analysis
        /// file. Only inputs that are ResultsFileMercuryDSC are processed; other entries are
        /// skipped by OfType.
        /// </summary>
        public override List<IResultsFile> Transform(
          List<IResultsFile> results,
          out int baseFileIndex)
        {
            baseFileIndex = 0;

            //Create base output file
            ResultsFileMercuryDscMultiSampleCalAnalysis retFile = new ResultsFileMercuryDscMultiSampleCalAnalysis();

            //Sort the files
            var calFiles = results.OfType<ResultsFileMercuryDSC>().Select(file => file).ToList();

            // Sorts ascending by the standard's UserTemperature. For example, standards at 420,
            // 157 and 232 produce zones in the order 157, 232, 420. The cast throws
            // InvalidCastException if a standard is of another type, and List.Sort does not keep
            // the input order for equal temperatures.
            calFiles.Sort((x, y) => ((MercuryTemperatureKCellStandard)x.TestObject.Standard).UserTemperature.CompareTo(((MercuryTemperatureKCellStandard)y.TestObject.Standard).UserTemperature));

            var tempCalRows = new List<MultiTempCalKCellAnalysis>();


            foreach (var resFile in calFiles)
            {   
                // Enum.Parse throws ArgumentException if the stored SelectHeatFlow string is not a
                // MercuryHeatFlowType name.
                var hfType = (MercuryHeatFlowType)Enum.Parse(typeof(MercuryHeatFlowType), resFile.ScalarPool.MainBucket[ThermalScalarIds.SelectHeatFlow].GetString());
                // A null row adds nothing to TempCalRows, but the zone below is still added. The
                // metadata list can therefore hold fewer entries than the file has zones.
                var rowSummary = analysisHelper.CreateFileAnalysisObject(resFile);

                if (rowSummary != null)
                {
                    // Fills the row's temperature, enthalpy and slope dictionaries before the row
                    // is added to the list.
                    UpdateFileAnalysisOffsetsAndEnthalpy(rowSummary, resFile);
                    tempCalRows.Add(rowSummary);
                }

                //Get variables from source file
                var zn = retFile.AddZone(ProcedureType.MultiTempCal, false, false, false, false);
                
                // The zone gets these eight variables. The same eight ids are passed to
                // CopyPointFrom below, so only these columns are copied from the source matrix.
                zn.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
                zn.Matrix.AddVariable(VariableConstants.Temperature);
                zn.Matrix.AddVariable(_t4PAHeatFlow);
                zn.Matrix.AddVariable(_t4PBHeatFlow);
                zn.Matrix.AddVariable(_t4PCHeatFlow);
                zn.Matrix.AddVariable(_uncalibratedTemperatureA);
                zn.Matrix.AddVariable(_uncalibratedTemperatureB);
                zn.Matrix.AddVariable(_uncalibratedTemperatureC);

                //Get last zone
                var sourceMatrix = resFile[resFile.Count - 1].Matrix;

                //Copy the variables
                for (int i = 0; i < sourceMatrix.PointCount; i++)
                {
                    // Each point goes to target index i to match source index i. This relies on
                    // the new zone having no points before the loop, so that AddPoint creates
                    // index i.
                    zn.Matrix.AddPoint();

                    zn.Matrix.CopyPointFrom(
                        sourceMatrix,
                        i,
                        i,
                        new List<Guid>
                        {
                            VariableConstants.ExperimentTimeSeconds,
                            VariableConstants.Temperature,
                            _t4PAHeatFlow,
                            _t4PBHeatFlow,
                            _t4PCHeatFlow,
                            _uncalibratedTemperatureA,
                            _uncalibratedTemperatureB,
                            _uncalibratedTemperatureC
                        });
                }

                //Get the sample dimensions from sample service
                if (resFile.Sample is X3Sample sampleData)
                {
                    // The sample sizes are written only when the sample is an X3Sample; otherwise
                    // these zone scalars are not set here.
                    zn.ScalarPool.MainBucket[ScalarIds.ThermalSampleSize].SetValue(sampleData.SampleSize);
                    zn.ScalarPool.MainBucket[ThermalScalarIds.ThermalSampleBSize].SetValue(sampleData.SampleBSize);
                    zn.ScalarPool.MainBucket[ThermalScalarIds.ThermalSampleCSize].SetValue(sampleData.SampleCSize);
                }


                //Associate zone with cal segment so that corect cal data is loaded after export
                zn.ProcedureStepId = Guid.Parse(resFile.Metadata["procedureGUID"]);

                //Add comments with zone start temp and end temp for summary calculations
                zn.AddComment(string.Format("{0},{1},{2}", "T4PA", analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture), analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)));
                // Each comment has the form "label,left,right" and uses the invariant culture, so
                // the decimal separator is a point on any locale. For example, 150.5 and 160.25
                // give "T4PB,150.5,160.25". All nine labels carry the LeftTemp and RightTemp the
                // helper holds after this file's row was built.
                zn.AddComment(string.Format("{0},{1},{2}", "T4PB", analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture), analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)));
                zn.AddComment(string.Format("{0},{1},{2}", "T4PC", analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture), analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)));
                zn.AddComment(string.Format("{0},{1},{2}", "T4A", analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture), analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)));
                zn.AddComment(string.Format("{0},{1},{2}", "T4B", analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture), analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)));
                zn.AddComment(string.Format("{0},{1},{2}", "T4C", analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture), analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)));
                zn.AddComment(string.Format("{0},{1},{2}", "T1A", analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture), analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)));
                zn.AddComment(string.Format("{0},{1},{2}", "T1B", analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture), analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)));
                zn.AddComment(string.Format("{0},{1},{2}", "T1C", analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture), analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)));

                //Set zone name to source file name for displaying in graph
                zn.Name = resFile.Name;
            }

            //Add Metadata
            retFile.MetadataEx["TempCalRows"] = new List<MultiTempCalKCellAnalysis>(tempCalRows);

            //Use base class to set all generic analysis scalars using the first input file to retrieve required tokens
            SetAnalysisScalarsAndMeta(results, retFile);

            //Set the analysis summaries which will generate metadata to be used to validate the calibration
            if (results[0].Doc.Instrument is TriosMercuryCommonInstrument instrument)
            {
                // Runs only when the first input's document instrument is a
                // TriosMercuryCommonInstrument; otherwise no summaries are set on the output here.
                SetAnalysisSummarries(retFile, instrument);
            }

            // Success is set here once the output file is built; nowhere else in this class
            // assigns that code.
            LastResult = AutoCalResult.Success;

            return new List<IResultsFile> { retFile };
        }

        /// <summary>
        /// Default Views associated with this transformation
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                // Returns a new default-views object on each get: the standard view plus the
                // temperature calibration analysis view.
                return new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.Standard)
                {
                    AdditionalViews = { AppViewType.TempCalAnalysis }
                };
            }
        }

        /// <summary>
        /// Updates the analysis (output) file offsets in file based on 
        /// the hardcoded temperatures, and calculated extrapolated onset extrapolated temperatures.
        /// </summary>
        /// <param name="rowSummary"></param>
        /// <param name="rf"></param>
        /// <returns></returns>
        private bool UpdateFileAnalysisOffsetsAndEnthalpy(MultiTempCalKCellAnalysis rowSummary, ResultsFileMercury rf)
        {
            // These are three nested maps from heat flow type to sample location to a float
            // wrapper. Only the outer Normal, Total and Combo keys are created here.
            // InitializeDictionaries adds the inner cells, which must exist before
            // PopulateMeasurements indexes all of them, or a KeyNotFoundException follows.
            var tempMeasured = new Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>
            {
                { MercuryHeatFlowType.Normal, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>() },
                { MercuryHeatFlowType.Total, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>() },
                { MercuryHeatFlowType.Combo, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>() }
            };

            var kCellMeasured = new Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>
            {
                { MercuryHeatFlowType.Normal, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>() },
                { MercuryHeatFlowType.Total, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>() },
                { MercuryHeatFlowType.Combo, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>() }
            };

            var slopeMeasured = new Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>
            {
                { MercuryHeatFlowType.Normal, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>() },
                { MercuryHeatFlowType.Total, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>() },
                { MercuryHeatFlowType.Combo, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>() }
            };
            
            //File was invalid
            if (!(rf is ResultsFileMercuryDscMultiSample))
            {
                // Returns before touching rowSummary, so its measurement properties keep their
                // previous values.
                return false;
            }
            
            var dsc = (IDscMultiSampleSupport)(rf as ResultsFileMercuryDscMultiSample).TestObject;

            // This must run before PopulateMeasurements, which writes into every heat flow type
            // and location cell without adding keys.
            InitializeDictionaries(tempMeasured, kCellMeasured, slopeMeasured);

            var useA = ((DscProcedure)((ITest)dsc).Procedure).UseSampleA;
            var useB = ((DscProcedure)((ITest)dsc).Procedure).UseSampleB;
            var useC = ((DscProcedure)((ITest)dsc).Procedure).UseSampleC;

            PopulateMeasurements(tempMeasured, kCellMeasured, slopeMeasured, rf);

            // The row keeps references to these same dictionaries rather than copies of them.
            rowSummary.TempMeasured = tempMeasured;
            rowSummary.KCellMeasured = kCellMeasured;
            rowSummary.OnsetSlope = slopeMeasured;

            return true;
        }

        /// <summary>
        /// For each of A, B and C, only the Normal cell is measured, and the Total and Combo cells
        /// are set to 0. For example, a procedure using only A gets analysis values in Normal A,
        /// NaN in Normal B and C, and 0 in every Total and Combo cell.
        /// </summary>
        private void PopulateMeasurements(
            Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> tempMeasured,
            Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> kCellMeasured,
            Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> slopeMeasured,
            IResultsFile rf)
        {
            PopulateMeasurement(
                        rf,
                        _t4PAHeatFlow,
                        _uncalibratedTemperatureA,
                        tempMeasured,
                        kCellMeasured,
                        slopeMeasured,
                        MercuryHeatFlowType.Normal,
                        SampleLocationEnum.A);

            // After sample A's Normal measurement, its Total and Combo cells are zeroed; B and C
            // below follow the same pattern.
            kCellMeasured[MercuryHeatFlowType.Total][SampleLocationEnum.A].Float = 0;
            tempMeasured[MercuryHeatFlowType.Total][SampleLocationEnum.A].Float = 0;
            slopeMeasured[MercuryHeatFlowType.Total][SampleLocationEnum.A].Float = 0;

            kCellMeasured[MercuryHeatFlowType.Combo][SampleLocationEnum.A].Float = 0;
            tempMeasured[MercuryHeatFlowType.Combo][SampleLocationEnum.A].Float = 0;
            slopeMeasured[MercuryHeatFlowType.Combo][SampleLocationEnum.A].Float = 0;

            //Sample B
            PopulateMeasurement(
                rf,
                _t4PBHeatFlow,
                _uncalibratedTemperatureB,
                tempMeasured,
                kCellMeasured,
                slopeMeasured,
                MercuryHeatFlowType.Normal,
                SampleLocationEnum.B);

            kCellMeasured[MercuryHeatFlowType.Total][SampleLocationEnum.B].Float = 0;
            tempMeasured[MercuryHeatFlowType.Total][SampleLocationEnum.B].Float = 0;
            slopeMeasured[MercuryHeatFlowType.Total][SampleLocationEnum.B].Float = 0;

            kCellMeasured[MercuryHeatFlowType.Combo][SampleLocationEnum.B].Float = 0;
            tempMeasured[MercuryHeatFlowType.Combo][SampleLocationEnum.B].Float = 0;
            slopeMeasured[MercuryHeatFlowType.Combo][SampleLocationEnum.B].Float = 0;

            //Sample C
            PopulateMeasurement(
                rf,
                _t4PCHeatFlow,
                _uncalibratedTemperatureC,
                tempMeasured,
                kCellMeasured,
                slopeMeasured,
                MercuryHeatFlowType.Normal,
                SampleLocationEnum.C);

            kCellMeasured[MercuryHeatFlowType.Total][SampleLocationEnum.C].Float = 0;
            tempMeasured[MercuryHeatFlowType.Total][SampleLocationEnum.C].Float = 0;
            slopeMeasured[MercuryHeatFlowType.Total][SampleLocationEnum.C].Float = 0;
            
            kCellMeasured[MercuryHeatFlowType.Combo][SampleLocationEnum.C].Float = 0;
            tempMeasured[MercuryHeatFlowType.Combo][SampleLocationEnum.C].Float = 0;
            slopeMeasured[MercuryHeatFlowType.Combo][SampleLocationEnum.C].Float = 0;            
        }

        /// <summary>
        /// Writes one result cell per dictionary at [heatFlowType][location], measured from the
        /// given heat flow and uncalibrated temperature variables. An unused sample gets NaN
        /// instead.
        /// </summary>
        private void PopulateMeasurement(
                           IResultsFile rf,
                           Guid heatFlowVariable,
                           Guid xTemperatureVariable,
                           Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> tempMeasured,
                           Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> kCellMeasured,
                           Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> slopeMeasured,
                           MercuryHeatFlowType heatFlowType,
                           SampleLocationEnum location)
        {
            // The `as` cast is dereferenced directly, so a file that is not a
            // ResultsFileMercuryDscMultiSample throws here.
            var proc = (DscProcedure)(rf as ResultsFileMercuryDscMultiSample).TestObject.Procedure;

            bool skipLocation = false;

            // There is no default branch, so a location other than A, B or C is never skipped and
            // always goes on to the analysis.
            switch (location)
            {
                case SampleLocationEnum.A:
                    if (!proc.UseSampleA)
                    {
                        skipLocation = true;
                    }

                break;

                case SampleLocationEnum.B:
                    if (!proc.UseSampleB)
                    {
                        skipLocation = true;
                    }

                break;

                case SampleLocationEnum.C:
                    if (!proc.UseSampleC)
                    {
                        skipLocation = true;
                    }

                break;
            }

            if (skipLocation)
            {
                // NaN marks a sample that the procedure does not use, which keeps it distinct from
                // the 0 that PopulateMeasurements writes into the Total and Combo cells.
                kCellMeasured[heatFlowType][location].Float = float.NaN;
                tempMeasured[heatFlowType][location].Float = float.NaN;
                slopeMeasured[heatFlowType][location].Float = float.NaN;

                return;
            }

            // The helper computes enthalpy, onset temperature and onset slope from the file using
            // the given heat flow and temperature variable pair.
            TempKcellAnalysisResult tempKcellAnalysisResult = analysisHelper.GetEnthalpyAndTempOnset(rf, heatFlowVariable, xTemperatureVariable);

            //Update offset measurement
            kCellMeasured[heatFlowType][location].Float = tempKcellAnalysisResult.Enthalpy;
            tempMeasured[heatFlowType][location].Float = tempKcellAnalysisResult.TemperatureOnset;
            slopeMeasured[heatFlowType][location].Float = tempKcellAnalysisResult.OnsetSlope;
        }

        /// <summary>
        /// Adds 27 wrappers: 3 dictionaries × 3 heat flow types × locations A, B and C. Calling it
        /// twice on the same dictionaries throws ArgumentException from Add on the duplicate keys.
        /// </summary>
        private void InitializeDictionaries(
                Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> temperatureMeasurements,
                Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> kCellMeasurements,
                Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> slopeMeasurements)
        {
            temperatureMeasurements[MercuryHeatFlowType.Normal].Add(SampleLocationEnum.A, new FloatPropertyChangeWrapper());
            temperatureMeasurements[MercuryHeatFlowType.Total].Add(SampleLocationEnum.A, new FloatPropertyChangeWrapper());
            temperatureMeasurements[MercuryHeatFlowType.Combo].Add(SampleLocationEnum.A, new FloatPropertyChangeWrapper());

            kCellMeasurements[MercuryHeatFlowType.Normal].Add(SampleLocationEnum.A, new FloatPropertyChangeWrapper());
            kCellMeasurements[MercuryHeatFlowType.Total].Add(SampleLocationEnum.A, new FloatPropertyChangeWrapper());
            kCellMeasurements[MercuryHeatFlowType.Combo].Add(SampleLocationEnum.A, new FloatPropertyChangeWrapper());

            slopeMeasurements[MercuryHeatFlowType.Normal].Add(SampleLocationEnum.A, new FloatPropertyChangeWrapper());
            slopeMeasurements[MercuryHeatFlowType.Total].Add(SampleLocationEnum.A, new FloatPropertyChangeWrapper());
            slopeMeasurements[MercuryHeatFlowType.Combo].Add(SampleLocationEnum.A, new FloatPropertyChangeWrapper());

            temperatureMeasurements[MercuryHeatFlowType.Normal].Add(SampleLocationEnum.B, new FloatPropertyChangeWrapper());
            temperatureMeasurements[MercuryHeatFlowType.Total].Add(SampleLocationEnum.B, new FloatPropertyChangeWrapper());
            temperatureMeasurements[MercuryHeatFlowType.Combo].Add(SampleLocationEnum.B, new FloatPropertyChangeWrapper());

            kCellMeasurements[MercuryHeatFlowType.Normal].Add(SampleLocationEnum.B, new FloatPropertyChangeWrapper());
            kCellMeasurements[MercuryHeatFlowType.Total].Add(SampleLocationEnum.B, new FloatPropertyChangeWrapper());
            kCellMeasurements[MercuryHeatFlowType.Combo].Add(SampleLocationEnum.B, new FloatPropertyChangeWrapper());

            slopeMeasurements[MercuryHeatFlowType.Normal].Add(SampleLocationEnum.B, new FloatPropertyChangeWrapper());
            slopeMeasurements[MercuryHeatFlowType.Total].Add(SampleLocationEnum.B, new FloatPropertyChangeWrapper());
            slopeMeasurements[MercuryHeatFlowType.Combo].Add(SampleLocationEnum.B, new FloatPropertyChangeWrapper());

            temperatureMeasurements[MercuryHeatFlowType.Normal].Add(SampleLocationEnum.C, new FloatPropertyChangeWrapper());
            temperatureMeasurements[MercuryHeatFlowType.Total].Add(SampleLocationEnum.C, new FloatPropertyChangeWrapper());
            temperatureMeasurements[MercuryHeatFlowType.Combo].Add(SampleLocationEnum.C, new FloatPropertyChangeWrapper());

            kCellMeasurements[MercuryHeatFlowType.Normal].Add(SampleLocationEnum.C, new FloatPropertyChangeWrapper());
            kCellMeasurements[MercuryHeatFlowType.Total].Add(SampleLocationEnum.C, new FloatPropertyChangeWrapper());
            kCellMeasurements[MercuryHeatFlowType.Combo].Add(SampleLocationEnum.C, new FloatPropertyChangeWrapper());

            slopeMeasurements[MercuryHeatFlowType.Normal].Add(SampleLocationEnum.C, new FloatPropertyChangeWrapper());
            slopeMeasurements[MercuryHeatFlowType.Total].Add(SampleLocationEnum.C, new FloatPropertyChangeWrapper());
            slopeMeasurements[MercuryHeatFlowType.Combo].Add(SampleLocationEnum.C, new FloatPropertyChangeWrapper());
        }

        /// <summary>
        /// Returns the string of Guid.Empty for a null file, a missing record or a parse error, so
        /// callers cannot tell these cases apart from a file whose id really is empty. It uses the
        /// same substatus and four-entry skip as CanTransform.
        /// </summary>
        override protected string GetTzeroGuidFromFile(ResultsFileMercuryDSC file)
        {
            if (file == null)
            {
                return Guid.Empty.ToString();
            }

            var getRecords = file.Records.OfType<MercuryGetRecord>().Select(item => item).ToList();

            //get tZero guid
            DSCCmdGetMultiTZeroResponse TZeroId = new DSCCmdGetMultiTZeroResponse();

            //get tZero record
            MercuryGetRecord record = getRecords.FirstOrDefault(x => x.Substatus == 0x01000017);

            if (record == null)
            {
                //no record, assume not a valid cal file.....it has at least not seen/ran a cal, for sure
                return Guid.Empty.ToString();
            }

            TZeroId.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4), file.InstrumentProtocolVersion, out var ex);

            if (ex != null)
            {
                return Guid.Empty.ToString();
            }

            return TZeroId.GUID.ToString();
        }

        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            // Runs the base scalars and metadata first; the values set below are then written on
            // top of that result.
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);

            var mainBucket = analysisFile.ScalarPool.MainBucket;

            // Only the first input file supplies the ids and temperature limits. CanTransform has
            // already required all files to share one TZero GUID and one heat flow type.
            var tZeroGuid = GetTzeroGuidFromFile((ResultsFileMercuryDSC)inputFiles[0]);
            var t1Guid = GetT1GuidFromFile((ResultsFileMercuryDSC)inputFiles[0]);

            // Both ids are read first. The T1 id is stored when the first file's heat flow type is
            // Combo, and the TZero id otherwise.
            var guid = GetHeatFlowFromFile((ResultsFileMercuryDSC)inputFiles[0]) == MercuryHeatFlowType.Combo ? t1Guid : tZeroGuid;

            mainBucket[ThermalScalarIds.TZereoCalId].SetValue(guid);
            // The lower and upper limits come from the first file's start temperature and ramp
            // stop temperature, as computed by the helper.
            mainBucket[ThermalScalarIds.LowerTempLimit].SetNumericValue(MercuryTempCalKCellAnalysisHelper.GetStartTemp(inputFiles[0] as ResultsFileMercury));
            mainBucket[ThermalScalarIds.UpperTempLimit].SetNumericValue(MercuryTempCalKCellAnalysisHelper.GetRampStopTemp(inputFiles[0] as ResultsFileMercury));

            var date = DateTime.Now;

            // Built from local time as year, two-digit month and day, an underscore, then
            // two-digit 24-hour hour and minute. For example, hour 9 and minute 5 become 0905.
            string dateValue = $"{date.Year}{date.Month:D2}{date.Day:D2}_{date.Hour:D2}{date.Minute:D2}";

            var formattedFilename = string.Format(Resources.TempKCellCalFileNameTemplate, GetSerialNumber(analysisFile), dateValue);
            // The literal "[override]" prefix is placed in front of the name produced from the
            // template, the serial number and the time stamp.
            analysisFile.FullFileName = "[override]" + formattedFilename;
        }

        /// <summary>
        /// These are the variable ids for the A, B and C normalized uncalibrated heat flow and
        /// uncalibrated temperature. CanTransform checks them, Transform copies them into each
        /// zone, and PopulateMeasurements passes them to the helper.
        /// </summary>
        private Guid _t4PAHeatFlow = MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowA;
        private Guid _t4PBHeatFlow = MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowB;
        private Guid _t4PCHeatFlow = MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowC;
        private Guid _uncalibratedTemperatureA = MultiSampleVariableConstants.IdTemperatureAUncalibrated;
        private Guid _uncalibratedTemperatureB = MultiSampleVariableConstants.IdTemperatureBUncalibrated;
        private Guid _uncalibratedTemperatureC = MultiSampleVariableConstants.IdTemperatureCUncalibrated;
        /// <summary>
        /// One helper instance belongs to this transformation and is reused for every file in
        /// Transform, so its LeftTemp and RightTemp reflect the most recently analysed file.
        /// </summary>
        private MultiTempCalKCellAnalysisHelper analysisHelper = new MultiTempCalKCellAnalysisHelper();
    }
}
