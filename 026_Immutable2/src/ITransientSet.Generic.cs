namespace Immutable2
{
    /// <summary>
    /// Mutable side of IImmutableSet&lt;TKey&gt; for batch edits: keep using the set each call
    /// returns, and end with CreatePersistentCollection.
    /// </summary>
    public interface ITransientSet<TKey> : ICounted,
        IAddStronglyTyped<TKey, ITransientSet<TKey>>, IAddStronglyTyped<TKey>,
        IRemoveStronglyTyped<TKey, ITransientSet<TKey>>, IRemoveStronglyTyped<TKey>, ILookup<TKey>,
        ITransientCollection<IImmutableSet<TKey>>, ITransientCollection
    {
    }
}
