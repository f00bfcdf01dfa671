/*
 * Turns one Mercury DSC Tzero calibration run into a T1 calibration result file. CanTransform
 * gates the input: exactly one DSC results file of a suitable test type, from a single-sample
 * TriosMercuryDSCInstrument, with a zone 1 ramp of enough points and the required signals. It
 * records the reason for each rejection in LastResult. Transform then calls BuildMercuryT1CalDoc,
 * which copies zone 1 into a new analysis zone. It stores a trimmed straight-line fit and a
 * trimmed least-squares quadratic of the T1 signal against sample temperature as calibration
 * scalars. It then names the file and attaches the instrument's T1 summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Mercury.General.Transformations;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.AppCommonContainer;
using CalroVex.Common.RenmeDor;
using CalroVex.MercuryDSCTestService;
using CalroVex.InstrumentMercuryDSC;



namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms
{
    public partial class MercuryT1Transformation : MercuryDSCBaseTransformation
    {
        /// <summary>
        /// Signals that HasVariables must find in zone 1; each access builds a new list.
        /// </summary>
        public static List<Guid> StaticRequiredSignals => new List<Guid>() { VariableConstants.ExperimentTimeSeconds, ThermalVariableConstants.DeltaTUncUVFilt, ThermalVariableConstants.SampleTCUnc };
        public override string Type => MercuryDscTransformationTypes.T1;
        public override string FileNameModifier => ThermalResources.Properties.Resources.FileNameModifierTZeroCalibration;
        public override string TransformationName => ThermalResources.Properties.Resources.TransformationNameTZeroCalibration;

        public const int MinCalibrationPoints = 100;

        #region CTors
        public MercuryT1Transformation() : base() { }
        #endregion


        #region MercuryDSCBaseTransformation overrides
        public override bool CanTransform(List<IResultsFile> results)
        {
            // Reset before any check so that each failing check below overwrites it; the
            // multisample branch and the success path leave this value in place.
            LastResult = AutoCalResult.InvalidCalObject;

            //First we try the base class check.
            if (!base.CanTransform(results))
                return false;

            bool verbose = CanTransformLoggingEnabled;

            // Zero files and more than one file are told apart so the caller gets MissingInputFile
            // or MaximumFilesRequired.
            if (results.Count != 1)
            {
                if (results.Count < 1)
                {
                    if (verbose)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, No files selected");
                    }
                    LastResult = AutoCalResult.MissingInputFile;
                    return false;
                }
                else
                {
                    if (verbose)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Only 1 files can be selected for T1 analysis ");
                    }
                    LastResult = AutoCalResult.MaximumFilesRequired;
                    return false;
                }
            }

            // check test type
            if (results[0] is ResultsFileMercuryDSC)
            {
                var f = (results[0] as ResultsFileMercuryDSC);
                var testobj = f.TestObject;
                if (testobj == null)
                {
                    if (verbose)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Data file is missing the test object ");
                    }
                    LastResult = AutoCalResult.InputFileProceduresNotAcceptable;
                    return false;
                }
                // Tzero calibration runs pass directly; a ZeroBaseline run passes unless both pans
                // carry a mass, so a baseline with sample mass 0 and reference mass 5 is still
                // accepted.
                if (testobj.TestType != MercuryProcedureType.MtdscTzeroCal)
                {
                    if(testobj.TestType == MercuryProcedureType.ZeroBaseline )
                    {
                        // check if sapphire Tzero zero cal file.
                        var rf = results[0] as ResultsFileMercury;
                        // Both masses nonzero marks the sapphire Tzero run, which this transform
                        // rejects.
                        if (rf.TestObject.SamplePan.SampleMass.DoubleValue != 0 && ((IDscTest)rf.TestObject).ReferencePan.SampleMass.DoubleValue != 0)
                        {
                            if (verbose)
                            {
                                MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Data file is the sapphire tzero run ");
                            }
                            LastResult = AutoCalResult.InputFileProceduresNotAcceptable;
                            return false;
                        }
                    }
                    else
                    {
                        if (verbose)
                        {
                            MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Data file is test type is not TZero cal ");
                        }

                        LastResult = AutoCalResult.InputFileProceduresNotAcceptable;
                        return false;
                    }
                    
                }
                
            }
            else
            {
                if (verbose)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Data file is not a DSC results file ");
                }

                LastResult = AutoCalResult.InputFileTypeNotAcceptable;
                return false;
            }

            // The instrument must be the Trios Mercury DSC type; any other type gives null here
            // and an InstrumentTypeMismatch result.
            var connectedInst = results[0].Doc.Instrument as TriosMercuryDSCInstrument;

            if (connectedInst == null)
            {
                if (verbose)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Data file instrumnet type does not match connected instrument");
                }

                LastResult = AutoCalResult.InstrumentTypeMismatch;
                return false;
            }
            // This rejection sets no LastResult of its own, so it stays InvalidCalObject.
            if (((DSCInstrument)(object)connectedInst.TheMercuryInstrument).IsMultiSample)
            {
                // No calibrations permitted for multisample instruments.
                return false; 
            }

            // The calibration ramp is taken as zone 1 and must have at least 200
            // points. The transform itself reads zone 1 as well.
            var dataZone = 1;
            // HasCalData checks zone 1 of the file against the 200-point minimum named in the
            // message.
            if (!MercuryTransformationBase.HasCalData(results[0], dataZone, 200))
            {
                if (verbose)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Data file zone 1 is not a ramp or does not have at least 200 points ");
                }

                LastResult = AutoCalResult.InputFileWrongNumberofPoints;
                return false;
            }

            // check if the proper signals exist
            if (!MercuryTransformationBase.HasVariables(results[0], StaticRequiredSignals, dataZone, out StringBuilder signalMessage))
            {
                // Unlike the other checks, a missing signal is always reported as an error
                // notification, whether or not verbose logging is on.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)MercuryNotificationId.InvalidTemperatureCalibration,
                    "Failed T1 Analysis condition: " + signalMessage);
                LastResult = AutoCalResult.InputFileSignalsNotPresent;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The per-step overload always refuses, so T1 is only offered through the file-list
        /// overload.
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            LogInputFiles(results);
            // The single input file is the reference, so its index is always 0.
            baseFileIndex = 0;                  // tell the caller where he can find the reference instance
            // extract the analysis mode
            AutoCalAction analysisMode;
            // The return value is ignored; a Parameter that does not parse leaves analysisMode at
            // the enum's default value.
            Enum.TryParse(this.Parameter, out analysisMode);

            var tempCalFile = new List<IResultsFile>();
            try
            {
                // Any exception from the build, such as a missing or malformed procedureGUID, is
                // caught below. The caller then gets an empty list and LastResult is set to
                // CalMathFileGenerationError.
                tempCalFile.Add(BuildMercuryT1CalDoc(results[0] as ResultsFileMercuryDSC, analysisMode));
            }
            catch (Exception e)
            {
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
                        (ushort)MercuryNotificationId.TZeroCalVarNameMissing, e.Message);

                LastResult = AutoCalResult.CalMathFileGenerationError;
            }


            return tempCalFile;
        }

        /// <summary>
        /// Each read builds a new views object that adds the DSC calibration view.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                var views = new ResultsDocDefaultViews()
                {
                    AdditionalViews = { AppViewType.DscCalibration }
                };
                return views;
            }
        }

        /// <summary>
        /// Returns false and leaves AnalysisSummaries unchanged when the instrument has no T1
        /// summary for this file.
        /// </summary>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            var summary = instrument.CreateSpecificCalSummary(CalibrationTypes.T1, file);
            if (summary == null)
            {
                return false;
            }
            file.AnalysisSummaries = new List<ICalibrationSummaryBase>() { summary };
            return true;
        }

        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);

            var now = DateTime.Now;
            // Builds a local-time stamp in the form yyyyMMdd_HHmm with zero-padded fields, used in
            // the file name together with the serial number.
            var nowStr = $"{now.Year}{now.Month.ToString("D2")}{now.Day.ToString("D2")}_{now.Hour.ToString("D2")}{now.Minute.ToString("D2")}";

            var fileName = string.Format(ThermalResources.Properties.Resources.T1FileNameTemplate, GetSerialNumber(analysisFile), nowStr);
            // Once we override the name, the property FullFileName is still valid and maps back. .Name is still as expected.
            // notice the [override] token at the start of the FullFileName
            analysisFile.FullFileName = "[override]" + fileName;
        }

        #endregion

        #region Transformation Builder

        /// <summary>
        /// Builds a CalMath zone for use in the calibration process. The purpose of this method is to extract the required data,
        /// optimized to be used to in-process.
        /// </summary>
        /// <param name="result">The data to be used to build the calibration matrix</param>
        /// <param name="analysisMode">Indicates what type of automation we are running</param>
        public IResultsFile BuildMercuryT1CalDoc(ResultsFileMercuryDSC result, AutoCalAction analysisMode)
        {
            var analysis = new ResultsFileMercuryDscCalAnalysis();
            
            // The straight-line fit reads zone 1 with sample temperature as X and the T1 signal as
            // Y. Its four outputs are all zero when the zone is too short.
            GetT1IsoRampIsoSlope(result, ThermalVariableConstants.SampleTCUnc, ThermalVariableConstants.DeltaTUncUVFilt, out double slope, out double xOffset, out double yIntercept, out double xoffset2);


            // The quadratic reads the same zone and signals through the class fields, trimmed by
            // the same point count.
            GetT1QuadraticCoefficients(result, out double t1QuadraticA, out double t1QuadraticB, out double t1QuadraticC);

            // The zone we want for TZero cal is zone 1.
            var iZone = analysis.AddZone();
            iZone.Name = ThermalResources.Properties.Resources.T1CalResultsFactory_BuildT1CalDoc_T1_Cal;
            iZone.ProcedureType = ExpTypes.ThermalTzero;
            iZone.RampType = 10;

            iZone.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
            iZone.Matrix.AddVariable(VariableConstants.Temperature);
            iZone.Matrix.AddVariable(ThermalVariableConstants.SampleTCUnc);
            iZone.Matrix.AddVariable(ThermalVariableConstants.DeltaTUncUVFilt);

            // Zone 1 of the source is copied whole, untrimmed, even though both fits use only its
            // trimmed middle.
            var zoneMatrix = result[1].Matrix;


            for (int i = 0; i < zoneMatrix.PointCount; i++)
            {
                // A point slot is appended first so that CopyPointFrom can fill index i with the
                // four listed variables.
                iZone.Matrix.AddPoint();
                iZone.Matrix.CopyPointFrom(zoneMatrix, i, i,
                    new List<Guid>() { VariableConstants.ExperimentTimeSeconds, VariableConstants.Temperature, ThermalVariableConstants.SampleTCUnc, ThermalVariableConstants.DeltaTUncUVFilt });
            }

            // Guid.Parse throws when the metadata value is absent or malformed, which ends the
            // build and is handled in Transform.
            iZone.ProcedureStepId = Guid.Parse(result.Metadata["procedureGUID"]);


            

            ((ICommentable)iZone).AddComment($"Limits,{xOffset.ToString(System.Globalization.CultureInfo.InvariantCulture)},{xoffset2.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
            // Replaces the resource name assigned above with the source file's name.
            iZone.Name = result.Name;

            var bucket = analysis.ScalarPool.MainBucket;
            bucket[ThermalScalarIds.LowerTempLimit].SetNumericValue(xOffset);
            bucket[ThermalScalarIds.UpperTempLimit].SetNumericValue(xoffset2);
            bucket[ThermalScalarIds.DeltaTCalSlope].SetNumericValue(slope);
            bucket[ThermalScalarIds.DeltaTCalOffset].SetNumericValue(yIntercept);
            // DeltaTCalOffsetC receives the same lower X limit that is stored as LowerTempLimit.
            bucket[ThermalScalarIds.DeltaTCalOffsetC].SetNumericValue(xOffset);
            bucket[ThermalScalarIds.T1QuadraticA].SetNumericValue(t1QuadraticA);
            bucket[ThermalScalarIds.T1QuadraticB].SetNumericValue(t1QuadraticB);
            bucket[ThermalScalarIds.T1QuadraticC].SetNumericValue(t1QuadraticC);
            // Falls back to the results name when the sample file name is empty.
            bucket[ThermalScalarIds.TZeroBaselineRefFile].SetValue(result.Sample.FileName.Length == 0? result.Name: result.Sample.FileName);

            SetAnalysisScalarsAndMeta(new List<IResultsFile>() { result }, analysis);

            // Summaries are attached only for instruments of the common Mercury type; otherwise
            // the file is returned without them.
            if (result.Doc.Instrument is TriosMercuryCommonInstrument mecuryInstrument)
            {

                SetAnalysisSummarries(analysis, mecuryInstrument);

            }

            return analysis;
        }

        /// <summary>
        /// Fits a straight line to Y against X over zone 1, trimming a fixed number of points from
        /// each end. X and Y are the variable ids passed in. It is public and static, so it reads
        /// only the file it is given.
        /// </summary>
        public static void GetT1IsoRampIsoSlope(IResultsFile rf, Guid xId, Guid yId, out double slope, out double xOffset, out double yIntercept, out double xoffset2)
        {
            var zone = rf[1].Matrix;

            var axisInfoT1 = new AnalysisVariables(AnalysisAxesType.Standard)
            {
                [(int)AxisName.X] = xId,
                [(int)AxisName.Y1] = yId
            };

            // NaN marks a missing sampling rate and selects the default trim below.
            float samplingRate = float.NaN;
            var bucket = rf.ScalarPool.MainBucket;
            if (bucket.Contains(CalroVex.ThermalCommon.ThermalScalarIds.DefaultSamplingRate))
            {

                samplingRate = bucket[ThermalScalarIds.DefaultSamplingRate].GetFloat();
            }

            // The trim count is 150 divided by the sampling rate, so a rate of 0.5 trims 300
            // points per end. With no rate stored it trims 1500 per end.
            var limiter = float.IsNaN(samplingRate) ? 1500 : (int)(150 * (1/samplingRate));

            var temperatureCalAnls = AnalysisManager.Instance.Create(AnalysisModels.StraightLine);

            // The fit runs only when the zone has more than twice the trim count plus one points. Otherwise every
            // output is zero, and the caller still stores those zeros as calibration scalars.
            if (temperatureCalAnls != null
                && 2 * limiter + 1 < zone.PointCount)
            {
                // The whole zone is handed to the analysis; the limit parameters set next bound
                // the fit.
                temperatureCalAnls.SetInputData(null, zone.Zone, null, null, axisInfoT1);

                if (temperatureCalAnls.Step is StraightLineStep step)
                {
                    // Limits are the X values at the first and last untrimmed indices, the same
                    // index range the quadratic loop covers.
                    step.LimitParameters[0].Value = zone.GetDouble(xId, limiter);
                    step.LimitParameters[1].Value = zone.GetDouble(xId, zone.PointCount-1 - limiter);
                }

                temperatureCalAnls.Start(AnalysisModelThreading.Synchronous);

                // The fitted parameter at index 1 is scaled to microvolts and reported as the
                // slope in uV per degree.
                slope = temperatureCalAnls.Parameters[1].OutputValue * Constants.MicroVoltPerVolt;
                xOffset = temperatureCalAnls.LimitParameters[0].Value;
                MainAppNotify.NotifyNoDialogDebug("T1 Transformation X1 point = " + xOffset.ToString() + " C");
                // The stored intercept is the measured Y at the first trimmed point, scaled to
                // microvolts, not a value taken from the fit.
                yIntercept = zone.GetDouble(yId, limiter) * Constants.MicroVoltPerVolt;
                xoffset2 = temperatureCalAnls.LimitParameters[1].Value;
                MainAppNotify.NotifyNoDialogDebug("T1 Transformation X2 point = " + xoffset2.ToString() + " C");

                MainAppNotify.NotifyNoDialogDebug("T1 Transformation slope = " + slope.ToString() + " uV/C");
                MainAppNotify.NotifyNoDialogDebug("T1 Transformation y intercept = " + yIntercept.ToString() + " uV");
                MainAppNotify.NotifyNoDialogDebug("T1 Transformation y2 = " + (zone.GetDouble(yId, zone.PointCount - 1 - limiter) * Constants.MicroVoltPerVolt).ToString() + " uV");
                MainAppNotify.NotifyNoDialogDebug("T1 Transformation Completed using TRIOS StraightLineStep analysis");
            }
            else
            {
                slope = 0.0;
                xOffset = 0.0;
                yIntercept = 0.0;
                xoffset2 = 0.0;
            }
           
        }

        /// <summary>
        /// Least-squares quadratic y = a*x^2 + b*x + c of the T1 signal (DeltaTUncUVFilt, in
        /// microvolts) against the sample temperature over zone 1, trimmed at each end the same
        /// way as GetT1IsoRampIsoSlope. Too few points, or a singular fit, give all zeros.
        /// </summary>
        private void GetT1QuadraticCoefficients(IResultsFile rf, out double a, out double b, out double c)
        {
            a = 0.0;
            b = 0.0;
            c = 0.0;
            // Uses the fixed sample temperature and T1 signal fields rather than caller-chosen
            // ids.
            var zone = rf[1].Matrix;

            float samplingRate = float.NaN;
            var bucket = rf.ScalarPool.MainBucket;
            if (bucket.Contains(ThermalScalarIds.DefaultSamplingRate))
            {
                samplingRate = bucket[ThermalScalarIds.DefaultSamplingRate].GetFloat();
            }
            var limiter = float.IsNaN(samplingRate) ? 1500 : (int)(150 * (1 / samplingRate));

            // Sums of x^0..x^4 and of y*x^0..y*x^2 for the normal equations.
            double s0 = 0, s1 = 0, s2 = 0, s3 = 0, s4 = 0, t0 = 0, t1 = 0, t2 = 0;
            // Inclusive bounds: with 1000 points and a trim of 300 this visits indices 300 to 699,
            // 400 points.
            for (int i = limiter; i <= zone.PointCount - 1 - limiter; i++)
            {
                double x = zone.GetDouble(_sampleSensorGuid, i);
                double y = zone.GetDouble(_deltaT, i) * Constants.MicroVoltPerVolt;
                // Points with NaN in either signal are skipped, so s0 counts only the points
                // actually used.
                if (double.IsNaN(x) || double.IsNaN(y))
                {
                    continue;
                }
                double x2 = x * x;
                s0 += 1;
                s1 += x;
                s2 += x2;
                s3 += x2 * x;
                s4 += x2 * x2;
                t0 += y;
                t1 += y * x;
                t2 += y * x2;
            }
            // A quadratic needs at least three points; fewer leaves all three coefficients zero.
            if (s0 < 3)
            {
                return;
            }

            // Cramer's rule on [s4 s3 s2; s3 s2 s1; s2 s1 s0] * [a b c] = [t2 t1 t0].
            double det = s4 * (s2 * s0 - s1 * s1) - s3 * (s3 * s0 - s1 * s2) + s2 * (s3 * s1 - s2 * s2);
            // A zero determinant, for example when every used point has the same temperature,
            // means the system has no unique solution, so the zeros set above are returned.
            if (det == 0.0 || double.IsNaN(det))
            {
                return;
            }
            // Each coefficient is the determinant with its column replaced by [t2 t1 t0], divided
            // by det.
            a = (t2 * (s2 * s0 - s1 * s1) - s3 * (t1 * s0 - s1 * t0) + s2 * (t1 * s1 - s2 * t0)) / det;
            b = (s4 * (t1 * s0 - s1 * t0) - t2 * (s3 * s0 - s1 * s2) + s2 * (s3 * t0 - t1 * s2)) / det;
            c = (s4 * (s2 * t0 - t1 * s1) - s3 * (s3 * t0 - t1 * s2) + t2 * (s3 * s1 - s2 * s2)) / det;
        }
        #endregion

        #region Fields

        private readonly Guid _timeGuid = VariableConstants.ExperimentTimeSeconds;
        private readonly Guid _deltaT = ThermalVariableConstants.DeltaTUncUVFilt;
        private readonly Guid _sampleSensorGuid = ThermalVariableConstants.SampleTCUnc;
        #endregion
    }
}
