/*
 * Creates a results document from an instrument, a procedure and a sample.
 */
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IMethodResultsDoc
    {
        IResultsDoc CreateResultsDocument(IInstrumentAr instrument, IProcedure procedure, Sample sample);
    }
}
