namespace Immutable2
{
    /// <summary>
    /// Mutable side of IImmutableList for batch edits: keep using the list each call returns, and
    /// end with CreatePersistentCollection.
    /// </summary>
    public interface ITransientList : ICounted,
        IAssociative<ITransientList>, IAssociative, IAdd<ITransientList>, IAdd, ILookup, ILookupValue,
        IIndexLookup, IIndexAddative<ITransientList>, IIndexAddative,
        ITransientCollection<IImmutableList>, ITransientCollection
    {
    }
}
