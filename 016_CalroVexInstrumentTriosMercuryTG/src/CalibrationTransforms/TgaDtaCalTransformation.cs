/*
 * Builds a DTA calibration table from one TGA DTA calibration run. CanTransform checks the
 * selection, and Transform runs those checks again before resampling the baseline onto a 5 °C
 * temperature grid. Transform also records the first and last valid temperatures in instance
 * fields, and SetAnalysisScalarsAndMeta reads them back, so the scalars are only right when called
 * from Transform after those fields are set. When the document's instrument is a
 * TriosMercuryCommonInstrument, Transform finally attaches that instrument's DTA summary to the
 * new analysis file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercuryTGA.CalibrationTransforms
{
    /// <summary>
    /// TGA DTA signal calibration: turns one DTA calibration run into a table of DTA baseline
    /// against temperature. The single zone of the analysis file holds <see cref="XVariableGuid"/>
    /// (temperature) and <see cref="YVariableGuid"/> (baseline), which TgaCalData reads back into
    /// the instrument's DTA table.
    /// </summary>
    public class TgaDtaCalTransformation : TgaBaseTransformation
    {
        /// <summary>
        /// Temperature column of the DTA table.
        /// </summary>
        public static readonly Guid XVariableGuid = ThermalVariableConstants.SampleTemperatureUncorrected;

        /// <summary>
        /// Baseline (DTA signal) column of the DTA table.
        /// </summary>
        public static readonly Guid YVariableGuid = ThermalVariableConstants.Dta_C;

        /// <summary>
        /// Grid step in °C between the points of the output table.
        /// </summary>
        private const double _temperatureIncrementC = 5.0;

        /// <summary>
        /// Set by Transform and written out as the lower and upper temperature limit scalars; both
        /// stay 0 until Transform has run.
        /// </summary>
        private double _startTemperature;
        private double _stopTemperature;

        public override string FileNameModifier
        {
            get { return Resources.FileNameModifierDtaCalSet; }
        }

        [Localizable(false)]
        public override string Type
        {
            get { return "TgaDtaCalTransformation"; }
        }

        public override string TransformationName
        {
            get { return Resources.DTASignalAnalysis; }
        }

        /// <summary>
        /// Valid for one TGA DTA calibration run with a single step holding the temperature and DTA
        /// signals.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            // Cleared first so that a failure code from an earlier call does not outlive a
            // selection that now passes.
            LastResult = AutoCalResult.Success;

            // The base rejects any selection holding a file that is not a TGA result, and sets its
            // own LastResult.
            if (!base.CanTransform(results))
            {
                return false;
            }

            // Exactly one run is accepted; an empty list also ends here.
            if (results.Count != 1)
            {
                LastResult = AutoCalResult.MoreThanOneFileSelected;
                return false;
            }

            var file = results[0] as ResultsFileMercury;
            // The file must carry a test object whose type is one of the three DTA calibration
            // procedure types.
            if (file == null || file.TestObject == null ||
                (file.TestObject.TestType != MercuryProcedureType.MercuryDTACalibrationProcedure &&
                 file.TestObject.TestType != MercuryProcedureType.Standard_TGADTACalibration &&
                 file.TestObject.TestType != MercuryProcedureType.CalibrationTgaDta))
            {
                if (CanTransformLoggingEnabled)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Test type is not a DTA calibration");
                }
                LastResult = AutoCalResult.InvalidCalibration;
                return false;
            }

            // The run must have exactly one step, and that step must hold both the temperature and
            // the DTA signal.
            if (file.Count != 1 || !file[0].Matrix.ContainsVariables(new List<Guid> { XVariableGuid, YVariableGuid }))
            {
                if (CanTransformLoggingEnabled)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, DTA signal or temperature missing");
                }
                LastResult = AutoCalResult.MissingSignal;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resamples the DTA signal against temperature onto a 5 °C grid between the first and last
        /// valid temperatures of the run.
        /// </summary>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;
            // The same checks as the UI runs, so a call on an invalid selection returns null with
            // baseFileIndex 0.
            if (!CanTransform(results))
            {
                return null;
            }

            var analysisFile = new ResultsFileMercuryTgaCalAnalysis();
            var requiredSignals = new List<Guid> { XVariableGuid, YVariableGuid };
            ResultsMatrix source = results[0][0].Matrix;
            double[] tValues = source.GetDoubles(XVariableGuid, 0, source.PointCount, true);
            // The grid spans the first to the last valid, defined and not hidden temperature of
            // the run, not simply its first and last points.
            _startTemperature = tValues[source.GetFirstValidDefinedAndNotHiddenIndex(XVariableGuid)];
            _stopTemperature = tValues[source.GetLastValidDefinedAndNotHiddenIndex(XVariableGuid)];

            TAMatrix matrix = new TAMatrix(source, requiredSignals, false);
            // Truncation puts the last grid point at or below the stop temperature: for a start of
            // 30.2 and a stop of 598.7, 568.5 / 5 = 113.7 becomes 113, giving 114 points from 30.2
            // up to 595.2.
            int newPointCount = ((int)((_stopTemperature - _startTemperature) / _temperatureIncrementC)) + 1;

            IResultsZone zone = analysisFile.AddZone(ProcedureType.Ramp);
            ResultsMatrix newMatrix = zone.Matrix;
            newMatrix.AddVariable(XVariableGuid);
            newMatrix.AddVariable(YVariableGuid);
            newMatrix.AddPoint(newPointCount);

            for (int i = 0; i < newPointCount; i++)
            {
                double temperature = _startTemperature + (_temperatureIncrementC * i);
                newMatrix.SetValue(XVariableGuid, i, temperature);
                // Each baseline value is interpolated linearly at the grid temperature, from
                // columns 0 and 1 of the matrix built from requiredSignals.
                newMatrix.SetValue(YVariableGuid, i, matrix.LinearInterpolate(0, 1, temperature, false));
            }
            zone.Name = Resources.DTASignalAnalysis;

            // Must follow the lines that set the start and stop fields, because the override reads
            // them as the temperature limits.
            SetAnalysisScalarsAndMeta(results, analysisFile);

            // The summary is attached only when the instrument is a TriosMercuryCommonInstrument;
            // otherwise the file is returned without one.
            var instrument = results[0].Doc.Instrument as TriosMercuryCommonInstrument;
            if (instrument != null)
            {
                SetAnalysisSummarries(analysisFile, instrument);
            }

            return new List<IResultsFile> { analysisFile };
        }

        public override ResultsDocDefaultViews DefaultViews
        {
            get { return new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.ThermalGeneric); }
        }

        /// <summary>
        /// Returns false and leaves existing summaries untouched when the instrument produces no
        /// DTA summary.
        /// </summary>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            // A null summary leaves the file's existing AnalysisSummaries as they were.
            var summary = instrument.CreateSpecificCalSummary(CalibrationTypes.TGADTA, file);
            if (summary == null)
            {
                return false;
            }

            // Any earlier summaries are replaced by a list holding just this DTA summary.
            file.AnalysisSummaries = new List<CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase> { summary };
            return true;
        }

        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);
            ScalarBucket fileBucket = analysisFile.ScalarPool.MainBucket;
            // These limits come from the fields Transform sets, so they describe the last run
            // passed through Transform.
            fileBucket[ThermalScalarIds.LowerTempLimit].SetNumericValue(_startTemperature);
            fileBucket[ThermalScalarIds.UpperTempLimit].SetNumericValue(_stopTemperature);
        }
    }
}
