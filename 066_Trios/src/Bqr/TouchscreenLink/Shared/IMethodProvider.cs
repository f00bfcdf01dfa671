/*
 * Fetches method models asynchronously in three ways: all methods within a millisecond timeout,
 * those matching a filter, or one by its Guid. Every call takes a cancellation token, and the
 * first two return immutable lists.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
using Immutable2;
using Trios.Bqr.TouchscreenLink.Handlers.GetMethods;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IMethodProvider
    {
        ValueTask<IImmutableList<BqrMethodModel>> GetAllMethodsAsync(int timeoutMs, CancellationToken cancellationToken);

        ValueTask<IImmutableList<BqrMethodModel>> GetMatchingMethodsAsync(MethodFilterModel filter, CancellationToken cancellationToken);

        ValueTask<BqrMethodModel> GetMethodByIdAsync(Guid methodId, CancellationToken cancellationToken);
    }
}
