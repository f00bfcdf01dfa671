/*
 * Supplies the results-file loader, which is always a new ResultsFileRslFactory, and keeps no
 * state between calls.
 */
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;

using IResultsFileLoader = CalroVex.CommonComponents.ResultsHandler.IResultsFileLoader;
using IResultsFileLoaderFactory = CalroVex.CommonComponents.ResultsHandler.IResultsFileLoaderFactory;

namespace CalroVex.Instruments.AR
{
    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
    {
        public IResultsFileLoader CreateResultsFileLoader()
        {
            return new ResultsFileRslFactory();
        }

    }
}
