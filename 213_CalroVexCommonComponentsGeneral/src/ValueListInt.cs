/*
 * Stores a column of whole numbers at one of four element widths: 32-bit signed, 16-bit signed,
 * 8-bit unsigned or 16-bit unsigned. Each class keeps a private List of its type behind the
 * ValueListBase overrides. Numeric and bool arguments to Insert and SetValue pass through a plain
 * C# cast into the stored type, and the numeric getters cast back out. Fractions are therefore
 * truncated toward zero, and integers outside the stored range keep only their low bits under
 * default unchecked arithmetic. DateTime, string and Guid inserts throw InvalidOperationException,
 * while SetValue parses strings and GetDateTime reads the number as ticks. CopyFrom refills a list
 * from another list of the same class, and FastWrite and FastRead exchange a count-prefixed binary
 * block that only the same class can read back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Holds 32-bit signed values, so long, unsigned and floating inputs are narrowed on the way
    /// in, and the getters widen or narrow on the way out.
    /// </summary>
    public class IntValueList : ValueListBase
    {
        #region Properties

        /// <summary>
        /// Count and Capacity pass straight through to the backing list, so Count is the number of
        /// stored elements and Capacity only governs preallocation.
        /// </summary>
        public override int Count { get { return _theValues.Count; } }

        public override int Capacity
        {
            get
            {
                return _theValues.Capacity;
            }

            set
            {
                // List<T> throws ArgumentOutOfRangeException if this is set below Count; a larger
                // value reserves room without changing Count.
                _theValues.Capacity = value;
            }
        }

        /// <summary>
        /// Reports true, so callers may read every element through GetDouble and the other numeric
        /// getters.
        /// </summary>
        public override bool IsNumeric { get { return true; } }

        #endregion

        #region Operations

        public override void Clear()
        {
            // Empties the list but keeps its capacity, so refilling to a similar size does not
            // reallocate.
            _theValues.Clear();
        }

        public override void RemoveAt(int index)
        {
            // Later elements shift down by one, so indices taken before the call no longer point
            // at the same values.
            _theValues.RemoveAt(index);
        }

        public override void RemoveRange(int index, int numberToRemove)
        {
            // List<T> throws if index plus numberToRemove runs past Count; a numberToRemove of
            // zero removes nothing.
            _theValues.RemoveRange(index, numberToRemove);
        }

        #endregion

        #region Setting values

        public override void Insert(int index, double newValue)
        {
            // The cast truncates toward zero, so 3.9 is stored as 3 and -3.9 as -3; index may
            // equal Count to append.
            _theValues.Insert(index, (int)newValue);
        }

        public override void Insert(int index, float newValue)
        {
            // Float inputs truncate the same way, so 2.5f is stored as 2.
            _theValues.Insert(index, (int)newValue);
        }

        public override void Insert(int index, long newValue)
        {
            // Only the low 32 bits of the long survive under unchecked arithmetic, so 4294967297
            // is stored as 1.
            _theValues.Insert(index, (int)newValue);
        }

        public override void Insert(int index, bool newValue)
        {
            // True is stored as 1 and false as 0, which GetBool reads back because it treats any
            // nonzero value as true.
            _theValues.Insert(index, (newValue ? 1 : 0));
        }

        public override void Insert(int index, DateTime newValue)
        {
            // Non-numeric inserts are refused outright, even though GetDateTime can turn a stored
            // number into a DateTime.
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, string newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, Guid newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, int newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(int index, short newValue)
        {
            // Short, byte and ushort inputs always fit in an int, so these widenings never change
            // the value.
            _theValues.Insert(index, (int)newValue);
        }

        public override void Insert(int index, byte newValue)
        {
            _theValues.Insert(index, (int)newValue);
        }

        public override void Insert(int index, ushort newValue)
        {
            _theValues.Insert(index, (int)newValue);
        }

        public override void Insert(int index, uint newValue)
        {
            // A uint above int.MaxValue is reinterpreted as negative, so 4294967295 is stored as
            // -1.
            _theValues.Insert(index, (int)newValue);
        }

        public override void Insert(int index, ulong newValue)
        {
            // Keeps the low 32 bits, so 4294967296 is stored as 0.
            _theValues.Insert(index, (int)newValue);
        }

        public override bool SetValue(int index, double newValue)
        {
            // The narrowing overloads all funnel into SetValue(int, int) below, so the changed
            // flag is computed after the cast. Setting 5.7 over a stored 5 therefore reports
            // false.
            return SetValue(index, (int)newValue);
        }

        public override bool SetValue(int index, float newValue)
        {
            return SetValue(index, (int)newValue);
        }

        public override bool SetValue(int index, long newValue)
        {
            return SetValue(index, (int)newValue);
        }

        public override bool SetValue(int index, bool newValue)
        {
            // A bool over a stored 1 reports a change only when the value is false, and any other
            // stored nonzero value reports a change either way.
            return SetValue(index, newValue ? 1 : 0);
        }

        public override bool SetValue(int index, DateTime newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValue(int index, string newValue)
        {
            // When parsing fails, TryParse leaves dummy at 0, so unparseable or null text writes 0
            // instead of keeping the old value.
            int dummy;
            // NumberStyles.Any with the invariant culture accepts signs, thousands separators,
            // exponents and surrounding whitespace, so "1,234" parses as 1234. Text beyond the int
            // range, such as "3000000000", fails and yields 0.
            Int32.TryParse(newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out dummy);
            return SetValue(index, dummy);
        }

        public override bool SetValue(int index, Guid newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValue(int index, int newValue)
        {
            // The old value is read before the write, so the result tells whether the element
            // really changed. The index must already exist, because the List indexer never grows
            // the list.
            var changed = _theValues[index] != newValue;
            _theValues[index] = newValue;
            return changed;
        }

        public override bool SetValue(int index, short newValue)
        {
            return SetValue(index, (int)newValue);
        }

        public override bool SetValue(int index, byte newValue)
        {
            return SetValue(index, (int)newValue);
        }

        public override bool SetValue(int index, ushort newValue)
        {
            return SetValue(index, (int)newValue);
        }

        public override bool SetValue(int index, uint newValue)
        {
            return SetValue(index, (int)newValue);
        }

        public override bool SetValue(int index, ulong newValue)
        {
            // Keeps the low 32 bits of the ulong, as the Insert overload does.
            return SetValue(index, (int)newValue);
        }

        public override void SetValues(int startIndex, int count, double[] newValues)
        {
            // Reads newValues[0] to newValues[count-1] and writes them from startIndex on. The
            // array and the target range startIndex to startIndex+count-1 must both already exist;
            // a count of zero does nothing.
            for (var i = 0; i < count; i++)
            {
                // NaN has no integer equivalent, so it is written as 0 explicitly instead of going
                // through the cast.
                if (Double.IsNaN(newValues[i]))
                {
                    _theValues[startIndex + i] = 0;
                }
                else
                {
                    _theValues[startIndex + i] = (int)newValues[i];
                }
            }
        }

        #endregion

        #region Getting values

        /// <summary>
        /// Get a double-precision bit of data
        /// </summary>
        public override double GetDouble(int index)
        {
            // Widening an int to double is exact for every int value.
            return _theValues[index];
        }

        /// <summary>
        /// Get a range of doubles starting at the given index
        /// </summary>
        public override double[] GetDoubles(int index, int count)
        {
            // Copies index to index+count-1 into a fresh array, so later changes to the list do
            // not affect the result. The range must lie within Count or the List indexer throws.
            var result = new double[count];
            for (var i = 0; i < count; i++)
            {
                result[i] = _theValues[index + i];
            }
            return result;
        }

        /// <summary>
        /// Get a single-precision bit of data
        /// </summary>
        public override float GetFloat(int index)
        {
            // Float has a 24-bit significand, so ints above 16777216 may come back rounded;
            // 16777217 returns 16777216.
            return _theValues[index];
        }

        /// <summary>
        /// Get a long bit of data
        /// </summary>
        public override long GetLong(int index)
        {
            // Widening to long is exact, so the stored value comes back unchanged.
            return _theValues[index];
        }

        /// <summary>
        /// Get a boolean bit of data
        /// </summary>
        public override bool GetBool(int index)
        {
            // Any nonzero value counts as true, so 1 and -5 both return true.
            return _theValues[index] != 0;
        }

        /// <summary>
        /// Get a DateTime bit of data
        /// </summary>
        public override DateTime GetDateTime(int index)
        {
            // The value is passed to the DateTime(long ticks) constructor, so 0 returns
            // DateTime.MinValue and even int.MaxValue is only about 214.7 seconds later.
            return new DateTime(_theValues[index]);
        }

        /// <summary>
        /// Get a String bit of data
        /// </summary>
        public override string GetString(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Get a Guid bit of data
        /// </summary>
        public override Guid GetGuid(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Get an integer bit of data
        /// </summary>
        public override int GetInt(int index)
        {
            // Returned as stored. The index-based CopyFrom overloads read their source through
            // this getter.
            return _theValues[index];
        }

        /// <summary>
        /// Get a short bit of data
        /// </summary>
        public override short GetShort(int index)
        {
            // Keeps the low 16 bits, so 70000 comes back as 4464.
            return (short)_theValues[index];
        }

        /// <summary>
        /// Get a byte bit of data
        /// </summary>
        public override byte GetByte(int index)
        {
            // Keeps the low 8 bits, so 300 comes back as 44 and -1 as 255.
            return (byte)_theValues[index];
        }

        /// <summary>
        /// Get a ushort bit of data
        /// </summary>
        public override ushort GetUShort(int index)
        {
            return (ushort)_theValues[index];
        }

        /// <summary>
        /// Get a uint bit of data
        /// </summary>
        public override uint GetUInt(int index)
        {
            // Negative values are reinterpreted as large unsigned numbers, so -1 returns
            // 4294967295.
            return (uint)_theValues[index];
        }

        /// <summary>
        /// Get a ulong bit of data
        /// </summary>
        public override ulong GetULong(int index)
        {
            // The int is sign-extended before it is reinterpreted, so -1 returns
            // 18446744073709551615.
            return (ulong)_theValues[index];
        }

        #endregion

        #region Zero cleansing

        public override void MakeValueZero(int index)
        {
            // Zero is also what SetValues writes for NaN and what a failed string parse stores.
            _theValues[index] = 0;
        }

        #endregion

        #region Copying

        /// <summary>
        /// Replaces the whole contents with a copy of the source. The as cast accepts only an
        /// IntValueList or a class derived from it, so other ValueListBase types are not converted.
        /// </summary>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            var valueList = o as IntValueList;
            CheckParameter.ForAsFailure(valueList);

            // If ForAsFailure returns while valueList is still null, this guard skips the copy and
            // the current values stay as they were.
            if (valueList != null)
            {
                _theValues.Clear();
                // AddRange copies the int values themselves, so the two lists are independent
                // afterwards.
                _theValues.AddRange(valueList._theValues);
            }
        }

        /// <summary>
        /// Builds the new contents from the source elements at the given indices, in list order. A
        /// repeated index is copied twice, and an empty index list leaves this list empty.
        /// </summary>
        public override void CopyFrom(object o, List<int> indices)
        {
            CheckParameter.ForNull(o);

            var valueList = o as IntValueList;
            CheckParameter.ForAsFailure(valueList);

            if (valueList != null)
            {
                _theValues.Clear();
                // Each index goes through the source's GetInt. An index outside the source's range
                // throws partway through, after Clear has already emptied this list.
                foreach (var index in indices)
                    _theValues.Add(valueList.GetInt(index));
            }
        }

        /// <summary>
        /// Each PointRange is copied with both ends inclusive, so Start 2 and End 4 copy three
        /// elements; a range whose Start exceeds End adds nothing.
        /// </summary>
        public override void CopyFrom(object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o);

            var valueList = o as IntValueList;
            CheckParameter.ForAsFailure(valueList);

            if (valueList != null)
            {
                _theValues.Clear();
                foreach (PointRange pointRange in indices)
                    for (var i = pointRange.Start; i <= pointRange.End; ++i)
                    {
                        _theValues.Add(valueList.GetInt(i));
                    }
            }
        }

        #endregion

        #region Fast serialization

        /// <summary>
        /// Writes a 4-byte element count followed by each value as a 4-byte little-endian int, so
        /// two elements take 12 bytes. FastRead below expects exactly this layout.
        /// </summary>
        public override void FastWrite(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer);

            // Count is captured once, so the prefix written next matches the number of values the
            // loop emits.
            var count = Count;

            writer.Write(count);

            for (var i = 0; i < count; i++)
            {
                writer.Write(_theValues[i]);
            }
        }

        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader);

            // Existing contents are discarded first, so afterwards the list holds only the
            // stream's values.
            _theValues.Clear();

            // The loop reads as many ints as this prefix says. If the stream ends early,
            // BinaryReader throws EndOfStreamException and the elements read so far stay in the
            // list.
            var count = reader.ReadInt32();

            for (var i = 0; i < count; i++)
            {
                _theValues.Add(reader.ReadInt32());
            }

            // Returns true whenever reading completes; failures surface as exceptions, not as a
            // false result.
            return true;
        }

        #endregion

        /// <summary>
        /// The one backing store behind every member. Being readonly keeps the reference fixed, so
        /// Clear and CopyFrom refill it in place.
        /// </summary>
        readonly List<int> _theValues = new List<int>();
    }

    /// <summary>
    /// Follows the same contract as IntValueList but stores 16-bit signed values, so ints and wider
    /// inputs keep only their low 16 bits.
    /// </summary>
    public class ShortValueList : ValueListBase
    {
        #region Properties

        public override int Count { get { return _theValues.Count; } }

        public override int Capacity
        {
            get
            {
                return _theValues.Capacity;
            }

            set
            {
                // List<T> throws if this is set below Count.
                _theValues.Capacity = value;
            }
        }

        public override bool IsNumeric { get { return true; } }

        #endregion

        #region Operations

        public override void Clear()
        {
            _theValues.Clear();
        }

        public override void RemoveAt(int index)
        {
            _theValues.RemoveAt(index);
        }

        public override void RemoveRange(int index, int numberToRemove)
        {
            _theValues.RemoveRange(index, numberToRemove);
        }

        #endregion

        #region Setting values

        public override void Insert(int index, double newValue)
        {
            // Truncates toward zero, so -12.8 is stored as -12.
            _theValues.Insert(index, (short)newValue);
        }

        public override void Insert(int index, float newValue)
        {
            _theValues.Insert(index, (short)newValue);
        }

        public override void Insert(int index, long newValue)
        {
            _theValues.Insert(index, (short)newValue);
        }

        public override void Insert(int index, bool newValue)
        {
            // Both branches are cast to short because a conditional of two int literals has type
            // int, which does not convert implicitly to the short the list takes.
            _theValues.Insert(index, (newValue ? (short)1 : (short)0));
        }

        public override void Insert(int index, DateTime newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, string newValue)
        {
            // Insert refuses strings, while SetValue(string) further down parses them.
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, Guid newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, int newValue)
        {
            // Keeps the low 16 bits, so 40000 is stored as -25536 and 65536 as 0.
            _theValues.Insert(index, (short)newValue);
        }

        public override void Insert(int index, short newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(int index, byte newValue)
        {
            _theValues.Insert(index, (short)newValue);
        }

        public override void Insert(int index, ushort newValue)
        {
            // A ushort above 32767 is reinterpreted as negative, so 65535 is stored as -1.
            _theValues.Insert(index, (short)newValue);
        }

        public override void Insert(int index, uint newValue)
        {
            _theValues.Insert(index, (short)newValue);
        }

        public override void Insert(int index, ulong newValue)
        {
            _theValues.Insert(index, (short)newValue);
        }

        public override bool SetValue(int index, double newValue)
        {
            // Funnels into SetValue(int, short), so change detection compares the narrowed value.
            return SetValue(index, (short)newValue);
        }

        public override bool SetValue(int index, float newValue)
        {
            return SetValue(index, (short)newValue);
        }

        public override bool SetValue(int index, long newValue)
        {
            return SetValue(index, (short)newValue);
        }

        public override bool SetValue(int index, bool newValue)
        {
            return SetValue(index, newValue ? (short)1 : (short)0);
        }

        public override bool SetValue(int index, DateTime newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValue(int index, string newValue)
        {
            short dummy;
            // Int16.TryParse rejects text outside -32768 to 32767, so "40000" leaves dummy at 0
            // and 0 is written.
            Int16.TryParse(newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out dummy);
            return SetValue(index, dummy);
        }

        public override bool SetValue(int index, Guid newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValue(int index, int newValue)
        {
            // The int is narrowed before the comparison, so setting 65536 over a stored 0 reports
            // no change.
            return SetValue(index, (short)newValue);
        }

        public override bool SetValue(int index, short newValue)
        {
            // The old value is compared before the write; the index must already exist.
            var changed = _theValues[index] != newValue;
            _theValues[index] = newValue;
            return changed;
        }

        public override bool SetValue(int index, byte newValue)
        {
            return SetValue(index, (short)newValue);
        }

        public override bool SetValue(int index, ushort newValue)
        {
            return SetValue(index, (short)newValue);
        }

        public override bool SetValue(int index, uint newValue)
        {
            return SetValue(index, (short)newValue);
        }

        public override bool SetValue(int index, ulong newValue)
        {
            return SetValue(index, (short)newValue);
        }

        public override void SetValues(int startIndex, int count, double[] newValues)
        {
            for (var i = 0; i < count; i++)
            {
                // NaN is written as 0 rather than cast.
                if (Double.IsNaN(newValues[i]))
                {
                    _theValues[startIndex + i] = 0;
                }
                else
                {
                    // Other values truncate toward zero, so 2.5 is stored as 2.
                    _theValues[startIndex + i] = (short)newValues[i];
                }
            }
        }

        #endregion

        #region Getting values

        /// <summary>
        /// Get a double-precision bit of data
        /// </summary>
        public override double GetDouble(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a range of doubles starting at the given index
        /// </summary>
        public override double[] GetDoubles(int index, int count)
        {
            var result = new double[count];
            for (var i = 0; i < count; i++)
            {
                result[i] = _theValues[index + i];
            }
            return result;
        }

        /// <summary>
        /// Get a single-precision bit of data
        /// </summary>
        public override float GetFloat(int index)
        {
            // Every short fits exactly in a float, unlike in the int list.
            return _theValues[index];
        }

        /// <summary>
        /// Get a long bit of data
        /// </summary>
        public override long GetLong(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a boolean bit of data
        /// </summary>
        public override bool GetBool(int index)
        {
            return _theValues[index] != 0;
        }

        /// <summary>
        /// Get a DateTime bit of data
        /// </summary>
        public override DateTime GetDateTime(int index)
        {
            // Read as ticks, so even 32767 is only about 3.3 milliseconds after DateTime.MinValue.
            return new DateTime(_theValues[index]);
        }

        /// <summary>
        /// Get a String bit of data
        /// </summary>
        public override string GetString(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Get a Guid bit of data
        /// </summary>
        public override Guid GetGuid(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Get an integer bit of data
        /// </summary>
        public override int GetInt(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a short bit of data
        /// </summary>
        public override short GetShort(int index)
        {
            // Returned as stored, without conversion.
            return _theValues[index];
        }

        /// <summary>
        /// Get a byte bit of data
        /// </summary>
        public override byte GetByte(int index)
        {
            // Keeps the low 8 bits, so -1 returns 255 and 256 returns 0.
            return (byte)_theValues[index];
        }

        /// <summary>
        /// Get a ushort bit of data
        /// </summary>
        public override ushort GetUShort(int index)
        {
            // Negative values are reinterpreted, so -1 returns 65535.
            return (ushort)_theValues[index];
        }

        /// <summary>
        /// Get a uint bit of data
        /// </summary>
        public override uint GetUInt(int index)
        {
            // Sign-extended first, so -1 returns 4294967295.
            return (uint)_theValues[index];
        }

        /// <summary>
        /// Get a ulong bit of data
        /// </summary>
        public override ulong GetULong(int index)
        {
            // Sign-extended first, so -1 returns 18446744073709551615.
            return (ulong)_theValues[index];
        }

        #endregion

        #region Zero cleansing

        public override void MakeValueZero(int index)
        {
            _theValues[index] = 0;
        }

        #endregion

        #region Copying

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            // An IntValueList source fails this cast even though it also holds numbers.
            var valueList = o as ShortValueList;
            CheckParameter.ForAsFailure(valueList);

            if (valueList != null)
            {
                _theValues.Clear();
                // Copies the short values, so the two lists are independent afterwards.
                _theValues.AddRange(valueList._theValues);
            }
        }

        public override void CopyFrom(object o, List<int> indices)
        {
            CheckParameter.ForNull(o);

            var valueList = o as ShortValueList;
            CheckParameter.ForAsFailure(valueList);

            if (valueList != null)
            {
                _theValues.Clear();
                // Selected in index order through GetShort; duplicate indices are copied again.
                foreach (var index in indices)
                    _theValues.Add(valueList.GetShort(index));
            }
        }

        public override void CopyFrom(object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o);

            var valueList = o as ShortValueList;
            CheckParameter.ForAsFailure(valueList);

            if (valueList != null)
            {
                _theValues.Clear();
                // Ranges are inclusive at both ends.
                foreach (PointRange pointRange in indices)
                    for (var i = pointRange.Start; i <= pointRange.End; ++i)
                    {
                        _theValues.Add(valueList.GetShort(i));
                    }
            }
        }

        #endregion

        #region Fast serialization

        /// <summary>
        /// Writes a 4-byte count, then 2 bytes per element, so three elements take 10 bytes. This
        /// block differs from the int list's and must be read back by ShortValueList.
        /// </summary>
        public override void FastWrite(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer);

            var count = Count;

            writer.Write(count);

            for (var i = 0; i < count; i++)
            {
                writer.Write(_theValues[i]);
            }
        }

        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader);

            _theValues.Clear();

            var count = reader.ReadInt32();

            for (var i = 0; i < count; i++)
            {
                // ReadInt16 matches the 2-byte writes above; reading another class's block here
                // would misalign every value after the count.
                _theValues.Add(reader.ReadInt16());
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Backing store shared by every member of this class.
        /// </summary>
        readonly List<short> _theValues = new List<short>();
    }

    /// <summary>
    /// Stores unsigned 8-bit values, so inputs keep only their low 8 bits and negative integers
    /// become large values.
    /// </summary>
    public class ByteValueList : ValueListBase
    {
        #region Properties

        public override int Count { get { return _theValues.Count; } }

        public override int Capacity
        {
            get
            {
                return _theValues.Capacity;
            }

            set
            {
                _theValues.Capacity = value;
            }
        }

        public override bool IsNumeric { get { return true; } }

        #endregion

        #region Operations

        public override void Clear()
        {
            _theValues.Clear();
        }

        public override void RemoveAt(int index)
        {
            _theValues.RemoveAt(index);
        }

        public override void RemoveRange(int index, int numberToRemove)
        {
            _theValues.RemoveRange(index, numberToRemove);
        }

        #endregion

        #region Setting values

        public override void Insert(int index, double newValue)
        {
            // Truncates toward zero, so 7.9 is stored as 7.
            _theValues.Insert(index, (byte)newValue);
        }

        public override void Insert(int index, float newValue)
        {
            _theValues.Insert(index, (byte)newValue);
        }

        public override void Insert(int index, long newValue)
        {
            _theValues.Insert(index, (byte)newValue);
        }

        public override void Insert(int index, bool newValue)
        {
            // The casts give the conditional type byte, which the list requires.
            _theValues.Insert(index, (newValue ? (byte)1 : (byte)0));
        }

        public override void Insert(int index, DateTime newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, string newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, Guid newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, int newValue)
        {
            // Keeps the low 8 bits, so 300 is stored as 44 and -1 as 255.
            _theValues.Insert(index, (byte)newValue);
        }

        public override void Insert(int index, short newValue)
        {
            // A negative short wraps as well, so -2 is stored as 254.
            _theValues.Insert(index, (byte)newValue);
        }

        public override void Insert(int index, byte newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(int index, ushort newValue)
        {
            _theValues.Insert(index, (byte)newValue);
        }

        public override void Insert(int index, uint newValue)
        {
            _theValues.Insert(index, (byte)newValue);
        }

        public override void Insert(int index, ulong newValue)
        {
            _theValues.Insert(index, (byte)newValue);
        }

        public override bool SetValue(int index, double newValue)
        {
            return SetValue(index, (byte)newValue);
        }

        public override bool SetValue(int index, float newValue)
        {
            return SetValue(index, (byte)newValue);
        }

        public override bool SetValue(int index, long newValue)
        {
            return SetValue(index, (byte)newValue);
        }

        public override bool SetValue(int index, bool newValue)
        {
            return SetValue(index, newValue ? (byte)1 : (byte)0);
        }

        public override bool SetValue(int index, DateTime newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValue(int index, string newValue)
        {
            byte dummy;
            // Byte.TryParse rejects negatives and anything above 255, so "-1" and "256" both store
            // 0.
            Byte.TryParse(newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out dummy);
            return SetValue(index, dummy);
        }

        public override bool SetValue(int index, Guid newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValue(int index, int newValue)
        {
            // Narrowed before comparison, so setting 256 over a stored 0 reports no change.
            return SetValue(index, (byte)newValue);
        }

        public override bool SetValue(int index, short newValue)
        {
            return SetValue(index, (byte)newValue);
        }

        public override bool SetValue(int index, byte newValue)
        {
            // The old value is compared before the write; the index must already exist.
            var changed = _theValues[index] != newValue;
            _theValues[index] = newValue;
            return changed;
        }

        public override bool SetValue(int index, ushort newValue)
        {
            return SetValue(index, (byte)newValue);
        }

        public override bool SetValue(int index, uint newValue)
        {
            return SetValue(index, (byte)newValue);
        }

        public override bool SetValue(int index, ulong newValue)
        {
            return SetValue(index, (byte)newValue);
        }

        public override void SetValues(int startIndex, int count, double[] newValues)
        {
            for (var i = 0; i < count; i++)
            {
                // NaN is written as 0 rather than cast.
                if (Double.IsNaN(newValues[i]))
                {
                    _theValues[startIndex + i] = 0;
                }
                else
                {
                    _theValues[startIndex + i] = (byte)newValues[i];
                }
            }
        }

        #endregion

        #region Getting values

        /// <summary>
        /// Get a double-precision bit of data
        /// </summary>
        public override double GetDouble(int index)
        {
            // A byte widens exactly to double.
            return _theValues[index];
        }

        /// <summary>
        /// Get a range of doubles starting at the given index
        /// </summary>
        public override double[] GetDoubles(int index, int count)
        {
            var result = new double[count];
            for (var i = 0; i < count; i++)
            {
                result[i] = _theValues[index + i];
            }
            return result;
        }

        /// <summary>
        /// Get a single-precision bit of data
        /// </summary>
        public override float GetFloat(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a long bit of data
        /// </summary>
        public override long GetLong(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a boolean bit of data
        /// </summary>
        public override bool GetBool(int index)
        {
            // Any nonzero byte counts as true.
            return _theValues[index] != 0;
        }

        /// <summary>
        /// Get a DateTime bit of data
        /// </summary>
        public override DateTime GetDateTime(int index)
        {
            // Read as ticks, so the largest value, 255, is 25.5 microseconds after
            // DateTime.MinValue.
            return new DateTime(_theValues[index]);
        }

        /// <summary>
        /// Get a String bit of data
        /// </summary>
        public override string GetString(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Get a Guid bit of data
        /// </summary>
        public override Guid GetGuid(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Get an integer bit of data
        /// </summary>
        public override int GetInt(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a short bit of data
        /// </summary>
        public override short GetShort(int index)
        {
            // No cast is needed here or in the unsigned getters below, because every byte value
            // from 0 to 255 fits in short, ushort, uint and ulong unchanged.
            return _theValues[index];
        }

        /// <summary>
        /// Get a byte bit of data
        /// </summary>
        public override byte GetByte(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a ushort bit of data
        /// </summary>
        public override ushort GetUShort(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a uint bit of data
        /// </summary>
        public override uint GetUInt(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a ulong bit of data
        /// </summary>
        public override ulong GetULong(int index)
        {
            return _theValues[index];
        }

        #endregion

        #region Zero cleansing

        public override void MakeValueZero(int index)
        {
            _theValues[index] = 0;
        }

        #endregion

        #region Copying

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            // Only a ByteValueList or a derived class passes this cast.
            var valueList = o as ByteValueList;
            CheckParameter.ForAsFailure(valueList);

            if (valueList != null)
            {
                _theValues.Clear();
                // Copies the byte values into this list's own storage.
                _theValues.AddRange(valueList._theValues);
            }
        }

        public override void CopyFrom(object o, List<int> indices)
        {
            CheckParameter.ForNull(o);

            var valueList = o as ByteValueList;
            CheckParameter.ForAsFailure(valueList);

            if (valueList != null)
            {
                _theValues.Clear();
                // Selected in index order through GetByte; duplicates are copied again.
                foreach (var index in indices)
                    _theValues.Add(valueList.GetByte(index));
            }
        }

        public override void CopyFrom(object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o);

            var valueList = o as ByteValueList;
            CheckParameter.ForAsFailure(valueList);

            if (valueList != null)
            {
                _theValues.Clear();
                // Ranges are inclusive at both ends.
                foreach (PointRange pointRange in indices)
                    for (var i = pointRange.Start; i <= pointRange.End; ++i)
                    {
                        _theValues.Add(valueList.GetByte(i));
                    }
            }
        }

        #endregion

        #region Fast serialization

        /// <summary>
        /// Writes a 4-byte count, then 1 byte per element, so three elements take 7 bytes.
        /// </summary>
        public override void FastWrite(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer);

            var count = Count;

            writer.Write(count);

            for (var i = 0; i < count; i++)
            {
                writer.Write(_theValues[i]);
            }
        }

        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader);

            _theValues.Clear();

            var count = reader.ReadInt32();

            for (var i = 0; i < count; i++)
            {
                // One byte per element, matching FastWrite.
                _theValues.Add(reader.ReadByte());
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Backing store shared by every member of this class.
        /// </summary>
        readonly List<byte> _theValues = new List<byte>();
    }

    /// <summary>
    /// Stores unsigned 16-bit values, so inputs keep only their low 16 bits and negative integers
    /// become large values.
    /// </summary>
    public class UShortValueList : ValueListBase
    {
        #region Properties

        public override int Count { get { return _theValues.Count; } }

        public override int Capacity
        {
            get
            {
                return _theValues.Capacity;
            }

            set
            {
                _theValues.Capacity = value;
            }
        }

        public override bool IsNumeric { get { return true; } }

        #endregion

        #region Operations

        public override void Clear()
        {
            _theValues.Clear();
        }

        public override void RemoveAt(int index)
        {
            _theValues.RemoveAt(index);
        }

        public override void RemoveRange(int index, int numberToRemove)
        {
            _theValues.RemoveRange(index, numberToRemove);
        }

        #endregion

        #region Setting values

        public override void Insert(int index, double newValue)
        {
            // Truncates toward zero, so 1.99 is stored as 1.
            _theValues.Insert(index, (ushort)newValue);
        }

        public override void Insert(int index, float newValue)
        {
            _theValues.Insert(index, (ushort)newValue);
        }

        public override void Insert(int index, long newValue)
        {
            _theValues.Insert(index, (ushort)newValue);
        }

        public override void Insert(int index, bool newValue)
        {
            // The casts give the conditional type ushort, which the list requires.
            _theValues.Insert(index, (newValue ? (ushort)1 : (ushort)0));
        }

        public override void Insert(int index, DateTime newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, string newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, Guid newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, int newValue)
        {
            // Keeps the low 16 bits, so 70000 is stored as 4464 and -1 as 65535.
            _theValues.Insert(index, (ushort)newValue);
        }

        public override void Insert(int index, short newValue)
        {
            // A negative short is reinterpreted, so -1 is stored as 65535.
            _theValues.Insert(index, (ushort)newValue);
        }

        public override void Insert(int index, byte newValue)
        {
            _theValues.Insert(index, (ushort)newValue);
        }

        public override void Insert(int index, ushort newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(int index, uint newValue)
        {
            _theValues.Insert(index, (ushort)newValue);
        }

        public override void Insert(int index, ulong newValue)
        {
            _theValues.Insert(index, (ushort)newValue);
        }

        public override bool SetValue(int index, double newValue)
        {
            return SetValue(index, (ushort)newValue);
        }

        public override bool SetValue(int index, float newValue)
        {
            return SetValue(index, (ushort)newValue);
        }

        public override bool SetValue(int index, long newValue)
        {
            return SetValue(index, (ushort)newValue);
        }

        public override bool SetValue(int index, bool newValue)
        {
            return SetValue(index, (newValue) ? (ushort)1 : (ushort)0);
        }

        public override bool SetValue(int index, DateTime newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValue(int index, string newValue)
        {
            ushort dummy;
            // UInt16.TryParse rejects negatives and anything above 65535, so "-5" and "70000" both
            // store 0.
            UInt16.TryParse(newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out dummy);
            return SetValue(index, dummy);
        }

        public override bool SetValue(int index, Guid newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValue(int index, int newValue)
        {
            // Narrowed before comparison, so setting 65536 over a stored 0 reports no change.
            return SetValue(index, (ushort)newValue);
        }

        public override bool SetValue(int index, short newValue)
        {
            return SetValue(index, (ushort)newValue);
        }

        public override bool SetValue(int index, byte newValue)
        {
            return SetValue(index, (ushort)newValue);
        }

        public override bool SetValue(int index, ushort newValue)
        {
            // The old value is compared before the write; the index must already exist.
            var changed = _theValues[index] != newValue;
            _theValues[index] = newValue;
            return changed;
        }

        public override bool SetValue(int index, uint newValue)
        {
            return SetValue(index, (ushort)newValue);
        }

        public override bool SetValue(int index, ulong newValue)
        {
            return SetValue(index, (ushort)newValue);
        }

        public override void SetValues(int startIndex, int count, double[] newValues)
        {
            for (var i = 0; i < count; i++)
            {
                // NaN is written as 0 rather than cast.
                if (Double.IsNaN(newValues[i]))
                {
                    _theValues[startIndex + i] = 0;
                }
                else
                {
                    _theValues[startIndex + i] = (ushort)newValues[i];
                }
            }
        }

        #endregion

        #region Getting values

        /// <summary>
        /// Get a double-precision bit of data
        /// </summary>
        public override double GetDouble(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a range of doubles starting at the given index
        /// </summary>
        public override double[] GetDoubles(int index, int count)
        {
            var result = new double[count];
            for (var i = 0; i < count; i++)
            {
                result[i] = _theValues[index + i];
            }
            return result;
        }

        /// <summary>
        /// Get a single-precision bit of data
        /// </summary>
        public override float GetFloat(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a long bit of data
        /// </summary>
        public override long GetLong(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a boolean bit of data
        /// </summary>
        public override bool GetBool(int index)
        {
            // Any nonzero value counts as true.
            return (_theValues[index] != 0);
        }

        /// <summary>
        /// Get a DateTime bit of data
        /// </summary>
        public override DateTime GetDateTime(int index)
        {
            // Read as ticks, so the largest value, 65535, is about 6.6 milliseconds after
            // DateTime.MinValue.
            return new DateTime(_theValues[index]);
        }

        /// <summary>
        /// Get a String bit of data
        /// </summary>
        public override string GetString(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Get a Guid bit of data
        /// </summary>
        public override Guid GetGuid(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Get an integer bit of data
        /// </summary>
        public override int GetInt(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a short bit of data
        /// </summary>
        public override short GetShort(int index)
        {
            // Values above 32767 are reinterpreted as negative, so 65535 returns -1 and 40000
            // returns -25536.
            return (short)_theValues[index];
        }

        /// <summary>
        /// Get a byte bit of data
        /// </summary>
        public override byte GetByte(int index)
        {
            // Keeps the low 8 bits, so 300 returns 44.
            return (byte)_theValues[index];
        }

        /// <summary>
        /// Get a ushort bit of data
        /// </summary>
        public override ushort GetUShort(int index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Get a uint bit of data
        /// </summary>
        public override uint GetUInt(int index)
        {
            // Widening to uint and ulong is exact, so 65535 stays 65535.
            return _theValues[index];
        }

        /// <summary>
        /// Get a ulong bit of data
        /// </summary>
        public override ulong GetULong(int index)
        {
            return _theValues[index];
        }

        #endregion

        #region Zero cleansing

        public override void MakeValueZero(int index)
        {
            _theValues[index] = 0;
        }

        #endregion

        #region Copying

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            // Only a UShortValueList or a derived class passes this cast.
            var valueList = o as UShortValueList;
            CheckParameter.ForAsFailure(valueList);

            if (valueList != null)
            {
                _theValues.Clear();
                // Copies the ushort values into this list's own storage.
                _theValues.AddRange(valueList._theValues);
            }
        }

        public override void CopyFrom(object o, List<int> indices)
        {
            CheckParameter.ForNull(o);

            var valueList = o as UShortValueList;
            CheckParameter.ForAsFailure(valueList);

            if (valueList != null)
            {
                _theValues.Clear();
                // Selected in index order through GetUShort; duplicates are copied again.
                foreach (var index in indices)
                    _theValues.Add(valueList.GetUShort(index));
            }
        }

        public override void CopyFrom(object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o);

            var valueList = o as UShortValueList;
            CheckParameter.ForAsFailure(valueList);

            if (valueList != null)
            {
                _theValues.Clear();
                // Ranges are inclusive at both ends.
                foreach (PointRange pointRange in indices)
                    for (var i = pointRange.Start; i <= pointRange.End; ++i)
                    {
                        _theValues.Add(valueList.GetUShort(i));
                    }
            }
        }

        #endregion

        #region Fast serialization

        /// <summary>
        /// Writes a 4-byte count, then 2 bytes per element, the same size as the short list but
        /// read back as unsigned.
        /// </summary>
        public override void FastWrite(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer);

            var count = Count;

            writer.Write(count);

            for (var i = 0; i < count; i++)
            {
                writer.Write(_theValues[i]);
            }
        }

        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Existing contents are discarded before reading.
            _theValues.Clear();

            var count = reader.ReadInt32();

            for (var i = 0; i < count; i++)
            {
                // ReadUInt16 matches the 2-byte writes; a short-list block read here turns -1 into
                // 65535.
                _theValues.Add(reader.ReadUInt16());
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Backing store shared by every member of this class.
        /// </summary>
        readonly List<ushort> _theValues = new List<ushort>();
    }
}
