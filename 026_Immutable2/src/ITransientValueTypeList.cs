namespace Immutable2
{
    /// <summary>
    /// Mutable side of IImmutableValueTypeList&lt;T&gt; for batch edits: keep using the list each
    /// call returns, and end with CreatePersistentCollection.
    /// </summary>
    public interface ITransientValueTypeList<T> : ICounted,
        IAssociative<ITransientValueTypeList<T>>, IAssociative,
        IAdd<ITransientValueTypeList<T>>, IAdd, IAddStronglyTyped<T, ITransientValueTypeList<T>>, IAddStronglyTyped<T>,
        ILookup, ILookupValue, ILookupValueStronglyTyped<T>, IIndexLookup, IIndexLookupStronglyTyped<T>,
        IIndexAddative<ITransientValueTypeList<T>>, IIndexAddative,
        IIndexAddativeStronglyTyped<T, ITransientValueTypeList<T>>, IIndexAddativeStronglyTyped<T>,
        ITransientCollection<IImmutableValueTypeList<T>>, ITransientCollection
        where T : struct
    {
        /// <summary>
        /// The element at the index, typed; hides the object indexer of IIndexLookup.
        /// </summary>
        new T this[int index] { get; }
    }
}
