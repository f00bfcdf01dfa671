namespace Immutable2
{
    /// <summary>
    /// Mutable side of IImmutableList&lt;TValue&gt; for batch edits: keep using the list each call
    /// returns, and end with CreatePersistentCollection.
    /// </summary>
    public interface ITransientList<TValue> : ICounted,
        IAssociative<int, TValue, ITransientList<TValue>>, IAssociative<int, TValue>,
        IAddStronglyTyped<TValue, ITransientList<TValue>>, IAddStronglyTyped<TValue>,
        ILookup<int>, ILookupValueStronglyTyped<int, TValue>, IIndexLookupStronglyTyped<TValue>,
        IIndexAddativeStronglyTyped<TValue, ITransientList<TValue>>, IIndexAddativeStronglyTyped<TValue>,
        ITransientCollection<IImmutableList<TValue>>, ITransientCollection
    {
    }
}
