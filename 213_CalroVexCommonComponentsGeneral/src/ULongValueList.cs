using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// This class encapsulates the list of ulong.
    /// </summary>
    public class ULongValueList : ValueListBase
    {
        #region Data members

        /// <summary>
        /// Backing store. Every conversion in this class reads from or writes to this list, and the
        /// binary form writes its values in list order.
        /// </summary>
        private readonly List<ulong> _theValues = new List<ulong>();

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
        public override void Insert(int index, double newValue) { _theValues.Insert(index, (ulong) newValue); }

        /// <summary>
        /// Inserts the float value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, float newValue) { _theValues.Insert(index, (ulong) newValue); }

        /// <summary>
        /// Inserts the long value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, long newValue) { _theValues.Insert(index, (ulong) newValue); }

        /// <summary>
        /// Inserts the bool value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, bool newValue) { _theValues.Insert(index, (ulong) (newValue ? 1 : 0)); }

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
        public override void Insert(int index, int newValue) { _theValues.Insert(index, (ulong) newValue); }

        /// <summary>
        /// Inserts the short value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, short newValue) { _theValues.Insert(index, (ulong) newValue); }

        /// <summary>
        /// Inserts the byte value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, byte newValue) { _theValues.Insert(index, (ulong) newValue); }

        /// <summary>
        /// Inserts the ushort value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, ushort newValue) { _theValues.Insert(index, (ulong) newValue); }

        /// <summary>
        /// Inserts the uint value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, uint newValue) { _theValues.Insert(index, (ulong) newValue); }

        /// <summary>
        /// Inserts the ulong value at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        public override void Insert(int index, ulong newValue) { _theValues.Insert(index, newValue); }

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
            // The double is truncated toward zero, and the comparison uses the same cast as the
            // store, so 5.9 written over 5 reports no change.
            bool changed = _theValues[index] != (ulong) newValue;
            _theValues[index] = (ulong) newValue;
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
            // The float is truncated the same way as the double overload, so the result matches
            // the stored value.
            bool changed = _theValues[index] != (ulong) newValue;
            _theValues[index] = (ulong) newValue;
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
            // In an unchecked context a long is reinterpreted as ulong: -1L is stored as
            // 18446744073709551615.
            bool changed = _theValues[index] != (ulong) newValue;
            _theValues[index] = (ulong) newValue;
            return changed;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if changed false otherwise.</returns>
        public override bool SetValue(int index, bool newValue) { return SetValue(index, (ulong) (newValue ? 1 : 0)); }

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
            // TryParse leaves this at 0 when parsing fails, so unparsable, empty or null input
            // writes 0.
            ulong asULong;
            // NumberStyles.Any with the invariant culture accepts separators and signs, so "1,000"
            // gives 1000. Negative or over-range text falls back to 0.
            ulong.TryParse(newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out asULong);
            // Goes through the ulong overload so the changed/unchanged result is computed in one
            // place.
            return SetValue(index, asULong);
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
            // A negative int sign-extends in an unchecked context: -1 becomes
            // 18446744073709551615.
            bool changed = _theValues[index] != (ulong) newValue;
            _theValues[index] = (ulong) newValue;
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
            // A negative short sign-extends in the same way as int.
            bool changed = _theValues[index] != (ulong) newValue;
            _theValues[index] = (ulong) newValue;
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
            // Byte, ushort and uint widen to ulong losslessly, so these comparisons are exact.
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
        public override bool SetValue(int index, ushort newValue)
        {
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
        public override bool SetValue(int index, uint newValue)
        {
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
            bool changed = _theValues[index] != newValue;
            _theValues[index] = newValue;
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
            // The caller must ensure count <= newValues.Length and startIndex + count <= Count. An
            // index exception partway through leaves earlier elements already overwritten.
            for (int i = 0; i < count; i++)
            {
                // NaN is mapped to 0 explicitly because its integer cast has no defined value.
                // Other doubles are truncated toward zero.
                _theValues[startIndex + i] = double.IsNaN(newValues[i]) ? 0 : (ulong) newValues[i];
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
            // The array length is count. A count of 0 returns an empty array.
            double[] newArray = new double[count];
            for (int i = 0; i < count; i++)
            {
                // A double holds integers exactly only up to 2^53. Larger ulongs round, so
                // 9007199254740993 comes back as 9007199254740992.
                newArray[i] = _theValues[index + i];
            }

            // The array is newly allocated, so the caller's changes do not reach the list.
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
        public override long GetLong(int index) { return (long) _theValues[index]; }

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
        /// <exception cref="InvalidOperationException"></exception>
        public override DateTime GetDateTime(int index) { throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType); }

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
        public override uint GetUInt(int index) { return (uint) _theValues[index]; }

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
            // Only another ULongValueList is accepted. A UIntValueList source is not converted.
            ULongValueList list = o as ULongValueList;
            CheckParameter.ForAsFailure(list);
            // This guard keeps the list unchanged if the parameter check above returns instead of
            // throwing.
            if (list != null)
            {
                // The contents are replaced, not merged.
                _theValues.Clear();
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
            ULongValueList list = o as ULongValueList;
            CheckParameter.ForAsFailure(list);
            if (list != null)
            {
                // The result holds exactly indices.Count values in the given order. Duplicates
                // copy the same value again, and an empty list leaves this list empty.
                _theValues.Clear();
                foreach (int zIndex in indices)
                    _theValues.Add(list.GetULong(zIndex));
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
            ULongValueList list = o as ULongValueList;
            CheckParameter.ForAsFailure(list);
            if (list != null)
            {
                // The contents are replaced by the concatenation of all ranges, in list order.
                _theValues.Clear();
                foreach (PointRange range in indices)
                {
                    // End is inclusive: a range with Start 2 and End 4 copies three values. End
                    // less than Start copies nothing.
                    for (int zIndex = range.Start; zIndex <= range.End; zIndex++)
                    {
                        _theValues.Add(list.GetULong(zIndex));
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
            // The layout is an Int32 count followed by count 8-byte little-endian values, so three
            // values take 4 + 3 * 8 = 28 bytes. There is no version header.
            CheckParameter.ForNull(writer);
            int count = Count;
            writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                // This calls the ulong overload, which writes 8 bytes per value. FastRead must
                // read with ReadUInt64 to stay aligned.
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
            // The list is cleared first, so the result is only what the stream holds.
            _theValues.Clear();
            // A count of zero or less runs no iterations and leaves the list empty.
            int c = reader.ReadInt32();
            for (int i = 0; i < c; i++)
            {
                // A stream that ends early throws EndOfStreamException, leaving the values read so
                // far in the list.
                _theValues.Add(reader.ReadUInt64());
            }

            // This method always returns true. Failures surface as exceptions from the reader.
            return true;
        }

        #endregion Serialization methods

        #endregion Methods
    }
}
