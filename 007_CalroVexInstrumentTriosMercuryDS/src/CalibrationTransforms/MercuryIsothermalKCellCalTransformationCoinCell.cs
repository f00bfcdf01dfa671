using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentTriosMercuryDSCCoinCell.CalibrationTransforms
{
    /// <summary>
    /// Analysis transformation for Mercury DSC Coin Cell Isothermal K Cell calibration.
    /// Combines the input calibration files into a single analysis file holding one zone
    /// per input file, ordered by hold temperature, and attaches the calibration summary.
    /// </summary>
    public class MercuryIsothermalKCellCalTransformationCoinCell : ResultsTransformation
    {
        private readonly IsothermalKCellAnalysisHelper _analysisHelper = new IsothermalKCellAnalysisHelper();

        private const int ExpectedPulseCount = 1;
        private const string ZoneNameFormat = "{0} C - {1}";
        private const string FileNameFormat = "IsothermalKCell_{0}_{1}.trios";
        private const string DateFormat = "D2";
        private const string UnknownSerial = "Unknown";
        private const string FileNameModifierValue = "-isokcell";
        private const string InputFilesTestsStreamKey = "InputFilesTestsStream";

        [Localizable(false)]
        public override string Type => MercuryDscTransformationTypesCoinCell.IsothermalKCellCoinCell;

        public override string FileNameModifier => FileNameModifierValue;

        public override string TransformationName => Resources.IsothermalCellConstant;

        /// <summary>
        /// Check that all files passed in are Isothermal K Cell calibration files
        /// 
        /// All input files should be of the same source type
        /// </summary>
        /// <param name="results"></param>
        /// <returns></returns>
        public override bool CanTransform(List<IResultsFile> results)
        {
            // A null or empty list cannot form an analysis file.
            if (results == null || results.Count == 0)
            {
                return false;
            }

            // check each file
            foreach (IResultsFile result in results)
            {
                // One file of another instrument type rejects the whole set; the transform only
                // runs when every input passes.
                if (result.InstrumentType != InstrumentGeneral.InstrumentType.MercuryDSCCoinCell)
                {
                    return false;
                }

                ResultsFileMercury mercuryFile = result as ResultsFileMercury;

                if (mercuryFile?.ProcedurePreamble == null)
                {
                    return false;
                }

                // first, check that this is actually a Isothermal K Cell calibration file
                if (mercuryFile.ProcedurePreamble.Test_TestType != MercuryProcedureType.CalibrationIsothermalKCell)
                {
                    return false;
                }

                // the test may be running
                if (result.Doc?.RunningState == RunningState.Running)
                {
                    return false;
                }

                // there needs to be at least one step
                if (result.Count == 0)
                {
                    return false;
                }

                // minimum number of points must be met for analysis
                int lastIndex = mercuryFile.Count - 1;
                // Only the last step is checked, since Transform reads just that step as the hold;
                // fewer than 10 points there rejects the whole set.
                if (mercuryFile[lastIndex].Matrix.PointCount < 10)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This override is not relevant since it operates on a complete set of inputs
        /// </summary>
        /// <param name="results"></param>
        /// <param name="stepIndices"></param>
        /// <returns></returns>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            // Per-file step selection is never offered; only the list overload can start this
            // transform.
            return false;
        }

        /// <summary>
        /// Transform multi-hold Isothermal K Cell files into a single analysis results file
        /// on the basis of the hold segment's temperature.
        /// </summary>
        /// <param name="results">Input results files</param>
        /// <param name="baseFileIndex">Output for the new file's index relative to the inputs</param>
        /// <returns>New list of one analysis results file</returns>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;

            ResultsFileMercuryDscCoinCellCalAnalysis newResult = new ResultsFileMercuryDscCoinCellCalAnalysis();

            // Sorting holds by hold temperature so the output is deterministic
            List<ResultsFileMercury> mercuryInputFiles = results.OfType<ResultsFileMercury>().ToList();

            // Sorting happens before zones are added, so zone order, zone index and the ZoneIndex
            // stored in each input analysis all follow ascending hold temperature; equal
            // temperatures keep no guaranteed order because List.Sort is not stable.
            mercuryInputFiles.Sort((x, y) => IsothermalKCellAnalysisHelper
                .GetHoldTemperature(x).CompareTo(IsothermalKCellAnalysisHelper.GetHoldTemperature(y)));

            // Columns copied into each analysis zone
            List<Guid> requiredVariables = new List<Guid>
            {
                VariableConstants.ExperimentTimeSeconds,
                VariableConstants.Temperature,
                ThermalVariableConstants.NormalizedHeatFlowT4PFilt,
                ThermalVariableConstants.NormalizedHeatFlowT4Filt,
                ThermalVariableConstants.NormalizedHeatFlowT1Filt,
                ThermalVariableConstants.Normalized_IdHeatFlowT4CoinCellFilt,
                ThermalVariableConstants.Normalized_IdHeatFlowT4CoinCell,
                ThermalVariableConstants.HeatFlowT4PFilt,
                ThermalVariableConstants.HeatFlowT4Filt,
                ThermalVariableConstants.HeatFlowT1Filt,
                ThermalVariableConstants.IdHeatFlowT4CoinCellFilt,
                ThermalVariableConstants.IdHeatFlowT4CoinCell,
                VariableConstants.HeatFlow,
                ThermalVariableConstants.SampleTCUncalib
            };

            // Build one analysis zone per input hold file
            List<IsothermalKCellInputAnalysis> inputAnalyses = new List<IsothermalKCellInputAnalysis>();

            foreach (ResultsFileMercury mercuryInputFile in mercuryInputFiles)
            {
                float holdTemperature = IsothermalKCellAnalysisHelper.GetHoldTemperature(mercuryInputFile);

                // The Hold step is the last zone in the file
                int holdIndex = mercuryInputFile.Count - 1;
                ResultsMatrix holdMatrix = mercuryInputFile[holdIndex].Matrix;

                Guid heatFlowVariable = IsothermalKCellAnalysisHelper
                    .SelectHeatFlowVariable(holdMatrix);

                IResultsZone newZone = newResult.AddZone(
                    InstrumentGeneral.ProcedureType.MercuryIsothermalDSCCoinCell,
                    false,
                    false,
                    false,
                    false);

                // The zone ramp type is set to the fixed value 28.
                newZone.RampType = 28;

                // Copy point data from the source hold zone
                foreach (Guid guid in requiredVariables)
                {
                    newZone.Matrix.AddVariable(guid);
                }

                for (int i = 0; i < holdMatrix.PointCount; i++)
                {
                    newZone.Matrix.AddPoint();
                    // Points are appended one at a time, so source index i and target index i stay
                    // equal and CopyPointFrom writes into the point just added.
                    newZone.Matrix.CopyPointFrom(holdMatrix, i, i, requiredVariables);
                }

                // Read procedureGUID from source file metadata to link analysis zone to procedure step
                newZone.ProcedureStepId = Guid.Parse(mercuryInputFile.Metadata["procedureGUID"]);

                List<PeakRegion> accumulatedTimeLimits = _analysisHelper.DetectAndRankPeaks(
                    mercuryInputFile, holdIndex, heatFlowVariable, ExpectedPulseCount);

                // Pulse count followed by the time limits of each pulse
                newZone.AddComment(string.Format("PULSE_COUNT,{0}", accumulatedTimeLimits.Count));
                for (int i = 0; i < accumulatedTimeLimits.Count; i++)
                {
                    // A single pulse is written under the key "ISO"; with two or more, keys become
                    // "ISO_0", "ISO_1" and so on, zero-based, while BuildInputAnalysis numbers
                    // pulses from 1.
                    string pulseKey = accumulatedTimeLimits.Count == 1 ? "ISO" : $"ISO_{i}";
                    newZone.AddComment(IsothermalKCellAnalysisHelper.FormatLimitComment(
                        pulseKey, accumulatedTimeLimits[i].LeftTimeLimit, accumulatedTimeLimits[i].RightTimeLimit));
                }

                // Hold temperature, heat flow variable and exotherm direction
                newZone.AddComment(string.Format("HOLDTEMP,{0}",
                    holdTemperature.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                newZone.AddComment(string.Format("HEATFLOW_VAR,{0}", heatFlowVariable));
                bool isExoDown = _analysisHelper.IsExothermDown(mercuryInputFile);
                newZone.AddComment(string.Format("EXO_DOWN,{0}", isExoDown));

                // Zone name encodes hold temperature and source file name
                newZone.Name = string.Format(ZoneNameFormat, holdTemperature.ToString("F0"), mercuryInputFile.Name);

                // Build per-zone input analysis summary data
                inputAnalyses.Add(BuildInputAnalysis(newResult.Count - 1, newZone, holdTemperature, heatFlowVariable, accumulatedTimeLimits));
            }

            // Scalar parameters + file naming
            SetAnalysisScalarsAndMeta(results, newResult);

            // Attach Isothermal K Cell calibration summary to the analysis file
            TriosMercuryCommonInstrument inst = results[0].Doc?.Instrument as TriosMercuryCommonInstrument;

            if (inst != null)
            {
                AttachCalSummary(newResult, inst, inputAnalyses);
            }

            return new List<IResultsFile> { newResult };
        }

        /// <summary>
        /// Create instrument-specific calibration summary data and attach it to the analysis file.
        /// Populates isothermal K cell-specific summary data and includes the per-zone input analysis
        /// data.
        /// </summary>
        private static void AttachCalSummary(
           ResultsFileMercuryCalAnalysis analysisFile,
           TriosMercuryCommonInstrument instrument,
           List<IsothermalKCellInputAnalysis> inputAnalyses)
        {
            // Use CalibrationTypes.IsothermalKCellCoinCell
            IsothermalKcellCalData calData = instrument.CreateSpecificCalSummary(
                CalibrationTypes.IsothermalKCellCoinCell, analysisFile) as IsothermalKcellCalData;

            // If the instrument returns no summary of this type, the file keeps whatever summaries
            // it had and nothing is added.
            if (calData == null)
            {
                return;
            }
            
            calData.InputAnalyses = inputAnalyses;

            // The list is created lazily so an existing summary list is appended to, not replaced.
            if (analysisFile.AnalysisSummaries == null)
            {
                analysisFile.AnalysisSummaries = new List<ICalibrationSummaryBase>();
            }

            analysisFile.AnalysisSummaries.Add(calData);
        }

        /// <summary>
        /// Build a zone-level input analysis summary from the converted zone and its pulse limits.
        /// The returned object is stored in <see cref="IsothermalKcellCalData.InputAnalyses"/>.
        /// At least one pulse entry is written; missing pulses get zero time limits.
        /// </summary>
        private static IsothermalKCellInputAnalysis BuildInputAnalysis(
            int zoneIndex,
            IResultsZone zone,
            double holdTemperature,
            Guid heatFlowVariable,
            List<PeakRegion> pulses)
        {
            IsothermalKCellInputAnalysis result = new IsothermalKCellInputAnalysis
            {
                ZoneIndex = zoneIndex,
                ResultFileProcedureGuid = zone.ProcedureStepId,
                HoldTemperature = holdTemperature,
                HeatFlowVariable = heatFlowVariable,
                PotentiostatFileName = string.Empty
            };

            // At least one pulse entry is always produced, so with null or empty detection results
            // the summary still holds pulse 1 with left and right limits of 0.
            int pulseCount = Math.Max(1, pulses?.Count ?? 0);

            for (int i = 0; i < pulseCount; i++)
            {
                double leftLimit = 0;
                double rightLimit = 0;

                if (pulses != null && i < pulses.Count)
                {
                    leftLimit = pulses[i].LeftTimeLimit;
                    rightLimit = pulses[i].RightTimeLimit;
                }

                result.Pulses.Add(new IsothermalKCellPulseInputAnalysis
                {
                    PulseIndex = i + 1,
                    LeftTimeLimit = leftLimit,
                    RightTimeLimit = rightLimit
                });
            }

            return result;
        }

        /// <summary>
        /// Set parameters at the instrument segment level for data views/export and persist
        /// test metadata.
        /// </summary>
        /// <param name="inputFiles">Input Isothermal K Cell cal ResultsFiles</param>
        /// <param name="analysisFile">Analysis results file to update</param>
        private void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFile analysisFile)
        {
            // Instrument scalars and the serial number come from the first input only, which is
            // the caller's order, not the temperature-sorted order.
            if (inputFiles.Count == 0)
            {
                return;
            }

            ResultsFileMercury mercuryInput = inputFiles[0] as ResultsFileMercury;

            if (mercuryInput == null)
            {
                return;
            }

            // Instrument parameters
            ScalarBucket outputBucket = analysisFile.ScalarPool.MainBucket;
            ScalarBucket sourceBucket = mercuryInput.ScalarPool.MainBucket;

            // Required scalars for downstream processing
            outputBucket[ThermalScalarIds.TransducerSerialNumber].SetValue(
                sourceBucket[ThermalScalarIds.TransducerSerialNumber].GetString());
            outputBucket[ThermalScalarIds.PanTypeId].SetValue(
                sourceBucket[ThermalScalarIds.PanTypeId].GetString());
            outputBucket[ThermalScalarIds.CoolerTypeId].SetValue(
                sourceBucket[ThermalScalarIds.CoolerTypeId].GetString());
            outputBucket[ThermalScalarIds.LidType].SetValue(
                sourceBucket[ThermalScalarIds.LidType].GetString());

            // Gas selection copied when present in source
            if (sourceBucket.Contains(ThermalScalarIds.GasSourceSelection))
            {
                outputBucket[ThermalScalarIds.GasSourceSelection].SetValue(
                    sourceBucket[ThermalScalarIds.GasSourceSelection].GetInt());
            }

            if (sourceBucket.Contains(ThermalScalarIds.GasType2Id))
            {
                outputBucket[ThermalScalarIds.GasType2Id].SetValue(
                    sourceBucket[ThermalScalarIds.GasType2Id].GetInt());
            }

            // Temperature range across all hold zones
            float minTemp = float.MaxValue;
            float maxTemp = float.MinValue;

            foreach (ResultsFileMercury file in inputFiles.OfType<ResultsFileMercury>())
            {
                float t = IsothermalKCellAnalysisHelper.GetHoldTemperature(file);

                if (t < minTemp)
                {
                    minTemp = t;
                }

                if (t > maxTemp)
                {
                    maxTemp = t;
                }
            }

            // minTemp is still float.MaxValue only when no Mercury file was seen, so both limits
            // fall back to 0 instead of MaxValue and MinValue.
            if (minTemp == float.MaxValue)
            {
                minTemp = 0;
                maxTemp = 0;
            }

            outputBucket[ThermalScalarIds.LowerTempLimit].SetNumericValue(minTemp);
            outputBucket[ThermalScalarIds.UpperTempLimit].SetNumericValue(maxTemp);

            // Make sure the input test stream entry exists
            IHasMetadata metadataOwner = analysisFile;

            // The entry is only created when absent, so an existing input stream is left as it is;
            // the casts assume MetadataEx is a Dictionary<string, object>.
            if (metadataOwner != null && !((Dictionary<string, object>)metadataOwner.MetadataEx).ContainsKey(InputFilesTestsStreamKey))
            {
                ((Dictionary<string, object>)metadataOwner.MetadataEx)[InputFilesTestsStreamKey] = new byte[0];
            }

            // Generate unique filename from current timestamp
            DateTime now = DateTime.Now;
            // Month, day, hour and minute are padded to two digits, e.g. 5 March 2024 09:07 gives
            // "20240305_0907"; files made in the same minute on the same instrument get the same
            // name.
            string dateString = string.Format(
                "{0}{1}{2}_{3}{4}",
                now.Year, now.Month.ToString(DateFormat), now.Day.ToString(DateFormat),
                now.Hour.ToString(DateFormat), now.Minute.ToString(DateFormat));

            string serialNumber = mercuryInput.InstrumentSerialNumber ?? UnknownSerial;
            string fileName = string.Format(FileNameFormat, serialNumber, dateString);

            // The "[override]" prefix is prepended to the generated name, e.g.
            // "[override]IsothermalKCell_Unknown_20240305_0907.trios" when the serial number is
            // null.
            analysisFile.FullFileName = "[override]" + fileName;
        }

        /// <summary>
        /// Defines the default views for this transformation.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                return new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.Table)
                {
                    // Add the Isothermal K Cell calibration report tab
                    AdditionalViews = { Utils.AppViewType.IsothermalKcell }
                };
            }
        }
    }
}
