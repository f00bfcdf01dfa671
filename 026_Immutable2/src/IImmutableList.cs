using System;
using System.Collections.Generic;

namespace Immutable2
{
    /// <summary>
    /// Persistent indexed list of objects: every change returns a new list and leaves this one as it
    /// was. Keys are the indexes.
    /// </summary>
    public interface IImmutableList : ICounted, IEnumerable<object>, IEquatable<IImmutableList>, IReversible<object>,
        IAssociative<IImmutableList>, IAssociative, IAdd<IImmutableList>, IAdd, ILookup, ILookupValue,
        IIndexLookup, IIndexAddative<IImmutableList>, IIndexAddative, ISliceable<IImmutableList>, ISliceable,
        IEditableCollection<ITransientList>, IEditableCollection, IReducible<object>, IReducible
    {
    }
}
