/*
 * Wraps a Clojure transient vector as a typed, editable list of TValue that can later be turned
 * into an ImmutableList<TValue>. Each edit goes either to the vector directly or to the shared
 * Immutable2.Internal.Functions helpers. The vector that comes back is compared with m_list by
 * reference: the same vector means the edit happened in place, so this wrapper is returned, and a
 * different one gets a fresh wrapper. Lookups use Constants.Default as a not-found sentinel, so a
 * stored default(TValue) or null is still told apart from a missing index.
 * CreatePersistentCollection ends the transient phase and should be the last call on the list.
 */
using clojure.lang;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2;
/// <summary>
/// The vector is its only state, so two wrappers around the same vector read and edit exactly the
/// same data.
/// </summary>
public sealed class TransientList<TValue> : ITransientList<TValue>
{
    /// <summary>
    /// The transient vector being edited in place. It can end up shared with another wrapper,
    /// because some edits hand back this same vector instance.
    /// </summary>
    private readonly clojure.lang.ITransientVector m_list;

    /// <summary>
    /// Stores the given vector as is, with no copy and no null check, so every later edit through
    /// this wrapper changes that vector.
    /// </summary>
    internal TransientList(clojure.lang.ITransientVector vector)
    {
        m_list = vector;
    }

    public int Count => m_list.count();

    /// <summary>
    /// The index is boxed and used as the assoc key. With Clojure vectors an index equal to Count
    /// appends: on a two-element list, Associate(2, x) grows it to three, while any larger index
    /// fails inside the vector.
    /// </summary>
    public ITransientList<TValue> Associate(int key, TValue value) => WrapVectorIfNecessary(m_list.assoc(key, value));

    /// <summary>
    /// Unpacks the entry and forwards to Associate(int, TValue); no key filtering happens on this
    /// typed path.
    /// </summary>
    public ITransientList<TValue> Associate(AssociativeEntry<int, TValue> associativeEntry) => Associate(
        associativeEntry.Key,
        associativeEntry.Value
    );

    public ITransientList<TValue> Associate(IAssociativeEntry<int, TValue> associativeEntry) => Associate(
        associativeEntry.Key,
        associativeEntry.Value
    );


