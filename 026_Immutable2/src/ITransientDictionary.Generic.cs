using System.Collections.Generic;

namespace Immutable2
{
    /// <summary>
    /// Mutable side of IImmutableDictionary&lt;TKey, TValue&gt; for batch edits: keep using the
    /// dictionary each call returns, and end with CreatePersistentCollection.
    /// </summary>
    public interface ITransientDictionary<TKey, TValue> : ICounted,
        IAssociative<TKey, TValue, ITransientDictionary<TKey, TValue>>, IAssociative<TKey, TValue>,
        IDisassociativeStronglyTyped<TKey, ITransientDictionary<TKey, TValue>>, IDisassociativeStronglyTyped<TKey>,
        ILookup<TKey>, ILookupValueStronglyTyped<TKey, TValue>,
        ITransientCollection<IImmutableDictionary<TKey, TValue>>, ITransientCollection,
        IMergeable<TKey, TValue, ITransientDictionary<TKey, TValue>, IImmutableDictionary<TKey, TValue>>,
        IMergeable<TKey, TValue, ITransientDictionary<TKey, TValue>, IEnumerable<AssociativeEntry<TKey, TValue>>>,
        IMergeableAsync<TKey, TValue, ITransientDictionary<TKey, TValue>, IAsyncEnumerable<AssociativeEntry<TKey, TValue>>>
    {
        /// <summary>
        /// The value under the field's key or the key, cast to TValueOther; a missing key throws.
        /// </summary>
        TValueOther Get<TValueOther>(IField field);
        TValueOther Get<TValueOther>(IField<TValueOther> field);
        TValueOther Get<TValueOther>(Field<TValueOther> field);
        TValueOther Get<TValueOther>(TKey key);
    }
}
