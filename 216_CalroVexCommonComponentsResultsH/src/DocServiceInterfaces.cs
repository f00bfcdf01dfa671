namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// IExperimentTokens interface
    /// </summary>
    public interface IExperimentTokens
    {
        /// <summary>
        /// Gets the experiment tokens helper for a results file.
        /// </summary>
        /// <param name="resultsFile">The results file</param>
        IExperimentTokensHelper GetExperimentTokensHelper(IResultsFile resultsFile);
    }


    /// <summary>
    /// IPerformBatchOnDoc interface
    /// </summary>
    public interface IPerformBatchOnDoc
    {
        /// <summary>
        /// Apply the batch selections to a document.
        /// </summary>
        /// <param name="doc">The document</param>
        /// <returns>True on success.</returns>
        bool ApplyBatchSelectionsToDoc(IResultsDoc doc);
    }
}
