/*
 * Field<TValue> is a typed key handle: it wraps an arbitrary key object and ties it to a value
 * type, so reads through ILookupValue and the building of AssociativeEntry values are typed
 * without callers repeating the key. Every read passes the stored key to the lookup. The TOther
 * overloads let a caller read or convert the value under a different type. The CreateEntry methods
 * either build an entry for the key or return Constants.IgnoredAssociativeEntry when a presence
 * check or predicate fails. Equality compares only the key, among fields with the same TValue.
 */
using System;

namespace Immutable2
{
	public readonly struct Field<TValue> : IField<TValue>
	{
		/// <summary>
		/// The key is the only state and may be null; Equals, GetHashCode and ToString all handle a
		/// null key.
		/// </summary>
		readonly object m_key;

		public Field(object keyInstance)
		{
			m_key = keyInstance;
		}

		public object KeyInstance
		{
			get
			{
				return m_key;
			}
		}

		public T GetKeyInstanceAs<T>()
		{
			// This is a direct cast, so a key of the wrong type throws InvalidCastException, and a
			// boxed value type must be unboxed to its exact type.
			return (T)m_key;
		}

		public Type ValueType
		{
			get
			{
				return typeof(TValue);
			}
		}

		public TValue Get(ILookupValue lookup)
		{
			return lookup.Get<TValue>(m_key);
		}

		public TOther Get<TOther>(ILookupValue lookup)
		{
			return lookup.Get<TOther>(m_key);
		}

		public TValue Get(ILookupValue lookup, TValue defaultValue)
		{
			return lookup.Get(m_key, defaultValue);
		}

		public TOther Get<TOther>(ILookupValue lookup, TOther defaultValue)
		{
			return lookup.Get(m_key, defaultValue);
		}

		public bool TryGet(ILookupValue lookup, out TValue value)
		{
			return lookup.TryGet(m_key, out value);
		}

		public bool TryGet<TOther>(ILookupValue lookup, out TOther value)
		{
			return lookup.TryGet(m_key, out value);
		}

		public AssociativeEntry CreateEntry(TValue value)
		{
			return new AssociativeEntry(m_key, value);
		}

		public AssociativeEntry CreateEntryFrom(ILookupValue lookup)
		{
			return new AssociativeEntry(m_key, lookup.Get<TValue>(m_key));
		}

		public AssociativeEntry CreateEntryFrom<TOther>(ILookupValue lookup, Func<TOther, TValue> transformValue)
		{
			return new AssociativeEntry(m_key, transformValue(lookup.Get<TOther>(m_key)));
		}

		public AssociativeEntry CreateEntryFrom(ILookupValue lookup, Func<TValue, TValue> transformValue)
		{
			// This forwards to the generic overload with TOther set to TValue, so the value is
			// read and transformed as TValue.
			return CreateEntryFrom<TValue>(lookup, transformValue);
		}

		public AssociativeEntry CreateEntryFromWhenFound<TOther>(ILookupValue lookup, Func<TOther, TValue> transformValue)
		{
			// The transform runs only when TryGet finds the key, and it receives the value read as
			// TOther.
			return lookup.TryGet(m_key, out TOther value) ?
				new AssociativeEntry(m_key, transformValue(value)) :
				Constants.IgnoredAssociativeEntry;
		}

		public AssociativeEntry CreateEntryFromWhenFound(ILookupValue lookup, Func<TValue, TValue> transformValue)
		{
			return CreateEntryFromWhenFound<TValue>(lookup, transformValue);
		}

		public AssociativeEntry CreateEntryFromWhenFound(ILookupValue lookup)
		{
			// Reading as object avoids any conversion to TValue, so the found value is stored as
			// it is.
			return lookup.TryGet(m_key, out object value) ?
				new AssociativeEntry(m_key, value) :
				Constants.IgnoredAssociativeEntry;
		}

		public AssociativeEntry CreateEntryWhen(TValue value, Func<TValue, bool> checkIfShouldCreateEntry)
		{
			return checkIfShouldCreateEntry(value) ?
				new AssociativeEntry(m_key, value) :
				Constants.IgnoredAssociativeEntry;
		}

		public AssociativeEntry CreateEntryWhenNotFound(ILookup sourceToCheck, TValue value)
		{
			return sourceToCheck.ContainsKey(m_key) ?
				Constants.IgnoredAssociativeEntry :
				new AssociativeEntry(m_key, value);
		}

		public AssociativeEntry CreateEntryWhenNotFound(ILookup sourceToCheck, Func<TValue> valueFactory)
		{
			// valueFactory is called only when the key is absent from sourceToCheck, so the value
			// is never built when the entry would be ignored.
			return sourceToCheck.ContainsKey(m_key) ?
				Constants.IgnoredAssociativeEntry :
				new AssociativeEntry(m_key, valueFactory());
		}

		public AssociativeEntry CreateEntryFromWhenNotFound(ILookupValue lookup, ILookup sourceToCheck)
		{
			// The value is read from lookup, but presence is checked against sourceToCheck, which
			// can be a different collection.
			return sourceToCheck.ContainsKey(m_key) ?
				Constants.IgnoredAssociativeEntry :
				new AssociativeEntry(m_key, lookup.Get<TValue>(m_key));
		}

		public AssociativeEntry CreateEntryWhen<TOther>(TOther value, Func<TOther, bool> checkIfShouldCreateEntry, Func<TOther, TValue> transformValue)
		{
			return checkIfShouldCreateEntry(value) ?
				new AssociativeEntry(m_key, transformValue(value)) :
				Constants.IgnoredAssociativeEntry;
		}

		public AssociativeEntry CreateEntryFromWhen(ILookupValue lookup, Func<TValue, bool> checkIfShouldCreateEntry)
		{
			// The && short-circuits, so the predicate is never called for a missing key.
			return lookup.TryGet(m_key, out TValue value) && checkIfShouldCreateEntry(value) ?
				new AssociativeEntry(m_key, value) :
				Constants.IgnoredAssociativeEntry;
		}

		public AssociativeEntry CreateEntryFromWhen<TOther>(ILookupValue lookup, Func<TOther, bool> checkIfShouldCreateEntry, Func<TOther, TValue> transformValue)
		{
			return lookup.TryGet(m_key, out TOther value) && checkIfShouldCreateEntry(value) ?
				new AssociativeEntry(m_key, transformValue(value)) :
				Constants.IgnoredAssociativeEntry;
		}

		public AssociativeEntry CreateEntryFromWhen(ILookupValue lookup, Func<TValue, bool> checkIfShouldCreateEntry, Func<TValue, TValue> transformValue)
		{
			return CreateEntryFromWhen<TValue>(lookup, checkIfShouldCreateEntry, transformValue);
		}

		public AssociativeEntry CreateEntryFromOrDefault(ILookupValue lookup, TValue defaultValue)
		{
			return new AssociativeEntry(m_key, lookup.Get<TValue>(m_key, defaultValue));
		}

		public override bool Equals(object obj)
		{
			// Only fields with the same TValue can match, and the static object.Equals makes two
			// null keys equal.
			return obj is Field<TValue> field &&
				Equals(field.m_key, m_key);
		}

		public override int GetHashCode()
		{
			// Equal fields share TValue and have equal keys, so they always get the same hash,
			// which keeps this consistent with Equals.
			return typeof(TValue).GetHashCode() |
				(m_key?.GetHashCode() ?? 0);
		}

		public override string ToString()
		{
			// A Field<int> keyed by "age" prints as <System.Int32 age>, and a null key prints as
			// <System.Int32 null>.
			return "<" + typeof(TValue).FullName + " " + (m_key?.ToString() ?? "null") + ">";
		}
	}
}
