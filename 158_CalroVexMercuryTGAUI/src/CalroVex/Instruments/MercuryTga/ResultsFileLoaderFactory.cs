/*
 * Supplies the Mercury TGA results loader by returning a new ResultsFileFactory on each call.
 */
using CalroVex;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Instruments.MercuryTga
{
    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
    {
        public IResultsFileLoader CreateResultsFileLoader()
        {
            return new ResultsFileFactory();
        }
    }

}
