/*
 * Validates a run of a results document on an instrument, and checks a run file name's location.
 * Each check returns a flag with error details.
 */
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IValidateMethod
    {
        (bool, ErrorCodeDetails) ValidateRun(IInstrumentAr instrument, IResultsDoc document);

        (bool, ErrorCodeDetails) CheckRunFileLocation(string fileName);
    }
}
