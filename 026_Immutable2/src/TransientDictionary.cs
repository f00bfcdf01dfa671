/*
 * Wraps a Clojure ITransientMap behind the typed ITransientDictionary interface. Each add, remove,
 * lookup and merge becomes a call to assoc, without, valAt or containsKey. Every updating method
 * passes the map returned by the latest Clojure call forward and hands the final map to
 * WrapMapIfNecessary. That method returns this wrapper when the map changed in place, and a new
 * wrapper when Clojure returned another instance. Lookups pass a shared sentinel as the default,
 * so a missing key is told apart from a stored null. CreatePersistentCollection ends editing by
 * turning the map into an ImmutableDictionary.
 */
using clojure.lang;
using Immutable2.Internal;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
  /// <summary>
  /// m_map is readonly, so after an update that returns a new wrapper this instance still points at
  /// the old map; callers must go on with the returned dictionary.
  /// </summary>
  public sealed class TransientDictionary<TKey, TValue>
    : ITransientDictionary<TKey, TValue>
  {
    /// <summary>
    /// The one wrapped map; it is never reassigned, so each wrapper stays bound to a single map
    /// instance for its whole life.
    /// </summary>
    private readonly ITransientMap m_map;
    /// <summary>
    /// The map is stored as given, with no null check and no copy, so the wrapper shares it with
    /// whoever created it.
    /// </summary>
    internal TransientDictionary(ITransientMap map)
    {
      m_map = map;
    }

    /// <summary>
    /// Counted on the wrapped map at call time, so it reflects in-place updates made through any
    /// wrapper of the same map.
    /// </summary>
    public int Count => m_map.count();

#region Associate
#region Whole object
    /// <summary>
    /// Adds or replaces one entry; the null-forgiving operator only silences the nullable warning,
    /// so a null key goes straight to assoc.
    /// </summary>
    public ITransientDictionary<TKey, TValue> Associate(TKey key, TValue value)
    {
      var gres = m_map.assoc(key!, value!);

      // assoc may update in place or return a new map, and the choice of wrapper follows from
      // which one happened.
      return WrapMapIfNecessary(gres);
    }

    /// <summary>
    /// The entry overloads unpack Key and Value and reuse the single-pair Associate.
    /// </summary>
    public ITransientDictionary<TKey, TValue> Associate(AssociativeEntry<TKey, TValue> associativeEntry)
      => Associate(associativeEntry.Key, associativeEntry.Value);

    public ITransientDictionary<TKey, TValue> Associate(IAssociativeEntry<TKey, TValue> associativeEntry)
      => Associate(associativeEntry.Key, associativeEntry.Value);
#endregion
#region Key value pair enumerable(s)
    /// <summary>
    /// A flat key/value sequence is handled by the shared helper, which takes and returns the wider
    /// ITransientAssociative type.
    /// </summary>
    public ITransientDictionary<TKey, TValue> Associate(params object[] keyValuePairs)
    {
      // Typed as ITransientAssociative to match the helper's parameter and return type.
      ITransientAssociative result = m_map;
      result = Internal.Functions.AssociateKeyValuePairs<TKey, TValue>(keyValuePairs, result);
      // Casts back to ITransientMap; the cast throws InvalidCastException if the helper's result
      // is not an ITransientMap.
      return WrapMapIfNecessary((ITransientMap)result);
    }

    public ITransientDictionary<TKey, TValue> Associate(IEnumerable<object> keyValuePairs)
    {
      ITransientAssociative result = m_map;
      result = Internal.Functions.AssociateKeyValuePairs<TKey, TValue>(keyValuePairs, result);
      return WrapMapIfNecessary((ITransientMap)result);
    }

    /// <summary>
    /// Awaits the helper without resuming on the captured context and forwards the cancellation
    /// token to it.
    /// </summary>
    public async ValueTask<ITransientDictionary<TKey, TValue>> AssociateAsync(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
    {
      ITransientAssociative result = m_map;
      result = await Internal.Functions.AssociateKeyValuePairsAsync<TKey, TValue>(keyValuePairs, result, cancellationToken).ConfigureAwait(false);
      return WrapMapIfNecessary((ITransientMap)result);
    }
#endregion
#region Associative entry enumerable(s)
    /// <summary>
    /// Same pattern as the key/value overloads, but each item already carries a typed key and
    /// value.
    /// </summary>
    public ITransientDictionary<TKey, TValue> Associate(IEnumerable<AssociativeEntry<TKey, TValue>> associativeEntries)
    {
      ITransientAssociative result = m_map;
      result = Internal.Functions.AssociateEntries<TKey, TValue>(associativeEntries, result);
      return WrapMapIfNecessary((ITransientMap)result);
    }

    public async ValueTask<ITransientDictionary<TKey, TValue>> AssociateAsync(IAsyncEnumerable<AssociativeEntry<TKey, TValue>> associativeEntries, CancellationToken cancellationToken)
    {
      ITransientAssociative result = m_map;
      result = await Internal.Functions.AssociateEntriesAsync<TKey, TValue>(associativeEntries, result, cancellationToken).ConfigureAwait(false);
      return WrapMapIfNecessary((ITransientMap)result);
    }

    public ITransientDictionary<TKey, TValue> Associate(IEnumerable<IAssociativeEntry<TKey, TValue>> associativeEntries)
    {
      ITransientAssociative result = m_map;
      result = Internal.Functions.AssociateEntries<TKey, TValue>(associativeEntries, result);
      return WrapMapIfNecessary((ITransientMap)result);
    }

    public async ValueTask<ITransientDictionary<TKey, TValue>> AssociateAsync(IAsyncEnumerable<IAssociativeEntry<TKey, TValue>> associativeEntries, CancellationToken cancellationToken)
    {
      ITransientAssociative result = m_map;
      result = await Internal.Functions.AssociateEntriesAsync<TKey, TValue>(associativeEntries, result, cancellationToken).ConfigureAwait(false);
      return WrapMapIfNecessary((ITransientMap)result);
    }
#endregion
#region Associative entry parameter enumerable(s)
    public ITransientDictionary<TKey, TValue> Associate(params AssociativeEntry<TKey, TValue>[] associativeEntries)
    {
      ITransientAssociative result = m_map;
      // The cast pins the call to the IEnumerable overload of the helper, so the array is
      // processed as one sequence of entries.
      result = Internal.Functions.AssociateEntries<TKey, TValue>((IEnumerable<AssociativeEntry<TKey, TValue>>)associativeEntries, result);
      return WrapMapIfNecessary((ITransientMap)result);
    }

    public ITransientDictionary<TKey, TValue> Associate(params IAssociativeEntry<TKey, TValue>[] associativeEntries)
    {
      ITransientAssociative result = m_map;
      result = Internal.Functions.AssociateEntries<TKey, TValue>((IEnumerable<IAssociativeEntry<TKey, TValue>>)associativeEntries, result);
      return WrapMapIfNecessary((ITransientMap)result);
    }
#endregion
#region Prefer over non-generic interface member
    /// <summary>
    /// Generic-return forms run the matching typed method and cast its result through object; the
    /// cast throws InvalidCastException unless the returned TransientDictionary is a
    /// TImplementation.
    /// </summary>
    public TImplementation Associate<TImplementation>(params object[] keyValuePairs) => (TImplementation)(object)Associate(keyValuePairs);
    public TImplementation Associate<TImplementation>(IEnumerable<object> keyValuePairs) => (TImplementation)(object)Associate(keyValuePairs);
    public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken) => (TImplementation)(object)await AssociateAsync(keyValuePairs, cancellationToken).ConfigureAwait(false);
    
    public TImplementation Associate<TImplementation>(IEnumerable<AssociativeEntry<TKey, TValue>> associativeEntries) => (TImplementation)(object)Associate(associativeEntries);
    public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<AssociativeEntry<TKey, TValue>> associativeEntries, CancellationToken cancellationToken) => (TImplementation)(object)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);
    
    public TImplementation Associate<TImplementation>(IEnumerable<IAssociativeEntry<TKey, TValue>> associativeEntries) => (TImplementation)(object)Associate(associativeEntries);
    public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<IAssociativeEntry<TKey, TValue>> associativeEntries, CancellationToken cancellationToken) => (TImplementation)(object)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);

    public TImplementation Associate<TImplementation>(params AssociativeEntry<TKey, TValue>[] associativeEntries) => (TImplementation)(object)Associate(associativeEntries);
    public TImplementation Associate<TImplementation>(params IAssociativeEntry<TKey, TValue>[] associativeEntries) => (TImplementation)(object)Associate(associativeEntries);
