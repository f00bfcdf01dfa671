/*
 * Copies the powder flowability zones of a results file into a new results file. The list overload
 * takes the first file, selects all of its zones and hands them to the step-index overload. That
 * overload filters the selection down to flowability zones and clones just those.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.Common.Analysis.Properties;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Common.Analysis.Transformations
{
    public sealed class PowderFlowabilityAnalysisPrepTransformation : ResultsTransformation
    {
        #region Member Variables

        [Localizable(false)]
        public static readonly string TypeString = "PowderFlowabilityAnalysisPrepTransformation";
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
                return Resource2.FileNameModifierFlowabilityAnalysisPrep;
            }
        }

        public override string Type
        {
            get
            {
                return TypeString;
            }
        }



        public override ResultsDocDefaultViews DefaultViews 
        {
            get
            {
                return new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.AllZonesSpreadsheetAndGraph);
            }
        }

        /// <summary>
        /// Accepted only when exactly one file is given and it holds a flowability zone; a null
        /// from GetZone means none was found.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            if (results.Count == 1)
            {
                IResultsFile file = results[0];
                return file.GetZone(ProcedureType.Powder, (int)PowderRampType.Flowability) != null;
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as any selected zone is a flowability zone; an empty selection
        /// returns false.
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            foreach (int index in stepIndices)
            {
                IResultsZone resultsZone = results[index];
                if (IsPowderFlowabilityResults(resultsZone))
                {
                    return true;
                }
            }

            return false;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            List<int> stepIndices = new List<int>();
            // Every zone index of the first file is selected. An empty results list makes
            // results[0] throw ArgumentOutOfRangeException.
            for (int i = 0; i < results[0].Count; i++)
            {
                stepIndices.Add(i);
            }
            return Transform(results[0], stepIndices, out baseFileIndex);
        }

        /// <summary>
        /// Returns a list with one cloned file that holds only the selected flowability zones, or
        /// an empty list when none match. baseFileIndex 0 refers to that single file.
        /// </summary>
        public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, out int baseFileIndex)
        {
            List<IResultsFile> result = new List<IResultsFile>();

            baseFileIndex = 0;

            List<int> resultsToTransform = new List<int>();
            foreach (int index in stepIndices)
            {
                IResultsZone resultsZone = results[index];
                if (IsPowderFlowabilityResults(resultsZone))
                {
                    resultsToTransform.Add(index);
                }
            }

            // Cloning is skipped when nothing matched, so no empty copy of the input file is
            // produced.
            if (resultsToTransform.Count > 0)
            {
                result.Add((IResultsFile)results.CloneSelectedZones(resultsToTransform));
            }

            return result;
        }
            #endregion // ResultsTransformation Overrides

        #region Private Methods

            private bool IsPowderFlowabilityResults(IResultsZone zone)
        {
            return zone.ProcedureType == ProcedureType.Powder && zone.RampType == (int)PowderRampType.Flowability;

        }
        #endregion // Private Methods
    }
}
