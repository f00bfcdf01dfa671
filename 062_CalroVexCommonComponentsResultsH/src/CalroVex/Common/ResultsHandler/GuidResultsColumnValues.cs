/*
 * Holds one column of Guid results in a ListWithBulkOperations and exposes it through
 * IResultsColumnValues. Only the Guid overloads of Insert, SetValue and
 * InitializeWithDefaultValues, plus GetGuid and GetString, do any work. Every other typed
 * accessor, GetDoubles and SetValues throw InvalidOperationException. The copy, append, backup and
 * comparison methods expect another GuidResultsColumnValues and use its private list. Read and
 * Write move the column as a count followed by 16 bytes per Guid. For a FileStream they use the
 * list's bulk file routines; otherwise Read uses the Guid(byte[]) constructor and Write sends
 * bytes one at a time through WriteGuid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Common.ResultsHandler
{
    /// <summary>
    /// IsNumeric reports false, and unlike the DateTime column no numeric getter returns a value
    /// here.
    /// </summary>
    internal sealed class GuidResultsColumnValues : IResultsColumnValues
    {
        public GuidResultsColumnValues()
        {
            _values = new ListWithBulkOperations<Guid>();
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
        /// MakeValueZero writes this value into a slot without changing Count.
        /// </summary>
        public static readonly Guid ZeroValue = Guid.Empty;

        /// <summary>
        /// Copies the given GuidResultsColumnValues into this <see cref="GuidResultsColumnValues"/> instance.
        /// The number of items in the passed in <paramref name="o"/> object will be the new size of this
        /// <see cref="GuidResultsColumnValues"/> object.
        /// </summary>
        public void CopyFrom(object o)
        {
            if (o == null)
            {
                throw new ArgumentNullException();
            }

            // The cast throws InvalidCastException when o is a column of another type, so only
            // Guid columns can be copied in.
            GuidResultsColumnValues doubleResultsColumnValues = (GuidResultsColumnValues)o;

            _values.CopyFrom(doubleResultsColumnValues._values);
        }

        /// <summary>
        /// Copies the given GuidResultsColumnValues into a <see cref="GuidResultsColumnValues"/> instance
        /// using the passed in List of <paramref name="indices"/> to select which values from the passed in
        /// <paramref name="o"/> to copy.
        /// The capacity of the passed in object will be maintained but the Size of this instance will be
        /// adjusted to <c>indices.Count</c>.
        /// </summary>
        public void CopyFrom(object o, List<int> indices)
        {
            if (o == null)
            {
                throw new ArgumentNullException();
            }

            GuidResultsColumnValues doubleResultsColumnValues = (GuidResultsColumnValues)o;
            ListWithBulkOperations<Guid> valueList = _values;

            // Clears, then appends the Guid at each index in the order given through the source's
            // GetGuid. A repeated index is copied twice, and an empty indices list leaves the
            // column empty.
            valueList.Clear();
            foreach (int idx in indices)
            {
                valueList.Add(doubleResultsColumnValues.GetGuid(idx));
            }
        }

        /// <summary>
        /// Copies the given GuidResultsColumnValues into a <see cref="GuidResultsColumnValues"/> instance
        /// using the passed in <paramref name="indices"/> to select which values from the passed in
        /// <paramref name="o"/> to copy.
        /// The capacity of the passed in object will be maintained but the Size of this instance will be
        /// adjusted to total number of indices in the passed in <paramref name="indices"/>.
        /// </summary>
        public void CopyFrom(object o, PointRangeCollection indices)
        {
            if (o == null)
            {
                throw new ArgumentNullException();
            }

            GuidResultsColumnValues doubleResultsColumnValues = (GuidResultsColumnValues)o;
            ListWithBulkOperations<Guid> valueList = _values;

            valueList.Clear();
            foreach (PointRange pr in indices)
            {
                // Bounds are inclusive: a range 0..0 appends one Guid, and a range with Start
                // greater than End appends none.
                for (int i = pr.Start; i <= pr.End; i++)
                {
                    valueList.Add(doubleResultsColumnValues.GetGuid(i));
                }
            }
        }

        public bool GetBool(int index)
        {
            throw new InvalidOperationException();
        }

        public DateTime GetDateTime(int index)
        {
            throw new InvalidOperationException();
        }

        public double GetDouble(int index)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Throws InvalidOperationException like the other numeric getters, so a caller that needs
        /// doubles must check IsNumeric or the column type first.
        /// </summary>
        public double[] GetDoubles(int index, int count)
        {
            throw new InvalidOperationException();
        }

        public float GetFloat(int index)
        {
            throw new InvalidOperationException();
        }

        public Guid GetGuid(int index)
        {
            return _values[index];
        }

        public int GetInt(int index)
        {
            throw new InvalidOperationException();
        }

        public long GetLong(int index)
        {
            throw new InvalidOperationException();
        }

        public short GetShort(int index)
        {
            throw new InvalidOperationException();
        }

        public string GetString(int index)
        {
            // Uses Guid's default format: 32 hex digits in hyphen-separated groups.
            return _values[index].ToString();
        }

        public void Insert(int index, double value)
        {
            throw new InvalidOperationException();
        }

        public void Insert(int index, float value)
        {
            throw new InvalidOperationException();
        }

        public void Insert(int index, int value)
        {
            throw new InvalidOperationException();
        }

        public void Insert(int index, long value)
        {
            throw new InvalidOperationException();
        }

        public void Insert(int index, short value)
        {
            throw new InvalidOperationException();
        }

        public void Insert(int index, Guid value)
        {
            _values.Insert(index, value);
        }

        public void Insert(int index, string value)
        {
            throw new InvalidOperationException();
        }

        public void Insert(int index, DateTime value)
        {
            throw new InvalidOperationException();
        }

        public void Insert(int index, bool value)
        {
            throw new InvalidOperationException();
        }

        public void MakeValueZero(int index)
        {
            // The slot keeps its place and only its value is replaced.
            _values[index] = ZeroValue;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            CheckParameter.ForNull(reader, null);

            // The stream must hold an Int32 count followed by that many 16-byte Guids.
            int count = reader.ReadInt32();
            // 16 is the byte size of one Guid, so 5 Guids need 80 bytes remaining on a seekable
            // stream.
            CheckCount(reader, count, 16);
            ListWithBulkOperations<Guid> valueList = _values;
            valueList.Clear();
            // Sizing the list to count before loading lets either path fill it without regrowing.
            valueList.Capacity = count;
            // A FileStream goes to the list's bulk loader for count values; any other stream is
            // read 16 bytes per Guid.
            FileStream fs = reader.BaseStream as FileStream;
            if (fs != null)
            {
                _values.UnsafeBulkLoadDataFromFile(fs, count);
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // At the end of the stream ReadBytes returns fewer than 16 bytes, and the
                    // Guid(byte[]) constructor throws ArgumentException for any length other than
                    // 16.
                    valueList.Add(new Guid(reader.ReadBytes(16)));
                }
            }

            return true;
        }

        /// <summary>
        /// Rejects a negative count, and on a seekable stream one whose bytes would run past the
        /// end. With the long product, a count of 200,000,000 needs 3.2e9 bytes, which would
        /// overflow an int product. On a non-seekable stream only the sign is checked.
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
            throw new InvalidOperationException();
        }

        public void SetValue(int index, float value)
        {
            throw new InvalidOperationException();
        }

        public void SetValue(int index, int value)
        {
            throw new InvalidOperationException();
        }

        public void SetValue(int index, long value)
        {
            throw new InvalidOperationException();
        }

        public void SetValue(int index, short value)
        {
            throw new InvalidOperationException();
        }

        public void SetValue(int index, Guid value)
        {
            _values[index] = value;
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
            throw new InvalidOperationException();
        }

        public void SetValues(int index, int count, double[] values)
        {
            throw new InvalidOperationException();
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Gets the entity id and writes the value count under it. It then adds an external
            // data field named by a new GUID in n format, filled by the delegate, and returns the
            // id.
            EntityId baseEntityId = writer.GetNextEntityId(entityIdToUse);
            writer.WriteField(baseEntityId, Fields.CountInt32, Count, TargetFormatFlags.Binary | TargetFormatFlags.Ascii);

            const TargetFormatFlags flags = TargetFormatFlags.Binary | TargetFormatFlags.Ascii;
            writer.WriteExternalDataField(baseEntityId, Fields.GuidValueList, System.Guid.NewGuid().ToString("n"), _values,
                delegate (ListWithBulkOperations<Guid> v, BinaryWriter bw)
                {
                    // Writing to a FileStream uses the list's bulk writer; any other stream gets
                    // each Guid through WriteGuid.
                    FileStream fs = bw.BaseStream as FileStream;
                    if (fs != null)
                    {
                        v.UnsafeBulkWriteDataToFile(fs);
                    }
                    else
                    {
                        for (int i = 0, n = v.Count; i < n; i++)
                        {
                            // WriteGuid takes its argument by ref, so each element is first copied
                            // into a local.
                            Guid tmp = v[i];
                            WriteGuid(bw, ref tmp);
                        }
                    }
                }, flags);

            return baseEntityId;
        }

        /// <summary>
        /// Writes the Guid's 16 bytes as one 4-byte int, two 2-byte shorts and one 8-byte block,
        /// each sent low byte first. The int and the shorts therefore come out little-endian, which
        /// is how the Guid(byte[]) constructor in Read decodes the first 8 bytes.
        /// </summary>
        private static unsafe void WriteGuid(BinaryWriter writer, ref Guid guid)
        {
            // fixed pins the Guid so the pointer stays valid while its bytes are read through it.
            fixed (Guid* guidPtr = &guid)
            {
                byte* ptr = (byte*)guidPtr;
                {
                    // The cast to int* reads the first 4 bytes as one value, whose four shifts
                    // then send its lowest byte first.
                    int tmpInt = *(int*)ptr;
                    writer.Write((byte)tmpInt);
                    writer.Write((byte)(tmpInt >> 8));
                    writer.Write((byte)(tmpInt >> 16));
                    writer.Write((byte)(tmpInt >> 24));
                    // Moving ptr past each field makes the blocks read offsets 0, 4, 6 and 8 in
                    // turn.
                    ptr += 4;
                }

                {
                    short tmpShort = *(short*)ptr;
                    writer.Write((byte)tmpShort);
                    writer.Write((byte)(tmpShort >> 8));
                    ptr += 2;
                }

                {
                    short tmpShort = *(short*)ptr;
                    writer.Write((byte)tmpShort);
                    writer.Write((byte)(tmpShort >> 8));
                    ptr += 2;
                }

                {
                    // The last 8 bytes are read as one long and sent low byte first. On a
                    // little-endian host that repeats their order in memory, which is the order
                    // Guid(byte[]) reads them in.
                    long tmpLong = *(long*)ptr;
                    writer.Write((byte)tmpLong);
                    writer.Write((byte)(tmpLong >> 8));
                    writer.Write((byte)(tmpLong >> 16));
                    writer.Write((byte)(tmpLong >> 24));
                    writer.Write((byte)(tmpLong >> 32));
                    writer.Write((byte)(tmpLong >> 40));
                    writer.Write((byte)(tmpLong >> 48));
                    writer.Write((byte)(tmpLong >> 56));
                }
            }
        }

        public void AddAllValuesFrom(IResultsColumnValues other)
        {
            // Appends the other column's Guids through the list's bulk operation; a column of
            // another type fails the cast with InvalidCastException.
            GuidResultsColumnValues otherGuidResultsColumnValues = (GuidResultsColumnValues)other;
            _values.AddAllValuesFrom(otherGuidResultsColumnValues._values);
        }

        public void ReinstateBackupFrom(IResultsColumnValues source)
        {
            GuidResultsColumnValues otherGuidResultsColumnValues = (GuidResultsColumnValues)source;
            // Hands source's private list to this list's ReinstateBackupFrom after the cast checks
            // its type.
            _values.ReinstateBackupFrom(otherGuidResultsColumnValues._values);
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
            // This is the only InitializeWithDefaultValues overload that works here; every other
            // one throws InvalidOperationException.
            _values.InitializeWithDefaultValues(value, count);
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

        public bool CheckIfBackupValuesEqualSource(IResultsColumnValues sourceColumn)
        {
            GuidResultsColumnValues other = (GuidResultsColumnValues)sourceColumn;
            // Passes the source column's list first and this column's list second; a column of
            // another type fails the cast.
            return ListWithBulkOperations.CheckIfSourceAndBackupValuesAreEqual(other._values, _values);
        }

        /// <summary>
        /// The column's only state, which every accessor, copy and serializer reads or replaces.
        /// </summary>
        private readonly ListWithBulkOperations<Guid> _values;
    }
}
