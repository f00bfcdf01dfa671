#region Using directives

using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.Analysis.Properties;

#endregion

namespace CalroVex.Common.Analysis.Transformations
{
    public class PowderShearAnalysisPrepTransformation : ResultsTransformation
    {
        #region Fields

        [System.ComponentModel.Localizable(false)]
        public static readonly string TypeString = "PowderShearAnalysisPrepTransformation";

        #endregion

        #region Properties

        public override string TransformationName
        {
            get { return Resource2.PowderShearAnalysisPrepTransformationName; }
        }

        public override string FileNameModifier
        {
            get { return Resource2.FileNameModifierShearAnalysisPrep; }
        }

        public override string Type
        {
            get { return TypeString; }
        }

        public override ResultsDocDefaultViews DefaultViews
        {
            get { return new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.AllZonesOverlayGraph); }
        }

        #endregion

        #region Methods

        public override bool CanTransform(List<IResultsFile> results)
        {
            if (results.Count == 1)
            {
                IResultsFile file = results[0];

                for (int i = 0, count = file.Count; i < count; i++)
                {
                    if (IsTargetResults(file[i]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the stepIndices contains a preshear step.
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            foreach (int stepIndex in stepIndices)
            {
                // Step indices index zones directly; an index outside the file throws.
                if (IsTargetResults(results[stepIndex]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Splits the preshear zones into one results file per procedure step.
        /// </summary>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            List<int> stepIndexList = new List<int>();

            // Every zone of the first file is passed, and the step overload skips the ones that
            // are not preshear.
            for (int i = 0; i < results[0].Count; i++)
            {
                stepIndexList.Add(i);
            }

            return Transform(results[0], stepIndexList, out baseFileIndex);
        }

        /// <summary>
        /// Splits the preshear zones into one results file per procedure step.
        /// </summary>
        public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, out int baseFileIndex)
        {
            var transformedResults = new List<IResultsFile>();
            // Every file returned is a new split, so index 0 is simply the first one.
            baseFileIndex = 0;

            // For each proc step, make a new results file by splitting the main one
            var procedureStepId = Guid.Empty;
            var indicesToSplit = new List<int>();

            for (int i = 0; i < stepIndices.Count; i++) 
            {
                // Zones are grouped into consecutive runs that share a ProcedureStepId, so if two
                // runs of the same step are separated by another step, they become two files.
                int zoneIndex = stepIndices[i];

                // Don't care about splitting this step if it's not a preshear
                if (!IsTargetResults(results[zoneIndex])) 
                { 
                }
                // Has not been set yet, first step that needs to be split.
                // Zone has step information, used to determine which zones belong to the same step
                else if (procedureStepId == Guid.Empty)
                {
                    indicesToSplit.Add(zoneIndex);
                    procedureStepId = results[zoneIndex].ProcedureStepId;
                }
                // zone id is the same as last, indicating it is the same step
                else if (results[zoneIndex].ProcedureStepId == procedureStepId)
                {
                    indicesToSplit.Add(zoneIndex);
                }
                // A new step starts: split off the previous one
                else
                {
                    // Always true here, since a group holds at least one zone once the step id is
                    // set.
                    if (indicesToSplit.Count > 0)
                    {
                        transformedResults.Add(SplitFromResults(results, indicesToSplit));
                    }

                    indicesToSplit.Clear();
                    indicesToSplit.Add(zoneIndex);
                    procedureStepId = results[zoneIndex].ProcedureStepId;
                }
            }

            // Handle the final procedure step
            if (indicesToSplit.Count > 0) 
            {
                transformedResults.Add(SplitFromResults(results, indicesToSplit));
            }

            return transformedResults;
        }

        /// <summary>
        /// Clone the results and remove certain analysis.
        /// </summary>
        private IResultsFile SplitFromResults(IResultsFile results, List<int> zonesToInclude)
        {
            // Assumes the clone keeps the zones in the order of zonesToInclude, so zone i of the
            // clone maps to the i-th index passed in.
            IResultsFile newResults = (IResultsFile)results.CloneSelectedZones(zonesToInclude);

            for (int i = 0; i < zonesToInclude.Count; i++)
            {
                // Shear analysis scalars are taken out so the split files carry only the preshear
                // data.
                var bucket = newResults[i].ScalarPool.MainBucket;
                bucket.Remove(AnalysisScalarIds.PowderAnalysisPreshearSteadyStateStress);
                bucket.Remove(AnalysisScalarIds.PowderAnalysisNormalStressAtPreshearSteadyStateStress);
                bucket.Remove(AnalysisScalarIds.PowderAnalysisShearPeakStress);
                bucket.Remove(AnalysisScalarIds.PowderAnalysisNormalStressAtShearPeakStress);
                bucket.Remove(AnalysisScalarIds.PowderAnalysisTemperature);
            }

            return newResults;
        }

        /// <summary>
        /// Returns true if the zone is a preshear zone.  False otherwise.
        /// </summary>
        protected virtual bool IsTargetResults(IResultsZone zone)
        {
            ScalarBucket scalars;
            // The step type is read from the procedure, not from the zone's own ProcedureType or
            // RampType. With no procedure or an unknown step, the zone never counts as preshear.
            if (zone.File.Procedure is not null && zone.File.Procedure.ContainsStep(zone.ProcedureStepId, out scalars))
            {
                return ((SuperValue)scalars[ScalarIds.ProcedureType]).GetInt() == (int)ProcedureType.Powder &&
                   ((SuperValue)scalars[ScalarIds.RampType]).GetInt() == (int)PowderRampType.PShear;
            }
            return false;
        }

        #endregion
    }
}
