/*
 * Supplies a new ResultsFileLoader from the TartUI namespace on each request, through the loader
 * factory interface.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.TartUI;

namespace CalroVex.Instruments.Tart.G3
{
  public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
  {
    public IResultsFileLoader CreateResultsFileLoader()
    {
      return (IResultsFileLoader) new ResultsFileLoader();
    }
  }
}
