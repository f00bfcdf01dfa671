/*
 * Supplies results-file savers for ElectroForce data by creating a new ResultsFileELFFactory per
 * call, the same type used for loading.
 */
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Instruments.ElectroForce
{
    /// <summary>
    /// ResultsFileSaverFactory - implements IResultsFileSaverFactory
    /// </summary>
    public class ResultsFileSaverFactory : IResultsFileSaverFactory
    {
        public IResultsFileSaver CreateResultsFileSaver()
        {
            return new CommonComponents.InstrumentElectroForce.ResultsFileELFFactory();
        }
    }
}
