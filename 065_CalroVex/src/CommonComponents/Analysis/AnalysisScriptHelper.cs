/*
 * Forwards a script's request to set one indexed step parameter straight to the model's Step
 * object.
 */
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.CommonComponents.Analysis
{
    public static class AnalysisScriptHelper
    {
        public static void SetStepParameter(AnalysisModel model, AnalysisParameterType paramType, int index, double paramValue)
        {
            model.Step.SetParameter(paramType, index, paramValue);
        }
    }
}
