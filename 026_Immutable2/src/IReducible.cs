using System;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// Reduction that can stop early: when transform returns false the fold stops and that step's
    /// value is the result; the returned flag says whether every item was processed.
    /// </summary>
    public interface IReducible
    {
        (bool shouldContinueProcessing, TResult result)
            Reduce<TResult, TValue>(TResult initialValue,
            Func<TResult, TValue, (bool shouldContinueProcessing, TResult nextValue)> transform);

        /// <summary>
        /// Async version of the fold; the token goes to each transform call.
        /// </summary>
        ValueTask<(bool shouldContinueProcessing, TResult result)>
            ReduceAsync<TResult, TValue>(TResult initialValue,
            Func<TResult, TValue, CancellationToken, 
                ValueTask<(bool shouldContinueProcessing, TResult nextValue)>> transformAsync, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Element-typed reduction with the same early-stop rule.
    /// </summary>
    public interface IReducible<T>
    {
        (bool shouldContinueProcessing, TResult result)
           Reduce<TResult>(TResult initialValue,
           Func<TResult, T, (bool shouldContinueProcessing, TResult nextValue)> transform);

        ValueTask<(bool shouldContinueProcessing, TResult result)>
            ReduceAsync<TResult>(TResult initialValue,
            Func<TResult, T, CancellationToken, 
                ValueTask<(bool shouldContinueProcessing, TResult nextValue)>> transformAsync, 
            CancellationToken cancellationToken);
    }
}
