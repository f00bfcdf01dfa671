/*
 * Stores one column of result values as bools in a ListWithBulkOperations<bool> behind
 * IResultsColumnValues. Numeric getters report true and false as 1 and 0, and numeric Insert and
 * SetValue overloads store any nonzero input as true. Guid and DateTime reads, Guid, string and
 * DateTime writes, and default fills other than bool throw InvalidOperationException. Write emits
 * a count field and an external block of raw values, and Read loads such values back after an
 * Int32 count. Members taking another column cast it to BoolResultsColumnValues, so both sides
 * must hold bools.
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
    internal sealed class BoolResultsColumnValues : IResultsColumnValues
    {
        #region Fields

        /// <summary>
        /// Rows in order; Count and Capacity pass straight through to this list.
        /// </summary>
        private readonly ListWithBulkOperations<bool> _values;
        public const bool ZeroValue = false;

        #endregion Fields

        #region Constructors

        public BoolResultsColumnValues()
        {
            _values = new ListWithBulkOperations<bool>();
        }

        #endregion Constructors

        #region Properties
        public int Count
        {
            get { return _values.Count; }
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

        /// <summary>
        /// False even though the numeric getters still return 1 or 0 for each row.
        /// </summary>
        public bool IsNumeric
        {
            get
            {
                return false;
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Replaces this column's contents with the other column's through the list's CopyFrom;
        /// null throws ArgumentNullException.
        /// </summary>
        public void CopyFrom(object o)
        {
            if (o == null)
            {
                throw new ArgumentNullException();
            }

            var otherColumn = (BoolResultsColumnValues)o;
            _values.CopyFrom(otherColumn._values);
        }

        /// <summary>
        /// Clears this column, then appends the source row at each index in list order, so indices
        /// [4, 1, 4] give three rows with row 4 twice.
        /// </summary>
        public void CopyFrom(object o, List<int> indices)
        {
            if (o == null)
            {
                throw new ArgumentNullException();
            }

            var otherColumn = (BoolResultsColumnValues)o;

            var values = _values;
            values.Clear();
            foreach (var index in indices)
            {
                values.Add(otherColumn.GetBool(index));
            }
        }

        /// <summary>
        /// Ranges are inclusive at both ends: Start 2, End 4 appends rows 2, 3 and 4. A range whose
        /// End is below Start adds nothing.
        /// </summary>
        public void CopyFrom(object o, PointRangeCollection indices)
        {
            if (o == null)
            {
                throw new ArgumentNullException();
            }

            var otherColumn = (BoolResultsColumnValues)o;

            var values = _values;
            values.Clear();
            foreach (var range in indices)
            {
                for (int index = range.Start; index <= range.End; index++)
                {
                    values.Add(otherColumn.GetBool(index));
                }
            }
        }

        public bool GetBool(int index)
        {
            return _values[index];
        }

        public DateTime GetDateTime(int index)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// true gives 1.0 and false 0.0; the float, int, long and short getters use the same
        /// mapping.
        /// </summary>
        public double GetDouble(int index)
        {
            return _values[index] ? 1.0 : 0.0;
        }

        /// <summary>
        /// Reads rows index to index + count - 1, e.g. index 3 and count 2 read rows 3 and 4; count
        /// 0 returns an empty array.
        /// </summary>
        public double[] GetDoubles(int index, int count)
        {
            var values = _values;
            var doubles = new double[count];
            for (int index2 = 0; index2 < count; index2++)
            {
                doubles[index2] = values[index + index2] ? 1.0 : 0.0;
            }
            return doubles;
        }

        public float GetFloat(int index)
        {
            return _values[index] ? 1.0f : 0.0f;
        }

        public Guid GetGuid(int index)
        {
            throw new InvalidOperationException();
        }

        public int GetInt(int index)
        {
            return _values[index] ? 1 : 0;
        }

        public long GetLong(int index)
        {
            return _values[index] ? 1L : 0L;
        }

        public short GetShort(int index)
        {
            return (short)(_values[index] ? 1 : 0);
        }

        public string GetString(int index)
        {
            // Text comes from the Yes and No resources, not from bool.ToString.
            return _values[index] ? Properties.Resources.Yes : Properties.Resources.No;
        }

        /// <summary>
        /// Nonzero means true: 2.5 and -1 give true, -0.0 equals 0.0 and gives false, and NaN is
        /// unequal to 0.0 so it gives true. The float, int, long and short overloads use the same
        /// test.
        /// </summary>
        public void Insert(int index, double value)
        {
            Insert(index, value != 0.0);
        }

        public void Insert(int index, float value)
        {
            Insert(index, value != 0.0f);
        }

        public void Insert(int index, int value)
        {
            Insert(index, value != 0);
        }

        public void Insert(int index, long value)
        {
            Insert(index, value != 0L);
        }

        public void Insert(int index, short value)
        {
            Insert(index, value != 0);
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
        /// Every numeric Insert overload ends here with its converted value.
        /// </summary>
        public void Insert(int index, bool value)
        {
            var values = _values;
            values.Insert(index, value);
        }

        /// <summary>
        /// Overwrites the row with false; the row itself stays.
        /// </summary>
        public void MakeValueZero(int index)
        {
            var values = _values;
            values[index] = ZeroValue;
        }

        /// <summary>
        /// Reads an Int32 count, then that many values, replacing the column's previous rows.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            CheckParameter.ForNull(reader, null);

            int count = reader.ReadInt32();

            Stream baseStream = reader.BaseStream;
            bool canCheckLength = baseStream.CanSeek;
            // Rejects a negative count and, on a seekable stream, a count needing more bytes than
            // remain: 10 values with 6 bytes left throw InvalidDataException.
            if (count < 0 ||
                (canCheckLength && (long)count * sizeof(bool) > baseStream.Length - baseStream.Position))
            {
                throw new InvalidDataException();
            }

            var values = _values;
            values.Clear();
            // Capacity is preset only when the count was checked against the stream length; a
            // non-seekable stream's count is unchecked, so the list grows value by value instead.
            if (canCheckLength)
            {
                values.Capacity = count;
            }

            FileStream fileStream = reader.BaseStream as FileStream;

            // The bulk load copies file bytes straight into the list's buffer, which the preset
            // Capacity sized; other streams read one value at a time.
            if (fileStream != null && canCheckLength)
            {
                ListWithBulkOperations.UnsafeBulkLoadDataFromFile(_values, fileStream, count);
            }
            else
            {
                for (int index = 0; index < count; index++)
                {
                    values.Add(reader.ReadBoolean());
                }
            }
            return true;
        }

        public void RemoveRange(int index, int numberToRemove)
        {
            var values = _values;
            values.RemoveRange(index, numberToRemove);
        }

        /// <summary>
        /// Same nonzero test as Insert, but the existing row is overwritten instead of a row being
        /// added.
        /// </summary>
        public void SetValue(int index, double value)
        {
            SetValue(index, value != 0.0);
        }

        public void SetValue(int index, float value)
        {
            SetValue(index, value != 0.0f);
        }

        public void SetValue(int index, int value)
        {
            SetValue(index, value != 0);
        }

        public void SetValue(int index, long value)
        {
            SetValue(index, value != 0L);
        }

        public void SetValue(int index, short value)
        {
            SetValue(index, value != 0);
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
            var values = _values;
            values[index] = value;
        }

        /// <summary>
        /// Overwrites rows from index on with values[0] onward, nonzero becoming true: index 5,
        /// count 2 sets rows 5 and 6 from values[0] and values[1].
        /// </summary>
        public void SetValues(int index, int count, double[] values)
        {
            var localValues = _values;
            for (int index1 = 0, index2 = index; index1 < count; index1++, index2++)
            {
                localValues[index2] = values[index1] != 0.0;
            }
        }

        /// <summary>
        /// Takes an entity id from the writer, passing entityIdToUse through, writes the row count,
        /// then the values as an external data field named by a new Guid in "n" format, 32 hex
        /// digits with no hyphens, so every call gets a fresh name. Returns that entity id.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            var targetEntityId = writer.GetNextEntityId(entityIdToUse);

            writer.WriteField(targetEntityId, Fields.CountInt32, Count, TargetFormatFlags.AllFormats);
            writer.WriteExternalDataField<Field<object>,
                    ListWithBulkOperations<bool>>(targetEntityId, Fields.BooleanValueList,
                    Guid.NewGuid().ToString("n"), _values, (v, w) =>
                    {
                        // A FileStream receives the list's buffer as raw bytes; any other stream
                        // gets one Write per row in order.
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

        /// <summary>
        /// Appends the other column's rows through the list.
        /// </summary>
        public void AddAllValuesFrom(IResultsColumnValues other)
        {
            _values.AddAllValuesFrom(((BoolResultsColumnValues)other)._values);
        }

        /// <summary>
        /// Restores this column from source through the list's ReinstateBackupFrom.
        /// </summary>
        public void ReinstateBackupFrom(IResultsColumnValues source)
        {
            _values.ReinstateBackupFrom(((BoolResultsColumnValues)source)._values);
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

        public void InitializeWithDefaultValues(short value, int count)
        {
            throw new InvalidOperationException();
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

        /// <summary>
        /// Only this overload fills the column; it passes value and count to the list.
        /// </summary>
        public void InitializeWithDefaultValues(bool value, int count)
        {
            _values.InitializeWithDefaultValues(value, count);
        }

        /// <summary>
        /// This column is the backup and the argument the source, so the byte comparison skips this
        /// column's first row: source [true, false] matches backup [x, true, false] for any x.
        /// </summary>
        public bool CheckIfBackupValuesEqualSource(IResultsColumnValues sourceColumn)
        {
            return ListWithBulkOperations.CheckIfSourceAndBackupValuesAreEqual(
                ((BoolResultsColumnValues)sourceColumn)._values, _values);
        }

        #endregion Methods
    }
}
