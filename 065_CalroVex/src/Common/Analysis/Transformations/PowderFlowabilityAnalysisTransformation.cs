/*
 * Adds two summary zones to a single results file that holds powder flow energy steps, changing
 * that file in place. CanTransform accepts only a one-file list with a powder zone of the flow
 * energy summary ramp type. Transform runs the flow energy analysis through the active view only
 * when no analysis summary zone exists yet, then calls CreateSummaryZones. That method deletes any
 * earlier analysis summary zones and builds two empty zones through CreateTransformedZone. It adds
 * one row to one of them for each zone carrying flow energy, then appends both zones to the file.
 */
#region Using directives

using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Analysis.Properties;

#endregion

namespace CalroVex.Common.Analysis.Transformations
{
    public sealed class PowderFlowabilityAnalysisTransformation : ResultsTransformation
    {

        #region Properties

        public override string TransformationName
        {
            get { return ""; }
        }

        public override string FileNameModifier
        {
            get { return ""; }
        }

        public override string Type
        {
            get { return TypeString; }
        }

        /// <summary>
        /// A new instance is built on each read, so callers never share or mutate one object.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                var defaultViews = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.AllZonesSpreadsheetAndGraph);
                defaultViews.AddViewsForTransformationsWithNoNewDocument = true;
                return defaultViews;
            }
        }

        #endregion Properties
        #region Methods

        /// <summary>
        /// Only a list of exactly one file qualifies. The check is for a Powder procedure zone,
        /// while the summary zones this class creates use the Analysis procedure type.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            if (results.Count == 1)
            {
                var file = results[0];

                for (var i = 0; i < file.Count; i++)
                {
                    var zone = file[i];

                    if (zone.ProcedureType == ProcedureType.Powder && zone.RampType == (int)AnalysisRampType.PowderFlowEnergySummary)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Always false, so this transformation cannot be applied to a selection of steps.
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            // Expects the one-file list that CanTransform accepted; an empty list throws on
            // results[0]. The step list passed on is not read by the other overload.
            return Transform(results[0], new List<int>(), out baseFileIndex);
        }

        public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, out int baseFileIndex)
        {
            baseFileIndex = 0;

            // Once an analysis summary zone exists, the analysis is not rerun. Only the summary
            // zones are rebuilt from the per-zone data already present.
            if (!FileContainsPowderFlowabilityAnalysis(results))
            {
                IAnalyseableView view = (IAnalyseableView)results.Doc.ActivePhysicalView;
                view.ResetAxisVariablesToDefaults();
                view.ExecuteAnalysisOnApplicableZones(AnalysisModels.FlowEnergy);
            }

            CreateSummaryZones(results);

            // No new files are produced; the caller sees the change in the file it passed in, with
            // baseFileIndex left at 0.
            return null;
        }

        private bool FileContainsPowderFlowabilityAnalysis(IResultsFile results)
        {
            return results.GetZone(ProcedureType.Analysis, (int)AnalysisRampType.PowderFlowEnergySummary) != null;
        }

        private void CreateSummaryZones(IResultsFile results)
        {
            int i;
            // The index advances only when nothing is removed, because RemoveZone shifts later
            // zones down. For zones [A, S, S, B], both S zones are removed at slot 1 and B then
            // moves into slot 1.
            for (i = 0; i < results.Count; )
            {
                var zone = results[i];

                if (zone.ProcedureType == ProcedureType.Analysis && zone.RampType == (int)AnalysisRampType.PowderFlowEnergySummary)
                {
                    results.RemoveZone(i);
                }
                else
                {
                    i++;
                }
            }

            // Both zones share the same ramp type, so only their names tell the unconfined and
            // confined summaries apart.
            var unconfinedFlowSummaryZone = CreateTransformedZone(AnalysisRampType.PowderFlowEnergySummary,
                                                                  Resource2.PowderAnalysisUnconfinedFlowSummaryZoneName);

            var confinedFlowSummaryZone = CreateTransformedZone(AnalysisRampType.PowderFlowEnergySummary,
                                                                Resource2.PowderAnalysisConfinedFlowSummaryZoneName);

            // The count is taken while the new summary zones are not yet in the file, so they are
            // never scanned as sources.
            int zones = results.Count;
            for (i = 0; i < zones; i++)
            {
                var zone = results[i];

                var matrix = zone.Matrix;

                // Each zone with a flow energy column contributes exactly one row, to one of the
                // two summaries. A tie in gap goes to the unconfined one.
                if (matrix.ContainsVariable(AnalysisVariableConstants.PowderAnalysisFlowEnergy))
                {
                    int index = matrix.PointCount - 1;

                    //Check the gap at the first point of the step. If it is greater than the gap at the last point,
                    //the step goes to the confined summary.
                    ResultsMatrix summaryMatrix = matrix.GetDouble(VariableConstants.Gap, 0) > matrix.GetDouble(VariableConstants.Gap, index) ?
                        confinedFlowSummaryZone.Matrix : unconfinedFlowSummaryZone.Matrix;

                    // Walks back from the last point past NaN flow energies. For values [5, 7,
                    // NaN, NaN] it stops at index 1 and copies 7. It stops at index 0 even if that
                    // value is NaN, so such a zone still adds a row.
                    while (index > 0 && double.IsNaN(matrix.GetDouble(AnalysisVariableConstants.PowderAnalysisFlowEnergy, index)))
                    {
                        index--;
                    }

                    // The row count before AddPoint is the index of the new row. Every value
                    // copied below is read from the same source point, so the row stays
                    // consistent.
                    int targetIndex = summaryMatrix.PointCount;
                    summaryMatrix.AddPoint();

                    summaryMatrix.SetValue(AnalysisVariableConstants.PowderAnalysisTotalFlowEnergy, targetIndex,
                        matrix.GetDouble(AnalysisVariableConstants.PowderAnalysisFlowEnergy, index), FromExperiment.Yes);

                    summaryMatrix.SetValue(AnalysisVariableConstants.PowderAnalysisTotalTorqueEnergy, targetIndex,
                        matrix.GetDouble(AnalysisVariableConstants.PowderAnalysisTorqueEnergy, index), FromExperiment.Yes);

                    summaryMatrix.SetValue(AnalysisVariableConstants.PowderAnalysisTotalForceEnergy, targetIndex,
                        matrix.GetDouble(AnalysisVariableConstants.PowderAnalysisForceEnergy, index), FromExperiment.Yes);

                    summaryMatrix.SetValue(TipSpeedVariableId, targetIndex,
                        matrix.GetDouble(TipSpeedVariableId, index), FromExperiment.Yes);

                    summaryMatrix.SetValue(VariableConstants.ExperimentTimeSeconds, targetIndex,
                        matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, index), FromExperiment.Yes);

                    summaryMatrix.SetValue(VariableConstants.ZoneTimeSeconds, targetIndex,
                        matrix.GetDouble(VariableConstants.ZoneTimeSeconds, index), FromExperiment.Yes);

                    summaryMatrix.SetValue(VariableConstants.Temperature, targetIndex,
                        matrix.GetDouble(VariableConstants.Temperature, index), FromExperiment.Yes);

                    var zoneName = zone.Name;

                    summaryMatrix.SetValue(VariableConstants.StepName, targetIndex, zone.Name, FromExperiment.Yes);

                    // The step index is parsed from the text between the first and second hyphen.
                    // "Run - 3" gives 3, and "Run-3-b" also gives 3. With no hyphen, or
                    // non-numeric text, it stays 0, since TryParse writes 0 on failure.
                    int stepIndex = 0;
                    var nameParts = zoneName.Split('-');
                    if (nameParts.Length > 1)
                    {
                        int.TryParse(nameParts[1].Trim(), out stepIndex);
                    }
                    summaryMatrix.SetValue(AnalysisVariableConstants.StepIndex, targetIndex, stepIndex, FromExperiment.Yes);
                }
            }

            // Both zones are appended even when no rows were added, unconfined first and then
            // confined.
            results.InsertZone(results.Count, unconfinedFlowSummaryZone, FromExperiment.Yes, false, false, false, false);
            results.InsertZone(results.Count, confinedFlowSummaryZone, FromExperiment.Yes, false, false, false, false);

        }

        private IResultsZone CreateTransformedZone(AnalysisRampType rampType, string name)
        {
            ResultsZone zone = new ResultsZone
            {
                CanDelete = true,
                ProcedureType = ProcedureType.Analysis,
                RampType = (int)rampType,
                Name = name
            };
            var matrix = zone.Matrix;
            matrix.CalculatorActive = false;

            // These columns must match the variables written in CreateSummaryZones. The step index
            // is stored as Int and the step name as String; the rest use the default storage.
            matrix.AddVariable(AnalysisVariableConstants.StepIndex, CommonComponents.General.ValueStorageType.Int);
            matrix.AddVariable(AnalysisVariableConstants.PowderAnalysisTotalFlowEnergy);
            matrix.AddVariable(AnalysisVariableConstants.PowderAnalysisTotalTorqueEnergy);
            matrix.AddVariable(AnalysisVariableConstants.PowderAnalysisTotalForceEnergy);
            matrix.AddVariable(TipSpeedVariableId);
            matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
            matrix.AddVariable(VariableConstants.ZoneTimeSeconds);
            matrix.AddVariable(VariableConstants.StepName, CommonComponents.General.ValueStorageType.String);
            matrix.AddVariable(VariableConstants.Temperature);

            return zone;
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// This one identifier both declares the tip speed column here and reads it from each
        /// source zone.
        /// </summary>
        public static Guid TipSpeedVariableId = new Guid("28EBBCBD-1C00-44C8-BCA6-25A827179B02");

        #endregion Fields

        #region Constructors

        public PowderFlowabilityAnalysisTransformation() { }

        #endregion Constructors

        #region Static

        /// <summary>
        /// The attribute marks this identifying key as text that is not to be translated.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public static readonly string TypeString = "PowderFlowabilityAnalysisTransformation";

        #endregion Static
    }
}
