using System;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// Reduction that can stop early: when transform returns true the fold stops and that step's
    /// value is the result; the returned flag says whether the fold stopped early.
    /// </summary>
    public interface IReducible
    {
        (bool reduced, TResult result)
            Reduce<TResult, TValue>(TResult initialValue,
            Func<TResult, TValue, (bool reduced, TResult result)> transform);

        /// <summary>
        /// Async version of the fold; the token goes to each transform call.
        /// </summary>
        ValueTask<(bool reduced, TResult result)>
            ReduceAsync<TResult, TValue>(TResult initialValue,
            Func<TResult, TValue, CancellationToken, 
                ValueTask<(bool reduced, TResult result)>> transformAsync, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Element-typed reduction with the same early-stop rule.
    /// </summary>
    public interface IReducible<T>
    {
        (bool reduced, TResult result)
           Reduce<TResult>(TResult initialValue,
           Func<TResult, T, (bool reduced, TResult result)> transform);

        ValueTask<(bool reduced, TResult result)>
            ReduceAsync<TResult>(TResult initialValue,
            Func<TResult, T, CancellationToken, 
                ValueTask<(bool reduced, TResult result)>> transformAsync, 
            CancellationToken cancellationToken);
    }
}
