/*
 * Keeps an immutable list of structs as a 32-way trie of Node objects plus a tail array holding
 * the last values, with m_shift giving the root's depth in 5-bit steps. Reads check the tail first
 * and otherwise descend one child per 5 bits of the index. Appends grow the tail until it holds 32
 * values and then move it into the trie as a leaf, while SetValueAt copies only the tail or one
 * root-to-leaf path. Bulk operations run through one transient and are converted back once.
 * SlicedList is a view over a source list, and its edits return a new source wrapped in a new
 * view.
 */
using Immutable2.Internal;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// Based heavily on System.Collections.Immutable.ImmutableList as found in .NET Core corefx, 
    /// which is in turn based on Scala 2.9's Vector, described in this paper:
    ///     Fast and Space-Efficient Persistent Vectors in the 'Scala 2.8 Collections API'  
    ///     http://infoscience.epfl.ch/record/169879/files/RMTrees.pdf
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public sealed class ImmutableValueTypeList<T> :
        IImmutableValueTypeList<T>
        where T : struct
    {
        /// <summary>
        /// Branching factor of the trie: an internal node holds up to 32 children and a leaf or the
        /// tail up to 32 values. It has to stay in step with IndexBitmask (31) and with the 5-bit
        /// steps used for m_shift and in every "level - 5" below, because the index arithmetic
        /// assumes 2^5 = 32.
        /// </summary>
        public const int MaximumElementsPerArray = 32;

        /// <summary>
        /// Shared starting point for every Create overload. Its root is an internal node with 32
        /// null children and its shift is 5, so the first 32 values live only in the tail; when
        /// that tail is full, AddValueToEnd moves it into root slot 0. Reads don't touch the root
        /// while every index is in the tail, because GetArrayForKnownGoodIndex returns the tail for
        /// any index at or past GetTailOffset.
        /// </summary>
        public static readonly IImmutableValueTypeList<T> Empty =
            new ImmutableValueTypeList<T>(0, new Node(null, new Node[MaximumElementsPerArray]), Array.Empty<T>(), 5);

        /// <summary>
        /// One value goes straight through AddValueToEnd on Empty, giving a list with count 1 and a
        /// one-element tail.
        /// </summary>
        public static IImmutableValueTypeList<T> Create(T value)
        {
            return Empty.Add(value);
        }

        /// <summary>
        /// Several values are pushed into one transient copied from Empty and converted once with
        /// CreatePersistentCollection, rather than building a new persistent list per element. The
        /// other collection and async Create overloads below follow the same pattern.
        /// </summary>
        public static IImmutableValueTypeList<T> Create(params T[] values)
        {
            return Empty.CreateTransientCollection().Add(values).CreatePersistentCollection();
        }

        public static IImmutableValueTypeList<T> Create(IEnumerable<T> values)
        {
            return Empty.CreateTransientCollection().Add(values).CreatePersistentCollection();
        }

        /// <summary>
        /// The transient is converted only after the whole async sequence has been read, so if
        /// enumeration throws or is cancelled no list is produced. ConfigureAwait(false) keeps the
        /// continuation off the caller's synchronization context.
        /// </summary>
        public static async ValueTask<IImmutableValueTypeList<T>> CreateAsync(IAsyncEnumerable<T> values, CancellationToken cancellationToken)
        {
            return (await Empty.CreateTransientCollection().AddAsync(values, cancellationToken).ConfigureAwait(false))
                .CreatePersistentCollection();
        }

        /// <summary>
        /// This overload casts KeyInstance to T before adding it, whereas the generic field
        /// overloads pass KeyInstance on unchanged.
        /// </summary>
        public static IImmutableValueTypeList<T> Create(IField value)
        {
            return Empty.Add((T)value.KeyInstance);
        }

        public static IImmutableValueTypeList<T> Create(params IField[] values)
        {
            return Empty.CreateTransientCollection().Add(values).CreatePersistentCollection();
        }

        public static IImmutableValueTypeList<T> Create(IEnumerable<IField> values)
        {
            return Empty.CreateTransientCollection().Add(values).CreatePersistentCollection();
        }

        public static async ValueTask<IImmutableValueTypeList<T>> CreateAsync(IAsyncEnumerable<IField> values, CancellationToken cancellationToken)
        {
            return (await Empty.CreateTransientCollection().AddAsync(values, cancellationToken).ConfigureAwait(false))
                .CreatePersistentCollection();
        }

        /// <summary>
        /// Even for a single field this goes through a transient, while the IField and
        /// Field&lt;TValue&gt; single-value overloads use Empty.Add directly.
        /// </summary>
        public static IImmutableValueTypeList<T> Create<TValue>(IField<TValue> value)
        {
            return Empty.CreateTransientCollection().Add(value.KeyInstance).CreatePersistentCollection();
        }

        public static IImmutableValueTypeList<T> Create<TValue>(params IField<TValue>[] values)
        {
            return Empty.CreateTransientCollection().Add(values).CreatePersistentCollection();
        }

        public static IImmutableValueTypeList<T> Create(IEnumerable<IField<T>> values)
        {
            return Empty.CreateTransientCollection().Add(values).CreatePersistentCollection();
        }

        public static async ValueTask<IImmutableValueTypeList<T>> CreateAsync<TValue>(IAsyncEnumerable<IField<TValue>> values, CancellationToken cancellationToken)
        {
            return (await Empty.CreateTransientCollection().AddAsync(values, cancellationToken).ConfigureAwait(false))
                .CreatePersistentCollection();
        }

        public static IImmutableValueTypeList<T> Create<TValue>(Field<TValue> value)
        {
            return Empty.Add(value.KeyInstance);
        }

        public static IImmutableValueTypeList<T> Create<TValue>(params Field<TValue>[] values)
        {
            return Empty.CreateTransientCollection().Add(values).CreatePersistentCollection();
        }

        public static IImmutableValueTypeList<T> Create<TValue>(IEnumerable<Field<TValue>> values)
        {
            return Empty.CreateTransientCollection().Add(values).CreatePersistentCollection();
        }

        public static async ValueTask<IImmutableValueTypeList<T>> CreateAsync<TValue>(IAsyncEnumerable<Field<TValue>> values, CancellationToken cancellationToken)
        {
            return (await Empty.CreateTransientCollection().AddAsync(values, cancellationToken).ConfigureAwait(false))
                .CreatePersistentCollection();
        }

        /// <summary>
        /// Number of values, counting both those in the trie and those in m_tail.
        /// </summary>
        private readonly int m_count;
        /// <summary>
        /// Root of the trie. Internal nodes keep a Node[] in Array and leaves keep a T[];
        /// GetArrayForKnownGoodIndex treats the root as internal and casts its Array to Node[]
        /// before reaching any leaf.
        /// </summary>
        private readonly Node m_root;
        /// <summary>
        /// The last values of the list, outside the trie, so an append copies only this small
        /// array. Its length is exactly the number of values it holds (0 to 32), which
        /// GetTailOffset relies on to find where the tail starts.
        /// </summary>
        private readonly T[] m_tail;
        /// <summary>
        /// Bit shift of the root level: 5 while the root's children are leaves, growing by 5 each
        /// time AddValueToEnd adds a level. At a node of level L, the child slot for an index is
        /// (index &gt;&gt; L) &amp; 31.
        /// </summary>
        private readonly int m_shift;
        /// <summary>
        /// Lazily computed hash where 0 means not yet computed; it is not readonly so GetHashCode
        /// can cache its result here.
        /// </summary>
        private int m_hash;

        /// <summary>
        /// Stores the parts without checking them. Callers must pass a tail whose length equals
        /// count minus the values in the trie, and a shift that matches the root's depth, or
        /// lookups pick wrong arrays.
        /// </summary>
        internal ImmutableValueTypeList(
            int count,
            Node root,
            T[] tail,
            int shift)
        {
            m_count = count;
            m_root = root;
            m_tail = tail;
            m_shift = shift;
        }

        public int Count => m_count;

        /// <summary>
        /// Goes through GetAt, so any index outside 0..Count-1 throws IndexOutOfRangeException.
        /// </summary>
        public T this[int index] => GetAt(index);

        /// <inheritdoc />
        public IImmutableValueTypeList<T> Associate(object key, object value)
        {
            // Keys must be boxed ints, and the value is unboxed to T, so a null value or a value
            // of another type throws from the cast. SetValueAt decides the rest: an index equal to
            // Count appends, and any other index outside the list throws IndexOutOfRangeException.
            if (key is int index)
            {
                return SetValueAt(index, (T)value);
            }
            else
            {
                throw new ArgumentException("The key must be a valid int32 that is between 0 and the current Count of the collection.");
            }
        }

        /// <summary>
        /// Entries whose key CheckIfShouldSkipAssociativeEntryKey flags leave the list as it is and
        /// return this same instance; other entries behave as Associate(key, value).
        /// </summary>
        public IImmutableValueTypeList<T> Associate(AssociativeEntry associativeEntry)
        {
            var key = associativeEntry.Key;
            if (key.CheckIfShouldSkipAssociativeEntryKey())
            {
                return this;
            }
            return Associate(key, associativeEntry.Value);
        }

        public IImmutableValueTypeList<T> Associate(IAssociativeEntry associativeEntry)
        {
            var key = associativeEntry.Key;
            if (key.CheckIfShouldSkipAssociativeEntryKey())
            {
                return this;
            }
            return Associate(key, associativeEntry.Value);
        }

        /// <summary>
        /// Every pair goes into one transient, which is converted back once, so no intermediate
        /// persistent list is made per pair. The enumerable, entry and async overloads that follow
        /// use the same route.
        /// </summary>
        public IImmutableValueTypeList<T> Associate(params object[] keyValuePairs)
        {
            return CreateTransientCollection().Associate(keyValuePairs).CreatePersistentCollection();
        }

        public IImmutableValueTypeList<T> Associate(params AssociativeEntry[] associativeEntries)
        {
            return CreateTransientCollection().Associate(associativeEntries).CreatePersistentCollection();
        }

        public IImmutableValueTypeList<T> Associate(params IAssociativeEntry[] associativeEntries)
        {
            return CreateTransientCollection().Associate(associativeEntries).CreatePersistentCollection();
        }

        public IImmutableValueTypeList<T> Associate(IEnumerable<object> keyValuePairs)
        {
            return CreateTransientCollection().Associate(keyValuePairs).CreatePersistentCollection();
        }

        public async ValueTask<IImmutableValueTypeList<T>> AssociateAsync(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
        {
            return (await CreateTransientCollection().AssociateAsync(keyValuePairs, cancellationToken).ConfigureAwait(false)).CreatePersistentCollection();
        }

        public IImmutableValueTypeList<T> Associate(IEnumerable<AssociativeEntry> associativeEntries)
        {
            return CreateTransientCollection().Associate(associativeEntries).CreatePersistentCollection();
        }

        public async ValueTask<IImmutableValueTypeList<T>> AssociateAsync(IAsyncEnumerable<AssociativeEntry> associativeEntries, CancellationToken cancellationToken)
        {
            return (await CreateTransientCollection().AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false)).CreatePersistentCollection();
        }

        public IImmutableValueTypeList<T> Associate(IEnumerable<IAssociativeEntry> associativeEntries)
        {
            return CreateTransientCollection().Associate(associativeEntries).CreatePersistentCollection();
        }

        public async ValueTask<IImmutableValueTypeList<T>> AssociateAsync(IAsyncEnumerable<IAssociativeEntry> associativeEntries, CancellationToken cancellationToken)
        {
            return (await CreateTransientCollection().AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false)).CreatePersistentCollection();
        }

        /// <inheritdoc />
        public TImplementation Associate<TImplementation>(object key, object value)
        {
            // Each TImplementation overload casts the non-generic result, so TImplementation must
            // be a type the returned object really is, such as IImmutableValueTypeList<T>; any
            // other type makes the cast throw InvalidCastException.
            return (TImplementation)Associate(key, value);
        }

        /// <inheritdoc />
        public TImplementation Associate<TImplementation>(AssociativeEntry associativeEntry)
        {
            return (TImplementation)Associate(associativeEntry);
        }

        /// <inheritdoc />
        public TImplementation Associate<TImplementation>(IAssociativeEntry associativeEntry)
        {
            return (TImplementation)Associate(associativeEntry);
        }

        /// <inheritdoc />
        public TImplementation Associate<TImplementation>(params object[] keyValuePairs)
        {
            return (TImplementation)Associate(keyValuePairs);
        }

        /// <inheritdoc />
        public TImplementation Associate<TImplementation>(IEnumerable<object> keyValuePairs)
        {
            return (TImplementation)Associate(keyValuePairs);
        }

        /// <inheritdoc />
        public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
        {
            return (TImplementation)(object)await AssociateAsync(keyValuePairs, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public TImplementation Associate<TImplementation>(IEnumerable<AssociativeEntry> associativeEntries)
        {
            return (TImplementation)Associate(associativeEntries);
        }

        /// <inheritdoc />
        public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<AssociativeEntry> associativeEntries, CancellationToken cancellationToken)
        {
            return (TImplementation)(object)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public TImplementation Associate<TImplementation>(IEnumerable<IAssociativeEntry> associativeEntries)
        {
            return (TImplementation)Associate(associativeEntries);
        }

        public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<IAssociativeEntry> associativeEntries, CancellationToken cancellationToken)
        {
            return (TImplementation)(object)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public TImplementation Associate<TImplementation>(params AssociativeEntry[] associativeEntries)
        {
            return (TImplementation)Associate(associativeEntries);
        }

        /// <inheritdoc />
        public TImplementation Associate<TImplementation>(params IAssociativeEntry[] associativeEntries)
        {
            return (TImplementation)Associate(associativeEntries);
        }

        /// <summary>
        /// Unboxes to T and appends through AddValueToEnd; a null or differently typed value throws
        /// from the cast.
        /// </summary>
        public IImmutableValueTypeList<T> Add(object value)
        {
            return AddValueToEnd((T)value);
        }

        public IImmutableValueTypeList<T> Add(IEnumerable<object> values)
        {
            return CreateTransientCollection().Add(values).CreatePersistentCollection();
        }

        /// <summary>
        /// A null or empty params array returns this same instance with no allocation. The
        /// IEnumerable overload above has no such check and passes its argument straight to the
        /// transient.
        /// </summary>
        public IImmutableValueTypeList<T> Add(params object[] values)
        {
            if (values is null || values.Length == 0)
            {
                return this;
            }
            return CreateTransientCollection().Add(values).CreatePersistentCollection();
        }

        /// <summary>
        /// Forwards KeyInstance to whichever Add overload matches its static type.
        /// </summary>
        public IImmutableValueTypeList<T> Add(IField field)
        {
            return Add(field.KeyInstance);
        }

        public IImmutableValueTypeList<T> Add(IEnumerable<IField> fields)
        {
            return CreateTransientCollection().Add(fields).CreatePersistentCollection();
        }

        public IImmutableValueTypeList<T> Add(params IField[] fields)
        {
            if (fields is null || fields.Length == 0)
            {
                return this;
            }
            return CreateTransientCollection().Add(fields).CreatePersistentCollection();
        }

        public IImmutableValueTypeList<T> Add<TValue>(IField<TValue> field)
        {
            return Add(field.KeyInstance);
        }

        public IImmutableValueTypeList<T> Add<TValue>(IEnumerable<IField<TValue>> fields)
        {
            return CreateTransientCollection().Add(fields).CreatePersistentCollection();
        }

        public IImmutableValueTypeList<T> Add<TValue>(params IField<TValue>[] fields)
        {
            if (fields is null || fields.Length == 0)
            {
                return this;
            }
            return CreateTransientCollection().Add(fields).CreatePersistentCollection();
        }

        public IImmutableValueTypeList<T> Add<TValue>(Field<TValue> field)
        {
            return Add(field.KeyInstance);
        }

        public IImmutableValueTypeList<T> Add<TValue>(IEnumerable<Field<TValue>> fields)
        {
            return CreateTransientCollection().Add(fields).CreatePersistentCollection();
        }

        public IImmutableValueTypeList<T> Add<TValue>(params Field<TValue>[] fields)
        {
            if (fields is null || fields.Length == 0)
            {
                return this;
            }
            return CreateTransientCollection().Add(fields).CreatePersistentCollection();
        }

        /// <summary>
        /// As with Associate, these overloads cast the non-generic Add result to the requested
        /// TImplementation and throw InvalidCastException if the result is not of that type.
        /// </summary>
        public TImplementation Add<TImplementation>(IField field)
        {
            return (TImplementation)Add(field);
        }

        public TImplementation Add<TImplementation>(IEnumerable<IField> fields)
        {
            return (TImplementation)Add(fields);
        }

        public TImplementation Add<TImplementation>(params IField[] fields)
        {
            return (TImplementation)Add(fields);
        }

        public TImplementation Add<TValue, TImplementation>(IField<TValue> field)
        {
            return (TImplementation)Add(field);
        }

        public TImplementation Add<TValue, TImplementation>(IEnumerable<IField<TValue>> fields)
        {
            return (TImplementation)Add(fields);
        }

        public TImplementation Add<TValue, TImplementation>(params IField<TValue>[] fields)
        {
            return (TImplementation)Add(fields);
        }

        public TImplementation Add<TValue, TImplementation>(Field<TValue> field)
        {
            return (TImplementation)Add(field);
        }

        public TImplementation Add<TValue, TImplementation>(IEnumerable<Field<TValue>> fields)
        {
            return (TImplementation)Add(fields);
        }

        public TImplementation Add<TValue, TImplementation>(params Field<TValue>[] fields)
        {
            return (TImplementation)Add(fields);
        }

        public TImplementation Add<TImplementation>(object value)
        {
            return (TImplementation)Add(value);
        }

        public TImplementation Add<TImplementation>(IEnumerable<object> values)
        {
            return (TImplementation)Add(values);
        }

        public TImplementation Add<TImplementation>(params object[] values)
        {
            return (TImplementation)Add(values);
        }

        /// <summary>
        /// Typed append with no unboxing; goes straight to AddValueToEnd.
        /// </summary>
        public IImmutableValueTypeList<T> Add(T value)
        {
            return AddValueToEnd(value);
        }

        /// <summary>
        /// Internal.Functions.AddValues receives the values and the transient and returns the
        /// transient to convert, so the whole sequence costs one CreatePersistentCollection at the
        /// end.
        /// </summary>
        public IImmutableValueTypeList<T> Add(IEnumerable<T> values)
        {
            var transient = CreateTransientCollection();
            transient = Internal.Functions.AddValues<T, ITransientValueTypeList<T>>(values, transient);
            return transient.CreatePersistentCollection();
        }

        public async ValueTask<IImmutableValueTypeList<T>> AddAsync(IAsyncEnumerable<T> values, CancellationToken cancellationToken)
        {
            var transient = CreateTransientCollection();
            transient = await Internal.Functions.AddValuesAsync<T, ITransientValueTypeList<T>>(values, transient, cancellationToken).ConfigureAwait(false);
            return transient.CreatePersistentCollection();
        }

        /// <summary>
        /// A null or empty array returns this; otherwise it takes the same transient route as the
        /// IEnumerable overload.
        /// </summary>
        public IImmutableValueTypeList<T> Add(params T[] values)
        {
            if (values is null || values.Length == 0)
            {
                return this;
            }
            var transient = CreateTransientCollection();
            transient = Internal.Functions.AddValues<T, ITransientValueTypeList<T>>(values, transient);
            return transient.CreatePersistentCollection();
        }

        public TImplementation Add<TImplementation>(T value)
        {
            return (TImplementation)Add(value);
        }

        public TImplementation Add<TImplementation>(IEnumerable<T> values)
        {
            return (TImplementation)Add(values);
        }

        public TImplementation Add<TImplementation>(params T[] values)
        {
            return (TImplementation)Add(values);
        }

        public async ValueTask<TImplementation> AddAsync<TImplementation>(IAsyncEnumerable<T> values, CancellationToken cancellationToken)
        {
            return (TImplementation)(object)await AddAsync(values, cancellationToken).ConfigureAwait(false);
        }

        public async ValueTask<TImplementation> AddAsync<TValue, TImplementation>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken)
        {
            return (TImplementation)(object)await AddAsync(fields, cancellationToken).ConfigureAwait(false);
        }

        public async ValueTask<IImmutableValueTypeList<T>> AddAsync(IAsyncEnumerable<object> values, CancellationToken cancellationToken)
        {
            return (await CreateTransientCollection().AddAsync(values, cancellationToken).ConfigureAwait(false)).CreatePersistentCollection();
        }

        public async ValueTask<IImmutableValueTypeList<T>> AddAsync(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken)
        {
            return (await CreateTransientCollection().AddAsync(fields, cancellationToken).ConfigureAwait(false)).CreatePersistentCollection();
        }

        public async ValueTask<IImmutableValueTypeList<T>> AddAsync<TValue>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken)
        {
            return (await CreateTransientCollection().AddAsync(fields, cancellationToken).ConfigureAwait(false)).CreatePersistentCollection();
        }

        public async ValueTask<IImmutableValueTypeList<T>> AddAsync<TValue>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken)
        {
            return (await CreateTransientCollection().AddAsync(fields, cancellationToken).ConfigureAwait(false)).CreatePersistentCollection();
        }

        public async ValueTask<TImplementation> AddAsync<TImplementation>(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken)
        {
            return (TImplementation)(object)await AddAsync(fields, cancellationToken).ConfigureAwait(false);
        }

        public async ValueTask<TImplementation> AddAsync<TValue, TImplementation>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken)
        {
            return (TImplementation)(object)await AddAsync(fields, cancellationToken).ConfigureAwait(false);
        }

        public async ValueTask<TImplementation> AddAsync<TImplementation>(IAsyncEnumerable<object> values, CancellationToken cancellationToken)
        {
            return (TImplementation)(object)await AddAsync(values, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// A null field becomes a null key through ?., which fails the int pattern in
        /// Get&lt;TValue&gt;(object) and therefore throws InvalidCastException rather than
        /// NullReferenceException.
        /// </summary>
        public TValue Get<TValue>(IField field)
        {
            return Get<TValue>(field?.KeyInstance);
        }

        public TValue Get<TValue>(IField<TValue> field)
        {
            return Get<TValue>(field?.KeyInstance);
        }

        public TValue Get<TValue>(Field<TValue> field)
        {
            return Get<TValue>(field.KeyInstance);
        }

        /// <summary>
        /// Only boxed int keys are accepted; anything else, null included, throws
        /// InvalidCastException. An index outside the list throws IndexOutOfRangeException, and a
        /// TValue other than T throws InvalidCastException, both from GetAt&lt;TValue&gt;.
        /// </summary>
        public TValue Get<TValue>(object key)
        {
            if (key is int index)
            {
                return GetAt<TValue>(index);
            }
            else
            {
                throw new InvalidCastException();
            }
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
        /// Non-int keys and out-of-range indexes return defaultValue without any type check, but an
        /// in-range index with a TValue other than T still throws InvalidCastException from
        /// GetAt&lt;TValue&gt;.
        /// </summary>
        public TValue Get<TValue>(object key, TValue defaultValue)
        {
            if (key is int index && CheckIfIndexIsInBounds(index))
            {
                return GetAt<TValue>(index, defaultValue);
            }
            return defaultValue;
        }

        public T Get(object key)
        {
            if (key is int index)
            {
                return GetAt(index);
            }
            else
            {
                throw new InvalidCastException();
            }
        }

        /// <summary>
        /// Non-int keys return defaultValue here, and so do ints outside the list, through GetAt.
        /// </summary>
        public T Get(object key, T defaultValue)
        {
            if (key is int index)
            {
                return GetAt(index, defaultValue);
            }
            return defaultValue;
        }

        public bool TryGet(object key, out T value)
        {
            // GetArrayForIndex returns null for an index outside 0..Count-1, so one call both
            // checks bounds and finds the leaf or tail holding the value; the low 5 bits then pick
            // the slot inside that array.
            if (key is int index && GetArrayForIndex(index) is var backingArray && backingArray is not null)
            {
                value = backingArray[index & IndexBitmask];
                return true;
            }

            value = default;
            return false;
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

        public bool TryGet<TValue>(object key, out TValue value)
        {
            // TValue must be exactly T; a related type such as a nullable T throws
            // InvalidCastException. Unsafe.As only reinterprets the reference to the local, which
            // is valid here solely because the two types were just shown to be the same.
            if (typeof(T) == typeof(TValue))
            {
                if (TryGet(key, out T unboxedValue))
                {
                    value = Unsafe.As<T, TValue>(ref unboxedValue);
                    return true;
                }
                else
                {
                    value = default;
                    return false;
                }
            }
            else
            {
                throw new InvalidCastException();
            }
        }

        /// <summary>
        /// Accepts any IImmutableValueTypeList&lt;T&gt;, including SlicedList, so a view and a full
        /// list with the same values in the same order compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is IImmutableValueTypeList<T> set && Equals(set);
        }

        public bool Equals(IImmutableValueTypeList<T> other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other is null)
            {
                return false;
            }

            // Another full list is read through GetValueForKnownGoodIndex on both sides, skipping
            // bounds checks, since after the count comparison every i below count is in range for
            // both.
            if (other is ImmutableValueTypeList<T> otherList)
            {
                var count = m_count;

                if (count != otherList.m_count)
                {
                    return false;
                }

                var equalityComparer = EqualityComparer<T>.Default;
                for (int i = 0; i < count; i++)
                {
                    if (!equalityComparer.Equals(GetValueForKnownGoodIndex(i), otherList.GetValueForKnownGoodIndex(i)))
                    {
                        return false;
                    }
                }
                return true;
            }

            // Other implementations, such as SlicedList, are read through their own GetAt;
            // otherCount holds this list's count and is compared with other.Count before any
            // element is read.
            var otherCount = m_count;
            if (otherCount == other.Count)
            {
                var equalityComparer = EqualityComparer<T>.Default;
                for (int i = 0; i < otherCount; i++)
                {
                    if (!equalityComparer.Equals(GetValueForKnownGoodIndex(i), other.GetAt(i)))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            var hash = m_hash;

            // 0 marks "not computed", so a list whose hash really comes out as 0 is recomputed on
            // every call. Concurrent callers may each compute the hash, and they all store the
            // same value.
            if (hash == 0)
            {
                // Polynomial hash over the values in order, seeded with 1: for two values whose
                // hashes are 2 and 3 the result is 31 * (31 * 1 + 2) + 3 = 1026, and an empty list
                // hashes to 1. SlicedList uses the same formula, so equal views and lists hash
                // alike.
                hash = 1;
                var length = Count;
                for (int i = 0; i < length; i++)
                {
                    hash = 31 * hash + GetAt(i).GetHashCode();
                }
                m_hash = hash;
            }
            return hash;
        }

        /// <summary>
        /// The iterator body runs lazily on the first MoveNext. It fetches one backing array per 32
        /// values instead of descending the trie for every index: currentArrayStartIndex marks
        /// where the current array begins, and reaching start + 32 triggers a fetch of the next
        /// leaf or the tail.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            var count = m_count;
            if (count > 0)
            {
                var currentIndex = 0;
                var currentArrayStartIndex = currentIndex - (currentIndex % MaximumElementsPerArray);
                var array = GetArrayForKnownGoodIndex(0);

                while (currentIndex < count)
                {
                    // Crossing a 32-value boundary. With count 40, index 32 makes
                    // GetArrayForKnownGoodIndex return the tail (offset 32), and indexes 32 to 39
                    // map to tail slots 0 to 7 through & IndexBitmask.
                    if (currentIndex - currentArrayStartIndex == MaximumElementsPerArray)
                    {
                        array = GetArrayForKnownGoodIndex(currentIndex);
                        currentArrayStartIndex += MaximumElementsPerArray;
                    }
                    yield return array[currentIndex++ & IndexBitmask];
                }
            }
        }

        public IEnumerable<T> GetReverseEnumerable()
        {
            var count = m_count;

            if (count > 0)
            {
                var currentIndex = count - 1;
                // Starts in whichever array holds Count - 1 and walks down. For count 40: index 39
                // gives an array start of 32 (the tail); after index 32 yields, index 31 falls
                // below that start, so the leaf holding 31 is fetched and the start moves to 0.
                var currentArrayStartIndex = currentIndex - (currentIndex % MaximumElementsPerArray);
                var array = GetArrayForKnownGoodIndex(currentIndex);

                while (currentIndex >= 0)
                {
                    if (currentIndex - currentArrayStartIndex < 0)
                    {
                        array = GetArrayForKnownGoodIndex(currentIndex);
                        currentArrayStartIndex -= MaximumElementsPerArray;
                    }
                    yield return array[currentIndex-- & IndexBitmask];
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Unboxes to T and delegates to the typed SetValueAt; a null or differently typed value
        /// throws from the cast.
        /// </summary>
        public IImmutableValueTypeList<T> SetValueAt(int index, object value)
        {
            return SetValueAt(index, (T)value);
        }

        /// <inheritdoc />
        public TImplementation SetValueAt<TImplementation>(int index, object value)
        {
            return (TImplementation)(object)SetValueAt(index, value);
        }

        public IImmutableValueTypeList<T> SetValueAt(int index, T value)
        {
            // Three cases: an in-range index replaces one value, index == Count appends through
            // AddValueToEnd, and any other index throws IndexOutOfRangeException.
            if (CheckIfIndexIsInBounds(index))
            {
                // An index in the tail copies only the tail and shares the whole trie with this
                // list; the copy has the same length, so GetTailOffset stays the same.
                if (index >= GetTailOffset())
                {
                    var length = m_tail.Length;
                    var newTail = new T[length];
                    Array.Copy(m_tail, newTail, length);
                    newTail[index & IndexBitmask] = value;

                    return new ImmutableValueTypeList<T>(
                        m_count,
                        m_root,
                        newTail,
                        m_shift);
                }
                // An index in the trie copies just the nodes from the root down to its leaf, one
                // per level plus the leaf array, and shares every sibling subtree and the tail
                // with this list.
                return new ImmutableValueTypeList<T>(
                    m_count,
                    MakeNewTreeForNewValue(m_shift, m_root, index, value),
                    m_tail,
                    m_shift);
            }
            else if (index == m_count)
            {
                return AddValueToEnd(value);
            }
            else
            {
                throw new IndexOutOfRangeException();
            }

        }

        /// <inheritdoc />
        public TImplementation SetValueAt<TImplementation>(int index, T value)
        {
            return (TImplementation)(object)SetValueAt(index, value);
        }

        /// <summary>
        /// Non-generic indexer; the T value is boxed for callers that only know IIndexLookup.
        /// </summary>
        object IIndexLookup.this[int index] => GetAt(index);

        public TValue GetAt<TValue>(int index)
        {
            // Same exact-type rule as TryGet<TValue>: any TValue other than T throws
            // InvalidCastException, even for an index that is in range.
            if (typeof(T) == typeof(TValue))
            {
                var array = GetArrayForIndex(index);
                if (array is null)
                {
                    throw new IndexOutOfRangeException();
                }
                T unboxedValue = array[index & IndexBitmask];
                return Unsafe.As<T, TValue>(ref unboxedValue);
            }
            else
            {
                throw new InvalidCastException();
            }
        }

        public TValue GetAt<TValue>(int index, TValue defaultValue)
        {
            if (typeof(T) == typeof(TValue))
            {
                // Reinterprets the default as T, looks up with the typed GetAt and reinterprets
                // the result back; both Unsafe.As calls are valid only because TValue was just
                // checked to be T.
                T unboxedDefaultValue = Unsafe.As<TValue, T>(ref defaultValue);
                var unboxedValue = GetAt(index, unboxedDefaultValue);
                return Unsafe.As<T, TValue>(ref unboxedValue);
            }
            else
            {
                throw new InvalidCastException();
            }
        }

        /// <summary>
        /// Throws IndexOutOfRangeException when GetArrayForIndex reports the index is outside
        /// 0..Count-1.
        /// </summary>
        public T GetAt(int index)
        {
            var array = GetArrayForIndex(index);
            if (array is null)
            {
                throw new IndexOutOfRangeException();
            }

            return array[index & IndexBitmask];
        }

        public T GetAt(int index, T defaultValue)
        {
            var array = GetArrayForIndex(index);
            if (array is null)
            {
                return defaultValue;
            }
            return array[index & IndexBitmask];
        }

        /// <summary>
        /// Only a boxed int within 0..Count-1 counts as present; Count itself does not, even though
        /// SetValueAt accepts it as an append.
        /// </summary>
        public bool ContainsKey(object key)
        {
            if (key is int index)
            {
                return CheckIfIndexIsInBounds(index);
            }
            return false;
        }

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

        /// <inheritdoc />
        public ITransientValueTypeList<T> CreateTransientCollection()
        {
            // The transient starts from this list's count, root, tail and shift, passed through
            // MakeEditableRoot and MakeEditableTail. The bulk operations in this class start here
            // and finish with CreatePersistentCollection.
            return new TransientValueTypeList<T>(
                m_count,
                TransientValueTypeList<T>.MakeEditableRoot(m_root),
                TransientValueTypeList<T>.MakeEditableTail(m_tail),
                m_shift);
        }

        ITransientCollection IEditableCollection.CreateTransientCollection() => CreateTransientCollection();

        /// <inheritdoc />
        public IImmutableValueTypeList<T> Slice(int start, int length)
        {
            // Checks start, then end = start + length against Count. For Count 10, Slice(3, 4)
            // gives a view over indexes 3 to 6 with end 7, Slice(8, 3) throws because end 11
            // exceeds 10, and a length of 0 returns the shared Empty instead of a view.
            if (start < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(start), "cannot be less than zero");
            }
            var end = start + length;
            if (end > m_count)
            {
                throw new ArgumentOutOfRangeException(nameof(length), "cannot be past the end of the vector");
            }
            if (length == 0)
            {
                return Empty;
            }
            return new SlicedList(this, start, end);
        }

        /// <inheritdoc />
        public IImmutableValueTypeList<T> Slice(int start)
        {
            if (start < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(start), "cannot be less than zero");
            }

            // start == Count is allowed and yields an empty view over this list; only an empty
            // source list returns Empty.
            var count = m_count;

            if (start > count)
            {
                throw new ArgumentOutOfRangeException(nameof(start), "cannot be past the end of the collection");
            }
            if (count == 0)
            {
                return Empty;
            }
            return new SlicedList(this, start, count);
        }

        /// <inheritdoc />
        public TImplementation Slice<TImplementation>(int start, int length)
        {
            return (TImplementation)(object)Slice(start, length);
        }

        /// <inheritdoc />
        public TImplementation Slice<TImplementation>(int start)
        {
            return (TImplementation)(object)Slice(start);
        }

        /// <summary>
        /// Walks the trie from index 0 first, then the tail, continuing from the index where the
        /// trie walk stopped; the tail step is skipped once transform reports an abort. For an
        /// empty list the root's first child is null, so only the empty tail is visited and the
        /// result is (false, initialValue).
        /// </summary>
        public (bool wasAbortTriggered, TResult) Reduce<TResult>(TResult initialValue, Func<TResult, T, (bool, TResult)> transform)
        {
            TResult result = initialValue;
            var (wasAbortTriggered, resultToReturn, currentIndex) = ReduceNode(m_shift, m_root, initialValue, transform, 0);
            result = resultToReturn;

            if (!wasAbortTriggered)
            {
                (wasAbortTriggered, resultToReturn, _) = ReduceElements(result, transform, currentIndex, m_tail);
                result = resultToReturn;
            }

            return (wasAbortTriggered, result);
        }

        /// <summary>
        /// Same two-phase walk as Reduce. Each transformAsync call is awaited before the next value
        /// is visited, so values are handed over strictly in index order.
        /// </summary>
        public async ValueTask<(bool wasAbortTriggered, TResult)> ReduceAsync<TResult>(TResult initialValue, Func<TResult, T, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>> transformAsync, CancellationToken cancellationToken)
        {
            TResult result = initialValue;
            var (wasAbortTriggered, resultToReturn, currentIndex) = await ReduceNodeAsync(m_shift, m_root, initialValue, transformAsync, 0, cancellationToken).ConfigureAwait(false);
            result = resultToReturn;

            if (!wasAbortTriggered)
            {
                (wasAbortTriggered, resultToReturn, _) = await ReduceElementsAsync(result, transformAsync, currentIndex, m_tail, cancellationToken).ConfigureAwait(false);
                result = resultToReturn;
            }

            return (wasAbortTriggered, result);
        }


        public (bool wasAbortTriggered, TResult) Reduce<TResult, TValue>(TResult initialValue, Func<TResult, TValue, (bool, TResult)> transform)
        {
            // The delegate is reinterpreted as taking T, which is valid only because TValue was
            // just shown to equal T; after that the walk is the same as Reduce<TResult>.
            if (typeof(T) == typeof(TValue))
            {
                var typedTransform = Unsafe.As<Func<TResult, TValue, (bool, TResult)>, Func<TResult, T, (bool, TResult)>>(ref transform);

                TResult result = initialValue;
                var (wasAbortTriggered, resultToReturn, currentIndex) = ReduceNode(m_shift, m_root, initialValue, typedTransform, 0);
                result = resultToReturn;

                if (!wasAbortTriggered)
                {
                    (wasAbortTriggered, resultToReturn, _) = ReduceElements(result, typedTransform, currentIndex, m_tail);
                    result = resultToReturn;
                }

                return (wasAbortTriggered, result);
            }
            else
            {
                throw new InvalidCastException($"Cannot convert from {typeof(T).FullName} to {typeof(TValue).FullName}");
            }
        }

        public async ValueTask<(bool wasAbortTriggered, TResult)> ReduceAsync<TResult, TValue>(TResult initialValue, Func<TResult, TValue, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>> transformAsync, CancellationToken cancellationToken)
        {
            if (typeof(T) == typeof(TValue))
            {
                var typedTransformAsync = Unsafe.As<Func<TResult, TValue, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>>, Func<TResult, T, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>>>(ref transformAsync);

                TResult result = initialValue;
                var (wasAbortTriggered, resultToReturn, currentIndex) = await ReduceNodeAsync(m_shift, m_root, initialValue, typedTransformAsync, 0, cancellationToken).ConfigureAwait(false);
                result = resultToReturn;

                if (!wasAbortTriggered)
                {
                    (wasAbortTriggered, resultToReturn, _) = await ReduceElementsAsync(result, typedTransformAsync, currentIndex, m_tail, cancellationToken).ConfigureAwait(false);
                    result = resultToReturn;
                }

                return (wasAbortTriggered, result);
            }
            else
            {
                throw new InvalidCastException($"Cannot convert from {typeof(T).FullName} to {typeof(TValue).FullName}");
            }
        }

        /// <summary>
        /// Falls back to object.ToString, which gives the type name, not the values.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        private ImmutableValueTypeList<T> AddValueToEnd(T value)
        {
            var newCount = m_count + 1;

            // The tail takes the value while it holds fewer than 32 values, because m_count -
            // GetTailOffset() equals m_tail.Length. The new tail is one element longer and exactly
            // sized, which keeps GetTailOffset correct for the new list.
            if (m_count - GetTailOffset() < MaximumElementsPerArray)
            {
                var length = m_tail.Length;
                var newTail = new T[length + 1];
                Array.Copy(m_tail, newTail, length);
                newTail[length] = value;

                // There is room in the tail
                return new ImmutableValueTypeList<T>(
                    newCount,
                    m_root,
                    newTail,
                    m_shift);
            }
            else
            {
                // With a full tail, the existing 32-value array becomes a leaf as it is, without
                // copying, and the new value starts a fresh one-element tail. Sharing the array
                // works because SetValueAt and MakeNewTreeForNewValue copy arrays before writing
                // into them.
                var newTailNode = new Node(m_root.UniqueEditKey, m_tail);
                // The trie under a root at shift s has room for 1 << s leaves, and m_count >> 5
                // counts the full 32-value blocks including the tail. With shift 5 and count 1056
                // (1024 in the trie, 32 in the tail), 33 > 32 adds a root level; with count 1024,
                // 32 > 32 is false and the tail goes into root slot 31.
                if (m_count >> 5 > 1 << m_shift) // this is the overflow root case
                {
                    // odds are, we're going to be appending to an existing vector, so add a little headroom
                    var newRootArray = new Node[MaximumElementsPerArray];
                    var newRoot = new Node(m_root.UniqueEditKey, newRootArray);
                    // The new root is one level higher: slot 0 keeps the whole old trie unchanged,
                    // and slot 1 receives a new branch leading to the old tail.
                    newRootArray[0] = m_root;
                    // CreateNewPath at m_shift wraps the leaf so it ends up at the same depth as
                    // every other leaf under the new root.
                    newRootArray[1] = CreateNewPath(m_root.UniqueEditKey, m_shift, newTailNode);
                    return new ImmutableValueTypeList<T>(
                            newCount,
                            newRoot,
                        new[] { value },
                        m_shift + 5);
                }
                else
                {
                    // The trie still has room, so the nodes along the path to the next free leaf
                    // slot are copied and the leaf is hung there, keeping the same shift.
                    return new ImmutableValueTypeList<T>(
                        newCount,
                        CreateNewTreeWithNewTailNode(m_shift, m_root, newTailNode),
                        new[] { value },
                        m_shift);
                }
            }

        }

        /// <summary>
        /// Wraps node in single-child internal nodes, one per 5 levels, each tagged with edit. At
        /// level 0 node itself is returned, so CreateNewPath(e, 10, leaf) gives a node whose slot 0
        /// holds a node whose slot 0 holds leaf.
        /// </summary>
        private Node CreateNewPath(ReferenceAtom<object> edit, int level, Node node)
        {
            if (level == 0)
            {
                return node;
            }
            var ret = new Node(edit, new Node[MaximumElementsPerArray]);
            var ret2 = (Node[])ret.Array;
            ret2[0] = CreateNewPath(edit, level - 5, node);
            return ret;
        }

        private Node CreateNewTreeWithNewTailNode(int level, Node parent, Node tailNode)
        {
            var parentNodeContents = (Node[])parent.Array;
            // subIndex uses m_count - 1, the index of the last value in the full tail, so the leaf
            // lands in the slot that this index maps to. With shift 5 and count 64 (32 in the
            // trie, 32 in the tail), (63 >> 5) & 31 = 1 puts the new leaf in root slot 1.
            var subIndex = (m_count - 1 >> level) & IndexBitmask;
            // The parent's child array is cloned, so the original node stays untouched and every
            // unchanged slot is shared with the old list.
            var ret = (Node[])parentNodeContents.Clone();
            var ret2 = new Node(parent.UniqueEditKey, ret);
            Node nodeToInsert;
            // At level 5 the children are leaves, so the tail leaf goes straight into the slot.
            // Higher up, an existing child is copied recursively, and an empty slot gets a fresh
            // branch built by CreateNewPath.
            if (level == 5)
            {
                nodeToInsert = tailNode;
            }
            else
            {
                var child = parentNodeContents[subIndex];
                if (child is null)
                {
                    nodeToInsert = CreateNewPath(m_root.UniqueEditKey, level - 5, tailNode);
                }
                else
                {
                    nodeToInsert = CreateNewTreeWithNewTailNode(level - 5, child, tailNode);
                }
            }
            ret[subIndex] = nodeToInsert;
            return ret2;
        }

        /// <summary>
        /// Path copy used by SetValueAt. At each level the slot is (index &gt;&gt; level) &amp; 31,
        /// the node's array is cloned and that slot replaced by the copied child; at level 0 the
        /// leaf is cloned and the value written at index &amp; 31. With shift 5 and index 40, root
        /// slot 1 and leaf slot 8 change. Each new node keeps the UniqueEditKey of the node it
        /// copies.
        /// </summary>
        private static Node MakeNewTreeForNewValue(int level, Node node, int index, T value)
        {
            if (level == 0)
            {
                var ret = (T[])((T[])node.Array).Clone();
                ret[index & IndexBitmask] = value;
                return new Node(node.UniqueEditKey, ret);
            }
            var parentNodeArray = (Node[])node.Array;
            var subIndex = (index >> level) & IndexBitmask;

            var ret2 = (Node[])parentNodeArray.Clone();
            ret2[subIndex] = MakeNewTreeForNewValue(level - 5, ret2[subIndex], index, value);
            return new Node(node.UniqueEditKey, ret2);
        }

        /// <summary>
        /// Index of the first tail value: for count 40 with an 8-value tail this is 32. It relies
        /// on m_tail being exactly as long as the number of values it holds.
        /// </summary>
        private int GetTailOffset()
        {
            return m_count - m_tail.Length;
        }

        /// <summary>
        /// Folds the bounds check into the lookup: null means the index is out of range, which
        /// callers turn into an exception, a default value or false.
        /// </summary>
        private T[] GetArrayForIndex(int index)
        {
            if (CheckIfIndexIsInBounds(index))
            {
                return GetArrayForKnownGoodIndex(index);
            }
            return null;
        }

        /// <summary>
        /// The tail is checked first because its values are not in the trie. Otherwise one child is
        /// picked per level, top bits first: with shift 10 and index 1100, (1100 &gt;&gt; 10) &amp;
        /// 31 = 1 and then (1100 &gt;&gt; 5) &amp; 31 = 2, and the value is at slot 1100 &amp; 31 =
        /// 12 of that leaf.
        /// </summary>
        private T[] GetArrayForKnownGoodIndex(int index)
        {
            if (index >= GetTailOffset())
            {
                return m_tail;
            }
            var node = m_root;
            for (var level = m_shift; level > 0; level -= 5)
            {
                node = ((Node[])node.Array)[(index >> level) & IndexBitmask];
            }
            return (T[])node.Array;
        }

        /// <summary>
        /// The caller must already know the index is in range; Equals uses this after comparing
        /// counts.
        /// </summary>
        private T GetValueForKnownGoodIndex(int index)
        {
            var array = GetArrayForKnownGoodIndex(index);
            return array[index & IndexBitmask];
        }

        private bool CheckIfIndexIsInBounds(int index)
        {
            return 0 <= index && index < m_count;
        }

        /// <summary>
        /// Mask for the low 5 bits, equal to MaximumElementsPerArray - 1. index &amp; IndexBitmask
        /// is the slot inside a leaf or the tail, which works because each leaf and the tail start
        /// at a multiple of 32: AddValueToEnd only moves full 32-value tails into the trie.
        /// </summary>
        private const int IndexBitmask = 31;

        /// <summary>
        /// Walk the tree beneath this particular node. At each level that we go down the tree, we simply 
        /// shift (divide by 32) the index since it will subdivide by 32 at each level. During the actual
        /// enumeration, once we find the particular leaf node, we can use that index (shifted by the leaf-bit-width <seealso cref="IndexBitmask"/>)
        /// to get an index within the leaf node's backing array of elements.
        /// </summary>
        /// <param name="level">What level of the tree the passed-in node is.</param>
        /// <param name="node">Node that we are enumerating the child nodes of.</param>
        /// <param name="initialValue">The aggregate value that was passed in when this enumeration was first triggered</param>
        /// <param name="transform">The transform function to apply to each value.</param>
        /// <param name="index">Index from the start of the list of the first element in the current node.</param>
        /// <returns></returns>
        private static (bool wasAbortTriggered, TResult result, int index) ReduceNode<TResult>(int level, Node node, TResult initialValue, Func<TResult, T, (bool, TResult)> transform, int index)
        {
            // Level 0 means node is a leaf whose Array holds T values.
            if (level == 0)
            {
                var elements = (T[])node.Array;
                return ReduceElements(initialValue, transform, index, elements);
            }
            TResult result = initialValue;
            int nextLevel = level - 5;

            var childNodes = (Node[])node.Array;
            var wasAbortTriggered = false;
            Node childNode;
            // Children are visited from slot 0 and the first null slot ends the walk. The index
            // returned by each child is passed to the next child, so it stays the global index of
            // the next value.
            for (int i = 0; !wasAbortTriggered && i < MaximumElementsPerArray && (childNode = childNodes[i]) is not null; i++)
            {
                (wasAbortTriggered, result, index) = ReduceNode(nextLevel, childNode, result, transform, index);
            }

            return (wasAbortTriggered, result, index);
        }

        /// <summary>
        /// Enumerates over the passed-in backing array of a leaf node, yielding the result of <paramref name="transform"/> on each one.
        /// </summary>
        /// <param name="initialValue">The initial value that the aggregate search started with</param>
        /// <param name="transform">The transform function to apply to the values</param>
        /// <param name="index">The index in the original collection of the first element in the passed in array</param>
        /// <param name="elements">The backing array of the leaf node</param>
        /// <returns></returns>
        private static (bool wasAbortTriggered, TResult result, int index) ReduceElements<TResult>(TResult initialValue, Func<TResult, T, (bool, TResult)> transform, int index, T[] elements)
        {
            TResult result = initialValue;
            var length = elements.Length;
            bool wasAbortTriggered = false;
            int localIndex;
            // On abort, localIndex is still incremented once before the condition stops the loop,
            // so the returned index is one past the aborting value; after a full pass it is index
            // plus the leaf length. Callers stop after an abort and don't use that index.
            for (localIndex = 0; !wasAbortTriggered && localIndex < length; localIndex++)
            {
                (wasAbortTriggered, result) = transform(result, elements[localIndex]);
            }

            return (wasAbortTriggered, result, index + localIndex);
        }

        /// <summary>
        /// Walk the tree beneath this particular node. At each level that we go down the tree, we simply 
        /// shift (divide by 32) the index since it will subdivide by 32 at each level. During the actual
        /// enumeration, once we find the particular leaf node, we can use that index (shifted by the leaf-bit-width <seealso cref="IndexBitmask"/>)
        /// to get an index within the leaf node's backing array of elements.
        /// </summary>
        /// <param name="level">What level of the tree the passed-in node is.</param>
        /// <param name="node">Node that we are enumerating the child nodes of.</param>
        /// <param name="initialValue">The aggregate value that was passed in when this enumeration was first triggered</param>
        /// <param name="transform">The transform function to apply to each value.</param>
        /// <param name="currentIndex">Index from the start of the list of the first element in the current node.</param>
        /// <param name="maxCount">The maximum number of elements allowed to enumerate through, from element 0 of this list, up to and including the final value to yield.</param>
        /// <returns></returns>
        private static (bool wasAbortTriggered, TResult result, int index) ReduceNode<TResult>(int level, Node node, TResult initialValue, Func<TResult, T, (bool, TResult)> transform, int currentIndex, int maxCount)
        {
            if (level == 0)
            {
                var elements = (T[])node.Array;
                return ReduceElements(initialValue, transform, currentIndex, elements, maxCount);
            }
            TResult result = initialValue;
            int nextLevel = level - 5;

            var childNodes = (Node[])node.Array;
            var wasAbortTriggered = false;
            // Starts at the child that holds currentIndex rather than at slot 0, so a walk that
            // starts mid-list skips earlier subtrees. Later children are entered at their first
            // value, because by then currentIndex sits on their boundary. The walk stops when
            // currentIndex reaches maxCount, the exclusive end.
            var i = (currentIndex >> level) & IndexBitmask;
            for(Node childNode; !wasAbortTriggered && i < MaximumElementsPerArray && currentIndex < maxCount && (childNode = childNodes[i]) is not null; i++)
            {
                (wasAbortTriggered, result, currentIndex) = ReduceNode(nextLevel, childNode, result, transform, currentIndex, maxCount);
            }

            return (wasAbortTriggered, result, currentIndex);
        }

        /// <summary>
        /// Enumerates over the passed-in backing array of a leaf node, yielding the result of <paramref name="transform"/> on each one.
        /// </summary>
        /// <param name="initialValue">The initial value that the aggregate search started with</param>
        /// <param name="transform">The transform function to apply to the values</param>
        /// <param name="currentIndex">The index in the original collection of the first element in the passed in array</param>
        /// <param name="elements">The backing array of the leaf node</param>
        /// <param name="maxCount">The maximum number of elements allowed to enumerate through, from element 0 of this list, up to and including the final value to yield.</param>
        /// <returns></returns>
        private static (bool wasAbortTriggered, TResult result, int index) ReduceElements<TResult>(TResult initialValue, Func<TResult, T, (bool, TResult)> transform, int currentIndex, T[] elements, int maxCount)
        {
            TResult result = initialValue;
            bool wasAbortTriggered = false;
            // Begins at currentIndex & 31 inside the array and advances the global and local
            // indexes together. With currentIndex 40 and maxCount 45 over a 32-value leaf, slots 8
            // to 12 are visited and 45 is returned.
            for (int i = currentIndex & IndexBitmask, length = elements.Length; !wasAbortTriggered && i < length && currentIndex < maxCount; i++, currentIndex++)
            {
                (wasAbortTriggered, result) = transform(result, elements[i]);
            }

            return (wasAbortTriggered, result, currentIndex);
        }

        /// <summary>
        /// Async version of <see cref="ReduceNode{TResult}(int, Node, TResult, Func{TResult, T, ValueTuple{bool, TResult}}, int)"/>
        /// </summary>
        private static async ValueTask<(bool wasAbortTriggered, TResult result, int index)> ReduceNodeAsync<TResult>(int level, Node node, TResult initialValue, Func<TResult, T, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>> transformAsync, int index, CancellationToken cancellationToken)
        {
            if (level == 0)
            {
                var elements = (T[])node.Array;
                return await ReduceElementsAsync(initialValue, transformAsync, index, elements, cancellationToken).ConfigureAwait(false);
            }
            TResult result = initialValue;
            int nextLevel = level - 5;

            var childNodes = (Node[])node.Array;
            var wasAbortTriggered = false;
            Node childNode;
            // Each child's task is awaited before the next child starts, keeping the order of the
            // sync ReduceNode.
            for (int i = 0; !wasAbortTriggered && i < MaximumElementsPerArray && (childNode = childNodes[i]) is not null; i++)
            {
                (wasAbortTriggered, result, index) = await ReduceNodeAsync(nextLevel, childNode, result, transformAsync, index, cancellationToken).ConfigureAwait(false);
            }

            return (wasAbortTriggered, result, index);
        }

        /// <summary>
        /// Async version of <see cref="ReduceElements{TResult}(TResult, Func{TResult, T, ValueTuple{bool, TResult}}, int, T[])"/>
        /// </summary>
        private static async ValueTask<(bool wasAbortTriggered, TResult result, int index)> ReduceElementsAsync<TResult>(TResult initialValue, Func<TResult, T, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>> transformAsync, int index, T[] elements, CancellationToken cancellationToken)
        {
            TResult result = initialValue;
            var length = elements.Length;
            bool wasAbortTriggered = false;
            int localIndex;
            // Same index rule as the sync ReduceElements: on abort the returned index is one past
            // the aborting value.
            for (localIndex = 0; !wasAbortTriggered && localIndex < length; localIndex++)
            {
                (wasAbortTriggered, result) = await transformAsync(result, elements[localIndex], cancellationToken).ConfigureAwait(false);
            }

            return (wasAbortTriggered, result, index + localIndex);
        }

        /// <summary>
        /// Async version of <see cref="ReduceNode{TResult}(int, Node, TResult, Func{TResult, T, ValueTuple{bool, TResult}}, int, int)"/>
        /// </summary>
        private static async ValueTask<(bool wasAbortTriggered, TResult result, int index)> ReduceNodeAsync<TResult>(int level, Node node, TResult initialValue, Func<TResult, T, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>> transformAsync, int currentIndex, int maxCount, CancellationToken cancellationToken)
        {
            if (level == 0)
            {
                var elements = (T[])node.Array;
                return await ReduceElementsAsync(initialValue, transformAsync, currentIndex, elements, maxCount, cancellationToken).ConfigureAwait(false);
            }
            TResult result = initialValue;
            int nextLevel = level - 5;

            var childNodes = (Node[])node.Array;
            var wasAbortTriggered = false;
            Node childNode;
            // Bounded walk with the same starting-slot and maxCount rules as the sync bounded
            // ReduceNode.
            for (int i = (currentIndex >> level) & IndexBitmask; !wasAbortTriggered && i < MaximumElementsPerArray && currentIndex < maxCount && (childNode = childNodes[i]) is not null; i++)
            {
                (wasAbortTriggered, result, currentIndex) = await ReduceNodeAsync(nextLevel, childNode, result, transformAsync, currentIndex, maxCount, cancellationToken).ConfigureAwait(false);
            }

            return (wasAbortTriggered, result, currentIndex);
        }

        /// <summary>
        /// Async version of <see cref="ReduceElements{TResult}(TResult, Func{TResult, T, ValueTuple{bool, TResult}}, int, T[], int)"/>
        /// </summary>
        private static async ValueTask<(bool wasAbortTriggered, TResult result, int index)> ReduceElementsAsync<TResult>(TResult initialValue, Func<TResult, T, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>> transformAsync, int currentIndex, T[] elements, int maxCount, CancellationToken cancellationToken)
        {
            TResult result = initialValue;
            bool wasAbortTriggered = false;
            // cancellationToken is only handed to transformAsync; the loop itself doesn't check it
            // between values.
            for (int currentElementIndex = currentIndex & IndexBitmask, length = elements.Length; !wasAbortTriggered && currentElementIndex < length && currentIndex < maxCount; currentElementIndex++, currentIndex++)
            {
                (wasAbortTriggered, result) = await transformAsync(result, elements[currentElementIndex], cancellationToken).ConfigureAwait(false);
            }

            return (wasAbortTriggered, result, currentIndex);
        }

        /// <summary>
        /// I reuse this implementation for many different immutable collections which are sliceable from their start to any other location.
        /// <para/>
        /// Most methods follow the same implementation, keeping a pair of offset/length parameters and modfying them slightly from their original meaning,
        /// then forward to the method of the same name on the original collection that we are hiding behind this adapter.
        /// <para/>
        /// In particular, this adapter is meant for hiding ImmutableValueTypeList's (and other structures') implementation of
        /// <see cref="Slice(int, int)"/> and <see cref="Slice(int)"/>.
        /// </summary>
        public sealed class SlicedList :
            IImmutableValueTypeList<T>
        {
            /// <summary>
            /// Full list the view reads from. Edits build a new source and wrap it in a new view,
            /// leaving this one unchanged.
            /// </summary>
            private readonly ImmutableValueTypeList<T> m_source;
            /// <summary>
            /// m_start is inclusive and m_end exclusive, both indexes into m_source; Count is their
            /// difference.
            /// </summary>
            private readonly int m_start;
            private readonly int m_end;
            /// <summary>
            /// Cached hash with the same rule as the outer class: 0 means not yet computed.
            /// </summary>
            private int m_hash;

            /// <summary>
            /// Takes the bounds as given; the outer Slice methods check them before building a
            /// view, and the edit methods pass the end they computed.
            /// </summary>
            internal SlicedList(ImmutableValueTypeList<T> source, int start, int end)
            {
                m_source = source;
                m_start = start;
                m_end = end;
            }

            public int Count => m_end - m_start;

            /// <summary>
            /// The view-relative index is shifted by m_start and looked up in m_source.
            /// </summary>
            public T this[int index] => m_source.GetAt(m_start + index);
            object IIndexLookup.this[int index] => m_source.GetAt(m_start + index);

            /// <inheritdoc />
            public IImmutableValueTypeList<T> Associate(object key, object value)
            {
                if (key is int index)
                {
                    // Maps the view index to a source index. A key equal to Count goes through Add
                    // and grows the view by one, while a key inside the view replaces that source
                    // value and keeps the same bounds.
                    var globalIndex = m_start + index;
                    var end = m_end;
                    if (globalIndex < m_start || globalIndex > end)
                    {
                        throw new IndexOutOfRangeException(nameof(key));
                    }
                    if (globalIndex == end)
                    {
                        return Add(value);
                    }
                    return new SlicedList(m_source.SetValueAt<ImmutableValueTypeList<T>>(globalIndex, value), m_start, m_end);
                }
                else
                {
                    // Non-int keys throw InvalidCastException here, whereas the outer list throws
                    // ArgumentException for them.
                    throw new InvalidCastException();
                }
            }

            /// <inheritdoc />
            public IImmutableValueTypeList<T> Associate(params object[] keyValuePairs)
            {
                if (keyValuePairs is null || keyValuePairs.Length == 0)
                {
                    return this;
                }

                var transient = m_source.CreateTransientCollection();
                var length = keyValuePairs.Length;
                // The odd-length check runs after the transient is created but before any write,
                // so a bad array throws without producing a new list.
                if (length % 2 != 0)
                {
                    throw new ArgumentException("There must be an even number of elements in the array", nameof(keyValuePairs));
                }
                // currentEnd follows the view's end as pairs are applied, so a pair at the current
                // end extends it and a later pair can then target the new end.
                var currentEnd = m_end;
                var start = m_start;
                for (int i = 0; i < length; i += 2)
                {
                    SetValueAtIndexWithKeyNullCheck(start, ref transient, ref currentEnd, keyValuePairs[i], (T)keyValuePairs[i + 1]);
                }

                // Casts the converted transient to ImmutableValueTypeList<T> to use it as the new
                // source; the new view keeps m_start and the end as grown by the pairs.
                return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
            }

            /// <inheritdoc />
            public IImmutableValueTypeList<T> Associate(IEnumerable<object> keyValuePairs)
            {
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                var start = m_start;
                // Reads keys and values alternately. A trailing key with no value throws after
                // earlier pairs already went into the transient, and that transient is then
                // dropped, so no list is returned.
                using (var enumerator = keyValuePairs.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var key = enumerator.Current;
                        if (enumerator.MoveNext())
                        {
                            SetValueAtIndexWithKeyNullCheck(start, ref transient, ref currentEnd, key, (T)enumerator.Current);
                        }
                        else
                        {
                            throw new ArgumentException("There must be an even number of elements in the enumerable", nameof(keyValuePairs));
                        }
                    }
                }
                return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
            }

            /// <inheritdoc />
            public async ValueTask<IImmutableValueTypeList<T>> AssociateAsync(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
            {
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                var start = m_start;
                // await using disposes the async enumerator even when a cast or the odd-count
                // check throws inside the loop.
                var enumerator = keyValuePairs.GetAsyncEnumerator(cancellationToken);
                await using (enumerator.ConfigureAwait(false))
                {
                    while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                    {
                        var key = enumerator.Current;
                        if (await enumerator.MoveNextAsync().ConfigureAwait(false))
                        {
                            SetValueAtIndexWithKeyNullCheck(start, ref transient, ref currentEnd, key, (T)enumerator.Current);
                        }
                        else
                        {
                            throw new ArgumentException("There must be an even number of elements in the enumerable", nameof(keyValuePairs));
                        }
                    }
                    return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
                }
            }

            /// <inheritdoc />
            public IImmutableValueTypeList<T> Associate(AssociativeEntry associativeEntry)
            {
                var key = associativeEntry.Key;
                // Flagged keys return this view unchanged; other keys follow Associate(key,
                // value).
                if (key.CheckIfShouldSkipAssociativeEntryKey())
                {
                    return this;
                }
                return Associate(key, associativeEntry.Value);
            }

            /// <inheritdoc />
            public IImmutableValueTypeList<T> Associate(IAssociativeEntry associativeEntry)
            {
                var key = associativeEntry.Key;
                if (key.CheckIfShouldSkipAssociativeEntryKey())
                {
                    return this;
                }
                return Associate(key, associativeEntry.Value);
            }

            /// <inheritdoc />
            public IImmutableValueTypeList<T> Associate(IEnumerable<AssociativeEntry> associativeEntries)
            {
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                var start = m_start;
                // Flagged keys are skipped; every other entry goes through
                // SetValueAtIndexWithKeyNullCheck, so keys are view-relative and a key at the
                // current end grows the view.
                foreach (var associativeEntry in associativeEntries)
                {
                    var key = associativeEntry.Key;
                    if (key.CheckIfShouldSkipAssociativeEntryKey())
                    {
                        continue;
                    }

                    SetValueAtIndexWithKeyNullCheck(start, ref transient, ref currentEnd, key, (T)associativeEntry.Value);
                }
                return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
            }

            /// <inheritdoc />
            public async ValueTask<IImmutableValueTypeList<T>> AssociateAsync(IAsyncEnumerable<AssociativeEntry> associativeEntries, CancellationToken cancellationToken)
            {
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                var start = m_start;
                var enumerator = associativeEntries.GetAsyncEnumerator(cancellationToken);
                await using (enumerator.ConfigureAwait(false))
                {
                    while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                    {
                        var associativeEntry = enumerator.Current;
                        var key = associativeEntry.Key;
                        if (key.CheckIfShouldSkipAssociativeEntryKey())
                        {
                            continue;
                        }

                        SetValueAtIndexWithKeyNullCheck(start, ref transient, ref currentEnd, key, (T)associativeEntry.Value);
                    }
                    return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
                }
            }

            /// <inheritdoc />
            public IImmutableValueTypeList<T> Associate(IEnumerable<IAssociativeEntry> associativeEntries)
            {
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                var start = m_start;
                foreach (var associativeEntry in associativeEntries)
                {
                    var key = associativeEntry.Key;
                    if (key.CheckIfShouldSkipAssociativeEntryKey())
                    {
                        continue;
                    }

                    SetValueAtIndexWithKeyNullCheck(start, ref transient, ref currentEnd, key, (T)associativeEntry.Value);
                }
                return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
            }

            /// <inheritdoc />
            public async ValueTask<IImmutableValueTypeList<T>> AssociateAsync(IAsyncEnumerable<IAssociativeEntry> associativeEntries, CancellationToken cancellationToken)
            {
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                var start = m_start;
                var enumerator = associativeEntries.GetAsyncEnumerator(cancellationToken);
                await using (enumerator.ConfigureAwait(false))
                {
                    while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                    {
                        var associativeEntry = enumerator.Current;
                        var key = associativeEntry.Key;
                        if (key.CheckIfShouldSkipAssociativeEntryKey())
                        {
                            continue;
                        }

                        SetValueAtIndexWithKeyNullCheck(start, ref transient, ref currentEnd, key, (T)associativeEntry.Value);
                    }
                    return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
                }
            }

            /// <inheritdoc />
            public IImmutableValueTypeList<T> Associate(params AssociativeEntry[] associativeEntries)
            {
                // A null or empty array returns this view without creating a transient.
                if (associativeEntries is null || associativeEntries.Length == 0)
                {
                    return this;
                }

                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                var start = m_start;
                for (int i = 0, length = associativeEntries.Length; i < length; i++)
                {
                    ref var associativeEntry = ref associativeEntries[i];
                    var key = associativeEntry.Key;
                    if (key.CheckIfShouldSkipAssociativeEntryKey())
                    {
                        continue;
                    }

                    SetValueAtIndexWithKeyNullCheck(start, ref transient, ref currentEnd, key, (T)associativeEntry.Value);
                }
                return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
            }

            /// <inheritdoc />
            public IImmutableValueTypeList<T> Associate(params IAssociativeEntry[] associativeEntries)
            {
                if (associativeEntries is null || associativeEntries.Length == 0)
                {
                    return this;
                }

                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                var start = m_start;
                for (int i = 0, length = associativeEntries.Length; i < length; i++)
                {
                    ref var associativeEntry = ref associativeEntries[i];
                    var key = associativeEntry.Key;
                    if (key.CheckIfShouldSkipAssociativeEntryKey())
                    {
                        continue;
                    }

                    SetValueAtIndexWithKeyNullCheck(start, ref transient, ref currentEnd, key, (T)associativeEntry.Value);
                }
                return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
            }

            /// <inheritdoc />
            public TImplementation Associate<TImplementation>(object key, object value)
            {
                // TImplementation casts work as in the outer class and throw InvalidCastException
                // when the result is not of the requested type.
                return (TImplementation)(object)Associate(key, value);
            }

            /// <inheritdoc />
            public TImplementation Associate<TImplementation>(params object[] keyValuePairs)
            {
                return (TImplementation)(object)Associate(keyValuePairs);
            }

            /// <inheritdoc />
            public TImplementation Associate<TImplementation>(IEnumerable<object> keyValuePairs)
            {
                return (TImplementation)(object)Associate(keyValuePairs);
            }

            /// <inheritdoc />
            public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
            {
                return (TImplementation)(object)await AssociateAsync(keyValuePairs, cancellationToken).ConfigureAwait(false);
            }

            /// <inheritdoc />
            public TImplementation Associate<TImplementation>(AssociativeEntry associativeEntry)
            {
                return (TImplementation)(object)Associate(associativeEntry);
            }

            /// <inheritdoc />
            public TImplementation Associate<TImplementation>(IAssociativeEntry associativeEntry)
            {
                return (TImplementation)(object)Associate(associativeEntry);
            }

            /// <inheritdoc />
            public TImplementation Associate<TImplementation>(IEnumerable<AssociativeEntry> associativeEntries)
            {
                return (TImplementation)(object)Associate(associativeEntries);
            }

            /// <inheritdoc />
            public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<AssociativeEntry> associativeEntries, CancellationToken cancellationToken)
            {
                return (TImplementation)(object)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);
            }

            /// <inheritdoc />
            public TImplementation Associate<TImplementation>(IEnumerable<IAssociativeEntry> associativeEntries)
            {
                return (TImplementation)(object)Associate(associativeEntries);
            }

            /// <inheritdoc />
            public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<IAssociativeEntry> associativeEntries, CancellationToken cancellationToken)
            {
                return (TImplementation)(object)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);
            }

            /// <inheritdoc />
            public TImplementation Associate<TImplementation>(params AssociativeEntry[] associativeEntries)
            {
                return (TImplementation)(object)Associate(associativeEntries);
            }

            /// <inheritdoc />
            public TImplementation Associate<TImplementation>(params IAssociativeEntry[] associativeEntries)
            {
                return (TImplementation)(object)Associate(associativeEntries);
            }

            /// <summary>
            /// Looks up each index through m_source.GetAt, which walks the trie for every value
            /// instead of once per leaf as the outer enumerator does.
            /// </summary>
            public IEnumerator<T> GetEnumerator()
            {
                var end = m_end;
                for (int i = m_start; i < end; i++)
                {
                    yield return m_source.GetAt(i);
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Yields m_end - 1 down to m_start, again one m_source.GetAt per value.
            /// </summary>
            public IEnumerable<T> GetReverseEnumerable()
            {
                var start = m_start;
                for (var i = m_end - 1; i >= start; i--)
                {
                    yield return m_source.GetAt(i);
                }
            }

            public bool ContainsKey(object key)
            {
                // Bounds are relative to the view, 0 to Count - 1; non-int keys are never present.
                if (key is int index)
                {
                    return CheckIfIndexIsInBounds(index);
                }
                return false;
            }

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

            public TValue Get<TValue>(IField field)
            {
                // A null field becomes a null key and throws InvalidCastException in
                // Get<TValue>(object).
                return Get<TValue>(field?.KeyInstance);
            }

            public TValue Get<TValue>(IField<TValue> field)
            {
                return Get<TValue>(field?.KeyInstance);
            }

            public TValue Get<TValue>(Field<TValue> field)
            {
                return Get<TValue>(field.KeyInstance);
            }

            public TValue Get<TValue>(object key)
            {
                if (key is not int index)
                {
                    throw new InvalidCastException();
                }
                return GetAt<TValue>(index);
            }

            public TValue Get<TValue>(IField field, TValue defaultValue)
            {
                return Get<TValue>(field.KeyInstance, defaultValue);
            }

            public TValue Get<TValue>(IField<TValue> field, TValue defaultValue)
            {
                return Get<TValue>(field.KeyInstance, defaultValue);
            }

            public TValue Get<TValue>(Field<TValue> field, TValue defaultValue)
            {
                return Get<TValue>(field.KeyInstance, defaultValue);
            }

            /// <summary>
            /// Non-int keys return defaultValue; int keys go to GetAt&lt;TValue&gt;, which shifts
            /// them by m_start and forwards to m_source.
            /// </summary>
            public TValue Get<TValue>(object key, TValue defaultValue)
            {
                if (key is int index)
                {
                    return GetAt<TValue>(index, defaultValue);
                }
                return defaultValue;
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

            public bool TryGet<TValue>(object key, out TValue value)
            {
                // Same exact-type rule as the outer TryGet<TValue>; the lookup itself uses this
                // view's TryGet(object, out T), which checks the view's bounds.
                if (typeof(T) == typeof(TValue))
                {
                    if (TryGet(key, out T unboxedValue))
                    {
                        value = Unsafe.As<T, TValue>(ref unboxedValue);
                        return true;
                    }
                    else
                    {
                        value = default;
                        return false;
                    }
                }
                else
                {
                    throw new InvalidCastException();
                }
            }

            public TValue GetAt<TValue>(int index)
            {
                return m_source.GetAt<TValue>(m_start + index);
            }

            public TValue GetAt<TValue>(int index, TValue defaultValue)
            {
                return m_source.GetAt(m_start + index, defaultValue);
            }

            /// <summary>
            /// Writes at m_end in the source: if the source ends there this appends, otherwise it
            /// replaces the source value just after the view; either way the new view ends one
            /// later. For a source of 10 and a view over 2 to 4 (end 5), Add(x) puts x at source
            /// index 5 and returns a view over 2 to 5.
            /// </summary>
            public IImmutableValueTypeList<T> Add(object value)
            {
                return new SlicedList(m_source.SetValueAt<ImmutableValueTypeList<T>>(m_end, value), m_start, m_end + 1);
            }

            public IImmutableValueTypeList<T> Add(IEnumerable<object> values)
            {
                // Same placement rule as Add(object), one index per value in order, batched in one
                // transient; currentEnd ends as m_end plus the number of values.
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                foreach (var typedValue in values)
                {
                    transient = transient.SetValueAt(currentEnd++, (T)typedValue);
                }

                return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
            }

            public IImmutableValueTypeList<T> Add(params object[] values)
            {
                if (values is null || values.Length == 0)
                {
                    return this;
                }
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                for (int i = 0, count = values.Length; i < count; i++)
                {
                    // Passes the object as it is; turning it into a T is up to the transient's
                    // SetValueAt overload.
                    transient = transient.SetValueAt(currentEnd, values[i]);
                    currentEnd++;
                }

                return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);

            }

            public IImmutableValueTypeList<T> Add(IField field)
            {
                return Add(field.KeyInstance);
            }

            public IImmutableValueTypeList<T> Add(IEnumerable<IField> fields)
            {
                // Select is lazy, so each KeyInstance is read while Add enumerates, one at a time.
                return Add(fields.Select(f => f.KeyInstance));
            }

            public IImmutableValueTypeList<T> Add(params IField[] fields)
            {
                if (fields is null || fields.Length == 0)
                {
                    return this;
                }
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                for (int i = 0, count = fields.Length; i < count; i++)
                {
                    transient = transient.SetValueAt(currentEnd, fields[i].KeyInstance);
                    currentEnd++;
                }

                return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
            }

            public IImmutableValueTypeList<T> Add<TValue>(IField<TValue> field)
            {
                return Add(field.KeyInstance);
            }

            public IImmutableValueTypeList<T> Add<TValue>(IEnumerable<IField<TValue>> fields)
            {
                return Add(fields.Select(f => f.KeyInstance));
            }

            public IImmutableValueTypeList<T> Add<TValue>(params IField<TValue>[] fields)
            {
                if (fields is null || fields.Length == 0)
                {
                    return this;
                }
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                for (int i = 0, count = fields.Length; i < count; i++)
                {
                    transient = transient.SetValueAt(currentEnd, fields[i].KeyInstance);
                    currentEnd++;
                }

                return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
            }

            public IImmutableValueTypeList<T> Add<TValue>(Field<TValue> field)
            {
                return Add(field.KeyInstance);
            }

            public IImmutableValueTypeList<T> Add<TValue>(IEnumerable<Field<TValue>> fields)
            {
                return Add(fields.Select(f => f.KeyInstance));
            }

            public IImmutableValueTypeList<T> Add<TValue>(params Field<TValue>[] fields)
            {
                if (fields is null || fields.Length == 0)
                {
                    return this;
                }
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                for (int i = 0, count = fields.Length; i < count; i++)
                {
                    transient = transient.SetValueAt(currentEnd, fields[i].KeyInstance);
                    currentEnd++;
                }

                return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
            }

            public async ValueTask<IImmutableValueTypeList<T>> AddAsync(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken)
            {
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                // cancellationToken goes only to GetAsyncEnumerator; each awaited field's
                // KeyInstance is written at the next index after the view.
                var enumerator = fields.GetAsyncEnumerator(cancellationToken);
                await using (enumerator.ConfigureAwait(false))
                {

                    while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                    {
                        transient = transient.SetValueAt(currentEnd++, enumerator.Current.KeyInstance);
                    }
                    return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
                }
            }

            public async ValueTask<IImmutableValueTypeList<T>> AddAsync<TValue>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken)
            {
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                var enumerator = fields.GetAsyncEnumerator(cancellationToken);
                await using (enumerator.ConfigureAwait(false))
                {

                    while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                    {
                        transient = transient.SetValueAt(currentEnd++, enumerator.Current.KeyInstance);
                    }
                    return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
                }
            }

            public async ValueTask<IImmutableValueTypeList<T>> AddAsync<TValue>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken)
            {
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                var enumerator = fields.GetAsyncEnumerator(cancellationToken);
                await using (enumerator.ConfigureAwait(false))
                {

                    while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                    {
                        transient = transient.SetValueAt(currentEnd++, enumerator.Current.KeyInstance);
                    }
                    return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
                }
            }

            public async ValueTask<IImmutableValueTypeList<T>> AddAsync(IAsyncEnumerable<object> values, CancellationToken cancellationToken)
            {
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                var enumerator = values.GetAsyncEnumerator(cancellationToken);
                await using (enumerator.ConfigureAwait(false))
                {

                    while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                    {
                        transient = transient.SetValueAt(currentEnd++, enumerator.Current);
                    }
                    return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
                }
            }

            public TImplementation Add<TImplementation>(object value)
            {
                return (TImplementation)(object)Add(value);
            }

            public TImplementation Add<TImplementation>(IEnumerable<object> values)
            {
                return (TImplementation)(object)Add(values);
            }

            public TImplementation Add<TImplementation>(params object[] values)
            {
                return (TImplementation)(object)Add(values);
            }

            public TImplementation Add<TImplementation>(IField field)
            {
                return (TImplementation)(object)Add(field);
            }

            public TImplementation Add<TImplementation>(IEnumerable<IField> fields)
            {
                return (TImplementation)(object)Add(fields);
            }

            public TImplementation Add<TImplementation>(params IField[] fields)
            {
                return (TImplementation)(object)Add(fields);
            }

            public TImplementation Add<TValue, TImplementation>(IField<TValue> field)
            {
                return (TImplementation)(object)Add(field);
            }

            public TImplementation Add<TValue, TImplementation>(IEnumerable<IField<TValue>> fields)
            {
                return (TImplementation)(object)Add(fields);
            }

            public TImplementation Add<TValue, TImplementation>(params IField<TValue>[] fields)
            {
                return (TImplementation)(object)Add(fields);
            }

            public TImplementation Add<TValue, TImplementation>(Field<TValue> field)
            {
                return (TImplementation)(object)Add(field);
            }

            public TImplementation Add<TValue, TImplementation>(IEnumerable<Field<TValue>> fields)
            {
                return (TImplementation)(object)Add(fields);
            }

            public TImplementation Add<TValue, TImplementation>(params Field<TValue>[] fields)
            {
                return (TImplementation)(object)Add(fields);
            }

            public TImplementation Add<TImplementation>(T value)
            {
                return (TImplementation)(object)Add(value);
            }

            public TImplementation Add<TImplementation>(IEnumerable<T> values)
            {
                return (TImplementation)(object)Add(values);
            }

            public TImplementation Add<TImplementation>(params T[] values)
            {
                return (TImplementation)(object)Add(values);
            }

            public async ValueTask<TImplementation> AddAsync<TImplementation>(IAsyncEnumerable<T> values, CancellationToken cancellationToken)
            {
                return (TImplementation)(object)await AddAsync(values, cancellationToken).ConfigureAwait(false);
            }

            public async ValueTask<TImplementation> AddAsync<TValue, TImplementation>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken)
            {
                return (TImplementation)(object)await AddAsync(fields, cancellationToken).ConfigureAwait(false);
            }

            public async ValueTask<TImplementation> AddAsync<TValue, TImplementation>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken)
            {
                return (TImplementation)(object)await AddAsync(fields, cancellationToken).ConfigureAwait(false);
            }

            public async ValueTask<TImplementation> AddAsync<TImplementation>(IAsyncEnumerable<object> values, CancellationToken cancellationToken)
            {
                return (TImplementation)(object)await AddAsync(values, cancellationToken).ConfigureAwait(false);
            }

            public async ValueTask<TImplementation> AddAsync<TImplementation>(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken)
            {
                return (TImplementation)(object)await AddAsync(fields, cancellationToken).ConfigureAwait(false);
            }

            public IImmutableValueTypeList<T> SetValueAt(int index, T value)
            {
                var globalIndex = m_start + index;
                var end = m_end;
                // Checks the view-relative index against 0..Count. An index equal to Count
                // (globalIndex == m_end) writes just past the view and grows it by one; any other
                // accepted index keeps the bounds.
                if (index < 0 || index > Count)
                {
                    throw new IndexOutOfRangeException();
                }
                else if (globalIndex == end)
                {
                    return new SlicedList(m_source.SetValueAt<ImmutableValueTypeList<T>>(globalIndex, value), m_start, end + 1);
                }
                return new SlicedList(m_source.SetValueAt<ImmutableValueTypeList<T>>(globalIndex, value), m_start, end);

            }

            public TImplementation SetValueAt<TImplementation>(int index, T value)
            {
                return (TImplementation)(object)SetValueAt(index, value);
            }

            public IImmutableValueTypeList<T> SetValueAt(int index, object value)
            {
                return SetValueAt(index, (T)value);
            }

            public TImplementation SetValueAt<TImplementation>(int index, object value)
            {
                return (TImplementation)(object)SetValueAt(index, value);
            }

            /// <summary>
            /// A view doesn't hand out transients; its bulk edits build transients from m_source
            /// and wrap the result in a new view instead.
            /// </summary>
            public ITransientValueTypeList<T> CreateTransientCollection()
            {
                throw new NotSupportedException();
            }

            ITransientCollection IEditableCollection.CreateTransientCollection()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Sub-slices are cut from m_source directly with start shifted by m_start, so views
            /// never nest. For a view over 2 to 6 (end 7, Count 5), Slice(1, 3) becomes
            /// m_source.Slice(3, 3), covering source 3 to 5.
            /// </summary>
            public IImmutableValueTypeList<T> Slice(int start, int length)
            {
                return m_source.Slice(m_start + start, length);
            }

            public IImmutableValueTypeList<T> Slice(int start)
            {
                // On that same view, Slice(1) becomes m_source.Slice(3, 4), covering source 3 to
                // 6.
                return m_source.Slice(m_start + start, Count - start);
            }

            public TImplementation Slice<TImplementation>(int start, int length)
            {
                return (TImplementation)(object)Slice(start, length);
            }

            public TImplementation Slice<TImplementation>(int start)
            {
                return (TImplementation)(object)Slice(start);
            }

            public T GetAt(int index)
            {
                return m_source.GetAt(m_start + index);
            }

            /// <summary>
            /// Checks the view's bounds first, so any index outside the view returns defaultValue.
            /// </summary>
            public T GetAt(int index, T defaultValue)
            {
                if (!CheckIfIndexIsInBounds(index))
                {
                    return defaultValue;
                }
                return m_source.GetAt(m_start + index, defaultValue);
            }

            /// <summary>
            /// Same placement as Add(object), without unboxing: writes at m_end and the new view
            /// ends one later.
            /// </summary>
            public IImmutableValueTypeList<T> Add(T value)
            {
                return new SlicedList(m_source.SetValueAt<ImmutableValueTypeList<T>>(m_end, value), m_start, m_end + 1);
            }

            public IImmutableValueTypeList<T> Add(IEnumerable<T> values)
            {
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                foreach (var typedValue in values)
                {
                    transient = transient.SetValueAt(currentEnd++, typedValue);
                }

                return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
            }

            public IImmutableValueTypeList<T> Add(params T[] values)
            {
                if (values is null || values.Length == 0)
                {
                    return this;
                }
                var transient = m_source.CreateTransientCollection();
                var currentEnd = m_end;
                for (int i = 0, count = values.Length; i < count; i++)
                {
                    transient = transient.SetValueAt(currentEnd, values[i]);
                    currentEnd++;
                }

                return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);

            }

            public async ValueTask<IImmutableValueTypeList<T>> AddAsync(IAsyncEnumerable<T> values, CancellationToken cancellationToken)
            {
                var transient = m_source.CreateTransientCollection();
                // currentEnd is declared inside the await using block; each awaited value is
                // written at the next index after the view.
                var enumerator = values.GetAsyncEnumerator(cancellationToken);
                await using (enumerator.ConfigureAwait(false))
                {
                    var currentEnd = m_end;

                    while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                    {
                        transient = transient.SetValueAt(currentEnd++, enumerator.Current);
                    }
                    return new SlicedList((ImmutableValueTypeList<T>)transient.CreatePersistentCollection(), m_start, currentEnd);
                }
            }

            public T Get(object key)
            {
                if (key is int index)
                {
                    // Shifts the key and calls m_source.Get(object), which boxes the int again and
                    // applies the outer list's rules.
                    return m_source.Get(m_start + index);
                }
                else
                {
                    throw new InvalidCastException();
                }
            }

            public T Get(object key, T defaultValue)
            {
                if (key is int index)
                {
                    return m_source.Get(m_start + index, defaultValue);
                }
                else
                {
                    return defaultValue;
                }
            }

            public bool TryGet(object key, out T value)
            {
                // Checks the view's bounds before reading, so an index outside the view gives
                // false and the default.
                if (key is int index && CheckIfIndexIsInBounds(index))
                {
                    value = m_source.GetAt(m_start + index);
                    return true;
                }

                value = default;
                return false;
            }

            public (bool wasAbortTriggered, TResult) Reduce<TResult>(TResult initialValue, Func<TResult, T, (bool, TResult)> transform)
            {
                TResult result = initialValue, resultToReturn;
                var end = m_end;
                var start = m_start;
                var wasAbortTriggered = false;
                int currentIndex;

                // The bounded trie walk runs only if the view starts before the source's tail; its
                // returned index becomes the start for the tail. For a source of 100 (tail offset
                // 96) and a view over 40 to 99, the trie walk covers 40 to 95 and returns 96, and
                // the tail walk covers slots 0 to 3. If the view ends inside the trie, the tail
                // call visits nothing.
                if (start < m_source.GetTailOffset())
                {
                    (wasAbortTriggered, resultToReturn, currentIndex) = ReduceNode(m_source.m_shift, m_source.m_root, initialValue, transform, start, end);
                    result = resultToReturn;
                    start = currentIndex;
                }

                if (!wasAbortTriggered)
                {
                    (wasAbortTriggered, resultToReturn, _) = ReduceElements(result, transform, start, m_source.m_tail, end);
                    result = resultToReturn;
                }

                return (wasAbortTriggered, result);
            }

            public async ValueTask<(bool wasAbortTriggered, TResult)> ReduceAsync<TResult>(TResult initialValue, Func<TResult, T, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>> transformAsync, CancellationToken cancellationToken)
            {
                TResult result = initialValue, resultToReturn;
                var end = m_end;
                var start = m_start;
                var wasAbortTriggered = false;
                int currentIndex;

                // Same two-phase bounded walk as Reduce, awaiting each transformAsync call in
                // order.
                if (start < m_source.GetTailOffset())
                {
                    (wasAbortTriggered, resultToReturn, currentIndex) = await ReduceNodeAsync(m_source.m_shift, m_source.m_root, initialValue, transformAsync, start, end, cancellationToken).ConfigureAwait(false);
                    result = resultToReturn;
                    start = currentIndex;
                }

                if (!wasAbortTriggered)
                {
                    (wasAbortTriggered, resultToReturn, _) = await ReduceElementsAsync(result, transformAsync, start, m_source.m_tail, end, cancellationToken).ConfigureAwait(false);
                    result = resultToReturn;
                }

                return (wasAbortTriggered, result);
            }


            public (bool wasAbortTriggered, TResult) Reduce<TResult, TValue>(TResult initialValue, Func<TResult, TValue, (bool, TResult)> transform)
            {
                if (typeof(TValue) == typeof(T))
                {
                    // The delegate is reinterpreted as taking T, valid only because TValue was
                    // just shown to equal T; the bounded walk then follows Reduce<TResult>.
                    var typedTransform = Unsafe.As<Func<TResult, TValue, (bool, TResult)>, Func<TResult, T, (bool, TResult)>>(ref transform);
                    TResult result = initialValue, resultToReturn;
                    var end = m_end;
                    var start = m_start;
                    var wasAbortTriggered = false;
                    int currentIndex;

                    if (start < m_source.GetTailOffset())
                    {
                        (wasAbortTriggered, resultToReturn, currentIndex) = ReduceNode(m_source.m_shift, m_source.m_root, initialValue, typedTransform, start, end);
                        result = resultToReturn;
                        start = currentIndex;
                    }

                    if (!wasAbortTriggered)
                    {
                        (wasAbortTriggered, resultToReturn, _) = ReduceElements(result, typedTransform, start, m_source.m_tail, end);
                        result = resultToReturn;
                    }

                    return (wasAbortTriggered, result);
                }
                throw new InvalidCastException($"Cannot convert from {typeof(T).FullName} to {typeof(TValue).FullName}");
            }

            public async ValueTask<(bool wasAbortTriggered, TResult)> ReduceAsync<TResult, TValue>(TResult initialValue, Func<TResult, TValue, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>> transformAsync, CancellationToken cancellationToken)
            {
                if (typeof(TValue) == typeof(T))
                {
                    var typedTransformAsync = Unsafe.As<Func<TResult, TValue, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>>, Func<TResult, T, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>>>(ref transformAsync);
                    TResult result = initialValue, resultToReturn;
                    var end = m_end;
                    var start = m_start;
                    var wasAbortTriggered = false;
                    int currentIndex;

                    if (start < m_source.GetTailOffset())
                    {
                        (wasAbortTriggered, resultToReturn, currentIndex) = await ReduceNodeAsync(m_source.m_shift, m_source.m_root, initialValue, typedTransformAsync, start, end, cancellationToken).ConfigureAwait(false);
                        result = resultToReturn;
                        start = currentIndex;
                    }

                    if (!wasAbortTriggered)
                    {
                        (wasAbortTriggered, resultToReturn, _) = await ReduceElementsAsync(result, typedTransformAsync, start, m_source.m_tail, end, cancellationToken).ConfigureAwait(false);
                        result = resultToReturn;
                    }

                    return (wasAbortTriggered, result);
                }
                throw new InvalidCastException($"Cannot convert from {typeof(T).FullName} to {typeof(TValue).FullName}");
            }

            public bool Equals(IImmutableValueTypeList<T> other)
            {
                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                if (other is null)
                {
                    return false;
                }

                // Compares with any list by count and then GetAt, so it gives the same answer as
                // the outer Equals for the same values.
                var count = Count;

                if (count != other.Count)
                {
                    return false;
                }

                var equalityComparer = EqualityComparer<T>.Default;
                for (int i = 0; i < count; i++)
                {
                    if (!equalityComparer.Equals(GetAt(i), other.GetAt(i)))
                    {
                        return false;
                    }
                }
                return true;
            }

            public override bool Equals(object obj)
            {
                return obj is IImmutableValueTypeList<T> set && Equals(set);
            }

            /// <summary>
            /// Same formula as the outer GetHashCode, so a view and a full list with equal values
            /// hash alike.
            /// </summary>
            public override int GetHashCode()
            {
                var hash = m_hash;

                if (hash == 0)
                {
                    hash = 1;
                    var length = Count;
                    for (int i = 0; i < length; i++)
                    {
                        hash = 31 * hash + GetAt(i).GetHashCode();
                    }
                    m_hash = hash;
                }
                return hash;
            }

            public override string ToString()
            {
                // Falls back to object.ToString, which gives the type name, not the values.
                return base.ToString();
            }

            /// <summary>
            /// Used by the <see cref="AssociateAsync(IAsyncEnumerable{object}, CancellationToken)"/> and <see cref="Associate(IEnumerable{object})"/>
            /// to set the value of a particular index offset from the start of this slice.
            /// </summary>
            /// <param name="start">the start index in the original collection</param>
            /// <param name="transient">a transient from the original collection</param>
            /// <param name="currentEnd">the end of this collection</param>
            /// <param name="key">The index to set the value at, represented as an object.</param>
            /// <param name="value">The value to set at the specified offset.</param>
            /// <exception cref="InvalidCastException">If the passed in key object is null.</exception>
            private static void SetValueAtIndexWithKeyNullCheck(int start, ref ITransientValueTypeList<T> transient, ref int currentEnd, object key, T value)
            {
                // A null key is rejected with InvalidCastException; a non-null key that is not a
                // boxed int throws InvalidCastException from the unboxing (int)key below.
                if (key is null)
                {
                    throw new InvalidCastException();
                }
                var index = start + (int)key;
                transient = transient.SetValueAt(index, value);
                // Writing exactly at currentEnd grows the view by one; other writes leave
                // currentEnd alone. For a view with start 2 and end 5, key 3 writes source index 5
                // and moves currentEnd to 6, and a following key 4 writes index 6 and moves it to
                // 7.
                if (index == currentEnd)
                {
                    currentEnd += 1;
                }
            }

            private bool CheckIfIndexIsInBounds(int index)
            {
                // View-relative bounds, 0 to Count - 1, used by ContainsKey, GetAt with a default
                // and TryGet.
                return index >= 0 && index < Count;
            }
        }
    }
}
