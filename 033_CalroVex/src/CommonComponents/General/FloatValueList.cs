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
    /// A value list that holds floats.
    /// </summary>
    public class FloatValueList : ValueListBase, IReadOnlyList<float>
    {
        #region data

        /// <summary>
        /// Used by serialization.
        /// </summary>
        private readonly List<float> _theValues = new List<float>();

        #endregion data

        #region properties

        /// <summary>
        /// Gets the count of floats in the list.
        /// </summary>
        /// <returns>The count of floats.</returns>
        public override int Count
        {
            // Count is the number of stored values, not the capacity of the backing list.
            get { return _theValues.Count; }
        }

        /// <summary>
        /// Capacity of the internal List&lt;float&gt; object.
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
        /// Floats are numeric.
        /// </summary>
        public override bool IsNumeric
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the indexer.
        /// </summary>
        /// <value></value>
        public float this[int index] => _theValues[index];

        #endregion properties

        #region IEnumerable<float> Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>Enumerator.</returns>
        public IEnumerator<float> GetEnumerator()
        {
            return _theValues.GetEnumerator();
        }

        #endregion IEnumerable<float> Members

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
            // Narrowing to float rounds to about 7 significant digits. Doubles beyond float range
            // become infinity.
            _theValues.Insert(index, (float)newValue);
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
            // Longs with more than 24 significant bits are rounded, e.g. 16777217 is stored as
            // 16777216.
            _theValues.Insert(index, newValue);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, bool newValue)
        {
            // True is stored as 1 and false as 0, matching GetBool and the bool change-detection
            // overload.
            _theValues.Insert(index, newValue ? 1f : 0f);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, DateTime newValue)
        {
            // Tick counts are far above 2^24, so storing them in a float keeps only about 7
            // significant digits and GetDateTime returns a rounded time.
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
            // An int above 2^24 in magnitude is rounded to the nearest float.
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
            // A uint above 2^24 is rounded to the nearest float.
            _theValues.Insert(index, newValue);
        }

        /// <summary>
        /// Insert the new value at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, ulong newValue)
        {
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
            // Rounding happens before the comparison, so doubles that round to the stored float
            // report no change.
            return this.SetValueWithChangeDetection(index, (float)newValue);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        public override void SetValue(int index, double newValue)
        {
            // The stored float is the nearest float to the double, not the double itself.
            _theValues[index] = (float)newValue;
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, float newValue)
        {
            // Reading the current value first makes an out-of-range index throw before anything is
            // written.
            var currentValue = _theValues[index];

            // NaN never equals NaN, and inf - inf gives NaN, so these pairs would count as changed
            // in the delta test. They are reported as unchanged and left as they are.
            if ((float.IsNaN(newValue) && float.IsNaN(currentValue)) ||
                (float.IsPositiveInfinity(newValue) && float.IsPositiveInfinity(currentValue)) ||
                (float.IsNegativeInfinity(newValue) && float.IsNegativeInfinity(currentValue)))
            {
                return false;
            }

            // The subtraction is done in float. A NaN result, from one NaN operand or opposite
            // infinities, counts as a change.
            float delta = Math.Abs(currentValue - newValue);
            // The 1e-35f threshold is below float's smallest normal value of about 1.18e-38 only
            // in the sense that it is larger. Any two distinct normal floats near 1 differ by
            // about 1.2e-7, so they always count as changed. Only differences in tiny subnormal or
            // near-zero values can fall under it.
            bool hasChanged = float.IsNaN(delta) || (delta > 1e-35f);
            // The new value is stored even when no change is reported.
            _theValues[index] = newValue;

            return hasChanged;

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
            // Converting long to float rounds large values, e.g. 16777217 becomes 16777216, so
            // nearby longs can compare as unchanged.
            return this.SetValueWithChangeDetection(index, (float)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, bool newValue)
        {
            return this.SetValueWithChangeDetection(index, newValue ? 1f : 0f);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, DateTime newValue)
        {
            // Tick counts lose their low digits in a float, so times within roughly a few minutes
            // of each other can compare as unchanged.
            return this.SetValueWithChangeDetection(index, (float)newValue.Ticks);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, string newValue)
        {
            float newTry;
            // On failure, including a null string, the element is left as it is and no change is
            // reported.
            if (!float.TryParse(newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out newTry))
                return false;
            return SetValueWithChangeDetection(index, newTry);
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
            return this.SetValueWithChangeDetection(index, (float)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, short newValue)
        {
            return this.SetValueWithChangeDetection(index, (float)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, byte newValue)
        {
            return this.SetValueWithChangeDetection(index, (float)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, ushort newValue)
        {
            return this.SetValueWithChangeDetection(index, (float)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, uint newValue)
        {
            return this.SetValueWithChangeDetection(index, (float)newValue);
        }

        /// <summary>
        /// Set the value at the index, but only if it has changed.
        /// </summary>
        /// <param name="index">The index to change.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns><c>true</c> if a change has occurred, otherwise <c>false</c>.</returns>
        public override bool SetValueWithChangeDetection(int index, ulong newValue)
        {
            return this.SetValueWithChangeDetection(index, (float)newValue);
        }

        #endregion SetValue

        /// <summary>
        /// This overwrites count values starting at startIndex and never grows the list. startIndex
        /// + count must be at most Count. Each double is narrowed to float.
        /// </summary>
        public override void SetValues(int startIndex, int count, double[] newValues)
        {
            for (int i = 0; i < count; ++i)
                _theValues[startIndex + i] = (float)newValues[i];
        }

        #region Gets

        /// <summary>
        /// Get the double value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override double GetDouble(int index)
        {
            // Widening to double is exact, so 0.1f reads back as 0.100000001490116, not 0.1.
            return _theValues[index];
        }

        /// <summary>
        /// Get the doubles at the index.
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
                // An index + i past Count throws ArgumentOutOfRangeException partway through.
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
            return (float)_theValues[index];
        }

        /// <summary>
        /// Get the long int value at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override long GetLong(int index)
        {
            // The cast truncates toward zero.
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
            // The float is truncated to ticks. DateTime throws if the result falls outside its
            // valid range.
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

        #endregion Gets

        /// <summary>
        /// Make the value zero (e.g., use the additive identity on the value).
        /// </summary>
        /// <param name="index">The index to change.</param>
        public override void MakeValueZero(int index)
        {
            _theValues[index] = 0.0f;
        }

        /// <summary>
        /// Copy the values from another list into this one.
        /// This list gets resized to the same count.
        /// </summary>
        /// <param name="o">Other list, best to pass in another ValueListBase derived class, since opposite types
        /// could cause errors.</param>
        public override void CopyFrom(object o)
        {
            // The argument must not be null, and it must be a FloatValueList. Other value-list
            // types are not converted.
            CheckParameter.ForNull(o, null);
            FloatValueList other = o as FloatValueList;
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
            FloatValueList other = o as FloatValueList;
            CheckParameter.ForAsFailure(other, null);
            if (other != null)
            {
                // The result holds one value per entry in indices, in order. Duplicates repeat a
                // value, and an empty indices list leaves this list empty.
                _theValues.Clear();
                foreach(var index in indices)
                    _theValues.Add(other.GetFloat(index));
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
            // Each PointRange is inclusive at both ends. For example, Start 0 and End 0 copies the
            // single value at index 0.
            CheckParameter.ForNull(o, null);
            FloatValueList other = o as FloatValueList;
            CheckParameter.ForAsFailure(other, null);
            if (other != null)
            {
                _theValues.Clear();
                foreach (var p in indices)
                {
                    // A range with End below Start adds nothing. An index outside the other list
                    // throws after earlier values were already added.
                    for (int i = p.Start; i <= p.End; ++i)
                        _theValues.Add(other.GetFloat(i));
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
            writer.WriteExternalDataField(entityId, Fields.SingleValueList,
                Guid.NewGuid().ToString("n"),
                this,
                (v, w) =>
                {
                    // The element count is taken once, and each float is written as 4 bytes in
                    // list order.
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
            // The list is cleared first, so any false return or exception leaves it empty or
            // partly filled.
            _theValues.Clear();
            // read floats in chunks
            int count = reader.ReadInt32();
            // A negative count cannot be valid, so reading stops here without allocating anything.
            if (count < 0)
            {
                return false;
            }
            Stream baseStream = reader.BaseStream;
            // The size check is only possible on seekable streams. Non-seekable streams skip it
            // and rely on ReadSingle throwing at end of stream.
            if (baseStream != null && baseStream.CanSeek)
            {
                // Each float takes 4 bytes, so the count must fit in the remaining bytes. For
                // example, 100 bytes left allows at most 25 values. This stops a corrupt count
                // from forcing a huge allocation.
                if (count > (baseStream.Length - baseStream.Position) / sizeof(float))
                {
                    return false;
                }
                // Pre-sizing to the now-validated count avoids repeated growth during AddRange.
                _theValues.Capacity = count;
            }
            // The buffer holds at most MaxReadWriteBufferSize floats, and a smaller count uses a
            // buffer of exactly count. A count of 0 gives an empty buffer and the loop below never
            // runs.
            int chunkSize = (count > MaxReadWriteBufferSize) ? MaxReadWriteBufferSize : count;
            float[] chunk = new float[chunkSize];
            int numRead = 0;
            while (numRead < count)
            {
                // These are the values still to read. A full chunk is used while more than
                // chunkSize remain.
                int numInChunk = count - numRead;
                if (numInChunk > chunkSize)
                {
                    numInChunk = chunkSize;
                }
                else
                {
                    // The last, shorter chunk gets an exact-size array, because AddRange adds the
                    // whole array and a full-size one would append stale values from the previous
                    // chunk.
                    chunk = new float[numInChunk];
                }
                for (int j = 0; j < numInChunk; ++j)
                {
                    chunk[j] = reader.ReadSingle();
                }
                // AddRange copies the buffer, so reusing the same array for the next chunk does
                // not change values already added.
                _theValues.AddRange(chunk);
                numRead += numInChunk;
            }
            return true;
        }
    }
}
