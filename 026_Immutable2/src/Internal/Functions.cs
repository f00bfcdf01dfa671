/*
 * Static helpers that fill Clojure transient collections, or build ImmutableLinkedList chains,
 * from arrays, enumerables and async enumerables. The inputs can be associative entries, flat
 * key/value sequences, plain values or fields. Every transient helper reassigns its collection
 * from the result of each assoc, conj or Add and returns the final instance, so callers must use
 * the returned value rather than the one they passed in. Only the untyped AssociativeEntry and
 * IAssociativeEntry overloads drop entries whose key is Constants.Default. The linked-list
 * builders prepend from the last value to the first so the result keeps input order.
 * ConvertObjectToEDNString renders any object through the EDN encoder using one static set of
 * writer options.
 */
using clojure.lang;
using Immutable2.Encoding.EDN;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2.Internal
{
    // The helpers fill Clojure transients; Immutable2 has its own ITransientCollection.
    using ITransientCollection = clojure.lang.ITransientCollection;

    internal static class Functions
    {
        /// <summary>
        /// Returns true when the key is Constants.Default; the untyped AssociateEntries overloads
        /// use this to leave such entries out instead of associating them.
        /// </summary>
        public static bool CheckIfShouldSkipAssociativeEntryKey(this object key) => key == Constants.Default;

        // AssociativeEntry

        public static ITransientAssociative AssociateEntries(
            IEnumerable<AssociativeEntry> entries,
            ITransientAssociative transientAssociative
        )
        {
            // An empty sequence returns the transient unchanged.
            foreach (AssociativeEntry entry in entries)
            {
                object key = entry.Key;
                if (!CheckIfShouldSkipAssociativeEntryKey(key))
                {
                    // The return value of assoc replaces the local, because a Clojure transient
                    // may hand back a different instance that must be used for later calls.
                    transientAssociative = transientAssociative.assoc(key, entry.Value);
                }
            }
            return transientAssociative;
        }
        /// <summary>
        /// The typed overloads apply no Constants.Default check, so every entry is associated,
        /// including one whose key equals that value.
        /// </summary>
        public static ITransientAssociative AssociateEntries<TKey, TValue>(
            IEnumerable<AssociativeEntry<TKey, TValue>> entries,
            ITransientAssociative transientAssociative
        )
        {
            foreach (AssociativeEntry<TKey, TValue> entry in entries)
            {
                transientAssociative = transientAssociative.assoc(entry.Key, entry.Value);
            }
            return transientAssociative;
        }

        /// <summary>
        /// Async counterpart of the untyped overload: it applies the same skip rule, and
        /// cancellation is delivered through the token passed to GetAsyncEnumerator.
        /// </summary>
        public static async ValueTask<ITransientAssociative> AssociateEntriesAsync(
            IAsyncEnumerable<AssociativeEntry> entries,
            ITransientAssociative transientAssociative,
            CancellationToken cancellationToken
        )
        {
            IAsyncEnumerator<AssociativeEntry> enumerator = entries.GetAsyncEnumerator(cancellationToken);
            try
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    AssociativeEntry entry = enumerator.Current;
                    object key = entry.Key;

                    if (!CheckIfShouldSkipAssociativeEntryKey(key))
                    {
                        transientAssociative = transientAssociative.assoc(key, entry.Value);
                    }
                }
            }
            finally
            {
                // Disposal runs in finally so the async enumerator is released even when assoc
                // throws or the enumeration is cancelled.
                await enumerator.DisposeAsync().ConfigureAwait(false);
            }
            return transientAssociative;
        }
        /// <summary>
        /// Like the synchronous typed overload, this associates every entry with no key skipping.
        /// </summary>
        public static async ValueTask<ITransientAssociative> AssociateEntriesAsync<TKey, TValue>(
            IAsyncEnumerable<AssociativeEntry<TKey, TValue>> entries,
            ITransientAssociative transientAssociative,
            CancellationToken cancellationToken
        )
        {
            IAsyncEnumerator<AssociativeEntry<TKey, TValue>> enumerator = entries.GetAsyncEnumerator(cancellationToken);
            try
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    AssociativeEntry<TKey, TValue> entry = enumerator.Current;
                    transientAssociative = transientAssociative.assoc(entry.Key, entry.Value);
                }
            }
            finally
            {
                await enumerator.DisposeAsync().ConfigureAwait(false);
            }
            return transientAssociative;
        }

        /// <summary>
        /// Matches the AssociativeEntry overload but reads Key and Value through the interface;
        /// Constants.Default keys are skipped here as well.
        /// </summary>
        public static ITransientAssociative AssociateEntries(
            IEnumerable<IAssociativeEntry> entries,
            ITransientAssociative transientAssociative
        )
        {
            foreach (IAssociativeEntry entry in entries)
            {
                object key = entry.Key;
                if (!CheckIfShouldSkipAssociativeEntryKey(key))
                {
                    transientAssociative = transientAssociative.assoc(key, entry.Value);
                }
            }
            return transientAssociative;
        }
        /// <summary>
        /// Typed interface entries are all associated, with no skip check.
        /// </summary>
        public static ITransientAssociative AssociateEntries<TKey, TValue>(
            IEnumerable<IAssociativeEntry<TKey, TValue>> entries,
            ITransientAssociative transientAssociative
        )
        {
            foreach (IAssociativeEntry<TKey, TValue> entry in entries)
            {
                transientAssociative = transientAssociative.assoc(entry.Key, entry.Value);
            }
            return transientAssociative;
        }
        /// <summary>
        /// Async interface version that keeps the Constants.Default skip rule and disposes its
        /// enumerator in finally.
        /// </summary>
        public static async ValueTask<ITransientAssociative> AssociateEntriesAsync(
            IAsyncEnumerable<IAssociativeEntry> entries,
            ITransientAssociative transientAssociative,
            CancellationToken cancellationToken
        )
        {
            IAsyncEnumerator<IAssociativeEntry> enumerator = entries.GetAsyncEnumerator(cancellationToken);
            try
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    IAssociativeEntry entry = enumerator.Current;
                    object key = entry.Key;

                    if (!CheckIfShouldSkipAssociativeEntryKey(key))
                    {
                        transientAssociative = transientAssociative.assoc(key, entry.Value);
                    }
                }
            }
            finally
            {
                await enumerator.DisposeAsync().ConfigureAwait(false);
            }
            return transientAssociative;
        }
        /// <summary>
        /// Async typed interface version that associates every entry and disposes its enumerator in
        /// finally.
        /// </summary>
        public static async ValueTask<ITransientAssociative> AssociateEntriesAsync<TKey, TValue>(
            IAsyncEnumerable<IAssociativeEntry<TKey, TValue>> entries,
            ITransientAssociative transientAssociative,
            CancellationToken cancellationToken
        )
        {
            IAsyncEnumerator<IAssociativeEntry<TKey, TValue>> enumerator = entries.GetAsyncEnumerator(cancellationToken);
            try
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    IAssociativeEntry<TKey, TValue> entry = enumerator.Current;
                    transientAssociative = transientAssociative.assoc(entry.Key, entry.Value);
                }
            }
            finally
            {
                await enumerator.DisposeAsync().ConfigureAwait(false);
            }
            return transientAssociative;
        }

        /// <summary>
        /// Array overload that uses an indexed loop instead of an enumerator, with the same skip
        /// rule as the enumerable version.
        /// </summary>
        public static ITransientAssociative AssociateEntries(
            AssociativeEntry[] entries,
            ITransientAssociative transientAssociative
        )
        {
            for (int i = 0, count = entries.Length; i < count; i++)
            {
                AssociativeEntry associativeEntry = entries[i];
                object key = associativeEntry.Key;
                if (!CheckIfShouldSkipAssociativeEntryKey(key))
                {
                    transientAssociative = transientAssociative.assoc(key, associativeEntry.Value);
                }
            }
            return transientAssociative;
        }
        /// <summary>
        /// Array overload for IAssociativeEntry that follows the same skip rule.
        /// </summary>
        public static ITransientAssociative AssociateEntries(
            IAssociativeEntry[] entries,
            ITransientAssociative transientAssociative
        )
        {
            for (int i = 0, count = entries.Length; i < count; i++)
            {
                IAssociativeEntry associativeEntry = entries[i];
                object key = associativeEntry.Key;
                if (!CheckIfShouldSkipAssociativeEntryKey(key))
                {
                    transientAssociative = transientAssociative.assoc(key, associativeEntry.Value);
                }
            }
            return transientAssociative;
        }

        // KeyValuePairs

        public static ITransientAssociative AssociateKeyValuePairs<TKey, TValue>(
            object[] keyValuePairs,
            ITransientAssociative transientAssociative
        )
        {
            // An odd length is rejected before any assoc, so the transient is left untouched; for
            // example, [k1, v1, k2] has length 3 and throws at once.
            int length = keyValuePairs.Length;
            if (length % 2 != 0)
            {
                throw new ArgumentException(
                    "There must be an even number of elements in the array",
                    nameof(keyValuePairs)
                );
            }
            for (int i = 0; i < length; i += 2)
            {
                object key = keyValuePairs[i];
                object value = keyValuePairs[i + 1];
                // Each pair is checked just before it is associated, so any pairs before a
                // mistyped one are already in the transient when the exception is raised.
                ValidateKeyAndValueTypes<TKey, TValue>(key, value);
                transientAssociative = transientAssociative.assoc(key, value);
            }
            return transientAssociative;
        }
        static void ValidateKeyAndValueTypes<TKey, TValue>(object key, object value)
        {
            // The is test is false for null, so a null key is rejected even when TKey is a
            // reference type.
            if (!(key is TKey))
            {
                throw new ArgumentException(
                    "A provided key is not of type " + typeof(TKey).FullName,
                    "keyValuePairs"
                );
            }
            ValidateValue<TValue>(value);
        }
        static void ValidateValue<TValue>(object value)
        {
            // A null value fails this test in the same way, so nulls cannot pass through the typed
            // key/value overloads.
            if (!(value is TValue))
            {
                throw new ArgumentException(
                    "A provided value is not of type " + typeof(TValue).FullName,
                    "keyValuePairs"
                );
            }
        }
        /// <summary>
        /// Untyped version: it checks only for even length and performs no type checks.
        /// </summary>
        public static ITransientAssociative AssociateKeyValuePairs(
            object[] keyValuePairs,
            ITransientAssociative transientAssociative
        )
        {
            int length = keyValuePairs.Length;
            if (length % 2 != 0)
            {
                throw new ArgumentException(
                    "There must be an even number of elements in the array",
                    nameof(keyValuePairs)
                );
            }
            for (int i = 0; i < length; i += 2)
            {
                transientAssociative = transientAssociative.assoc(keyValuePairs[i], keyValuePairs[i + 1]);
            }
            return transientAssociative;
        }

        /// <summary>
        /// An enumerable's length is unknown up front, so an odd count shows up only when a key has
        /// no following value; for example, a, 1, b associates a then throws, leaving a in the
        /// transient.
        /// </summary>
        public static ITransientAssociative AssociateKeyValuePairs(
            IEnumerable<object> keyValuePairs,
            ITransientAssociative transientAssociative
        )
        {
            using (IEnumerator<object> enumerator = keyValuePairs.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    object key = enumerator.Current;
                    // This second MoveNext moves onto the value paired with the key read above.
                    if (!enumerator.MoveNext())
                    {
                        throw new ArgumentException(
                            "There must be an even number of elements in the enumerable",
                            nameof(keyValuePairs)
                        );
                    }
                    transientAssociative = transientAssociative.assoc(key, enumerator.Current);
                }
            }
            return transientAssociative;
        }
        /// <summary>
        /// Combines the pairwise walk with per-pair type validation, so a failure can occur after
        /// earlier pairs have already been associated.
        /// </summary>
        public static ITransientAssociative AssociateKeyValuePairs<TKey, TValue>(
            IEnumerable<object> keyValuePairs,
            ITransientAssociative transientAssociative
        )
        {
            using (IEnumerator<object> enumerator = keyValuePairs.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    object key = enumerator.Current;
                    if (!enumerator.MoveNext())
                    {
                        throw new ArgumentException(
                            "There must be an even number of elements in the enumerable",
                            nameof(keyValuePairs)
                        );
                    }
                    object value = enumerator.Current;
                    ValidateKeyAndValueTypes<TKey, TValue>(key, value);
                    transientAssociative = transientAssociative.assoc(key, value);
                }
            }
            return transientAssociative;
        }

        /// <summary>
        /// Async pairwise walk. An odd element count throws inside try, so the finally block still
        /// disposes the enumerator.
        /// </summary>
        public static async ValueTask<ITransientAssociative> AssociateKeyValuePairsAsync(
            IAsyncEnumerable<object> keyValuePairs,
            ITransientAssociative transientAssociative,
            CancellationToken cancellationToken
        )
        {
            IAsyncEnumerator<object> enumerator = keyValuePairs.GetAsyncEnumerator(cancellationToken);
            try
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    object key = enumerator.Current;
                    if (!await enumerator.MoveNextAsync().ConfigureAwait(false))
                    {
                        throw new ArgumentException(
                            "There must be an even number of elements in the enumerable",
                            nameof(keyValuePairs)
                        );
                    }
                    transientAssociative = transientAssociative.assoc(key, enumerator.Current);
                }
            }
            finally
            {
                await enumerator.DisposeAsync().ConfigureAwait(false);
            }
            return transientAssociative;
        }
        /// <summary>
        /// Async pairwise walk with key and value type checks before each assoc.
        /// </summary>
        public static async ValueTask<ITransientAssociative> AssociateKeyValuePairsAsync<TKey, TValue>(
            IAsyncEnumerable<object> keyValuePairs,
            ITransientAssociative transientAssociative,
            CancellationToken cancellationToken
        )
        {
            IAsyncEnumerator<object> enumerator = keyValuePairs.GetAsyncEnumerator(cancellationToken);
            try
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    object key = enumerator.Current;
                    if (!await enumerator.MoveNextAsync().ConfigureAwait(false))
                    {
                        throw new ArgumentException(
                            "There must be an even number of elements in the enumerable",
                            nameof(keyValuePairs)
                        );
                    }
                    object value = enumerator.Current;
                    ValidateKeyAndValueTypes<TKey, TValue>(key, value);
                    transientAssociative = transientAssociative.assoc(key, value);
                }
            }
            finally
            {
                await enumerator.DisposeAsync().ConfigureAwait(false);
            }
            return transientAssociative;
        }

        // AddValues

        public static ITransientCollection AddValues(
            this object[] values,
            ITransientCollection collection
        )
        {
            // conj is applied in array order, and its result replaces the collection for the next
            // element.
            for (int i = 0, count = values.Length; i < count; i++)
            {
                collection = collection.conj(values[i]);
            }
            return collection;
        }
        /// <summary>
        /// Generic array overload: each element is passed to conj as an object.
        /// </summary>
        public static ITransientCollection AddValues<TValue>(
            this TValue[] values,
            ITransientCollection collection)
        {
            for (int i = 0, count = values.Length; i < count; i++)
            {
                collection = collection.conj(values[i]);
            }
            return collection;
        }
        /// <summary>
        /// Uses the strongly typed Add contract instead of conj. The implementation type is
        /// returned, so no cast is needed and a value-type implementation is threaded through by
        /// value.
        /// </summary>
        public static TImplementation AddValues<T, TImplementation>(
            this T[] values,
            TImplementation transientAddative
        ) where TImplementation : IAddStronglyTyped<T, TImplementation>
        {
            for (int i = 0, count = values.Length; i < count; i++)
            {
                transientAddative = transientAddative.Add(values[i]);
            }
            return transientAddative;
        }
        /// <summary>
        /// An empty enumerable returns the collection unchanged.
        /// </summary>
        public static ITransientCollection AddValues(
            this IEnumerable<object> values,
            ITransientCollection collection
        )
        {
            foreach (object value in values)
            {
                collection = collection.conj(value);
            }
            return collection;
        }
        public static ITransientCollection AddValues<TValue>(
            this IEnumerable<TValue> values,
            ITransientCollection collection
        )
        {
            foreach (TValue value in values)
            {
                collection = collection.conj(value);
            }
            return collection;
        }
        /// <summary>
        /// Enumerable form of the strongly typed Add path, which reassigns the implementation after
        /// each call.
        /// </summary>
        public static TImplementation AddValues<T, TImplementation>(
            this IEnumerable<T> values,
            TImplementation transientAddative
        ) where TImplementation : IAddStronglyTyped<T, TImplementation>
        {
            foreach (T value in values)
            {
                transientAddative = transientAddative.Add(value);
            }
            return transientAddative;
        }

        /// <summary>
        /// Async conj loop that disposes the enumerator in finally, including on cancellation or a
        /// failing conj.
        /// </summary>
        public static async ValueTask<ITransientCollection> AddValuesAsync(
            this IAsyncEnumerable<object> values,
            ITransientCollection collection,
            CancellationToken cancellationToken
        )
        {
            IAsyncEnumerator<object> enumerator = values.GetAsyncEnumerator(cancellationToken);
            try
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    object value = enumerator.Current;
                    collection = collection.conj(value);
                }
            }
            finally
            {
                await enumerator.DisposeAsync().ConfigureAwait(false);
            }
            return collection;
        }
        public static async ValueTask<ITransientCollection> AddValuesAsync<TValue>(
            this IAsyncEnumerable<TValue> values,
            ITransientCollection collection,
            CancellationToken cancellationToken
        )
        {
            IAsyncEnumerator<TValue> enumerator = values.GetAsyncEnumerator(cancellationToken);
            try
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    // Current is stored as object before conj, so each TValue goes through conj as
                    // an object.
                    object value = enumerator.Current;
                    collection = collection.conj(value);
                }
            }
            finally
            {
                await enumerator.DisposeAsync().ConfigureAwait(false);
            }
            return collection;
        }
        /// <summary>
        /// Async strongly typed Add path; despite the parameter name, the target only needs to
        /// satisfy IAddStronglyTyped.
        /// </summary>
        public static async ValueTask<TImplementation> AddValuesAsync<T, TImplementation>(
            this IAsyncEnumerable<T> values,
            TImplementation transientAssociative,
            CancellationToken cancellationToken
        ) where TImplementation : IAddStronglyTyped<T, TImplementation>
        {
            IAsyncEnumerator<T> enumerator = values.GetAsyncEnumerator(cancellationToken);
            try
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    transientAssociative = transientAssociative.Add(enumerator.Current);
                }
            }
            finally
            {
                await enumerator.DisposeAsync().ConfigureAwait(false);
            }
            return transientAssociative;
        }

        // Fields 

        public static ITransientCollection AddValues(
            this IField[] fields,
            ITransientCollection collection
        )
        {
            // What is added is each field's KeyInstance, not the field object.
            for (int i = 0, count = fields.Length; i < count; i++)
            {
                collection = collection.conj(fields[i].KeyInstance);
            }
            return collection;
        }
        public static ITransientCollection AddValues<TValue>(
            this IField[] fields,
            ITransientCollection collection
        )
        {
            for (int i = 0, count = fields.Length; i < count; i++)
            {
                // The cast throws when a KeyInstance is not a TValue, so this overload fails
                // partway through, with earlier keys already added.
                collection = collection.conj((TValue)fields[i].KeyInstance);
            }
            return collection;
        }
        public static ITransientCollection AddValues(
            this IEnumerable<IField> fields,
            ITransientCollection collection
        )
        {
            // Select projects lazily, so each KeyInstance is read only as the conj loop of the
            // delegated overload reaches it.
            return Functions.AddValues(fields.Select(k => k.KeyInstance), collection);
        }
        public static ITransientCollection AddValues<TValue>(
            this IEnumerable<IField> fields,
            ITransientCollection collection
        )
        {
            // The cast runs inside the projection, so a mistyped key surfaces during enumeration,
            // after earlier keys are added.
            return Functions.AddValues(fields.Select(k => (TValue)k.KeyInstance), collection);
        }

        /// <summary>
        /// Select on the async sequence projects each field as it arrives, then hands off to the
        /// async conj loop.
        /// </summary>
        public static ValueTask<ITransientCollection> AddValuesAsync(
            this IAsyncEnumerable<IField> fields,
            ITransientCollection collection,
            CancellationToken cancellationToken
        )
        {
            return Functions.AddValuesAsync(fields.Select(k => k.KeyInstance), collection, cancellationToken);
        }
        /// <summary>
        /// Async form with a per-element cast to TValue inside the projection.
        /// </summary>
        public static ValueTask<ITransientCollection> AddValuesAsync<TValue>(
            this IAsyncEnumerable<IField> fields,
            ITransientCollection collection,
            CancellationToken cancellationToken
        )
        {
            return Functions.AddValuesAsync(fields.Select(k => (TValue)k.KeyInstance), collection, cancellationToken);
        }

        /// <summary>
        /// Typed field interface: KeyInstance is added without a cast.
        /// </summary>
        public static ITransientCollection AddValues<TValue>(
            this IField<TValue>[] fields,
            ITransientCollection collection
        )
        {
            for (int i = 0, count = fields.Length; i < count; i++)
            {
                collection = collection.conj(fields[i].KeyInstance);
            }
            return collection;
        }
        /// <summary>
        /// Projects typed fields to their keys and delegates to an enumerable AddValues overload.
        /// </summary>
        public static ITransientCollection AddValues<TValue>(
            this IEnumerable<IField<TValue>> fields,
            ITransientCollection collection
        )
        {
            return Functions.AddValues(fields.Select(k => k.KeyInstance), collection);
        }

        /// <summary>
        /// Async projection of typed fields to their keys, delegated to the async conj loop.
        /// </summary>
        public static ValueTask<ITransientCollection> AddValuesAsync<TValue>(
            this IAsyncEnumerable<IField<TValue>> fields,
            ITransientCollection collection,
            CancellationToken cancellationToken
        )
        {
            return Functions.AddValuesAsync(fields.Select(k => k.KeyInstance), collection, cancellationToken);
        }

        /// <summary>
        /// Same as the IField&lt;TValue&gt; array overload but for the concrete Field&lt;TValue&gt;
        /// type.
        /// </summary>
        public static ITransientCollection AddValues<TValue>(
             this Field<TValue>[] fields,
             ITransientCollection collection
        )
        {
            for (int i = 0, count = fields.Length; i < count; i++)
            {
                collection = collection.conj(fields[i].KeyInstance);
            }
            return collection;
        }
        /// <summary>
        /// Projects concrete fields to their keys and delegates to an enumerable overload.
        /// </summary>
        public static ITransientCollection AddValues<TValue>(
            this IEnumerable<Field<TValue>> fields,
            ITransientCollection collection
        )
        {
            return Functions.AddValues(fields.Select(k => k.KeyInstance), collection);
        }

        /// <summary>
        /// Async projection of concrete fields to their keys.
        /// </summary>
        public static ValueTask<ITransientCollection> AddValuesAsync<TValue>(
            this IAsyncEnumerable<Field<TValue>> fields,
            ITransientCollection collection,
            CancellationToken cancellationToken
        )
        {
            return Functions.AddValuesAsync(fields.Select(k => k.KeyInstance), collection, cancellationToken);
        }

        // AddValuesToList

        public static ImmutableLinkedList AddValues(
            this object[] values,
            ImmutableLinkedList initialNode
        )
        {
            // Nodes are prepended from the last value to the first, so values[0] ends up at the
            // head and the list reads in array order. Each node records the length of the list
            // from it to the end. Example: an existing 2-node list with values [a, b] gives count
            // 3, so b gets 3, then a gets 4 and becomes the head.
            int count = GetNextLinkedListNodeCount(initialNode);
            for (int i = values.Length - 1; i >= 0; i--)
            {
                initialNode = new ImmutableLinkedList(values[i], initialNode, count);
                count++;
            }
            return initialNode;
        }
        /// <summary>
        /// Same prepend-from-the-end scheme, storing each field's KeyInstance.
        /// </summary>
        public static ImmutableLinkedList AddValues(
            this IField[] values,
            ImmutableLinkedList initialNode
        )
        {
            int count = GetNextLinkedListNodeCount(initialNode);
            for (int i = values.Length - 1; i >= 0; i--)
            {
                initialNode = new ImmutableLinkedList(values[i].KeyInstance, initialNode, count);
                count++;
            }
            return initialNode;
        }
        /// <summary>
        /// Typed-interface version of the prepend-from-the-end builder.
        /// </summary>
        public static ImmutableLinkedList AddValues<TValue>(
            this IField<TValue>[] values,
            ImmutableLinkedList initialNode
        )
        {
            int count = GetNextLinkedListNodeCount(initialNode);
            for (int i = values.Length - 1; i >= 0; i--)
            {
                initialNode = new ImmutableLinkedList(values[i].KeyInstance, initialNode, count);
                count++;
            }
            return initialNode;
        }
        /// <summary>
        /// Concrete Field&lt;TValue&gt; version of the prepend-from-the-end builder.
        /// </summary>
        public static ImmutableLinkedList AddValues<TValue>(
            this Field<TValue>[] values,
            ImmutableLinkedList initialNode
        )
        {
            int count = GetNextLinkedListNodeCount(initialNode);
            for (int i = values.Length - 1; i >= 0; i--)
            {
                initialNode = new ImmutableLinkedList(values[i].KeyInstance, initialNode, count);
                count++;
            }
            return initialNode;
        }
        public static ImmutableLinkedList AddValues(
            this IEnumerable<object> values,
            ImmutableLinkedList initialNode
        )
        {
            int count = GetNextLinkedListNodeCount(initialNode);
            // Reverse buffers the whole sequence so the last element can be prepended first,
            // keeping the original order in the final list; count++ gives each new node one more
            // than the node it points to.
            foreach ((object value, int index) in values.Reverse().Select((value, index) => (value, index)))
            {
                initialNode = new ImmutableLinkedList(value, initialNode, count++);
            }
            return initialNode;
        }
        /// <summary>
        /// The caller must supply elements already in reverse order, because each element is
        /// prepended as it is read and the last element read becomes the head; for example, c, b, a
        /// yields the list a, b, c.
        /// </summary>
        public static ImmutableLinkedList AddValuesWithoutReverse(
            IEnumerable<object> reverseEnumerable,
            ImmutableLinkedList initialNode
        )
        {
            int count = GetNextLinkedListNodeCount(initialNode);
            foreach (object value in reverseEnumerable)
            {
                initialNode = new ImmutableLinkedList(value, initialNode, count++);
            }
            return initialNode;
        }
        /// <summary>
        /// Field version of the no-reverse builder, which stores KeyInstance.
        /// </summary>
        public static ImmutableLinkedList AddValuesWithoutReverse(
            IEnumerable<IField> reverseEnumerable,
            ImmutableLinkedList initialNode
        )
        {
            int count = GetNextLinkedListNodeCount(initialNode);
            foreach (IField field in reverseEnumerable)
            {
                initialNode = new ImmutableLinkedList(field.KeyInstance, initialNode, count++);
            }
            return initialNode;
        }
        /// <summary>
        /// Typed field version of the no-reverse builder.
        /// </summary>
        public static ImmutableLinkedList AddValuesWithoutReverse<T>(
            IEnumerable<IField<T>> reverseEnumerable,
            ImmutableLinkedList initialNode
        )
        {
            int count = GetNextLinkedListNodeCount(initialNode);
            foreach (var field in reverseEnumerable)
            {
                initialNode = new ImmutableLinkedList(field.KeyInstance, initialNode, count++);
            }
            return initialNode;
        }
        /// <summary>
        /// Concrete field version of the no-reverse builder.
        /// </summary>
        public static ImmutableLinkedList AddValuesWithoutReverse<T>(
            IEnumerable<Field<T>> reverseEnumerable,
            ImmutableLinkedList initialNode
        )
        {
            int count = GetNextLinkedListNodeCount(initialNode);
            foreach (Field<T> field in reverseEnumerable)
            {
                initialNode = new ImmutableLinkedList(field.KeyInstance, initialNode, count++);
            }
            return initialNode;
        }

        public static async ValueTask<ImmutableLinkedList> AddValuesAsync(
            this IAsyncEnumerable<object> values,
            ImmutableLinkedList initialNode,
            CancellationToken cancellationToken
        )
        {
            // Counts here come from the projected index rather than an increment: index 0 gets
            // nextCount, which gives the same numbering as the synchronous loop.
            int nextCount = GetNextLinkedListNodeCount(initialNode);
            // Reversing an async sequence must read it to the end before the first element is
            // produced, so no node is built until the source completes.
            IAsyncEnumerator<(object value, int index)> enumerator = values
                .Reverse()
                .Select((value, index) => (value, index))
                .GetAsyncEnumerator(cancellationToken);
            try
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    (object value, int index) = enumerator.Current;
                    initialNode = new ImmutableLinkedList(value, initialNode, index + nextCount);
                }
            }
            finally
            {
                // Disposed in finally so the buffered async source is released on success, error
                // or cancellation.
                await enumerator.DisposeAsync().ConfigureAwait(false);
            }
            return initialNode;
        }
        /// <summary>
        /// Projects fields to their keys and hands off to an AddValues overload for the list, which
        /// handles the reversal.
        /// </summary>
        public static ImmutableLinkedList AddValues(
            this IEnumerable<IField> values,
            ImmutableLinkedList initialNode
        )
        {
            return AddValues(values.Select(k => k.KeyInstance), initialNode);
        }
        /// <summary>
        /// Async field projection passed to the reversing async list builder.
        /// </summary>
        public static ValueTask<ImmutableLinkedList> AddValuesAsync(
            this IAsyncEnumerable<IField> values,
            ImmutableLinkedList initialNode,
            CancellationToken cancellationToken
        )
        {
            return AddValuesAsync(values.Select(k => k.KeyInstance), initialNode, cancellationToken);
        }
        /// <summary>
        /// Typed field keys are projected and handed to an AddValues overload for the list.
        /// </summary>
        public static ImmutableLinkedList AddValues<TValue>(
            this IEnumerable<IField<TValue>> values,
            ImmutableLinkedList initialNode
        )
        {
            return AddValues(values.Select(k => k.KeyInstance), initialNode);
        }
        /// <summary>
        /// Concrete field keys are projected and handed to an AddValues overload for the list.
        /// </summary>
        public static ImmutableLinkedList AddValues<TValue>(
            this IEnumerable<Field<TValue>> values,
            ImmutableLinkedList initialNode
        )
        {
            return AddValues(values.Select(k => k.KeyInstance), initialNode);
        }
        /// <summary>
        /// Async concrete field projection passed to the list builder.
        /// </summary>
        public static ValueTask<ImmutableLinkedList> AddValuesAsync<TValue>(
            this IAsyncEnumerable<Field<TValue>> values,
            ImmutableLinkedList initialNode,
            CancellationToken cancellationToken
        )
        {
            return AddValuesAsync(values.Select(k => k.KeyInstance), initialNode, cancellationToken);
        }
        /// <summary>
        /// The encoder yields the text as a sequence of character chunks, and Aggregate appends
        /// them in order into one StringBuilder.
        /// </summary>
        public static string ConvertObjectToEDNString(object obj)
        {
            return EDNEncoder
                .EncodeSingleObjectAsReferenceType(obj, s_defaultToStringEDNWriterOptions)
                .Aggregate(new System.Text.StringBuilder(), s_addCharacterBufferToStringBuilder)
                .ToString();
        }
        /// <summary>
        /// A null list is treated as empty, so the first new node gets count 1.
        /// </summary>
        private static int GetNextLinkedListNodeCount(ImmutableLinkedList initialNode) => (initialNode?.Count ?? 0) + 1;

        /// <summary>
        /// Held in a static field so every ConvertObjectToEDNString call reuses one delegate
        /// instance.
        /// </summary>
        private static readonly Func<System.Text.StringBuilder, ReadOnlyMemory<char>, System.Text.StringBuilder> s_addCharacterBufferToStringBuilder = AddCharacterBufferToStringBuilder;

        private static System.Text.StringBuilder AddCharacterBufferToStringBuilder(System.Text.StringBuilder stringBuilder, ReadOnlyMemory<char> characterBuffer)
        {
            // When the chunk is backed by an array, its segment is appended directly without
            // copying.
            if (System.Runtime.InteropServices.MemoryMarshal.TryGetArray(characterBuffer, out ArraySegment<char> segment))
            {
                return stringBuilder.Append(segment.Array, segment.Offset, segment.Count);
            }
            // Other memory, such as memory backed by a string or native memory, is copied into a
            // temporary array before appending.
            return stringBuilder.Append(characterBuffer.ToArray());
        }
        /// <summary>
        /// Built once during type initialization: a single writer option whose compiled tagged
        /// encoders map the symbol tostring_unknown to an encoder that writes v.ToString() as an
        /// EDN string, or "&lt;null&gt;" when ToString returns null.
        /// </summary>
        private static readonly IImmutableDictionary s_defaultToStringEDNWriterOptions = ImmutableDictionary.Create
        (
            new AssociativeEntry[]
            {
                EDNFields.CompiledTaggedElementEncoders.CreateEntry
                (
                    EDNEncoder.CompileTaggedElementEncodersBySymbol
                    (
                        new AssociativeEntry[]
                        {
                            new AssociativeEntry
                            (
                                new Symbol("Immutable.Internal", "tostring_unknown"),
                                new Func<IEDNTaggedElementEncoder, object, ValueEnumerable.ValueEnumerable<ReadOnlyMemory<char>>>(
                                    (IEDNTaggedElementEncoder e, object v) => new ValueEnumerable.ValueEnumerable<ReadOnlyMemory<char>>(e.EncodeString(v.ToString() ?? "<null>"))
                                )
                            ),
                        }
                    )
                )
            }
        );
    }
}
