using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CalroVex.CommonComponents.General.Properties;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// A value list that holds longs.
    /// </summary>
    public class LongValueList : ValueListBase, IReadOnlyList<long>
    {
        #region data

        /// <summary>
        /// Used by serialization.
        /// </summary>
        private readonly List<long> _theValues = new List<long>();

        #endregion data

        #region properties

        /// <summary>
        /// Gets the count of longs in the list.
        /// </summary>
        /// <returns>The count of longs.</returns>
        public override int Count
        {
            // Count is the number of stored values, not the capacity of the backing list.
            get { return _theValues.Count; }
        }

        /// <summary>
        /// Capacity of the internal List&lt;long&gt; object.
        /// </summary>
        /// <remarks>
        /// This is kind of a low-level thing.  Not all implementations of this class can do this.
        /// Might consider removing it from the base class. However, it is mostly a protected member.
        /// </remarks>
        public override int Capacity
        {
            get { return _theValues.Capacity; }

            // Setting Capacity below Count makes List<T> throw ArgumentOutOfRangeException.
            set { _theValues.Capacity = value; }
        }

        /// <summary>
        /// Longs are numeric.
        /// </summary>
        public override bool IsNumeric
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the indexer.
        /// </summary>
        /// <value></value>
        public long this[int index] => _theValues[index];

        #endregion properties

        #region IEnumerable<long> Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>Enumerator.</returns>
        public IEnumerator<long> GetEnumerator()
        {
            return _theValues.GetEnumerator();
        }

        #endregion IEnumerable<long> Members

        #region IEnumerable Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>Enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IEnumerable Members

        #region IEditableValueList Members

        /// <summary>
        /// Clear the list.
        /// </summary>
        public override void Clear()
        {
            _theValues.Clear();
        }

        /// <summary>
        /// Remove the value at the index.
        /// </summary>
        /// <param name="index">The index to remove.</param>
        public override void RemoveAt(int index)
        {
            _theValues.RemoveAt(index);
        }

        /// <summary>
        /// Remove the values in the range.
        /// </summary>
        /// <param name="index">The start index.</param>
        /// <param name="numberToRemove">The number to remove.</param>
        public override void RemoveRange(int index, int numberToRemove)
        {
            _theValues.RemoveRange(index, numberToRemove);
        }

        #region Insert

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, double newValue)
        {
            // The cast truncates toward zero, e.g. 2.9 is stored as 2 and -2.9 as -2.
            _theValues.Insert(index, (long)newValue);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, float newValue)
        {
            _theValues.Insert(index, (long)newValue);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, long newValue)
        {
            _theValues.Insert(index, newValue);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, bool newValue)
        {
            // True is stored as 1 and false as 0, matching GetBool.
            _theValues.Insert(index, newValue ? 1L : 0L);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, DateTime newValue)
        {
            // Ticks are stored exactly, so GetDateTime returns the same DateTime value, although
            // the Kind is not kept.
            _theValues.Insert(index, newValue.Ticks);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, string newValue)
        {
            // Strings cannot be inserted directly. SetValueWithChangeDetection(string) parses text
            // instead.
            throw new InvalidOperationException(
                ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, Guid newValue)
        {
            throw new InvalidOperationException(
                ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, int newValue)
        {
            _theValues.Insert(index, newValue);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, short newValue)
        {
            _theValues.Insert(index, newValue);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, byte newValue)
        {
            _theValues.Insert(index, newValue);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, ushort newValue)
        {
            _theValues.Insert(index, newValue);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, uint newValue)
        {
            _theValues.Insert(index, newValue);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, ulong newValue)
        {
            // The unchecked cast wraps values above long.MaxValue to negative numbers, e.g.
            // ulong.MaxValue becomes -1.
            _theValues.Insert(index, (long)newValue);
        }

        #endregion Insert

        #region SetValue

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, double newValue)
        {
            // Truncation happens before the comparison, so 3.2 against a stored 3 reports no
            // change.
            return this.SetValueWithChangeDetection(index, (long)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, float newValue)
        {
            return this.SetValueWithChangeDetection(index, (long)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, long newValue)
        {
            // Integers compare exactly, so no tolerance or NaN handling is needed here.
            var hasChanged = _theValues[index] != newValue;
            // The value is written even when it is unchanged, which has no effect for equal longs.
            _theValues[index] = newValue;
            return hasChanged;
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, bool newValue)
        {
            return this.SetValueWithChangeDetection(index, newValue ? 1L : 0L);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, DateTime newValue)
        {
            // Ticks compare exactly, so two different times always count as changed.
            return this.SetValueWithChangeDetection(index, newValue.Ticks);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, string newValue)
        {
            Int64 newTryInt64;
            // On failure, including a null string, text with a fraction such as "1.5", or
            // overflow, the element is left as it is and no change is reported.
            if (!Int64.TryParse(newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out newTryInt64))
                return false;
            return SetValueWithChangeDetection(index, newTryInt64);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, Guid newValue)
        {
            // Guids have no numeric mapping in this list, so this overload always throws.
            throw new InvalidOperationException(
                ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, int newValue)
        {
            return this.SetValueWithChangeDetection(index, (long)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, short newValue)
        {
            return this.SetValueWithChangeDetection(index, (long)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, byte newValue)
        {
            return this.SetValueWithChangeDetection(index, (long)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, ushort newValue)
        {
            return this.SetValueWithChangeDetection(index, (long)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, uint newValue)
        {
            return this.SetValueWithChangeDetection(index, (long)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, ulong newValue)
        {
            // The unchecked cast wraps large ulongs to negative values before the comparison.
            return this.SetValueWithChangeDetection(index, (long)newValue);
        }

        #endregion SetValue

        /// <summary>
        /// This overwrites count values starting at startIndex and never grows the list. startIndex
        /// + count must be at most Count.
        /// </summary>
        public override void SetValues(int startIndex, int count, double[] newValues)
        {
            // NaN has no integer value, so it is written explicitly as 0. Other doubles are
            // truncated toward zero.
            for (int i = 0; i < count; ++i)
                if (double.IsNaN(newValues[i]))
                    _theValues[startIndex + i] = 0;
                else 
                    _theValues[startIndex + i] = (long)newValues[i];
        }

        #region Gets

        /// <summary>
        /// Get the double value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override double GetDouble(int index)
        {
            // Longs above 2^53 in magnitude are rounded when widened to double.
            return _theValues[index];
        }

        /// <summary>
        /// Gets the doubles.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        public override double[] GetDoubles(int index, int count)
        {
            // The result is a new array, so callers may modify it without affecting the list.
            double[] getDoubles = new double[count];
            for (int i = 0; i < count; ++i)
            {
                getDoubles[i] = _theValues[index + i];
            }

            return getDoubles;
        }

        /// <summary>
        /// Get the float value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override float GetFloat(int index)
        {
            // The implicit conversion rounds longs above 2^24 to the nearest float.
            return _theValues[index];
        }

        /// <summary>
        /// Get the long int value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override long GetLong(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get the bool value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override bool GetBool(int index)
        {
            return _theValues[index] != 0L;
        }

        /// <summary>
        /// Get the date time value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override DateTime GetDateTime(int index)
        {
            // DateTime throws ArgumentOutOfRangeException if the value is outside the valid tick
            // range, e.g. negative.
            return new DateTime(_theValues[index]);
        }

        /// <summary>
        /// Get the string value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override string GetString(int index)
        {
            // Unlike the double and float lists, this one returns text, formatted with the current
            // culture.
            return _theValues[index].ToString();
        }

        /// <summary>
        /// Get the GUID value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override Guid GetGuid(int index)
        {
            throw new InvalidOperationException(
                ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Get the int value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override int GetInt(int index)
        {
            // Narrowing is unchecked, so high bits are dropped, e.g. 4294967297 gives 1.
            return (int)_theValues[index];
        }

        /// <summary>
        /// Get the short value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override short GetShort(int index)
        {
            return (short)_theValues[index];
        }

        /// <summary>
        /// Get the byte value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override byte GetByte(int index)
        {
            return (byte)_theValues[index];
        }

        /// <summary>
        /// Get the ushort value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override ushort GetUShort(int index)
        {
            return (ushort)_theValues[index];
        }

        /// <summary>
        /// Get the uint value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override uint GetUInt(int index)
        {
            return (uint)_theValues[index];
        }

        /// <summary>
        /// Get the ulong value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override ulong GetULong(int index)
        {
            // Negative values wrap to large ulongs, e.g. -1 becomes ulong.MaxValue.
            return (ulong)_theValues[index];
        }

        #endregion Gets

        /// <summary>
        /// Make the value zero (e.g., use the additive identity on the value).
        /// </summary>
        /// <param name="index">The index to change.</param>
        public override void MakeValueZero(int index)
        {
            _theValues[index] = 0;
        }

        /// <summary>
        /// Copy the values from another list into this one.
        /// This list gets resized to the same count.
        /// </summary>
        /// <param name="o">Other list, best to pass in another ValueListBase derived class, since opposite types
        /// could cause errors.</param>
        public override void CopyFrom(object o)
        {
            // The argument must not be null, and it must be a LongValueList. Other value-list
            // types are not converted.
            CheckParameter.ForNull(o, null);
            LongValueList other = o as LongValueList;
            CheckParameter.ForAsFailure(other, null);
            // Clearing only happens once the cast has succeeded, so a rejected argument leaves
            // this list untouched.
            if (other != null)
            {
                _theValues.Clear();
                // Values are copied, so later edits to either list do not affect the other.
                _theValues.AddRange(other._theValues);
            }
        }

        /// <summary>
        /// Copy the values from another list into this one.
        /// This list gets resized to the same count.
        /// </summary>
        /// <param name="o">Other list, best to pass in another ValueListBase derived class, since opposite types
        /// could cause errors.</param>
        /// <param name="indices">The indices.</param>
        public override void CopyFrom(object o, List<int> indices)
        {
            CheckParameter.ForNull(o, null);
            LongValueList other = o as LongValueList;
            CheckParameter.ForAsFailure(other, null);
            if (other != null)
            {
                // The result holds one value per entry in indices, in order. Duplicates repeat a
                // value, and an empty indices list leaves this list empty.
                _theValues.Clear();
                foreach (var index in indices)
                    _theValues.Add(other.GetLong(index));
            }
        }

        /// <summary>
        /// Copy the values from another list into this one.
        /// This list gets resized to the same count.
        /// </summary>
        /// <param name="o">Other list, best to pass in another ValueListBase derived class, since opposite types
        /// could cause errors.</param>
        /// <param name="indices">The indices.</param>
        public override void CopyFrom(object o, List<PointRange> indices)
        {
            // Each PointRange is inclusive at both ends. For example, Start 5 and End 7 copies
            // three values.
            CheckParameter.ForNull(o, null);
            LongValueList other = o as LongValueList;
            CheckParameter.ForAsFailure(other, null);
            if (other != null)
            {
                _theValues.Clear();
                foreach (var p in indices)
                {
                    // A range with End below Start adds nothing. An out-of-range index throws
                    // after earlier values were already added.
                    for (int i = p.Start; i <= p.End; ++i)
                        _theValues.Add(other.GetLong(i));
                }
            }
        }

        #endregion IEditableValueList Members

        /// <summary>
        ///     Serialize the instance
        /// </summary>
        /// <param name="writer">Stream to write the instance contents to</param>
        /// <param name="context">context of this call</param>
        /// <param name="entityIdToUse"></param>
        /// <param name="elementKeyword"></param>
        /// <returns>The entity id used</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The id returned here identifies both fields written below.
            var entityId = writer.GetNextEntityId(entityIdToUse);

            // Will be used by other readers if they cannot read this data. 
            writer.WriteField(entityId, Fields.CountInt32, this.Count, TargetFormatFlags.Name | TargetFormatFlags.Binary);

            // Write the actual data. 
            writer.WriteExternalDataField(entityId, Fields.Int64ValueList,
                Guid.NewGuid().ToString("n"),
                this,
                (v, w) =>
                {
                    // The element count is taken once, and each long is written as 8 bytes in list
                    // order.
                    for (int i = 0, j = v.Count; i < j; i++)
                    {
                        w.Write(_theValues[i]);
                    }
                }, TargetFormatFlags.Name | TargetFormatFlags.Binary);

            return entityId;
        }

        /// <summary>
        /// Reconstitutes an object from the current position in the specified binary reader. Return
        /// true on success, false on failure. If false is returned, all bets are off with respect
        /// to the validity of the reader's correctness and future reading of objects in this file.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log"></param>
        /// <param name="o">The context object (reserved for future extension purposes).</param>
        /// <returns>True or false, depending on the success of the operation.</returns>
        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, null);
            // The list is cleared first, so an exception while reading leaves it partly filled.
            _theValues.Clear();
            // The stream is expected to hold an Int32 count followed by that many 8-byte longs. A
            // count of zero or less leaves the list empty.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                // If the stream ends early, ReadInt64 throws EndOfStreamException instead of
                // returning false.
                _theValues.Add(reader.ReadInt64());
            }
            return true;
        }
    }
}
