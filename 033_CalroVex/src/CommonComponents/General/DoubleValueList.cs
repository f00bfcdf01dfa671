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
    /// A value list that holds doubles.
    /// </summary>
    public class DoubleValueList : ValueListBase, IReadOnlyList<double>
    {
        #region data

        /// <summary>
        /// Used by serialization.
        /// </summary>
        private readonly List<double> _theValues = new List<double>();

        #endregion data

        #region properties

        /// <summary>
        /// Gets the count of doubles in the list.
        /// </summary>
        /// <returns>The count of doubles.</returns>
        public override int Count
        {
            // Count is the number of stored values, not the capacity of the backing list.
            get { return _theValues.Count; }
        }

        /// <summary>
        /// Capacity of the internal List&lt;double&gt; object.
        /// </summary>
        /// <remarks>
        /// This is kind of a low-level thing.  Not all implementations of this class can do this.
        /// Might consider removing it from the base class. However, it is mostly a protected member.
        /// </remarks>
        public override int Capacity
        {
            get { return _theValues.Capacity; }

            // Setting Capacity below Count makes List<T> throw ArgumentOutOfRangeException, so
            // callers may only pre-size upwards or trim to Count.
            set { _theValues.Capacity = value; }
        }

        /// <summary>
        /// Doubles are numeric.
        /// </summary>
        public override bool IsNumeric
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the indexer.
        /// </summary>
        /// <value></value>
        public double this[int index] => _theValues[index];

        #endregion properties

        #region IEnumerable<double> Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>Enumerator.</returns>
        public IEnumerator<double> GetEnumerator()
        {
            return _theValues.GetEnumerator();
        }

        #endregion IEnumerable<double> Members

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
            _theValues.Insert(index, newValue);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, float newValue)
        {
            _theValues.Insert(index, newValue);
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
            // The bool becomes 1 or 0, and the float literal widens to the same double value, so
            // GetBool later reads 1.0 back as true.
            _theValues.Insert(index, newValue ? 1f : 0f);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, DateTime newValue)
        {
            // A DateTime is stored as its tick count. Ticks above 2^53 can lose their lowest
            // digits in a double, so GetDateTime may not give back the exact tick.
            _theValues.Insert(index, newValue.Ticks);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, string newValue)
        {
            // Strings cannot be inserted into a numeric list. SetValueWithChangeDetection(string)
            // parses text instead.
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
            // A ulong above 2^53 is rounded to the nearest representable double.
            _theValues.Insert(index, newValue);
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
            // Reading the current value first makes an out-of-range index throw before anything is
            // written.
            var currentValue = _theValues[index];

            // NaN never equals NaN, and inf - inf gives NaN, so these pairs would count as changed
            // in the delta test below. This block reports them as unchanged and leaves the stored
            // value as it is.
            if ((double.IsNaN(newValue) && double.IsNaN(currentValue)) ||
                (double.IsPositiveInfinity(newValue) && double.IsPositiveInfinity(currentValue)) ||
                (double.IsNegativeInfinity(newValue) && double.IsNegativeInfinity(currentValue)))
            {
                return false;
            }

            // For differing signs of infinity, or one finite and one special value, the delta is
            // NaN or infinity, and both count as a change.
            double delta = Math.Abs(currentValue - newValue);
            // Differences up to 1e-35 count as no change. For example, 1.0 against 1.0 + 1e-40
            // gives delta 0 or 1e-40, so the result is false.
            bool hasChanged = double.IsNaN(delta) || (delta > 1e-35);
            // The new value is stored even when no change is reported, so tiny differences below
            // the threshold still overwrite the old value.
            _theValues[index] = newValue;
            return hasChanged;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        public override void SetValue(int index, double newValue)
        {
            _theValues[index] = newValue;
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, float newValue)
        {
            // The float is widened to double exactly, so the comparison uses the float's real
            // value, e.g. 0.1f becomes 0.100000001490116...
            return this.SetValueWithChangeDetection(index, (double)newValue);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        public override void SetValue(int index, float newValue)
        {
            _theValues[index] = newValue;
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, long newValue)
        {
            return this.SetValueWithChangeDetection(index, (double)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, bool newValue)
        {
            // True maps to 1.0 and false to 0.0, the same encoding that Insert(bool) and GetBool
            // use.
            return this.SetValueWithChangeDetection(index, newValue ? 1.0 : 0.0);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, DateTime newValue)
        {
            // This compares tick counts, so two times only count as equal if their ticks agree
            // after conversion to double.
            return this.SetValueWithChangeDetection(index, (double)newValue.Ticks);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, string newValue)
        {
            double newTryDouble;
            // On failure, including a null string, the element is left as it is and no change is
            // reported. NumberStyles.Any with the invariant culture accepts forms such as
            // "1,000.5", "(3)" and "1e3".
            if (!double.TryParse(newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out newTryDouble))
                return false;
            return SetValueWithChangeDetection(index, newTryDouble);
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
            return this.SetValueWithChangeDetection(index, (double)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, short newValue)
        {
            return this.SetValueWithChangeDetection(index, (double)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, byte newValue)
        {
            return this.SetValueWithChangeDetection(index, (double)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, ushort newValue)
        {
            return this.SetValueWithChangeDetection(index, (double)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, uint newValue)
        {
            return this.SetValueWithChangeDetection(index, (double)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, ulong newValue)
        {
            // A ulong above 2^53 is rounded before the comparison, so nearby large values can
            // compare as unchanged.
            return this.SetValueWithChangeDetection(index, (double)newValue);
        }

        #endregion SetValue

        /// <summary>
        /// This overwrites count values starting at startIndex and never grows the list. startIndex
        /// + count must be at most Count, and newValues must hold at least count items. Each write
        /// goes directly, with no change detection.
        /// </summary>
        public override void SetValues(int startIndex, int count, double[] newValues)
        {
            for (int i = 0; i < count; ++i)
                _theValues[startIndex + i] = newValues[i];
        }

        #region Gets

        /// <summary>
        /// Get the double value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override double GetDouble(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get the float value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override float GetFloat(int index)
        {
            // Narrowing to float rounds to about 7 significant digits. Values beyond float range
            // become infinity.
            return (float)_theValues[index];
        }

        /// <summary>
        /// Get the long int value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override long GetLong(int index)
        {
            // The cast truncates toward zero, e.g. 2.9 gives 2 and -2.9 gives -2.
            return (long)_theValues[index];
        }

        /// <summary>
        /// Get the bool value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override bool GetBool(int index)
        {
            // Any nonzero value, including NaN, reads as true.
            return _theValues[index] != 0.0;
        }

        /// <summary>
        /// Get the date time value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override DateTime GetDateTime(int index)
        {
            // The double is truncated to ticks. DateTime throws ArgumentOutOfRangeException if the
            // ticks fall outside its valid range, e.g. for negative values.
            return new DateTime((long)_theValues[index]);
        }

        /// <summary>
        /// Get the string value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override string GetString(int index)
        {
            throw new InvalidOperationException(
                ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Get the Guid value at the specified index.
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
            // Narrowing to a small integer type is unchecked, so out-of-range values do not throw.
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
            return (ulong)_theValues[index];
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
            var doubles = new double[count];
            // List.CopyTo throws if index + count exceeds Count or if either value is negative.
            _theValues.CopyTo(index, doubles, 0, count);
            return doubles;
        }

        #endregion Gets

        /// <summary>
        /// Make the value zero (e.g., use the additive identity on the value).
        /// </summary>
        /// <param name="index">The index to change.</param>
        public override void MakeValueZero(int index)
        {
            _theValues[index] = 0.0;
        }

        /// <summary>
        /// Copy the values from another list into this one.
        /// This list gets resized to the same count.
        /// </summary>
        /// <param name="o">Other list, best to pass in another ValueListBase derived class, since opposite types
        /// could cause errors.</param>
        public override void CopyFrom(object o)
        {
            // The argument must not be null, and it must be a DoubleValueList. Other value-list
            // types are not converted.
            CheckParameter.ForNull(o, null);
            DoubleValueList other = o as DoubleValueList;
            CheckParameter.ForAsFailure(other, null);
            // Clearing only happens once the cast has succeeded, so a rejected argument leaves
            // this list's contents untouched.
            if (other != null)
            {
                _theValues.Clear();
                // Values are copied, so later edits to either list do not affect the other.
                // Passing this list to itself would clear it before the copy.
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
            DoubleValueList other = o as DoubleValueList;
            CheckParameter.ForAsFailure(other, null);
            if (other != null)
            {
                // The result holds exactly one value per entry in indices, in the same order.
                // Duplicate indices repeat a value, and an empty indices list leaves this list
                // empty.
                _theValues.Clear();
                // An index outside the other list throws partway through, leaving this list
                // holding only the values copied so far.
                foreach(var index in indices)
                    _theValues.Add(other.GetDouble(index));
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
            // Each PointRange is inclusive at both ends. For example, Start 2 and End 4 copies
            // indices 2, 3 and 4, which is three values.
            CheckParameter.ForNull(o, null);
            DoubleValueList other = o as DoubleValueList;
            CheckParameter.ForAsFailure(other, null);
            if (other != null)
            {
                _theValues.Clear();
                foreach (var p in indices)
                {
                    // A range with End below Start adds nothing.
                    for (int i = p.Start; i <= p.End; ++i)
                        _theValues.Add(other.GetDouble(i));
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
            // The id returned here identifies both fields written below, and it is the value this
            // method returns.
            var entityId = writer.GetNextEntityId(entityIdToUse);

            // Will be used by other readers if they cannot read this data. 
            writer.WriteField(entityId, Fields.CountInt32, this.Count, TargetFormatFlags.Name | TargetFormatFlags.Binary);

            // Write the actual data. 
            writer.WriteExternalDataField(entityId, Fields.DoubleValueList,
                Guid.NewGuid().ToString("n"),
                this,
                (v, w) =>
                {
                    // The element count is taken once, before the loop, and each double is written
                    // as 8 bytes in list order.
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
            // The list is cleared before reading, so an exception while reading leaves it partly
            // filled with the values read so far.
            CheckParameter.ForNull(reader, null);
            _theValues.Clear();
            // The stream is expected to hold an Int32 count followed by that many 8-byte doubles.
            // A count of zero or less leaves the list empty.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                // If the stream ends early, ReadDouble throws EndOfStreamException instead of
                // returning false.
                _theValues.Add(reader.ReadDouble());
            }
            return true;
        }
    }
}
