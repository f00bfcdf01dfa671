using CalroVex.Common.LightListView;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// An object to format AnalysisParameterValue objects into a string, used by the Analysis list view.
    /// </summary>
    public class AnalysisParametersColumnFormatter : IStringFormatter
    {
        /// <summary>
        /// Format the X as a string if it is of type AnalysisParameterValue.
        /// Used to include or exclude the units, depending on what the analysis is currently set to.
        /// </summary>
        /// <param name="x">The object to print on the screen</param>
        /// <returns>Returns the string representation of X if it is of type AnalysisParameterValue, otherwise it returns an empty string.</returns>
        public string GetString(object x)
        {
            // Units are always included here; anything that is not an AnalysisParameterValue shows
            // as empty text.
            AnalysisParameterValue analysisParameterValue = x as AnalysisParameterValue;
            return analysisParameterValue != null ? analysisParameterValue.GetValue(ValueIncludesUnits.Yes) : string.Empty;
        }
    }
}
