namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Applies the current batch selections to the given document.
    /// </summary>
    public interface IPerformBatchOnDoc
    {
        /// <summary>
        /// Returns TRUE if document was modified.
        /// </summary>
        bool ApplyBatchSelectionsToDoc(IResultsDoc doc);
    }
}
