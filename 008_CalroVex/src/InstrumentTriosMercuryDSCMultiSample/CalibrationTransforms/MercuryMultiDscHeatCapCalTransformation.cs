/*
 * Builds a multi-sample DSC heat capacity calibration from one run that measured up to three
 * samples (A, B, C) against a heat capacity standard. CanTransform screens the input file.
 * Transform then takes the ramp zone and trims each enabled sample to a temperature range where
 * its measured Cp is positive. It FFT-smooths the measured Cp and writes a 500-point matrix of
 * standard-to-measured Cp ratios on the temperature span that all enabled samples share. Transform
 * sets the cpStd and mDSCFlag fields, and the metadata and summary overrides it calls at the end
 * read mDSCFlag to choose between standard and reversing heat capacity, so they depend on
 * Transform having set it first. Most failures are reported through LastResult and notifications
 * rather than exceptions.
 */
namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationTransforms
{
   using System;
   using System.Linq;
   using System.Collections.Generic;
   using System.Diagnostics.CodeAnalysis;
   using System.Text;
   using CalroVex.CommonComponents.Analysis;
   using CalroVex.CommonComponents.Analysis.ThermalTransforms;
   using CalroVex.CommonComponents.General;
   using CalroVex.CommonComponents.ResultsHandler;
   using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
   using CalroVex.CommonComponents.Variables;
   using CalroVex.Common.PublicInterfaces.Utils.Enums;
   using CalroVex.Mercury.General;
   using CalroVex.Mercury.General.Transformations;
   using CalroVex.MercuryCommonCalibrationService;
   using CalroVex.MercuryCommonTestService;
   using CalroVex.MercuryDSCTestService;
   using CalroVex.ThermalCommon;
   using CalroVex.ThermalCommon.Calibration;
   using Thermal.Mercury.InstrumentMercuryTypes;
   using CalroVex.Thermal.Mercury.InstrumentSupport;
   using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
   using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
   using CalroVex.InstrumentTriosMercuryDSC;
   using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms;
   using CalroVex.MercuryDeviceSupport;
   using CalroVex.Utils;

   [SuppressMessage("Microsoft.Maintainability", "CA1506"), SuppressMessage("Microsoft.Maintainability", "CA1502")]
   public class MercuryMultiDscHeatCapCalTransformation : MercuryDSCBaseTransformation
   {
      public const int MinCalibrationPoints = 100;
      /// <summary>
      /// Number of evenly spaced temperature points in the output calibration matrix; the grid step
      /// is the shared temperature span divided by this count.
      /// </summary>
      private const int PtCount = 500;
      /// <summary>
      /// Added to the equilibrate segment's temperature to form the initial lower bound for sample
      /// data. For example, equilibrating at 20 gives 30, and a row must be strictly above that to
      /// count.
      /// </summary>
      private const double TempOffset = 10;
      /// <summary>
      /// Fraction of the row count used as the FFT smoothing window; see smoothingWindow.
      /// </summary>
      private const double smoothFactor = 0.04;
      private const double secPerMin = 60;

      /// <summary>
      /// Standard heat capacity curve, rebuilt at the start of each Transform from the standard's
      /// limits and temperature/Cp table. Cp(temperature) feeds both the per-sample placeholder
      /// columns and the output standard column.
      /// </summary>
      private ICpStandardEx cpStd;
      /// <summary>
      /// True when the input test is a reversing heat capacity calibration. Only Transform sets it,
      /// and SetAnalysisSummarries and SetAnalysisScalarsAndMeta read it, so calling those before
      /// Transform gives standard heat capacity names and summaries.
      /// </summary>
      private bool mDSCFlag;
      #region Interface ITransformation


      /// <summary>
      /// Gets the name of this transform.
      /// </summary>
      public override String Type
      {
         get
         {
            return MercuryDscTransformationTypes.HeatCapMultiSample;
         }
      }

      /// <summary>
      /// Gets the recommended modifier for file name.
      /// </summary>
      public override String FileNameModifier
      {
         get
         {
            return ThermalResources.Properties.Resources.FileNameModifierCpCal;
         }
      }

      /// <summary>
      /// Gets the transformation name.
      /// </summary>
      /// <remarks>For localization, override with resource property</remarks>
      public override String TransformationName
      {
         get
         {
            return ThermalResources.Properties.Resources.TransformationNameCpCal;
         }
      }

      #endregion


      #region Base Class Overrides

      /// <summary>
      /// Add any specific Summaries on the file.
      /// </summary>
      /// <param name="file">Results File to add the summaries to.</param>
      /// <param name="instrument">Instrument used to create summary.</param>
      /// <returns>
      /// True if the operation was successful, otherwise false.
      /// </returns>
      public override Boolean SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
      {
         // The summary type follows mDSCFlag, so this gives the right type only after Transform
         // has set the flag for the current file.
         ICalibrationSummaryBase calSummary = instrument.CreateSpecificCalSummary(!mDSCFlag ? CalibrationTypes.HeatCapacity : CalibrationTypes.ReversingHeatCapacity, file);
         // When the instrument returns no summary, the file's existing summaries are left as they
         // are and false is returned.
         if (calSummary == null)
         {
            return false;
         }

         // Replaces any summaries already on the file with this single one.
         file.AnalysisSummaries = new List<ICalibrationSummaryBase> {calSummary};

         return true;
      }

      /// <summary>
      /// Sets the analysis scalars, rq variables, and meta data.
      /// </summary>
      /// <param name="inputFiles">The input files.</param>
      /// <param name="analysisFile">The current analysis file.</param>
      public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
      {
         // Let the base class do its thing first
         base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);

         // Build a file name to name the analysis
         string template = (!mDSCFlag) ? ThermalResources.Properties.Resources.HeatCapFileNameTemplate : ThermalResources.Properties.Resources.RevHeatCapFileNameTemplate;
         // The timestamp is local time written as a four-digit year, then zero-padded month and
         // day, an underscore, and zero-padded hour and minute.
         DateTime now = DateTime.Now;
         string nowString = String.Format("{0}{1}{2}_{3}{4}",
            now.Year,
            now.Month.ToString("D2"),
            now.Day.ToString("D2"),
            now.Hour.ToString("D2"),
            now.Minute.ToString("D2"));
         // Argument 0 of the template is the instrument serial number and argument 1 is the
         // timestamp; mDSCFlag picks the template above.
         string fileName = String.Format(template, GetSerialNumber(analysisFile), nowString);
         // The fixed "[override]" prefix is stored in front of the generated name.
         analysisFile.FullFileName = "[override]" + fileName;
      }
      #endregion

      #region Interface ICalculationTransformation

      /// <summary>
      /// Can this instance process and on the specified results file.
      /// </summary>
      /// <param name="results">List of results files to test.</param>
      /// <returns>True if operation can run, otherwise false.</returns>
      public override Boolean CanTransform(List<IResultsFile> results)
      {
         // LastResult is reset to Success first, so a file that passes every check here reports
         // Success. Each rejection after the base check sets its own failure code.
         this.LastResult = ThermalCommon.Calibration.AutoCalResult.Success;
         if (!base.CanTransform(results))
            return false;

         // Any count other than exactly one file is rejected with fail_WrongNumberOfFiles.
         if (results.Count != 1)
         {
            if (base.CanTransformLoggingEnabled)
            {
               Utils.MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Only one file allowed for heat capacity calibrations");
            }

            this.LastResult = ThermalCommon.Calibration.AutoCalResult.fail_WrongNumberOfFiles;
            return false;
         }

         // With the count check above, this loop runs once; it returns on the first failed check.
         foreach (var x in results)
         {
            // No raw data or not a heat capacity experiment
            if (x.ScalarPool.MainBucket.Contains(ThermalScalarIds.MultiSampleFileSensorLocation))
            {
               // The multi-sample sensor location scalar must be present and equal 4. A missing
               // scalar or any other value is reported as missing raw data.
               if (x.ScalarPool.MainBucket[ThermalScalarIds.MultiSampleFileSensorLocation].GetInt() != 4)
               {
                        this.LastResult = ThermalCommon.Calibration.AutoCalResult.fail_DONotHaveRawData;
                  return false;
               }
            }
            else
            {
                  this.LastResult = ThermalCommon.Calibration.AutoCalResult.fail_DONotHaveRawData;
               return false;
            }


            // Is Hc test
            ITest currentTest = (x as ResultsFileMercuryDSC).TestObject;
            // Without a test object, the test type and sample selection cannot be read, so the
            // check stops here.
            if (currentTest == null)
            {
               if (base.CanTransformLoggingEnabled)
               {
                  Utils.MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Test object missing inside data file");
               }

               this.LastResult = ThermalCommon.Calibration.AutoCalResult.fail_NoTestInfo;
               return false;
            }


            // Both standard and reversing heat capacity calibration tests pass. GetRequiredSignals
            // and Transform later branch on which of the two it is.
            if (currentTest.TestType != MercuryProcedureType.CalibrationStdHeatCapacity && currentTest.TestType != MercuryProcedureType.CalibrationRevHeatCapacity)
            {
               if (base.CanTransformLoggingEnabled)
               {
                  Utils.MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Test type is not Heat Capacity or Reversing Heat Capacity");
               }

               this.LastResult = ThermalCommon.Calibration.AutoCalResult.fail_NotDirectCCpTest;
               return false;
            }

            // The second to last zone must pass HasCalData with a 200-point threshold. Transform
            // itself finds its zone by segment id rather than by this index.
            int j = x.Count - 2;
            if (!MercuryTransformationBase.HasCalData(x, j, 200))
            {
               if (base.CanTransformLoggingEnabled)
               {
                  Utils.MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Second to last zone is not a ramp, or does not have at least 200 points");
               }

               this.LastResult = ThermalCommon.Calibration.AutoCalResult.fail_NotRamp;
               return false;
            }

            // Every enabled sample's temperature and uncalibrated Cp signal must exist in that
            // zone. This failure is always notified, whether or not CanTransform logging is on,
            // and the message carries the warning text from HasVariables.
            List<Guid> requiredSignals = this.GetRequiredSignals((IDscTest)currentTest);
            var warningString = new StringBuilder();
            if (!MercuryTransformationBase.HasVariables(x, requiredSignals, j, out warningString))
            {
               Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Important, (ushort)10000, "Failed DirectCp Analysis condition: " + warningString, null, false);
               this.LastResult = ThermalCommon.Calibration.AutoCalResult.fail_directCpAnalysis;
               return false;
            }

         }

         return true;
      }

      /// <summary>
      /// Determines which signals are required for the calibration
      /// </summary>
      /// <param name="test"></param>
      /// <returns></returns>
      private List<Guid> GetRequiredSignals(IDscTest test)
      {
         // For each enabled sample in A, B, C order, adds its temperature signal followed by its
         // uncalibrated normalized Cp signal. For example, A and C enabled give [TempA, CpA,
         // TempC, CpC]. Transform relies on this order when it appends placeholder columns.
         List<Guid> signals = new List<Guid>();
         var procedure = (IDscProcedure)test.Procedure;

         // Any test type other than reversing heat capacity takes the direct Cp signals; reversing
         // uses the reversing Cp signals.
         if (test.TestType != MercuryProcedureType.CalibrationRevHeatCapacity)
         {

            if (procedure.UseSampleA)
            {
               signals.Add(MultiSampleVariableConstants.IdTemperatureA);
               signals.Add(MultiSampleVariableConstants.NormalizedDirectHeatCapacityAUncal);
            }

            if (procedure.UseSampleB)
            {
               signals.Add(MultiSampleVariableConstants.IdTemperatureB);
               signals.Add(MultiSampleVariableConstants.NormalizedDirectHeatCapacityBUncal);
            }

            if (procedure.UseSampleC)
            {
               signals.Add(MultiSampleVariableConstants.IdTemperatureC);
               signals.Add(MultiSampleVariableConstants.NormalizedDirectHeatCapacityCUncal);
            }
         }
         else
         {
            if (procedure.UseSampleA)
            {
               signals.Add(MultiSampleVariableConstants.IdTemperatureA);
               signals.Add(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityAUncal);
            }

            if (procedure.UseSampleB)
            {
               signals.Add(MultiSampleVariableConstants.IdTemperatureB);
               signals.Add(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityBUncal);
            }

            if (procedure.UseSampleC)
            {
               signals.Add(MultiSampleVariableConstants.IdTemperatureC);
               signals.Add(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityCUncal);
            }
         }

         return signals;

      }

      /// <summary>
      /// Can this instance process and specific StepIndex zone on the specified results file. To be used with CanTransform
      /// step
      /// </summary>
      /// <param name="results">Ref to Results File.</param>
      /// <param name="stepIndices">List of step indices to check.</param>
      /// <returns>
      /// True if operation can run, otherwise false.
      /// </returns>
      public override Boolean CanTransform(IResultsFile results, List<int> stepIndices)
      {
         // Step-index selection is not supported: this overload always returns false.
         return false;
      }

      /// <summary>
      /// Transforms the results as specified by this object.
      /// </summary>
      /// <param name="results">List of results files with data as input. Analysis transforms will append new results file with
      /// results.</param>
      /// <param name="baseFileIndex">Index to the base file in the output result list. Not all transforms return a baseFile.</param>
      /// <returns>
      /// List of results of transformed results. if the destinctColm is not null, each file may only have a chunk of the
      /// destCol in them.
      /// </returns>
      /// <exception cref="System.ArgumentOutOfRangeException">Accepts only one results file for now!</exception>
      [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
      public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex) // Existing API
      {
         base.LogInputFiles(results);

         // More than one file throws. An empty list fails at results[0] below with an index
         // exception.
         if (results.Count > 1)
         {
            throw new ArgumentOutOfRangeException("Mercury Heat Capacity Calibration only accepts one results file for now!");
         }

         baseFileIndex = 0;
         ResultsFileMercuryDscMultiSample file = results[0] as ResultsFileMercuryDscMultiSample;
         MercuryProcedurePreamble preamble = file.ProcedurePreamble;
         MercuryHeatCpStandard standard = preamble.Test_Standard as MercuryHeatCpStandard;
         // The preamble's standard supplies the low and high limits and the temperature/Cp table
         // that cpStd evaluates for every Cp lookup in this method.
         cpStd = new CpTempToCpStandard(standard.LowLimit, standard.HighLimit, standard.Temps, standard.CPs);

         // Determine which calibration to run
         mDSCFlag = (preamble.Test_TestType == MercuryProcedureType.CalibrationRevHeatCapacity);

         // colNormCpA/B/C will hold the column index of each enabled sample's placeholder for
         // standard Cp. They stay 0 for a disabled sample and are used only under that sample's
         // UseSample check.
         IDscProcedure procedure = (IDscProcedure)file.TestObject.Procedure;
         int colNormCpA = 0;
         int colNormCpB = 0;
         int colNormCpC = 0;

         List<Guid> requiredSignals = GetRequiredSignals((IDscTest)file.TestObject);

         // One Guid.Empty placeholder is appended per enabled sample after the temperature/Cp
         // pairs, and its position is recorded. For example, A and C enabled give [TempA, CpA,
         // TempC, CpC, Empty, Empty, RefTemp], so colNormCpA = 4 and colNormCpC = 5.
         if (procedure.UseSampleA)
         {
            requiredSignals.Add(Guid.Empty);
            colNormCpA = (requiredSignals.Count - 1);
         }

         if (procedure.UseSampleB)
         {
            requiredSignals.Add(Guid.Empty);
            colNormCpB = (requiredSignals.Count - 1);
         }

         if (procedure.UseSampleC)
         {
            requiredSignals.Add(Guid.Empty);
            colNormCpC = (requiredSignals.Count - 1);
         }

         // The common reference temperature is always the last signal; it drives the output
         // reference temperature and standard Cp columns.
         requiredSignals.Add(MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);

         // Find the highest start ramp temperature
         IMercuryProcedure segment = file.InstrumentLayerProcedure;

         IMercurySegment ramp;
         IMercurySegment equilibrate;

         // The segment with Id 0x30006 is taken as the ramp, and its final temperature caps the
         // usable sample data. First throws if no segment matches.
         ramp = segment.First(x => x.Id == 0x30006);
         if (ramp == null)
         {
            throw new Exception("Ramp Segment Missing in Heat Cp Transform");
         }

         double endTemp = (ramp as MercuryRampSegment).FinalTemperature;
         // The segment with Id 0x30005 is taken as the equilibrate step; its temperature plus
         // TempOffset is the starting lower bound.
         equilibrate = segment.First(x => x.Id == 0x30005);
         if (equilibrate == null)
         {
            throw new Exception("Equilibrate missing in Heat Cp Transform");
         }

         double minTemp = (equilibrate as MercuryEquilibrateSegment).EquilibrateTemperature;
         minTemp += TempOffset;

         // If no zone carries the ramp segment id, this empty zone is the one used.
         IResultsZone directCpZone = new ResultsZone();
         String fileName = "";
         String materialName = "";
         double sampleSize = -1;
         double sampleBsize = -1;
         double sampleCsize = -1;
         TAMatrix normalized = null;

         // Get the matrix for heat cap std
         foreach (IResultsZone zone in (ResultsFile)file)
         {
            // Each match overwrites the previous one, so the last zone whose SegmentId scalar is
            // 0x30006 wins.
            if (zone.ScalarPool.MainBucket.Contains(ThermalScalarIds.SegmentId) && zone.ScalarPool.MainBucket[ThermalScalarIds.SegmentId].GetUInt() == 0x30006)
            {
               directCpZone = zone;
            }
         }

         if (results.Count == 1)
         {
            // The working matrix holds only the requested signals in requiredSignals order, so the
            // list positions and the indices found below are matrix column indices.
            normalized = new TAMatrix(directCpZone.Matrix, requiredSignals);
            // An empty sample file name falls back to the results file name; the value is stored
            // as the heat capacity reference file scalar.
            fileName = (file.Sample.FileName.Length == 0) ? file.Name : file.Sample.FileName;
            // Sample sizes start at -1 and are copied from the X3Sample here; they end up in the
            // calibration file's scalars.
            sampleSize = (file.Sample as InstrumentTriosMercuryDSC.X3Sample).SampleSize;
            sampleBsize = (file.Sample as InstrumentTriosMercuryDSC.X3Sample).SampleBSize;
            sampleCsize = (file.Sample as InstrumentTriosMercuryDSC.X3Sample).SampleCSize;
            materialName = file.Sample.Name;
         }


         // IndexOf gives -1 for signals of a disabled sample; those indices are read only under
         // the matching UseSample check.
         int indA = requiredSignals.IndexOf(MultiSampleVariableConstants.IdTemperatureA);
         int indCp = requiredSignals.IndexOf(mDSCFlag ? MercuryMDSCVariableConstants.NormalizedRevHeatCapacityAUncal : MultiSampleVariableConstants.NormalizedDirectHeatCapacityAUncal);
         int indB = requiredSignals.IndexOf(MultiSampleVariableConstants.IdTemperatureB);
         int indCpB = requiredSignals.IndexOf(mDSCFlag ? MercuryMDSCVariableConstants.NormalizedRevHeatCapacityBUncal : MultiSampleVariableConstants.NormalizedDirectHeatCapacityBUncal);
         int indC = requiredSignals.IndexOf(MultiSampleVariableConstants.IdTemperatureC);
         int indCpC = requiredSignals.IndexOf(mDSCFlag ? MercuryMDSCVariableConstants.NormalizedRevHeatCapacityCUncal : MultiSampleVariableConstants.NormalizedDirectHeatCapacityCUncal);
         // NaN marks an enabled sample whose start has not been found yet. -999 marks a disabled
         // sample, so it never wins the Math.Max below.
         double evalStartTemp = procedure.UseSampleA ? double.NaN : -999;
         double startTempB = procedure.UseSampleB ? double.NaN : -999;
         double startTempC = procedure.UseSampleC ? double.NaN : -999;

         // determine the highest minimum start temp
         for (int j = 0; j < normalized.RowCount; j++)
         {
            // Forward pass: a sample's start is its first row above minTemp with positive measured
            // Cp. The NaN test keeps only that first row.
            if (procedure.UseSampleA && normalized[j, indA] > minTemp && normalized[j, indCp] > 0 && double.IsNaN(evalStartTemp))
            {
               evalStartTemp = normalized[j, indA];
            }

            if (procedure.UseSampleB && normalized[j, indB] > minTemp && normalized[j, indCpB] > 0 && double.IsNaN(startTempB))
            {
               startTempB = normalized[j, indB];
            }

            if (procedure.UseSampleC && normalized[j, indC] > minTemp && normalized[j, indCpC] > 0 && double.IsNaN(startTempC))
            {
               startTempC = normalized[j, indC];
            }

            // A sample counts as done once its start is found or if it is disabled; the scan stops
            // when all three are done.
            var a = (!double.IsNaN(evalStartTemp) || !procedure.UseSampleA);
            var b = (!double.IsNaN(startTempB) || !procedure.UseSampleB);
            var c = (!double.IsNaN(startTempC) || !procedure.UseSampleC);
            if (a && b && c) // once we have all the points then break out of the loop
            {
               break;
            }
         }

         // Math.Max returns NaN if either argument is NaN, so one enabled sample without a valid
         // start makes minTemp NaN and fails below. Otherwise the highest start wins: A at 35.2
         // and B at 35.6, with C disabled (-999), give 35.6.
         minTemp = Math.Max(evalStartTemp, Math.Max(startTempB, startTempC));
         if (double.IsNaN(minTemp))
         {
            // The failure returns an empty list with fail_InvalidTemperatureRange instead of
            // throwing.
            Utils.MainAppNotify.NotifyDialog(NotificationLevel.Severe,
               (ushort)10818,
               ThermalResources.Properties.Resources.HeatCapCal_DataRangeFailedNoStartTemp, null, false, false);
            this.LastResult = ThermalCommon.Calibration.AutoCalResult.fail_InvalidTemperatureRange;
            return new List<IResultsFile>();
         }

         // Same NaN/-999 convention, now for each sample's end temperature.
         double evalTemp1 = procedure.UseSampleA ? double.NaN : -999;
         double evalTemp2 = procedure.UseSampleB ? double.NaN : -999;
         double evalTemp3 = procedure.UseSampleC ? double.NaN : -999;

         Boolean evalTemp1Found = false;
         Boolean evalTemp2Found = false;
         Boolean evalTemp3Found = false;
         // determine the lowest maximum start temp
         for (int j = (normalized.RowCount - 1); j >= 0; j--)
         {
            // Backward pass: a sample's end is its last row below the ramp's final temperature
            // with positive measured Cp.
            if (procedure.UseSampleA && normalized[j, indA] < endTemp && normalized[j, indCp] > 0 && !evalTemp1Found && double.IsNaN(evalTemp1))
            {
               evalTemp1 = normalized[j, indA];
               evalTemp1Found = true;
            }

            if (procedure.UseSampleB && normalized[j, indB] < endTemp && normalized[j, indCpB] > 0 && !evalTemp2Found && double.IsNaN(evalTemp2))
            {
               evalTemp2 = normalized[j, indB];
               evalTemp2Found = true;
            }

            if (procedure.UseSampleC && normalized[j, indC] < endTemp && normalized[j, indCpC] > 0 && !evalTemp3Found && double.IsNaN(evalTemp3))
            {
               evalTemp3 = normalized[j, indC];
               evalTemp3Found = true;
            }

            // -999 identifies a disabled sample; the scan stops once every enabled sample has an
            // end.
            if ((evalTemp1Found || evalTemp1 == -999) && (evalTemp2Found || evalTemp2 == -999) && (evalTemp3Found || evalTemp3 == -999))
            {
               break;
            }
         }

         // ApplyLimits receives the sample's temperature column, the shared lower bound minTemp
         // and that sample's own upper bound. The ends are combined only later, when the overlap
         // is computed.
         if (procedure.UseSampleA)
         {
            normalized.ApplyLimits(indA, minTemp, evalTemp1);
         }

         if (procedure.UseSampleB)
         {
            normalized.ApplyLimits(indB, minTemp, evalTemp2);
         }

         if (procedure.UseSampleC)
         {
            normalized.ApplyLimits(indC, minTemp, evalTemp3);
         }

         // Smoothing runs after the limits, so the window is computed from the row count left at
         // that point.
         if (procedure.UseSampleA)
         {
            normalized.FFTSmooth(indCp, this.smoothingWindow(normalized.RowCount));
         }

         if (procedure.UseSampleB)
         {
            normalized.FFTSmooth(indCpB, this.smoothingWindow(normalized.RowCount));
         }

         if (procedure.UseSampleC)
         {
            normalized.FFTSmooth(indCpC, this.smoothingWindow(normalized.RowCount));
         }

         // In the pass below, each samStartTemp* ends as the largest and each samEndTemp* as the
         // smallest temperature of its sample; the reference pair is tracked the same way.
         double samStartTemp = double.NegativeInfinity;
         double samEndTemp = double.PositiveInfinity;

         double samStartTempB = double.NegativeInfinity;
         double samEndTempB = double.PositiveInfinity;

         double samStartTempC = double.NegativeInfinity;
         double samEndTempC = double.PositiveInfinity;

         double refSamStartTemp = double.NegativeInfinity;
         double refSamEndTemp = double.PositiveInfinity;

         for (int j = 0; j < normalized.RowCount; j++)
         {
            if (procedure.UseSampleA)
            {
               double val = normalized[j, indA];
               // The placeholder column receives the standard's Cp at this row's sample
               // temperature. This lets the standard Cp be interpolated against the same
               // temperature axis as the measured Cp.
               normalized[j, colNormCpA] = cpStd.Cp(val);

               if (val > samStartTemp)
               {
                  samStartTemp = val;
               }

               if (val < samEndTemp)
               {
                  samEndTemp = val;
               }
            }
            else
            {
               // A disabled sample gets -∞ and +∞ here, so it never affects the Math.Max/Math.Min
               // overlap below.
               samEndTemp = double.NegativeInfinity;
               samStartTemp = double.PositiveInfinity;
            }

            if (procedure.UseSampleB)
            {
               double valB = normalized[j, indB];
               normalized[j, colNormCpB] = cpStd.Cp(valB);

               if (valB > samStartTempB)
               {
                  samStartTempB = valB;
               }

               if (valB < samEndTempB)
               {
                  samEndTempB = valB;
               }
            }
            else
            {
               samEndTempB = double.NegativeInfinity;
               samStartTempB = double.PositiveInfinity;
            }

            if (procedure.UseSampleC)
            {
               double valC = normalized[j, indC];
               normalized[j, colNormCpC] = cpStd.Cp(valC);
               if (valC > samStartTempC)
               {
                  samStartTempC = valC;
               }

               if (valC < samEndTempC)
               {
                  samEndTempC = valC;
               }
            }
            else
            {
               samEndTempC = double.NegativeInfinity;
               samStartTempC = double.PositiveInfinity;
            }

            // Reference temperature extremes are collected over the same rows as the samples.
            double valRef = normalized[j, requiredSignals.IndexOf(MultiSampleVariableConstants.IdMSReferenceTemperatureCommon)];
            if (valRef > refSamStartTemp)
            {
               refSamStartTemp = valRef;
            }

            if (valRef < refSamEndTemp)
            {
               refSamEndTemp = valRef;
            }
         }

         // The shared range runs from the largest of the samples' minimum temperatures to the
         // smallest of their maximums. For example, A spanning 36.0–288.0 and B spanning
         // 35.6–289.5 give 36.0 to 288.0.
         double startTemp = Math.Max(samEndTemp, Math.Max(samEndTempB, samEndTempC));
         double endingTemp = Math.Min(samStartTemp, Math.Min(samStartTempB, samStartTempC));

         var calResults = new List<IResultsFile>();

         // An infinite start means no enabled sample contributed a row, for example when no sample
         // is enabled or an enabled sample has no rows left.
         if (double.IsInfinity(startTemp))
         {
            Utils.MainAppNotify.NotifyDialog(NotificationLevel.Severe,
               (ushort)10818,
               ThermalResources.Properties.Resources.HeatCapCal_DataRangeFailedNoStartTemp, null, false, false);
            this.LastResult = ThermalCommon.Calibration.AutoCalResult.fail_InvalidTemperatureRange;
            return calResults;
         }

         // Same check for the end of the range, with its own failure message.
         if (double.IsInfinity(endingTemp))
         {
            Utils.MainAppNotify.NotifyDialog(NotificationLevel.Severe,
               (ushort)10818,
               ThermalResources.Properties.Resources.HeatCapCal_DataRangeFailedNoEndTemp, null, false, false);
            this.LastResult = ThermalCommon.Calibration.AutoCalResult.fail_InvalidTemperatureRange;
            return calResults;
         }

         // Build a calibration file
         ResultsFileMercuryDscMultiSampleCalAnalysis cal = new ResultsFileMercuryDscMultiSampleCalAnalysis();
         // The calibration file is the only entry in the returned list, matching baseFileIndex 0.
         calResults.Add(cal);

         // RampType is set from mDSCFlag right after the zone is added.
         IResultsZone zone1 = cal.AddZone(ProcedureType.ReversingHeatCapacity, false, false, false, false);
         zone1.RampType = mDSCFlag ? (short)ProcedureType.ReversingHeatCapacity : (short)ProcedureType.HeatCapacity;
         zone1.Name = ThermalResources.Properties.Resources.HeatCapCalTransformation_Transform_Calibration;
         ResultsMatrix m = zone1.Matrix;
         // Output columns are Temperature, then each enabled sample's calibration factor and
         // smoothed measured Cp, then standard Cp and the reference temperature.
         m.AddVariable(VariableConstants.Temperature);

         if (procedure.UseSampleA)
         {
            m.AddVariable(MultiSampleVariableConstants.HeatCapacityCalFactorA);
            m.AddVariable(mDSCFlag ? MercuryMDSCVariableConstants.NormalizedRevHeatCapacityAUncal : MultiSampleVariableConstants.NormalizedDirectHeatCapacityAUncal);
         }

         if (procedure.UseSampleB)
         {
            m.AddVariable(MultiSampleVariableConstants.HeatCapacityCalFactorB);
            m.AddVariable(mDSCFlag ? MercuryMDSCVariableConstants.NormalizedRevHeatCapacityBUncal : MultiSampleVariableConstants.NormalizedDirectHeatCapacityBUncal);
         }

         if (procedure.UseSampleC)
         {
            m.AddVariable(MultiSampleVariableConstants.HeatCapacityCalFactorC);
            m.AddVariable(mDSCFlag ? MercuryMDSCVariableConstants.NormalizedRevHeatCapacityCUncal : MultiSampleVariableConstants.NormalizedDirectHeatCapacityCUncal);
         }

         m.AddVariable(ThermalVariableConstants.NormalizedHeatCapStd);
         m.AddVariable(MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);

         // Allocates the PtCount rows that the loop below fills.
         m.AddPoint(PtCount);

         // The grid runs from startTemp to one step short of endingTemp: 36 to 286 gives a step of
         // 0.5 and points 36.0 through 285.5. The reference temperature steps the same way across
         // its own min-to-max span.
         double deltaA = (endingTemp - startTemp) / PtCount;
         double ref_deltaA = (refSamStartTemp - refSamEndTemp) / PtCount;

         for (int j = 0; j < PtCount; j++)
         {
            double tempA = startTemp + (j * deltaA);
            double ref_tempA = refSamEndTemp + (j * ref_deltaA);
            m.SetValue(m.GetVariableIndex(VariableConstants.Temperature), j, tempA, FromExperiment.False);
            m.SetValue(m.GetVariableIndex(MultiSampleVariableConstants.IdMSReferenceTemperatureCommon), j, ref_tempA, FromExperiment.False);
            // Standard Cp for this column is evaluated at the reference temperature, not at the
            // sample temperature.
            m.SetValue(ThermalVariableConstants.NormalizedHeatCapStd, j, cpStd.Cp(ref_tempA), FromExperiment.False);

            if (procedure.UseSampleA)
            {
               // Both columns are interpolated by A's temperature at the grid temperature. The
               // calibration factor is standard Cp over smoothed measured Cp, so 1.50 / 1.20 =
               // 1.25, and the smoothed measured Cp is stored next to it.
               double tempNormCpFiltTempA = normalized.LinearInterpolate(indA, indCp, tempA, true);
               double normCpA = normalized.LinearInterpolate(indA, colNormCpA, tempA, true) / tempNormCpFiltTempA;
               m.SetValue(MultiSampleVariableConstants.HeatCapacityCalFactorA, j, normCpA, FromExperiment.False);
               m.SetValue(mDSCFlag ? MercuryMDSCVariableConstants.NormalizedRevHeatCapacityAUncal : MultiSampleVariableConstants.NormalizedDirectHeatCapacityAUncal, j, tempNormCpFiltTempA, FromExperiment.False);
            }

            if (procedure.UseSampleB)
            {
               // Same as sample A, using B's temperature column on the shared grid.
               double tempFiltB = normalized.LinearInterpolate(indB, indCpB, tempA, true);
               double normCpB = normalized.LinearInterpolate(indB, colNormCpB, tempA, true) / tempFiltB;
               m.SetValue(MultiSampleVariableConstants.HeatCapacityCalFactorB, j, normCpB, FromExperiment.False);
               m.SetValue(mDSCFlag ? MercuryMDSCVariableConstants.NormalizedRevHeatCapacityBUncal : MultiSampleVariableConstants.NormalizedDirectHeatCapacityBUncal, j, tempFiltB, FromExperiment.False);
            }

            if (procedure.UseSampleC)
            {
               // Same as sample A, using C's temperature column on the shared grid.
               double tempFiltC = normalized.LinearInterpolate(indC, indCpC, tempA, true);
               double normCpC = normalized.LinearInterpolate(indC, colNormCpC, tempA, true) / tempFiltC;
               m.SetValue(MultiSampleVariableConstants.HeatCapacityCalFactorC, j, normCpC, FromExperiment.False);
               m.SetValue(mDSCFlag ? MercuryMDSCVariableConstants.NormalizedRevHeatCapacityCUncal : MultiSampleVariableConstants.NormalizedDirectHeatCapacityCUncal, j, tempFiltC, FromExperiment.False);
            }

         }

         // When the sample is an X3Sample, its three sizes are also written to the first zone's
         // scalars.
         var x3Sample = ((IHasSample)results[0]).Sample as InstrumentTriosMercuryDSC.X3Sample;
         if (x3Sample != null)
         {
            cal[0].ScalarPool.MainBucket[ScalarIds.ThermalSampleSize].SetValue(x3Sample.SampleSize);
            cal[0].ScalarPool.MainBucket[ThermalScalarIds.ThermalSampleBSize].SetValue(x3Sample.SampleBSize);
            cal[0].ScalarPool.MainBucket[ThermalScalarIds.ThermalSampleCSize].SetValue(x3Sample.SampleCSize);
         }

         ScalarBucket pool = results[0].ScalarPool.MainBucket;
         
         // Set the analysis meta data
         string expId = "";

         // Calibration GUIDs recorded in the input file are read here; empty strings are replaced
         // by Guid.Empty's string form.
         string tzGuid = pool[ThermalScalarIds.TZereoCalId].GetString();
         string calGUID = cal.Id.ToString("D");
         string tempGuid = pool[ThermalScalarIds.TempCalId].GetString();
         string kCellGuid = pool[ThermalScalarIds.KCellCalId].GetString();
         if (tempGuid == String.Empty)
            tempGuid = Guid.Empty.ToString();
         if (tzGuid == String.Empty)
            tzGuid = Guid.Empty.ToString();
         if (kCellGuid == String.Empty)
            kCellGuid = Guid.Empty.ToString();

         // Add the additional scalars
         ScalarBucket dest = cal.ScalarPool.MainBucket;
         // The lower limit is minTemp from the forward pass and the upper limit is the ramp's
         // final temperature, not the overlap bounds used for the grid.
         dest[ThermalScalarIds.LowerTempLimit].SetNumericValue(minTemp);
         dest[ThermalScalarIds.UpperTempLimit].SetNumericValue(endTemp);

         String tzeroGuid = GetTzeroGuidFromFile(file);
         String t1Guid = GetT1GuidFromFile(file);
         // The TZero id written out depends on the heat flow type: Hf2 uses the T1 GUID, and any
         // other type uses the GUID from GetTzeroGuidFromFile.
         String hfGuid = (GetHeatFlowFromFile(file) == MercuryHeatFlowType.Hf2) ? t1Guid : tzeroGuid;

         dest[ThermalScalarIds.TZereoCalId].SetValue(hfGuid);
         dest[ThermalScalarIds.ExperimentId].SetValue(expId);
         dest[ThermalScalarIds.CalibrationId].SetValue(calGUID);
         dest[ThermalScalarIds.TempCalId].SetValue(tempGuid);
         dest[ThermalScalarIds.KCellCalId].SetValue(kCellGuid);
         dest[ThermalScalarIds.HeatCapRefFile].SetValue(fileName);
         dest[ScalarIds.Material].SetValue(materialName);
         dest[ScalarIds.ThermalSampleSize].SetValue(sampleSize);
         dest[ThermalScalarIds.ThermalSampleBSize].SetValue(sampleBsize);
         dest[ThermalScalarIds.ThermalSampleCSize].SetValue(sampleCsize);
         // Sample-use flags are written only when UseSampleA is not already present, so existing
         // flags are kept.
         if(!dest.Contains(ThermalScalarIds.UseSampleA))
         {
            dest[ThermalScalarIds.UseSampleA].SetValue(((IDscProcedure)file.TestObject.Procedure).UseSampleA);
            dest[ThermalScalarIds.UseSampleB].SetValue(((IDscProcedure)file.TestObject.Procedure).UseSampleB);
            dest[ThermalScalarIds.UseSampleC].SetValue(((IDscProcedure)file.TestObject.Procedure).UseSampleC);
         }
         
         // Set the preamble and signals
         SetAnalysisScalarsAndMeta(results, cal);

         // Set the experiment summaries
         var instrument = results[0].Doc.Instrument as TriosMercuryCommonInstrument;
         // Summaries are added only when the document's instrument is a
         // TriosMercuryCommonInstrument. The boolean from SetAnalysisSummarries does not change
         // the returned list.
         if (instrument != null)
         {
            SetAnalysisSummarries(cal, instrument);
         }

         return calResults;
      }


      /// <summary>
      /// Gets the TZero calibration GUID stored in the data file
      /// </summary>
      /// <param name="file">The file.</param>
      /// <returns></returns>
      [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
      protected override String GetTzeroGuidFromFile(InstrumentTriosMercuryDSC.ResultsFileMercuryDSC file)
      {
         // A null file, a missing record or a decode error each give Guid.Empty's string, so the
         // caller always gets a string back.
         if (file == null)
         {
            return Guid.Empty.ToString();
         }

         // Only MercuryGetRecord entries are considered; the first with Substatus 0x1000017
         // supplies the TZero response.
         var records = ((ResultsFileMercury)file).Records.OfType<MercuryGetRecord>().Select(item => item).ToList();
         var tZeroCal = new DSCCmdGetMultiTZeroResponse();

         MercuryGetRecord cmdResponse = records.FirstOrDefault((x) => x.Substatus == 0x1000017);
         if (cmdResponse == null)
         {
            return Guid.Empty.ToString();
         }

         Exception ex;
         // The first four bytes of the record data are skipped and the rest is decoded with the
         // file's protocol version. A decode error comes back through ex.
         InstrumentItemBase.FromBinary(tZeroCal, cmdResponse.Data.GetRange(4, cmdResponse.Data.Count() - 4), ((ResultsFileMercury)file).InstrumentProtocolVersion, out ex);
         if (ex != null)
         {
            return Guid.Empty.ToString();
         }

         return tZeroCal.GUID.ToString();
      }


      #endregion

      #region Interface ICalculationResultsDescriptor

      /// <summary>
      /// Gets the results doc default views for this type of results doc.
      /// </summary>
      /// <value>
      /// The default results doc views for the analysis.
      /// </value>
      public override ResultsDocDefaultViews DefaultViews
      {
         get
         {
            // Adds the DirectCpAnalysis view on top of the default views.
            return new ResultsDocDefaultViews(false,
               ResultsDocDefaultViewType.Undefined) // Don't show raw data by default
            {
               AdditionalViews = { AppViewType.DirectCpAnalysis }
            };
         }
      }

      #endregion

      private double smoothingWindow(int npts)
      {
         // Window width for FFTSmooth is smoothFactor times the row count, so 750 rows give 30.
         return smoothFactor * npts;
      }
   }
}
