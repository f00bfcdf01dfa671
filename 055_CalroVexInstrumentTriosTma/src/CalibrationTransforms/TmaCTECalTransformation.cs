/*
 * Turns a set of TMA CTE calibration runs into one calibration analysis file. CanTransform checks
 * that every input is a TMA file whose test type is a CTE or MTMA CTE calibration, and that the
 * first file has a ramp holding enough points. Transform then reads the run type from the first
 * file and stores it in mTMAFlag, which the zone copy and the summary creation later read. For
 * each input file, Transform copies the ramp zone into the output and builds an analysis row. The
 * analysis helper measures the CTE and derives the constant for that row. The rows are stored in
 * the output metadata, and instrument summaries are attached when the instrument allows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentTriosTma.CalibrationSummaryTma;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosTma.CalibrationTransforms
{
    /// <summary>
    /// This transformation handles the generation of CTE Calibration Analysis summary
    /// </summary>
    public class TmaCTECalTransformation : TmaBaseTransformation
    {
        private double _stopTemperature;
        private double _startTemperature;
        /// <summary>
        /// Starts false and is set only by Transform, from the first file's test type.
        /// AddZoneToOutputFile and SetAnalysisSummarries read it, so they reflect the most recent
        /// Transform call.
        /// </summary>
        private bool mTMAFlag;

        #region Public Properties

        /// <summary>
        /// The complete name for this transformation
        /// </summary>
        [Localizable(false)]
        public override string Type => @"CTECalSetTransformation";

        /// <summary>
        /// The file name modifier comes after the filename to indicate this file is an Temp Cal Set summary
        /// </summary>
        public override string FileNameModifier => Resources.FileNameModifierCTECalSet;

        /// <summary>
        /// A Friendly user name for the transformation that will be added to the meta data of an transformed file
        /// </summary>
        public override string TransformationName => Resources.CTECalibration;

        #endregion

        #region "Methods"

        #region Helper Methods

        #region CanTransform Helpers

        /// <summary>
        /// Signals of a standard CTE run: time, temperature, the length and dL/Lo channels, and the
        /// uncalibrated normalized dimension change.
        /// </summary>
        internal static readonly List<Guid> RequiredSignalsStd = new List<Guid>
        {
            VariableConstants.ExperimentTimeSeconds,
            VariableConstants.Temperature,
            ThermalVariableConstants.IdFepDeltaLengthAvg_um_without_CTE,
            ThermalVariableConstants.IdFepDeltaLOverLo,
            ThermalVariableConstants.NormalizedDimensionChangeUncalibrated
        };

        /// <summary>
        /// Signals of an MTMA run, which add modulated temperature and modulated dimension change
        /// to the calibrated dimension change and the reversing uncalibrated signal.
        /// </summary>
        internal static readonly List<Guid> RequiredSignalsMTMA = new List<Guid>
        {
            VariableConstants.ExperimentTimeSeconds,
            VariableConstants.Temperature,
            ThermalVariableConstants.NormalizedDimensionChange,
            ThermalVariableConstants.IdDimensionChange_um,
            ThermalVariableConstants.IdModulatedTemperature,
            ThermalVariableConstants.IdModulatedDimensionChange_um,
            ThermalVariableConstants.IdFepDeltaLOverLo,
            ThermalVariableConstants.NormalizedReversingModulatedDimensionChangeUncalibrated
        };

        /// <summary>
        ///     This method checks if this specific transformation will work on given results file
        /// </summary>
        /// <param name="results">Results files fomatted in a DataManger friendly format</param>
        /// <returns>Boolean indicating if transformation will succeed</returns>
        public override bool CanTransform(List<IResultsFile> results)
        {
            // Reset first so that each failed check below overwrites it with its own reason;
            // Success survives only when true is returned.
            LastResult = AutoCalResult.Success;

            // When the base check fails, LastResult keeps whatever that check left.
            if (base.CanTransform(results) == false)
            {
                return false;
            }


            if (results.Count == 0)
            {
                LastResult = AutoCalResult.NoFilesToAnalyze;
                return false;
            }

            // Check File Constraints
            IResultsFile firstFile = results[0];
            // Each file must be a TMA results file with a preamble whose test type is CTE or MTMA
            // CTE. A list mixing the two types passes this check, but Transform takes the run type
            // from the first file alone.
            foreach (IResultsFile inputFile in results)
            {
                if ((inputFile is ResultsFileMercuryTMA file == false) ||
                    (file.ProcedurePreamble == null) ||
                    ((file.ProcedurePreamble.Test_TestType != MercuryProcedureType.CalibrationCTE) &&
                     (file.ProcedurePreamble.Test_TestType != MercuryProcedureType.CalibrationMTMACTE)))
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 10000,
                            "Cannot transform CTE: Incorrect or null Test type");
                    }

                    LastResult = AutoCalResult.WrongTestType;
                    return false;
                }
            }

            // Binds the first file for the ramp and data checks below; only its procedure and
            // zones are inspected.
            if (!(results[0] is ResultsFileMercuryTMA resultsFile))
            {
                MainAppNotify.NotifyNoDialogDebug("TMA File reference is null in CanTransform for CTE Cal");
                LastResult = AutoCalResult.OperationFailed;
                return false;
            }

            // The procedure must contain at least one ramp segment.
            if (resultsFile != null && resultsFile.TestObject.Procedure.Segments.Any(x => x.Type == SegmentType.Ramp) == false)
            {
                if (CanTransformLoggingEnabled)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, No ramp in the data file");
                }

                LastResult = AutoCalResult.MultipleRampsFound;

                return false;
            }

            // Check File Data for specific calibration
            foreach (IResultsZone zone in resultsFile)
            {
                // Only zones tagged with the RampData segment id are checked, and each must pass
                // HasCalData with a 200-point minimum. For example, a ramp zone of 150 points
                // rejects the whole list; untagged zones are skipped.
                if ((zone.ScalarPool.MainBucket.Contains(ThermalScalarIds.SegmentId) &&
                     (zone.ScalarPool.MainBucket[ThermalScalarIds.SegmentId].GetUInt() == (uint)SegmentStateId.RampData))
                    && HasCalData(resultsFile, resultsFile.IndexOf(zone.Id), 200) == false)

                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Selected Files missing data in " +
                                                      "the ramp or ramp has less than 200 points");
                    LastResult = AutoCalResult.MultipleRampsFound;
                    return false;
                }
            }

            return true;
        }

        #endregion // Can Transform Helpers


        #region Transform Helpers

        /// <summary>
        /// This method handles the logic of performing the specific transformation the child has been designed to perform
        /// </summary>
        /// <param name="results">Simple files/Zone object that drivethe data manager workflow process</param>
        /// <param name="baseFileIndex">out variable indicating if the base input files is valid</param>
        /// <returns>List of files/zones that make up the transformed results</returns>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            // The single output file is always the base.
            baseFileIndex = 0;

            // Create output file
            ResultsFileMercuryTMA firstFile = results[0] as ResultsFileMercuryTMA;
            // Relies on CanTransform having accepted the list, so results[0] is a TMA file with a
            // preamble.
            MercuryProcedurePreamble preamble = firstFile.ProcedurePreamble;
            mTMAFlag = preamble.Test_TestType == MercuryProcedureType.CalibrationMTMACTE;
            // These signals shape only the copied output zone. The measurement itself reads the
            // input file's ramp zone, using NormalizedDimensionChange and the reversing signal for
            // MTMA, or the uncalibrated normalized dimension change otherwise.
            List<Guid> signals = new List<Guid>
             {
               VariableConstants.ExperimentTimeSeconds,
               VariableConstants.Temperature
             };
            if (mTMAFlag)
            {
                signals.Add(ThermalVariableConstants.NormalizedDimensionChange);
                signals.Add(ThermalVariableConstants.IdModulatedTemperature);
                signals.Add(ThermalVariableConstants.NormalizedReversingModulatedDimensionChangeUncalibrated);
            }
            else
            {
                signals.Add(ThermalVariableConstants.CalculatedDimensionChangeUncalibrated);
                signals.Add(ThermalVariableConstants.NormalizedDimensionChangeUncalibrated);
            }

            ResultsFileTmaCalAnalysis @out = new ResultsFileTmaCalAnalysis();

            List<CTECalAnalysis> calAnalysisRows = new List<CTECalAnalysis>();
            // Each input file yields one output zone and one analysis row, in input order. Its
            // standard must be a MercuryCTEStandard, or the cast throws.
            foreach (IResultsFile inputFile in results)
            {
                MercuryCTEStandard cteCalStandard = (MercuryCTEStandard)(inputFile as ResultsFileMercuryTMA).TestObject.Standard;
                AddZoneToOutputFile(inputFile, @out, signals);



#pragma warning disable CA1416 // Validate platform compatibility
                // The row type follows mTMAFlag. Guid.Parse throws if the procedureGUID metadata
                // is missing or malformed.
                CTECalAnalysis analysisRow = mTMAFlag
                  ? new MTMACTECalAnalysis(cteCalStandard, System.Guid.Parse(inputFile.Metadata["procedureGUID"]))
                  : new CTECalAnalysis(cteCalStandard, System.Guid.Parse(inputFile.Metadata["procedureGUID"]));
                // Order matters here: GenerateTmaCtePoint fills MeasuredCTE (and MeasuredMTMACte
                // for MTMA rows), and GenerateCteConstant divides using those values.
                TMACteAnalysisHelper.GenerateTmaCtePoint(analysisRow, GetRampZone(inputFile));
                TMACteAnalysisHelper.GenerateCteConstant(analysisRow);
                calAnalysisRows.Add(analysisRow);
            }
            // The rows travel with the output file under this metadata key.
            @out.MetadataEx["CTECalRows"] = calAnalysisRows;

            SetAnalysisScalarsAndMeta(results, @out);


            // Set summaries in result file
            if (results[0].Doc.Instrument is TriosMercuryCommonInstrument instrument)
            {
                SetAnalysisSummarries(@out, instrument);
            }
#pragma warning restore CA1416 // Validate platform compatibility

            return new List<IResultsFile> { @out };
        }

        private void AddZoneToOutputFile(IResultsFile inputFile,
          ResultsFileTmaCalAnalysis outputFile, List<Guid> signalsToCopy)
        {
            // Copies every point of the input ramp matrix, limited to the listed signals, keeping
            // each point's index.
            IResultsZone inputZone = GetRampZone(inputFile);
            IResultsZone outputZone = outputFile.AddZone(ProcedureType.DynamicTest);
            outputZone.RampType = mTMAFlag
              ? 31
              : 32;
            foreach (Guid guid in signalsToCopy)
            {
                outputZone.Matrix.AddVariable(guid);
            }

            ResultsMatrix inputMatrix = inputZone.Matrix;
            for (int outputPointIndex = 0; outputPointIndex < inputMatrix.PointCount; outputPointIndex++)
            {
                outputZone.Matrix.AddPoint();
                outputZone.Matrix.CopyPointFrom(inputMatrix, outputPointIndex, outputPointIndex, signalsToCopy);
            }
            outputZone.RampType = 31;
            // The zone gets the same procedure GUID the matching analysis row was built with, and
            // the input file's name.
            outputZone.ProcedureStepId = System.Guid.Parse(inputFile.Metadata["procedureGUID"]);
            outputZone.Name = inputFile.Name;
        }

        #endregion  // TransformHelpers


        /// <summary>
        ///     Method to return the default views for a Calibration Analysis
        /// </summary>
        /// <returns>a structure of type ResultsDocDefaultViews containing the default views to show</returns>
        public override ResultsDocDefaultViews DefaultViews => new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.NoViews)
        { AdditionalViews = { AppViewType.MercuryCTECalibrationGraph } };

        /// <summary>
        /// Create the calibration summaries for the file
        /// </summary>
        /// <param name="file"></param>
        /// <param name="instrument"></param>
        /// <returns></returns>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            // The instrument builds an MTMA CTE or a plain CTE summary depending on mTMAFlag. A
            // null result leaves AnalysisSummaries untouched and returns false.
            ICalibrationSummaryBase tempCalSummary = instrument.CreateSpecificCalSummary(mTMAFlag ? CalibrationTypes.MTMACte : CalibrationTypes.Cte, file);
            if (tempCalSummary == null)
            {
                return false;
            }

            // Replaces any existing summaries with this single one.
            file.AnalysisSummaries = new List<ICalibrationSummaryBase>() {tempCalSummary};
            return true;
        }

        #endregion

        #endregion
    }
}
