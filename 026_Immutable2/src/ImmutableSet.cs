/*
 * Wraps a ClojureCLR persistent hash set behind the IImmutableSet interface, so adds and removes
 * return a set value and never alter the set they are called on. The static Create and CreateAsync
 * factories and the bulk Add and Remove overloads share one pattern. Each opens a transient copy
 * of a set and feeds values into it, either through the Internal.Functions helpers or through
 * disjoin loops. It then freezes the copy with persistent() and wraps the result. Field arguments
 * never enter the set themselves; each is reduced to its KeyInstance first, so field and raw-key
 * overloads reach the same members. When an operation leaves the contents unchanged, the current
 * instance is returned instead of a new wrapper, and the TImplementation overloads only cast the
 * IImmutableSet they get back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using clojure.lang;
using Immutable2.Internal;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// Instances never change after construction: the only state is one readonly persistent set,
    /// and every modifying method returns either this or a new wrapper.
    /// </summary>
    public sealed class ImmutableSet
        : IImmutableSet
    {
        /// <summary>
        /// The wrapped Clojure set. It is stored by reference as the constructor receives it;
        /// sharing it between wrappers cannot leak changes, because a persistent set is never
        /// mutated.
        /// </summary>
        private readonly IPersistentSet m_set;

        /// <summary>
        /// One shared empty instance. Since nothing can modify it, the same object can be handed to
        /// every caller.
        /// </summary>
        public static readonly IImmutableSet Empty =
            new ImmutableSet(PersistentHashSet.EMPTY);

        /// <summary>
        /// A single value is added with cons directly; a transient would only pay off when many
        /// insertions are batched.
        /// </summary>
        public static IImmutableSet Create(object value)
        {
            return new ImmutableSet(
                (IPersistentSet)PersistentHashSet.EMPTY.cons(value));
        }

        /// <summary>
        /// A transient lets all values be inserted by mutation, followed by one persistent() call,
        /// instead of building an intermediate persistent set per element. The transient returned
        /// by AddValues is the one kept, because Clojure transient operations may hand back a
        /// different object from the one they were called on.
        /// </summary>
        public static IImmutableSet Create(params object[] values)
        {
            clojure.lang.ITransientCollection set = PersistentHashSet.EMPTY.asTransient();

            set = Internal.Functions.AddValues(values, set);

            return new ImmutableSet((IPersistentSet)set.persistent());
        }

        /// <summary>
        /// Same transient pattern as the array overload, but for any sequence; the sequence is
        /// enumerated once, inside AddValues.
        /// </summary>
        public static IImmutableSet Create(IEnumerable<object> values)
        {
            clojure.lang.ITransientCollection set = PersistentHashSet.EMPTY.asTransient();

            set = Internal.Functions.AddValues(values, set);

            return new ImmutableSet((IPersistentSet)set.persistent());
        }

        /// <summary>
        /// The source is drained by AddValuesAsync, which also receives the token.
        /// ConfigureAwait(false) is fine here because the continuation only freezes and wraps the
        /// set and needs no captured context.
        /// </summary>
        public static async ValueTask<IImmutableSet> CreateAsync(
            IAsyncEnumerable<object> values,
            CancellationToken cancellationToken
        )
        {
            clojure.lang.ITransientCollection set = PersistentHashSet.EMPTY.asTransient();

            set = await Internal.Functions.AddValuesAsync(values, set, cancellationToken)
                .ConfigureAwait(false);

            return new ImmutableSet((IPersistentSet)set.persistent());
        }

        /// <summary>
        /// A field is stored as its KeyInstance, not as the field object. That is why ContainsKey
        /// and Remove can later find it through either the field or its raw key.
        /// </summary>
        public static IImmutableSet Create(IField value)
        {
            return new ImmutableSet(
                (IPersistentSet)PersistentHashSet.EMPTY.cons(value.KeyInstance));
        }

        /// <summary>
        /// Each field reaches the set through AddValues, as with the object overloads; the result
        /// is frozen once at the end.
        /// </summary>
        public static IImmutableSet Create(params IField[] values)
        {
            clojure.lang.ITransientCollection set = PersistentHashSet.EMPTY.asTransient();

            set = Internal.Functions.AddValues(values, set);

            return new ImmutableSet((IPersistentSet)set.persistent());
        }

        public static IImmutableSet Create(IEnumerable<IField> values)
        {
            clojure.lang.ITransientCollection set = PersistentHashSet.EMPTY.asTransient();

            set = Internal.Functions.AddValues(values, set);

            return new ImmutableSet((IPersistentSet)set.persistent());
        }

        public static async ValueTask<IImmutableSet> CreateAsync(
            IAsyncEnumerable<IField> fields,
            CancellationToken cancellationToken
        )
        {
            clojure.lang.ITransientCollection set = PersistentHashSet.EMPTY.asTransient();

            set = await Internal.Functions.AddValuesAsync(fields, set, cancellationToken)
                .ConfigureAwait(false);

            return new ImmutableSet((IPersistentSet)set.persistent());
        }

        /// <summary>
        /// Generic field overloads behave like the IField ones: only KeyInstance enters the set, so
        /// the TValue type argument does not affect membership.
        /// </summary>
        public static IImmutableSet Create<TValue>(IField<TValue> value)
        {
            return new ImmutableSet(
                (IPersistentSet)PersistentHashSet.EMPTY.cons(value.KeyInstance));
        }

        public static IImmutableSet Create<TValue>(
            params IField<TValue>[] values
        )
        {
            clojure.lang.ITransientCollection set = PersistentHashSet.EMPTY.asTransient();

            set = Internal.Functions.AddValues(values, set);

            return new ImmutableSet((IPersistentSet)set.persistent());
        }

        public static IImmutableSet Create<TValue>(
            IEnumerable<IField<TValue>> values
        )
        {
            clojure.lang.ITransientCollection set = PersistentHashSet.EMPTY.asTransient();

            set = Internal.Functions.AddValues(values, set);

            return new ImmutableSet((IPersistentSet)set.persistent());
        }

        /// <summary>
        /// Async variant for typed fields; AddValuesAsync receives the cancellation token and any
        /// cancellation surfaces through the await.
        /// </summary>
        public static async ValueTask<IImmutableSet> CreateAsync<TValue>(
            IAsyncEnumerable<IField<TValue>> fields,
            CancellationToken cancellationToken
        )
        {
            clojure.lang.ITransientCollection set = PersistentHashSet.EMPTY.asTransient();

            set = await Internal.Functions.AddValuesAsync(fields, set, cancellationToken)
                .ConfigureAwait(false);

            return new ImmutableSet((IPersistentSet)set.persistent());
        }

        public static IImmutableSet Create<TValue>(Field<TValue> value)
        {
            return new ImmutableSet(
                (IPersistentSet)PersistentHashSet.EMPTY.cons(value.KeyInstance));
        }

        public static IImmutableSet Create<TValue>(
            params Field<TValue>[] values
        )
        {
            clojure.lang.ITransientCollection set = PersistentHashSet.EMPTY.asTransient();

            set = Internal.Functions.AddValues(values, set);

            return new ImmutableSet((IPersistentSet)set.persistent());
        }

        public static IImmutableSet Create<TValue>(
            IEnumerable<Field<TValue>> values
        )
        {
            clojure.lang.ITransientCollection set = PersistentHashSet.EMPTY.asTransient();

            set = Internal.Functions.AddValues(values, set);

            return new ImmutableSet((IPersistentSet)set.persistent());
        }

        public static async ValueTask<IImmutableSet> CreateAsync<TValue>(
            IAsyncEnumerable<Field<TValue>> fields,
            CancellationToken cancellationToken
        )
        {
            clojure.lang.ITransientCollection set = PersistentHashSet.EMPTY.asTransient();

            set = await Internal.Functions.AddValuesAsync(fields, set, cancellationToken)
                .ConfigureAwait(false);

            return new ImmutableSet((IPersistentSet)set.persistent());
        }

        /// <summary>
        /// Stores the given set as is. The parameter type only accepts IPersistentSet, so every
        /// transient must be frozen with persistent() before it reaches here.
        /// </summary>
        internal ImmutableSet(IPersistentSet set)
        {
            m_set = set;
        }

        public int Count
        {
            get
            {
                // Delegates to the Clojure set's count(), so no counting or caching happens in
                // this class.
                return this.m_set.count();
            }
        }

        /// <summary>
        /// Single-value add without a transient.
        /// </summary>
        public IImmutableSet Add(object value)
        {
            IPersistentSet set = (IPersistentSet)this.m_set.cons(value);
            // A reference check is enough here: when cons returns the same set object, for example
            // because the value was already present, the existing wrapper is reused and nothing is
            // allocated.
            if (this.m_set == set)
                return this;

            return new ImmutableSet(set);
        }

        /// <summary>
        /// Edits a transient copy of the current set. The cast to IEditableCollection relies on
        /// m_set being an editable Clojure set, which holds for every set this file creates from
        /// PersistentHashSet. The result goes through WrapSetIfNecessary, so adding only values
        /// already present returns this.
        /// </summary>
        public IImmutableSet Add(IEnumerable<object> values)
        {
            clojure.lang.ITransientCollection set = ((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            set = Internal.Functions.AddValues(values, set);

            return WrapSetIfNecessary((clojure.lang.ITransientSet)set);
        }

        /// <summary>
        /// Same steps as the synchronous enumerable overload. Values are pulled asynchronously by
        /// AddValuesAsync, which receives the token.
        /// </summary>
        public async ValueTask<IImmutableSet> AddAsync(
            IAsyncEnumerable<object> values,
            CancellationToken cancellationToken
        )
        {
            clojure.lang.ITransientCollection set = ((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            set = await Internal.Functions.AddValuesAsync(values, set, cancellationToken)
                .ConfigureAwait(false);

            return WrapSetIfNecessary((clojure.lang.ITransientSet)set);
        }

        public IImmutableSet Add(params object[] values)
        {
            // Null or empty arrays return this at once and skip the transient. The enumerable
            // overloads have no such shortcut and rely on WrapSetIfNecessary to detect that
            // nothing changed.
            if (values == null || values.Length == 0)
                return this;

            clojure.lang.ITransientCollection set = ((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            set = Internal.Functions.AddValues(values, set);

            return WrapSetIfNecessary((clojure.lang.ITransientSet)set);
        }

        /// <summary>
        /// A single field goes through the non-transient Add using its KeyInstance, so it gets the
        /// same reference-based no-op check.
        /// </summary>
        public IImmutableSet Add(IField field)
        {
            return Add(field.KeyInstance);
        }

        /// <summary>
        /// Field sequences are handed to AddValues unchanged; turning each field into its key is
        /// left to that helper.
        /// </summary>
        public IImmutableSet Add(IEnumerable<IField> fields)
        {
            clojure.lang.ITransientCollection set = ((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            set = Internal.Functions.AddValues(fields, set);

            return WrapSetIfNecessary((clojure.lang.ITransientSet)set);
        }

        public async ValueTask<IImmutableSet> AddAsync(
            IAsyncEnumerable<IField> fields,
            CancellationToken cancellationToken
        )
        {
            clojure.lang.ITransientCollection set = ((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            set = await Internal.Functions.AddValuesAsync(fields, set, cancellationToken)
                .ConfigureAwait(false);

            return WrapSetIfNecessary((clojure.lang.ITransientSet)set);
        }

        /// <summary>
        /// Same null-or-empty shortcut as the object array overload, then a transient batch.
        /// </summary>
        public IImmutableSet Add(params IField[] fields)
        {
            if (fields == null || fields.Length == 0)
                return this;

            clojure.lang.ITransientCollection set = ((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            set = Internal.Functions.AddValues(fields, set);

            return WrapSetIfNecessary((clojure.lang.ITransientSet)set);
        }

        public IImmutableSet Add<TValue>(IField<TValue> field)
        {
            return Add(field.KeyInstance);
        }

        /// <summary>
        /// Typed-field sequence; apart from the element type, the steps match the IField overload.
        /// </summary>
        public IImmutableSet Add<TValue>(IEnumerable<IField<TValue>> fields)
        {
            clojure.lang.ITransientCollection set = ((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            set = Internal.Functions.AddValues(fields, set);

            return WrapSetIfNecessary((clojure.lang.ITransientSet)set);
        }

        public async ValueTask<IImmutableSet> AddAsync<TValue>(
            IAsyncEnumerable<IField<TValue>> fields,
            CancellationToken cancellationToken
        )
        {
            clojure.lang.ITransientCollection set = ((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            set = await Internal.Functions.AddValuesAsync(fields, set, cancellationToken)
                .ConfigureAwait(false);

            return WrapSetIfNecessary((clojure.lang.ITransientSet)set);
        }

        /// <summary>
        /// Returns this for a null or empty array before any transient is opened.
        /// </summary>
        public IImmutableSet Add<TValue>(params IField<TValue>[] fields)
        {
            if (fields == null || fields.Length == 0)
                return this;

            clojure.lang.ITransientCollection set = ((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            set = Internal.Functions.AddValues(fields, set);

            return WrapSetIfNecessary((clojure.lang.ITransientSet)set);
        }

        public IImmutableSet Add<TValue>(Field<TValue> field)
        {
            return Add(field.KeyInstance);
        }

        public IImmutableSet Add<TValue>(
            IEnumerable<Field<TValue>> fields
        )
        {
            clojure.lang.ITransientCollection set = ((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            set = Internal.Functions.AddValues(fields, set);

            return WrapSetIfNecessary((clojure.lang.ITransientSet)set);
        }

        public async ValueTask<IImmutableSet> AddAsync<TValue>(
            IAsyncEnumerable<Field<TValue>> fields,
            CancellationToken cancellationToken
        )
        {
            clojure.lang.ITransientCollection set = ((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            set = await Internal.Functions.AddValuesAsync(fields, set, cancellationToken)
                .ConfigureAwait(false);

            return WrapSetIfNecessary((clojure.lang.ITransientSet)set);
        }

        /// <summary>
        /// The last array overload; it has the same empty shortcut and the same freeze-and-compare
        /// finish.
        /// </summary>
        public IImmutableSet Add<TValue>(params Field<TValue>[] fields)
        {
            if (fields == null || fields.Length == 0)
                return this;

            clojure.lang.ITransientCollection set = ((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            set = Internal.Functions.AddValues(fields, set);

            return WrapSetIfNecessary((clojure.lang.ITransientSet)set);
        }

        /// <summary>
        /// The TImplementation overloads only cast the IImmutableSet result. Every path above
        /// returns an ImmutableSet, so the cast succeeds for ImmutableSet or an interface it
        /// implements and throws InvalidCastException for any other type.
        /// </summary>
        public TImplementation Add<TImplementation>(object value)
        {
            return (TImplementation)this.Add(value);
        }

        public TImplementation Add<TImplementation>(IEnumerable<object> values)
        {
            return (TImplementation)this.Add(values);
        }

        /// <summary>
        /// The inner AddAsync is awaited first and the cast applied afterwards, so a failing cast
        /// surfaces through the returned ValueTask, not synchronously.
        /// </summary>
        public async ValueTask<TImplementation> AddAsync<TImplementation>(
            IAsyncEnumerable<object> values,
            CancellationToken cancellationToken
        )
        {
            return (TImplementation)await this.AddAsync(values, cancellationToken)
                .ConfigureAwait(false);
        }

        public TImplementation Add<TImplementation>(params object[] values)
        {
            return (TImplementation)this.Add(values);
        }

        public TImplementation Add<TImplementation>(IField field)
        {
            return (TImplementation)this.Add(field);
        }

        public TImplementation Add<TImplementation>(IEnumerable<IField> fields)
        {
            return (TImplementation)this.Add(fields);
        }

        public async ValueTask<TImplementation> AddAsync<TImplementation>(
            IAsyncEnumerable<IField> fields,
            CancellationToken cancellationToken
        )
        {
            return (TImplementation)await this.AddAsync(fields, cancellationToken)
                .ConfigureAwait(false);
        }

        public TImplementation Add<TImplementation>(params IField[] fields)
        {
            return (TImplementation)this.Add(fields);
        }

        /// <summary>
        /// Two type parameters: TValue selects the typed-field Add, and TImplementation is only the
        /// cast target.
        /// </summary>
        public TImplementation Add<TValue, TImplementation>(
            IField<TValue> field
        )
        {
            return (TImplementation)this.Add(field);
        }

        public TImplementation Add<TValue, TImplementation>(
            IEnumerable<IField<TValue>> fields
        )
        {
            return (TImplementation)this.Add(fields);
        }

        public async ValueTask<TImplementation> AddAsync<TValue, TImplementation>(
            IAsyncEnumerable<IField<TValue>> fields,
            CancellationToken cancellationToken
        )
        {
            return (TImplementation)await this.AddAsync(fields, cancellationToken)
                .ConfigureAwait(false);
        }

        public TImplementation Add<TValue, TImplementation>(
            params IField<TValue>[] fields
        )
        {
            return (TImplementation)this.Add(fields);
        }

        public TImplementation Add<TValue, TImplementation>(Field<TValue> field)
        {
            return (TImplementation)this.Add(field);
        }

        public TImplementation Add<TValue, TImplementation>(
            IEnumerable<Field<TValue>> fields
        )
        {
            return (TImplementation)this.Add(fields);
        }

        public async ValueTask<TImplementation> AddAsync<TValue, TImplementation>(
            IAsyncEnumerable<Field<TValue>> fields,
            CancellationToken cancellationToken
        )
        {
            return (TImplementation)await this.AddAsync(fields, cancellationToken)
                .ConfigureAwait(false);
        }

        public TImplementation Add<TValue, TImplementation>(
            params Field<TValue>[] fields
        )
        {
            return (TImplementation)this.Add(fields);
        }

        /// <summary>
        /// Single-key removal without a transient; absent keys cost nothing.
        /// </summary>
        public IImmutableSet Remove(object key)
        {
            IPersistentSet set = this.m_set.disjoin(key);
            // When disjoin returns the same set object, as it does when the key is absent, the
            // current wrapper is returned instead of a new one.
            if (this.m_set == set)
                return this;

            return new ImmutableSet(set);
        }

        /// <summary>
        /// Field removal forwards the field's KeyInstance, matching how fields are stored on
        /// insertion.
        /// </summary>
        public IImmutableSet Remove(IField field)
        {
            return Remove(field.KeyInstance);
        }

        public IImmutableSet Remove<TValue>(IField<TValue> field)
        {
            return Remove(field.KeyInstance);
        }

        public IImmutableSet Remove<TValue>(Field<TValue> field)
        {
            return Remove(field.KeyInstance);
        }

        /// <summary>
        /// Each key is disjoined from one transient copy; keys that are not present leave it
        /// unchanged. An empty sequence produces an equal set, which WrapSetIfNecessary maps back
        /// to this.
        /// </summary>
        public IImmutableSet Remove(IEnumerable<object> keys)
        {
            clojure.lang.ITransientSet set = (clojure.lang.ITransientSet)((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            foreach (object key in keys)
            {
                set = (clojure.lang.ITransientSet)set.disjoin(key);
            }

            return WrapSetIfNecessary(set);
        }

        /// <summary>
        /// The enumerator is driven by hand so the token can be passed to GetAsyncEnumerator.
        /// </summary>
        public async ValueTask<IImmutableSet> RemoveAsync(
            IAsyncEnumerable<object> keys,
            CancellationToken cancellationToken
        )
        {
            clojure.lang.ITransientSet set = (clojure.lang.ITransientSet)((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            var enumerator = keys.GetAsyncEnumerator(cancellationToken);
            // The try/finally makes DisposeAsync run even when MoveNextAsync throws, including
            // when the source reacts to cancellation.
            try
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    set = (clojure.lang.ITransientSet)set.disjoin(enumerator.Current);
                }
            }
            finally
            {
                await enumerator.DisposeAsync().ConfigureAwait(false);
            }

            return WrapSetIfNecessary(set);
        }

        /// <summary>
        /// The projection to KeyInstance is lazy: each field's key is read only when the removal
        /// loop pulls that element.
        /// </summary>
        public IImmutableSet Remove(IEnumerable<IField> fields)
        {
            return Remove(fields.Select(k => k.KeyInstance));
        }

        /// <summary>
        /// The inner ValueTask is returned directly, so this overload adds no state machine of its
        /// own; projection and enumeration both happen inside the object-key RemoveAsync.
        /// </summary>
        public ValueTask<IImmutableSet> RemoveAsync(
            IAsyncEnumerable<IField> fields,
            CancellationToken cancellationToken
        )
        {
            return RemoveAsync(
                fields.Select(k => k.KeyInstance),
                cancellationToken);
        }

        public IImmutableSet Remove<TValue>(IEnumerable<IField<TValue>> fields)
        {
            return Remove(fields.Select(k => k.KeyInstance));
        }

        public ValueTask<IImmutableSet> RemoveAsync<TValue>(
            IAsyncEnumerable<IField<TValue>> fields,
            CancellationToken cancellationToken
        )
        {
            return RemoveAsync(
                fields.Select(k => k.KeyInstance),
                cancellationToken);
        }

        public IImmutableSet Remove<TValue>(IEnumerable<Field<TValue>> fields)
        {
            return Remove(fields.Select(k => k.KeyInstance));
        }

        public ValueTask<IImmutableSet> RemoveAsync<TValue>(
            IAsyncEnumerable<Field<TValue>> fields,
            CancellationToken cancellationToken
        )
        {
            return RemoveAsync(
                fields.Select(k => k.KeyInstance), cancellationToken);
        }

        /// <summary>
        /// Unlike the Add array overloads, this has no early return for an empty array. The loop
        /// just runs zero times and WrapSetIfNecessary returns this.
        /// </summary>
        public IImmutableSet Remove(params object[] keys)
        {
            clojure.lang.ITransientSet set = (clojure.lang.ITransientSet)((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            for (int i = 0, n = keys.Length; i < n; i++)
            {
                set = (clojure.lang.ITransientSet)set.disjoin(keys[i]);
            }

            return WrapSetIfNecessary(set);
        }

        /// <summary>
        /// Keys are taken from fields[i].KeyInstance inside the loop, so no projected sequence is
        /// allocated.
        /// </summary>
        public IImmutableSet Remove(params IField[] fields)
        {
            clojure.lang.ITransientSet set = (clojure.lang.ITransientSet)((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            for (int i = 0, n = fields.Length; i < n; i++)
            {
                set = (clojure.lang.ITransientSet)set.disjoin(fields[i].KeyInstance);
            }

            return WrapSetIfNecessary(set);
        }

        public IImmutableSet Remove<TValue>(params IField<TValue>[] fields)
        {
            clojure.lang.ITransientSet set = (clojure.lang.ITransientSet)((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            for (int i = 0, n = fields.Length; i < n; i++)
            {
                set = (clojure.lang.ITransientSet)set.disjoin(fields[i].KeyInstance);
            }

            return WrapSetIfNecessary(set);
        }

        /// <summary>
        /// Same indexed loop for typed fields; n is cached once before the loop starts.
        /// </summary>
        public IImmutableSet Remove<TValue>(params Field<TValue>[] fields)
        {
            clojure.lang.ITransientSet set = (clojure.lang.ITransientSet)((clojure.lang.IEditableCollection)this.m_set)
                .asTransient();

            for (int i = 0, n = fields.Length; i < n; i++)
            {
                set = (clojure.lang.ITransientSet)set.disjoin(fields[i].KeyInstance);
            }

            return WrapSetIfNecessary(set);
        }

        /// <summary>
        /// Like the Add casts, these only cast the IImmutableSet result of the matching Remove
        /// overload.
        /// </summary>
        public TImplementation Remove<TImplementation>(
            object key
        )
        {
            return (TImplementation)this.Remove(key);
        }

        /// <summary>
        /// Calls Remove with the key directly rather than the IField overload; the result is the
        /// same, because that overload forwards KeyInstance too.
        /// </summary>
        public TImplementation Remove<TImplementation>(
            IField field
        )
        {
            return (TImplementation)this.Remove(field.KeyInstance);
        }

        public TImplementation Remove<TValue, TImplementation>(
            IField<TValue> field
        )
        {
            return (TImplementation)this.Remove(field.KeyInstance);
        }

        public TImplementation Remove<TValue, TImplementation>(
            Field<TValue> field
        )
        {
            return (TImplementation)this.Remove(field.KeyInstance);
        }

        public TImplementation Remove<TImplementation>(
            IEnumerable<object> keys
        )
        {
            return (TImplementation)this.Remove(keys);
        }

        /// <summary>
        /// The inner RemoveAsync is awaited before the cast, so a failed cast shows up through the
        /// returned ValueTask.
        /// </summary>
        public async ValueTask<TImplementation> RemoveAsync<TImplementation>(
            IAsyncEnumerable<object> keys,
            CancellationToken cancellationToken
        )
        {
            return (TImplementation)await this
                .RemoveAsync(keys, cancellationToken).ConfigureAwait(false);
        }

        public TImplementation Remove<TImplementation>(
            IEnumerable<IField> fields
        )
        {
            return (TImplementation)this.Remove(fields);
        }

        public async ValueTask<TImplementation> RemoveAsync<TImplementation>(
            IAsyncEnumerable<IField> fields,
            CancellationToken cancellationToken
        )
        {
            return (TImplementation)await this
                .RemoveAsync(fields, cancellationToken).ConfigureAwait(false);
        }

        public TImplementation
            Remove<TValue, TImplementation>(IEnumerable<IField<TValue>> fields)
        {
            return (TImplementation)this.Remove(fields);
        }

        public async ValueTask<TImplementation>
            RemoveAsync<TValue, TImplementation>(
            IAsyncEnumerable<IField<TValue>> fields,
            CancellationToken cancellationToken
        )
        {
            return (TImplementation)await this.RemoveAsync(fields, cancellationToken)
                .ConfigureAwait(false);
        }

        public TImplementation
            Remove<TValue, TImplementation>(IEnumerable<Field<TValue>> fields)
        {
            return (TImplementation)this.Remove(fields);
        }

        public async ValueTask<TImplementation>
            RemoveAsync<TValue, TImplementation>(
            IAsyncEnumerable<Field<TValue>> fields,
            CancellationToken cancellationToken
        )
        {
            return (TImplementation)await this.RemoveAsync(fields, cancellationToken)
                .ConfigureAwait(false);
        }

        public TImplementation Remove<TImplementation>(
            params object[] keys
        )
        {
            return (TImplementation)this.Remove(keys);
        }

        public TImplementation Remove<TImplementation>(
            params IField[] fields
        )
        {
            return (TImplementation)this.Remove(fields);
        }

        public TImplementation
            Remove<TValue, TImplementation>(params IField<TValue>[] fields)
        {
            return (TImplementation)this.Remove(fields);
        }

        public TImplementation Remove<TValue, TImplementation>(
            params Field<TValue>[] fields
        )
        {
            return (TImplementation)this.Remove(fields) ;
        }

        public override bool Equals(object obj)
        {
            // An obj that is not an IImmutableSet becomes null through the as cast, and the typed
            // overload answers false for null.
            return Equals(obj as IImmutableSet);
        }

        public bool Equals(IImmutableSet other)
        {
            // Both operands are statically the class and an interface, so this is a reference
            // comparison. It catches comparing a set with itself.
            if (this == other)
                return true;

            if (other == null)
                return false;

            ImmutableSet otherSet = other as ImmutableSet;
            // Two instances of this class are compared by their Clojure sets' equiv.
            if (otherSet != null)
                return this.m_set.equiv(otherSet.m_set);

            // Any other IImmutableSet is equal only when the counts match and every member of this
            // set is found by other.ContainsKey. Example: this holds {1, 2} and other reports
            // Count 2 and contains both, so the result is true; if other held {1, 3}, checking key
            // 2 returns false.
            int count = this.m_set.count();

            if (other.Count == count)
            {
                foreach (object key in (IEnumerable<object>)this.m_set)
                {
                    if (!other.ContainsKey(key))
                        return false;
                }
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // The hash comes from the wrapped Clojure set, so two instances whose sets are equiv
            // hash alike.
            return this.m_set.GetHashCode();
        }

        public IEnumerator<object> GetEnumerator()
        {
            // Enumerates the wrapped set directly; members come in hash-set order, not insertion
            // order.
            return ((IEnumerable<object>)this.m_set).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool ContainsKey(object key)
        {
            // Membership follows the Clojure set's contains and its notion of key equality.
            return this.m_set.contains(key);
        }

        /// <summary>
        /// Looks up the field's KeyInstance, the same value the field overloads of Add store.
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
        /// Returns an editable wrapper over a fresh transient of m_set. Edits made through it
        /// produce new data and leave this instance unchanged.
        /// </summary>
        public ITransientSet CreateTransientCollection()
        {
            return new TransientSet((clojure.lang.ITransientSet)((clojure.lang.IEditableCollection)this.m_set).asTransient());
        }

        /// <summary>
        /// The explicit interface member forwards to the public method, so both return a
        /// TransientSet.
        /// </summary>
        ITransientCollection IEditableCollection.CreateTransientCollection()
        {
            return this.CreateTransientCollection();
        }

        public override string ToString()
        {
            // Formatting is delegated to the shared EDN conversion helper, which receives the
            // whole set.
            return Internal.Functions.ConvertObjectToEDNString(this);
        }

        /// <summary>
        /// Freezes the transient; it must not be used again after persistent(). The result is
        /// compared by value with Equals, not by reference, because a transient round trip may
        /// produce a new object even when nothing changed. Example: {1, 2} with Add(new object[] {
        /// 1 }) freezes to a set equal to {1, 2}, so this is returned.
        /// </summary>
        private IImmutableSet WrapSetIfNecessary(clojure.lang.ITransientSet set)
        {
            IPersistentSet newSet = (IPersistentSet) set.persistent();

            if (this.m_set.Equals(newSet))
                return this;

            return new ImmutableSet(newSet);
        }

        /// <summary>
        /// Left fold over the members that ends as soon as transform returns stop = true. The
        /// returned flag tells the caller whether the fold ended early. Example: counting members
        /// and stopping at 2 over a three-member set returns (true, 2); an empty set returns
        /// (false, initialValue).
        /// </summary>
        public (bool stop, TResult value) Reduce<TResult>(
            TResult initialValue,
            Func<TResult, object, (bool stop, TResult value)> transform)
        {
            TResult value = initialValue;
            bool stop = false;
            foreach (var key in this)
            {
                var tuple = transform(value, key);
                stop = tuple.stop;
                value = tuple.value;
                // The break comes after value is updated, so the accumulator from the stopping
                // call is kept in the result.
                if (stop)
                    break;
            }
            return (stop: stop, value: value);
        }

        /// <summary>
        /// Members are enumerated synchronously and each transform is awaited in turn. The token is
        /// only forwarded to transformAsync; the loop itself never checks it.
        /// </summary>
        public async ValueTask<(bool stop, TResult value)> ReduceAsync<TResult>(
            TResult initialValue,
            Func<TResult, object, CancellationToken,
                ValueTask<(bool stop, TResult value)>> transformAsync,
            CancellationToken cancellationToken)
        {
            TResult value = initialValue;
            bool stop = false;
            foreach (var key in this)
            {
                var tuple = await transformAsync(value, key, cancellationToken)
                    .ConfigureAwait(false);
                stop = tuple.stop;
                value = tuple.value;
                if (stop)
                    break;
            }
            return (stop: stop, value: value);
        }

        /// <summary>
        /// Each member is cast to TValue before transform runs. A member of another type throws
        /// InvalidCastException, and a null member cast to a non-nullable value type throws
        /// NullReferenceException.
        /// </summary>
        public (bool stop, TResult value) Reduce<TResult, TValue>(TResult initialValue,
            Func<TResult, TValue, (bool stop, TResult value)> transform)
        {
            TResult value = initialValue;
            bool stop = false;
            foreach (object key in this)
            {
                var tuple = transform(value, (TValue)key);
                stop = tuple.stop;
                value = tuple.value;
                if (stop)
                    break;
            }
            return (stop: stop, value: value);
        }

        /// <summary>
        /// Combines the typed cast of the Reduce overload above with the sequential awaiting of
        /// ReduceAsync; stop and value are returned as in the synchronous folds.
        /// </summary>
        public async ValueTask<(bool stop, TResult value)> ReduceAsync<TResult, TValue>(
            TResult initialValue,
            Func<TResult, TValue, CancellationToken,
                ValueTask<(bool stop, TResult value)>> transformAsync,
            CancellationToken cancellationToken)
        {
            TResult value = initialValue;
            bool stop = false;
            foreach (object key in this)
            {
                var tuple = await transformAsync(value, (TValue)key, cancellationToken)
                    .ConfigureAwait(false);
                stop = tuple.stop;
                value = tuple.value;
                if (stop)
                    break;
            }
            return (stop: stop, value: value);
        }
    }
}
