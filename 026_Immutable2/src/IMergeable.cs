/*
 * Declares merging a TToBeMerged into a TImplementation. MergeWith also takes a callback that
 * receives a key and two TValue values and returns a TValue. The first interface chooses key and
 * value types per call, and the second fixes them on the interface.
 */
using System;

namespace Immutable2
{
    public interface IMergeable<TImplementation, TToBeMerged>
    {
        TImplementation Merge(TToBeMerged toBeMerged);

        TImplementation MergeWith<TKey, TValue>(TToBeMerged toBeMerged,
            Func<TKey, TValue, TValue, TValue> mergeValuesForKey);
    }

    public interface IMergeable<TKey, TValue, TImplementation, TToBeMerged>
    {
        TImplementation Merge(TToBeMerged toBeMerged);

        TImplementation MergeWith(TToBeMerged toBeMerged,
            Func<TKey, TValue, TValue, TValue> mergeValuesForKey);
    }
}
