namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// An object that is capable of generating a condensed set of 
    /// scalar values.
    /// </summary>
    public interface ISummaryScalars
    {
        /// <summary>
        /// Get Flyout summary parameters.
        /// </summary>
        /// <returns>ScalarBucket.</returns>
        ScalarBucket GetSummaryScalars(SummaryScalarsContext context, object o);
    }
}
