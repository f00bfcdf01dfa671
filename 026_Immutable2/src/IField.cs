/*
 * Describes a key object together with a value Type. Get and TryGet read through an ILookupValue,
 * whose own Get and TryGet accept an IField, so a read can start from either side. The typed form
 * returns TValue directly and builds an AssociativeEntry that association calls accept.
 */
using System;

namespace Immutable2
{
    public interface IField
    {
        object KeyInstance { get; }

        T GetKeyInstanceAs<T>();

        Type ValueType { get; }

        TValue Get<TValue>(ILookupValue lookup);

        TValue Get<TValue>(ILookupValue lookup,
            TValue defaultValue);

        bool TryGet<TValue>(ILookupValue lookup, out TValue value);
    }

    public interface IField<TValue> : IField
    {
        new TValue Get(ILookupValue lookup);

        new TValue Get(ILookupValue lookup,
            TValue defaultValue);

        new bool TryGet(ILookupValue lookup, out TValue value);

        AssociativeEntry CreateEntry(TValue value);
    }
}
