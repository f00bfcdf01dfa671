/*
 * Wraps a Clojure persistent hash set as a generic immutable set, where every change returns a set
 * instead of altering this one. Single-value Add and Remove call cons or disjoin on the persistent
 * set directly. Bulk operations open a transient from m_set, feed values into it, then seal it
 * with persistent() in WrapSetIfNecessary. That method hands back the current instance whenever
 * the result equals the original. The generic TImplementation overloads only cast these results,
 * and Reduce folds over the enumeration with an early stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Immutable2.Internal;
using Streams;

namespace Immutable2
{
	public sealed class ImmutableSet<TKey> : IImmutableSet<TKey>
	{
		/// <summary>
		/// The only state of an instance; set once in the constructor, so instances returned
		/// unchanged by Add or Remove share it.
		/// </summary>
		private readonly clojure.lang.IPersistentSet m_set;
		/// <summary>
		/// One value needs no transient: cons onto the shared empty set gives the result directly.
		/// </summary>
		public static IImmutableSet<TKey> Create(TKey value)
			=> new ImmutableSet<TKey>((clojure.lang.IPersistentSet)clojure.lang.PersistentHashSet.EMPTY.cons(value));

		public static IImmutableSet<TKey> Create(params TKey[] values)
		{
			// The helper's return value is kept in mmap, because a transient operation may return
			// a different object than the one passed in.
			var mmap = (clojure.lang.ITransientCollection)clojure.lang.PersistentHashSet.EMPTY.asTransient();
			mmap = Internal.Functions.AddValues<TKey>(values, mmap);
			return new ImmutableSet<TKey>((clojure.lang.IPersistentSet)mmap.persistent());
		}

		public static IImmutableSet<TKey> Create(IEnumerable<TKey> values)
		{
			var mmap = (clojure.lang.ITransientCollection)clojure.lang.PersistentHashSet.EMPTY.asTransient();
			mmap = Internal.Functions.AddValues<TKey>(values, mmap);
			return new ImmutableSet<TKey>((clojure.lang.IPersistentSet)mmap.persistent());
		}

		/// <summary>
		/// The token is passed only to the helper that consumes the async sequence; persistent() is
		/// reached only after every value has been added.
		/// </summary>
		public static async ValueTask<IImmutableSet<TKey>> CreateAsync(IAsyncEnumerable<TKey> values, CancellationToken cancellationToken)
		{
			var mmap = (clojure.lang.ITransientCollection)clojure.lang.PersistentHashSet.EMPTY.asTransient();
			mmap = await Internal.Functions.AddValuesAsync<TKey>(values, mmap, cancellationToken).ConfigureAwait(false);
			return new ImmutableSet<TKey>((clojure.lang.IPersistentSet)mmap.persistent());
		}

		/// <summary>
		/// One empty instance per TKey, built around the shared empty persistent set.
		/// </summary>
		public static readonly IImmutableSet<TKey> Empty = new ImmutableSet<TKey>(clojure.lang.PersistentHashSet.EMPTY);

		internal ImmutableSet(clojure.lang.IPersistentSet set)
		{
			m_set = set;
		}

		public int Count => m_set.count();

		/// <summary>
		/// Passes the same m_set reference to the non-generic ImmutableSet constructor.
		/// </summary>
		public IImmutableSet GetUnderlyingImmutableSet() => new ImmutableSet(m_set);

		public object GetUnderlyingImmutableCollection() => GetUnderlyingImmutableSet();

		public IImmutableSet<TKey> Add(TKey value)
		{
			var set = (clojure.lang.IPersistentSet)m_set.cons(value);

			// When cons hands back the very same set object, this wrapper is reused instead of
			// allocating an identical one.
			if (ReferenceEquals(m_set, set))
			{
				return this;
			}

			return new ImmutableSet<TKey>(set);
		}

		public IImmutableSet<TKey> Add(IEnumerable<TKey> values)
		{
			var mmap = ((clojure.lang.IEditableCollection)m_set).asTransient();
			mmap = Internal.Functions.AddValues(values, mmap);
			return WrapSetIfNecessary((clojure.lang.ITransientSet)mmap);
		}

		public async ValueTask<IImmutableSet<TKey>> AddAsync(IAsyncEnumerable<TKey> values, CancellationToken cancellationToken)
		{
			var mmap = ((clojure.lang.IEditableCollection)m_set).asTransient();
			mmap = await Internal.Functions.AddValuesAsync(values, mmap, cancellationToken).ConfigureAwait(false);
			return WrapSetIfNecessary((clojure.lang.ITransientSet)mmap);
		}

		public IImmutableSet<TKey> Add(params TKey[] values)
		{
			// Null or empty input skips creating a transient altogether.
			if (values is null || values.Length == 0)
			{
				return this;
			}

			var mmap = ((clojure.lang.IEditableCollection)m_set).asTransient();
			mmap = Internal.Functions.AddValues(values, mmap);
			return WrapSetIfNecessary((clojure.lang.ITransientSet)mmap);
		}

		/// <summary>
		/// These overloads cast through object, so a TImplementation the result cannot be cast to
		/// throws InvalidCastException.
		/// </summary>
		public TImplementation Add<TImplementation>(TKey value) => (TImplementation)(object)Add(value);
		public TImplementation Add<TImplementation>(IEnumerable<TKey> values) => (TImplementation)(object)Add(values);
		public async ValueTask<TImplementation> AddAsync<TImplementation>(IAsyncEnumerable<TKey> values, CancellationToken cancellationToken)
			=> (TImplementation)(object)await AddAsync(values, cancellationToken).ConfigureAwait(false);
		public TImplementation Add<TImplementation>(params TKey[] values) => (TImplementation)(object)Add(values);

		public IImmutableSet<TKey> Remove(TKey key)
		{
			var set = m_set.disjoin(key);

			if (ReferenceEquals(m_set, set))
			{
				return this;
			}

			return new ImmutableSet<TKey>(set);
		}

		public IImmutableSet<TKey> Remove(IEnumerable<TKey> keys)
		{
			// Each disjoin result is reassigned, since a transient may return a new object for the
			// next step.
			var mmap = (clojure.lang.ITransientSet)((clojure.lang.IEditableCollection)m_set).asTransient();
			foreach (var key in keys)
			{
				mmap = mmap.disjoin(key);
			}

			return WrapSetIfNecessary(mmap);
		}

		public async ValueTask<IImmutableSet<TKey>> RemoveAsync(IAsyncEnumerable<TKey> keys, CancellationToken cancellationToken)
		{
			var mmap = (clojure.lang.ITransientSet)((clojure.lang.IEditableCollection)m_set).asTransient();
			// The enumerator is disposed in finally, so it is released even if MoveNextAsync,
			// disjoin or cancellation throws.
			var enumerator = keys.GetAsyncEnumerator(cancellationToken);
			try
			{
				while (await enumerator.MoveNextAsync().ConfigureAwait(false))
				{
					mmap = mmap.disjoin(enumerator.Current);
				}
			}
			finally
			{
				await enumerator.DisposeAsync().ConfigureAwait(false);
			}

			return WrapSetIfNecessary(mmap);
		}

		public IImmutableSet<TKey> Remove(params TKey[] keys)
		{
			var mmap = (clojure.lang.ITransientSet)((clojure.lang.IEditableCollection)m_set).asTransient();
			for (int i = 0, l = keys.Length; i < l; i++)
			{
				mmap = mmap.disjoin(keys[i]);
			}

			return WrapSetIfNecessary(mmap);
		}

		public TImplementation Remove<TImplementation>(TKey key) => (TImplementation)(object)Remove(key);
		public TImplementation Remove<TImplementation>(IEnumerable<TKey> keys) => (TImplementation)(object)Remove(keys);
		public async ValueTask<TImplementation> RemoveAsync<TImplementation>(IAsyncEnumerable<TKey> keys, CancellationToken cancellationToken)
			=> (TImplementation)(object)await RemoveAsync(keys, cancellationToken).ConfigureAwait(false);
		public TImplementation Remove<TImplementation>(params TKey[] keys) => (TImplementation)(object)Remove(keys);

		public override bool Equals(object obj) => Equals(obj as IImmutableSet<TKey>);
		public bool Equals(IImmutableSet<TKey> other)
		{
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			if (other is null)
			{
				return false;
			}

			// Two sets of this type are compared through their underlying sets with equiv.
			if (other is ImmutableSet<TKey> ims)
			{
				return m_set.equiv(ims.m_set);
			}

			// Other implementations need equal counts plus every element found in other; for
			// example {1,2} against {1,3} passes the count check and fails on 2.
			var cnt = m_set.count();
			if (other.Count != cnt)
			{
				return false;
			}

			foreach (var item in (IEnumerable)m_set)
			{
				// Requires other to implement ILookup<TKey>, otherwise the cast throws
				// InvalidCastException.
				if (!((ILookup<TKey>)other).ContainsKey((TKey)item))
				{
					return false;
				}
			}
			return true;
		}
		public override int GetHashCode()
			=> m_set.GetHashCode();

		/// <summary>
		/// The underlying set enumerates as object, so each element is cast to TKey.
		/// </summary>
		public IEnumerator<TKey> GetEnumerator()
			=> ((IEnumerable)m_set).Cast<TKey>().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator()
			=> GetEnumerator();

		public bool ContainsKey(TKey key)
			=> m_set.contains(key);
		/// <summary>
		/// The field's KeyInstance is cast to TKey; a key of another type throws
		/// InvalidCastException rather than returning false.
		/// </summary>
		public bool ContainsKey(IField field)
			=> ContainsKey((TKey)field.KeyInstance);
		public bool ContainsKey<TValue>(IField<TValue> field)
			=> ContainsKey((TKey)field.KeyInstance);
		public bool ContainsKey<TValue>(Field<TValue> field)
			=> ContainsKey((TKey)field.KeyInstance);

		/// <summary>
		/// The persistent m_set stays as it is; changes go only into the new transient wrapped by
		/// TransientSet.
		/// </summary>
		public ITransientSet<TKey> CreateTransientCollection()
			=> new TransientSet<TKey>((clojure.lang.ITransientSet)((clojure.lang.IEditableCollection)m_set).asTransient());

		ITransientCollection IEditableCollection.CreateTransientCollection()
			=> CreateTransientCollection();

		public override string ToString() => Internal.Functions.ConvertObjectToEDNString(this);

		/// <summary>
		/// Seals the transient and compares by value: removing keys that are absent or adding
		/// values already present yields an equal set, so callers get this instance back.
		/// </summary>
		private IImmutableSet<TKey> WrapSetIfNecessary(clojure.lang.ITransientSet set)
		{
			var s2 = (clojure.lang.IPersistentSet)set.persistent();
			if (m_set.Equals(s2))
			{
				return this;
			}

			return new ImmutableSet<TKey>(s2);
		}

		/// <summary>
		/// Folds in enumeration order; the first call that returns shouldStop ends the loop, and
		/// its newValue is still kept. An empty set returns (false, initialValue).
		/// </summary>
		public (bool stopped, TResult value) Reduce<TResult>(TResult initialValue, Func<TResult, TKey, (bool shouldStop, TResult newValue)> transform)
		{
			var accumulator = initialValue;
			var stopped = false;
			foreach (var value in this)
			{
				var tmp = transform(accumulator, value);
				stopped = tmp.shouldStop;
				accumulator = tmp.newValue;
				if (stopped)
				{
					break;
				}
			}

			return (stopped, accumulator);
		}

		/// <summary>
		/// The token goes only to transformAsync; the loop itself never checks it, so cancellation
		/// depends on the callback.
		/// </summary>
		public async ValueTask<(bool stopped, TResult value)> ReduceAsync<TResult>(
			TResult initialValue,
			Func<TResult, TKey, CancellationToken, ValueTask<(bool shouldStop, TResult newValue)>> transformAsync,
			CancellationToken cancellationToken
		)
		{
			var acc = initialValue;
			var stopped = false;
			foreach (var value in this)
			{
				var tuple = await transformAsync(acc, value, cancellationToken).ConfigureAwait(false);
				stopped = tuple.shouldStop;
				acc = tuple.newValue;
				if (stopped)
				{
					break;
				}
			}

			return (stopped, acc);
		}
	}
}
