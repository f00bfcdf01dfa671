using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Instruments.RuboTga
{
    /// <summary>
    /// Class is used by client code to create a results file loader and get
    /// an instance of a concrete class that will be the instrument whose results you
    /// need to load and parse.
    /// </summary>
    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
    {
        #region IResultsFileLoaderFactory Members

        /// <summary>
        /// A new factory is returned on each call, so handlers on LoadProgressChanged belong to
        /// that instance only.
        /// </summary>
        public IResultsFileLoader CreateResultsFileLoader()
        {
            return new ResultsFileFactory();
        }

        #endregion
    }
}
