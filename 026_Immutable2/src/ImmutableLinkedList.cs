using Immutable2.Internal;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    // An immutable singly linked list node.
    public sealed class ImmutableLinkedList : IImmutableLinkedList
    {
        /// <summary>
        /// The shared empty list. It has no value and no next node, and every factory below returns
        /// it when no node was built.
        /// </summary>
        public static readonly IImmutableLinkedList Empty = new ImmutableLinkedList(null, null, 0);

        /// <summary>
        /// A single-item list is a node with no tail and a count of one.
        /// </summary>
        public static IImmutableLinkedList Create(object value) => new ImmutableLinkedList(value, null, 1);
        /// <summary>
        /// A null result from Functions is mapped to Empty, so callers always receive a list and
        /// never null.
        /// </summary>
        public static IImmutableLinkedList Create(params object[] values) => Internal.Functions.AddValues(values, (ImmutableLinkedList)null) ?? Empty;
        public static IImmutableLinkedList Create(IEnumerable<object> values) => Internal.Functions.AddValues(values, (ImmutableLinkedList)null) ?? Empty;
        /// <summary>
        /// The WithoutReverse variants hand the sequence to Internal.Functions.AddValuesWithoutReverse
        /// instead of AddValues, so the two families can leave the items in different orders.
        /// </summary>
        public static IImmutableLinkedList CreateWithoutReverse(IEnumerable<object> values) => Internal.Functions.AddValuesWithoutReverse(values, null) ?? Empty;
        public static IImmutableLinkedList CreateWithoutReverse(IEnumerable<IField> values) => Internal.Functions.AddValuesWithoutReverse(values, null) ?? Empty;
        public static IImmutableLinkedList CreateWithoutReverse<TValue>(IEnumerable<IField<TValue>> values) => Internal.Functions.AddValuesWithoutReverse(values, null) ?? Empty;
        public static IImmutableLinkedList CreateWithoutReverse<TValue>(IEnumerable<Field<TValue>> values) => Internal.Functions.AddValuesWithoutReverse(values, null) ?? Empty;
        /// <summary>
        /// ConfigureAwait(false) keeps the continuation off the caller's synchronization context.
        /// </summary>
        public static async ValueTask<IImmutableLinkedList> CreateAsync(IAsyncEnumerable<object> values, CancellationToken cancellationToken) => (await Internal.Functions.AddValuesAsync(values, (ImmutableLinkedList)null, cancellationToken).ConfigureAwait(false)) ?? Empty;

        /// <summary>
        /// Only the field's KeyInstance is stored, not the field object itself.
        /// </summary>
        public static IImmutableLinkedList Create(IField value) => new ImmutableLinkedList(value.KeyInstance, null, 1);
        public static IImmutableLinkedList Create(params IField[] values) => Internal.Functions.AddValues(values, (ImmutableLinkedList)null) ?? Empty;
        public static IImmutableLinkedList Create(IEnumerable<IField> values) => Internal.Functions.AddValues(values, (ImmutableLinkedList)null) ?? Empty;
        public static async ValueTask<IImmutableLinkedList> CreateAsync(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken) => (await Internal.Functions.AddValuesAsync(fields, (ImmutableLinkedList)null, cancellationToken).ConfigureAwait(false)) ?? Empty;

        public static IImmutableLinkedList Create<TValue>(IField<TValue> value) => new ImmutableLinkedList(value.KeyInstance, null, 1);
        public static IImmutableLinkedList Create<TValue>(params IField<TValue>[] values) => Internal.Functions.AddValues(values, (ImmutableLinkedList)null) ?? Empty;
        public static IImmutableLinkedList Create<TValue>(IEnumerable<IField<TValue>> values) => Internal.Functions.AddValues(values, (ImmutableLinkedList)null) ?? Empty;
        public static async ValueTask<IImmutableLinkedList> CreateAsync<TValue>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken) => (await Internal.Functions.AddValuesAsync(fields, (ImmutableLinkedList)null, cancellationToken).ConfigureAwait(false)) ?? Empty;

        public static IImmutableLinkedList Create<TValue>(Field<TValue> value) => new ImmutableLinkedList(value.KeyInstance, null, 1);
        public static IImmutableLinkedList Create<TValue>(params Field<TValue>[] values) => Internal.Functions.AddValues(values, (ImmutableLinkedList)null) ?? Empty;
        public static IImmutableLinkedList Create<TValue>(IEnumerable<Field<TValue>> values) => Internal.Functions.AddValues(values, (ImmutableLinkedList)null) ?? Empty;
        public static async ValueTask<IImmutableLinkedList> CreateAsync<TValue>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken) => (await Internal.Functions.AddValuesAsync(fields, (ImmutableLinkedList)null, cancellationToken).ConfigureAwait(false)) ?? Empty;

        private readonly object? m_value;
        private readonly ImmutableLinkedList? m_next;
        private readonly int m_count;

        /// <summary>
        /// The count is supplied by the caller rather than computed, so every construction must
        /// pass the next node's count plus one. Count is never recalculated from the chain.
        /// </summary>
        internal ImmutableLinkedList(object? value, ImmutableLinkedList? next, int count)
        {
            m_value = value;
            m_next = next;
            m_count = count;
        }

        // Gets the number of items in the immutable linked list.
        public int Count => m_count;

        // Returns a new immutable linked list with an item added to the head.
        public IImmutableLinkedList Add(object value) => new ImmutableLinkedList(value, this, m_count + 1);
        // Returns a new immutable linked list with multiple items added to the head.
        public IImmutableLinkedList Add(IEnumerable<object> values) => Internal.Functions.AddValues(values, this);
        public IImmutableLinkedList AddWithoutReverse(IEnumerable<object> values) => Internal.Functions.AddValuesWithoutReverse(values, this);
        public IImmutableLinkedList AddWithoutReverse(IEnumerable<IField> values) => Internal.Functions.AddValuesWithoutReverse(values, this);
        public IImmutableLinkedList AddWithoutReverse<TValue>(IEnumerable<IField<TValue>> values) => Internal.Functions.AddValuesWithoutReverse(values, this);
        public IImmutableLinkedList AddWithoutReverse<TValue>(IEnumerable<Field<TValue>> values) => Internal.Functions.AddValuesWithoutReverse(values, this);

        // Returns a new immutable linked list with multiple items added to the head.
        public async ValueTask<IImmutableLinkedList> AddAsync(IAsyncEnumerable<object> values, CancellationToken cancellationToken) =>
            await Internal.Functions.AddValuesAsync(values, this, cancellationToken).ConfigureAwait(false);

        // Returns a new immutable linked list with multiple items added to the head.
        public IImmutableLinkedList Add(params object[] values) => Internal.Functions.AddValues(values, this);
        /// <summary>
        /// The field overloads add the field's KeyInstance, the same value the Create overloads
        /// store.
        /// </summary>
        public IImmutableLinkedList Add(IField field) => Add(field.KeyInstance);
        public IImmutableLinkedList Add(IEnumerable<IField> fields) => Internal.Functions.AddValues(fields, this);
        public async ValueTask<IImmutableLinkedList> AddAsync(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken) =>
            await Internal.Functions.AddValuesAsync(fields, this, cancellationToken).ConfigureAwait(false);
        public IImmutableLinkedList Add(params IField[] fields) => Internal.Functions.AddValues(fields, this);

        public IImmutableLinkedList Add<TValue>(IField<TValue> field) => Add(field.KeyInstance);
        public IImmutableLinkedList Add<TValue>(IEnumerable<IField<TValue>> fields) => Internal.Functions.AddValues(fields, this);
        public async ValueTask<IImmutableLinkedList> AddAsync<TValue>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken) =>
            await Internal.Functions.AddValuesAsync(fields, this, cancellationToken).ConfigureAwait(false);
        public IImmutableLinkedList Add<TValue>(params IField<TValue>[] fields) => Internal.Functions.AddValues(fields, this);

        public IImmutableLinkedList Add<TValue>(Field<TValue> field) => Add(field.KeyInstance);
        public IImmutableLinkedList Add<TValue>(IEnumerable<Field<TValue>> fields) => Internal.Functions.AddValues(fields, this);
        public async ValueTask<IImmutableLinkedList> AddAsync<TValue>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken) =>
            await Internal.Functions.AddValuesAsync(fields, this, cancellationToken).ConfigureAwait(false);
        public IImmutableLinkedList Add<TValue>(params Field<TValue>[] fields) => Internal.Functions.AddValues(fields, this);

        /// <summary>
        /// The result is cast through object to TImplementation. If that type cannot hold an
        /// ImmutableLinkedList, an InvalidCastException is thrown.
        /// </summary>
        public TImplementation Add<TImplementation>(IField field) => (TImplementation)(object)Add(field);
        public TImplementation Add<TImplementation>(IEnumerable<IField> fields) => (TImplementation)(object)Add(fields);
        public async ValueTask<TImplementation> AddAsync<TImplementation>(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken) =>
            (TImplementation)(object)(await AddAsync(fields, cancellationToken).ConfigureAwait(false));
        public TImplementation Add<TImplementation>(params IField[] fields) => (TImplementation)(object)Add(fields);

        public TImplementation Add<TValue, TImplementation>(IField<TValue> field) => (TImplementation)(object)Add(field);
        public TImplementation Add<TValue, TImplementation>(IEnumerable<IField<TValue>> fields) => (TImplementation)(object)Add(fields);
        public async ValueTask<TImplementation> AddAsync<TValue, TImplementation>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken) =>
            (TImplementation)(object)(await AddAsync(fields, cancellationToken).ConfigureAwait(false));
        public TImplementation Add<TValue, TImplementation>(params IField<TValue>[] fields) => (TImplementation)(object)Add(fields);

        public TImplementation Add<TValue, TImplementation>(Field<TValue> field) => (TImplementation)(object)Add(field);
        public TImplementation Add<TValue, TImplementation>(IEnumerable<Field<TValue>> fields) => (TImplementation)(object)Add(fields);
        public async ValueTask<TImplementation> AddAsync<TValue, TImplementation>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken) =>
            (TImplementation)(object)(await AddAsync(fields, cancellationToken).ConfigureAwait(false));
        public TImplementation Add<TValue, TImplementation>(params Field<TValue>[] fields) => (TImplementation)(object)Add(fields);

        public TImplementation Add<TImplementation>(object value) => (TImplementation)(object)Add(value);
        public TImplementation Add<TImplementation>(IEnumerable<object> values) => (TImplementation)(object)Add(values);
        public async ValueTask<TImplementation> AddAsync<TImplementation>(IAsyncEnumerable<object> fields, CancellationToken cancellationToken) =>
            (TImplementation)(object)(await AddAsync(fields, cancellationToken).ConfigureAwait(false));
        public TImplementation Add<TImplementation>(params object[] values) => (TImplementation)(object)Add(values);

        /// <summary>
        /// Any object that is not an IImmutableLinkedList becomes null here, and the typed Equals
        /// returns false for it.
        /// </summary>
        public override bool Equals(object? obj) => Equals(obj as IImmutableLinkedList);

        public bool Equals(IImmutableLinkedList? other)
        {
            if (ReferenceEquals(this, other)) { return true; }
            if (other is null) { return false; }

            // Two nodes of this type are equal when their heads are equal and their tails are
            // equal, so this recurses down both chains. The last node of a list has a null next,
            // and two null tails compare equal.
            if (other is ImmutableLinkedList list)
            {
                return
                    m_count == list.m_count &&
                    EqualityComparer<object?>.Default.Equals(m_value, list.m_value) &&
                    EqualityComparer<IImmutableLinkedList?>.Default.Equals(m_next, list.m_next);
            }
            // Other implementations are compared item by item, but only when the counts match, so
            // lists of different lengths are rejected without enumerating.
            if (other.Count == m_count)
            {
                using var e1 = GetEnumerator();
                using var e2 = other.GetEnumerator();

                var comparer = EqualityComparer<object?>.Default;

                while (e1.MoveNext())
                {
                    // If e2 runs out first, the other list is shorter, so the lists are not equal.
                    if (!e2.MoveNext() || !comparer.Equals(e1.Current, e2.Current))
                    {
                        return false;
                    }
                }
                // A leftover item in e2 means the other list is longer, so equality requires both
                // enumerators to finish together.
                return !e2.MoveNext();
            }
            return false;
        }

        /// <summary>
        /// The hash is cached on first use. Nodes never change after construction, so a stored
        /// value stays valid for the life of the node.
        /// </summary>
        private int? m_hashCode;
        public override int GetHashCode()
        {
            if (m_hashCode != null)
            {
                return m_hashCode.GetValueOrDefault();
            }
            // The tail's hash is itself cached, so a later call on a longer list that shares this
            // tail reuses the stored work.
            return (m_hashCode = m_value?.GetHashCode() | (m_next?.GetHashCode() ?? 0)).GetValueOrDefault();
        }

        // Returns an enumerator that iterates through items from head to tail.
        public IEnumerator<object> GetEnumerator()
        {
            // Empty is a node with a null value and a count of zero. Without this check the loop
            // would yield that null as if it were an item.
            if (m_count == 0)
            {
                yield break;
            }
            var current = this;
            do
            {
                // Only nodes with a count of at least one reach here, and their m_value is what
                // was added, so the null-forgiving operator only silences the compiler.
                yield return current.m_value!;
                current = current.m_next;
            } while (current != null && current.m_count != 0);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => Internal.Functions.ConvertObjectToEDNString(this);

        // Returns the node item typed as TValue.
        public TValue GetValue<TValue>() => (TValue)m_value!;

        // Returns the node item as an object.
        public object? GetValue() => m_value;

        // Returns the next node, or null if there are no more nodes.
        public IImmutableLinkedList? GetNextNode() => m_next;

        // Reduce is evaluated by iterating over each item in the collection,
        // calling transform(result, value) passing the collected result and the value
        // at each iteration. The first step is set to initialValue and the result of each
        // evaluation is passed as the collected result to the next step until there are
        // no more items or until the transform function returns true as the first element
        // of its result tuple. The transform function through which Reduce evaluates
        // collection items has two responsibilities, whenever a reducing (in the
        // "reduce/map/filter/reduce" sense) implementation calls the transform function
        // the return value of transform must be the tuple:
        //      (bool reduced, TResult result)
        // so that the reducing routine knows whether to stop reducing (reduced = true)
        // and must be given the argument list:
        //      (TResult current, object? value)
        // so that the transform function can accumulate collected results.
        // The return value of Reduce is the pair:
        //      (bool reduced, TResult result)
        // where reduced indicates whether the transform routine indicated that reducing
        // must stop without iterating over the collection items to completion, and result
        // is the last value returned by the transform routine.
        public (bool reduced, TResult result) Reduce<TResult>(TResult initialValue, Func<TResult, object?, (bool reduced, TResult result)> transform)
        {
            // On an empty list the transform is never called, and the result is (false,
            // initialValue).
            var result = initialValue;
            var reduced = false;
            foreach (var item in this)
            {
                (reduced, result) = transform(result, item);
                if (reduced)
                {
                    break;
                }
            }
            return (reduced, result!);
        }

        // ReduceAsync is evaluated by iterating over each item in the collection,
        // calling transform(result, value) passing the collected result and the value
        // at each iteration. The first step passes initialValue and the result of each
        // evaluation is passed as the collected result to the next step until there are
        // no more items or until the transform function returns true as the first element
        // of its result tuple. The transform function through which ReduceAsync evaluates
        // collection items has two responsibilities, whenever a reducing (in the
        // "reduce/map/filter/reduce" sense) implementation calls the transform function
        // the return value of transform must be the tuple:
        //      (bool reduced, TResult result)
        // so that the reducing routine knows whether to stop reducing (reduced = true)
        // and must be given the argument list:
        //      (TResult current, object? value)
        // so that the transform function can accumulate collected results.
        // The return value of ReduceAsync is the pair:
        //      (bool reduced, TResult result)
        // where reduced indicates whether the transform routine indicated that reducing
        // must stop without iterating over the collection items to completion, and result
        // is the last value returned by the transform routine.
        public async ValueTask<(bool reduced, TResult result)> ReduceAsync<TResult>(TResult initialValue, Func<TResult, object?, CancellationToken, ValueTask<(bool reduced, TResult result)>> transformAsync, CancellationToken cancellationToken)
        {
            var result = initialValue;
            var reduced = false;
            // The enumerator is driven by hand so it can be disposed with a using declaration
            // while awaits happen between items.
            using var e = GetEnumerator();
            while (e.MoveNext())
            {
                var item = e.Current;
                (reduced, result) = await transformAsync(result, item, cancellationToken).ConfigureAwait(false);
                if (reduced)
                {
                    break;
                }
            }
            return (reduced, result!);
        }

        // Reduce is evaluated by iterating over each item in the collection,
        // calling transform(result, value) passing the collected result and the value
        // at each iteration. The first step is set to initialValue and the result of each
        // evaluation is passed as the collected result to the next step until there are
        // no more items or until the transform function returns true as the first element
        // of its result tuple. The transform function through which Reduce evaluates
        // collection items has two responsibilities, whenever a reducing (in the
        // "reduce/map/filter/reduce" sense) implementation calls the transform function
        // the return value of transform must be the tuple:
        //      (bool reduced, TResult result)
        // so that the reducing routine knows whether to stop reducing (reduced = true)
        // and must be given the argument list:
        //      (TResult current, TValue value)
        // so that the transform function can accumulate collected results.
        // The return value of Reduce is the pair:
        //      (bool reduced, TResult result)
        // where reduced indicates whether the transform routine indicated that reducing
        // must stop without iterating over the collection items to completion, and result
        // is the last value returned by the transform routine.
        public (bool reduced, TResult result) Reduce<TResult, TValue>(TResult initialValue, Func<TResult, TValue?, (bool reduced, TResult result)> transform)
        {
            var result = initialValue;
            var reduced = false;
            foreach (var item in this)
            {
                (reduced, result) = transform(result, (TValue?)item);
                if (reduced)
                {
                    break;
                }
            }
            return (reduced, result!);
        }

        // ReduceAsync is evaluated by iterating over each item in the collection,
        // calling transform(result, value) passing the collected result and the value
        // at each iteration. The first step passes initialValue and the result of each
        // evaluation is passed as the collected result to the next step until there are
        // no more items or until the transform function returns true as the first element
        // of its result tuple. The transform function through which ReduceAsync evaluates
        // collection items has two responsibilities, whenever a reducing (in the
        // "reduce/map/filter/reduce" sense) implementation calls the transform function
        // the return value of transform must be the tuple:
        //      (bool reduced, TResult result)
        // so that the reducing routine knows whether to stop reducing (reduced = true)
        // and must be given the argument list:
        //      (TResult current, TValue value)
        // so that the transform function can accumulate collected results.
        // The return value of ReduceAsync is the pair:
        //      (bool reduced, TResult result)
        // where reduced indicates whether the transform routine indicated that reducing
        // must stop without iterating over the collection items to completion, and result
        // is the last value returned by the transform routine.
        public async ValueTask<(bool reduced, TResult result)> ReduceAsync<TResult, TValue>(TResult initialValue, Func<TResult, TValue?, CancellationToken, ValueTask<(bool reduced, TResult result)>> transformAsync, CancellationToken cancellationToken)
        {
            var result = initialValue;
            var reduced = false;
            using var e = GetEnumerator();
            while (e.MoveNext())
            {
                var item = e.Current;
                (reduced, result) = await transformAsync(result, (TValue?)item, cancellationToken).ConfigureAwait(false);
                if (reduced)
                {
                    break;
                }
            }
            return (reduced, result!);
        }
    }
}
