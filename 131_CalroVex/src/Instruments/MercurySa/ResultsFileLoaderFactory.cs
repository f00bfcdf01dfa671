/*
 * Supplies results file loaders by returning a new ResultsFileFactory, which also implements the
 * loader interface, on each call.
 */
namespace CalroVex.Instruments.MercurySa
{
    using CommonComponents.ResultsHandler;

    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
    {
        #region IResultsFileLoaderFactory Members
        public IResultsFileLoader CreateResultsFileLoader()
        {
            return new ResultsFileFactory();
        }
        #endregion
    }
}
