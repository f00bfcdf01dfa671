/*
 * Supplies results-file loaders for ElectroForce data; each call returns a new
 * ResultsFileELFFactory, which serves as the loader.
 */
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Instruments.ElectroForce
{
    /// <summary>
    /// ResultsFileLoaderFactory - implements IResultsFileLoaderFactory
    /// </summary>
    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
    {
        public IResultsFileLoader CreateResultsFileLoader()
        {
            return new CommonComponents.InstrumentElectroForce.ResultsFileELFFactory();
        }
    }
}
