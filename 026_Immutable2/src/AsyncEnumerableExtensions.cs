/*
 * Adds lazy operators over IAsyncEnumerable: fixed-size partitioning, running aggregates and
 * take-until-inclusive, plus two eager stoppable aggregates. Each lazy operator builds an
 * AsyncEnumerable from a factory. On every enumeration, the factory gets the source enumerator
 * with the caller's token and passes it to Functions.ExecuteWithDisposeOnExceptionAsync with a
 * builder, then takes the Result. The builder returns a MoveNextAsync, GetCurrent and DisposeAsync
 * triple whose closures share one-slot arrays holding the current item, and whose DisposeAsync is
 * the source's. The stoppable aggregates enumerate at once and dispose the source in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Streams;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// Provide methods to manipulate enumerables asynchronously.
    /// </summary>
    /// <remarks>In all methods of this class, the partitioning of an enumerable is done
    /// lazily, i.e. the provided enumerable will only be enumerated as needed.
    /// 
    /// All manipulation methods in this class preserve ordering,
    /// i.e. the first item in an enumerable that is returned by a method
    /// will always be the first element in the input enumerable.
    /// This ordering will always be preserved regardless of whether
    /// methods are called multiple times with the same input enumerable.</remarks>
    public static class AsyncEnumerableExtensions
    {
        /// <summary>
        /// Returns an async enumerable that provides partitions of the given enumerable.
        /// </summary>
        /// <param name="enumerable">The enumerable to partition.</param>
        /// <param name="numberPerPartition">The maximum size of any partition.</param>
        /// <typeparam name="T">The element type.</typeparam>
        /// <returns>An enumerable that provides partitions of the given enumerable. Never returns
        /// null or empty. The last partition enumerated may have a size between one and the number
        /// given in the <paramref name="numberPerPartition"/> argument. All other returned
        /// partitions will have exactly the size given in the <paramref name="numberPerPartition"/> argument.</returns>
        public static IAsyncEnumerable<IImmutableList> Partition<T>(this IAsyncEnumerable<T> enumerable, int numberPerPartition) 
            => new AsyncEnumerable<IImmutableList>(createAsyncEnumeratorFunctions: 
                ct => Functions.ExecuteWithDisposeOnExceptionAsync<IAsyncEnumerator<T>, (Func<CancellationToken, ValueTask<bool>> MoveNextAsync, Func<IImmutableList> GetCurrent, Func<ValueTask> DisposeAsync)>(
                    enumerator =>
                    {
                        // One-slot box shared by the MoveNextAsync and GetCurrent closures. It
                        // holds the partition most recently completed and is null until the first
                        // MoveNextAsync returns true.
                        var currentPartitionContainer = new IImmutableList[1];
                        return 
                        (
                            async _ =>
                            {
                                // Created lazily on each call, so a call that finds the source
                                // exhausted leaves it null and can be told apart from a short
                                // final partition.
                                ITransientList? currentPartition = null;
                                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                                {
                                    currentPartition ??= ImmutableList.Empty.CreateTransientCollection();
                                    currentPartition = currentPartition.Add(enumerator.Current);
                                    // Equality is tested after each Add. With numberPerPartition 3
                                    // and items 1 to 7, the calls yield [1,2,3], [4,5,6], then
                                    // [7]. A size of zero or less never equals a count of one or
                                    // more, so the whole source lands in one partition.
                                    if (currentPartition.Count == numberPerPartition)
                                    {
                                        // The persistent collection is what GetCurrent returns;
                                        // the next call starts a new transient list instead of
                                        // reusing this one.
                                        currentPartitionContainer[0] = currentPartition.CreatePersistentCollection();
                                        return true;
                                    }
                                }

                                // Also reached on the call after a short final partition, provided
                                // the source keeps reporting false once it is exhausted.
                                if (currentPartition == null) //enumerator is empty!
                                {
                                    return false;
                                }

                                //enumerator has less than the configured number of elements remaining!
                                //return whatever elements remain.
                                currentPartitionContainer[0] = currentPartition.CreatePersistentCollection();
                                return true;
                            },
                            () => currentPartitionContainer[0],
                            enumerator.DisposeAsync
                        );
                    },
                    enumerable.GetAsyncEnumerator(ct)
                ).Result
            );

        /// <summary>
        /// Yields the running accumulation after each source item but never the initial value
        /// itself. With initial 0 and addition over 1, 2, 3 it yields 1, 3, 6, and an empty source
        /// yields nothing. Reading Current before the first MoveNextAsync gives initialValue.
        /// </summary>
        public static IAsyncEnumerable<TAccumulated> AggregateIncremental<TElement, TAccumulated>(this IAsyncEnumerable<TElement> enumerable, TAccumulated initialValue, Func<TAccumulated, TElement, TAccumulated> accumulate)
            => new AsyncEnumerable<TAccumulated>(createAsyncEnumeratorFunctions:
                ct => Functions.ExecuteWithDisposeOnExceptionAsync<IAsyncEnumerator<TElement>, (Func<CancellationToken, ValueTask<bool>> MoveNextAsync, Func<TAccumulated> GetCurrent, Func<ValueTask> DisposeAsync)>(
                    enumerator =>
                    {
                        // Holds the running value between calls. Each enumeration builds its own
                        // array, so two enumerations never share totals.
                        var currentValue = new[] { initialValue };
                        return
                        (
                            async _ =>
                            {
                                if (await enumerator.MoveNextAsync().ConfigureAwait(false))
                                {
                                    currentValue[0] = accumulate(currentValue[0], enumerator.Current);
                                    return true;
                                }

                                return false;
                            },
                            () => currentValue[0],
                            enumerator.DisposeAsync
                        );
                    },
                    enumerable.GetAsyncEnumerator(ct)
                ).Result
            );
        
        /// <summary>
        /// Same as AggregateIncremental but awaits the accumulator and passes it the MoveNextAsync
        /// token, which AsyncEnumerator supplies as the token given to GetAsyncEnumerator.
        /// </summary>
        public static IAsyncEnumerable<TAccumulated> AggregateIncrementalAwait<TElement, TAccumulated>(this IAsyncEnumerable<TElement> enumerable, TAccumulated initialValue, Func<TAccumulated, TElement, CancellationToken, ValueTask<TAccumulated>> accumulateAsync)
            => new AsyncEnumerable<TAccumulated>(createAsyncEnumeratorFunctions:
                ct => Functions.ExecuteWithDisposeOnExceptionAsync<IAsyncEnumerator<TElement>, (Func<CancellationToken, ValueTask<bool>> MoveNextAsync, Func<TAccumulated> GetCurrent, Func<ValueTask> DisposeAsync)>(
                    enumerator =>
                    {
                        var currentValue = new[] { initialValue };
                        return
                        (
                            async innerCt =>
                            {
                                if (await enumerator.MoveNextAsync().ConfigureAwait(false))
                                {
                                    // The slot changes only after the await completes, so if
                                    // accumulateAsync throws, Current keeps the previous total.
                                    currentValue[0] = await accumulateAsync(currentValue[0], enumerator.Current, innerCt).ConfigureAwait(false);
                                    return true;
                                }

                                return false;
                            },
                            () => currentValue[0],
                            enumerator.DisposeAsync
                        );
                    },
                    enumerable.GetAsyncEnumerator(ct)
                ).Result
            );

        /// <summary>
        /// Folds the source eagerly until accumulate asks to stop. It returns (true, value) at the
        /// first stop, or otherwise (false, final value), and an empty source gives (false,
        /// initialValue). With initial 0, summing 4, 5, 6 and stopping once the sum exceeds 8, it
        /// returns (true, 9) without reading 6.
        /// </summary>
        public static async ValueTask<(bool Stopped, TAccumulated LastValue)> AggregateStoppableAsync<TElement, TAccumulated>(this IAsyncEnumerable<TElement> enumerable, TAccumulated initialValue, Func<TAccumulated, TElement, (bool Stop, TAccumulated NewValue)> accumulate, CancellationToken cancellationToken)
        {
            bool stopped = false;
            TAccumulated lastValue = initialValue;
            
            var enumerator = enumerable.GetAsyncEnumerator(cancellationToken);
            // The finally block disposes the source on every exit: early stop, normal end, or an
            // exception from the enumerator or from accumulate.
            try
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    // The stop flag and the new value come back together, so the value computed on
                    // the stopping item is the one returned.
                    var accResult = accumulate(lastValue, enumerator.Current);
                    stopped = accResult.Stop;
                    lastValue = accResult.NewValue;
                    
                    if (stopped)
                    {
                        return (stopped, lastValue);
                    }
                }
            }
            finally
            {
                await enumerator.DisposeAsync().ConfigureAwait(false);
            }
            
            // Reached only when the source ends without a stop, so stopped is false here.
            return (stopped, lastValue);
        }

        /// <summary>
        /// Awaiting form of AggregateStoppableAsync. The same cancellationToken goes to the source
        /// enumerator and to each accumulateAsync call.
        /// </summary>
        public static async ValueTask<(bool Stopped, TAccumulated LastValue)> AggregateStoppableAwaitAsync<TElement, TAccumulated>(this IAsyncEnumerable<TElement> enumerable, TAccumulated initialValue, Func<TAccumulated, TElement, CancellationToken, ValueTask<(bool Stop, TAccumulated NewValue)>> accumulateAsync, CancellationToken cancellationToken)
        {
            bool stopped = false;
            TAccumulated lastValue = initialValue;
            
            var enumerator = enumerable.GetAsyncEnumerator(cancellationToken);
            try
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    var accResult = await accumulateAsync(lastValue, enumerator.Current, cancellationToken).ConfigureAwait(false);
                    stopped = accResult.Stop;
                    lastValue = accResult.NewValue;
                    
                    if (stopped)
                    {
                        return (stopped, lastValue);
                    }
                }
            }
            finally
            {
                await enumerator.DisposeAsync().ConfigureAwait(false);
            }
            
            return (stopped, lastValue);
        }

        /// <summary>
        /// Yields source items up to and including the first one that matches predicate, then ends.
        /// For 1, 5, 2 with x &gt; 3 it yields 1 and 5; if nothing matches, the whole source is
        /// yielded.
        /// </summary>
        public static IAsyncEnumerable<T> TakeUntilInclusive<T>(this IAsyncEnumerable<T> enumerable, Func<T, bool> predicate)
            => new AsyncEnumerable<T>(createAsyncEnumeratorFunctions: 
                ct => Functions.ExecuteWithDisposeOnExceptionAsync<IAsyncEnumerator<T>, (Func<CancellationToken, ValueTask<bool>> MoveNextAsync, Func<T> GetCurrent, Func<ValueTask> DisposeAsync)>(
                    enumerator =>
                    {
                        var currentValue = new T[1];
                        var finished = new bool[1];
                        return
                        (
                            async innerCt =>
                            {
                                // Checked before MoveNextAsync, so once the matching item has been
                                // yielded the source is never advanced past it.
                                if(finished[0])
                                {
                                    return false;
                                }
                                
                                if(await enumerator.MoveNextAsync().ConfigureAwait(false))
                                {
                                    var current = enumerator.Current;
                                    currentValue[0] = current;
                                    // The matching item still returns true here; only the call
                                    // after it ends the sequence.
                                    finished[0] = predicate(current);
                                    return true;
                                }

                                return false;
                            },
                            () => currentValue[0],
                            enumerator.DisposeAsync
                        );
                    },
                    enumerable.GetAsyncEnumerator(ct)
                ).Result
            );

        /// <summary>
        /// Awaiting form of TakeUntilInclusive, whose predicate receives the MoveNextAsync token.
        /// </summary>
        public static IAsyncEnumerable<T> TakeUntilInclusiveAwait<T>(this IAsyncEnumerable<T> enumerable, Func<T, CancellationToken, ValueTask<bool>> predicate)
            => new AsyncEnumerable<T>(createAsyncEnumeratorFunctions: 
                ct => Functions.ExecuteWithDisposeOnExceptionAsync<IAsyncEnumerator<T>, (Func<CancellationToken, ValueTask<bool>> MoveNextAsync, Func<T> GetCurrent, Func<ValueTask> DisposeAsync)>(
                    enumerator =>
                    {
                        var currentValue = new T[1];
                        var finished = new bool[1];
                        return
                        (
                            async innerCt =>
                            {
                                if(finished[0])
                                {
                                    return false;
                                }
                                
                                if(await enumerator.MoveNextAsync().ConfigureAwait(false))
                                {
                                    var current = enumerator.Current;
                                    currentValue[0] = current;
                                    // If the predicate throws, the item is already stored as
                                    // Current but finished keeps its old value.
                                    finished[0] = await predicate(current, innerCt).ConfigureAwait(false);
                                    return true;
                                }

                                return false;
                            },
                            () => currentValue[0],
                            enumerator.DisposeAsync
                        );
                    },
                    enumerable.GetAsyncEnumerator(ct)
                ).Result
            );
    }
}
