namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// A simple wrapper object for AnalysisParameter. This class contains just enough extra information
    /// for the Analysis List View to display the value. It's mostly used to give the list view a
    /// simple object that it can track the changed.
    /// </summary>
    internal class AnalysisParameterValue
    {
        private readonly IAnalysisParameter _parameter;
        private readonly int _valueIndex;
        /// <summary>
        /// valueIndex is a column index into the parameter's column layout, not an index into a
        /// list of values.
        /// </summary>
        public AnalysisParameterValue(IAnalysisParameter parameter, int valueIndex)
        {
            _parameter = parameter;
            _valueIndex = valueIndex;
        }
        /// <summary>
        /// Fills buffer with value as a string, optionally includes the unit string
        /// </summary>
        /// <param name="includeUnits">whether or not to include the unit string</param>
        /// <returns>the current value</returns>
        public string GetValue(ValueIncludesUnits includeUnits)
        {
            return _parameter.GetValue(_valueIndex, includeUnits);
        }
        /// <summary>
        /// Determines whether the item can be edited
        /// </summary>
        /// <returns>true, if it can be edited</returns>
        public bool CanEdit
        {
            get { return _parameter.GetCanEdit(_valueIndex); }
        }
    }
}
