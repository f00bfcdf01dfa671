namespace CalroVex.Instruments.NGTGA
{
    using CalroVex.CommonComponents.ResultsHandler;

    /// <summary>
    /// Factory class for creating results file loaders of the TGA types
    /// </summary>
    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
    {
        /// <summary>
        /// Factory function for instantiating the results file loader.
        /// </summary>
        /// <returns>The results file loader as a <see cref="IResultsFileLoader"/>.</returns>
        public IResultsFileLoader CreateResultsFileLoader()
        {
            // The same class serves as loader and saver, so both factories hand out fresh
            // instances of it.
            return new ResultsFileFactory();
        }
    }
}
