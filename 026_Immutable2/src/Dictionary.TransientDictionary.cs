/*
 * Wraps a Clojure transient map behind the library's transient dictionary interfaces, so a
 * dictionary can be edited in place and then frozen into an ImmutableDictionary. Each editing call
 * forwards to the map's assoc or without and passes the returned map to WrapMapIfNecessary, which
 * reuses this wrapper when the map is unchanged in identity and otherwise wraps the new map.
 * Callers must therefore always continue with the returned ITransientDictionary, not the one they
 * called on. Lookups use a sentinel object to tell a missing key from a stored null. Merges fold
 * entries through the same Associate calls, optionally combining values for keys that already
 * exist.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Immutable2.Internal;

namespace Immutable2
{
	/// <summary>
	/// Holds one transient map reference; every edit may hand back a different wrapper, so chains
	/// of calls must thread the result through rather than reuse the receiver.
	/// </summary>
	public sealed class TransientDictionary : ITransientDictionary, IAssociative<ITransientDictionary>, IAssociative, IDisassociative<ITransientDictionary>, IDisassociative, ICounted, ILookup, ILookupValue, ITransientCollection<IImmutableDictionary>, ITransientCollection, IMergeable<ITransientDictionary, IImmutableDictionary>, IMergeable<ITransientDictionary, System.Collections.Generic.IEnumerable<AssociativeEntry>>, IMergeableAsync<ITransientDictionary, IAsyncEnumerable<AssociativeEntry>>
	{
		//
		// Fields

		private readonly clojure.lang.ITransientMap m_map;

		//
		//  Ctors

		internal TransientDictionary(clojure.lang.ITransientMap map)
		{
			// The map reference is stored as given and shared with the caller; all reads and edits
			// act on that same object.
			m_map = map;
		}

		//  Interface: IReadonlyCountableCollection<out TKey, out TValue>

		public int Count => m_map.count();

		//  Interface: ITransientAssociative<in TKey, in TValue, out TAssociative>

		public ITransientDictionary Associate(object key, object value)
		{
			// A Clojure transient's assoc may mutate and return the same map, or return a
			// different map object, so the result is routed through WrapMapIfNecessary rather than
			// returning this directly.
			var result = m_map.assoc(key, value);
			return WrapMapIfNecessary(result);
		}

		public ITransientDictionary Associate(AssociativeEntry associativeEntry)
		{
			var key = associativeEntry.Key;
			// Keys that CheckIfShouldSkipAssociativeEntryKey reports are ignored, and this wrapper
			// is returned with the map untouched.
			if (Internal.Functions.CheckIfShouldSkipAssociativeEntryKey(key))
				return this;
			return Associate(key, associativeEntry.Value);
		}

		public ITransientDictionary Associate(IAssociativeEntry associativeEntry)
		{
			var key = associativeEntry.Key;
			if (Internal.Functions.CheckIfShouldSkipAssociativeEntryKey(key))
				return this;
			return Associate(key, associativeEntry.Value);
		}

		public ITransientDictionary Associate(params object[] keyValuePairs)
		{
			// Typed as ITransientAssociative because the shared helper works at that level; the
			// cast back to ITransientMap relies on the helper returning the map it was given or
			// one produced by its assoc calls.
			clojure.lang.ITransientAssociative result = m_map;
			result = Internal.Functions.AssociateKeyValuePairs(keyValuePairs, result);
			return WrapMapIfNecessary((clojure.lang.ITransientMap)result);
		}

		public ITransientDictionary Associate(System.Collections.Generic.IEnumerable<object> keyValuePairs)
		{
			clojure.lang.ITransientAssociative result = m_map;
			result = Internal.Functions.AssociateKeyValuePairs(keyValuePairs, result);
			return WrapMapIfNecessary((clojure.lang.ITransientMap)result);
		}

		public async ValueTask<ITransientDictionary> AssociateAsync(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
		{
			clojure.lang.ITransientAssociative result = m_map;
			// ConfigureAwait(false) lets the continuation run without the captured synchronization
			// context; the helper receives the token and is responsible for honouring it.
			result = await Internal.Functions.AssociateKeyValuePairsAsync(keyValuePairs, result, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			return WrapMapIfNecessary((clojure.lang.ITransientMap)result);
		}

		public ITransientDictionary Associate(System.Collections.Generic.IEnumerable<AssociativeEntry> associativeEntries)
		{
			clojure.lang.ITransientAssociative result = m_map;
			result = Internal.Functions.AssociateEntries(associativeEntries, result);
			return WrapMapIfNecessary((clojure.lang.ITransientMap)result);
		}

		public async ValueTask<ITransientDictionary> AssociateAsync(IAsyncEnumerable<AssociativeEntry> associativeEntries, CancellationToken cancellationToken)
		{
			clojure.lang.ITransientAssociative result = m_map;
			result = await Internal.Functions.AssociateEntriesAsync(associativeEntries, result, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			return WrapMapIfNecessary((clojure.lang.ITransientMap)result);
		}

		public ITransientDictionary Associate(System.Collections.Generic.IEnumerable<IAssociativeEntry> associativeEntries)
		{
			clojure.lang.ITransientAssociative result = m_map;
			result = Internal.Functions.AssociateEntries(associativeEntries, result);
			return WrapMapIfNecessary((clojure.lang.ITransientMap)result);
		}

		public async ValueTask<ITransientDictionary> AssociateAsync(IAsyncEnumerable<IAssociativeEntry> associativeEntries, CancellationToken cancellationToken)
		{
			clojure.lang.ITransientAssociative result = m_map;
			result = await Internal.Functions.AssociateEntriesAsync(associativeEntries, result, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			return WrapMapIfNecessary((clojure.lang.ITransientMap)result);
		}

		public ITransientDictionary Associate(params AssociativeEntry[] associativeEntries)
		{
			clojure.lang.ITransientAssociative result = m_map;
			result = Internal.Functions.AssociateEntries(associativeEntries, result);
			return WrapMapIfNecessary((clojure.lang.ITransientMap)result);
		}

		public ITransientDictionary Associate(params IAssociativeEntry[] associativeEntries)
		{
			clojure.lang.ITransientAssociative result = m_map;
			result = Internal.Functions.AssociateEntries(associativeEntries, result);
			return WrapMapIfNecessary((clojure.lang.ITransientMap)result);
		}

		public TImplementation Associate<TImplementation>(params object[] keyValuePairs)
		{
			// The double cast through object lets any TImplementation compile; the result is
			// always an ITransientDictionary, so asking for an unrelated type such as string
			// throws InvalidCastException at run time.
			return (TImplementation)(object)Associate(keyValuePairs);
		}

		public TImplementation Associate<TImplementation>(System.Collections.Generic.IEnumerable<object> keyValuePairs)
		{
			return (TImplementation)(object)Associate(keyValuePairs);
		}

		public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
		{
			return (TImplementation)(object)await AssociateAsync(keyValuePairs, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}

		public TImplementation Associate<TImplementation>(System.Collections.Generic.IEnumerable<AssociativeEntry> associativeEntries)
		{
			return (TImplementation)(object)Associate(associativeEntries);
		}

		public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<AssociativeEntry> associativeEntries, CancellationToken cancellationToken)
		{
			return (TImplementation)(object)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}

		public TImplementation Associate<TImplementation>(System.Collections.Generic.IEnumerable<IAssociativeEntry> associativeEntries)
		{
			return (TImplementation)(object)Associate(associativeEntries);
		}

		public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<IAssociativeEntry> associativeEntries, CancellationToken cancellationToken)
		{
			return (TImplementation)(object)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}

		public TImplementation Associate<TImplementation>(params AssociativeEntry[] associativeEntries)
		{
			return (TImplementation)(object)Associate(associativeEntries);
		}

		public TImplementation Associate<TImplementation>(params IAssociativeEntry[] associativeEntries)
		{
			return (TImplementation)(object)Associate(associativeEntries);
		}

		public ITransientDictionary Disassociate(object key)
		{
			// Removing a key that is absent leaves the contents unchanged, and WrapMapIfNecessary
			// then returns this wrapper if the map object is the same.
			var result = m_map.without(key);
			return WrapMapIfNecessary(result);
		}

		public ITransientDictionary Disassociate(IField field)
		{
			return Disassociate(field.KeyInstance);
		}

		public ITransientDictionary Disassociate<TValue>(IField<TValue> field)
		{
			return Disassociate(field.KeyInstance);
		}

		/// <summary>
		/// A separate overload for the concrete Field class is needed because the class-typed
		/// parameter cannot bind through the variant interface overloads.
		/// </summary>
		public ITransientDictionary Disassociate<TValue>(Field<TValue> field)      //  TValue is NOT contravariant
		{
			return Disassociate(field.KeyInstance);
		}

		public ITransientDictionary Disassociate(System.Collections.Generic.IEnumerable<object> keys)
		{
			// Each removal continues from the map returned by the previous one, so a map replaced
			// mid-way is still followed; an empty sequence returns this wrapper, and duplicate or
			// missing keys are harmless.
			clojure.lang.ITransientMap result = m_map;
			foreach (var key in keys)
				result = result.without(key);
			return WrapMapIfNecessary(result);
		}

		public async ValueTask<ITransientDictionary> DisassociateAsync(IAsyncEnumerable<object> keys, CancellationToken cancellationToken)
		{
			clojure.lang.ITransientMap result = m_map;
			// If cancellation or a failure in the source stops the loop, removals already made
			// stay in effect on the underlying transient, since without edits it in place.
			await foreach (var key in keys.WithCancellation(cancellationToken).ConfigureAwait(false))
				result = result.without(key);
			return WrapMapIfNecessary(result);
		}

		public ITransientDictionary Disassociate(System.Collections.Generic.IEnumerable<IField> fields)
		{
			// Select is lazy, so KeyInstance is read for each field only as the removal loop
			// reaches it.
			return Disassociate(fields.Select(k => k.KeyInstance));
		}

		public ValueTask<ITransientDictionary> DisassociateAsync(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken)
		{
			// Uses the async LINQ Select so each field is projected to its key as it arrives,
			// without buffering the sequence.
			return DisassociateAsync(fields.Select(k => k.KeyInstance), cancellationToken);
		}

		public ITransientDictionary Disassociate<TValue>(System.Collections.Generic.IEnumerable<IField<TValue>> fields)
		{
			return Disassociate(fields.Select(k => k.KeyInstance));
		}

		public ValueTask<ITransientDictionary> DisassociateAsync<TValue>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken)
		{
			return DisassociateAsync(fields.Select(k => k.KeyInstance), cancellationToken);
		}

		public ITransientDictionary Disassociate<TValue>(System.Collections.Generic.IEnumerable<Field<TValue>> fields)
		{
			return Disassociate(fields.Select(k => k.KeyInstance));
		}

		public ValueTask<ITransientDictionary> DisassociateAsync<TValue>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken)
		{
			return DisassociateAsync(fields.Select(k => k.KeyInstance), cancellationToken);
		}

		public ITransientDictionary Disassociate(params object[] keys)
		{
			clojure.lang.ITransientMap result = m_map;
			// Same chaining as the sequence overload, using an indexed loop over the params array;
			// an empty array returns this wrapper.
			for (int i = 0, l = keys.Length; i < l; i++)
				result = result.without(keys[i]);
			return WrapMapIfNecessary(result);
		}

		public ITransientDictionary Disassociate(params IField[] fields)
		{
			clojure.lang.ITransientMap result = m_map;
			for (int i = 0, l = fields.Length; i < l; i++)
				result = result.without(fields[i].KeyInstance);
			return WrapMapIfNecessary(result);
		}

		public ITransientDictionary Disassociate<TValue>(params IField<TValue>[] fields)
		{
			clojure.lang.ITransientMap result = m_map;
			for (int i = 0, l = fields.Length; i < l; i++)
				result = result.without(fields[i].KeyInstance);
			return WrapMapIfNecessary(result);
		}

		public ITransientDictionary Disassociate<TValue>(params Field<TValue>[] fields)
		{
			clojure.lang.ITransientMap result = m_map;
			for (int i = 0, l = fields.Length; i < l; i++)
				result = result.without(fields[i].KeyInstance);
			return WrapMapIfNecessary(result);
		}

		public TImplementation Disassociate<TImplementation>(object key)
		{
			return (TImplementation)(object)Disassociate(key);
		}

		public TImplementation Disassociate<TImplementation>(IField field)
		{
			return (TImplementation)(object)Disassociate(field);
		}

		public TImplementation Disassociate<TValue, TImplementation>(IField<TValue> field)
		{
			return (TImplementation)(object)Disassociate<TValue>(field);
		}

		public TImplementation Disassociate<TValue, TImplementation>(Field<TValue> field)
		{
			return (TImplementation)(object)Disassociate<TValue>(field);
		}

		public TImplementation Disassociate<TImplementation>(System.Collections.Generic.IEnumerable<object> keys)
		{
			return (TImplementation)(object)Disassociate(keys);
		}

		public async ValueTask<TImplementation> DisassociateAsync<TImplementation>(IAsyncEnumerable<object> keys, CancellationToken cancellationToken)
		{
			return (TImplementation)(object)await DisassociateAsync(keys, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}

		public TImplementation Disassociate<TImplementation>(System.Collections.Generic.IEnumerable<IField> fields)
		{
			return (TImplementation)(object)Disassociate(fields);
		}

		public async ValueTask<TImplementation> DisassociateAsync<TImplementation>(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken)
		{
			return (TImplementation)(object)await DisassociateAsync(fields, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}

		public TImplementation Disassociate<TValue, TImplementation>(System.Collections.Generic.IEnumerable<IField<TValue>> fields)
		{
			return (TImplementation)(object)Disassociate<TValue>(fields);
		}

		public async ValueTask<TImplementation> DisassociateAsync<TValue, TImplementation>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken)
		{
			return (TImplementation)(object)await DisassociateAsync<TValue>(fields, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}

		public TImplementation Disassociate<TValue, TImplementation>(System.Collections.Generic.IEnumerable<Field<TValue>> fields)
		{
			return (TImplementation)(object)Disassociate<TValue>(fields);
		}

		public async ValueTask<TImplementation> DisassociateAsync<TValue, TImplementation>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken)
		{
			return (TImplementation)(object)await DisassociateAsync<TValue>(fields, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}

		public TImplementation Disassociate<TImplementation>(params object[] keys)
		{
			return (TImplementation)(object)Disassociate(keys);
		}

		public TImplementation Disassociate<TImplementation>(params IField[] fields)
		{
			return (TImplementation)(object)Disassociate(fields);
		}

		public TImplementation Disassociate<TValue, TImplementation>(params IField<TValue>[] fields)
		{
			return (TImplementation)(object)Disassociate<TValue>(fields);
		}

		public TImplementation Disassociate<TValue, TImplementation>(params Field<TValue>[] fields)
		{
			return (TImplementation)(object)Disassociate<TValue>(fields);
		}

		//  Interface: ILookup<TKey, TValue>
		//  Interface: IValue<TKey, TValue>

		public TValue Get<TValue>(IField field)
		{
			return Get<TValue>(field.KeyInstance);
		}

		public TValue Get<TValue>(IField<TValue> field)
		{
			return Get<TValue>(field.KeyInstance);
		}

		public TValue Get<TValue>(Field<TValue> field)
		{
			return Get<TValue>(field.KeyInstance);
		}

		public TValue Get<TValue>(object key)
		{
			// The sentinel is compared by reference, so a key explicitly mapped to null returns
			// null instead of throwing; for a value-type TValue that null unboxing throws
			// NullReferenceException, and a value of another type throws InvalidCastException.
			var notFound = Constants.Default;
			var result = ((clojure.lang.ILookup)m_map).valAt(key, notFound);
			if (ReferenceEquals(result, notFound))
				throw new KeyNotFoundException("No entry was found for key: " + (key?.ToString() ?? "<null>"));
			return (TValue)result;
		}

		public TImplementation Associate<TImplementation>(object key, object value)
		{
			return (TImplementation)(object)Associate(key, value);
		}

		public TImplementation Associate<TImplementation>(AssociativeEntry associativeEntry)
		{
			return (TImplementation)(object)Associate(associativeEntry);
		}

		public TImplementation Associate<TImplementation>(IAssociativeEntry associativeEntry)
		{
			return (TImplementation)(object)Associate(associativeEntry);
		}

		public bool ContainsKey(object key)
		{
			// containsKey is declared on ITransientAssociative2, not ITransientMap, hence the
			// cast; it answers presence even when the stored value is null.
			return ((clojure.lang.ITransientAssociative2)m_map).containsKey(key);
		}

		public bool ContainsKey(IField field)
		{
			return ContainsKey(field.KeyInstance);
		}

		public bool ContainsKey<TValue>(IField<TValue> field)
		{
			return ContainsKey(field.KeyInstance);
		}

		public bool ContainsKey<TValue>(Field<TValue> field)      //  TValue is NOT contravariant
		{
			return ContainsKey(field.KeyInstance);
		}

		public TValue Get<TValue>(IField field, TValue defaultValue)
		{
			return Get<TValue>(field.KeyInstance, defaultValue);
		}

		public TValue Get<TValue>(IField<TValue> field, TValue defaultValue)
		{
			return Get<TValue>(field.KeyInstance, defaultValue);
		}

		public TValue Get<TValue>(Field<TValue> field, TValue defaultValue) //  TValue is NOT contravariant
		{
			return Get<TValue>(field.KeyInstance, defaultValue);
		}

		public TValue Get<TValue>(object key, TValue defaultValue)
		{
			// The default is handed to valAt as the not-found value, so a missing key and a key
			// stored with the same value as the default cannot be told apart; use TryGet when that
			// matters.
			return (TValue)((clojure.lang.ILookup)m_map).valAt(key, defaultValue);
		}

		public bool TryGet<TValue>(IField field, out TValue value)
		{
			return TryGet<TValue>(field.KeyInstance, out value);
		}

		public bool TryGet<TValue>(IField<TValue> field, out TValue value)
		{
			return TryGet<TValue>(field.KeyInstance, out value);
		}

		public bool TryGet<TValue>(Field<TValue> field, out TValue value) //  TValue is NOT contravariant
		{
			return TryGet<TValue>(field.KeyInstance, out value);
		}

		public bool TryGet<TValue>(object key, out TValue value)
		{
			// Same sentinel technique as Get: on a miss the out value is default(TValue) and false
			// is returned, while a stored null yields true with a null value.
			var none = Constants.Default;
			var result = ((clojure.lang.ILookup)m_map).valAt(key, none);
			if (ReferenceEquals(result, none))
			{
				value = default;
				return false;
			}
			value = (TValue)result;
			return true;
		}

		//  Interface: ITransientCollection<TImplementation>
		//  Interface: ITransientCollection

		public IImmutableDictionary CreatePersistentCollection()
		{
			// In Clojure a transient that has been made persistent rejects further edits, so
			// neither this wrapper nor any earlier result sharing its map should be edited after
			// this call.
			return new ImmutableDictionary(m_map.persistent());
		}

		IEditableCollection ITransientCollection.CreatePersistentCollection()
		{
			// Explicit implementation of the non-generic interface; it returns the same dictionary
			// the typed method builds.
			return CreatePersistentCollection();
		}

		//  Interface: IMergeable

		public ITransientDictionary Merge(IImmutableDictionary toBeMerged)
		{
			// Treats the immutable dictionary as a sequence of AssociativeEntry and associates
			// each one, so its values overwrite existing values for equal keys; the cast throws
			// InvalidCastException if the argument does not enumerate as that type.
			return Associate((System.Collections.Generic.IEnumerable<AssociativeEntry>)toBeMerged);
		}

		public ITransientDictionary MergeWith<TKey, TValue>(IImmutableDictionary toBeMerged, Func<TKey, TValue, TValue, TValue> mergeValuesForKey)
		{
			return MergeWith<TKey, TValue>((System.Collections.Generic.IEnumerable<AssociativeEntry>)toBeMerged, mergeValuesForKey);
		}

		public ITransientDictionary Merge(System.Collections.Generic.IEnumerable<AssociativeEntry> toBeMerged)
		{
			return Associate(toBeMerged);
		}

		public ITransientDictionary MergeWith<TKey, TValue>(System.Collections.Generic.IEnumerable<AssociativeEntry> toBeMerged, Func<TKey, TValue, TValue, TValue> mergeValuesForKey)
		{
			// Aggregate threads the dictionary returned by each Associate into the next step,
			// which keeps the chain correct when the underlying map is replaced. Example: this
			// holds a→1 and toBeMerged holds a→2 and b→3 with an adding merge function; a exists,
			// so it becomes 1+2=3, and b is absent, so it is added as 3.
			return toBeMerged.Aggregate(
				(ITransientDictionary)this,
				(result, kvp) =>
				{
					var key = kvp.Key;
					// Looks up in the running result, not this, so a key repeated in toBeMerged is
					// combined with the value merged just before it; keys and values are cast to
					// TKey and TValue only when the key already exists.
					if (result.TryGet(key, out object item))
						return result.Associate(key, mergeValuesForKey((TKey)key, (TValue)item, (TValue)kvp.Value));
					return result.Associate(key, kvp.Value);
				});
		}

		public ValueTask<ITransientDictionary> MergeAsync(IAsyncEnumerable<AssociativeEntry> toBeMerged, CancellationToken cancellationToken)
		{
			// A plain async merge needs no combining step, so it is the same as associating every
			// entry, with later values replacing earlier ones.
			return AssociateAsync(toBeMerged, cancellationToken);
		}

		public ValueTask<ITransientDictionary> MergeWithAsync<TKey, TValue>(IAsyncEnumerable<AssociativeEntry> toBeMerged, Func<TKey, TValue, TValue, CancellationToken, ValueTask<TValue>> mergeValuesForKeyAsync, CancellationToken cancellationToken)
		{
			// Async counterpart of MergeWith: entries are folded one at a time and each merge
			// function call is awaited before the next entry is read, so updates are applied in
			// source order.
			return toBeMerged.AggregateAwaitWithCancellationAsync(
				(ITransientDictionary)this,
				async (ITransientDictionary result, AssociativeEntry kvp, CancellationToken ct) =>
				{
					var key = kvp.Key;
					if (result.TryGet(key, out object item))
					{
						// The token passed to the merge function is the one supplied by the
						// aggregate helper, so cancelling stops both the enumeration and a merge
						// in progress.
						var value = await mergeValuesForKeyAsync((TKey)key, (TValue)item, (TValue)kvp.Value, ct).ConfigureAwait(continueOnCapturedContext: false);
						return result.Associate(key, value);
					}
					return result.Associate(key, kvp.Value);
				},
				cancellationToken: cancellationToken);
		}

		//  Private

		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		private ITransientDictionary WrapMapIfNecessary(clojure.lang.ITransientMap map)
		{
			// When the transient was edited in place the same object comes back and this wrapper
			// is reused; a different object gets a fresh wrapper, and the receiver keeps its own
			// reference.
			if (ReferenceEquals(map, m_map))
				return this;
			return new TransientDictionary(map);
		}
	}
}
