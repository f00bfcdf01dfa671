namespace CalroVex.Common.DataExportSchema
{
    /// <summary>
    /// Each value is written as the element type, so renaming one changes exported documents and
    /// breaks readers matching these exact strings.
    /// </summary>
    public static class AnalysisInterfaceElementType
    {
        /// <summary>
        /// Column type for showing columns of results
        /// </summary>
        public const string Column = "Column";
        /// <summary>
        /// Value type for showing value type results
        /// </summary>
        public const string Value = "Value";
        /// <summary>
        /// Dataset type for showing column plot results
        /// </summary>
        public const string DataSet = "DataSet";
    }
}
