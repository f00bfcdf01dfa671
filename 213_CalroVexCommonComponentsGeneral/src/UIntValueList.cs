using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// This class encapsulates the list of uint.
    /// </summary>
    public class UIntValueList : ValueListBase
    {
        #region Data members

        /// <summary>
        /// Backing store. Every conversion in this class reads from or writes to this list, and the
        /// binary form writes its values in list order.
        /// </summary>
        private readonly List<uint> _theValues = new List<uint>();

        #endregion Data members

        #region Properties

        /// <summary>
        /// Gets the number of elements in the list.
        /// </summary>
        public override int Count => _theValues.Count;

        /// <summary>
        /// Gets/Sets the total number of elements the internal data structure can hold and commit to without
        /// resizing memory.
        /// </summary>
        public override int Capacity
        {
            get => _theValues.Capacity;

            // Setting a capacity lower than Count throws ArgumentOutOfRangeException from List<T>.
            // A caller can raise it ahead of bulk inserts to avoid repeated growth.
            set => _theValues.Capacity = value;
        }

        /// <summary>
        /// If this list is storing numeric values.
        /// </summary>
        public override bool IsNumeric => true;

        #endregion Properties

        #region Methods

        #region Operation methods

        #region Generic access methods

        /// <summary>
        /// Resets the items in the collection.
        /// </summary>
        public override void Clear() { _theValues.Clear(); }

        /// <summary>
        /// Removes the value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        public override void RemoveAt(int index) { _theValues.RemoveAt(index); }

        /// <summary>
        /// Removes the range of values at the given index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="numberToRemove">The number to remove.</param>
        public override void RemoveRange(int index, int numberToRemove) { _theValues.RemoveRange(index, numberToRemove); }

        #endregion Generic access methods

        #region Insert methods

        /// <summary>
        /// Inserts the double value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, double newValue) { _theValues.Insert(index, (uint) newValue); }

        /// <summary>
        /// Inserts the float value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, float newValue) { _theValues.Insert(index, (uint) newValue); }

        /// <summary>
        /// Inserts the long value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, long newValue) { _theValues.Insert(index, (uint) newValue); }

        /// <summary>
        /// Inserts the bool value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, bool newValue) { _theValues.Insert(index, (uint) (newValue ? 1 : 0)); }

        /// <summary>
        /// Inserts the date time value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <exception cref="InvalidOperationException"></exception>
        public override void Insert(int index, DateTime newValue) { throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType); }

        /// <summary>
        /// Inserts the string value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <exception cref="InvalidOperationException"></exception>
        public override void Insert(int index, string newValue) { throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType); }

        /// <summary>
        /// Inserts the GUID value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <exception cref="InvalidOperationException"></exception>
        public override void Insert(int index, Guid newValue) { throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType); }

        /// <summary>
        /// Inserts the int value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, int newValue) { _theValues.Insert(index, (uint) newValue); }

        /// <summary>
        /// Inserts the short value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, short newValue) { _theValues.Insert(index, (uint) newValue); }

        /// <summary>
        /// Inserts the byte value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, byte newValue) { _theValues.Insert(index, (uint) newValue); }

        /// <summary>
        /// Inserts the ushort value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, ushort newValue) { _theValues.Insert(index, newValue); }

        /// <summary>
        /// Inserts the uint value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, uint newValue) { _theValues.Insert(index, newValue); }

        /// <summary>
        /// Inserts the ulong value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, ulong newValue) { _theValues.Insert(index, (uint) newValue); }

        #endregion Insert methods

        #region Set value methods

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        public override bool SetValue(int index, double newValue)
        {
            // The double is truncated toward zero before the comparison, so 5.9 stored over 5
            // reports no change. The comparison uses the same cast as the store, so "changed"
            // reflects what is actually kept.
            bool changed = _theValues[index] != (uint) newValue;
            _theValues[index] = (uint) newValue;
            return changed;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        public override bool SetValue(int index, float newValue)
        {
            // The float is truncated the same way as the double overload: 7.99f becomes 7, and
            // writing it over an existing 7 returns false.
            bool changed = _theValues[index] != (uint) newValue;
            _theValues[index] = (uint) newValue;
            return changed;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        public override bool SetValue(int index, long newValue)
        {
            // In an unchecked context a long keeps only its low 32 bits, so -1L is stored as
            // 4294967295. The comparison is made on the truncated value, so the result matches
            // what is stored.
            bool changed = _theValues[index] != (uint) newValue;
            _theValues[index] = (uint) newValue;
            return changed;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        public override bool SetValue(int index, bool newValue) { return SetValue(index, (uint) (newValue ? 1 : 0)); }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        /// <exception cref="InvalidOperationException"></exception>
        public override bool SetValue(int index, DateTime newValue) { throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType); }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        public override bool SetValue(int index, string newValue)
        {
            // TryParse leaves this at 0 when parsing fails, so an unparsable, empty or null string
            // writes 0 rather than throwing.
            uint asUint;
            // NumberStyles.Any accepts separators, signs, currency symbols and exponents under the
            // invariant culture, so "1,000" parses to 1000. Negative, fractional or over-range
            // text fails and falls back to 0.
            uint.TryParse(newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out asUint);
            // Goes through the uint overload so the changed/unchanged result is computed in one
            // place.
            return SetValue(index, asUint);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        /// <exception cref="InvalidOperationException"></exception>
        public override bool SetValue(int index, Guid newValue) { throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType); }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        public override bool SetValue(int index, int newValue)
        {
            // The stored value is reinterpreted as int before comparing, so a stored 4294967295
            // compared against -1 reports no change. That matches the store, since (uint)-1 is the
            // same bit pattern.
            bool changed = (int) _theValues[index] != newValue;
            _theValues[index] = (uint) newValue;
            return changed;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        public override bool SetValue(int index, short newValue)
        {
            // A short widens to int here. -1 compares equal to a stored 4294967295 and is stored
            // as that same value.
            bool changed = (int) _theValues[index] != newValue;
            _theValues[index] = (uint) newValue;
            return changed;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        public override bool SetValue(int index, byte newValue)
        {
            // A byte widens to uint losslessly, so the comparison is exact.
            bool changed = _theValues[index] != newValue;
            _theValues[index] = (uint) newValue;
            return changed;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        public override bool SetValue(int index, ushort newValue)
        {
            // A ushort widens to uint losslessly, so the comparison is exact.
            bool changed = _theValues[index] != newValue;
            _theValues[index] = (uint) newValue;
            return changed;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        public override bool SetValue(int index, uint newValue)
        {
            // This is the only exact overload. The other numeric and bool setters reduce to the
            // same compare-then-store steps.
            bool changed = _theValues[index] != newValue;
            _theValues[index] = newValue;
            return changed;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        public override bool SetValue(int index, ulong newValue)
        {
            // A ulong keeps only its low 32 bits: 4294967296 is stored as 0, and writing it over
            // an existing 0 reports no change.
            bool changed = _theValues[index] != (uint) newValue;
            _theValues[index] = (uint) newValue;
            return changed;
        }

        /// <summary>
        /// Sets the the values for the specified indices. Double.NaN is converted to 0.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="count">The array size.</param>
        /// <param name="newValues">The new values to set from the start index.</param>
        public override void SetValues(int startIndex, int count, double[] newValues)
        {
            // The caller must ensure count <= newValues.Length and startIndex + count <= Count,
            // otherwise an index exception is thrown partway through, leaving earlier elements
            // already overwritten. This method never grows the list.
            for (int i = 0; i < count; i++)
            {
                // NaN is mapped to 0 explicitly because casting NaN to an integer type gives no
                // defined value. Other doubles are truncated toward zero, as in SetValue.
                _theValues[startIndex + i] = double.IsNaN(newValues[i]) ? 0 : (uint) newValues[i];
            }
        }

        #endregion Set value methods

        #region Get value methods

        /// <summary>
        /// Returns the double representation of the value at the index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>double value.</returns>
        public override double GetDouble(int index) { return _theValues[index]; }

        /// <summary>
        /// Gets the double values.
        /// </summary>
        /// <param name="index">Starting Index.</param>
        /// <param name="count">Number of elements to acquire.</param>
        /// <returns>Array of doubles.</returns>
        public override double[] GetDoubles(int index, int count)
        {
            // The array length is count. A count of 0 returns an empty array without touching the
            // list.
            double[] newArray = new double[count];
            for (int i = 0; i < count; i++)
            {
                // Every uint is exactly representable as a double, so this copy loses nothing.
                newArray[i] = _theValues[index + i];
            }

            // The array is newly allocated, so the caller may modify it without affecting the
            // list.
            return newArray;
        }

        /// <summary>
        /// Returns the float representation of the value at the index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>float value.</returns>
        public override float GetFloat(int index) { return _theValues[index]; }

        /// <summary>
        /// Returns the long representation of the value at the index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>long value.</returns>
        public override long GetLong(int index) { return _theValues[index]; }

        /// <summary>
        /// Returns the bool representation of the value at the index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>bool value.</returns>
        public override bool GetBool(int index) { return _theValues[index] != 0; }

        /// <summary>
        /// Returns the date time representation of the value at the index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>date time value.</returns>
        public override DateTime GetDateTime(int index) { return new DateTime(_theValues[index]); }

        /// <summary>
        /// Returns the string representation of the value at the index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>string value.</returns>
        /// <exception cref="InvalidOperationException"></exception>
        public override string GetString(int index) { throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType); }

        /// <summary>
        /// Returns the GUID representation of the value at the index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>GUID value.</returns>
        /// <exception cref="InvalidOperationException"></exception>
        public override Guid GetGuid(int index) { throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType); }

        /// <summary>
        /// Returns the int representation of the value at the index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>int value.</returns>
        public override int GetInt(int index) { return (int) _theValues[index]; }

        /// <summary>
        /// Returns the short representation of the value at the index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>short value.</returns>
        public override short GetShort(int index) { return (short) _theValues[index]; }

        /// <summary>
        /// Returns the byte representation of the value at the index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>byte value.</returns>
        public override byte GetByte(int index) { return (byte) _theValues[index]; }

        /// <summary>
        /// Returns the ushort representation of the value at the index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>ushort value.</returns>
        public override ushort GetUShort(int index) { return (ushort) _theValues[index]; }

        /// <summary>
        /// Returns the uint representation of the value at the index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>uint value.</returns>
        public override uint GetUInt(int index) { return _theValues[index]; }

        /// <summary>
        /// Returns the ulong representation of the value at the index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>ulong value.</returns>
        public override ulong GetULong(int index) { return _theValues[index]; }

        /// <summary>
        /// Makes value zero.
        /// </summary>
        /// <param name="index">Index.</param>
        public override void MakeValueZero(int index) { _theValues[index] = 0; }

        #endregion Get value methods

        /// <summary>
        /// Sets the values based on the incoming object. Note: is slow.
        /// </summary>
        /// <param name="o">Object to copy from.</param>
        public override void CopyFrom(object o)
        {
            // Null is rejected before the type test, so the "as" cast below only fails for a wrong
            // type.
            CheckParameter.ForNull(o);
            // Only another UIntValueList is accepted. Lists of other element types are not
            // converted.
            UIntValueList list = o as UIntValueList;
            CheckParameter.ForAsFailure(list);
            // This guard keeps the list unchanged if the parameter check above returns instead of
            // throwing.
            if (list != null)
            {
                // The contents are replaced, not merged: the old values are dropped before
                // copying.
                _theValues.Clear();
                // The values are copied into this list's own storage, so later changes to the
                // source do not show up here.
                _theValues.AddRange(list._theValues);
            }
        }

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">Object to copy from.</param>
        /// <param name="indices">The indices to copy.</param>
        public override void CopyFrom(object o, List<int> indices)
        {
            // Null is rejected before the type test.
            CheckParameter.ForNull(o);
            UIntValueList list = o as UIntValueList;
            CheckParameter.ForAsFailure(list);
            if (list != null)
            {
                // The result holds exactly indices.Count values in the order given. Duplicate
                // indices copy the same value more than once, and an empty list leaves this list
                // empty.
                _theValues.Clear();
                foreach (int zIndex in indices)
                    _theValues.Add(list.GetUInt(zIndex));
            }
        }

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">Object to copy from.</param>
        /// <param name="indices">The indices to copy over. Should be sorted from start index to end index sequentially.</param>
        public override void CopyFrom(object o, List<PointRange> indices)
        {
            // Null is rejected before the type test.
            CheckParameter.ForNull(o);
            UIntValueList list = o as UIntValueList;
            CheckParameter.ForAsFailure(list);
            if (list != null)
            {
                // The contents are replaced by the concatenation of all ranges, in list order.
                _theValues.Clear();
                foreach (PointRange range in indices)
                {
                    // End is inclusive: a range with Start 2 and End 4 copies three values. A
                    // range with End less than Start copies nothing.
                    for (int zIndex = range.Start; zIndex <= range.End; zIndex++)
                    {
                        _theValues.Add(list.GetUInt(zIndex));
                    }
                }
            }
        }

        #endregion Operation methods

        #region Serialization methods

        /// <summary>
        /// Writes this object to the data buffer. This method is not version-tolerant.
        /// </summary>
        /// <param name="writer">The writer writing the object to the stream.</param>
        /// <param name="o">An object that contains application specific information that will help during
        /// the write operation.</param>
        public override void FastWrite(BinaryWriter writer, object o)
        {
            // The layout is an Int32 count followed by count 4-byte values. BinaryWriter writes
            // little-endian, so three values take 4 + 3 * 4 = 16 bytes.
            CheckParameter.ForNull(writer);
            int count = Count;
            // The count is written first so FastRead knows how many values follow. There is no
            // version or type header, so the layout must match FastRead exactly.
            writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                // This calls the uint overload of BinaryWriter.Write, which writes 4 bytes per
                // value. FastRead expects exactly that width.
                writer.Write(_theValues[i]);
            }
        }

        /// <summary>
        /// Reads this object from the buffer. This method is not version-tolerant.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log interface obtained externally.</param>
        /// <param name="o">An object that contains application specific information that will help during
        /// the read operation.</param>
        /// <returns>true if read was successful, false otherwise.</returns>
        public override bool FastRead(BinaryReader reader, FastSerialization.IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader);
            // The list is cleared before reading, so the result is only what the stream holds, not
            // an append to existing values.
            _theValues.Clear();
            // A count of zero or less runs no iterations and leaves the list empty.
            int c = reader.ReadInt32();
            for (int i = 0; i < c; i++)
            {
                // Each read must be 4 bytes to match FastWrite. A stream that ends early throws
                // EndOfStreamException, leaving the values read so far in the list.
                _theValues.Add(reader.ReadUInt32());
            }

            // This method always returns true. Failures surface as exceptions from the reader.
            return true;
        }

        #endregion Serialization methods

        #endregion Methods
    }
}
