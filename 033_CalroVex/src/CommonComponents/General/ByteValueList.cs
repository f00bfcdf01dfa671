/*
 * Keeps a growable list of unsigned 8-bit values behind the shared value-list interface,
 * converting values of other scalar types to and from byte at its edges. The numeric and bool
 * Insert and SetValueWithChangeDetection overloads convert their argument to byte. Each setter
 * then funnels into the byte overload, which reports whether the element changed. DateTime and
 * Guid input throw InvalidOperationException, as does string input to Insert, while the string
 * setter parses the text. Most getters widen the stored byte, and GetGuid throws. Write emits the
 * element count and then the raw bytes as external data, and FastRead rebuilds the list from an
 * Int32 count followed by that many bytes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.General.Properties;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// A collection of integers (8 bit unsigned)
    /// </summary>
    public class ByteValueList : ValueListBase, IReadOnlyList<byte>
    {
        #region Fields

        /// <summary>
        /// Single backing store that every member reads and writes, so each element is always
        /// within 0 to 255 whatever type it came in as.
        /// </summary>
        readonly List<byte> _theValues = new List<byte>();

        #endregion

        #region Properties

        /// <inheritdoc />
        public override int Count
        {
            get
            {
                return _theValues.Count;
            }
        }

        /// <inheritdoc />
        public override int Capacity
        {
            get
            {
                return _theValues.Capacity;
            }
            // List<T> throws ArgumentOutOfRangeException when the new capacity is below the
            // current Count, so shrink only after removing elements.
            set
            {
                _theValues.Capacity = value;
            }
        }

        /// <inheritdoc />
        public override bool IsNumeric
        {
            get
            {
                // Fixed true because the stored bytes are numbers, and the numeric getters below
                // convert them without throwing.
                return true;
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public IEnumerator<byte> GetEnumerator()
        {
            // Hands out the List<byte> enumerator, so changing the list while enumerating throws
            // InvalidOperationException on the next MoveNext.
            return _theValues.GetEnumerator();
        }

        /// <inheritdoc />
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <inheritdoc />
        public byte this[int index]
        {
            // Read-only indexer for IReadOnlyList<byte>; writes go through
            // SetValueWithChangeDetection or SetValues instead.
            get { return _theValues[index]; }
        }

        /// <inheritdoc />
        public override void Clear()
        {
            // Empties the list but keeps the allocated capacity, so refilling to a similar size
            // does not reallocate.
            _theValues.Clear();
        }

        /// <inheritdoc />
        public override void RemoveAt(int index)
        {
            _theValues.RemoveAt(index);
        }

        /// <inheritdoc />
        public override void RemoveRange(int index, int numberToRemove)
        {
            // Removes numberToRemove elements starting at index; List<T> throws ArgumentException
            // when index plus numberToRemove runs past Count.
            _theValues.RemoveRange(index, numberToRemove);
        }

        /// <inheritdoc />
        public override void Insert(int index, double newValue)
        {
            // The cast truncates toward zero, so 3.9 is stored as 3; index may equal Count to
            // append at the end.
            _theValues.Insert(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, float newValue)
        {
            _theValues.Insert(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, long newValue)
        {
            // Narrowing keeps only the low 8 bits, so 300 becomes 44 and -1 becomes 255; the int,
            // short, ushort, uint and ulong overloads behave the same way.
            _theValues.Insert(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, bool newValue)
        {
            // True is stored as 1 and false as 0, matching GetBool, which reads any nonzero byte
            // back as true.
            _theValues.Insert(index, newValue ? (byte)1 : (byte)0);
        }

        /// <inheritdoc />
        public override void Insert(int index, DateTime newValue)
        {
            // Date values have no byte form here, so inserting one fails rather than storing
            // ticks.
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <inheritdoc />
        public override void Insert(int index, string newValue)
        {
            // Insert does not parse text, unlike the string setter further down, so text can only
            // replace an existing element.
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <inheritdoc />
        public override void Insert(int index, Guid newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <inheritdoc />
        public override void Insert(int index, int newValue)
        {
            _theValues.Insert(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, short newValue)
        {
            _theValues.Insert(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, byte newValue)
        {
            // Byte input is the one Insert that needs no conversion.
            _theValues.Insert(index, newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, ushort newValue)
        {
            _theValues.Insert(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, uint newValue)
        {
            _theValues.Insert(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, ulong newValue)
        {
            _theValues.Insert(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, double newValue)
        {
            // The double is first truncated to byte and then compared, so setting 3.7 on an
            // element holding 3 returns false.
            return SetValueWithChangeDetection(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, float newValue)
        {
            return SetValueWithChangeDetection(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, long newValue)
        {
            return SetValueWithChangeDetection(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, bool newValue)
        {
            // Same 1 and 0 mapping as Insert; setting true on an element holding 1 reports no
            // change.
            return SetValueWithChangeDetection(index, newValue ? (byte)1 : (byte)0);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, DateTime newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, string newValue)
        {
            byte newVal;
            // Failed, negative or out-of-range text such as "256" or "-1" leaves the element as it
            // is and reports no change. NumberStyles.Any with the invariant culture also accepts
            // separators and currency symbols.
            if (!byte.TryParse(newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out newVal))
                return false;
            // The parsed byte goes through the byte overload, so text "7" on an element already
            // holding 7 returns false.
            return SetValueWithChangeDetection(index, newVal);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, Guid newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, int newValue)
        {
            return SetValueWithChangeDetection(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, short newValue)
        {
            return SetValueWithChangeDetection(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, byte newValue)
        {
            // Compares before the overwrite below; reversing the two lines would always report
            // false.
            bool wasChanged = !(_theValues[index] == newValue);
            // Writes even when nothing changed; the result only tells the caller whether the value
            // differs.
            _theValues[index] = newValue;
            return wasChanged;
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, ushort newValue)
        {
            return SetValueWithChangeDetection(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, uint newValue)
        {
            return SetValueWithChangeDetection(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, ulong newValue)
        {
            return SetValueWithChangeDetection(index, (byte)newValue);
        }

        /// <inheritdoc />
        public override void SetValues(int startIndex, int count, double[] newValues)
        {
            // Copies newValues[0] to newValues[count - 1] onto elements startIndex to startIndex +
            // count - 1, so startIndex 2 and count 3 fill elements 2, 3 and 4; elements written
            // before an out-of-range index throws stay changed.
            for (int i = 0; i < count; i++)
            {
                double theval = newValues[i];
                // NaN has no integral value and casting it to byte yields an unspecified result,
                // so it gets its own branch.
                if (double.IsNaN(theval))
                {
                    _theValues[startIndex + i] = (byte)0;  //Per review discussion, setting NaN values to 0 for integers.
                }
                else
                {
                    // Non-NaN doubles are truncated toward zero, so 12.8 is stored as 12.
                    _theValues[startIndex + i] = (byte)newValues[i];
                }
            }
        }

        /// <inheritdoc />
        public override double GetDouble(int index)
        {
            // Every byte fits a double exactly, so this widening never loses information.
            return _theValues[index];
        }

        /// <inheritdoc />
        public override double[] GetDoubles(int index, int count)
        {
            // Returns a new array, so callers may change it without affecting the list; count 0
            // yields an empty array.
            double[] values = new double[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = _theValues[index + i];
            }
            return values;
        }

        /// <inheritdoc />
        public override float GetFloat(int index)
        {
            return _theValues[index];
        }

        /// <inheritdoc />
        public override long GetLong(int index)
        {
            return _theValues[index];
        }

        /// <inheritdoc />
        public override bool GetBool(int index)
        {
            // Any nonzero byte reads as true, so 2 and 255 both give true.
            return _theValues[index] != 0;
        }

        /// <inheritdoc />
        public override System.DateTime GetDateTime(int index)
        {
            // The byte is taken as a tick count, so 255 yields a DateTime 255 ticks, or 25.5
            // microseconds, after DateTime.MinValue.
            return new DateTime(_theValues[index]);
        }

        /// <inheritdoc />
        public override string GetString(int index)
        {
            // Plain decimal digits, so 7 gives "7"; bytes carry no sign or fraction to format.
            return _theValues[index].ToString();
        }

        /// <inheritdoc />
        public override Guid GetGuid(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <inheritdoc />
        public override int GetInt(int index)
        {
            return _theValues[index];
        }

        /// <inheritdoc />
        public override short GetShort(int index)
        {
            return _theValues[index];
        }

        /// <inheritdoc />
        public override byte GetByte(int index)
        {
            return _theValues[index];
        }

        /// <inheritdoc />
        public override ushort GetUShort(int index)
        {
            // A byte is never negative, so this and the uint and ulong getters convert without
            // change.
            return (ushort)_theValues[index];
        }

        /// <inheritdoc />
        public override uint GetUInt(int index)
        {
            return (uint)_theValues[index];
        }

        /// <inheritdoc />
        public override ulong GetULong(int index)
        {
            return (ulong)_theValues[index];
        }

        /// <inheritdoc />
        public override void MakeValueZero(int index)
        {
            // Sets the element to 0 in place without changing Count.
            _theValues[index] = 0;
        }

        /// <inheritdoc />
        public override void CopyFrom(object o)
        {
            // Only another ByteValueList is accepted; when the cast succeeds the current contents
            // are replaced, leaving Count equal to the source Count.
            CheckParameter.ForNull(o, "ByteValueList.CopyFrom");
            ByteValueList bvl = o as ByteValueList;
            CheckParameter.ForAsFailure(bvl, "ByteValueList.CopyFrom");
            if (null != bvl)
            {
                _theValues.Clear();
                // Runs after Clear so the old elements do not remain ahead of the copied ones.
                _theValues.AddRange(bvl._theValues);
            }
        }

        /// <inheritdoc />
        public override void CopyFrom(object o, List<int> indices)
        {
            CheckParameter.ForNull(o, "ByteValueList.CopyFrom");
            ByteValueList bvl = o as ByteValueList;
            CheckParameter.ForAsFailure(bvl, "ByteValueList.CopyFrom");
            if (null != bvl)
            {
                _theValues.Clear();
                // Copies in the order given and keeps duplicates, so indices 2, 0, 2 give three
                // elements; an index out of range throws after this list was already cleared.
                foreach (int index in indices)
                    _theValues.Add(bvl.GetByte(index));
            }
        }

        /// <inheritdoc />
        public override void CopyFrom(object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o, "ByteValueList.CopyFrom");
            ByteValueList bvl = o as ByteValueList;
            CheckParameter.ForAsFailure(bvl, "ByteValueList.CopyFrom");
            if (null != bvl)
            {
                _theValues.Clear();
                foreach (PointRange range in indices)
                {
                    // Start and End are both included, so a range from 3 to 5 copies three
                    // elements, and End below Start copies none.
                    for (int j = range.Start; j <= range.End; j++)
                    {
                        _theValues.Add(bvl.GetByte(j));
                    }
                }
            }
        }

        /// <inheritdoc />
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Takes the id passed in, or a new one from the writer, so the count and the data land
            // on one entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            // The element count goes out as an Int32 field ahead of the data, for both legacy
            // binary and msgpack targets.
            writer.WriteField(entityId, Fields.CountInt32, this.Count, TargetFormatFlags.LegacyBinary | TargetFormatFlags.TriV2Msgpack);

            // Writes one byte per element, so the external data is exactly Count bytes long; it is
            // registered below under a name built from a new GUID in hyphen-free "n" form, so each
            // call uses a different name.
            void write(ByteValueList vl, BinaryWriter bw)
            {
                int count = vl.Count;
                for (int i = 0; i < count; i++)
                {
                    bw.Write(_theValues[i]);
                }
            }

            //Write TheValues
            writer.WriteExternalDataField(entityId, Fields.ByteValueList, Guid.NewGuid().ToString("n"), this, write, TargetFormatFlags.LegacyBinary | TargetFormatFlags.TriV2Msgpack);

            // Returned so a caller can refer to this list's entity from other fields.
            return entityId;
        }

        /// <inheritdoc />
        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, nameof(reader));
            // Clears first so a read replaces the old contents instead of appending to them.
            _theValues.Clear();

            // The Int32 count prefix sets how many bytes follow; zero or a negative count leaves
            // the list empty.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // A stream that ends early makes ReadByte throw EndOfStreamException, leaving the
                // list holding the bytes read so far.
                _theValues.Add(reader.ReadByte());
            }

            // Returns true on every path that does not throw.
            return true;
        }

        #endregion
    }
}
