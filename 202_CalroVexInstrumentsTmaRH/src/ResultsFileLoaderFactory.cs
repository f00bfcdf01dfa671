namespace CalroVex.Instruments.TmaRH
{
    /// <summary>
    /// Defines the APIs needed to create a results file loader for TMA RH
    /// </summary>
    public class ResultsFileLoaderFactory : CalroVex.CommonComponents.ResultsHandler.IResultsFileLoaderFactory
    {
        /// <summary>
        /// Create a results file loader
        /// </summary>
        /// <returns>A results file loader</returns>
        public CalroVex.CommonComponents.ResultsHandler.IResultsFileLoader CreateResultsFileLoader()
        {
            // The returned loader is a new factory instance each time, with its own
            // LoadProgressChanged subscribers.
            return new ResultsFileFactoryRH();
        }
    }

}
