/*
 * Stores one column of result values as shorts in a ListWithBulkOperations<short> behind
 * IResultsColumnValues. Wider numeric inputs are cast down to short and bool is stored as 1 or 0,
 * while Guid, string and DateTime input and default fills other than short throw
 * InvalidOperationException. GetDateTime still works, reading a row's value as a tick count. Write
 * emits a count field and an external block of raw values that Read loads back after an Int32
 * count; members taking another column cast it to ShortResultsColumnValues.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using System.IO;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;
using Immutable2;

namespace CalroVex.Common.ResultsHandler
{
    internal sealed class ShortResultsColumnValues : IResultsColumnValues
    {
        #region Fields

        /// <summary>
        /// Rows in order; Count and Capacity read and set this list directly.
        /// </summary>
        private readonly ListWithBulkOperations<short> _values;
        public const short ZeroValue = 0;

        #endregion Fields

        #region Constructors

        public ShortResultsColumnValues()
        {
            this._values = new ListWithBulkOperations<short>();
        }

        #endregion Constructors

        #region Properties

        public int Count
        {
            get { return this._values.Count; }
        }

        public int Capacity
        {
            get
            {
                return this._values.Capacity;
            }
            set
            {
                this._values.Capacity = value;
            }
        }

        public bool IsNumeric
        {
            get
            {
                return true;
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Replaces this column's contents with the other's via the list's CopyFrom; null throws
        /// ArgumentNullException before the cast.
        /// </summary>
        public void CopyFrom(object o)
        {
            if (o == null)
            {
                throw new ArgumentNullException();
            }

            var otherColumn = (ShortResultsColumnValues)o;
            this._values.CopyFrom(otherColumn._values);
        }

        /// <summary>
        /// Clears this column, then appends the source row at each index in list order; indices [2,
        /// 2] give two copies of row 2.
        /// </summary>
        public void CopyFrom(object o, List<int> indices)
        {
            if (o == null)
            {
                throw new ArgumentNullException();
            }

            var otherColumn = (ShortResultsColumnValues)o;

            var values = this._values;
            values.Clear();
            foreach (var index in indices)
            {
                values.Add(otherColumn.GetShort(index));
            }
       }

        /// <summary>
        /// Each range covers Start through End inclusive, so Start 5, End 5 appends just row 5;
        /// ranges follow one another in collection order.
        /// </summary>
        public void CopyFrom(object o, PointRangeCollection indices)
        {
            if (o == null)
            {
                throw new ArgumentNullException();
            }

            var otherColumn = (ShortResultsColumnValues)o;

            var values = this._values;
            values.Clear();
            foreach (var range in indices)
            {
                for (int index = range.Start; index <= range.End; index++)
                {
                    values.Add(otherColumn.GetShort(index));
                }
            }
        }

        public bool GetBool(int index)
        {
            return this._values[index] != 0;
        }

        /// <summary>
        /// The short is widened to a tick count, so 100 gives a DateTime 100 ticks after
        /// DateTime.MinValue, and a negative value makes the constructor throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DateTime GetDateTime(int index)
        {
            long ticks = _values[index];
            return new DateTime(ticks);
        }

        /// <summary>
        /// Every short fits exactly in a double, float, int and long, so GetDouble, GetFloat,
        /// GetInt and GetLong never lose precision.
        /// </summary>
        public double GetDouble(int index)
        {
            return this._values[index];
        }

        /// <summary>
        /// Reads rows index to index + count - 1 as doubles, e.g. index 0 and count 3 read rows 0,
        /// 1 and 2; count 0 returns an empty array.
        /// </summary>
        public double[] GetDoubles(int index, int count)
        {
            var values = this._values;
            var doubles = new double[count];
            for (int index2 = 0; index2 < count; index2++)
            {
                doubles[index2] = values[index + index2];
            }
            return doubles;
        }

        public float GetFloat(int index)
        {
            return this._values[index];
        }

        public Guid GetGuid(int index)
        {
            throw new InvalidOperationException();
        }

        public int GetInt(int index)
        {
            return this._values[index];
        }

        public long GetLong(int index)
        {
            return this._values[index];
        }

        public short GetShort(int index)
        {
            return this._values[index];
        }

        public string GetString(int index)
        {
            // Formatted with the current culture's number format.
            return this._values[index].ToString();
        }

        /// <summary>
        /// The cast drops any fraction toward zero, so 3.7 stores 3; out-of-range doubles and
        /// floats give an unspecified short rather than an exception.
        /// </summary>
        public void Insert(int index, double value)
        {
            this.Insert(index, (short)value);
        }

        public void Insert(int index, float value)
        {
            this.Insert(index, (short)value);
        }

        /// <summary>
        /// Keeps the low 16 bits, so 70000 stores 4464 (70000 - 65536) and 32768 stores -32768; the
        /// long overload wraps the same way.
        /// </summary>
        public void Insert(int index, int value)
        {
            this.Insert(index, (short)value);
        }

        public void Insert(int index, long value)
        {
            this.Insert(index, (short)value);
        }

        /// <summary>
        /// Every other supported Insert overload converts its value and ends here.
        /// </summary>
        public void Insert(int index, short value)
        {
            var values = this._values;
            values.Insert(index, value);
        }

        public void Insert(int index, Guid value)
        {
            throw new InvalidOperationException();
        }

        public void Insert(int index, string value)
        {
            throw new InvalidOperationException();
        }

        public void Insert(int index, DateTime value)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Stores 1 for true and 0 for false, so GetBool returns the same bool back.
        /// </summary>
        public void Insert(int index, bool value)
        {
            Insert(index, value ? (short)1 : (short)0);
        }

        /// <summary>
        /// Overwrites the row with 0; the row itself stays.
        /// </summary>
        public void MakeValueZero(int index)
        {
            var values = this._values;
            values[index] = ZeroValue;
        }

        /// <summary>
        /// Reads an Int32 count, then that many 2-byte values, replacing the column's previous
        /// rows.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            CheckParameter.ForNull(reader, null);

            int count = reader.ReadInt32();

            Stream baseStream = reader.BaseStream;
            bool canCheckLength = baseStream.CanSeek;
            // Rejects a negative count and, on a seekable stream, one needing more bytes than
            // remain: a count of 4 needs 8 bytes, so 7 remaining bytes throw InvalidDataException.
            if (count < 0 ||
                (canCheckLength && (long)count * sizeof(short) > baseStream.Length - baseStream.Position))
            {
                throw new InvalidDataException();
            }

            var values = _values;
            values.Clear();
            // Capacity is preset only for a count that passed the length check, so an unchecked
            // count from a non-seekable stream does not allocate up front.
            if (canCheckLength)
            {
                values.Capacity = count;
            }

            FileStream fileStream = reader.BaseStream as FileStream;

            // The bulk load fills the buffer that Capacity just sized; other streams read each
            // value with ReadInt16.
            if (fileStream != null && canCheckLength)
            {
                ListWithBulkOperations.UnsafeBulkLoadDataFromFile(_values, fileStream, count);
            }
            else
            {
                for (int index = 0; index < count; index++)
                {
                    values.Add(reader.ReadInt16());
                }
            }
            return true;
        }

        public void RemoveRange(int index, int numberToRemove)
        {
            var values = this._values;
            values.RemoveRange(index, numberToRemove);
        }

        /// <summary>
        /// Truncates toward zero and narrows like Insert, then overwrites the existing row.
        /// </summary>
        public void SetValue(int index, double value)
        {
            this.SetValue(index, (short)value);
        }

        public void SetValue(int index, float value)
        {
            this.SetValue(index, (short)value);
        }

        public void SetValue(int index, int value)
        {
            this.SetValue(index, (short)value);
        }

        /// <summary>
        /// Same 16-bit wrap as Insert: 65537 stores 1.
        /// </summary>
        public void SetValue(int index, long value)
        {
            this.SetValue(index, (short)value);
        }

        public void SetValue(int index, short value)
        {
            var values = this._values;
            values[index] = value;
        }

        public void SetValue(int index, Guid value)
        {
            throw new InvalidOperationException();
        }

        public void SetValue(int index, string value)
        {
            throw new InvalidOperationException();
        }

        public void SetValue(int index, DateTime value)
        {
            throw new InvalidOperationException();
        }

        public void SetValue(int index, bool value)
        {
            SetValue(index, value ? (short)1 : (short)0);
        }

        /// <summary>
        /// Overwrites rows from index on with values[0] onward, each cast to short: index 1, count
        /// 2 with [2.5, -1.9] sets rows 1 and 2 to 2 and -1.
        /// </summary>
        public void SetValues(int index, int count, double[] values)
        {
            var localValues = this._values;
            for (int index1 = 0, index2 = index; index1 < count; index1++, index2++)
            {
                localValues[index2] = (short)values[index1];
            }
        }

        /// <summary>
        /// Takes an entity id from the writer, passing entityIdToUse through, writes the row count,
        /// then the values as an external data field named by a fresh Guid in "n" format, and
        /// returns that id.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            var targetEntityId = writer.GetNextEntityId(entityIdToUse);
            writer.WriteField(targetEntityId, Fields.CountInt32, Count, TargetFormatFlags.AllFormats);
            writer.WriteExternalDataField<Field<object>,
                    ListWithBulkOperations<short>>(targetEntityId, Fields.Int16ValueList,
                    Guid.NewGuid().ToString("n"), _values, (v, w) =>
                    {
                        // A FileStream receives the raw 2-byte values from the list's buffer; any
                        // other stream gets one Write per row in order.
                        FileStream fileStream = w.BaseStream as FileStream;

                        if (fileStream != null)
                        {
                            ListWithBulkOperations.UnsafeBulkWriteDataToFile(v, fileStream);
                        }
                        else
                        {
                            int count = v.Count;
                            for (int index = 0; index < count; index++)
                            {
                                w.Write(v[index]);
                            }
                        }
                    },
                    TargetFormatFlags.AllFormats);
            return targetEntityId;
        }

        public void AddAllValuesFrom(IResultsColumnValues other)
        {
            _values.AddAllValuesFrom(((ShortResultsColumnValues)other)._values);
        }

        public void ReinstateBackupFrom(IResultsColumnValues source)
        {
            _values.ReinstateBackupFrom(((ShortResultsColumnValues)source)._values);
        }

        public void InitializeWithDefaultValues(double value, int count)
        {
            throw new InvalidOperationException();
        }

        public void InitializeWithDefaultValues(float value, int count)
        {
            throw new InvalidOperationException();
        }

        public void InitializeWithDefaultValues(int value, int count)
        {
            throw new InvalidOperationException();
        }

        public void InitializeWithDefaultValues(long value, int count)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// The only fill overload that works here; value and count go to the list.
        /// </summary>
        public void InitializeWithDefaultValues(short value, int count)
        {
            _values.InitializeWithDefaultValues(value, count);
        }

        public void InitializeWithDefaultValues(Guid value, int count)
        {
            throw new InvalidOperationException();
        }

        public void InitializeWithDefaultValues(string value, int count)
        {
            throw new InvalidOperationException();
        }

        public void InitializeWithDefaultValues(DateTime value, int count)
        {
            throw new InvalidOperationException();
        }

        public void InitializeWithDefaultValues(bool value, int count)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// This column is the backup and the argument the source; the comparison drops this
        /// column's first row, so source [1, 2] matches backup [x, 1, 2] for any x.
        /// </summary>
        public bool CheckIfBackupValuesEqualSource(IResultsColumnValues sourceColumn)
        {
            return ListWithBulkOperations.CheckIfSourceAndBackupValuesAreEqual(
                ((ShortResultsColumnValues)sourceColumn)._values, _values);
        }

        #endregion Methods
    }
}
