/*
 * Holds an untyped list of objects on top of a Clojure transient vector and turns it into an
 * ImmutableList once editing is done. Edits go to the vector directly or through the shared
 * Immutable2.Internal.Functions helpers. The vector that comes back is compared with m_list by
 * reference: in-place edits keep this wrapper, and anything else is wrapped anew. Field arguments
 * contribute their KeyInstance, both as values to add and as keys to look up. Lookups compare
 * against the Constants.Default sentinel and replace a null key with it, so a null key reads as
 * absent rather than failing.
 */
using clojure.lang;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2;

public sealed class TransientList : ITransientList
{
    /// <summary>
    /// The transient vector being edited in place. Wrappers made by Add(object) or by in-place
    /// edits may share it with this one.
    /// </summary>
    private readonly clojure.lang.ITransientVector m_list;

    /// <summary>
    /// Keeps the caller's vector as is, with no copy and no null check, so every later edit through
    /// this wrapper changes that vector.
    /// </summary>
    internal TransientList(clojure.lang.ITransientVector vector)
    {
        m_list = vector;
    }

    /// <summary>
    /// Reads the live count of the shared vector, so it reflects edits made through any wrapper
    /// around it.
    /// </summary>
    public int Count => m_list.count();

    /// <summary>
    /// Key and value are plain objects. The vector only accepts integer indexes, so a non-integer
    /// key fails inside assoc, and an index equal to Count appends one element.
    /// </summary>
    public ITransientList Associate(object key, object value) => WrapVectorIfNecessary(m_list.assoc(key, value));

    public ITransientList Associate(AssociativeEntry associativeEntry)
    {
        // The key is checked by CheckIfShouldSkipAssociativeEntryKey first. When that returns
        // true, the entry is dropped and this is returned unchanged, a step the typed
        // TransientList<TValue> does not take.
        var k = associativeEntry.Key;
        return Immutable2.Internal.Functions.CheckIfShouldSkipAssociativeEntryKey(k) ? this : Associate(k, associativeEntry.Value);
    }
    public ITransientList Associate(IAssociativeEntry associativeEntry)
    {
        var k = associativeEntry.Key;
        return Immutable2.Internal.Functions.CheckIfShouldSkipAssociativeEntryKey(k) ? this : Associate(k, associativeEntry.Value);
    }