    /// <summary>
    /// Always wraps the conj result in a new TransientList, even when conj returns the same vector.
    /// The old and new wrappers may then share one vector and see each other's additions.
    /// </summary>
    public ITransientList<TValue> Add(TValue value) => new TransientList<TValue>((clojure.lang.ITransientVector)m_list.conj(value));
    public ITransientList<TValue> Add(IEnumerable<TValue> values)
    {
        // When the helper returns m_list itself, the reference check below keeps this wrapper
        // instead of allocating another.
        var newList = Immutable2.Internal.Functions.AddValues(values, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary((ITransientVector)newList);
    }
    public async ValueTask<ITransientList<TValue>> AddAsync(
        IAsyncEnumerable<TValue> values,
        CancellationToken cancellationToken
    )
    {
        // ConfigureAwait(false) keeps the continuation off the caller's synchronization context;
        // the token is passed on to the helper.
        var newList = await Immutable2.Internal.Functions.AddValuesAsync(values, m_list, cancellationToken).ConfigureAwait(false);
        return newList == m_list ? this : WrapVectorIfNecessary((ITransientVector)newList);
    }

    public ITransientList<TValue> Add(params TValue[] values)
    {

        // A null or empty params array is treated as a no-op and returns this without calling the
        // helper.
        if (values is null || values.Length == 0) return this;

        var newList = Immutable2.Internal.Functions.AddValues(values, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary((ITransientVector)newList);
    }

    /// <summary>
    /// Every TImplementation overload is a plain cast of the ITransientList result, so asking for a
    /// type the returned object is not throws InvalidCastException.
    /// </summary>
    public TImplementation Add<TImplementation>(TValue value) => (TImplementation)Add(value);
    public TImplementation Add<TImplementation>(IEnumerable<TValue> values) => (TImplementation)Add(values);
    public async ValueTask<TImplementation> AddAsync<TImplementation>(
        IAsyncEnumerable<TValue> values,
    CancellationToken cancellationToken
    ) => (TImplementation)await AddAsync(values, cancellationToken).ConfigureAwait(false);
    public TImplementation Add<TImplementation>(params TValue[] values) => (TImplementation)Add(values);

    public ITransientList<TValue> Associate(
        params object[] keyValuePairs
    )
    {
        // The raw object array goes as is to the helper, typed for int keys and TValue values; a
        // null or empty array returns this unchanged.
        if (keyValuePairs is null || keyValuePairs.Length == 0) return this;

        var newList = Immutable2.Internal.Functions.AssociateKeyValuePairs<int, TValue>(keyValuePairs, m_list);
        // The associate helpers already yield an ITransientAssociative, so no cast is needed
        // before the reference check and wrap.
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }

    public ITransientList<TValue> Associate(
        params AssociativeEntry<int, TValue>[] associativeEntries
    )
    {
        if (associativeEntries is null || associativeEntries.Length == 0) return this;

        var newList = Immutable2.Internal.Functions.AssociateEntries(associativeEntries, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }
    public ITransientList<TValue> Associate(
        params IAssociativeEntry<int, TValue>[] associativeEntries
    )
    {
        if (associativeEntries is null || associativeEntries.Length == 0) return this;

        var newList = Immutable2.Internal.Functions.AssociateEntries(associativeEntries, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }

    public ITransientList<TValue> Associate(IEnumerable<object> keyValuePairs)
    {
        var newList = Immutable2.Internal.Functions.AssociateKeyValuePairs<int, TValue>(keyValuePairs, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }
    public async ValueTask<ITransientList<TValue>> AssociateAsync(
        IAsyncEnumerable<object> keyValuePairs,
        CancellationToken cancellationToken
    )
    {
        var newList = await Immutable2.Internal.Functions.AssociateKeyValuePairsAsync<int, TValue>(keyValuePairs, m_list, cancellationToken).ConfigureAwait(false);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }
    public ITransientList<TValue> Associate(IEnumerable<AssociativeEntry<int, TValue>> associativeEntries)
    {
        var newList = Immutable2.Internal.Functions.AssociateEntries(associativeEntries, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }
    public async ValueTask<ITransientList<TValue>> AssociateAsync(
        IAsyncEnumerable<AssociativeEntry<int, TValue>> associativeEntries,
        CancellationToken cancellationToken
    )
    {
        var newList = await Immutable2.Internal.Functions.AssociateEntriesAsync(associativeEntries, m_list, cancellationToken).ConfigureAwait(false);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }
    public ITransientList<TValue> Associate(IEnumerable<IAssociativeEntry<int, TValue>> associativeEntries)
    {
        var newList = Immutable2.Internal.Functions.AssociateEntries(associativeEntries, m_list);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }
    public async ValueTask<ITransientList<TValue>> AssociateAsync(
        IAsyncEnumerable<IAssociativeEntry<int, TValue>> associativeEntries,
        CancellationToken cancellationToken
    )
    {
        var newList = await Immutable2.Internal.Functions.AssociateEntriesAsync(associativeEntries, m_list, cancellationToken).ConfigureAwait(false);
        return newList == m_list ? this : WrapVectorIfNecessary(newList);
    }

    /// <summary>
    /// These forward to the matching Associate or AssociateAsync overload and cast the result; the
    /// cast adds no checks beyond the language's own.
    /// </summary>
    public TImplementation Associate<TImplementation>(int key, TValue value) => (TImplementation)Associate(key, value);
    public TImplementation Associate<TImplementation>(AssociativeEntry<int, TValue> associativeEntry) => (TImplementation)Associate(associativeEntry);
    public TImplementation Associate<TImplementation>(IAssociativeEntry<int, TValue> associativeEntry) => (TImplementation)Associate(associativeEntry);
    public TImplementation Associate<TImplementation>(params object[] keyValuePairs) => (TImplementation)Associate(keyValuePairs);
    public TImplementation Associate<TImplementation>(IEnumerable<object> keyValuePairs) => (TImplementation)Associate(keyValuePairs);
    public async ValueTask<TImplementation> AssociateAsync<TImplementation>(
        IAsyncEnumerable<object> keyValuePairs,
        CancellationToken cancellationToken
    ) =>
        (TImplementation)await AssociateAsync(keyValuePairs, cancellationToken).ConfigureAwait(false);

    public TImplementation Associate<TImplementation>(
        IEnumerable<AssociativeEntry<int, TValue>> associativeEntries
    ) => (TImplementation)Associate(associativeEntries);
    public async ValueTask<TImplementation> AssociateAsync<TImplementation>(
        IAsyncEnumerable<AssociativeEntry<int, TValue>> associativeEntries,
        CancellationToken cancellationToken
    ) =>
        (TImplementation)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);

    public TImplementation Associate<TImplementation>(
        IEnumerable<IAssociativeEntry<int, TValue>> associativeEntries
    ) => (TImplementation)Associate(associativeEntries);
    public async ValueTask<TImplementation> AssociateAsync<TImplementation>(
        IAsyncEnumerable<IAssociativeEntry<int, TValue>> associativeEntries,
        CancellationToken cancellationToken
    ) =>
        (TImplementation)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);

    public TImplementation Associate<TImplementation>(
        params AssociativeEntry<int, TValue>[] associativeEntries
    ) => (TImplementation)Associate(associativeEntries);

    public TImplementation Associate<TImplementation>(
        params IAssociativeEntry<int, TValue>[] associativeEntries
    ) => (TImplementation)Associate(associativeEntries);

    public TValue Get(
        int key
    )
    {
        // Constants.Default is compared by reference, so only the sentinel means absent. On a
        // three-element list, Get(5) gets the sentinel back from valAt and throws
        // KeyNotFoundException rather than IndexOutOfRangeException.
        var defaultValue = Constants.Default;
        var value = m_list.valAt(key, defaultValue);
        return value != defaultValue ? (TValue)value : throw new KeyNotFoundException("No entry was found for key: " + key.ToString());
    }

    /// <summary>
    /// assocN follows the same append rule as assoc: an index equal to Count adds an element. The
    /// reference check reuses this wrapper when the vector was edited in place.
    /// </summary>
    public ITransientList<TValue> SetValueAt(
       int index,
       TValue value
   )
        => WrapVectorIfNecessary(m_list.assocN(index, value));

    public TImplementation SetValueAt<TImplementation>(
        int index,
        TValue value
    )
        => (TImplementation)SetValueAt(index, value);

    public TValue this[int index]
    {
        get
        {
            // Checked here so that any out-of-range index, negative or at Count, throws
            // IndexOutOfRangeException. For Count 3, index 3 throws before nth is reached.
            if (index < 0 || index >= Count)
                throw new IndexOutOfRangeException();
            return (TValue)m_list.nth(index);
        }
    }

    /// <summary>
    /// valAt returns defaultValue for a missing index. The result is cast to TValue, so a null
    /// coming back for a non-nullable value type throws on unboxing.
    /// </summary>
    public TValue Get(
        int key,
        TValue defaultValue
    )
        => (TValue)m_list.valAt(key, defaultValue);

    public bool TryGet(
        int key,
        out TValue value
    )
    {
        // Uses the same sentinel as Get, so a stored default(TValue) still returns true; on a
        // miss, value is set to default and false is returned.
        var defaultValue = Constants.Default;
        var valueObject = m_list.valAt(key, defaultValue);
        if (valueObject == defaultValue)
        {
            value = default!;
            return false;
        }

        value = (TValue)valueObject;
        return true;
    }

    /// <summary>
    /// Asks the vector's ITransientAssociative2 view; for a vector, a key is contained when it is
    /// an index from 0 to Count minus one.
    /// </summary>
    public bool ContainsKey(
        int key
    )
        => ((ITransientAssociative2)m_list).containsKey(key);
    /// <summary>
    /// KeyInstance is unboxed with an int cast, so a field whose key is not a boxed int throws
    /// InvalidCastException instead of returning false.
    /// </summary>
    public bool ContainsKey(
        IField field
    )
        => ContainsKey((int)field.KeyInstance);
    public bool ContainsKey<TValueOther>(
        IField<TValueOther> field
    )
        => ContainsKey((int)field.KeyInstance);
    public bool ContainsKey<TValueOther>(
        Field<TValueOther> field
    )
        => ContainsKey((int)field.KeyInstance);

    /// <summary>
    /// Unlike the indexer there is no bounds check here, so out-of-range handling is left to nth.
    /// </summary>
    public TValue GetAt(
        int index
    )
        => (TValue)m_list.nth(index);
    /// <summary>
    /// nth with a not-found value returns defaultValue for an index outside 0 to Count minus one
    /// instead of throwing.
    /// </summary>
    public TValue GetAt(
        int index,
        TValue defaultValue
    )
        => (TValue)m_list.nth(index, defaultValue);

    /// <summary>
    /// persistent() finishes the transient, and Clojure rejects later edits on that vector. Neither
    /// this wrapper nor any wrapper sharing its vector should be edited afterwards.
    /// </summary>
    public IImmutableList<TValue> CreatePersistentCollection() => new ImmutableList<TValue>((IPersistentVector)m_list.persistent());

    /// <summary>
    /// Satisfies the untyped ITransientCollection member by returning the typed persistent list.
    /// </summary>
    IEditableCollection ITransientCollection.CreatePersistentCollection() => CreatePersistentCollection();

    /// <summary>
    /// Reference equality decides the result: an in-place edit keeps this wrapper, and any other
    /// vector is cast to ITransientVector and wrapped anew.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    private ITransientList<TValue> WrapVectorIfNecessary(ITransientAssociative vector) => vector == m_list ? this : new TransientList<TValue>((ITransientVector)vector);
}
