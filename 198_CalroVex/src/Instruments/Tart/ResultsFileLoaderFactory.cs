namespace CalroVex.Instruments.Tart
{
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.TartUI;

    /// <summary>
    /// Factory to create the results file loader.
    /// </summary>
    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
    {
        /// <summary>
        /// Create the results file loader.
        /// </summary>
        /// <returns>IResultsFileLoader</returns>
        public IResultsFileLoader CreateResultsFileLoader()
        {
            // A new loader is created on every call; no instance is cached or shared.
            return new ResultsFileLoader();
        }
    }
}
