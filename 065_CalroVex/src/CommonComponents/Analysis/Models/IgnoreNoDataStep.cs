using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.GraphAxisConvert;

namespace CalroVex.CommonComponents.Analysis.Models
{
    /// <summary>
    /// An "Ignore NoData" step simply ignores "No Data Available" errors.
    /// </summary>
    public class IgnoreNoDataStep : WizardStep
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model"></param>
        /// <param name="definition"></param>
        public IgnoreNoDataStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition) {}

        /// <summary>
        /// Set the input data for this step, which will be either the data selected by the user,
        /// or the output of the previous step.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="zone"></param>
        /// <param name="fileName"></param>
        /// <param name="stepName"></param>
        /// <param name="variables"></param>
        /// <param name="graphAxes"></param>
        /// <param name="axesNeedGraphValues"></param>
        /// <param name="registerErrors"></param>
        /// <param name="errors"></param>
        public override bool SetInputData(IAnalyseableView view, IResultsZone zone,
            string fileName, string stepName, AnalysisVariables variables, IAnalyseableViewAxis[] graphAxes, AnalysisAxesNeedGraphValues axesNeedGraphValues,
            bool registerErrors, ref AnalysisErrors errors)
        {
            // Let the base class do its work
            bool result = base.SetInputData(view, zone, fileName, stepName, variables, graphAxes, axesNeedGraphValues, registerErrors, ref errors);

            // Only a failed setup is repaired; on success the error list is left untouched.
            if (!result)
            {
                // Now remove any "No Data Available" errors
                for (int i = 0; i < errors.Count; ++i)
                {
                    if (errors[i].Type == (int)AnalysisErrorType.NoDataAvailable)
                    {
                        errors.RemoveAt(i);
                        // Stepping the index back after RemoveAt keeps the element that shifted
                        // into slot i from being skipped.
                        --i;
                    }
                }
                // Once the no-data errors are gone, the result of the epilogue decides whether the
                // step may run, so other errors can still make it fail.
                result = BespokeInitializationEpilogue();
            }

            return result;
        }
    }
}