#endregion
#endregion

#region Disassociate
#region Keys
    /// <summary>
    /// Removes one key through without; the wrapping rule is the same as in Associate.
    /// </summary>
    public ITransientDictionary<TKey, TValue> Disassociate(TKey key)
    {
      var gres = m_map.without(key!);
      return WrapMapIfNecessary(gres);
    }

    /// <summary>
    /// The field overloads cast KeyInstance to TKey first, so a field whose key is not a TKey
    /// throws InvalidCastException before the map is touched.
    /// </summary>
    public ITransientDictionary<TKey, TValue> Disassociate(IField field)
    {
      return Disassociate((TKey)field.KeyInstance);
    }

    public ITransientDictionary<TKey, TValue> Disassociate<TValueOther>(IField<TValueOther> field)
    {
      return Disassociate((TKey)field.KeyInstance);
    }
    public ITransientDictionary<TKey, TValue> Disassociate<TValueOther>(Field<TValueOther> field)
    {
      return Disassociate((TKey)field.KeyInstance);
    }

    /// <summary>
    /// Each without call may return a different map, so the loop carries the latest one forward; an
    /// empty sequence leaves result as m_map, and this wrapper is returned.
    /// </summary>
    public ITransientDictionary<TKey, TValue> Disassociate(IEnumerable<TKey> keys)
    {
      ITransientMap result = m_map;
      foreach (var currentKeyInstance in keys)
      {
        result = result.without(currentKeyInstance!);
      }
      return WrapMapIfNecessary(result);
    }

    public async ValueTask<ITransientDictionary<TKey, TValue>> DisassociateAsync(IAsyncEnumerable<TKey> keys, CancellationToken cancellationToken)
    {
      ITransientMap result = m_map;
      // WithCancellation hands the token to the async enumerator; if cancelled partway, keys
      // removed before that point may already be gone from a map updated in place.
      await foreach(var currentKeyInstance in keys.ConfigureAwait(false).WithCancellation(cancellationToken))
      {
        result = result.without(currentKeyInstance!);
      }
      return WrapMapIfNecessary(result);
    }

    /// <summary>
    /// Fields are projected to keys lazily, so each TKey cast runs while the key overload
    /// enumerates.
    /// </summary>
    public ITransientDictionary<TKey, TValue> Disassociate(IEnumerable<IField> fields) => Disassociate(fields.Select(k => (TKey)k.KeyInstance));
    public ValueTask<ITransientDictionary<TKey, TValue>> DisassociateAsync(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken) => DisassociateAsync(fields.Select(k => (TKey)k.KeyInstance), cancellationToken);

    public ITransientDictionary<TKey, TValue> Disassociate<TValueOther>(IEnumerable<IField<TValueOther>> fields) => Disassociate(fields.Select(k => (TKey)k.KeyInstance));
    public ValueTask<ITransientDictionary<TKey, TValue>> DisassociateAsync<TValueOther>(IAsyncEnumerable<IField<TValueOther>> fields, CancellationToken cancellationToken) => DisassociateAsync(fields.Select(k => (TKey)k.KeyInstance), cancellationToken);

    public ITransientDictionary<TKey, TValue> Disassociate<TValueOther>(IEnumerable<Field<TValueOther>> fields) => Disassociate(fields.Select(k => (TKey)k.KeyInstance));
    public ValueTask<ITransientDictionary<TKey, TValue>> DisassociateAsync<TValueOther>(IAsyncEnumerable<Field<TValueOther>> fields, CancellationToken cancellationToken) => DisassociateAsync(fields.Select(k => (TKey)k.KeyInstance), cancellationToken);

    /// <summary>
    /// An indexed loop over the params array, carrying the latest map forward in the same way.
    /// </summary>
    public ITransientDictionary<TKey, TValue> Disassociate(params TKey[] keys)
    {
      ITransientMap result = m_map;
      for (var i = 0; i < keys.Length; i++)
      {
        result = result.without(keys[i]!);
      }
      return WrapMapIfNecessary(result);
    }

    /// <summary>
    /// Unlike the single-field overloads, these pass KeyInstance to without as an object with no
    /// cast to TKey, so a key of another type raises no InvalidCastException here.
    /// </summary>
    public ITransientDictionary<TKey, TValue> Disassociate(params IField[] fields)
    {
      ITransientMap result = m_map;
      for (var i = 0; i < fields.Length; i++)
      {
        result = result.without(fields[i].KeyInstance);
      }
      return WrapMapIfNecessary(result);
    }

    public ITransientDictionary<TKey, TValue> Disassociate<TValueOther>(params IField<TValueOther>[] fields)
    {
      ITransientMap result = m_map;
      for (var i = 0; i < fields.Length; i++)
      {
        result = result.without(fields[i].KeyInstance);
      }
      return WrapMapIfNecessary(result);
    }

    public ITransientDictionary<TKey, TValue> Disassociate<TValueOther>(params Field<TValueOther>[] fields)
    {
      ITransientMap result = m_map;
      for (var i = 0; i < fields.Length; i++)
      {
        result = result.without(fields[i].KeyInstance);
      }
      return WrapMapIfNecessary(result);
    }
