/*
 * Turns a model's pass/fail definitions into results. For each definition, GetParameter finds the
 * parameter and reads its current value from the model's label items. The definition tests that
 * value, and a result records the outcome with the localized Pass or Fail text. Results come back
 * in the same order as the definitions.
 */
namespace CalroVex.CommonComponents.Analysis
{
    using System.Collections.Generic;

    using CalroVex.CommonComponents.General;

    /// <summary>
    /// Helper class to aid with the calculation of Pass/Fail results
    /// </summary>
    internal static class AnalysisPassFailCalculator
    {
        /// <summary>
        /// The argument checks cover parameters, outputParameters and definitions, but model is
        /// used without a check. An empty definitions collection gives an empty result list.
        /// </summary>
        public static List<AnalysisPassFailResult> ApplyPassFailDefinitions(AnalysisModel model, AnalysisCalculatedParameters parameters, AnalysisParameters outputParameters, AnalysisPassFailDefinitions definitions)
        {
            CheckParameter.ForNull(parameters);
            CheckParameter.ForNull(outputParameters);
            CheckParameter.ForNull(definitions);

            var results = new List<AnalysisPassFailResult>();
            foreach (var pf in definitions)
            {
                double value;
                var parameter = GetParameter(model, parameters, outputParameters, pf, out value);

                var pass = pf.TestValue(value);
                var result = new AnalysisPassFailResult(pass, parameter, pf, pass ? Properties.Resources.Pass : Properties.Resources.Fail, value);

                results.Add(result);
            }

            return results;
        }

        public static IAnalysisParameterBase GetParameter(AnalysisModel model, AnalysisCalculatedParameters parameters, AnalysisParameters outputParameters, AnalysisPassFailDefinition definition, out double value)
        {
            // Only CalculatedValueOutput selects a calculated-parameter key. Every other type,
            // including OutputValue, uses the output-parameter key, so value is set even when the
            // method returns null for an unhandled type.
            var key = definition.ParameterType == AnalysisParameterType.CalculatedValueOutput ? LabelVisibilityKey.CalculatedParameter(definition.ParameterIndex) : LabelVisibilityKey.OutputParameter(definition.ParameterIndex);
            value = model.GetLabelItemValue(key);

            if (definition.ParameterType == AnalysisParameterType.OutputValue)
            {
                return outputParameters[definition.ParameterIndex];
            }
            else if (definition.ParameterType == AnalysisParameterType.CalculatedValueOutput)
            {
                return parameters[definition.ParameterIndex];
            }

            return null;
        }
    }
}
