namespace CalroVex.Common.DataExportSchema
{
    /// <summary>
    /// Holds only the section name for data set rows; the value must match the element name readers
    /// look up.
    /// </summary>
    public static class DataSetRow
    {
        /// <summary>
        /// Namespace element name required to access XML content properly.
        /// This should be included as the name of the primary element just
        /// after the starting element.
        /// </summary>
        public const string Namespace = @"DataSetRow";
    }
}
