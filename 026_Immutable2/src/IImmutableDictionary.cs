using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// Persistent map of object keys to object values: every change returns a new dictionary and
    /// leaves this one as it was.
    /// </summary>
    public interface IImmutableDictionary : ICounted, IEnumerable<AssociativeEntry>, IEquatable<IImmutableDictionary>,
        IAssociative<IImmutableDictionary>, IAssociative, IDisassociative<IImmutableDictionary>, IDisassociative,
        ILookup, ILookupValue, IEditableCollection<ITransientDictionary>, IEditableCollection,
        IMergeable<IImmutableDictionary, IImmutableDictionary>, IMergeable<IImmutableDictionary, IEnumerable<AssociativeEntry>>,
        IMergeableAsync<IImmutableDictionary, IAsyncEnumerable<AssociativeEntry>>,
        IReducible<AssociativeEntry>, IReducible, IMetadataProvider, IMetadataAssigner<IImmutableDictionary>
    {
    }
}
