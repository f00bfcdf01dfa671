/*
 * Supplies the Mercury DSC results file loader by returning a new ResultsFileFactory, which
 * implements the loader interface as well as the factory interface.
 */
namespace CalroVex.Instruments.MercuryDsc
{
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.CommonComponents.General;

    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
    {
        #region IResultsFileLoaderFactory Members

        public IResultsFileLoader CreateResultsFileLoader()
        {
            return new ResultsFileFactory();
        }

        #endregion //#region IResultsFileLoaderFactory Members
    }
}
