namespace CalroVex.Instruments.MercuryDscCoinCell
{
    using CommonComponents.ResultsHandler;

    /// <summary>
    /// For Results Loader we just return an instance of the one other factory to be sure we are using the same code everywhere
    /// </summary>
    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
    {
        /// <summary>
        /// Return a concrete class that combines all algorithms. 
        /// (Suffices, because ResultsFileFactory was also extending results file loader). 
        /// </summary>
        /// <returns></returns>
        public IResultsFileLoader CreateResultsFileLoader()
        {
            // Reusing ResultsFileFactory keeps loading and creation on one code path; a new
            // instance is made per call.
            return new ResultsFileFactory();
        }
    }
}
