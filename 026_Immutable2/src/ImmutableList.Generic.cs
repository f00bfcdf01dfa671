using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Immutable2.Internal;
using clojure.lang;

namespace Immutable2
{
    /// <summary>
    ///     Represents an immutable vector/list of <typeparamref name="TValue"/>.
    /// </summary>
    /// <typeparam name="TValue">The value Type of each element in the collection.</typeparam>
    public sealed class ImmutableList<TValue> : IImmutableList<TValue>
    {
        /// <summary>
        ///     Gets the empty immutable list.
        /// </summary>
        public static readonly IImmutableList<TValue> Empty = new ImmutableList<TValue>(PersistentVector.EMPTY);

        /// <summary>
        ///     Initializes a new instance of the <see cref="ImmutableList{TValue}"/> class.
        /// </summary>
        /// <param name="value">The value of the first element in the list.</param>
        /// <returns>The created immutable collection.</returns>
        public static IImmutableList<TValue> Create(TValue value)
        {
            // A single element is added to the shared empty vector directly, skipping the
            // transient used for many values.
            return new ImmutableList<TValue>(PersistentVector.EMPTY.cons(value));
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ImmutableList{TValue}"/> class.
        /// </summary>
        /// <param name="values">The values to initialize the list with.</param>
        /// <returns>The created immutable collection.</returns>
        public static IImmutableList<TValue> Create(params TValue[] values)
        {
            // The values are appended to a transient and persisted once, avoiding a new persistent
            // vector per element.
            var transientCollection = PersistentVector.EMPTY.asTransient();
            transientCollection = Internal.Functions.AddValues(values, transientCollection);
            return new ImmutableList<TValue>((IPersistentVector)transientCollection.persistent());
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ImmutableList{TValue}"/> class.
        /// </summary>
        /// <param name="values">The values to initialize the list with.</param>
        /// <returns>The created immutable collection.</returns>
        public static IImmutableList<TValue> Create(IEnumerable<TValue> values)
        {
            var transientCollection = PersistentVector.EMPTY.asTransient();
            transientCollection = Internal.Functions.AddValues(values, transientCollection);
            return new ImmutableList<TValue>((IPersistentVector)transientCollection.persistent());
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ImmutableList{TValue}"/> class.
        /// </summary>
        /// <param name="values">The values to initialize the list with.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken" /> which can be used to interrupt the operation.</param>
        /// <returns>The created immutable collection.</returns>
        public static async ValueTask<IImmutableList<TValue>> CreateAsync(IAsyncEnumerable<TValue> values, CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) lets the continuation run without returning to the caller's
            // context; the transient is persisted only after the whole async sequence has been
            // read.
            var transientCollection = PersistentVector.EMPTY.asTransient();
            transientCollection = await Internal.Functions.AddValuesAsync(values, transientCollection, cancellationToken).ConfigureAwait(false);
            return new ImmutableList<TValue>((IPersistentVector)transientCollection.persistent());
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ImmutableList{TValue}"/> class.
        /// </summary>
        /// <param name="vector">The underlying vector to set for this collection.</param>
        internal ImmutableList(IPersistentVector vector)
        {
            m_list = vector;
        }

        /// <summary>
        ///     Gets the count of items in the collection.
        /// </summary>
        /// <remarks>This is an O(1) operation and results in no allocations.</remarks>
        public int Count
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return m_list.count();
            }
        }

        /// <summary>
        ///     Gets the underlying immutable list.
        /// </summary>
        /// <returns>An <see cref="IImmutableList" />.</returns>
        public IImmutableList GetUnderlyingImmutableList()
        {
            // Each call builds a new untyped wrapper sharing the same vector; no elements are
            // copied.
            return new ImmutableList(m_list);
        }

        /// <summary>
        ///     Gets the underlying immutable collection.
        /// </summary>
        /// <returns>The underlying immutable collection.</returns>
        public object GetUnderlyingImmutableCollection()
        {
            return GetUnderlyingImmutableList();
        }

        /// <summary>
        ///     Associates the specified <paramref name="key"/> with the specified
        ///     <paramref name="value"/> in this collection.
        /// </summary>
        /// <param name="key">The key to associate with the specified value.</param>
        /// <param name="value">The value to associate with the specified key.</param>
        /// <returns>A new list of elements with the associated <paramref name="key"/>
        /// mapped to the specified <paramref name="value"/>.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IImmutableList<TValue> Associate(int key, TValue value)
        {
            // Indexes follow the vector's assoc rules: an existing index is replaced and an index
            // equal to Count appends.
            return new ImmutableList<TValue>((IPersistentVector)m_list.assoc(key, value));
        }

        /// <summary>
        ///     Associates the specified <paramref name="associativeEntry"/> in this collection.
        /// </summary>
        /// <param name="associativeEntry">The associative entry to associate with.</param>
        /// <returns>A new list of elements with the specified associative entries.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IImmutableList<TValue> Associate(AssociativeEntry<int, TValue> associativeEntry)
        {
            return Associate(associativeEntry.Key, associativeEntry.Value);
        }

        /// <summary>
        ///     Associates the specified <paramref name="associativeEntry" /> in this collection.
        /// </summary>
        /// <param name="associativeEntry">The associative entry to associate with.</param>
        /// <returns>A new list of elements with the specified associative entry.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IImmutableList<TValue> Associate(IAssociativeEntry<int, TValue> associativeEntry)
        {
            return Associate(associativeEntry.Key, associativeEntry.Value);
        }

        /// <summary>
        ///     Associates the specified key-value pair arguments in this collection.
        /// </summary>
        /// <param name="keyValuePairs">The key-value pair arguments to associate.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public IImmutableList<TValue> Associate(params object[] keyValuePairs)
        {
            // A transient copy of the vector is edited in place and persisted once at the end, so
            // many associations cost one conversion rather than one new vector per pair. The
            // source vector is not changed by edits to the transient.
            var vector = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_list).asTransient();
            vector = Internal.Functions.AssociateKeyValuePairs<int, TValue>(keyValuePairs, vector);
            return WrapVectorIfNecessary(vector);
        }

