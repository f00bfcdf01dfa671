/*
 * Builds a powder compressibility summary from one results file by appending a new analysis zone.
 * Each row of that zone pairs a selected zone's final measurements with the percentage by which
 * the gap has shrunk. Only the single-file path does work; the multi-file overloads refuse or
 * return null. Transform creates the empty summary zone with CreatTransformedZone and takes the
 * first compressibility zone's first gap as the reference. It then calls AddPoint once for that
 * reference row and once per selected zone, and inserts the zone at the end of the same file
 * instead of returning new files.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.Common.Analysis.Properties;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Common.Analysis.Transformations
{
    public sealed class PowderCompressibilityAnalysisTransformation : ResultsTransformation
    {
        #region Member Variables

        [Localizable(false)]
        public static readonly string TypeString = "PowderCompressibilityAnalysisTransformation";
        #endregion // Member Variables

        #region ResultsTransformation Overrides
        public override string TransformationName
        {
            get
            {
                return string.Empty;
            }
        }

        public override string FileNameModifier
        {
            get
            {
                return string.Empty;
            }
        }

        public override string Type
        {
            get
            {
                return TypeString;
            }
        }

        public override System.Guid ChainedAnalysisModel
        {
            get
            {
                return AnalysisModels.Compressibility;
            }
        }

        /// <summary>
        /// Requests the all-zones overlay graph and sets
        /// AddViewsForTransformationsWithNoNewDocument, because Transform adds its zone to the
        /// existing file and returns no new document.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews 
        {
            get
            {
                
                return new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.AllZonesOverlayGraph)
                {
                    AddViewsForTransformationsWithNoNewDocument = true
                };
            }
        }

        /// <summary>
        /// Multi-file input is never accepted, so only the overload that takes step indices
        /// applies.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            return false;
        }

        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            // An empty selection is rejected before the loop.
            if (stepIndices.Count < 1)
            {
                return false;
            }

            // A single compressibility zone among the selected indices is enough to allow the
            // transform.
            foreach (int index in stepIndices)
            {
                IResultsZone resultsZone = results[index];
                if (IsPowderCompressiblityResults(resultsZone))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Does nothing for multi-file input and returns null, in line with CanTransform refusing
        /// such input.
        /// </summary>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;
            return null;
        }

        public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, out int baseFileIndex)
        {
            baseFileIndex = 0;


            IResultsZone transformedZone = CreatTransformedZone();
            ResultsMatrix transformedMatrix = transformedZone.Matrix;

            // The reference is the first powder compressibility zone in the whole file, which need
            // not be one of the selected zones. First throws InvalidOperationException if the file
            // has no such zone. The gap at point 0 of that zone is the initial gap for every
            // percentage.
            ResultsMatrix compressionMatrix = results.First(x => x.ProcedureType == ProcedureType.Powder && x.RampType == (int)PowderRampType.Compressibility).Matrix;
            double gap = compressionMatrix.GetDouble(VariableConstants.Gap, 0);
            // The reference row is added first, so the summary starts at 0 % compressibility.
            AddPoint(compressionMatrix, 0, transformedMatrix, gap);
            // Each selected index contributes only its last point, whatever the type of its zone.
            foreach (int index in stepIndices)
            {
                ResultsMatrix matrix = results[index].Matrix;
                AddPoint(matrix, matrix.PointCount - 1, transformedMatrix, gap);
            }

            // The summary zone is appended after the last existing zone, so the input file is
            // changed in place and the returned list is null.
            results.InsertZone(results.Count, transformedZone, FromExperiment.Yes, false, false, false, false);

            List<IResultsFile> result = null;

            return result;
        }
        #endregion // ResultsTransformation Overrides

        #region Private Methods
        /// <summary>
        /// Creates an empty, deletable analysis zone of the compressibility-summary ramp type, with
        /// its calculator switched off and the seven columns that AddPoint fills.
        /// </summary>
        private IResultsZone CreatTransformedZone()
        {
            ResultsZone zone = new ResultsZone();
            zone.CanDelete = true;
            zone.ProcedureType = ProcedureType.Analysis;
            zone.RampType = (int)AnalysisRampType.PowderCompressibilitySummary;
            zone.Name = Analysis.Properties.Resource2.PowderAnalysisCompressibilitySummaryZoneName;
            ResultsMatrix matrix = zone.Matrix;
            matrix.CalculatorActive = false;
            matrix.AddVariable(VariableConstants.NormalStress);
            matrix.AddVariable(VariableConstants.Gap);
            matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
            matrix.AddVariable(VariableConstants.ZoneTimeSeconds);
            matrix.AddVariable(VariableConstants.Temperature);
            matrix.AddVariable(VariableConstants.NormalForce);
            matrix.AddVariable(AnalysisVariableConstants.PowderCompressibility);
            return zone;
        }

        /// <summary>
        /// Appends one row to targetMatrix. pointCount is read before AddPoint, so it is the index
        /// of the new row. Five measured values and the gap are copied from sourceMatrix at
        /// pointNumber. Compressibility is ((initialGap - gap) / initialGap) * 100; for example,
        /// 2.0 and 1.5 give 25. An initial gap of 0 gives an infinite or NaN value.
        /// </summary>
        private void AddPoint(ResultsMatrix sourceMatrix, int pointNumber, ResultsMatrix targetMatrix, double initalGap)
        {
            int pointCount = targetMatrix.PointCount;
            targetMatrix.AddPoint();
            targetMatrix.SetValue(VariableConstants.NormalStress, pointCount, sourceMatrix.GetDouble(VariableConstants.NormalStress, pointNumber), FromExperiment.Yes);
            targetMatrix.SetValue(VariableConstants.ExperimentTimeSeconds, pointCount, sourceMatrix.GetDouble(VariableConstants.ExperimentTimeSeconds, pointNumber), FromExperiment.Yes);
            targetMatrix.SetValue(VariableConstants.ZoneTimeSeconds, pointCount, sourceMatrix.GetDouble(VariableConstants.ZoneTimeSeconds, pointNumber), FromExperiment.Yes);
            targetMatrix.SetValue(VariableConstants.Temperature, pointCount, sourceMatrix.GetDouble(VariableConstants.Temperature, pointNumber), FromExperiment.Yes);
            targetMatrix.SetValue(VariableConstants.NormalForce, pointCount, sourceMatrix.GetDouble(VariableConstants.NormalForce, pointNumber), FromExperiment.Yes);
            double gap = sourceMatrix.GetDouble(VariableConstants.Gap, pointNumber);
            targetMatrix.SetValue(VariableConstants.Gap, pointCount, gap, FromExperiment.Yes);
            targetMatrix.SetValue(AnalysisVariableConstants.PowderCompressibility, pointCount, ((initalGap - gap) / initalGap) * 100, FromExperiment.Yes);
        }
        /// <summary>
        /// A zone counts only when its procedure type is Powder and its ramp type is
        /// Compressibility.
        /// </summary>
        private bool IsPowderCompressiblityResults(IResultsZone zone)
        {
            return zone.ProcedureType == ProcedureType.Powder && zone.RampType == (int)PowderRampType.Compressibility;
        }
        #endregion // Private Methods
    }
}
