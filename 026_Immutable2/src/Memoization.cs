/*
 * Wraps a one-argument function so each result is cached per argument in an immutable dictionary
 * held by a ReferenceAtom, one cache per returned delegate. The Task and ValueTask forms cache the
 * awaited result rather than the task.
 */
using System;
using System.Threading.Tasks;

namespace Immutable2;

public static class Memoization
{
    public static Func<TArg, TResult> Memoize<TArg, TResult>(Func<TArg, TResult> function)
    {
        var cache = new ReferenceAtom<IImmutableDictionary>(ImmutableDictionary.Empty);

        return arg =>
        {
            if (cache.Get().TryGet(arg, out TResult result))
            {
                return result;
            }

            // Two threads that miss on the same argument both call the function, and each then
            // stores its result.
            result = function(arg);

            // arg and result go in as Swap parameters, so the lambda captures nothing.
            cache.Swap(
                (dict, k, v) => dict.Associate(k, v),
                arg,
                result);

            return result;
        };
    }

    public static Func<TArg, Task<TResult>> Memoize<TArg, TResult>(Func<TArg, Task<TResult>> function)
    {
        var cache = new ReferenceAtom<IImmutableDictionary>(ImmutableDictionary.Empty);

        return async arg =>
        {
            if (cache.Get().TryGet(arg, out TResult result))
            {
                return result;
            }

            // If the task faults, the exception leaves before the Swap, so nothing is cached and
            // the next call retries.
            result = await function(arg).ConfigureAwait(false);

            cache.Swap(
                (dict, k, v) => dict.Associate(k, v),
                arg,
                result);

            return result;
        };
    }

    public static Func<TArg, ValueTask<TResult>> Memoize<TArg, TResult>(Func<TArg, ValueTask<TResult>> function)
    {
        var cache = new ReferenceAtom<IImmutableDictionary>(ImmutableDictionary.Empty);

        return async arg =>
        {
            if (cache.Get().TryGet(arg, out TResult result))
            {
                return result;
            }

            result = await function(arg).ConfigureAwait(false);

            cache.Swap(
                (dict, k, v) => dict.Associate(k, v),
                arg,
                result);

            return result;
        };
    }
}
