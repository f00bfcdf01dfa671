using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Base of the thermal transformations: each names the procedure type and ramp type of the
    /// zones it works from, and the analysis models whose results it takes.
    /// </summary>
    public abstract class ThermalTransformBase : ResultsTransformation
    {
        /// <summary>
        /// The procedure type of the source zones.
        /// </summary>
        protected abstract ProcedureType SourceProcType { get; }

        /// <summary>
        /// The ramp type of the source zones; 0 where a transformation sets none.
        /// </summary>
        protected virtual int SourceRampType
        {
            get { return 0; }
        }

        /// <summary>
        /// The analysis models whose results the transformation takes; none by default.
        /// </summary>
        protected virtual List<Guid> ModelList
        {
            get { return new List<Guid>(); }
        }

        /// <summary>
        /// A file qualifies when it has a zone of the source procedure and ramp type.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            return analysisHelper.HasProcRamp(results, SourceProcType, SourceRampType);
        }

        /// <summary>
        /// The files that have a zone of the source procedure type and the given ramp type.
        /// </summary>
        protected List<IResultsFile> FetchProcRamp(List<IResultsFile> results, AnalysisThermalRampType rampType, bool failNonUnique)
        {
            var found = new List<IResultsFile>();
            foreach (IResultsFile rf in results)
            {
                if (analysisHelper.HasProcRamp(rf, SourceProcType, (int)rampType, failNonUnique))
                {
                    found.Add(rf);
                }
            }
            return found;
        }

        /// <summary>
        /// The finished models of the given types whose input zone is the zone at stepIndex of the
        /// file, in the order of the type list.
        /// </summary>
        protected List<AnalysisModel> FetchModelList(IResultsFile rf, List<Guid> modelIds, int stepIndex)
        {
            var found = new List<AnalysisModel>();
            foreach (Guid modelId in modelIds)
            {
                AnalysisModel model;
                if (analysisHelper.TryGetModelGivenId(rf, modelId, out model, stepIndex))
                {
                    found.Add(model);
                }
            }
            return found;
        }

        /// <summary>
        /// Removes from the matrix every variable that is not in the keep list.
        /// </summary>
        protected void FilterVariables(ResultsMatrix matrix, List<Guid> keep)
        {
            var remove = new List<Guid>();
            foreach (Guid variable in matrix.GetVariables())
            {
                if (!keep.Contains(variable))
                {
                    remove.Add(variable);
                }
            }
            matrix.RemoveVariables(remove);
        }
    }
}