    /// <summary>
    /// Always allocates a new wrapper around the conj result, even when conj returns the same
    /// vector, so both wrappers may then share it.
    /// </summary>
    public ITransientList Add(object value) => new TransientList((clojure.lang.ITransientVector)m_list.conj(value));
    public ITransientList Add(IEnumerable<object> values)
    {
        // The helper may hand back m_list itself; the reference check then returns this instead of
        // another wrapper.
        var newList = Immutable2.Internal.Functions.AddValues(values, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary((ITransientVector)newList);
    }
    public async ValueTask<ITransientList> AddAsync(
        IAsyncEnumerable<object> values,
        CancellationToken cancellationToken
    )
    {
        // ConfigureAwait(false) keeps the continuation off the caller's context; cancellation is
        // passed to the helper through the token.
        var newList = await Immutable2.Internal.Functions.AddValuesAsync(values, m_list, cancellationToken).ConfigureAwait(false);
        return newList == m_list ? this : WrapVectorIfNecessary((ITransientVector)newList);
    }

    public ITransientList Add(params object[] values)
    {
        // A null or empty params array returns this without calling the helper.
        if (values is null || values.Length == 0) return this;

        var newList = Immutable2.Internal.Functions.AddValues(values, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary((ITransientVector)newList);
    }

    /// <summary>
    /// The TImplementation overloads only cast the ITransientList result, so an incompatible type
    /// throws InvalidCastException.
    /// </summary>
    public TImplementation Add<TImplementation>(object value) => (TImplementation)Add(value);
    public TImplementation Add<TImplementation>(IEnumerable<object> values) => (TImplementation)Add(values);
    public async ValueTask<TImplementation> AddAsync<TImplementation>(
        IAsyncEnumerable<object> values,
        CancellationToken cancellationToken
    ) => (TImplementation)await AddAsync(values, cancellationToken).ConfigureAwait(false);
    public TImplementation Add<TImplementation>(params object[] values) => (TImplementation)Add(values);

    /// <summary>
    /// Appends the field's KeyInstance as an element, not the field object itself; a field whose
    /// key instance is 7 appends 7.
    /// </summary>
    public ITransientList Add(
        IField field
    ) => Add(field.KeyInstance);
    /// <summary>
    /// Select is lazy, so each field's KeyInstance is read only while the chosen Add overload
    /// enumerates the projection; a null field throws at that point.
    /// </summary>
    public ITransientList Add(
        IEnumerable<IField> fields
    ) => Add(fields.Select(k => k.KeyInstance));
    public async ValueTask<ITransientList> AddAsync(
        IAsyncEnumerable<IField> fields,
        CancellationToken cancellationToken
    )
    {
        // Hands the async field sequence to the shared helper, and keeps this wrapper when the
        // helper returns the same vector.
        var newList = await Immutable2.Internal.Functions.AddValuesAsync(fields, m_list, cancellationToken).ConfigureAwait(false);
        return newList == m_list ? this : WrapVectorIfNecessary((ITransientVector)newList);
    }
    public ITransientList Add(
        params IField[] fields
    )
    {
        // An empty or null field array is a no-op; otherwise the array goes to the helper
        // unchanged.
        if (fields is null || fields.Length == 0) return this;

        var newList = Immutable2.Internal.Functions.AddValues(fields, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary((ITransientVector)newList);
    }

    public TImplementation Add<TImplementation>(IField field) => (TImplementation)Add(field);
    public TImplementation Add<TImplementation>(IEnumerable<IField> fields) => (TImplementation)Add(fields);
    public async ValueTask<TImplementation> AddAsync<TImplementation>(
        IAsyncEnumerable<IField> fields,
        CancellationToken cancellationToken
    ) => (TImplementation)await AddAsync(fields, cancellationToken).ConfigureAwait(false);
    public TImplementation Add<TImplementation>(params IField[] fields) => (TImplementation)Add(fields);

    /// <summary>
    /// The typed field also contributes only its KeyInstance, so TValue plays no part in what is
    /// stored.
    /// </summary>
    public ITransientList Add<TValue>(IField<TValue> field) => Add(field.KeyInstance);
    public ITransientList Add<TValue>(IEnumerable<IField<TValue>> fields) => Add(fields.Select(k => k.KeyInstance));
    public async ValueTask<ITransientList> AddAsync<TValue>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken)
    {
        var newList = await Immutable2.Internal.Functions.AddValuesAsync(fields, m_list, cancellationToken).ConfigureAwait(false);
        return newList == m_list ? this : WrapVectorIfNecessary((ITransientVector)newList);
    }
    public ITransientList Add<TValue>(params IField<TValue>[] fields)
    {
        if (fields is null || fields.Length == 0) return this;

        var newList = Immutable2.Internal.Functions.AddValues(fields, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary((ITransientVector)newList);
    }
    public TImplementation Add<TValue, TImplementation>(IField<TValue> field) => (TImplementation)Add(field);
    public TImplementation Add<TValue, TImplementation>(IEnumerable<IField<TValue>> fields) => (TImplementation)Add(fields);
    public async ValueTask<TImplementation> AddAsync<TValue, TImplementation>(
        IAsyncEnumerable<IField<TValue>> fields,
        CancellationToken cancellationToken)
        => (TImplementation)await AddAsync(fields, cancellationToken).ConfigureAwait(false);
    public TImplementation Add<TValue, TImplementation>(params IField<TValue>[] fields) => (TImplementation)Add(fields);


    public ITransientList Add<TValue>(Field<TValue> field) => Add(field.KeyInstance);
    /// <summary>
    /// The Field&lt;TValue&gt; sequence goes straight to the helper, and the usual reference check
    /// decides between this and a new wrapper.
    /// </summary>
    public ITransientList Add<TValue>(IEnumerable<Field<TValue>> fields)
    {
        var newList = Immutable2.Internal.Functions.AddValues(fields, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary((ITransientVector)newList);
    }
    public async ValueTask<ITransientList> AddAsync<TValue>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken)
    {
        var newList = await Immutable2.Internal.Functions.AddValuesAsync(fields, m_list, cancellationToken).ConfigureAwait(false);
        return newList == m_list ? this : WrapVectorIfNecessary((ITransientVector)newList);
    }
    public ITransientList Add<TValue>(params Field<TValue>[] fields)
    {
        // A null or empty array short-circuits to this before the helper is called.
        if (fields is null || fields.Length == 0) return this;

        var newList = Immutable2.Internal.Functions.AddValues(fields, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary((ITransientVector)newList);
    }
    public TImplementation Add<TValue, TImplementation>(Field<TValue> field) => (TImplementation)Add(field);
    public TImplementation Add<TValue, TImplementation>(IEnumerable<Field<TValue>> fields) => (TImplementation)Add(fields);
    public async ValueTask<TImplementation> AddAsync<TValue, TImplementation>(
        IAsyncEnumerable<Field<TValue>> fields,
        CancellationToken cancellationToken
    ) => (TImplementation)await AddAsync(fields, cancellationToken).ConfigureAwait(false);
    public TImplementation Add<TValue, TImplementation>(params Field<TValue>[] fields) => (TImplementation)Add(fields);

    public ITransientList Associate(params object[] keyValuePairs)
    {
        if (keyValuePairs is null || keyValuePairs.Length == 0) return this;

        // Uses the untyped helper overload, so keys and values are not tied to int and a fixed
        // element type as they are in TransientList<TValue>.
        var newList = Immutable2.Internal.Functions.AssociateKeyValuePairs(keyValuePairs, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }

    public ITransientList Associate(params AssociativeEntry[] associativeEntries)
    {
        if (associativeEntries is null || associativeEntries.Length == 0) return this;

        var newList = Immutable2.Internal.Functions.AssociateEntries(associativeEntries, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }
    public ITransientList Associate(
        params IAssociativeEntry[] associativeEntries
    )
    {
        if (associativeEntries is null || associativeEntries.Length == 0) return this;

        var newList = Immutable2.Internal.Functions.AssociateEntries(associativeEntries, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }

    public ITransientList Associate(IEnumerable<object> keyValuePairs)
    {
        var newList = Immutable2.Internal.Functions.AssociateKeyValuePairs(keyValuePairs, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }
    public async ValueTask<ITransientList> AssociateAsync(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
    {
        var newList = await Immutable2.Internal.Functions.AssociateKeyValuePairsAsync(keyValuePairs, m_list, cancellationToken).ConfigureAwait(false);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }
    public ITransientList Associate(IEnumerable<AssociativeEntry> associativeEntries)
    {
        var newList = Immutable2.Internal.Functions.AssociateEntries(associativeEntries, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }
    public async ValueTask<ITransientList> AssociateAsync(
        IAsyncEnumerable<AssociativeEntry> associativeEntries,
        CancellationToken cancellationToken
    )
    {
        var newList = await Immutable2.Internal.Functions.AssociateEntriesAsync(associativeEntries, m_list, cancellationToken).ConfigureAwait(false);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }
    public ITransientList Associate(IEnumerable<IAssociativeEntry> associativeEntries)
    {
        var newList = Immutable2.Internal.Functions.AssociateEntries(associativeEntries, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }
    public async ValueTask<ITransientList> AssociateAsync(
        IAsyncEnumerable<IAssociativeEntry> associativeEntries,
        CancellationToken cancellationToken
    )
    {
        var newList = await Immutable2.Internal.Functions.AssociateEntriesAsync(associativeEntries, m_list, cancellationToken).ConfigureAwait(false);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }

    /// <summary>
    /// Field lookups use KeyInstance as the vector key, so only an integer key instance can match
    /// an element.
    /// </summary>
    public TValue Get<TValue>(
        IField field
    )
        => Get<TValue>(field.KeyInstance);
    public TValue Get<TValue>(
        IField<TValue> field
    )
        => Get<TValue>(field.KeyInstance);
    public TValue Get<TValue>(
        Field<TValue> field
    )
        => Get<TValue>(field.KeyInstance);
    public TValue Get<TValue>(
        object key
    )
    {
        var defaultValue = Constants.Default;
        // A null key is swapped for the sentinel, which is not an integer index, so valAt returns
        // the sentinel and the call throws KeyNotFoundException with <null> in the message.
        var value = m_list.valAt(key ?? defaultValue, defaultValue);
        return value != defaultValue ? (TValue)value : throw new KeyNotFoundException("No entry was found for key: " + (key?.ToString() ?? "<null>"));
    }

    /// <summary>
    /// assocN treats an index equal to Count as an append; an in-place edit keeps this wrapper.
    /// </summary>
    public ITransientList SetValueAt(
       int index,
       object value
   )
        => WrapVectorIfNecessary(m_list.assocN(index, value));

    public TImplementation SetValueAt<TImplementation>(
        int index,
        object value
    )
        => (TImplementation)SetValueAt(index, value);

    /// <summary>
    /// Each of these forwards to the matching Associate or AssociateAsync overload and casts its
    /// result to the requested type.
    /// </summary>
    public TImplementation Associate<TImplementation>(object key, object value) => (TImplementation)Associate(key, value);
    public TImplementation Associate<TImplementation>(AssociativeEntry associativeEntry) => (TImplementation)Associate(associativeEntry);
    public TImplementation Associate<TImplementation>(IAssociativeEntry associativeEntry) => (TImplementation)Associate(associativeEntry);
    public TImplementation Associate<TImplementation>(params object[] keyValuePairs) => (TImplementation)Associate(keyValuePairs);
    public TImplementation Associate<TImplementation>(IEnumerable<object> keyValuePairs) => (TImplementation)Associate(keyValuePairs);
    public async ValueTask<TImplementation> AssociateAsync<TImplementation>(
        IAsyncEnumerable<object> keyValuePairs,
        CancellationToken cancellationToken
    ) =>
        (TImplementation)await AssociateAsync(keyValuePairs, cancellationToken).ConfigureAwait(false);

    public TImplementation Associate<TImplementation>(
        IEnumerable<AssociativeEntry> associativeEntries
    ) => (TImplementation)Associate(associativeEntries);
    public async ValueTask<TImplementation> AssociateAsync<TImplementation>(
        IAsyncEnumerable<AssociativeEntry> associativeEntries,
        CancellationToken cancellationToken
    ) =>
        (TImplementation)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);

    public TImplementation Associate<TImplementation>(
        IEnumerable<IAssociativeEntry> associativeEntries
    ) => (TImplementation)Associate(associativeEntries);
    public async ValueTask<TImplementation> AssociateAsync<TImplementation>(
        IAsyncEnumerable<IAssociativeEntry> associativeEntries,
        CancellationToken cancellationToken
    ) =>
        (TImplementation)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);

    public TImplementation Associate<TImplementation>(
        params AssociativeEntry[] associativeEntries
    ) => (TImplementation)Associate(associativeEntries);

    public TImplementation Associate<TImplementation>(
        params IAssociativeEntry[] associativeEntries
    ) => (TImplementation)Associate(associativeEntries);

    public object this[int index]
    {
        get
        {
            // Rejects negative indexes and indexes at or past Count up front; for Count 2, index 2
            // throws IndexOutOfRangeException before nth runs.
            if (index < 0 || index >= Count)
                throw new IndexOutOfRangeException();
            return m_list.nth(index);
        }
    }

    /// <summary>
    /// Field overloads with a default forward KeyInstance to Get&lt;TValue&gt;(object, TValue).
    /// </summary>
    public TValue Get<TValue>(
        IField field,
        TValue defaultValue
    )
        => Get<TValue>(field.KeyInstance, defaultValue);
    public TValue Get<TValue>(IField<TValue> field, TValue defaultValue)
        => Get<TValue>(field.KeyInstance, defaultValue);
    public TValue Get<TValue>(Field<TValue> field, TValue defaultValue)
        => Get<TValue>(field.KeyInstance, defaultValue);
    /// <summary>
    /// A null key maps to the sentinel and so yields defaultValue. Any stored object is cast to
    /// TValue, which throws InvalidCastException when the types do not match.
    /// </summary>
    public TValue Get<TValue>(
        object key,
        TValue defaultValue
    )
    => (TValue)m_list.valAt(key ?? Constants.Default, defaultValue);

    public bool TryGet<TValue>(
        IField field,
        out TValue value
    )
        => TryGet(field.KeyInstance, out value);
    public bool TryGet<TValue>(
        IField<TValue> field,
        out TValue value
    )
        => TryGet(field.KeyInstance, out value);
    public bool TryGet<TValue>(
        Field<TValue> field,
        out TValue value
    )
        => TryGet(field.KeyInstance, out value);
    public bool TryGet<TValue>(
        object key,
        out TValue value
    )
    {
        // Like Get<TValue>(object): a null key or a missing index returns false with value set to
        // default, while any stored value, even null, returns true. The final cast throws if the
        // stored object is not a TValue.
        var defaultValue = Constants.Default;
        var valueObject = m_list.valAt(key ?? defaultValue, defaultValue);
        if (valueObject == defaultValue)
        {
            value = default!;
            return false;
        }

        value = (TValue)valueObject;
        return true;
    }

    /// <summary>
    /// Passes the key to the vector's ITransientAssociative2 view without the null-to-sentinel swap
    /// that Get and TryGet apply.
    /// </summary>
    public bool ContainsKey(object key) => ((ITransientAssociative2)m_list).containsKey(key);
    public bool ContainsKey(IField field) => ContainsKey(field.KeyInstance);
    public bool ContainsKey<TValue>(IField<TValue> field) => ContainsKey(field.KeyInstance);
    public bool ContainsKey<TValue>(Field<TValue> field) => ContainsKey(field.KeyInstance);

    /// <summary>
    /// No bounds check, unlike the indexer; out-of-range behaviour and the cast to TValue are left
    /// to nth and the language.
    /// </summary>
    public TValue GetAt<TValue>(
        int index
    )
        => (TValue)m_list.nth(index);
    /// <summary>
    /// nth with a not-found value returns defaultValue for any index outside 0 to Count minus one.
    /// </summary>
    public TValue GetAt<TValue>(
        int index,
        TValue defaultValue
    )
        => (TValue)m_list.nth(index, defaultValue);

    /// <summary>
    /// persistent() finishes the transient, and Clojure rejects further edits on that vector, so no
    /// wrapper sharing it should be edited after this call.
    /// </summary>
    public IImmutableList CreatePersistentCollection() => new ImmutableList((IPersistentVector)m_list.persistent());

    /// <summary>
    /// Satisfies the ITransientCollection member by returning the same persistent list.
    /// </summary>
    IEditableCollection ITransientCollection.CreatePersistentCollection() => CreatePersistentCollection();

    /// <summary>
    /// An edit that returns m_list keeps this wrapper; any other vector is cast to ITransientVector
    /// and wrapped in a new TransientList.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    private ITransientList WrapVectorIfNecessary(ITransientAssociative vector) => vector == m_list ? this : new TransientList((ITransientVector)vector);
}
