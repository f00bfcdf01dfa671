/*
 * Implements a growable array-backed list of T whose main job is bulk replacement: CopyFrom,
 * AddAllValuesFrom, AddRange and InitializeWithDefaultValues overwrite or append whole blocks with
 * Array.Copy or a span fill instead of per-item Add. Every growth path goes through
 * EnsureCapacity, which asks CalculateNewCapacityToUse for a size and assigns Capacity, replacing
 * the backing array. Count and the backing array length are tracked separately, so slots between
 * Count and Capacity may still hold old data.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.Common.ResultsHandler
{
	/// <summary>
	/// This implementation of a list should be used in situations where 100% of entries will be replaced with new results, and a simple copy
	/// operation (<see cref="Array.Copy(Array, Array, int)"/>) is sufficient.  If there are elements in the destination array that can be overwritten
	/// the ability to directly copy the array and overwrite values is used instead of using .Add()
	/// 
	/// It is not a general purpose list implementation, but more specific to replacing results in the ResultsHandler class
	/// </summary>
	internal sealed class ListWithBulkOperations<T> : IEnumerable<T>
	{
		/// <summary>
		/// Backing buffer; its Length is the Capacity, and only the first _elementsInUse slots are
		/// live.
		/// </summary>
		private T[] _values;

		/// <summary>
		/// Logical Count, always between 0 and _values.Length.
		/// </summary>
		private int _elementsInUse;

		internal const int CapacityMultiplicationThreshold = 2146435071;

		public ListWithBulkOperations()
		{
			_values = Array.Empty<T>();
		}

		public int Capacity
		{
			get
			{
				return _values.Length;
			}
			set
			{
				// Shrinking below Count is rejected, so live elements are never cut off; only
				// those elements are copied into the new array.
				int elementsInUse = _elementsInUse;
				if (value < elementsInUse)
				{
					throw new ArgumentOutOfRangeException("value", "Capacity cannot be less than Count");
				}
				T[] values = _values;
				int length = values.Length;
				if (value == length)
				{
					return;
				}
				if (value > 0)
				{
					T[] values2 = new T[value];
					if (elementsInUse > 0)
					{
						Array.Copy(values, 0, values2, 0, elementsInUse);
					}
					_values = values2;
				}
				else
				{
					_values = Array.Empty<T>();
				}
			}
		}

		public int Count => _elementsInUse;

		public void Clear()
		{
			// Non-primitive slots are zeroed so the buffer keeps no old references or struct data;
			// primitive slots keep their old values.
			if (!typeof(T).IsPrimitive)
			{
				Array.Clear(_values, 0, _values.Length);
			}
			_elementsInUse = 0;
		}

		public T this[int index]
		{
			get
			{
				// Bounds are checked against Count, not Capacity, so spare slots cannot be read or
				// written here.
				if (index < 0 || index >= _elementsInUse)
				{
					throw new IndexOutOfRangeException();
				}
				return _values[index];
			}
			set
			{
				if (index < 0 || index >= _elementsInUse)
				{
					throw new IndexOutOfRangeException();
				}
				_values[index] = value;
			}
		}
	
		internal void InitializeWithDefaultValues(T value, int count)
		{
			EnsureCapacity(count);
			// Skipping the fill when value equals default(T) relies on the slots below the old Count
			// already holding default; slots past the old Count are cleared, since Clear and CopyFrom
			// may leave primitive values there.
			if (!EqualityComparer<T>.Default.Equals(value, default(T)))
			{
				MemoryExtensions.AsSpan(_values, 0, count).Fill(value);
			}
			else if (count > _elementsInUse)
			{
				Array.Clear(_values, _elementsInUse, count - _elementsInUse);
			}
			_elementsInUse = count;
		}

		public void Add(T value)
		{
			int elementsInUse = _elementsInUse;
			int newCount = elementsInUse + 1;
			EnsureCapacity(newCount);
			_values[elementsInUse] = value;
			_elementsInUse = newCount;
		}

		public void AddAllValuesFrom(ListWithBulkOperations<T> other)
		{
			int elementsInUse = _elementsInUse;
			int otherCount = other._elementsInUse;
			int newCount = elementsInUse + otherCount;
			EnsureCapacity(newCount);
			Array.Copy(other._values, 0, _values, elementsInUse, otherCount);
			_elementsInUse = newCount;
		}

		public void ReinstateBackupFrom(ListWithBulkOperations<T> source)
		{
			// Writes the source's elements starting at slot 1, leaving slot 0 and Count unchanged,
			// so this list must already have at least source Count + 1 slots or Array.Copy throws.
			Array.Copy(source._values, 0, _values, 1, source._elementsInUse);
		}

		public void Insert(int index, T value)
		{
			int elementsInUse = _elementsInUse;
			if (index < 0 || index > elementsInUse)
			{
				throw new IndexOutOfRangeException();
			}
			T[] values = _values;
			int length = _values.Length;
			// Grows only when full, then reloads values because EnsureCapacity swaps in a new
			// array; e.g. inserting at 1 into [a,b,c] shifts b,c right, giving [a,x,b,c].
			if (elementsInUse == length)
			{
				EnsureCapacity(elementsInUse + 1);
				values = _values;
			}
			if (index < elementsInUse)
			{
				Array.Copy(values, index, values, index + 1, elementsInUse - index);
			}
			values[index] = value;
			_elementsInUse = elementsInUse + 1;
		}

		public void RemoveAt(int index)
		{
			int elementsInUse = _elementsInUse;
			// The unsigned cast makes a negative index compare as huge, so a single test covers
			// both ends.
			if ((uint)index >= (uint)elementsInUse)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			elementsInUse--;
			T[] values = _values;
			if (index < elementsInUse)
			{
				Array.Copy(values, index + 1, values, index, elementsInUse - index);
			}
			// The vacated last slot is reset to default after the tail shifts left.
			values[elementsInUse] = default(T);
			_elementsInUse = elementsInUse;
		}

		public void RemoveRange(int index, int count)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException("count");
			}
			int elementsInUse = _elementsInUse;
			// For 5 elements, index 1 and count 2, elements 3 and 4 move to slots 1 and 2, slots 3
			// and 4 are cleared, and Count becomes 3.
			if (elementsInUse - index < count)
			{
				throw new ArgumentException("Invalid parameters provided based on current element count");
			}
			if (count > 0)
			{
				elementsInUse -= count;
				T[] values = _values;
				if (index < elementsInUse)
				{
					Array.Copy(values, index + count, values, index, elementsInUse - index);
				}
				Array.Clear(values, elementsInUse, count);
				_elementsInUse = elementsInUse;
			}
		}

		public void CopyTo(int index, T[] array, int arrayIndex, int count)
		{
			// Only checks that index + count fits within Count.
			if (_elementsInUse - index < count)
			{
				throw new ArgumentOutOfRangeException();
			}
			Array.Copy(_values, index, array, arrayIndex, count);
		}

		public void CopyFrom(ListWithBulkOperations<T> other)
		{
			int elementsInUse = other._elementsInUse;
			int elementsInUse2 = _elementsInUse;
			EnsureCapacity(elementsInUse);
			T[] values = _values;
			Array.Copy(other._values, values, elementsInUse);
			_elementsInUse = elementsInUse;
			// When the old Count was larger, leftover non-primitive slots past the new Count are
			// cleared.
			if (elementsInUse2 > elementsInUse && !typeof(T).IsPrimitive)
			{
				Array.Clear(values, elementsInUse, elementsInUse2 - elementsInUse);
			}
		}

		private void EnsureCapacity(int sizeNeeded)
		{
			int length = _values.Length;
			if (length < sizeNeeded)
			{
				Capacity = CalculateNewCapacityToUse(length, sizeNeeded);
			}
		}

		internal static int CalculateNewCapacityToUse(int currentLength, int sizeNeeded)
		{
			// Starts at 4 and otherwise doubles, capped at the constant, but never returns less
			// than sizeNeeded: length 8 needing 9 gives 16, while length 4 needing 20 gives 20.
			int newCapacity = ((currentLength == 0) ? 4 : (currentLength * 2));
			if ((uint)newCapacity > 2146435071u)
			{
				newCapacity = 2146435071;
			}
			if (newCapacity < sizeNeeded)
			{
				return sizeNeeded;
			}
			return newCapacity;
		}

		public IEnumerator<T> GetEnumerator()
		{
			// Array and Count are captured at the start, so later changes to Count are not seen by
			// a running loop.
			T[] values = _values;
			int index = 0;
			int count = _elementsInUse;
			while (index < count)
			{
				yield return values[index];
				index++;
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void AddRange(IEnumerable<T> collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}
			// Arrays take a single block copy; any other sequence is added item by item, growing
			// as needed.
			if (collection is T[] array)
			{
				int elementsInUse = _elementsInUse;
				int addedCount = array.Length;
				int newCount = elementsInUse + addedCount;
				EnsureCapacity(newCount);
				Array.Copy(array, 0, _values, elementsInUse, addedCount);
				_elementsInUse = newCount;
				return;
			}
			using (IEnumerator<T> enumerator = collection.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Add(enumerator.Current);
				}
			}
		}

		/// <summary>
		/// Returns the live array, whose length is Capacity, not Count; writes through it are seen
		/// by the list and any later resize replaces it.
		/// </summary>
		internal T[] UnsafeGetUnderlyingBuffer()
		{
			return _values;
		}

		internal void UnsafeSetCount(int count)
		{
			// Sets Count directly without checks; the caller must keep it within 0 and Capacity so
			// that the indexer and the copy methods stay within the buffer.
			_elementsInUse = count;
		}
	}
}
