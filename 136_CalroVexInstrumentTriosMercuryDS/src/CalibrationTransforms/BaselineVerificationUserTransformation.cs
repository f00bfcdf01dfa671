using System.Collections.Generic;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms
{
    public class BaselineVerificationUserTransformation : ResultsTransformation
    {
        /// <summary>   Gets the transformation type. </summary>
        /// <value> The type. </value>
        public override string Type
        {
            get { return MercuryDscTransformationTypes.UserBaseline; }
        }

        /// <summary>   Gets the filename modifier. </summary>
        /// <value> The filename modifier. </value>
        public override string FileNameModifier
        {
            get { return "-baseline"; }
        }

        /// <summary>   Gets the transformation name. </summary>
        /// <value> The name of the transformation. </value>
        public override string TransformationName
        {
            get { return ThermalResources.Properties.Resources.TransformationNameBaselineVerificationUser; }
        }

        /// <summary>   Query if 'results' can transform. </summary>
        /// <param name="results">  The results. </param>
        /// <returns>   True if it can transform, false if not. </returns>
        public override bool CanTransform(List<IResultsFile> results)
        {
            bool res = false;
            if (results.Count > 0)
            {
                res = true;
                foreach (IResultsFile resultsFile in results)
                {
                    // Every file must be a DSC baseline-verification run with a preamble; one
                    // failing file makes the whole set fail, but the loop keeps scanning.
                    if (!(resultsFile is ResultsFileMercuryDSC) ||
                        (resultsFile as ResultsFileMercuryDSC).ProcedurePreamble == null ||
                        (resultsFile as ResultsFileMercuryDSC).ProcedurePreamble.Test_TestType != InstrumentMercuryTypesDsc.TestOptionDSC.BaselineVerification)
                    {
                        res = false;
                    }
                    // A run still in progress is never processed, even when its test type matches.
                    if (resultsFile.Doc.RunningState == RunningState.Running)
                    {
                        res = false;
                    }
                }
            }
            return res;
        }

        /// <summary>   Query if 'results' can transform. </summary>
        /// <param name="results">      The results. </param>
        /// <param name="stepIndices">  The step indices. </param>
        /// <returns>   True if it can transform, false if not. </returns>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            // Processing a subset of steps from one file is never offered for this transformation.
            return false;
        }
    }
}