#endregion
#region Prefer over non-generic interface member
    /// <summary>
    /// Generic-return forms of the removal methods; each casts the typed result through object to
    /// TImplementation.
    /// </summary>
    public TImplementation Disassociate<TImplementation>(TKey key) => (TImplementation)(object)Disassociate(key);
    public TImplementation Disassociate<TImplementation>(IField field) => (TImplementation)(object)Disassociate(field);
    public TImplementation Disassociate<TValueOther, TImplementation>(IField<TValueOther> field) => (TImplementation)(object)Disassociate<TValueOther>(field);
    public TImplementation Disassociate<TValueOther, TImplementation>(Field<TValueOther> field) => (TImplementation)(object)Disassociate<TValueOther>(field);
    
    public TImplementation Disassociate<TImplementation>(IEnumerable<TKey> keys) => (TImplementation)(object)Disassociate(keys);
    public async ValueTask<TImplementation> DisassociateAsync<TImplementation>(IAsyncEnumerable<TKey> keys, CancellationToken cancellationToken) => (TImplementation)(object)await DisassociateAsync(keys, cancellationToken).ConfigureAwait(false);

    public TImplementation Disassociate<TImplementation>(IEnumerable<IField> fields) => (TImplementation)(object)Disassociate(fields);
    public async ValueTask<TImplementation> DisassociateAsync<TImplementation>(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken) => (TImplementation)(object)await DisassociateAsync(fields, cancellationToken).ConfigureAwait(false);

    public TImplementation Disassociate<TValueOther, TImplementation>(IEnumerable<IField<TValueOther>> fields) => (TImplementation)(object)Disassociate<TValueOther>(fields);
    public async ValueTask<TImplementation> DisassociateAsync<TValueOther, TImplementation>(IAsyncEnumerable<IField<TValueOther>> fields, CancellationToken cancellationToken) => (TImplementation)(object)await DisassociateAsync<TValueOther>(fields, cancellationToken).ConfigureAwait(false);
    
    public TImplementation Disassociate<TValueOther, TImplementation>(IEnumerable<Field<TValueOther>> fields) => (TImplementation)(object)Disassociate<TValueOther>(fields);
    public async ValueTask<TImplementation> DisassociateAsync<TValueOther, TImplementation>(IAsyncEnumerable<Field<TValueOther>> fields, CancellationToken cancellationToken) => (TImplementation)(object)await DisassociateAsync<TValueOther>(fields, cancellationToken).ConfigureAwait(false);

    public TImplementation Disassociate<TImplementation>(params TKey[] keys) => (TImplementation)(object)Disassociate(keys);
    public TImplementation Disassociate<TImplementation>(params IField[] fields) => (TImplementation)(object)Disassociate(fields);
    public TImplementation Disassociate<TValueOther, TImplementation>(params IField<TValueOther>[] fields) => (TImplementation)(object)Disassociate<TValueOther>(fields);
    public TImplementation Disassociate<TValueOther, TImplementation>(params Field<TValueOther>[] fields) => (TImplementation)(object)Disassociate<TValueOther>(fields);
