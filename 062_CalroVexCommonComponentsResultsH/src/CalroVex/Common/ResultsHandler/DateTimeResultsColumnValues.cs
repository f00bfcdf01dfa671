/*
 * Holds one column of DateTime results in a ListWithBulkOperations and exposes it through
 * IResultsColumnValues, so callers can read and write the column with typed getters and setters.
 * DateTime is the storage type. The double, float and long overloads go through the DateTime
 * overloads by treating the number as a tick count. The int, short, bool, Guid and string
 * overloads throw InvalidOperationException. CopyFrom, AddAllValuesFrom and ReinstateBackupFrom
 * take another DateTimeResultsColumnValues and work on its private list directly, and Read and
 * Write move the column as a count followed by one Int64 tick value per entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Common.ResultsHandler
{
    /// <summary>
    /// IsNumeric reports false, yet GetDouble, GetLong and GetFloat still answer with tick counts
    /// instead of throwing, so numeric readers of this column get ticks.
    /// </summary>
    internal sealed class DateTimeResultsColumnValues : IResultsColumnValues
    {
        public DateTimeResultsColumnValues()
        {
            // The list starts empty; setting Capacity before a large fill lets it allocate once
            // instead of growing step by step.
            _values = new ListWithBulkOperations<DateTime>();
        }

        public int Count
        {
            get
            {
                return _values.Count;
            }
        }

        public int Capacity
        {
            get
            {
                return _values.Capacity;
            }
            set
            {
                _values.Capacity = value;
            }
        }

        public bool IsNumeric
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// MakeValueZero writes this value. DateTime.MinValue has tick count 0, so GetLong and
        /// GetDouble on a zeroed slot return 0.
        /// </summary>
        public static readonly DateTime ZeroValue = DateTime.MinValue;

        /// <summary>
        /// Copies the given DateTimeResultsColumnValues into this <see cref="DateTimeResultsColumnValues"/> instance.
        /// The number of items in the passed in <paramref name="o"/> object will be the new size of this
        /// <see cref="DateTimeResultsColumnValues"/> object.
        /// </summary>
        public void CopyFrom(object o)
        {
            if (o == null)
            {
                throw new System.ArgumentNullException();
            }

            // The cast throws InvalidCastException when o is a column of another type, so a double
            // or Guid column cannot be copied into this one.
            DateTimeResultsColumnValues doubleResultsColumnValues = (DateTimeResultsColumnValues)o;

            _values.CopyFrom(doubleResultsColumnValues._values);
        }

        /// <summary>
        /// Copies the given DateTimeResultsColumnValues into a <see cref="DateTimeResultsColumnValues"/> instance
        /// using the passed in List of <paramref name="indices"/> to select which values from the passed in
        /// <paramref name="o"/> to copy.
        /// The capacity of the passed in object will be maintained but the Size of this instance will be
        /// adjusted to <c>indices.Count</c>.
        /// </summary>
        public void CopyFrom(object o, List<int> indices)
        {
            if (o == null)
            {
                throw new System.ArgumentNullException();
            }

            DateTimeResultsColumnValues doubleResultsColumnValues = (DateTimeResultsColumnValues)o;
            ListWithBulkOperations<DateTime> valueList = _values;

            // The list is cleared and then refilled in the order of indices, reading each index
            // through the source's GetDateTime. A repeated index is copied twice, and an empty
            // indices list leaves this column empty.
            valueList.Clear();
            foreach (int idx in indices)
            {
                valueList.Add(doubleResultsColumnValues.GetDateTime(idx));
            }
        }

        /// <summary>
        /// Copies the given DateTimeResultsColumnValues into a <see cref="DateTimeResultsColumnValues"/> instance
        /// using the passed in <paramref name="indices"/> to select which values from the passed in
        /// <paramref name="o"/> to copy.
        /// The capacity of the passed in object will be maintained but the Size of this instance will be
        /// adjusted to total number of indices in the passed in <paramref name="indices"/>.
        /// </summary>
        public void CopyFrom(object o, PointRangeCollection indices)
        {
            if (o == null)
            {
                throw new System.ArgumentNullException();
            }

            DateTimeResultsColumnValues doubleResultsColumnValues = (DateTimeResultsColumnValues)o;
            ListWithBulkOperations<DateTime> valueList = _values;

            valueList.Clear();
            foreach (PointRange pr in indices)
            {
                // PointRange bounds are inclusive. A range 2..4 appends the values at 2, 3 and 4,
                // and a range whose Start is greater than End appends nothing.
                for (int i = pr.Start; i <= pr.End; i++)
                {
                    valueList.Add(doubleResultsColumnValues.GetDateTime(i));
                }
            }
        }

        public bool GetBool(int index)
        {
            throw new System.InvalidOperationException();
        }

        public DateTime GetDateTime(int index)
        {
            return _values[index];
        }

        public double GetDouble(int index)
        {
            // Returns the raw tick count as a double. Ticks of present-day dates lie near 6.3e17,
            // above 2^53, so the double is the nearest representable value rather than always the
            // exact count.
            return _values[index].Ticks;
        }

        public double[] GetDoubles(int index, int count)
        {
            ListWithBulkOperations<DateTime> valueList = _values;
            // Builds a new array of count tick values read from index onward; a count of 0 gives
            // an empty array.
            double[] returnValues = new double[count];
            for (int i = 0; i < count; i++)
            {
                returnValues[i] = valueList[index + i].Ticks;
            }

            return returnValues;
        }

        public float GetFloat(int index)
        {
            // A float keeps 24 bits of precision. A tick count near 6.3e17 lies between 2^59 and
            // 2^60, so it rounds to a multiple of 2^36 ticks, which is about 1.9 hours.
            return (float)_values[index].Ticks;
        }

        public Guid GetGuid(int index)
        {
            throw new System.InvalidOperationException();
        }

        public int GetInt(int index)
        {
            throw new System.InvalidOperationException();
        }

        public long GetLong(int index)
        {
            return _values[index].Ticks;
        }

        public short GetShort(int index)
        {
            throw new System.InvalidOperationException();
        }

        public string GetString(int index)
        {
            // Formats with the invariant culture, so the text is the same whatever culture the
            // calling thread uses.
            return _values[index].ToString(CultureInfo.InvariantCulture);
        }

        public void Insert(int index, double value)
        {
            // The double is truncated to a whole tick count, so 12.9 becomes tick 12. The DateTime
            // constructor throws ArgumentOutOfRangeException for a negative count or one above
            // DateTime.MaxValue.Ticks.
            Insert(index, new DateTime((long)value));
        }

        public void Insert(int index, float value)
        {
            // A float holds whole numbers exactly only up to 2^24, so most real tick counts arrive
            // here already rounded before the truncation to long.
            Insert(index, new DateTime((long)value));
        }

        public void Insert(int index, int value)
        {
            throw new System.InvalidOperationException();
        }

        public void Insert(int index, long value)
        {
            Insert(index, new DateTime(value));
        }

        public void Insert(int index, short value)
        {
            throw new System.InvalidOperationException();
        }

        public void Insert(int index, Guid value)
        {
            throw new System.InvalidOperationException();
        }

        public void Insert(int index, string value)
        {
            throw new System.InvalidOperationException();
        }

        public void Insert(int index, DateTime value)
        {
            _values.Insert(index, value);
        }

        public void Insert(int index, bool value)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Keeps the slot and the Count unchanged and only replaces the value with ZeroValue.
        /// </summary>
        public void MakeValueZero(int index)
        {
            _values[index] = ZeroValue;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            CheckParameter.ForNull(reader, null);

            // The stream must hold an Int32 count followed by that many Int64 tick values.
            int count = reader.ReadInt32();
            CheckCount(reader, count, sizeof(long));
            ListWithBulkOperations<DateTime> valueList = _values;
            valueList.Clear();
            // Sizing the list to count first lets the loop below append every value without
            // regrowing.
            valueList.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                // Every value is read one at a time, with no FileStream bulk path here. Each Int64
                // goes through the DateTime constructor, which throws for a tick count outside the
                // DateTime range.
                valueList.Add(new DateTime(reader.ReadInt64()));
            }

            return true;
        }

        /// <summary>
        /// Rejects a negative count. On a seekable stream it also rejects a count whose bytes would
        /// run past the end: for count 10 and element size 8, 80 bytes must remain, so 72 remaining
        /// throws InvalidDataException. The product is taken as long so a large count cannot
        /// overflow int. On a non-seekable stream only the sign is checked.
        /// </summary>
        private static void CheckCount(BinaryReader reader, int count, int elementSize)
        {
            Stream stream = reader.BaseStream;
            if (count < 0 || (stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position))
            {
                throw new InvalidDataException("Value count does not match the remaining data.");
            }
        }

        public void RemoveRange(int index, int numberToRemove)
        {
            _values.RemoveRange(index, numberToRemove);
        }

        public void SetValue(int index, double value)
        {
            SetValue(index, new DateTime((long)value));
        }

        public void SetValue(int index, float value)
        {
            SetValue(index, new DateTime((long)value));
        }

        public void SetValue(int index, int value)
        {
            throw new System.InvalidOperationException();
        }

        public void SetValue(int index, long value)
        {
            SetValue(index, new DateTime(value));
        }

        public void SetValue(int index, short value)
        {
            throw new System.InvalidOperationException();
        }

        public void SetValue(int index, Guid value)
        {
            throw new System.InvalidOperationException();
        }

        public void SetValue(int index, string value)
        {
            throw new System.InvalidOperationException();
        }

        public void SetValue(int index, DateTime value)
        {
            _values[index] = value;
        }

        public void SetValue(int index, bool value)
        {
            throw new System.InvalidOperationException();
        }

        public void SetValues(int index, int count, double[] values)
        {
            ListWithBulkOperations<DateTime> valueList = _values;
            for (int i = 0, dstIndex = index; i < count; i++, dstIndex++)
            {
                // Overwrites the existing slots index to index+count-1 with values[0] onward,
                // truncating each double to a tick count; it never grows the list.
                valueList[dstIndex] = new DateTime((long)values[i]);
            }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Gets the entity id for this column and writes the value count under it. It then adds
            // an external data field named by a new GUID in n format (32 hex digits, no hyphens),
            // and returns the id.
            EntityId baseEntityId = writer.GetNextEntityId(entityIdToUse);
            writer.WriteField(baseEntityId, Fields.CountInt32, Count, TargetFormatFlags.Binary | TargetFormatFlags.Ascii);

            const TargetFormatFlags flags = TargetFormatFlags.Binary | TargetFormatFlags.Ascii;
            writer.WriteExternalDataField(baseEntityId, Fields.DateTimeValueList, System.Guid.NewGuid().ToString("n"), _values,
                delegate (ListWithBulkOperations<DateTime> v, BinaryWriter bw)
                {
                    // Each entry goes out as its Int64 tick count, the layout Read expects after
                    // its count.
                    for (int i = 0, n = v.Count; i < n; i++)
                    {
                        bw.Write(v[i].Ticks);
                    }
                }, flags);

            return baseEntityId;
        }

        public void AddAllValuesFrom(IResultsColumnValues other)
        {
            // Appends through the list's own bulk operation. A column of another type fails the
            // cast with InvalidCastException.
            DateTimeResultsColumnValues otherDoubleResultsColumnValues = (DateTimeResultsColumnValues)other;
            _values.AddAllValuesFrom(otherDoubleResultsColumnValues._values);
        }

        public void ReinstateBackupFrom(IResultsColumnValues source)
        {
            DateTimeResultsColumnValues otherDoubleResultsColumnValues = (DateTimeResultsColumnValues)source;
            // Passes source's private list to this list's ReinstateBackupFrom; a column of another
            // type fails the cast first.
            _values.ReinstateBackupFrom(otherDoubleResultsColumnValues._values);
        }

        public void InitializeWithDefaultValues(double value, int count)
        {
            throw new System.InvalidOperationException();
        }

        public void InitializeWithDefaultValues(float value, int count)
        {
            throw new System.InvalidOperationException();
        }

        public void InitializeWithDefaultValues(int value, int count)
        {
            throw new System.InvalidOperationException();
        }

        public void InitializeWithDefaultValues(long value, int count)
        {
            throw new System.InvalidOperationException();
        }

        public void InitializeWithDefaultValues(short value, int count)
        {
            throw new System.InvalidOperationException();
        }

        public void InitializeWithDefaultValues(Guid value, int count)
        {
            throw new System.InvalidOperationException();
        }

        public void InitializeWithDefaultValues(string value, int count)
        {
            throw new System.InvalidOperationException();
        }

        public void InitializeWithDefaultValues(DateTime value, int count)
        {
            // This is the only InitializeWithDefaultValues overload that works here; every other
            // one throws InvalidOperationException.
            _values.InitializeWithDefaultValues(value, count);
        }

        public void InitializeWithDefaultValues(bool value, int count)
        {
            throw new System.InvalidOperationException();
        }

        public bool CheckIfBackupValuesEqualSource(IResultsColumnValues sourceColumn)
        {
            // No comparison is made for DateTime columns, and every call throws
            // NotSupportedException, whereas the double and Guid columns compare their lists.
            throw new NotSupportedException("DateTime values cannot be compared using this function");
        }

        /// <summary>
        /// The column's only state, which every getter, setter, copy and serializer reads or
        /// replaces.
        /// </summary>
        private readonly ListWithBulkOperations<DateTime> _values;
    }
}
