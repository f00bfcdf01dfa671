/*
 * Starts a method run on an instrument, given a procedure, sample information and a sample
 * template string. The call is bounded by a millisecond timeout and a cancellation token. Its
 * ValueTask result says whether the run started and carries error details.
 */
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using Trios.Bqr.TouchscreenLink.Handlers.StartMethod;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IStartMethod
    {
        ValueTask<(bool isMethodRunStarted, ErrorCodeDetails errorCodeDetails)> StartMethodAsync(
            IInstrumentAr instrument, IProcedure procedure,
            StartMethodArguments sampleInformation, string sampleTemplate,
            int timeoutMs,
            CancellationToken token); 
    }
}