#endregion
#endregion

#region Get / Lookup
    /// <summary>
    /// Field lookups cast KeyInstance to TKey and defer to the key lookup.
    /// </summary>
    public TValueOther Get<TValueOther>(IField field) => Get<TValueOther>((TKey)field.KeyInstance);
    public TValueOther Get<TValueOther>(IField<TValueOther> field) => Get<TValueOther>((TKey)field.KeyInstance);
    public TValueOther Get<TValueOther>(Field<TValueOther> field) => Get<TValueOther>((TKey)field.KeyInstance);

    /// <summary>
    /// Returns the stored value cast to TValueOther, so a stored value of another type throws
    /// InvalidCastException.
    /// </summary>
    public TValueOther Get<TValueOther>(TKey key)
    {
      // Constants.Default is the not-found marker: valAt returns it for an absent key, so a stored
      // null or default value still counts as found.
      var defaultValue = Constants.Default;
      var value = m_map.valAt(key!, defaultValue);
      if (value == defaultValue)
      {
        // For a missing key, the message shows the key's ToString, or <null> for a null key.
        throw new KeyNotFoundException($"No entry was found for key: {key?.ToString() ?? "<null>"}");
      }
      return (TValueOther)value;
    }
#endregion

    /// <summary>
    /// persistent() ends the transient's editing phase; under Clojure's transient rules the map,
    /// and so this wrapper, rejects further updates afterwards.
    /// </summary>
    public IImmutableDictionary<TKey, TValue> CreatePersistentCollection() => new ImmutableDictionary<TKey, TValue>(m_map.persistent());
    /// <summary>
    /// The explicit non-generic interface member forwards to the typed version.
    /// </summary>
    IEditableCollection ITransientCollection.CreatePersistentCollection() => CreatePersistentCollection();

    /// <summary>
    /// Generic-return forms of the single-entry Associate.
    /// </summary>
    public TImplementation Associate<TImplementation>(TKey key, TValue value) => (TImplementation)(object)Associate(key, value);
    public TImplementation Associate<TImplementation>(AssociativeEntry<TKey, TValue> associativeEntry) => (TImplementation)(object)Associate(associativeEntry);
    public TImplementation Associate<TImplementation>(IAssociativeEntry<TKey, TValue> associativeEntry) => (TImplementation)(object)Associate(associativeEntry);

    /// <summary>
    /// Merge without a combiner is plain association, so incoming values replace existing ones. The
    /// cast requires the dictionary to enumerate as AssociativeEntry items; otherwise it throws
    /// InvalidCastException.
    /// </summary>
    public ITransientDictionary<TKey, TValue> Merge(IImmutableDictionary<TKey, TValue> toBeMerged) => Associate((IEnumerable<AssociativeEntry<TKey, TValue>>)toBeMerged);
    public ITransientDictionary<TKey, TValue> MergeWith(IImmutableDictionary<TKey, TValue> toBeMerged, System.Func<TKey, TValue, TValue, TValue> mergeValuesForKey) => MergeWith((IEnumerable<AssociativeEntry<TKey, TValue>>)toBeMerged, mergeValuesForKey);
    public ITransientDictionary<TKey, TValue> Merge(IEnumerable<AssociativeEntry<TKey, TValue>> toBeMerged) => Associate(toBeMerged);
    /// <summary>
    /// Folds the entries into this dictionary, starting from this wrapper and feeding each step's
    /// returned dictionary to the next step. For a key that is present, the value stored is
    /// mergeValuesForKey(key, existing, incoming). With addition, {a:1} merged with (a,2),(b,3)
    /// gives a:3 and b:3. A later duplicate (a,5) would then see 3 and store 8.
    /// </summary>
    public ITransientDictionary<TKey, TValue> MergeWith(IEnumerable<AssociativeEntry<TKey, TValue>> toBeMerged, System.Func<TKey, TValue, TValue, TValue> mergeValuesForKey)
    {
      // These locals are captured by the lambda and overwritten at each step, which works because
      // Aggregate runs the lambda one entry at a time.
      TKey key; TValue value;
      return toBeMerged.Aggregate((ITransientDictionary<TKey, TValue>)this, (result, kvp) =>
      {
        key = kvp.Key;
        // TryGet runs on the running result, not on m_map, so entries added earlier in this merge
        // are visible.
        if (result.TryGet(key, out value))
          return result.Associate(key, mergeValuesForKey(key, value, kvp.Value));
        else
          return result.Associate(key, kvp.Value);
      });
    }
    /// <summary>
    /// An async merge without a combiner is async association.
    /// </summary>
    public ValueTask<ITransientDictionary<TKey, TValue>> MergeAsync(IAsyncEnumerable<AssociativeEntry<TKey, TValue>> toBeMerged, CancellationToken cancellationToken) => AssociateAsync(toBeMerged, cancellationToken);
    /// <summary>
    /// An async fold like MergeWith; the combiner is awaited with the fold's cancellation token,
    /// and continuations do not resume on the captured context.
    /// </summary>
    public ValueTask<ITransientDictionary<TKey, TValue>> MergeWithAsync(IAsyncEnumerable<AssociativeEntry<TKey, TValue>> toBeMerged, System.Func<TKey, TValue, TValue, CancellationToken, ValueTask<TValue>> mergeValuesForKeyAsync, CancellationToken cancellationToken)
      => toBeMerged.AggregateAwaitWithCancellationAsync((ITransientDictionary<TKey, TValue>)this, async (result, kvp, ct) =>
      {
        var key = kvp.Key;
        if (result.TryGet(key, out var value))
          return result.Associate(key, await mergeValuesForKeyAsync(key, value, kvp.Value, ct).ConfigureAwait(false));
        else
          return result.Associate(key, kvp.Value);
      }, cancellationToken);

    /// <summary>
    /// Casts the map to ITransientAssociative2, which supplies containsKey; a map lacking that
    /// interface throws InvalidCastException. This tests presence, not the stored value.
    /// </summary>
    public bool ContainsKey(TKey key) => ((ITransientAssociative2)m_map).containsKey(key!);
    public bool ContainsKey(IField field) => ContainsKey((TKey)field.KeyInstance);
    public bool ContainsKey<TValueOther>(IField<TValueOther> field) => ContainsKey((TKey)field.KeyInstance);
    public bool ContainsKey<TValueOther>(Field<TValueOther> field) => ContainsKey((TKey)field.KeyInstance);

    /// <summary>
    /// Same sentinel check as Get&lt;TValueOther&gt;, returning the value cast to TValue.
    /// </summary>
    public TValue Get(TKey key)
    {
      var defaultValue = Constants.Default;
      var value = m_map.valAt(key!, defaultValue);
      if (value == defaultValue)
      {
        throw new KeyNotFoundException($"No entry was found for key: {key?.ToString() ?? "<null>"}");
      }
      return (TValue)value;
    }
    /// <summary>
    /// No sentinel here: a missing key yields defaultValue, which cannot be told apart from a
    /// stored value equal to it.
    /// </summary>
    public TValue Get(TKey key, TValue defaultValue)
    {
      return (TValue)m_map.valAt(key!, defaultValue!);
    }
    /// <summary>
    /// Returns false with value set to default when valAt returns the sentinel. Otherwise it
    /// returns true with the cast value, including a stored null.
    /// </summary>
    public bool TryGet(TKey key, [MaybeNullWhen(false)] out TValue value)
    {
      var defaultValue = Constants.Default;
      var result = m_map.valAt(key!, defaultValue);
      if (result == defaultValue)
      {
        value = default!;
        return false;
      }
      value = (TValue)result;
      return true;
    }

    /// <summary>
    /// Compared by reference: an in-place update returns the same map, so this wrapper is reused
    /// without allocating. A different instance gets a fresh wrapper, and this one stays bound to
    /// the old map.
    /// </summary>
    [ExcludeFromCodeCoverage]
    private ITransientDictionary<TKey, TValue> WrapMapIfNecessary(ITransientMap map)
    {
      return (map == m_map)
        ? this
        : new TransientDictionary<TKey, TValue>(map);
    }
  }
}
