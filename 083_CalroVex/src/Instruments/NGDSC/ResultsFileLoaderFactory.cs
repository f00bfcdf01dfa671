/*
 * Hands out a new ResultsFileFactory on each call, used here as a loader.
 */
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Instruments.NGDSC
{
    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
    {
        public IResultsFileLoader CreateResultsFileLoader()
        {
            return new ResultsFileFactory();
        }
    }
}
