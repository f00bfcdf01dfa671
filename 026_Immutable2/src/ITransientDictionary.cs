using System.Collections.Generic;

namespace Immutable2
{
    /// <summary>
    /// Mutable side of IImmutableDictionary for batch edits: keep using the dictionary each call
    /// returns, and end with CreatePersistentCollection.
    /// </summary>
    public interface ITransientDictionary : ICounted,
        IAssociative<ITransientDictionary>, IAssociative, IDisassociative<ITransientDictionary>, IDisassociative,
        ILookup, ILookupValue, ITransientCollection<IImmutableDictionary>, ITransientCollection,
        IMergeable<ITransientDictionary, IImmutableDictionary>, IMergeable<ITransientDictionary, IEnumerable<AssociativeEntry>>,
        IMergeableAsync<ITransientDictionary, IAsyncEnumerable<AssociativeEntry>>
    {
    }
}
