namespace CalroVex.CommonComponents.InstrumentRAD
{
    /// <summary>
    /// Instruments object type ID.
    /// </summary>
    public enum ObjectTypeIds : short
    {
        /// <summary>
        /// RAD Results file type, with support for time and temp.
        /// </summary>
        ResultsFileRAD = 11264
    }
}
