/*
 * Turns one Mercury DSC heat capacity calibration run into a calibration analysis file that holds
 * a temperature-dependent correction factor. CanTransform screens the input: exactly one file, a
 * standard or reversing heat capacity test, a ramp with enough points in the second-to-last zone,
 * and the required signals. Transform builds the reference Cp curve from the test standard and
 * trims the ramp data to a usable temperature window. It then smooths the measured Cp and writes
 * 500 evenly spaced points of standard Cp divided by measured Cp, plus calibration ids and limits
 * as scalars. Transform sets mDSCFlag, which SetAnalysisSummarries and SetAnalysisScalarsAndMeta
 * read, so both give the reversing variant only after Transform has run on a reversing test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms
{
    public class MercuryHeatCapCalTransformation
        : MercuryDSCBaseTransformation
    {
        /// <summary>
        /// Signals for a standard run; the order matters because Transform uses this list as matrix
        /// columns, with temperature at iTemp (0) and measured Cp at iCpMeas (1).
        /// </summary>
        internal static List<Guid> RequiredSignalsStd = new List<Guid>()
							{
								ThermalVariableConstants.SamplePanTC,
                                ThermalVariableConstants.NormalizedDirectHeatCapacityUnc,
							};

        /// <summary>
        /// Same column layout as RequiredSignalsStd, used for reversing (modulated) heat capacity
        /// runs.
        /// </summary>
        internal static List<Guid> RequiredSignalsMDSC = new List<Guid>()
							{
								VariableConstants.Temperature,
                                ThermalVariableConstants.NormalizedModulated_HeatCapacityReversingUncFinal
							};



        public const int MinCalibrationPoints = 100;
        /// <summary>
        /// Column indexes into the TAMatrix built in Transform; column iCpCalc (2) comes from the
        /// Guid.Empty entry appended to the signal list and is filled with standard Cp.
        /// </summary>
        private const int iTemp = 0;
        private const int iCpMeas = 1;
        private const int iCpCalc = 2;
        /// <summary>
        /// Number of evenly spaced points written to the calibration zone.
        /// </summary>
        private const int PtCount = 500;
        /// <summary>
        /// Added to the equilibrate temperature so the search for the first usable row starts 10
        /// degrees above it.
        /// </summary>
        private const double TempOffset = 10.0;
        /// <summary>
        /// FFT smoothing window as a fraction of the trimmed row count; 1000 rows give a window of
        /// 40.
        /// </summary>
        private const double smoothFactor = 0.04;
        private const double secPerMin = 60.0;
        /// <summary>
        /// Reference Cp curve, rebuilt from the file's test standard on each Transform call.
        /// </summary>
        private ICpStandardEx cpStd = null;
        private bool mDSCFlag = false;

        public override string Type => MercuryDscTransformationTypes.HeatCap;
        
        public override string FileNameModifier => ThermalResources.Properties.Resources.FileNameModifierCpCal;
        public override string TransformationName => ThermalResources.Properties.Resources.TransformationNameCpCal;

        /// <summary>
        /// Asks the instrument for a summary of the type that mDSCFlag selects; when none is
        /// returned the file's summaries are left unchanged and false is returned, otherwise they
        /// are replaced by a one-item list.
        /// </summary>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            ICalibrationSummaryBase result = instrument.CreateSpecificCalSummary(mDSCFlag ? CalibrationTypes.ReversingHeatCapacity : CalibrationTypes.HeatCapacity, file);

            if (result == null)
            {
                return false;
            }

            file.AnalysisSummaries = new List<ICalibrationSummaryBase>() { result };

            return true;
        }

        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            // The base call runs first, so the file name set below replaces whatever name it
            // assigned.
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);

            ScalarBucket scalars = analysisFile.ScalarPool.MainBucket;

            string template = mDSCFlag ? ThermalResources.Properties.Resources.RevHeatCapFileNameTemplate : ThermalResources.Properties.Resources.HeatCapFileNameTemplate;
            DateTime now = DateTime.Now;
            // Local time as year, then zero-padded month, day, underscore, hour and minute.
            string NowStamp = $"{now.Year}{now.Month.ToString("D2")}{now.Day.ToString("D2")}_{now.Hour.ToString("D2")}{now.Minute.ToString("D2")}";
            string newFileName = string.Format(template, GetSerialNumber(analysisFile), NowStamp);
            analysisFile.FullFileName = $"[override]{newFileName}";
        }



        public override bool CanTransform(List<IResultsFile> results)
        {
            // Reset first so every rejection below leaves a specific reason in LastResult.
            LastResult = AutoCalResult.Unknown;
            if (!base.CanTransform(results))
            {
                return false;
            }

            if (results.Count != 1)
            {
                if( CanTransformLoggingEnabled )
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Only one file allowed for heat capacity calibrations");
                LastResult = AutoCalResult.DataHasMultipleFiles;
                return false;
            }

            foreach (IResultsFile result in results)
            {
                ResultsFileMercuryDSC res = result as ResultsFileMercuryDSC;
                // Files that are already calibration analyses cannot be calibrated again.
                if( res.InstrumentType == InstrumentType.DscCalibrationAnalysis )
                {
                    LastResult = AutoCalResult.BadInstrument;
                    return false;
                }

                CalroVex.MercuryCommonTestService.ITest testObj = res.TestObject;
                if (testObj == null)
                {
                    if (CanTransformLoggingEnabled)
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Test object missing inside data file");
                    LastResult = AutoCalResult.BadFile;
                    return false;
                }

                if (testObj.TestType != MercuryProcedureType.CalibrationRevHeatCapacity && testObj.TestType != MercuryProcedureType.CalibrationStdHeatCapacity )
                {
                    if (CanTransformLoggingEnabled)
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Test type is not Heat Capacity or Reversing Heat Capacity");
                    LastResult = AutoCalResult.BadProcedureType;
                    return false;
                }

                // By this point the test type is known to be one of the two heat capacity types,
                // so any Rsc file is rejected here.
                if( res.InstrumentType == InstrumentType.Rsc )
                {
                    if( testObj.TestType == MercuryProcedureType.CalibrationRevHeatCapacity || testObj.TestType == MercuryProcedureType.CalibrationStdHeatCapacity )
                    {
                        LastResult = AutoCalResult.BadInstrument;
                        return false;
                    }
                }

                // Second-to-last zone; with 5 zones this is index 3, and it must be a ramp with at
                // least 200 points.
                int iZone = result.Count - 2;
                if (!MercuryTransformationBase.HasCalData(result, iZone, 200))
                {
                    if (CanTransformLoggingEnabled)
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Second to last zone is not a ramp, or does not have at least 200 points");
                    LastResult = AutoCalResult.NotARamp;
                    return false;
                }


                StringBuilder missingReqVars = new StringBuilder();
                // The signal list follows the test type: reversing tests need the MDSC signals,
                // all others the standard ones.
                if (!MercuryTransformationBase.HasVariables(result, testObj.TestType == MercuryProcedureType.CalibrationRevHeatCapacity ? RequiredSignalsMDSC : RequiredSignalsStd, iZone, out missingReqVars))
                {
                    // This notice is sent whether or not CanTransformLoggingEnabled is set.
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info,
                        10000, "Failed DirectCp Analysis condition: " + missingReqVars?.ToString());
                    LastResult = AutoCalResult.MissingZoneData;
                    return false;
                }

            }

            return true;
        }
        /// <summary>
        /// Step-based calibration is not offered for heat capacity.
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            LogInputFiles(results);
            // Only a single file is handled; indexing results[0] below relies on this.
            if (results.Count > 1)
                throw new ArgumentOutOfRangeException("Mercury Heat Capacity Calibration only accepts one results file for now!");

            baseFileIndex = 0;
            ResultsFileMercuryDSC mercDSCResFile = results[0] as ResultsFileMercuryDSC;
            MercuryProcedurePreamble preamble = mercDSCResFile.ProcedurePreamble;
            MercuryHeatCpStandard standard = preamble.Test_Standard as MercuryHeatCpStandard;
            // The standard's limits and its temperature/Cp table define the reference curve used
            // for iCpCalc.
            this.cpStd = new CpTempToCpStandard((double)standard.LowLimit, (double)standard.HighLimit, standard.Temps, standard.CPs);

            Sample sample = mercDSCResFile.Sample;

            

            this.mDSCFlag = preamble.Test_TestType == MercuryProcedureType.CalibrationRevHeatCapacity;
            // Copy of the required signals plus Guid.Empty, giving a third column whose position
            // matches iCpCalc.
            List<Guid> variableIds = new List<Guid>(mDSCFlag ? RequiredSignalsMDSC : RequiredSignalsStd);
            variableIds.Add(Guid.Empty);

            IMercuryProcedure proc = mercDSCResFile.InstrumentLayerProcedure;
            bool isExoUp = !(sample as ThermalCommon.SampleThermal).IsExothermDown;
            // The ramp segment is found by its fixed id; its final temperature is the upper bound
            // before snapping to data.
            IMercurySegment rampObj = proc.FirstOrDefault(x => x.Id == 196614);
            if (null == rampObj)
                throw new Exception("Ramp Segment Missing in Heat Cp Transform");
            
            double highTemp = (rampObj as MercuryRampSegment).FinalTemperature;

            // The equilibrate segment, found by its own id, supplies the lower bound.
            IMercurySegment equilObj = proc.FirstOrDefault(x => x.Id == 196613);
            if (null == equilObj)
                throw new Exception("Equilibrate missing in Heat Cp Transform");
            double lowTemp = (equilObj as MercuryEquilibrateSegment).EquilibrateTemperature;

            lowTemp += TempOffset;

            string refFile = "";
            string refMaterial = "";
            double tzeroDbId = -1;
            TAMatrix matrix = null;
            // Starts as an empty zone; the loop keeps the last zone whose SegmentId scalar matches
            // the ramp segment id.
            IResultsZone ramp = new ResultsZone();
            foreach( IResultsZone zone in mercDSCResFile )
            {
                if (zone.ScalarPool.MainBucket.Contains(ThermalScalarIds.SegmentId))
                    if (zone.ScalarPool.MainBucket[ThermalScalarIds.SegmentId].GetUInt() == 196614)
                        ramp = zone;
                
            }
            // At this point the file count is exactly one, so the matrix is built from the ramp
            // zone with the columns in variableIds.
            if (results.Count == 1)
            {
                matrix = new TAMatrix(ramp.Matrix, variableIds);
                // Falls back to the results file name when the sample has no file name.
                refFile = mercDSCResFile.Sample.FileName.Length == 0 ? mercDSCResFile.Name : mercDSCResFile.Sample.FileName;
                // Holds the sample size, which is later written as the ThermalSampleSize scalar.
                tzeroDbId = (mercDSCResFile.Sample as ThermalCommon.SampleThermal).SampleSize;
                refMaterial = ((ThermalCommon.SampleThermal)(mercDSCResFile.Sample)).Name;
            }

            // Moves lowTemp to the first row above it with positive measured Cp; with equilibrate
            // at -90 the bound is -80, and a first such row at -79.8 makes lowTemp -79.8. If no
            // row qualifies, the bound is kept.
            for ( int i = 0; i < matrix.RowCount; i++)
            {
                if ( matrix[i,iTemp] > lowTemp && matrix[i, iCpMeas] > 0)
                {
                    lowTemp = matrix[i, iTemp];
                    break;
                }
            }
            // Same snapping from the top: the last row below the ramp's final temperature with
            // positive Cp sets highTemp; row 0 is never checked.
            for (int i = matrix.RowCount - 1; i > 0; i--)
            {
                if (matrix[i, iTemp] < highTemp && matrix[i, iCpMeas] > 0)
                {
                    highTemp = matrix[i, iTemp];
                    break;
                }
            }
            // Trims the rows to the snapped window before smoothing, so the window size below
            // reflects only the kept rows.
            matrix.ApplyLimits(iTemp, lowTemp, highTemp);

            matrix.FFTSmooth(iCpMeas, this.smoothingWindow(matrix.RowCount));

            double MaxTemp = double.NegativeInfinity;
            double MinTemp = double.PositiveInfinity;

            // Fills the standard Cp column at each measured temperature and records the actual
            // range; an empty matrix leaves both bounds infinite, which triggers the abort below.
            for ( int i = 0; i < matrix.RowCount; i++)
            {
                double temp = matrix[i, iTemp];
                matrix[i, iCpCalc] = this.cpStd.Cp(temp);
                if (temp > MaxTemp)
                    MaxTemp = temp;
                if (temp < MinTemp)
                    MinTemp = temp;
            }

            List<IResultsFile> calBlocks = new List<IResultsFile>();
            // abort when no temperature data is left within the limits
            if (Double.IsInfinity(MaxTemp) || Double.IsInfinity(MinTemp))
            {
                MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 10818,
                    ThermalResources.Properties.Resources.HeatCapCal_DataRangeFailed);
                LastResult = AutoCalResult.AnalysisError;
                return calBlocks;
            }

            // The output is one calibration analysis file with a single zone.
            ResultsFileMercuryDscCalAnalysis calibResFile = new ResultsFileMercuryDscCalAnalysis();
            calBlocks.Add(calibResFile);

            IResultsZone calibZone = calibResFile.AddZone(ProcedureType.HeatFlowCalibrationAnalysis);

            // The ramp type code follows mDSCFlag, reversing versus standard.
            calibZone.RampType = mDSCFlag ? 9 : 2;
            calibZone.Name = ThermalResources.Properties.Resources.HeatCapCalTransformation_Transform_Calibration;
            ResultsMatrix cpMatrix = calibZone.Matrix;
            // Column order is temperature, factor, measured Cp, standard Cp, matching the SetValue
            // indexes 0 to 3 in the loop below.
            cpMatrix.AddVariable(variableIds[iTemp]);
            cpMatrix.AddVariable(ThermalVariableConstants.HeatCapacityCalFactor);
            cpMatrix.AddVariable(variableIds[iCpMeas]);
            cpMatrix.AddVariable(ThermalVariableConstants.NormalizedHeatCapStd);
            cpMatrix.AddPoint(PtCount);

            // Dividing by PtCount - 1 makes the last point land on MaxTemp; a range of 0 to 499
            // gives dt = 1.
            double dt = (MaxTemp - MinTemp) / (PtCount - 1);

            for ( int i = 0; i < PtCount; i++)
            {
                double temp = MinTemp + i * dt;
                // Both curves are interpolated at the same temperature; a standard Cp of 1.9
                // against a measured 2.0 gives a factor of 0.95.
                double meascp = matrix.LinearInterpolate(iTemp, iCpMeas, temp, true);
                double calccp = matrix.LinearInterpolate(iTemp, iCpCalc, temp, true);
                double heatCapCal = calccp / meascp;

                cpMatrix.SetValue(0, i, temp);
                cpMatrix.SetValue(1, i, heatCapCal);
                cpMatrix.SetValue(2, i, meascp);
                cpMatrix.SetValue(3, i, calccp);
            }

            // The zone gets the sample size only when the sample is a SampleThermal.
            if( sample is not null && sample is ThermalCommon.SampleThermal )
            {
                ScalarBucket ramp2Buckets = calibZone.ScalarPool.MainBucket;
                ramp2Buckets[ScalarIds.ThermalSampleSize].SetValue((sample as ThermalCommon.SampleThermal).SampleSize);
            }


            // Calibration ids are read from the input file's main bucket; empty ones are replaced
            // by the all-zero Guid string before being copied.
            ScalarBucket buckets = results[0].ScalarPool.MainBucket;
            string exp = "";
            // Hyphenated Guid text of the new file's id.
            string calib = calibResFile.Id.ToString("D");

            string tzeroGuid = buckets[ThermalScalarIds.TZereoCalId].GetString();
            string tempGuid = buckets[ThermalScalarIds.TempCalId].GetString();
            string kCellGuid = buckets[ThermalScalarIds.KCellCalId].GetString();
            ScalarBucket buckets2;
            {
                if (tempGuid == "")
                    tempGuid = Guid.Empty.ToString();
                if (tzeroGuid == "")
                    tzeroGuid = Guid.Empty.ToString();
                if (kCellGuid == "")
                    kCellGuid = Guid.Empty.ToString();
                buckets2 = calibResFile.ScalarPool.MainBucket;

                // These are the limits snapped to the data, not the segment temperatures.
                buckets2[ThermalScalarIds.LowerTempLimit].SetNumericValue(lowTemp);
                buckets2[ThermalScalarIds.UpperTempLimit].SetNumericValue(highTemp);
                string TZeroGuid = GetTzeroGuidFromFile(mercDSCResFile);
                string T1Guid = GetT1GuidFromFile(mercDSCResFile);
                // When heat flow is ExothermDown the T1 id is stored in place of the T zero id.
                string tZeroSelected = (GetHeatFlowFromFile(mercDSCResFile) == MercuryHeatFlowType.ExothermDown) ? T1Guid : TZeroGuid;
                buckets2[ThermalScalarIds.TZereoCalId].SetValue(tZeroSelected);
                buckets2[ThermalScalarIds.ExperimentId].SetValue(exp);
                buckets2[ThermalScalarIds.CalibrationId].SetValue(calib);
                buckets2[ThermalScalarIds.TempCalId].SetValue(tempGuid);
                buckets2[ThermalScalarIds.KCellCalId].SetValue(kCellGuid);
                buckets2[ThermalScalarIds.HeatCapRefFile].SetValue(refFile);
                buckets2[ScalarIds.ThermalSampleSize].SetNumericValue(tzeroDbId);
                buckets2[ScalarIds.Material].SetValue(refMaterial);
                // Runs after mDSCFlag is set, so the name template matches the test type.
                SetAnalysisScalarsAndMeta(results, calibResFile);
                // A summary is attached only for a TriosMercuryCommonInstrument; its success flag
                // is not checked.
                TriosMercuryCommonInstrument inst = results[0].Doc.Instrument as TriosMercuryCommonInstrument;
                if (null != inst)
                {
                    this.SetAnalysisSummarries(calibResFile, inst);
                }
                return calBlocks;
            }
            


        }

        /// <summary>
        /// Window size for FFT smoothing, proportional to the number of rows.
        /// </summary>
        private double smoothingWindow(int npts)
        {
            return MercuryHeatCapCalTransformation.smoothFactor * (double)npts;
        }

        /// <summary>
        /// Adds the heat capacity calibration view to the result document's default views.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews => new ResultsDocDefaultViews(false)
        {
            AdditionalViews = {
                AppViewType.MercuryDscHeatCapCal
            }
        };

    }
    
}