        /// <summary>
        ///     Associates the specified associative entries in this collection.
        /// </summary>
        /// <param name="associativeEntries">The associative entries to associate.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public IImmutableList<TValue> Associate(params AssociativeEntry<int, TValue>[] associativeEntries)
        {
            var vector = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_list).asTransient();
            vector = Internal.Functions.AssociateEntries<int, TValue>((IEnumerable<AssociativeEntry<int, TValue>>)associativeEntries, vector);
            return WrapVectorIfNecessary(vector);
        }

        /// <summary>
        ///     Associates the specified associative entries in this collection.
        /// </summary>
        /// <param name="associativeEntries">The associative entries to associate.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public IImmutableList<TValue> Associate(params IAssociativeEntry<int, TValue>[] associativeEntries)
        {
            var vector = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_list).asTransient();
            vector = Internal.Functions.AssociateEntries<int, TValue>((IEnumerable<IAssociativeEntry<int, TValue>>)associativeEntries, vector);
            return WrapVectorIfNecessary(vector);
        }

        /// <summary>
        ///     Associates the specified key-value pair arguments in this collection.
        /// </summary>
        /// <param name="keyValuePairs">The key-value pair arguments to associate.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public IImmutableList<TValue> Associate(IEnumerable<object> keyValuePairs)
        {
            var vector = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_list).asTransient();
            vector = Internal.Functions.AssociateKeyValuePairs<int, TValue>(keyValuePairs, vector);
            return WrapVectorIfNecessary(vector);
        }

        /// <summary>
        ///     Associates the specified key-value pair arguments in this collection.
        /// </summary>
        /// <param name="keyValuePairs">The key-value pair arguments to associate.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken" /> which can be used to interrupt the operation.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public async ValueTask<IImmutableList<TValue>> AssociateAsync(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
        {
            var vector = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_list).asTransient();
            vector = await Internal.Functions.AssociateKeyValuePairsAsync<int, TValue>(keyValuePairs, vector, cancellationToken).ConfigureAwait(false);
            return WrapVectorIfNecessary(vector);
        }

        /// <summary>
        ///     Associates the specified associative entries in this collection.
        /// </summary>
        /// <param name="associativeEntries">The associative entries to associate.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public IImmutableList<TValue> Associate(IEnumerable<AssociativeEntry<int, TValue>> associativeEntries)
        {
            var vector = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_list).asTransient();
            vector = Internal.Functions.AssociateEntries<int, TValue>(associativeEntries, vector);
            return WrapVectorIfNecessary(vector);
        }

        /// <summary>
        ///     Associates the specified associative entries in this collection.
        /// </summary>
        /// <param name="associativeEntries">The associative entries to associate.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken" /> which can be used to interrupt the operation.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public async ValueTask<IImmutableList<TValue>> AssociateAsync(IAsyncEnumerable<AssociativeEntry<int, TValue>> associativeEntries, CancellationToken cancellationToken)
        {
            var vector = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_list).asTransient();
            vector = await Internal.Functions.AssociateEntriesAsync<int, TValue>(associativeEntries, vector, cancellationToken).ConfigureAwait(false);
            return WrapVectorIfNecessary(vector);
        }

        /// <summary>
        ///     Associates the specified associative entries in this collection.
        /// </summary>
        /// <param name="associativeEntries">The associative entries to associate.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public IImmutableList<TValue> Associate(IEnumerable<IAssociativeEntry<int, TValue>> associativeEntries)
        {
            var vector = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_list).asTransient();
            vector = Internal.Functions.AssociateEntries<int, TValue>(associativeEntries, vector);
            return WrapVectorIfNecessary(vector);
        }

        /// <summary>
        ///     Associates the specified associative entries in this collection.
        /// </summary>
        /// <param name="associativeEntries">The associative entries to associate.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken" /> which can be used to interrupt the operation.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public async ValueTask<IImmutableList<TValue>> AssociateAsync(IAsyncEnumerable<IAssociativeEntry<int, TValue>> associativeEntries, CancellationToken cancellationToken)
        {
            var vector = (clojure.lang.ITransientAssociative)((clojure.lang.IEditableCollection)m_list).asTransient();
            vector = await Internal.Functions.AssociateEntriesAsync<int, TValue>(associativeEntries, vector, cancellationToken).ConfigureAwait(false);
            return WrapVectorIfNecessary(vector);
        }

        /// <summary>
        ///     Associates the specified <paramref name="key"/> with the specified
        ///     <paramref name="value"/> in this collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="key">The key to associate with the specified value.</param>
        /// <param name="value">The value to associate with the specified key.</param>
        /// <returns>A new list of elements with the associated <paramref name="key"/>
        /// mapped to the specified <paramref name="value"/>.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public TImplementation Associate<TImplementation>(int key, TValue value)
        {
            // The result goes through object so it can be cast to any requested type; a type this
            // list is not raises InvalidCastException at run time.
            return (TImplementation)(object)Associate(key, value);
        }

        /// <summary>
        ///     Associates the specified <paramref name="associativeEntry"/> in this collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="associativeEntry">The associative entry to associate with.</param>
        /// <returns>A new list of elements with the specified associative entries.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public TImplementation Associate<TImplementation>(AssociativeEntry<int, TValue> associativeEntry)
        {
            return (TImplementation)(object)Associate(associativeEntry);
        }

        /// <summary>
        ///     Associates the specified <paramref name="associativeEntry" /> in this collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="associativeEntry">The associative entry to associate with.</param>
        /// <returns>A new list of elements with the specified associative entry.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public TImplementation Associate<TImplementation>(IAssociativeEntry<int, TValue> associativeEntry)
        {
            return (TImplementation)(object)Associate(associativeEntry);
        }

        /// <summary>
        ///     Associates the specified key-value pair arguments in this collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="keyValuePairs">The key-value pair arguments to associate.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public TImplementation Associate<TImplementation>(params object[] keyValuePairs)
        {
            return (TImplementation)(object)Associate(keyValuePairs);
        }

        /// <summary>
        ///     Associates the specified key-value pair arguments in this collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="keyValuePairs">The key-value pair arguments to associate.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public TImplementation Associate<TImplementation>(IEnumerable<object> keyValuePairs)
        {
            return (TImplementation)(object)Associate(keyValuePairs);
        }

        /// <summary>
        ///     Associates the specified key-value pair arguments in this collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="keyValuePairs">The key-value pair arguments to associate.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken" /> which can be used to interrupt the operation.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken)
        {
            return (TImplementation)(object)await AssociateAsync(keyValuePairs, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        ///     Associates the specified associative entries in this collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="associativeEntries">The associative entries to associate.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public TImplementation Associate<TImplementation>(IEnumerable<AssociativeEntry<int, TValue>> associativeEntries)
        {
            return (TImplementation)(object)Associate(associativeEntries);
        }

        /// <summary>
        ///     Associates the specified associative entries in this collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="associativeEntries">The associative entries to associate.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken" /> which can be used to interrupt the operation.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<AssociativeEntry<int, TValue>> associativeEntries, CancellationToken cancellationToken)
        {
            return (TImplementation)(object)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        ///     Associates the specified associative entries in this collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="associativeEntries">The associative entries to associate.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public TImplementation Associate<TImplementation>(IEnumerable<IAssociativeEntry<int, TValue>> associativeEntries)
        {
            return (TImplementation)(object)Associate(associativeEntries);
        }

        /// <summary>
        ///     Associates the specified associative entries in this collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="associativeEntries">The associative entries to associate.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken" /> which can be used to interrupt the operation.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<IAssociativeEntry<int, TValue>> associativeEntries, CancellationToken cancellationToken)
        {
            return (TImplementation)(object)await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        ///     Associates the specified associative entries in this collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="associativeEntries">The associative entries to associate.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public TImplementation Associate<TImplementation>(params AssociativeEntry<int, TValue>[] associativeEntries)
        {
            return (TImplementation)(object)Associate(associativeEntries);
        }

        /// <summary>
        ///     Associates the specified associative entries in this collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="associativeEntries">The associative entries to associate.</param>
        /// <returns>A new list of elements with the associated keys and values.</returns>
        public TImplementation Associate<TImplementation>(params IAssociativeEntry<int, TValue>[] associativeEntries)
        {
            return (TImplementation)(object)Associate(associativeEntries);
        }

        /// <summary>
        ///     Adds the specified <paramref name="value" />.
        /// </summary>
        /// <param name="value">The element to add.</param>
        /// <returns>A new immutable collection of elements with the specified element added.</returns>
        public IImmutableList<TValue> Add(TValue value)
        {
            return new ImmutableList<TValue>(m_list.cons(value));
        }

        /// <summary>
        ///     Adds the specified <paramref name="values" /> to the immutable collection.
        /// </summary>
        /// <param name="values">The elements to add.</param>
        /// <returns>A new immutable collection of elements with the specified elements added.</returns>
        public IImmutableList<TValue> Add(IEnumerable<TValue> values)
        {
            var pvector = m_list;
            var transientCollection = (ITransientVector)Internal.Functions.AddValues(values, ((clojure.lang.IEditableCollection)pvector).asTransient());
            // If the transient holds as many elements as before, nothing was appended, so this
            // instance is returned and persisting the transient is skipped. Appending only grows a
            // vector, so equal counts mean equal content.
            return transientCollection.count() == pvector.count() ? this :
                   new ImmutableList<TValue>((IPersistentVector)transientCollection.persistent());
        }

        /// <summary>
        ///     Adds the specified <paramref name="values"/> to the immutable collection.
        /// </summary>
        /// <param name="values">The elements to add.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken" /> which can be used to interrupt the operation.</param>
        /// <returns>A new immutable collection of elements with the specified elements added.</returns>
        public async ValueTask<IImmutableList<TValue>> AddAsync(IAsyncEnumerable<TValue> values, CancellationToken cancellationToken)
        {
            var pvector = m_list;
            var transientCollection = (ITransientVector)await Internal.Functions.AddValuesAsync(values, ((clojure.lang.IEditableCollection)pvector).asTransient(), cancellationToken).ConfigureAwait(false);
            // The same shortcut as the synchronous Add: an empty async sequence yields this
            // instance rather than a new wrapper around identical content.
            return transientCollection.count() == pvector.count() ? this :
                   new ImmutableList<TValue>((IPersistentVector)transientCollection.persistent());
        }

        /// <summary>
        ///     Adds the specified <paramref name="values" /> to the immutable collection.
        /// </summary>
        /// <param name="values">The elements to add.</param>
        /// <returns>A new immutable collection of elements with the specified elements added.</returns>
        public IImmutableList<TValue> Add(params TValue[] values)
        {
            // Null or empty input returns this instance before a transient is created, so Add()
            // with no arguments neither allocates nor fails.
            if (values == null || values.Length == 0)
                return this;

            var transientCollection = ((clojure.lang.IEditableCollection)m_list).asTransient();
            transientCollection = Internal.Functions.AddValues(values, transientCollection);
            return new ImmutableList<TValue>((IPersistentVector)transientCollection.persistent());
        }

        /// <summary>
        ///     Adds the specified <paramref name="value" />.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="value">The element to add.</param>
        /// <returns>A new immutable collection of elements with the specified element added.</returns>
        public TImplementation Add<TImplementation>(TValue value)
        {
            return (TImplementation)(object)Add(value);
        }

        /// <summary>
        ///     Adds the specified <paramref name="values" /> to the immutable collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="values">The elements to add.</param>
        /// <returns>A new immutable collection of elements with the specified elements added.</returns>
        public TImplementation Add<TImplementation>(IEnumerable<TValue> values)
        {
            return (TImplementation)(object)Add(values);
        }

        /// <summary>
        ///     Adds the specified <paramref name="values"/> to the immutable collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="values">The elements to add.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken" /> which can be used to interrupt the operation.</param>
        /// <returns>A new immutable collection of elements with the specified elements added.</returns>
        public async ValueTask<TImplementation> AddAsync<TImplementation>(IAsyncEnumerable<TValue> values, CancellationToken cancellationToken)
        {
            return (TImplementation)(object)await AddAsync(values, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        ///     Adds the specified <paramref name="values" /> to the immutable collection.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="values">The elements to add.</param>
        /// <returns>A new immutable collection of elements with the specified elements added.</returns>
        public TImplementation Add<TImplementation>(params TValue[] values)
        {
            return (TImplementation)(object)Add(values);
        }

        /// <summary>
        ///     Gets the element at the specified <paramref name="key" />.
        /// </summary>
        /// <param name="key">The key of the element to get.</param>
        /// <returns>The element at the specified <paramref name="key" />.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public TValue Get(int key)
        {
            // Constants.Default serves as a sentinel that no stored element can be, so a missing
            // index is told apart from an element whose value equals default(TValue) or null. The
            // check compares references, so the same object must be passed to valAt and compared
            // against.
            var defaultObject = (object)Constants.Default;
            var valueObject = m_list.valAt(key, defaultObject);
            if (valueObject == defaultObject)
                throw new KeyNotFoundException("No entry was found for key: " + key);
            
            return (TValue)valueObject;
        }

        /// <summary>
        ///     Gets the element at the specified <paramref name="key" /> using the provided
        ///     <paramref name="defaultValue"/> if it does not exist.
        /// </summary>
        /// <param name="key">The key of the element to get.</param>
        /// <param name="defaultValue">A value to return if the specified <paramref name="key" />
        /// does not exist.</param>
        /// <returns>The element at the specified <paramref name="key" /> or
        /// the provided <paramref name="defaultValue" />.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public TValue Get(int key, TValue defaultValue)
        {
            return (TValue)m_list.valAt(key, defaultValue);
        }

        /// <summary>
        ///     Attempts to get the element at the specified <paramref name="key" />.
        /// </summary>
        /// <param name="key">The key of the element to get.</param>
        /// <param name="value">The return value for the element found or
        /// <see langword="null"/> if the element was not found.</param>
        /// <returns><see langword="true" /> if the element was found; otherwise <see langword="false" />.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public bool TryGet(int key, out TValue value)
        {
            // The same sentinel comparison as Get: an element stored as null is found and returns
            // true, while only an index outside 0..Count-1 returns false with value set to
            // default(TValue).
            var defaultObject = (object)Constants.Default;
            var valueObject = m_list.valAt(key, defaultObject);
            if (valueObject == defaultObject)
            {
                value = default(TValue);
                return false;
            }
            else
            {
                value = (TValue)valueObject;
                return true;
            }
        }

        /// <summary>
        ///     Returns a value indicating whether the specified
        ///     <paramref name="obj" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns>
        ///   <see langword="true" /> if <paramref name="obj"/> is an instance of <see cref="IImmutableList{TValue}"/>
        ///   and equals the value of this instance; otherwise <see langword="false" />.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as IImmutableList<TValue>);
        }

        /// <summary>
        ///     Returns a value indicating whether this instance is equal to the
        ///     specified <paramref name="other" />.
        /// </summary>
        /// <param name="other">The object to compare with this instance.</param>
        /// <returns>
        ///   <see langword="true" /> if <paramref name="other"/> has the same value as this instance;
        ///   otherwise <see langword="false" />.
        /// </returns>
        public bool Equals(IImmutableList<TValue> other)
        {
            if (ReferenceEquals(this, other))
                return true;
            
            if (other == null)
                return false;
            
            // Fastest way to compare for value equality
            if (other is ImmutableList<TValue> otherList)
                return m_list.equiv(otherList.m_list);

            // For other implementations, differing counts end the check early; the loop after it
            // compares index by index with the default object comparer, so elements must agree by
            // their own Equals.
            var count = m_list.count();
            if (other.Count != count)
                return false;

            var comparer = EqualityComparer<object>.Default;
            for (var i = 0; i < count; i++)
            {
                if (!comparer.Equals(m_list.nth(i), other[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        ///     Returns the hash code for this collection.
        /// </summary>
        /// <returns>The hash code for this collection.</returns>
        public override int GetHashCode()
        {
            // The hash comes from the vector, matching the equiv comparison between two lists of
            // this type. Another IImmutableList that compares equal through the index loop has no
            // shown guarantee of the same hash.
            return m_list.GetHashCode();
        }

        /// <summary>
        ///     Gets the enumerator.
        /// </summary>
        /// <returns>A <see cref="IEnumerator{T}"/> object used to iterate over the collection.</returns>
        public IEnumerator<TValue> GetEnumerator()
        {
            // Cast<TValue> throws InvalidCastException while enumerating if an element is not a
            // TValue.
            return ((IEnumerable)m_list).Cast<TValue>().GetEnumerator();
        }

        /// <summary>
        ///     Gets the reverse immutable enumerable.
        /// </summary>
        /// <returns>A new <see cref="IEnumerable{TValue}"/> instance which enumerates the
        /// collection in reverse.</returns>
        public IEnumerable<TValue> GetReverseEnumerable()
        {
            // rseq yields null for an empty vector, so the loop runs zero times and the enumerable
            // is empty. Each step walks from the last element toward index 0.
            var iter = m_list.rseq();
            while (iter != null)
            {
                yield return (TValue)iter.first();
                iter = iter.next();
            }
        }

        /// <summary>
        ///     Gets the enumerator.
        /// </summary>
        /// <returns>A <see cref="IEnumerator"/> object used to iterate over the collection.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1033", Justification = "Intentionally supporting fastest methods from this base class. User code can choose to cast this as non-strongly typed version.")]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        ///     Gets the value at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The value at the specified index.</returns>
        /// <exception cref="IndexOutOfRangeException">If the <paramref name="index" /> is out of range.</exception>
        public TValue this[int index]
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                // The index is checked here so a bad index raises IndexOutOfRangeException from
                // this type, whatever the vector would raise itself. Valid indexes run from 0 to
                // Count - 1.
                var count = m_list.count();
                if (index < 0 || index >= count)
                    throw new IndexOutOfRangeException();

                return (TValue)m_list.nth(index);
            }
        }

        /// <summary>
        ///     Gets the value at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The value at the specified index.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public TValue GetAt(int index)
        {
            // Unlike the indexer, no range check runs here, so an out-of-range index surfaces
            // whatever exception nth raises.
            return (TValue)m_list.nth(index);
        }

        /// <summary>
        ///     Gets the value at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="defaultValue">The value to return if the index is out of range.</param>
        /// <returns>The value at the specified index.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public TValue GetAt(int index, TValue defaultValue)
        {
            // The two-argument nth returns defaultValue for an index outside the vector instead of
            // throwing.
            return (TValue)m_list.nth(index, defaultValue);
        }

        /// <summary>
        ///     Sets the value at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value to set.</param>
        /// <returns>A new immutable collection with the value set at the specified index.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IImmutableList<TValue> SetValueAt(int index, TValue value)
        {
            // assocN replaces an existing index; with an index equal to Count a persistent vector
            // appends one element, and further out it throws.
            return new ImmutableList<TValue>(m_list.assocN(index, value));
        }

        /// <summary>
        ///     Sets the value at the specified index.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="index">The index.</param>
        /// <param name="value">The value to set.</param>
        /// <returns>A new immutable collection with the value set at the specified index.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public TImplementation SetValueAt<TImplementation>(int index, TValue value)
        {
            return (TImplementation)(object)SetValueAt(index, value);
        }

        /// <summary>
        ///     Determines whether the collection contains the specified key.
        /// </summary>
        /// <param name="key">The key to check.</param>
        /// <returns><see langword="true" /> if the specified key exists; otherwise <see langword="false" />.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public bool ContainsKey(int key)
        {
            // This is true only for an index from 0 to Count - 1, not for element values.
            return m_list.containsKey(key);
        }

        /// <summary>
        ///     Determines whether the specified <paramref name="field" /> exists.
        /// </summary>
        /// <param name="field">The field to check if it exists.</param>
        /// <returns><see langword="true" /> if the specified <paramref name="field" /> exists; otherwise <see langword="false" />.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public bool ContainsKey(IField field)
        {
            // KeyInstance is unboxed to int, so a field key of any other type throws
            // InvalidCastException.
            return ContainsKey((int)field.KeyInstance);
        }

        /// <summary>
        ///     Determines whether the specified <paramref name="field" /> exists.
        /// </summary>
        /// <typeparam name="TValueOther">The value of the field to check for.</typeparam>
        /// <param name="field">The field to check if it exists.</param>
        /// <returns><see langword="true" /> if the specified <paramref name="field" /> exists; otherwise <see langword="false" />.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public bool ContainsKey<TValueOther>(IField<TValueOther> field)
        {
            return ContainsKey((int)field.KeyInstance);
        }

        /// <summary>
        ///     Determines whether the specified <paramref name="field" /> exists.
        /// </summary>
        /// <typeparam name="TValueOther">The value of the field to check for.</typeparam>
        /// <param name="field">The field to check if it exists.</param>
        /// <returns><see langword="true" /> if the specified <paramref name="field" /> exists; otherwise <see langword="false" />.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public bool ContainsKey<TValueOther>(Field<TValueOther> field)
        {
            return ContainsKey((int)field.KeyInstance);
        }

        /// <summary>
        ///     Gets an instance of a transient list for mutable operations.
        /// </summary>
        /// <returns>A <see cref="ITransientList{TValue}" /> list instance.</returns>
        public ITransientList<TValue> CreateTransientCollection()
        {
            // The transient starts from the current content; edits to it leave this list
            // unchanged.
            return new TransientList<TValue>((ITransientVector)((clojure.lang.IEditableCollection)m_list).asTransient());
        }

        /// <summary>
        /// Gets an instance of a transient collection that is mutable.
        /// </summary>
        /// <returns>A <see cref="ITransientCollection" /> instance.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1033", Justification = "Intentionally supporting fastest methods from this base class. User code can choose to cast this as non-strongly typed version.")]
        ITransientCollection IEditableCollection.CreateTransientCollection()
        {
            return CreateTransientCollection();
        }

        /// <summary>
        ///     Slices the immutable list from the specified start index for the specified length.
        /// </summary>
        /// <param name="start">The start index.</param>
        /// <param name="length">The number of elements to include.</param>
        /// <returns>A new immutable list that represents the original.</returns>
        public IImmutableList<TValue> Slice(int start, int length)
        {
            // Only a negative start is rejected up front; the end check below rejects a range that
            // runs past the last element. For example, with Count 5, start 3 and length 2 give end
            // 5, which is allowed and covers indexes 3 and 4.
            if (start < 0)
                throw new ArgumentOutOfRangeException(nameof(start), "cannot be less than zero");

            // A negative length gives an end below start and is not rejected here. A start plus
            // length past int.MaxValue overflows to a negative end and passes the check.
            var end = start + length;
            if (end > m_list.count())
                throw new ArgumentOutOfRangeException(nameof(length), "cannot be past the end of the vector");
            else if (length == 0)
                return Empty;

            // The slice is a view over the source vector between start inclusive and end
            // exclusive, so no elements are copied; it also keeps the whole source vector alive.
            return new ImmutableList<TValue>(new APersistentVector.SubVector(null, m_list, start, end));
        }

        /// <summary>
        ///     Slices the immutable list from the specified start index.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <returns>A new immutable list that represents the original.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IImmutableList<TValue> Slice(int start)
        {
            // start may equal Count, which gives an empty view; for example, Count 4 and start 4
            // yield a list of no elements.
            if (start < 0)
                throw new ArgumentOutOfRangeException(nameof(start), "cannot be less than zero");
            
            var vector = m_list;
            var count = vector.count();
            if (start > count)
                throw new ArgumentOutOfRangeException(nameof(start), "cannot be past the end of the collection");
            else if (count == 0)
                return Empty;

            return new ImmutableList<TValue>(new APersistentVector.SubVector(null, vector, start, count));
        }

        /// <summary>
        ///     Slices the immutable list from the specified start index for the specified length.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="start">The start index.</param>
        /// <param name="length">The number of elements to include.</param>
        /// <returns>A new immutable list that represents the original.</returns>
        public TImplementation Slice<TImplementation>(int start, int length)
        {
            return (TImplementation)(object)Slice(start, length);
        }

        /// <summary>
        ///     Slices the immutable list from the specified start index.
        /// </summary>
        /// <typeparam name="TImplementation">The type of collection to return.</typeparam>
        /// <param name="start">The start index.</param>
        /// <returns>A new immutable list that represents the original.</returns>
        public TImplementation Slice<TImplementation>(int start)
        {
            return (TImplementation)(object)Slice(start);
        }

        /// <summary>
        ///     Persists the specified transient vector and wraps it, returning this instance
        ///     when nothing has changed.
        /// </summary>
        /// <param name="vector">The transient vector to persist.</param>
        /// <returns>This instance or a new list wrapping the persisted vector.</returns>
        private IImmutableList<TValue> WrapVectorIfNecessary(clojure.lang.ITransientAssociative vector)
        {
            var persistentVector = (IPersistentVector)vector.persistent();
            // Returning this when the persisted vector equals the current one keeps the result
            // reference-equal to the source when an associate call leaves the content unchanged,
            // such as empty input or assigning values that are already present. The comparison is
            // by value, so it costs a walk over the elements in the worst case.
            return m_list.Equals(persistentVector) ? this : new ImmutableList<TValue>(persistentVector);
        }

        /// <summary>
        ///     Returns a string that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        public override string ToString()
        {
            // The text form is produced by the EDN conversion, not by the vector's own ToString.
            return Internal.Functions.ConvertObjectToEDNString(this);
        }

        /// <summary>
        ///     Reduces all values from this list into a singular value.
        /// </summary>
        /// <typeparam name="TResult">The result value to return.</typeparam>
        /// <param name="initialValue">The initial value to start the reduction.</param>
        /// <param name="transform">The value transform to reduce each item with.</param>
        /// <returns>The result of applying each item with the specified <paramref name="transform" />.</returns>
        public (bool Terminated, TResult Result) Reduce<TResult>(TResult initialValue, Func<TResult, TValue, (bool Terminated, TResult Result)> transform)
        {
            // The result starts at initialValue, so an empty list returns (false, initialValue)
            // without calling transform.
            var result = initialValue;
            var terminated = false;
            foreach (var value in this)
            {
                (terminated, result) = transform(result, value);
                // Stopping as soon as transform reports termination means later elements are never
                // passed to it; the returned flag tells the caller whether the reduction ended
                // early.
                if (terminated)
                    break;
            }

            return (terminated, result);
        }

        /// <summary>
        ///     Reduces all values from this list into a singular value.
        /// </summary>
        /// <typeparam name="TResult">The result value to return.</typeparam>
        /// <param name="initialValue">The initial value to start the reduction.</param>
        /// <param name="transformAsync">The value transform to reduce each item with.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken" /> which can be used to interrupt the operation.</param>
        /// <returns>The result of applying each item with the specified <paramref name="transformAsync" />.</returns>
        public async ValueTask<(bool Terminated, TResult Result)> ReduceAsync<TResult>(TResult initialValue, Func<TResult, TValue, CancellationToken, ValueTask<(bool Terminated, TResult Result)>> transformAsync, CancellationToken cancellationToken)
        {
            var result = initialValue;
            var terminated = false;
            // The token goes to each transform call only; this loop never checks it, so
            // cancellation takes effect only if the transform observes it.
            foreach (var value in this)
            {
                (terminated, result) = await transformAsync(result, value, cancellationToken).ConfigureAwait(false);
                if (terminated)
                    break;
            }

            return (terminated, result);
        }

        /// <summary>
        /// The only state; it is never reassigned, so every operation that changes content returns
        /// a new wrapper and this instance stays unchanged for all holders.
        /// </summary>
        private readonly IPersistentVector m_list;
    }
}
