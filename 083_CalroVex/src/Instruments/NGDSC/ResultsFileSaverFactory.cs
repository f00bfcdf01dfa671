/*
 * Hands out a new ResultsFileFactory on each call, used here as a saver.
 */
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Instruments.NGDSC
{
    public class ResultsFileSaverFactory : IResultsFileSaverFactory
    {
        public IResultsFileSaver CreateResultsFileSaver()
        {
            return new ResultsFileFactory();
        }
    }
}
