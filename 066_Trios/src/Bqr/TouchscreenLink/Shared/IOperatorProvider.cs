/*
 * Lists operator names asynchronously within a millisecond timeout. It also adds a named operator,
 * reporting a success flag with error details; both calls accept a cancellation token.
 */
using Immutable2;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IOperatorProvider
    {
        ValueTask<IImmutableList<string>> GetAllOperatorsAsync(
            int timeoutMs, CancellationToken cancellationToken);

        ValueTask<(bool Success, ErrorCodeDetails Error)> AddOperatorAsync(
            string operatorName, CancellationToken token);
    }
}
