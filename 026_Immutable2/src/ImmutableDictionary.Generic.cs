/*
 * Wraps a ClojureCLR persistent map in a strongly typed dictionary whose updates return a
 * dictionary instead of changing the receiver. Single-key updates call the persistent map's assoc
 * or without directly. Batch builds and updates open a transient from the current map, feed it
 * through Internal.Functions helpers or local loops, and seal it with persistent(). All update
 * paths except MergeWith and MergeWithAsync compare the result with the current map and hand back
 * this when nothing changed, so callers can spot a no-op by reference. Lookups, enumeration and
 * reduction cast the untyped Clojure keys and values back to TKey and TValue, and the
 * TImplementation overloads only cast the results of the typed ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using clojure.lang;
using Immutable2.Internal;

namespace Immutable2
{
    /// <summary>
    /// Holds one IPersistentMap and never changes it after construction. Equality with another
    /// instance of this class is decided by Clojure's equiv on the two maps; with any other
    /// IImmutableDictionary implementation it is decided by comparing counts and then every entry.
    /// </summary>
    public sealed class ImmutableDictionary<TKey, TValue> : IImmutableDictionary<TKey, TValue>, IEquatable<IImmutableDictionary<TKey, TValue>>
    {
        /// <summary>
        /// One shared empty instance over the library's empty array map. Nothing ever mutates it,
        /// so every caller can start from this same object.
        /// </summary>
        public static readonly IImmutableDictionary<TKey, TValue> Empty = new ImmutableDictionary<TKey, TValue>(PersistentArrayMap.EMPTY);
        
        #region Factory Methods
        
        /// <summary>
        /// Builds from a flat argument list. An empty array map is made transient,
        /// Internal.Functions.AssociateKeyValuePairs fills it, and persistent() seals it. Only the
        /// sealed map is kept, because a Clojure transient must not be used after persistent().
        /// </summary>
        public static IImmutableDictionary<TKey, TValue> Create(params object[] keyValuePairs)
        {
            // Starting from the empty array map lets the library choose the representation as
            // entries are added.
            ITransientAssociative transientMap = (ITransientAssociative)PersistentArrayMap.EMPTY.asTransient();
            // The helper returns the transient to continue with, and that returned reference is
            // the one used. A Clojure transient operation may return a different object than the
            // one it was given.
            transientMap = Internal.Functions.AssociateKeyValuePairs<TKey, TValue>(keyValuePairs, transientMap);
            // The cast to ITransientMap makes persistent() yield an IPersistentMap, which is what
            // the constructor takes.
            return new ImmutableDictionary<TKey, TValue>(((ITransientMap)transientMap).persistent());
        }
        
        /// <summary>
        /// Works the same way as the pair-list build, but reads typed AssociativeEntry values and
        /// passes them to AssociateEntries.
        /// </summary>
        public static IImmutableDictionary<TKey, TValue> Create(params AssociativeEntry<TKey, TValue>[] entries)
        {
            ITransientAssociative transientMap = (ITransientAssociative)PersistentArrayMap.EMPTY.asTransient();
            transientMap = Internal.Functions.AssociateEntries<TKey, TValue>(entries, transientMap);
            return new ImmutableDictionary<TKey, TValue>(((ITransientMap)transientMap).persistent());
        }
        
        /// <summary>
        /// Does the same for interface-typed entries. The static type picks the AssociateEntries
        /// overload.
        /// </summary>
        public static IImmutableDictionary<TKey, TValue> Create(params IAssociativeEntry<TKey, TValue>[] entries)
        {
            ITransientAssociative transientMap = (ITransientAssociative) PersistentArrayMap.EMPTY.asTransient();
            transientMap = Internal.Functions.AssociateEntries<TKey, TValue>(entries, transientMap);
            return new ImmutableDictionary<TKey, TValue>(((ITransientMap)transientMap).persistent());
        }
        
        /// <summary>
        /// Does the same for a lazily enumerated pair sequence, which the helper walks once.
        /// </summary>
        public static IImmutableDictionary<TKey, TValue> Create(IEnumerable<object> keyValuePairs)
        {
            ITransientAssociative transientMap = (ITransientAssociative)PersistentArrayMap.EMPTY.asTransient();
            transientMap = Internal.Functions.AssociateKeyValuePairs<TKey, TValue>(keyValuePairs, transientMap);
            return new ImmutableDictionary<TKey, TValue>(((ITransientMap)transientMap).persistent());
        }
        
        /// <summary>
        /// Builds asynchronously. The transient is threaded through the awaited helper, which also
        /// receives the token, so cancellation or a failure from the source ends the build before
        /// anything is sealed. ConfigureAwait(false) lets the seal-and-wrap step run on any thread.
        /// </summary>
        public static async ValueTask<IImmutableDictionary<TKey, TValue>> CreateAsync(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken) {
            var transientMap = (ITransientAssociative)PersistentArrayMap.EMPTY.asTransient();
            transientMap = await Internal.Functions.AssociateKeyValuePairsAsync<TKey, TValue>(keyValuePairs, transientMap, cancellationToken).ConfigureAwait(false);
            return new ImmutableDictionary<TKey, TValue>(((ITransientMap)transientMap).persistent());
        }
        
        /// <summary>
        /// Builds from an enumerable of interface entries through the shared transient pattern.
        /// </summary>
        public static IImmutableDictionary<TKey, TValue> Create(IEnumerable<IAssociativeEntry<TKey, TValue>> entries)
        {
            ITransientAssociative transientMap = (ITransientAssociative) PersistentArrayMap.EMPTY.asTransient();
            transientMap = Internal.Functions.AssociateEntries<TKey, TValue>(entries, transientMap);
            return new ImmutableDictionary<TKey, TValue>(((ITransientMap)transientMap).persistent());
        }
        
        /// <summary>
        /// Does the same asynchronously for interface entries. The source is consumed once by
        /// AssociateEntriesAsync before persistent() is called.
        /// </summary>
        public static async ValueTask<IImmutableDictionary<TKey, TValue>> CreateAsync(IAsyncEnumerable<IAssociativeEntry<TKey, TValue>> entries, CancellationToken cancellationToken) {
            var transientMap = (ITransientAssociative)PersistentArrayMap.EMPTY.asTransient();
            transientMap = await Internal.Functions.AssociateEntriesAsync<TKey, TValue>(entries, transientMap, cancellationToken).ConfigureAwait(false);
            return new ImmutableDictionary<TKey, TValue>(((ITransientMap)transientMap).persistent());
        }
        
        /// <summary>
        /// Builds from an enumerable of struct-typed entries with the same transient steps.
        /// </summary>
        public static IImmutableDictionary<TKey, TValue> Create(IEnumerable<AssociativeEntry<TKey, TValue>> entries)
        {
            ITransientAssociative transientMap = (ITransientAssociative)PersistentArrayMap.EMPTY.asTransient();
            transientMap = Internal.Functions.AssociateEntries<TKey, TValue>(entries, transientMap);
            return new ImmutableDictionary<TKey, TValue>(((ITransientMap)transientMap).persistent());
        }
        
        /// <summary>
        /// Does the same asynchronously for struct-typed entries, with the same cancellation and
        /// sealing order as the other CreateAsync overloads.
        /// </summary>
        public static async ValueTask<IImmutableDictionary<TKey, TValue>> CreateAsync(IAsyncEnumerable<AssociativeEntry<TKey, TValue>> entries, CancellationToken cancellationToken) {
            var transientMap = (ITransientAssociative)PersistentArrayMap.EMPTY.asTransient();
            transientMap = await Internal.Functions.AssociateEntriesAsync<TKey, TValue>(entries, transientMap, cancellationToken).ConfigureAwait(false);
            return new ImmutableDictionary<TKey, TValue>(((ITransientMap)transientMap).persistent());
        }
        
        #endregion
        
        /// <summary>
        /// This is the only instance state. It is treated as read-only, so any number of wrappers
        /// can share one map.
        /// </summary>
        private readonly IPersistentMap m_map;
        
        /// <summary>
        /// The constructor is internal, so only this library wraps maps. The reference is stored as
        /// given, with no null check.
        /// </summary>
        internal ImmutableDictionary(IPersistentMap map)
        {
            m_map = map;
        }
        
        #region IImmutableCollection & IImmutableContainer
        
        /// <summary>
        /// The count comes straight from the persistent map.
        /// </summary>
        public int Count => m_map.count();
        
        /// <summary>
        /// Passes this same m_map instance to the non-generic wrapper, giving an untyped view over
        /// identical contents.
        /// </summary>
        public IImmutableDictionary GetUnderlyingImmutableDictionary()
            => new ImmutableDictionary(m_map);

        /// <summary>
        /// Routes through the IImmutableDictionaryContainer interface, so the result is whatever
        /// that interface's GetUnderlyingImmutableDictionary returns.
        /// </summary>
        public object GetUnderlyingImmutableCollection()
            => ((IImmutableDictionaryContainer)this).GetUnderlyingImmutableDictionary();

        #endregion
        
        #region IAssociative
        
        /// <summary>
        /// Calls assoc on the persistent map. When assoc returns the very same map object, the
        /// receiver is returned instead of a new wrapper, so an unchanged result keeps its
        /// identity. For example, if assoc sees the same key already holding the same value and
        /// returns itself, d.Associate(k, v) is d.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Associate(TKey key, TValue value)
        {
            var newMap = m_map.assoc(key, value);
            if (ReferenceEquals(newMap, m_map))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// Unpacks the entry and reuses the key-value Associate through the interface cast. This
        /// keeps the single-key logic and its reference check in one place.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Associate(AssociativeEntry<TKey, TValue> associativeEntry) {
            return ((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).Associate(associativeEntry.Key, associativeEntry.Value);
        }
        
        /// <summary>
        /// Does the same for interface-typed entries. Key and Value are read once each before the
        /// call.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Associate(IAssociativeEntry<TKey, TValue> associativeEntry) {
            return ((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).Associate(associativeEntry.Key, associativeEntry.Value);
        }
        
        /// <summary>
        /// This batch update opens a transient over the current map; edits to it leave m_map
        /// untouched. The helper applies every pair and the result is sealed. The sealed map is
        /// compared by value, so an empty list, or pairs that only restate existing entries, give
        /// back the receiver rather than an equal new wrapper.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Associate(params object[] keyValuePairs) {
            // The cast names clojure.lang.IEditableCollection explicitly, because this library has
            // its own IEditableCollection, used further down.
            ITransientAssociative transientMap = (ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();
            transientMap = Internal.Functions.AssociateKeyValuePairs<TKey, TValue>(keyValuePairs, transientMap);
            IPersistentMap newMap = (IPersistentMap)transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// Works the same way for a lazily enumerated pair sequence. The helper walks it once
        /// inside the transient session.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Associate(IEnumerable<object> keyValuePairs) {
            ITransientAssociative transientMap = (ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();
            transientMap = Internal.Functions.AssociateKeyValuePairs<TKey, TValue>(keyValuePairs, transientMap);
            IPersistentMap newMap = (IPersistentMap)transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// Runs the same batch update asynchronously. If the helper throws or is cancelled, the
        /// transient is dropped and this dictionary is unaffected. The value comparison only runs
        /// once the whole source has been consumed.
        /// </summary>
        public async ValueTask<IImmutableDictionary<TKey, TValue>> AssociateAsync(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken) {
            ITransientAssociative transientMap = (ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();
            transientMap = await Internal.Functions.AssociateKeyValuePairsAsync<TKey, TValue>(keyValuePairs, transientMap, cancellationToken).ConfigureAwait(false);
            IPersistentMap newMap = (IPersistentMap)transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// Applies an enumerable of struct-typed entries through AssociateEntries, then runs the
        /// same value check.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Associate(IEnumerable<AssociativeEntry<TKey, TValue>> associativeEntries) {
            ITransientAssociative transientMap = (ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();
            transientMap = Internal.Functions.AssociateEntries<TKey, TValue>(associativeEntries, transientMap);
            IPersistentMap newMap = (IPersistentMap)transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// Does the same asynchronously. The token goes to AssociateEntriesAsync, and the sealing
        /// and comparison happen after the await.
        /// </summary>
        public async ValueTask<IImmutableDictionary<TKey, TValue>> AssociateAsync(IAsyncEnumerable<AssociativeEntry<TKey, TValue>> associativeEntries, CancellationToken cancellationToken) {
            ITransientAssociative transientMap = (ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();
            transientMap = await Internal.Functions.AssociateEntriesAsync<TKey, TValue>(associativeEntries, transientMap, cancellationToken).ConfigureAwait(false);
            IPersistentMap newMap = (IPersistentMap)transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// Handles interface-typed entries. The static type of the argument selects this overload
        /// over the struct-entry one.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Associate(IEnumerable<IAssociativeEntry<TKey, TValue>> associativeEntries) {
            ITransientAssociative transientMap = (ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();
            transientMap = Internal.Functions.AssociateEntries<TKey, TValue>(associativeEntries, transientMap);
            IPersistentMap newMap = (IPersistentMap)transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// Handles an async stream of interface-typed entries, with the same transient, seal and
        /// compare order.
        /// </summary>
        public async ValueTask<IImmutableDictionary<TKey, TValue>> AssociateAsync(IAsyncEnumerable<IAssociativeEntry<TKey, TValue>> associativeEntries, CancellationToken cancellationToken) {
            ITransientAssociative transientMap = (ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();
            transientMap = await Internal.Functions.AssociateEntriesAsync<TKey, TValue>(associativeEntries, transientMap, cancellationToken).ConfigureAwait(false);
            IPersistentMap newMap = (IPersistentMap)transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// The params array of struct entries is routed to the IEnumerable-based AssociateEntries
        /// helper. An empty array seals to an equal map and returns this.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Associate(params AssociativeEntry<TKey, TValue>[] associativeEntries) {
            ITransientAssociative transientMap = (ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();
            transientMap = Internal.Functions.AssociateEntries<TKey, TValue>(associativeEntries, transientMap);
            IPersistentMap newMap = (IPersistentMap)transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// The params array of interface entries follows the same path as the struct-entry array.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Associate(params IAssociativeEntry<TKey, TValue>[] associativeEntries) {
            ITransientAssociative transientMap = (ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();
            transientMap = Internal.Functions.AssociateEntries<TKey, TValue>(associativeEntries, transientMap);
            IPersistentMap newMap = (IPersistentMap)transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// This and the following TImplementation overloads only cast the IImmutableDictionary
        /// result. A type argument that the returned object cannot be cast to throws
        /// InvalidCastException at the call.
        /// </summary>
        public TImplementation Associate<TImplementation>(TKey key, TValue value)
            => (TImplementation)((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).Associate(key, value);
        
        public TImplementation Associate<TImplementation>(AssociativeEntry<TKey, TValue> associativeEntry)
            => (TImplementation)((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).Associate(associativeEntry);
        
        public TImplementation Associate<TImplementation>(IAssociativeEntry<TKey, TValue> associativeEntry)
            => (TImplementation)((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).Associate(associativeEntry);
        
        public TImplementation Associate<TImplementation>(params object[] keyValuePairs)
            => (TImplementation)((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).Associate(keyValuePairs);
        
        public TImplementation Associate<TImplementation>(IEnumerable<object> keyValuePairs)
            => (TImplementation)((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).Associate(keyValuePairs);
        
        /// <summary>
        /// Awaits the typed result first, then casts it. A cast error therefore surfaces from the
        /// awaited task, not at the call site.
        /// </summary>
        public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
            => (TImplementation)await ((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).AssociateAsync(keyValuePairs, cancellationToken).ConfigureAwait(false);
        
        public TImplementation Associate<TImplementation>(IEnumerable<AssociativeEntry<TKey, TValue>> associativeEntries)
            => (TImplementation)((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).Associate(associativeEntries);
        
        public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<AssociativeEntry<TKey, TValue>> associativeEntries, CancellationToken cancellationToken)
            => (TImplementation)await ((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);
        
        public TImplementation Associate<TImplementation>(IEnumerable<IAssociativeEntry<TKey, TValue>> associativeEntries)
            => (TImplementation)((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).Associate(associativeEntries);
        
        public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<IAssociativeEntry<TKey, TValue>> associativeEntries, CancellationToken cancellationToken)
            => (TImplementation)await ((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);
        
        public TImplementation Associate<TImplementation>(params AssociativeEntry<TKey, TValue>[] associativeEntries)
            => (TImplementation)((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).Associate(associativeEntries);
        
        public TImplementation Associate<TImplementation>(params IAssociativeEntry<TKey, TValue>[] associativeEntries)
            => (TImplementation)((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).Associate(associativeEntries);
        
        #endregion
        
        #region IDisassociative
        
        /// <summary>
        /// Removes a single key via without. When without returns the same map object, as when the
        /// key is absent, the reference check returns this.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Disassociate(TKey key) {
            var newMap = m_map.without(key);
            if (ReferenceEquals(newMap, m_map))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// The field overloads cast KeyInstance to TKey. A key of another type throws
        /// InvalidCastException before any removal, while a null key passes the cast when TKey is a
        /// reference type.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Disassociate(IField field)
            => ((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate((TKey)field.KeyInstance);

        public IImmutableDictionary<TKey, TValue> Disassociate<TValueOther>(IField<TValueOther> field)
            => ((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate((TKey)field.KeyInstance);

        public IImmutableDictionary<TKey, TValue> Disassociate<TValueOther>(Field<TValueOther> field)
            => ((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate((TKey)field.KeyInstance);

        /// <summary>
        /// Removes each key from one transient and seals once, so n removals produce one persistent
        /// result instead of n intermediate maps. Duplicate or absent keys are harmless. For
        /// example, {a:1,b:2} without [b, b, z] yields {a:1}, which differs by value, so a new
        /// wrapper is returned.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Disassociate(IEnumerable<TKey> keys) {
            ITransientMap transientMap = (ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient();
            foreach (TKey key in keys)
                transientMap = transientMap.without(key);
            IPersistentMap newMap = transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// The enumerator gets the token, and await using disposes it even when MoveNextAsync
        /// throws. On failure the transient is discarded and the receiver keeps its contents.
        /// </summary>
        public async ValueTask<IImmutableDictionary<TKey, TValue>> DisassociateAsync(IAsyncEnumerable<TKey> keys, CancellationToken cancellationToken) {
            ITransientMap map = (ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient();
            var enumerator = keys.GetAsyncEnumerator(cancellationToken);
            await using (enumerator.ConfigureAwait(false))
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                    map = map.without(enumerator.Current);
            var newMap = map.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }

        /// <summary>
        /// Select casts lazily, so a bad KeyInstance throws partway through the key-removal loop.
        /// Because that work happens on a transient, nothing is published.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Disassociate(IEnumerable<IField> fields)
            => ((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(fields.Select(k => (TKey)k.KeyInstance));

        /// <summary>
        /// Uses the async Select from System.Linq.Async over the field stream. Each field's key is
        /// cast as it arrives, inside the DisassociateAsync loop.
        /// </summary>
        public ValueTask<IImmutableDictionary<TKey, TValue>> DisassociateAsync(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken)
            => ((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).DisassociateAsync(fields.Select(k => (TKey)k.KeyInstance), cancellationToken);

        /// <summary>
        /// Does the same for typed fields. TValueOther plays no part in the key cast.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Disassociate<TValueOther>(IEnumerable<IField<TValueOther>> fields)
            => ((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(fields.Select(k => (TKey)k.KeyInstance));

        public ValueTask<IImmutableDictionary<TKey, TValue>> DisassociateAsync<TValueOther>(IAsyncEnumerable<IField<TValueOther>> fields, CancellationToken cancellationToken)
            => ((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).DisassociateAsync(fields.Select(k => (TKey)k.KeyInstance), cancellationToken);

        /// <summary>
        /// Does the same for concrete Field values: the keys are projected lazily and the
        /// key-enumerable overload does the work.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Disassociate<TValueOther>(IEnumerable<Field<TValueOther>> fields)
            => ((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(fields.Select(k => (TKey)k.KeyInstance));

        public ValueTask<IImmutableDictionary<TKey, TValue>> DisassociateAsync<TValueOther>(IAsyncEnumerable<Field<TValueOther>> fields, CancellationToken cancellationToken)
            => ((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).DisassociateAsync(fields.Select(k => (TKey)k.KeyInstance), cancellationToken);
        
        /// <summary>
        /// The array path indexes directly and reads the length once. An empty array seals to an
        /// equal map and returns this.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Disassociate(params TKey[] keys) {
            ITransientMap transientMap = (ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient();
            for (int i = 0, iMax = keys.Length; i < iMax; ++i)
                transientMap = transientMap.without(keys[i]);
            IPersistentMap newMap = transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// Unlike the single-field overload, KeyInstance goes to without uncast here. No
        /// InvalidCastException is raised, and the map's own key equality decides whether anything
        /// is removed.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Disassociate(params IField[] fields) {
            ITransientMap transientMap = (ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient();
            for (int i = 0, iMax = fields.Length; i < iMax; ++i)
                transientMap = transientMap.without(fields[i].KeyInstance);
            IPersistentMap newMap = transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }

        /// <summary>
        /// Does the same uncast removal for typed fields, in array order, in one transient session.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Disassociate<TValueOther>(params IField<TValueOther>[] fields) {
            ITransientMap transientMap = (ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient();
            for (int i = 0, iMax = fields.Length; i < iMax; ++i)
                transientMap = transientMap.without(fields[i].KeyInstance);
            IPersistentMap newMap = transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// Does the same for concrete Field values. Each KeyInstance is read once, straight from
        /// the array element.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Disassociate<TValueOther>(params Field<TValueOther>[] fields) {
            ITransientMap transientMap = (ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient();
            for (int i = 0, iMax = fields.Length; i < iMax; ++i)
                transientMap = transientMap.without(fields[i].KeyInstance);
            IPersistentMap newMap = transientMap.persistent();
            if (m_map.Equals(newMap))
                return this;
            return new ImmutableDictionary<TKey, TValue>(newMap);
        }
        
        /// <summary>
        /// These generic removal overloads follow the same cast-the-result rule as the Associate
        /// ones.
        /// </summary>
        public TImplementation Disassociate<TImplementation>(TKey key)
            => (TImplementation)((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(key);
        
        public TImplementation Disassociate<TImplementation>(IField field)
            => (TImplementation)((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(field);

        public TImplementation Disassociate<TValueOther, TImplementation>(IField<TValueOther> field)
            => (TImplementation)((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(field);

        public TImplementation Disassociate<TValueOther, TImplementation>(Field<TValueOther> field)
            => (TImplementation)((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(field);
        
        public TImplementation Disassociate<TImplementation>(IEnumerable<TKey> keys)
            => (TImplementation)((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(keys);
        
        /// <summary>
        /// Awaits the typed removal and then casts it, so a wrong TImplementation surfaces from the
        /// awaited task.
        /// </summary>
        public async ValueTask<TImplementation> DisassociateAsync<TImplementation>(IAsyncEnumerable<TKey> keys, CancellationToken cancellationToken)
            => (TImplementation)await ((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).DisassociateAsync(keys, cancellationToken).ConfigureAwait(false);
        
        public TImplementation Disassociate<TImplementation>(IEnumerable<IField> fields)
            => (TImplementation)((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(fields);

        public async ValueTask<TImplementation> DisassociateAsync<TImplementation>(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken)
            => (TImplementation)await ((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).DisassociateAsync(fields, cancellationToken).ConfigureAwait(false);

        public TImplementation Disassociate<TValueOther, TImplementation>(IEnumerable<IField<TValueOther>> fields)
            => (TImplementation)((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(fields);
        
        public async ValueTask<TImplementation> DisassociateAsync<TValueOther, TImplementation>(IAsyncEnumerable<IField<TValueOther>> fields, CancellationToken cancellationToken)
            => (TImplementation)await ((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).DisassociateAsync(fields, cancellationToken).ConfigureAwait(false);

        public TImplementation Disassociate<TValueOther, TImplementation>(IEnumerable<Field<TValueOther>> fields)
            => (TImplementation)((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(fields);
        
        public async ValueTask<TImplementation> DisassociateAsync<TValueOther, TImplementation>(IAsyncEnumerable<Field<TValueOther>> fields, CancellationToken cancellationToken)
            => (TImplementation)await ((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).DisassociateAsync(fields, cancellationToken).ConfigureAwait(false);
        
        public TImplementation Disassociate<TImplementation>(params TKey[] keys)
            => (TImplementation)((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(keys);
        
        public TImplementation Disassociate<TImplementation>(params IField[] fields)
            => (TImplementation)((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(fields);

        public TImplementation Disassociate<TValueOther, TImplementation>(params IField<TValueOther>[] fields)
            => (TImplementation)((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(fields);
        
        public TImplementation Disassociate<TValueOther, TImplementation>(params Field<TValueOther>[] fields)
            => (TImplementation)((IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>)this).Disassociate(fields);

        #endregion
        
        #region IImmutableDictionary
        
        /// <summary>
        /// Anything that is not an IImmutableDictionary&lt;TKey, TValue&gt;, including null,
        /// becomes null through the as cast and then compares unequal.
        /// </summary>
        public override bool Equals(object? obj) => Equals(obj as IImmutableDictionary<TKey, TValue>);

        /// <summary>
        /// The same-reference check and the null check come first. Another instance of this class
        /// is compared by Clojure's equiv on the two maps. Any other implementation falls through
        /// to the entry-by-entry comparison.
        /// </summary>
        public bool Equals(IImmutableDictionary<TKey, TValue>? other) {
            if (ReferenceEquals(this, other))
                return true;
            if (other is null)
                return false;
            
            //fast path
            if (other is ImmutableDictionary<TKey, TValue> concrete)
                return m_map.equiv(concrete.m_map);
            
            //slow path
            var count = m_map.count();
            
            // Counts must match first. With equal counts, finding every key of this map in other
            // with an equal value means the key sets coincide. For example, this {a:1,b:2} against
            // other {a:1,c:2}: both counts are 2, a matches, TryGet(b) fails, so the result is
            // false.
            if (other.Count == count) {
                // Values are compared with the default comparer for TValue, so TValue's Equals
                // decides. The key lookup uses whatever key rules other applies.
                var defaultEqualityComparer = EqualityComparer<TValue>.Default;
                // Enumerating the Clojure map yields IMapEntry items, whose untyped key and val
                // are cast back before comparison.
                foreach (IMapEntry kvp in (IEnumerable<IMapEntry>)m_map) {
                    if (!other.TryGet((TKey)kvp.key(), out var otherValue))
                        return false;
                    if (!defaultEqualityComparer.Equals((TValue)kvp.val(), otherValue))
                        return false;
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// The hash comes from the wrapped map's value-based hash, so wrappers over equal Clojure
        /// maps hash alike.
        /// </summary>
        public override int GetHashCode()
            => m_map.GetHashCode();

        /// <summary>
        /// Converts each Clojure pair to an AssociativeEntry through the cached static delegate, so
        /// every call reuses one delegate instance. The casts run lazily as the caller moves
        /// through the entries.
        /// </summary>
        public IEnumerator<AssociativeEntry<TKey, TValue>> GetEnumerator()
            => ((IEnumerable<KeyValuePair<object?, object?>>)m_map).Select(s_convertKeyValuePairToAssociativeEntryDelegate).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator()
            => GetEnumerator();
        
        /// <summary>
        /// The lookup uses the persistent map's key equality, not an EqualityComparer for TKey.
        /// </summary>
        public bool ContainsKey(TKey key)
            => m_map.containsKey(key);

        /// <summary>
        /// The field overloads cast KeyInstance to TKey exactly as Disassociate(IField) does, with
        /// the same InvalidCastException on a mismatched key type.
        /// </summary>
        public bool ContainsKey(IField field)
            => ContainsKey((TKey)field.KeyInstance);

        public bool ContainsKey<TValueOther>(IField<TValueOther> field)
            => ContainsKey((TKey)field.KeyInstance);

        public bool ContainsKey<TValueOther>(Field<TValueOther> field)
            => ContainsKey((TKey)field.KeyInstance);

        /// <summary>
        /// A missing key is told apart from a stored null or default by passing the sentinel
        /// Constants.Default as the not-found value and testing reference identity. For {a: null},
        /// valAt(a) returns null, which is not the sentinel, so null is returned. For an absent key
        /// the sentinel comes back and KeyNotFoundException is thrown.
        /// </summary>
        public TValue Get(TKey key) {
            var missingValue = Constants.Default;
            var value = m_map.valAt(key, missingValue);
            if (value == missingValue)
                throw new KeyNotFoundException($"No entry was found for key: {key}");
            return (TValue)value;
        }

        /// <summary>
        /// The supplied default is itself the not-found value. An absent key therefore returns
        /// defaultValue, while a present key holding null returns null.
        /// </summary>
        public TValue Get(TKey key, TValue defaultValue)
            => (TValue)m_map.valAt(key, defaultValue);

        /// <summary>
        /// Uses the same sentinel test as Get. On a miss, value is set to default(TValue) and false
        /// is returned.
        /// </summary>
        public bool TryGet(TKey key, out TValue value) {
            var missingValue = Constants.Default;
            var untypedValue = m_map.valAt(key, missingValue);
            if (untypedValue == missingValue) {
                value = default(TValue)!;
                return false;
            }
            value = (TValue)untypedValue;
            return true;
        }

        /// <summary>
        /// Each call opens a fresh transient over m_map, so edits made through it never alter this
        /// dictionary. The merge methods finish theirs with CreatePersistentCollection.
        /// </summary>
        public ITransientDictionary<TKey, TValue> CreateTransientCollection()
            => new TransientDictionary<TKey, TValue>((ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient());
        
        /// <summary>
        /// This is the non-generic interface route, returning the same kind of transient.
        /// </summary>
        ITransientCollection IEditableCollection.CreateTransientCollection()
            => CreateTransientCollection();

        /// <summary>
        /// A plain merge is a batch Associate of the other dictionary's entries, so the no-change
        /// return of this follows from that overload.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> Merge(IImmutableDictionary<TKey, TValue> toBeMerged)
            => ((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).Associate((IEnumerable<AssociativeEntry<TKey, TValue>>)toBeMerged);

        /// <summary>
        /// Forwards the other dictionary, viewed as an entry sequence, to the callback-based merge.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> MergeWith(IImmutableDictionary<TKey, TValue> toBeMerged, Func<TKey, TValue, TValue, TValue> mergeValuesForKey)
            => MergeWith((IEnumerable<AssociativeEntry<TKey, TValue>>)toBeMerged, mergeValuesForKey);

        public IImmutableDictionary<TKey, TValue> Merge(IEnumerable<AssociativeEntry<TKey, TValue>> toBeMerged)
            => ((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).Associate(toBeMerged);

        /// <summary>
        /// Folds the entries into one transient. A key already present, whether from this
        /// dictionary or an earlier entry of the same batch, gets mergeValuesForKey(key, current,
        /// incoming); other keys are added as they are. With a sum callback, this {a:1} and entries
        /// (a,2),(b,3),(b,4) give a = 1+2 = 3, b = 3, then b = 3+4 = 7. No comparison with the
        /// receiver is made here.
        /// </summary>
        public IImmutableDictionary<TKey, TValue> MergeWith(IEnumerable<AssociativeEntry<TKey, TValue>> toBeMerged, Func<TKey, TValue, TValue, TValue> mergeValuesForKey)
            => toBeMerged.Aggregate(CreateTransientCollection(), (result, kvp) => {
                    TKey key = kvp.Key;
                    // Calling TryGet on the growing transient, not on m_map, is what lets
                    // duplicates within one batch merge with each other.
                    if (result.TryGet(key, out var lhsValue))
                        return ((IAssociative<TKey, TValue, ITransientDictionary<TKey, TValue>>)result).Associate(key, mergeValuesForKey(key, lhsValue, kvp.Value));
                    return ((IAssociative<TKey, TValue, ITransientDictionary<TKey, TValue>>)result).Associate(key, kvp.Value);
                })
                .CreatePersistentCollection();

        public ValueTask<IImmutableDictionary<TKey, TValue>> MergeAsync(IAsyncEnumerable<AssociativeEntry<TKey, TValue>> toBeMerged, CancellationToken cancellationToken)
            => ((IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>)this).AssociateAsync(toBeMerged, cancellationToken);

        /// <summary>
        /// This is the async counterpart of MergeWith. The merge callback is awaited for each
        /// conflicting key and receives the token passed into the lambda, so entries are processed
        /// strictly one after another.
        /// </summary>
        public async ValueTask<IImmutableDictionary<TKey, TValue>> MergeWithAsync(IAsyncEnumerable<AssociativeEntry<TKey, TValue>> toBeMerged, Func<TKey, TValue, TValue, CancellationToken, ValueTask<TValue>> mergeValuesForKeyAsync, CancellationToken cancellationToken)
            => (await toBeMerged.AggregateAwaitWithCancellationAsync(CreateTransientCollection(), async (result, kvp, ct) => {
                        TKey key = kvp.Key;
                        if (result.TryGet(key, out var lhsValue))
                            return ((IAssociative<TKey, TValue, ITransientDictionary<TKey, TValue>>)result).Associate(key, await mergeValuesForKeyAsync(key, lhsValue, kvp.Value, ct).ConfigureAwait(false));
                        return ((IAssociative<TKey, TValue, ITransientDictionary<TKey, TValue>>)result).Associate(key, kvp.Value);
                    }, cancellationToken)
                    .ConfigureAwait(false))
                .CreatePersistentCollection();

        /// <summary>
        /// A left fold over the entries that can stop early. transform returns (isReduced, result),
        /// and a true flag ends the loop after that entry. Say transform sums values and flags once
        /// the total exceeds 10: with values visited as 4, 5, 6 the totals are 4, 9, 15 and the
        /// method returns (true, 15). An empty map returns (false, initialValue).
        /// </summary>
        public (bool isReduced, TResult result) Reduce<TResult>(TResult initialValue, Func<TResult, AssociativeEntry<TKey, TValue>, (bool isReduced, TResult result)> transform) {
            bool isReduced = false;
            TResult result = initialValue;
            foreach (IMapEntry kvp in (IEnumerable<IMapEntry>)m_map) {
                (isReduced, result) = transform(result, new AssociativeEntry<TKey, TValue>((TKey)kvp.key(), (TValue)kvp.val()));
                if (isReduced)
                    break;
            }
            return (isReduced, result);
        }
        
        /// <summary>
        /// Each step is awaited before the next entry is fetched. The token is only forwarded to
        /// transformAsync; the loop itself does not check it.
        /// </summary>
        public async ValueTask<(bool isReduced, TResult result)> ReduceAsync<TResult>(TResult initialValue, Func<TResult, AssociativeEntry<TKey, TValue>, CancellationToken, ValueTask<(bool isReduced, TResult result)>> transformAsync, CancellationToken cancellationToken) {
            bool isReduced = false;
            TResult result = initialValue;
            foreach (IMapEntry kvp in (IEnumerable<IMapEntry>)m_map) {
                (isReduced, result) = await transformAsync(result, new AssociativeEntry<TKey, TValue>((TKey)kvp.key(), (TValue)kvp.val()), cancellationToken).ConfigureAwait(false);
                if (isReduced)
                    break;
            }
            return (isReduced, result);
        }
        
        /// <summary>
        /// The text form comes from Internal.Functions.ConvertObjectToEDNString applied to this
        /// dictionary.
        /// </summary>
        public override string ToString() => Internal.Functions.ConvertObjectToEDNString(this);

        #endregion

        /// <summary>
        /// The delegate is created once per closed generic type, so GetEnumerator does not build a
        /// new one on each call.
        /// </summary>
        private static readonly Func<KeyValuePair<object?, object?>, AssociativeEntry<TKey, TValue>> s_convertKeyValuePairToAssociativeEntryDelegate = ConvertKeyValuePairToAssociativeEntry;
        /// <summary>
        /// Casts the untyped pair back to TKey and TValue. A key or value of another type throws
        /// InvalidCastException while the caller is enumerating.
        /// </summary>
        private static AssociativeEntry<TKey, TValue> ConvertKeyValuePairToAssociativeEntry(KeyValuePair<object?, object?> kvp)
            => new AssociativeEntry<TKey, TValue>((TKey)kvp.Key, (TValue)kvp.Value);
    }
}
