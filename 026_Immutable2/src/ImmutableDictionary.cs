/*
 * Presents a Clojure persistent map as an IImmutableDictionary: each instance wraps one
 * clojure.lang.IPersistentMap, and each update wraps whatever map the Clojure call produced, or
 * returns this instance when nothing changed. Static Create methods and the bulk Associate and
 * Disassociate overloads share one pattern: open a transient from a persistent map, feed keys or
 * entries through Internal.Functions helpers or without, then seal it with persistent() before
 * wrapping it. Field-based overloads reduce to the object-key versions through KeyInstance, and
 * the generic TImplementation overloads cast the non-generic result. Reads pass a sentinel object
 * to valAt so that a stored null can be told apart from a missing key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Immutable2.Internal;

namespace Immutable2;

/// <summary>
/// Instances never reassign m_map after construction. Equality and hashing are derived from the
/// wrapped map, so two wrappers over equivalent maps compare equal even when they are different
/// objects.
/// </summary>
public sealed class ImmutableDictionary : IImmutableDictionary
{
    /// <summary>
    /// Shared empty starting point. Since no update alters a map in place, every caller can reuse
    /// this one instance safely, and each update returns a new dictionary instead.
    /// </summary>
    public static readonly IImmutableDictionary Empty = new ImmutableDictionary(clojure.lang.PersistentArrayMap.EMPTY);

    /// <summary>
    /// Reads a flat key, value, key, value sequence. Pairing the items, and what happens with an
    /// odd count, are left to AssociateKeyValuePairs.
    /// </summary>
    public static IImmutableDictionary Create(params object[] keyValuePairs)
    {
        // Starting from a transient of EMPTY lets every insertion edit one working copy, instead
        // of creating a new persistent map for each pair.
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)clojure.lang.PersistentArrayMap.EMPTY.asTransient();
        // The helper's return value must replace transient, because a transient operation may hand
        // back a different transient than the one it was given.
        transient = Internal.Functions.AssociateKeyValuePairs(keyValuePairs, transient);
        // The ITransientMap cast is needed because that interface's persistent() returns an
        // IPersistentMap, which the constructor requires. After this call the transient is
        // finished and must not be used again.
        return new ImmutableDictionary(((clojure.lang.ITransientMap)transient).persistent());
    }

    /// <summary>
    /// This overload differs from the key/value form only in the helper it calls. How each entry is
    /// read is left to AssociateEntries.
    /// </summary>
    public static IImmutableDictionary Create(params AssociativeEntry[] entries)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)clojure.lang.PersistentArrayMap.EMPTY.asTransient();
        transient = Internal.Functions.AssociateEntries(entries, transient);
        return new ImmutableDictionary(((clojure.lang.ITransientMap)transient).persistent());
    }

    public static IImmutableDictionary Create(params IAssociativeEntry[] entries)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)clojure.lang.PersistentArrayMap.EMPTY.asTransient();
        transient = Internal.Functions.AssociateEntries(entries, transient);
        return new ImmutableDictionary(((clojure.lang.ITransientMap)transient).persistent());
    }

    public static IImmutableDictionary Create(IEnumerable<object> keyValuePairs)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)clojure.lang.PersistentArrayMap.EMPTY.asTransient();
        transient = Internal.Functions.AssociateKeyValuePairs(keyValuePairs, transient);
        return new ImmutableDictionary(((clojure.lang.ITransientMap)transient).persistent());
    }

    /// <summary>
    /// The async helper drains the sequence into the transient. ConfigureAwait(false) lets the rest
    /// of the method run on whichever thread completes the await, so no captured context is needed.
    /// cancellationToken is observed only inside the helper.
    /// </summary>
    public static async ValueTask<IImmutableDictionary> CreateAsync(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)clojure.lang.PersistentArrayMap.EMPTY.asTransient();
        transient = await Internal.Functions.AssociateKeyValuePairsAsync(keyValuePairs, transient, cancellationToken).ConfigureAwait(false);
        return new ImmutableDictionary(((clojure.lang.ITransientMap)transient).persistent());
    }

    public static IImmutableDictionary Create(IEnumerable<IAssociativeEntry> entries)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)clojure.lang.PersistentArrayMap.EMPTY.asTransient();
        transient = Internal.Functions.AssociateEntries(entries, transient);
        return new ImmutableDictionary(((clojure.lang.ITransientMap)transient).persistent());
    }

    /// <summary>
    /// This mirrors the synchronous entry overload. The transient stays local to this call across
    /// awaits and is sealed only after the whole sequence has been consumed.
    /// </summary>
    public static async ValueTask<IImmutableDictionary> CreateAsync(IAsyncEnumerable<IAssociativeEntry> entries, CancellationToken cancellationToken)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)clojure.lang.PersistentArrayMap.EMPTY.asTransient();
        transient = await Internal.Functions.AssociateEntriesAsync(entries, transient, cancellationToken).ConfigureAwait(false);
        return new ImmutableDictionary(((clojure.lang.ITransientMap)transient).persistent());
    }

    public static IImmutableDictionary Create(IEnumerable<AssociativeEntry> entries)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)clojure.lang.PersistentArrayMap.EMPTY.asTransient();
        transient = Internal.Functions.AssociateEntries(entries, transient);
        return new ImmutableDictionary(((clojure.lang.ITransientMap)transient).persistent());
    }

    public static async ValueTask<IImmutableDictionary> CreateAsync(IAsyncEnumerable<AssociativeEntry> entries, CancellationToken cancellationToken)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)clojure.lang.PersistentArrayMap.EMPTY.asTransient();
        transient = await Internal.Functions.AssociateEntriesAsync(entries, transient, cancellationToken).ConfigureAwait(false);
        return new ImmutableDictionary(((clojure.lang.ITransientMap)transient).persistent());
    }

    /// <summary>
    /// Cached once, so GetEnumerator does not create a new delegate on every call.
    /// </summary>
    private static readonly Func<KeyValuePair<object, object>, AssociativeEntry> s_convertKeyValuePairToAssociativeEntryDelegate = ConvertKeyValuePairToAssociativeEntry;

    /// <summary>
    /// This is the instance's only state. Every read delegates to it, and every update derives a
    /// new map from it.
    /// </summary>
    private readonly clojure.lang.IPersistentMap m_map;

    /// <summary>
    /// Internal, so maps are wrapped only from inside this assembly. The map is stored as given, so
    /// it must already be persistent and not a transient that is still being edited.
    /// </summary>
    internal ImmutableDictionary(clojure.lang.IPersistentMap map)
    {
        m_map = map;
    }

    public int Count => m_map.count();

    /// <summary>
    /// When assoc returns the very same map object, the underlying map is reporting that nothing
    /// changed, so this is returned and callers keep the same instance. Otherwise the new map is
    /// wrapped.
    /// </summary>
    public IImmutableDictionary Associate(object key, object value)
    {
        clojure.lang.IPersistentMap result = m_map.assoc(key, value);

        // A reference comparison is enough here, because assoc signals "no change" by returning
        // the map itself.
        if (ReferenceEquals(result, m_map))
        {
            return this;
        }
        else
        {
            return new ImmutableDictionary(result);
        }
    }

    /// <summary>
    /// Keys flagged by CheckIfShouldSkipAssociativeEntryKey are dropped, and this instance is
    /// returned unchanged. Any other entry is split into key and value and passed to the
    /// single-pair Associate.
    /// </summary>
    public IImmutableDictionary Associate(AssociativeEntry associativeEntry)
    {
        object key = associativeEntry.Key;

        if (Internal.Functions.CheckIfShouldSkipAssociativeEntryKey(key))
        {
            return this;
        }

        return Associate(key, associativeEntry.Value);
    }

    /// <summary>
    /// Same rule as the AssociativeEntry overload, but reached through the interface, so Key and
    /// Value are read through interface members.
    /// </summary>
    public IImmutableDictionary Associate(IAssociativeEntry associativeEntry)
    {
        object key = associativeEntry.Key;

        if (Internal.Functions.CheckIfShouldSkipAssociativeEntryKey(key))
        {
            return this;
        }

        return Associate(key, associativeEntry.Value);
    }

    /// <summary>
    /// All pairs are applied to one transient copy of m_map, and the sealed result is then compared
    /// with m_map by value. If every pair was already present with an equal value, this is
    /// returned. Example: {a 1} given a, 1 yields an equal map, so the same instance comes back.
    /// </summary>
    public IImmutableDictionary Associate(params object[] keyValuePairs)
    {
        // asTransient requires m_map to implement IEditableCollection. The transient starts with
        // this map's entries, and editing it leaves m_map and this instance as they were.
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();

        transient = Internal.Functions.AssociateKeyValuePairs(keyValuePairs, transient);

        clojure.lang.IPersistentMap persistent = (clojure.lang.IPersistentMap)transient.persistent();

        // A value comparison is used instead of ReferenceEquals because sealing a transient can
        // produce a new map object even when no entry changed.
        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    public IImmutableDictionary Associate(IEnumerable<object> keyValuePairs)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();

        transient = Internal.Functions.AssociateKeyValuePairs(keyValuePairs, transient);

        clojure.lang.IPersistentMap persistent = (clojure.lang.IPersistentMap)transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    /// <summary>
    /// Same steps as the synchronous bulk form. If the sequence or the helper throws, including on
    /// cancellation, only the transient copy was touched, and this instance is unaffected.
    /// </summary>
    public async ValueTask<IImmutableDictionary> AssociateAsync(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();

        transient = await Internal.Functions.AssociateKeyValuePairsAsync(keyValuePairs, transient, cancellationToken).ConfigureAwait(false);

        clojure.lang.IPersistentMap persistent = (clojure.lang.IPersistentMap)transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    /// <summary>
    /// The same transient, then seal, then compare pattern, with each AssociativeEntry handled by
    /// AssociateEntries.
    /// </summary>
    public IImmutableDictionary Associate(IEnumerable<AssociativeEntry> associativeEntries)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();

        transient = Internal.Functions.AssociateEntries(associativeEntries, transient);

        clojure.lang.IPersistentMap persistent = (clojure.lang.IPersistentMap)transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    public async ValueTask<IImmutableDictionary> AssociateAsync(IAsyncEnumerable<AssociativeEntry> associativeEntries, CancellationToken cancellationToken)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();

        transient = await Internal.Functions.AssociateEntriesAsync(associativeEntries, transient, cancellationToken).ConfigureAwait(false);

        clojure.lang.IPersistentMap persistent = (clojure.lang.IPersistentMap)transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    public IImmutableDictionary Associate(IEnumerable<IAssociativeEntry> associativeEntries)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();

        transient = Internal.Functions.AssociateEntries(associativeEntries, transient);

        clojure.lang.IPersistentMap persistent = (clojure.lang.IPersistentMap)transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    public async ValueTask<IImmutableDictionary> AssociateAsync(IAsyncEnumerable<IAssociativeEntry> associativeEntries, CancellationToken cancellationToken)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();

        transient = await Internal.Functions.AssociateEntriesAsync(associativeEntries, transient, cancellationToken).ConfigureAwait(false);

        clojure.lang.IPersistentMap persistent = (clojure.lang.IPersistentMap)transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    /// <summary>
    /// The array overloads follow the enumerable ones. An empty array leaves the transient equal to
    /// m_map, so this is returned.
    /// </summary>
    public IImmutableDictionary Associate(params AssociativeEntry[] associativeEntries)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();

        transient = Internal.Functions.AssociateEntries(associativeEntries, transient);

        clojure.lang.IPersistentMap persistent = (clojure.lang.IPersistentMap)transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    public IImmutableDictionary Associate(params IAssociativeEntry[] associativeEntries)
    {
        clojure.lang.ITransientAssociative transient = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_map).asTransient();

        transient = Internal.Functions.AssociateEntries(associativeEntries, transient);

        clojure.lang.IPersistentMap persistent = (clojure.lang.IPersistentMap)transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    /// <summary>
    /// Each TImplementation overload calls its non-generic counterpart and casts the result. If
    /// TImplementation is not compatible with the returned dictionary, the cast throws
    /// InvalidCastException after the new dictionary has already been built.
    /// </summary>
    public TImplementation Associate<TImplementation>(object key, object value)
    {
        return (TImplementation)Associate(key, value);
    }

    public TImplementation Associate<TImplementation>(AssociativeEntry associativeEntry)
    {
        return (TImplementation)Associate(associativeEntry);
    }

    public TImplementation Associate<TImplementation>(IAssociativeEntry associativeEntry)
    {
        return (TImplementation)Associate(associativeEntry);
    }

    public TImplementation Associate<TImplementation>(params object[] keyValuePairs)
    {
        return (TImplementation)Associate(keyValuePairs);
    }

    public TImplementation Associate<TImplementation>(IEnumerable<object> keyValuePairs)
    {
        return (TImplementation)Associate(keyValuePairs);
    }

    /// <summary>
    /// Awaits the non-generic async overload and then casts the result, so a bad TImplementation
    /// fails only after the whole sequence has been consumed.
    /// </summary>
    public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
    {
        return (TImplementation)await AssociateAsync(keyValuePairs, cancellationToken).ConfigureAwait(false);
    }

    public TImplementation Associate<TImplementation>(IEnumerable<AssociativeEntry> associativeEntries)
    {
        return (TImplementation)Associate(associativeEntries);
    }

    public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<AssociativeEntry> associativeEntries, CancellationToken cancellationToken)
    {
        return (TImplementation)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);
    }

    public TImplementation Associate<TImplementation>(IEnumerable<IAssociativeEntry> associativeEntries)
    {
        return (TImplementation)Associate(associativeEntries);
    }

    public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<IAssociativeEntry> associativeEntries, CancellationToken cancellationToken)
    {
        return (TImplementation)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);
    }

    public TImplementation Associate<TImplementation>(params AssociativeEntry[] associativeEntries)
    {
        return (TImplementation)Associate(associativeEntries);
    }

    public TImplementation Associate<TImplementation>(params IAssociativeEntry[] associativeEntries)
    {
        return (TImplementation)Associate(associativeEntries);
    }

    /// <summary>
    /// Mirrors the single-pair Associate. When without returns m_map itself, this instance is
    /// returned. Otherwise the smaller map is wrapped.
    /// </summary>
    public IImmutableDictionary Disassociate(object key)
    {
        clojure.lang.IPersistentMap result = m_map.without(key);

        if (ReferenceEquals(result, m_map))
        {
            return this;
        }
        else
        {
            return new ImmutableDictionary(result);
        }
    }

    /// <summary>
    /// Fields are removed by their KeyInstance, so this removes whatever entry is stored under that
    /// key object.
    /// </summary>
    public IImmutableDictionary Disassociate(IField field)
    {
        return Disassociate(field.KeyInstance);
    }

    public IImmutableDictionary Disassociate<TValue>(IField<TValue> field)
    {
        return Disassociate(field.KeyInstance);
    }

    public IImmutableDictionary Disassociate<TValue>(Field<TValue> field)
    {
        return Disassociate(field.KeyInstance);
    }

    /// <summary>
    /// Each key is passed through without on the same transient. Absent and duplicate keys change
    /// nothing, so if none of the keys were present, the Equals check returns this.
    /// </summary>
    public IImmutableDictionary Disassociate(IEnumerable<object> keys)
    {
        clojure.lang.ITransientMap transient = (clojure.lang.ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient();

        foreach (object key in keys)
        {
            transient = transient.without(key);
        }

        clojure.lang.IPersistentMap persistent = transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    /// <summary>
    /// WithCancellation makes the enumeration honor cancellationToken. A cancellation exception
    /// propagates out of the loop, discarding the transient and leaving this dictionary unaffected.
    /// </summary>
    public async ValueTask<IImmutableDictionary> DisassociateAsync(IAsyncEnumerable<object> keys, CancellationToken cancellationToken)
    {
        clojure.lang.ITransientMap transient = (clojure.lang.ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient();

        await foreach (object key in keys.WithCancellation(cancellationToken).ConfigureAwait(false))
        {
            transient = transient.without(key);
        }

        clojure.lang.IPersistentMap persistent = transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    /// <summary>
    /// Select projects each field to its KeyInstance lazily, so fields are read only as the
    /// object-key overload enumerates them.
    /// </summary>
    public IImmutableDictionary Disassociate(IEnumerable<IField> fields)
    {
        return Disassociate(fields.Select((k) => k.KeyInstance));
    }

    /// <summary>
    /// The async Select operator builds the projected sequence, which is handed straight to
    /// DisassociateAsync. This method awaits nothing itself.
    /// </summary>
    public ValueTask<IImmutableDictionary> DisassociateAsync(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken)
    {
        return DisassociateAsync(fields.Select((k) => k.KeyInstance), cancellationToken);
    }

    public IImmutableDictionary Disassociate<TValue>(IEnumerable<IField<TValue>> fields)
    {
        return Disassociate(fields.Select((k) => k.KeyInstance));
    }

    public ValueTask<IImmutableDictionary> DisassociateAsync<TValue>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken)
    {
        return DisassociateAsync(fields.Select((k) => k.KeyInstance), cancellationToken);
    }

    public IImmutableDictionary Disassociate<TValue>(IEnumerable<Field<TValue>> fields)
    {
        return Disassociate(fields.Select((k) => k.KeyInstance));
    }

    public ValueTask<IImmutableDictionary> DisassociateAsync<TValue>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken)
    {
        return DisassociateAsync(fields.Select((k) => k.KeyInstance), cancellationToken);
    }

    /// <summary>
    /// An indexed loop over the array avoids going through IEnumerable. An empty array leaves the
    /// transient unchanged, so this is returned.
    /// </summary>
    public IImmutableDictionary Disassociate(params object[] keys)
    {
        clojure.lang.ITransientMap transient = (clojure.lang.ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient();

        for (int _i = 0, _len = keys.Length; _i < _len; _i++)
        {
            object key = keys[_i];

            transient = transient.without(key);
        }

        clojure.lang.IPersistentMap persistent = transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    /// <summary>
    /// Same loop as the object-array form, but it reads KeyInstance from each field. A null element
    /// fails at that property access.
    /// </summary>
    public IImmutableDictionary Disassociate(params IField[] fields)
    {
        clojure.lang.ITransientMap transient = (clojure.lang.ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient();

        for (int _i = 0, _len = fields.Length; _i < _len; _i++)
        {
            IField field = fields[_i];

            transient = transient.without(field.KeyInstance);
        }

        clojure.lang.IPersistentMap persistent = transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    public IImmutableDictionary Disassociate<TValue>(params IField<TValue>[] fields)
    {
        clojure.lang.ITransientMap transient = (clojure.lang.ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient();

        for (int _i = 0, _len = fields.Length; _i < _len; _i++)
        {
            IField<TValue> field = fields[_i];

            transient = transient.without(field.KeyInstance);
        }

        clojure.lang.IPersistentMap persistent = transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    public IImmutableDictionary Disassociate<TValue>(params Field<TValue>[] fields)
    {
        clojure.lang.ITransientMap transient = (clojure.lang.ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient();

        for (int _i = 0, _len = fields.Length; _i < _len; _i++)
        {
            Field<TValue> field = fields[_i];

            transient = transient.without(field.KeyInstance);
        }

        clojure.lang.IPersistentMap persistent = transient.persistent();

        if (m_map.Equals(persistent))
        {
            return this;
        }

        return new ImmutableDictionary(persistent);
    }

    public TImplementation Disassociate<TImplementation>(object key)
    {
        return (TImplementation)Disassociate(key);
    }

    public TImplementation Disassociate<TImplementation>(IField field)
    {
        return (TImplementation)Disassociate(field);
    }

    public TImplementation Disassociate<TValue, TImplementation>(IField<TValue> field)
    {
        return (TImplementation)Disassociate(field);
    }

    public TImplementation Disassociate<TValue, TImplementation>(Field<TValue> field)
    {
        return (TImplementation)Disassociate(field);
    }

    public TImplementation Disassociate<TImplementation>(IEnumerable<object> keys)
    {
        return (TImplementation)Disassociate(keys);
    }

    public async ValueTask<TImplementation> DisassociateAsync<TImplementation>(IAsyncEnumerable<object> keys, CancellationToken cancellationToken)
    {
        return (TImplementation)await DisassociateAsync(keys, cancellationToken).ConfigureAwait(false);
    }

    public TImplementation Disassociate<TImplementation>(IEnumerable<IField> fields)
    {
        return (TImplementation)Disassociate(fields);
    }

    public async ValueTask<TImplementation> DisassociateAsync<TImplementation>(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken)
    {
        return (TImplementation)await DisassociateAsync(fields, cancellationToken).ConfigureAwait(false);
    }

    public TImplementation Disassociate<TValue, TImplementation>(IEnumerable<IField<TValue>> fields)
    {
        return (TImplementation)Disassociate(fields);
    }

    public async ValueTask<TImplementation> DisassociateAsync<TValue, TImplementation>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken)
    {
        return (TImplementation)await DisassociateAsync(fields, cancellationToken).ConfigureAwait(false);
    }

    public TImplementation Disassociate<TValue, TImplementation>(IEnumerable<Field<TValue>> fields)
    {
        return (TImplementation)Disassociate(fields);
    }

    public async ValueTask<TImplementation> DisassociateAsync<TValue, TImplementation>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken)
    {
        return (TImplementation)await DisassociateAsync(fields, cancellationToken).ConfigureAwait(false);
    }

    public TImplementation Disassociate<TImplementation>(params object[] keys)
    {
        return (TImplementation)Disassociate(keys);
    }

    public TImplementation Disassociate<TImplementation>(params IField[] fields)
    {
        return (TImplementation)Disassociate(fields);
    }

    public TImplementation Disassociate<TValue, TImplementation>(params IField<TValue>[] fields)
    {
        return (TImplementation)Disassociate(fields);
    }

    public TImplementation Disassociate<TValue, TImplementation>(params Field<TValue>[] fields)
    {
        return (TImplementation)Disassociate(fields);
    }

    /// <summary>
    /// Any object that is not an IImmutableDictionary, including null, becomes null through the as
    /// cast and so compares unequal.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return Equals(obj as IImmutableDictionary);
    }

    /// <summary>
    /// Checks run from cheapest to most expensive: same reference, then null, then a same-type
    /// comparison of the wrapped maps, and finally an entry-by-entry comparison against any other
    /// implementation.
    /// </summary>
    public bool Equals(IImmutableDictionary? other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        else if (other is null)
        {
            return false;
        }
        else if (other is ImmutableDictionary impl)
        {
            // Both sides wrap Clojure maps, so the maps are compared directly with equiv and no
            // per-entry lookups are made through the interface.
            return m_map.equiv(impl.m_map);
        }
        else
        {
            // For another implementation, counts must match, and each entry here must be found in
            // other with an equal value. With equal counts this one-way check covers both key
            // sets. Example: {a 1, b 2} against a→1, b→3 has count 2 on both sides, but b gives 3,
            // so the result is false.
            int count = m_map.count();

            if (other.Count == count)
            {
                IEqualityComparer<object> comparer = EqualityComparer<object>.Default;

                foreach (clojure.lang.IMapEntry entry in m_map)
                {
                    // TryGet's return value is checked as well as the value. Otherwise a missing
                    // key and a key stored with null would both produce a null value and look
                    // alike.
                    if (other.TryGet(entry.key(), out object? nextValue) && comparer.Equals(entry.val(), nextValue))
                    {
                        continue;
                    }
                    else
                    {
                        return false;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Uses the wrapped map's hash. The cross-implementation branch of Equals does not consult
    /// hashes, so an equal dictionary of another type may hash differently.
    /// </summary>
    public override int GetHashCode()
    {
        return m_map.GetHashCode();
    }

    /// <summary>
    /// The cast exposes the Clojure map as KeyValuePair&lt;object, object&gt; items. Each pair is
    /// converted lazily into an AssociativeEntry through the cached delegate.
    /// </summary>
    public IEnumerator<AssociativeEntry> GetEnumerator()
    {
        return ((IEnumerable<KeyValuePair<object, object>>)m_map).Select(s_convertKeyValuePairToAssociativeEntryDelegate).GetEnumerator();
    }

    /// <summary>
    /// The non-generic enumerator reuses the generic one, so both yield the same AssociativeEntry
    /// sequence.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public bool ContainsKey(object key)
    {
        return m_map.containsKey(key);
    }

    /// <summary>
    /// The field overloads look up the field's KeyInstance, so they agree with ContainsKey(object)
    /// for that key object.
    /// </summary>
    public bool ContainsKey(IField field)
    {
        return ContainsKey(field.KeyInstance);
    }

    public bool ContainsKey<TValue>(IField<TValue> field)
    {
        return ContainsKey(field.KeyInstance);
    }

    public bool ContainsKey<TValue>(Field<TValue> field)
    {
        return ContainsKey(field.KeyInstance);
    }

    /// <summary>
    /// Constants.Default is passed as the not-found value and compared by reference, so any stored
    /// value, including null, counts as found. Example: for a map holding x→null, valAt returns
    /// null rather than the sentinel, so the key is found and null is cast to TValue.
    /// </summary>
    public TValue Get<TValue>(object key)
    {
        object notFound = Constants.Default;
        object value = m_map.valAt(key, notFound);

        if (ReferenceEquals(value, notFound))
        {
            // The message includes the key's ToString text, or <null> when the key itself is null.
            throw new KeyNotFoundException("No entry was found for key: " + (key?.ToString() ?? "<null>"));
        }
        else
        {
            // A stored value of an incompatible type throws InvalidCastException here, not
            // KeyNotFoundException.
            return (TValue)value;
        }
    }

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

    /// <summary>
    /// defaultValue itself is the not-found value, so no sentinel is needed. Example:
    /// Get&lt;int&gt;("k", 5) on an empty map gets the boxed 5 back from valAt and unboxes it to 5.
    /// </summary>
    public TValue Get<TValue>(object key, TValue defaultValue)
    {
        return (TValue)m_map.valAt(key, defaultValue);
    }

    public TValue Get<TValue>(IField field, TValue defaultValue)
    {
        return Get(field.KeyInstance, defaultValue);
    }

    public TValue Get<TValue>(IField<TValue> field, TValue defaultValue)
    {
        return Get(field.KeyInstance, defaultValue);
    }

    public TValue Get<TValue>(Field<TValue> field, TValue defaultValue)
    {
        return Get(field.KeyInstance, defaultValue);
    }

    /// <summary>
    /// Uses the same sentinel test as Get. On a miss, value is set to default and false is
    /// returned, so only the return value separates a miss from a stored default.
    /// </summary>
    public bool TryGet<TValue>(object key, out TValue value)
    {
        object notFound = Constants.Default;
        object found = m_map.valAt(key, notFound);

        if (ReferenceEquals(found, notFound))
        {
            value = default!;
            return false;
        }
        else
        {
            value = (TValue)found;
            return true;
        }
    }

    public bool TryGet<TValue>(IField field, out TValue value)
    {
        return TryGet(field.KeyInstance, out value);
    }

    public bool TryGet<TValue>(IField<TValue> field, out TValue value)
    {
        return TryGet(field.KeyInstance, out value);
    }

    public bool TryGet<TValue>(Field<TValue> field, out TValue value)
    {
        return TryGet(field.KeyInstance, out value);
    }

    /// <summary>
    /// Wraps a transient copy of this map. Edits made through the returned object leave this
    /// dictionary as it was.
    /// </summary>
    public ITransientDictionary CreateTransientCollection()
    {
        return new TransientDictionary((clojure.lang.ITransientMap)((clojure.lang.IEditableCollection)m_map).asTransient());
    }

    /// <summary>
    /// The explicit interface member returns the same object as the typed overload.
    /// </summary>
    ITransientCollection IEditableCollection.CreateTransientCollection()
    {
        return CreateTransientCollection();
    }

    /// <summary>
    /// AsEnumerable types the argument as IEnumerable&lt;AssociativeEntry&gt;, so the entry
    /// overload of Associate is chosen. Incoming entries are applied in order, so on a shared key
    /// the incoming value wins, and this is returned if nothing changed.
    /// </summary>
    public IImmutableDictionary Merge(IImmutableDictionary toBeMerged)
    {
        return Associate(toBeMerged.AsEnumerable());
    }

    /// <summary>
    /// AsEnumerable again picks the AssociativeEntry overload, so the merge function sees the other
    /// dictionary's entries in its enumeration order.
    /// </summary>
    public IImmutableDictionary MergeWith<TKey, TValue>(IImmutableDictionary toBeMerged, Func<TKey, TValue, TValue, TValue> mergeValuesForKey)
    {
        return MergeWith(toBeMerged.AsEnumerable(), mergeValuesForKey);
    }

    public IImmutableDictionary Merge(IEnumerable<AssociativeEntry> toBeMerged)
    {
        return Associate(toBeMerged);
    }

    /// <summary>
    /// Folds the entries into a transient copy of this map, calling mergeValuesForKey(key, current,
    /// incoming) whenever the key is already present, including keys added earlier in the same
    /// sequence. Example with addition: {a 1} plus a→2, b→5, a→4 gives a 3, then b 5, then a 7.
    /// </summary>
    public IImmutableDictionary MergeWith<TKey, TValue>(IEnumerable<AssociativeEntry> toBeMerged, Func<TKey, TValue, TValue, TValue> mergeValuesForKey)
    {
        return toBeMerged.Aggregate(CreateTransientCollection(), (result, kvp) =>
        {
            object key = kvp.Key;

            // The lookup goes to the transient being built, not to m_map, so each collision sees
            // the value produced by earlier merges.
            if (result.TryGet(key, out object? currentValue))
            {
                // The key and both values are cast to TKey and TValue. A mismatch throws
                // InvalidCastException partway through, and the partly built transient is
                // discarded.
                return result.Associate(key, mergeValuesForKey((TKey)key, (TValue)currentValue, (TValue)kvp.Value));
            }
            else
            {
                return result.Associate(key, kvp.Value);
            }
        }).CreatePersistentCollection();
    }

    /// <summary>
    /// MergeAsync is AssociateAsync under another name: incoming values overwrite existing ones on
    /// a shared key.
    /// </summary>
    public ValueTask<IImmutableDictionary> MergeAsync(IAsyncEnumerable<AssociativeEntry> toBeMerged, CancellationToken cancellationToken)
    {
        return AssociateAsync(toBeMerged, cancellationToken);
    }

    /// <summary>
    /// Same fold as MergeWith, but the merge function is awaited for each colliding key, one entry
    /// at a time. AggregateAwaitWithCancellationAsync receives cancellationToken and supplies it to
    /// the lambda as ct.
    /// </summary>
    public async ValueTask<IImmutableDictionary> MergeWithAsync<TKey, TValue>(IAsyncEnumerable<AssociativeEntry> toBeMerged, Func<TKey, TValue, TValue, CancellationToken, ValueTask<TValue>> mergeValuesForKeyAsync, CancellationToken cancellationToken)
    {
        return (await toBeMerged.AggregateAwaitWithCancellationAsync(CreateTransientCollection(), async (result, kvp, ct) =>
        {
            object key = kvp.Key;

            if (result.TryGet(key, out object? currentValue))
            {
                return result.Associate(key, await mergeValuesForKeyAsync((TKey)key, (TValue)currentValue, (TValue)kvp.Value, ct).ConfigureAwait(false));
            }
            else
            {
                return result.Associate(key, kvp.Value);
            }
        }, cancellationToken).ConfigureAwait(false)).CreatePersistentCollection();
    }

    /// <summary>
    /// Threads an accumulator through transform over the map's entries. The first tuple item asks
    /// to stop. Example: summing {a 4, b 5, c 6} and stopping once the total passes 8 gives (true,
    /// 9) if a and b come first. An empty map gives (false, initialValue).
    /// </summary>
    public (bool, TResult) Reduce<TResult>(TResult initialValue, Func<TResult, AssociativeEntry, (bool, TResult)> transform)
    {
        TResult result = initialValue;
        bool stop = false;

        foreach (clojure.lang.IMapEntry entry in m_map)
        {
            (bool, TResult) res = transform(result, new AssociativeEntry((object)entry.key(), (object)entry.val()));
            stop = res.Item1;
            result = res.Item2;

            if (stop)
            {
                break;
            }
        }

        return (stop, result);
    }

    /// <summary>
    /// Each transformAsync call is awaited before the next entry is built. cancellationToken is
    /// only handed to transformAsync, and the loop itself never checks it.
    /// </summary>
    public async ValueTask<(bool, TResult)> ReduceAsync<TResult>(TResult initialValue, Func<TResult, AssociativeEntry, CancellationToken, ValueTask<(bool, TResult)>> transformAsync, CancellationToken cancellationToken)
    {
        TResult result = initialValue;
        bool stop = false;

        foreach (clojure.lang.IMapEntry entry in m_map)
        {
            (bool, TResult) res = await transformAsync(result, new AssociativeEntry((object)entry.key(), (object)entry.val()), cancellationToken).ConfigureAwait(false);
            stop = res.Item1;
            result = res.Item2;

            if (stop)
            {
                break;
            }
        }

        return (stop, result);
    }

    /// <summary>
    /// Only a TValue of exactly AssociativeEntry is supported. Any other TValue throws
    /// InvalidCastException before any entry is visited, so transform is never called.
    /// </summary>
    public (bool, TResult) Reduce<TResult, TValue>(TResult initialValue, Func<TResult, TValue, (bool, TResult)> transform)
    {
        if (typeof(TValue) == typeof(AssociativeEntry))
        {
            TResult result = initialValue;
            bool stop = false;

            foreach (clojure.lang.IMapEntry entry in m_map)
            {
                // entryValue is held in a local so it can be passed by ref. Because the type check
                // above ensures TValue is AssociativeEntry, Unsafe.As only retypes the reference
                // and does not box or convert.
                AssociativeEntry entryValue = new AssociativeEntry((object)entry.key(), (object)entry.val());
                (bool, TResult) res = transform(result, Unsafe.As<AssociativeEntry, TValue>(ref entryValue));
                stop = res.Item1;
                result = res.Item2;

                if (stop)
                {
                    break;
                }
            }

            return (stop, result);
        }
        else
        {
            throw new InvalidCastException($"Cannot convert from {typeof(TValue).FullName} to {typeof(AssociativeEntry).FullName}");
        }
    }

    /// <summary>
    /// Same type rule as the synchronous overload. Both loops exit early when the returned flag is
    /// true, and the returned tuple reports whether that happened.
    /// </summary>
    public async ValueTask<(bool, TResult)> ReduceAsync<TResult, TValue>(TResult initialValue, Func<TResult, TValue, CancellationToken, ValueTask<(bool, TResult)>> transformAsync, CancellationToken cancellationToken)
    {
        if (typeof(TValue) == typeof(AssociativeEntry))
        {
            TResult result = initialValue;
            bool stop = false;

            foreach (clojure.lang.IMapEntry entry in m_map)
            {
                AssociativeEntry entryValue = new AssociativeEntry((object)entry.key(), (object)entry.val());
                (bool, TResult) res = await transformAsync(result, Unsafe.As<AssociativeEntry, TValue>(ref entryValue), cancellationToken).ConfigureAwait(false);
                stop = res.Item1;
                result = res.Item2;

                if (stop)
                {
                    break;
                }
            }

            return (stop, result);
        }
        else
        {
            throw new InvalidCastException($"Cannot convert from {typeof(clojure.lang.Associative).FullName} to {typeof(TValue).FullName}");
        }
    }

    /// <summary>
    /// Renders the whole dictionary as EDN text through Internal.Functions, so the cost grows with
    /// the number of entries.
    /// </summary>
    public override string ToString()
    {
        return Internal.Functions.ConvertObjectToEDNString(this);
    }

    /// <summary>
    /// The IMeta cast reads the map's metadata. A missing value comes back as null rather than as
    /// an empty dictionary, and a present one is wrapped in a new instance on each call.
    /// </summary>
    public IImmutableDictionary? GetMetadata()
    {
        var metadata = ((clojure.lang.IMeta)m_map).meta();

        if (metadata is null)
        {
            return null;
        }
        else
        {
            return new ImmutableDictionary(metadata);
        }
    }

    /// <summary>
    /// withMeta returns a copy of the map carrying exactly the given metadata, replacing any
    /// earlier metadata, and a null argument clears it. The APersistentMap cast requires the
    /// wrapped map to derive from that class.
    /// </summary>
    public IImmutableDictionary AssignMetadata(IImmutableDictionary metadata)
    {
        return new ImmutableDictionary((clojure.lang.IPersistentMap)((clojure.lang.APersistentMap)m_map).withMeta(GetPersistentMapFromMetadata(metadata)));
    }

    /// <summary>
    /// Only maps wrapped by this class can become metadata, because withMeta needs an
    /// IPersistentMap. Any other IImmutableDictionary implementation throws ArgumentException
    /// instead of being copied.
    /// </summary>
    private static clojure.lang.IPersistentMap? GetPersistentMapFromMetadata(IImmutableDictionary? metadata)
    {
        if (metadata is null)
        {
            return null;
        }
        else if (metadata is ImmutableDictionary impl)
        {
            return impl.m_map;
        }
        else
        {
            throw new ArgumentException("The implementation of the metadata parameter must be " + typeof(ImmutableDictionary).FullName, nameof(metadata));
        }
    }

    /// <summary>
    /// Target of the cached delegate that GetEnumerator uses to turn each key/value pair into an
    /// entry.
    /// </summary>
    private static AssociativeEntry ConvertKeyValuePairToAssociativeEntry(KeyValuePair<object, object> kvp)
    {
        return new AssociativeEntry(kvp.Key, kvp.Value);
    }
}
