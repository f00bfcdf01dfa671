namespace Immutable2
{
    /// <summary>
    /// Mutable side of IImmutableSet for batch edits: keep using the set each call returns, and end
    /// with CreatePersistentCollection.
    /// </summary>
    public interface ITransientSet : ICounted,
        IAdd<ITransientSet>, IAdd, IRemove<ITransientSet>, IRemove, ILookup,
        ITransientCollection<IImmutableSet>, ITransientCollection
    {
    }
}
