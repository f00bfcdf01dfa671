using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EnumerableExtensions
{
    public static class Extensions
    {
        /// <summary>
        /// Partition an enumerable into chunks of a specific size. The partitions will eventually get built by
        /// calling addElementToPartition on a partition builder for each element, starting with
        /// createNewPartitionBuilder, and finishing with createPartition on each partition builder. As a
        /// result, this is a bit general. 
        /// </summary>
        /// <param name="enumerable">The enumerable to partition</param>
        /// <param name="createNewPartitionBuilder">A function to create a new partition builder to receive
        /// elements (this will be called iteratively, each time we are populating the next partition)</param>
        /// <param name="addElementToPartitionBuilder">A function to create a new partition builder that results from 
        /// incorporating the next element into the existing partition builder</param>
        /// <param name="createPartition">A function to take a completed partition builder and turn it into a
        /// real partition</param>
        /// <param name="numberPerPartition">The number to put in each partition</param>
        /// <typeparam name="TElement">The type of element to be partitioned</typeparam>
        /// <typeparam name="TPartitionBuilder">The type of partition builder to use</typeparam>
        /// <typeparam name="TPartition">The type of partition produced</typeparam>
        /// <returns>An enumerable of partitions over the enumerable</returns>
        public static IEnumerable<TPartition> Partition<TElement, TPartitionBuilder, TPartition>(this IEnumerable<TElement> enumerable, Func<TPartitionBuilder> createNewPartitionBuilder, Func<TPartitionBuilder, TElement, TPartitionBuilder> addElementToPartitionBuilder, Func<TPartitionBuilder, TPartition> createPartition, int numberPerPartition)
        {
            var n = 0;
            // Assigned before first use, because the builder is created whenever n is zero, and n
            // is zero on the first element.
            TPartitionBuilder currentPartitionBuilder = default;
            foreach (var i in enumerable)
            {
                if (n == 0)
                {
                    currentPartitionBuilder = createNewPartitionBuilder();
                }

                currentPartitionBuilder = addElementToPartitionBuilder(currentPartitionBuilder, i);
                n++;
                // With numberPerPartition of 3 and 7 elements, this yields partitions of 3 and 3,
                // and the final check below yields the last 1. A value of zero or less never
                // matches here, so everything lands in one partition at the end.
                if (n == numberPerPartition)
                {
                    yield return createPartition(currentPartitionBuilder);
                    // Resetting n makes the next element start a fresh builder instead of adding
                    // to the one just handed to createPartition.
                    n = 0;
                }
            }

            // Emits the trailing short partition; an empty enumerable yields no partitions at all.
            if (n > 0)
            {
                yield return createPartition(currentPartitionBuilder);
            }
        }

        /// <summary>
        /// Incrementally aggregate an enumerable, and return all intermediate values (rather than just the final
        /// value).  Think Enumerable.Aggregate, except adding an intermediate result to an enumerable each pass.
        /// </summary>
        /// <param name="enumerable">The enumerable to aggregate</param>
        /// <param name="initialValue">The initial value to accumulate with</param>
        /// <param name="accumulate">The function to use to accumulate each element with the accumlated element</param>
        /// <typeparam name="TElement">The element type</typeparam>
        /// <typeparam name="TAccumulated">The accumulated type</typeparam>
        /// <returns>An aggregation of the enumerable</returns>
        public static IEnumerable<TAccumulated> AggregateIncremental<TElement, TAccumulated>(
            this IEnumerable<TElement> enumerable,
            TAccumulated initialValue,
            Func<TAccumulated, TElement, TAccumulated> accumulate)
        {
            // initialValue itself is never yielded: for 1, 2, 3 with addition from 0, the output
            // is 1, 3, 6.
            var lastValue = initialValue;
            foreach (var element in enumerable)
            {
                lastValue = accumulate(lastValue, element);
                yield return lastValue;
            }
        }

        /// <summary>
        /// Runs accumulate over the elements in order and returns as soon as it reports stop, so
        /// later elements are never enumerated. An empty enumerable returns (false, initialValue).
        /// </summary>
        public static (bool stopped, TAccumulated value) AggregateStoppable<TElement, TAccumulated>(
            this IEnumerable<TElement> enumerable,
            TAccumulated initialValue,
            Func<TAccumulated, TElement, (bool stop, TAccumulated newValue)> accumulate)
        {
            var wasStopped = false;
            var value = initialValue;
            foreach (var element in enumerable)
            {
                (wasStopped, value) = accumulate(value, element);
                if (wasStopped)
                {
                    return (wasStopped, value);
                }
            }

            return (wasStopped, value);
        }

        /// <summary>
        /// Async form of AggregateStoppable: each accumulateAsync call is awaited before the next
        /// element is fetched, so calls never overlap. The token is only passed through to
        /// accumulateAsync; this method does not check it itself.
        /// </summary>
        public static async ValueTask<(bool wasStopped, TAccumulated value)> AggregateStoppableAwaitAsync<TElement,
            TAccumulated>(
            this IEnumerable<TElement> enumerable,
            TAccumulated initialValue,
            Func<TAccumulated, TElement, CancellationToken, ValueTask<(bool stop, TAccumulated newValue)>>
                accumulateAsync,
            CancellationToken cancellationToken)
        {
            var wasStopped = false;
            var value = initialValue;
            foreach (var element in enumerable)
            {
                (wasStopped, value) = await accumulateAsync(value, element, cancellationToken)
                    .ConfigureAwait(false);
                if (wasStopped)
                {
                    return (wasStopped, value);
                }
            }

            return (wasStopped, value);
        }

        /// <summary>
        /// The matching element is yielded before the predicate runs on it, so it is included. If
        /// nothing matches, the whole sequence is returned.
        /// </summary>
        public static IEnumerable<T> TakeUntilInclusive<T>(
            this IEnumerable<T> enumerable,
            Func<T, bool> predicate)
        {
            foreach (var element in enumerable)
            {
                yield return element;
                if (predicate(element))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// For a, b, c with separator "-", this yields a, -, b, -, c. Empty input yields nothing,
        /// and a single item yields no separator.
        /// </summary>
        public static IEnumerable<T> Interpose<T>(
            this IEnumerable<T> enumerable,
            T separator)
        {
            using var enumerator = enumerable.GetEnumerator();
            if (!enumerator.MoveNext())
            {
                yield break;
            }

            // Yielding the first item outside the loop keeps a separator from appearing before it
            // or after the last item.
            yield return enumerator.Current;
            while (enumerator.MoveNext())
            {
                yield return separator;
                yield return enumerator.Current;
            }
        }

        /// <summary>
        /// Enumerates values again on each pass, so the caller must bound the result, for example
        /// with Take. With an empty source the inner loop yields nothing, so the outer loop spins
        /// forever once enumeration starts.
        /// </summary>
        public static IEnumerable<T> Cycle<T>(
            this IEnumerable<T> values)
        {
            while (true)
            {
                foreach (var item in values)
                {
                    yield return item;
                }
            }
        }
    }
}
