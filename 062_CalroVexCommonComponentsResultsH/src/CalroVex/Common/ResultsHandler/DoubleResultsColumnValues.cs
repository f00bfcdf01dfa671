/*
 * Holds one column of double results in a ListWithBulkOperations and exposes it through
 * IResultsColumnValues. double is the storage type. The int, short, long, float, bool and DateTime
 * setters and inserters convert to double and go through the double overloads, and the getters
 * cast back. The Guid and string overloads throw InvalidOperationException. The copy, append,
 * backup and comparison methods take another DoubleResultsColumnValues and use its private list,
 * and Read and Write move the column as a count followed by raw doubles, using the list's bulk
 * file routines when the stream is a FileStream.
 */
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Common.ResultsHandler
{
    internal sealed class DoubleResultsColumnValues : IResultsColumnValues
    {
        /// <summary>
        /// MakeValueZero writes this value and GetBool compares against it; any other stored value,
        /// including NaN, reads as true.
        /// </summary>
        public const double ZeroValue = 0.0;

        public DoubleResultsColumnValues()
        {
            _values = new ListWithBulkOperations<double>();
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
                return true;
            }
        }

        /// <summary>
        /// Copies the given DoubleResultsColumnValues into this <see cref="DoubleResultsColumnValues"/> instance.
        /// The number of items in the passed in <paramref name="o"/> object will be the new size of this
        /// <see cref="DoubleResultsColumnValues"/> object.
        /// </summary>
        public void CopyFrom(object o)
        {
            if (o == null)
            {
                throw new System.ArgumentNullException();
            }

            // The cast throws InvalidCastException when o is a column of another type.
            DoubleResultsColumnValues doubleResultsColumnValues = (DoubleResultsColumnValues)o;

            _values.CopyFrom(doubleResultsColumnValues._values);
        }

        /// <summary>
        /// Copies the given DoubleResultsColumnValues into a <see cref="DoubleResultsColumnValues"/> instance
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

            DoubleResultsColumnValues doubleResultsColumnValues = (DoubleResultsColumnValues)o;
            ListWithBulkOperations<double> valueList = _values;

            // Clears, then appends the source value at each index in the order given. A repeated
            // index is copied twice, and an empty indices list leaves the column empty.
            valueList.Clear();
            foreach (int idx in indices)
            {
                valueList.Add(doubleResultsColumnValues.GetDouble(idx));
            }
        }

        /// <summary>
        /// Copies the given DoubleResultsColumnValues into a <see cref="DoubleResultsColumnValues"/> instance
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

            DoubleResultsColumnValues doubleResultsColumnValues = (DoubleResultsColumnValues)o;
            ListWithBulkOperations<double> valueList = _values;

            valueList.Clear();
            foreach (PointRange pr in indices)
            {
                // Bounds are inclusive: a range 5..7 appends three values, and Start greater than
                // End appends none.
                for (int i = pr.Start; i <= pr.End; i++)
                {
                    valueList.Add(doubleResultsColumnValues.GetDouble(i));
                }
            }
        }

        public bool GetBool(int index)
        {
            return _values[index] != ZeroValue;
        }

        public System.DateTime GetDateTime(int index)
        {
            // Treats the stored double as a tick count and truncates any fraction, so 12.9 gives
            // tick 12. A negative or too large value makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            return new System.DateTime((long)_values[index]);
        }

        public double GetDouble(int index)
        {
            return _values[index];
        }

        public double[] GetDoubles(int index, int count)
        {
            ListWithBulkOperations<double> valueList = _values;
            // Returns a new array, so later changes to the column do not show in it; a count of 0
            // gives an empty array.
            double[] returnValues = new double[count];
            for (int i = 0; i < count; i++)
            {
                returnValues[i] = valueList[index + i];
            }

            return returnValues;
        }

        public float GetFloat(int index)
        {
            return (float)_values[index];
        }

        public System.Guid GetGuid(int index)
        {
            throw new System.InvalidOperationException();
        }

        public int GetInt(int index)
        {
            // The cast truncates toward zero, so 2.7 gives 2 and -2.7 gives -2. In the default
            // unchecked context a value outside the int range gives an unspecified result rather
            // than an exception; the same holds for GetLong and GetShort.
            return (int)_values[index];
        }

        public long GetLong(int index)
        {
            return (long)_values[index];
        }

        public short GetShort(int index)
        {
            return (short)_values[index];
        }

        public string GetString(int index)
        {
            // Uses the current culture, so the decimal separator depends on the calling thread,
            // unlike the invariant formatting of the DateTime column.
            return _values[index].ToString();
        }

        public void Insert(int index, double value)
        {
            _values.Insert(index, value);
        }

        public void Insert(int index, float value)
        {
            Insert(index, (double)value);
        }

        public void Insert(int index, int value)
        {
            Insert(index, (double)value);
        }

        public void Insert(int index, long value)
        {
            // A long above 2^53, about 9.0e15, cannot always be stored exactly and is rounded to
            // the nearest double.
            Insert(index, (double)value);
        }

        public void Insert(int index, short value)
        {
            Insert(index, (double)value);
        }

        public void Insert(int index, System.Guid value)
        {
            throw new System.InvalidOperationException();
        }

        public void Insert(int index, string value)
        {
            throw new System.InvalidOperationException();
        }

        public void Insert(int index, System.DateTime value)
        {
            // Stores the tick count as a double. Present-day ticks near 6.3e17 lie between 2^59
            // and 2^60, where adjacent doubles are 128 apart, so GetDateTime can return a time up
            // to 64 ticks away from the one inserted.
            Insert(index, (double)value.Ticks);
        }

        public void Insert(int index, bool value)
        {
            // true is stored as 1.0 and false as 0.0, by way of the float overload; SetValue(bool)
            // stores the same values.
            Insert(index, value ? 1.0f : 0.0f);
        }

        public void MakeValueZero(int index)
        {
            _values[index] = ZeroValue;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            CheckParameter.ForNull(reader, null);

            int count = reader.ReadInt32();
            // Each value takes 8 bytes, so count doubles must fit in what is left of a seekable
            // stream.
            CheckCount(reader, count, sizeof(double));
            ListWithBulkOperations<double> valueList = _values;
            valueList.Clear();
            // Sizing the list to count before loading lets either path below fill it without
            // regrowing.
            valueList.Capacity = count;
            // A FileStream goes to the list's bulk loader for count values; any other stream is
            // read one ReadDouble at a time. Both paths start just after the Int32 count.
            FileStream fs = reader.BaseStream as FileStream;
            if (fs != null)
            {
                _values.UnsafeBulkLoadDataFromFile(fs, count);
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    valueList.Add(reader.ReadDouble());
                }
            }

            return true;
        }

        /// <summary>
        /// Rejects a negative count, and on a seekable stream a count needing more bytes than
        /// remain: 100 doubles need 800 bytes. Multiplying as long keeps a large count from
        /// overflowing int.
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

        /// <summary>
        /// Set a value at the given index.
        /// </summary>
        public void SetValue(int index, double value)
        {
            _values[index] = value;
        }

        public void SetValue(int index, float value)
        {
            SetValue(index, (double)value);
        }

        public void SetValue(int index, int value)
        {
            SetValue(index, (double)value);
        }

        public void SetValue(int index, long value)
        {
            SetValue(index, (double)value);
        }

        public void SetValue(int index, short value)
        {
            SetValue(index, (double)value);
        }

        public void SetValue(int index, System.Guid value)
        {
            throw new System.InvalidOperationException();
        }

        public void SetValue(int index, string value)
        {
            throw new System.InvalidOperationException();
        }

        public void SetValue(int index, System.DateTime value)
        {
            SetValue(index, (double)value.Ticks);
        }

        public void SetValue(int index, bool value)
        {
            SetValue(index, value ? 1.0 : 0.0);
        }

        public void SetValues(int index, int count, double[] values)
        {
            ListWithBulkOperations<double> valueList = _values;
            // Overwrites slots index to index+count-1 with values[0] onward without conversion,
            // and never grows the list.
            for (int i = 0, dstIndex = index; i < count; i++, dstIndex++)
            {
                valueList[dstIndex] = values[i];
            }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Gets the entity id, writes the value count under it and adds an external data field
            // named by a new GUID in n format. The delegate supplies the bytes for that field, and
            // the method returns the id.
            EntityId baseEntityId = writer.GetNextEntityId(entityIdToUse);
            writer.WriteField(baseEntityId, Fields.CountInt32, Count, TargetFormatFlags.Binary | TargetFormatFlags.Ascii);

            const TargetFormatFlags flags = TargetFormatFlags.Binary | TargetFormatFlags.Ascii;
            writer.WriteExternalDataField(baseEntityId, Fields.DoubleValueList, System.Guid.NewGuid().ToString("n"), _values,
                delegate (ListWithBulkOperations<double> v, BinaryWriter bw)
                {
                    // Writing to a FileStream uses the list's bulk writer. Any other stream gets
                    // each double through BinaryWriter, 8 bytes apiece, which is what the
                    // non-FileStream path in Read reads back.
                    FileStream fs = bw.BaseStream as FileStream;
                    if (fs != null)
                    {
                        v.UnsafeBulkWriteDataToFile(fs);
                    }
                    else
                    {
                        for (int i = 0, n = v.Count; i < n; i++)
                        {
                            bw.Write(v[i]);
                        }
                    }
                }, flags);

            return baseEntityId;
        }

        public void AddAllValuesFrom(IResultsColumnValues other)
        {
            // Appends the other column's values through the list's bulk operation; a column of
            // another type fails the cast with InvalidCastException.
            DoubleResultsColumnValues otherDoubleResultsColumnValues = (DoubleResultsColumnValues)other;
            _values.AddAllValuesFrom(otherDoubleResultsColumnValues._values);
        }

        public void ReinstateBackupFrom(IResultsColumnValues source)
        {
            DoubleResultsColumnValues otherDoubleResultsColumnValues = (DoubleResultsColumnValues)source;
            // Hands source's private list to this list's ReinstateBackupFrom after the cast checks
            // its type.
            _values.ReinstateBackupFrom(otherDoubleResultsColumnValues._values);
        }

        public void InitializeWithDefaultValues(double value, int count)
        {
            // This is the only InitializeWithDefaultValues overload that works here; the float,
            // int and other overloads throw instead of converting.
            _values.InitializeWithDefaultValues(value, count);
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

        public void InitializeWithDefaultValues(System.Guid value, int count)
        {
            throw new System.InvalidOperationException();
        }

        public void InitializeWithDefaultValues(string value, int count)
        {
            throw new System.InvalidOperationException();
        }

        public void InitializeWithDefaultValues(System.DateTime value, int count)
        {
            throw new System.InvalidOperationException();
        }

        public void InitializeWithDefaultValues(bool value, int count)
        {
            throw new System.InvalidOperationException();
        }

        public bool CheckIfBackupValuesEqualSource(IResultsColumnValues sourceColumn)
        {
            DoubleResultsColumnValues other = (DoubleResultsColumnValues)sourceColumn;
            // Passes the source column's list first and this column's list second; a column of
            // another type fails the cast.
            return ListWithBulkOperations.CheckIfSourceAndBackupValuesAreEqual(other._values, _values);
        }

        /// <summary>
        /// The column's only state, which every accessor and serializer reads or replaces.
        /// </summary>
        private readonly ListWithBulkOperations<double> _values;
    }
}
