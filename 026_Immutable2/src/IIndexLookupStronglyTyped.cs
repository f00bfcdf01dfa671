/*
 * Declares reads by int index, with an optional default value and a read-only indexer. The untyped
 * indexer returns object, while the typed one returns T.
 */
namespace Immutable2
{
    public interface IIndexLookup
    { 
        TValue GetAt<TValue>(int index);

        TValue GetAt<TValue>(int index,
            TValue defaultValue);

        object this[int index] { get; }
    }

    public interface IIndexLookupStronglyTyped<T>
    {
        T GetAt(int index);

        T GetAt(int index,
            T defaultValue);

        T this[int index] { get; }
    }
}
