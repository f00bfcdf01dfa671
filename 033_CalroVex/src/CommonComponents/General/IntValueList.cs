/*
 * Wraps a growable list of signed 32-bit integers in the shared value-list interface, so values of
 * several scalar types can be stored and read back. The numeric and bool Insert and
 * SetValueWithChangeDetection overloads cast or map their argument to int. Each setter then hands
 * off to the int overload, the one place that compares the old value and writes the new one.
 * DateTime, Guid and string input to Insert throw InvalidOperationException, while the string
 * setter parses text first. Getters widen or narrow the stored int, and GetGuid throws. Write
 * stores a count field plus four bytes per element as external data, and FastRead reads back an
 * Int32 count followed by that many Int32 values.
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
    /// A collection of integers (32 bit signed)
    /// </summary>
    public class IntValueList : ValueListBase, IReadOnlyList<int>
    {
        #region Fields

        /// <summary>
        /// Sole storage for the elements; every operation below works directly on this list.
        /// </summary>
        private readonly List<int> _theValues = new List<int>();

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
            // Presizing avoids regrowth during bulk Insert calls; a value below Count makes
            // List<T> throw ArgumentOutOfRangeException.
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
                return true;
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public IEnumerator<int> GetEnumerator()
        {
            // Exposes the List<int> enumerator, which throws on the next MoveNext if the list is
            // changed while enumerating.
            return _theValues.GetEnumerator();
        }

        /// <inheritdoc />
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <inheritdoc />
        public int this[int index]
        {
            // Gives read-only access for IReadOnlyList<int>; changing an element goes through the
            // setters.
            get { return _theValues[index]; }
        }

        /// <inheritdoc />
        public override void Clear()
        {
            _theValues.Clear();
        }

        /// <inheritdoc />
        public override void RemoveAt(int index)
        {
            // Later elements shift down by one, so the element at index + 1 moves to index.
            _theValues.RemoveAt(index);
        }

        /// <inheritdoc />
        public override void RemoveRange(int index, int numberToRemove)
        {
            _theValues.RemoveRange(index, numberToRemove);
        }

        /// <inheritdoc />
        public override void Insert(int index, double newValue)
        {
            // Truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
            _theValues.Insert(index, (int)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, float newValue)
        {
            _theValues.Insert(index, (int)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, long newValue)
        {
            // Narrowing keeps the low 32 bits, so 4294967297 becomes 1.
            _theValues.Insert(index, (int)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, bool newValue)
        {
            // Stores 1 for true and 0 for false.
            _theValues.Insert(index, newValue ? 1 : 0);
        }

        /// <inheritdoc />
        public override void Insert(int index, DateTime newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <inheritdoc />
        public override void Insert(int index, string newValue)
        {
            // Text is not accepted on insert, even though the string setter can parse it.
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
            _theValues.Insert(index, newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, short newValue)
        {
            _theValues.Insert(index, (int)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, byte newValue)
        {
            // Byte, short and ushort values always fit in int, so these inserts keep the value
            // unchanged.
            _theValues.Insert(index, (int)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, ushort newValue)
        {
            _theValues.Insert(index, (int)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, uint newValue)
        {
            // A uint above int.MaxValue wraps negative, so 3000000000 becomes -1294967296; the
            // ulong overload keeps the low 32 bits the same way.
            _theValues.Insert(index, (int)newValue);
        }

        /// <inheritdoc />
        public override void Insert(int index, ulong newValue)
        {
            _theValues.Insert(index, (int)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, double newValue)
        {
            // Converts before comparing, so setting 5.4 on an element holding 5 reports no change.
            return SetValueWithChangeDetection(index, (int)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, float newValue)
        {
            return SetValueWithChangeDetection(index, (int)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, long newValue)
        {
            return SetValueWithChangeDetection(index, (int)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, bool newValue)
        {
            // Maps true to 1 and false to 0, then detects change on that number.
            return SetValueWithChangeDetection(index, newValue ? 1 : 0);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, DateTime newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, string newValue)
        {
            int newVal;
            // Text that is null, empty, non-numeric or out of range leaves the element as it is
            // and reports no change. NumberStyles.Any with the invariant culture also accepts
            // thousands separators, currency symbols and parentheses for negatives.
            if (!int.TryParse(newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out newVal))
                return false;
            // Routing through the int overload means parsing "42" onto an element holding 42
            // returns false.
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
            // Reads the old value before the assignment below; doing it afterwards would always
            // report false.
            bool wasChanged = !(_theValues[index] == newValue);
            // Assigned unconditionally; only the return value differs between equal and unequal
            // input.
            _theValues[index] = newValue;
            return wasChanged;
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, short newValue)
        {
            return SetValueWithChangeDetection(index, (int)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, byte newValue)
        {
            return SetValueWithChangeDetection(index, (int)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, ushort newValue)
        {
            return SetValueWithChangeDetection(index, (int)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, uint newValue)
        {
            // Converts with the same wrapping as Insert, so 3000000000 compares as -1294967296.
            return SetValueWithChangeDetection(index, (int)newValue);
        }

        /// <inheritdoc />
        public override bool SetValueWithChangeDetection(int index, ulong newValue)
        {
            return SetValueWithChangeDetection(index, (int)newValue);
        }

        /// <inheritdoc />
        public override void SetValues(int startIndex, int count, double[] newValues)
        {
            // Writes count values from the start of newValues into elements startIndex onward; an
            // index past Count throws ArgumentOutOfRangeException and keeps the elements already
            // written.
            for (int i = 0; i < count; i++)
            {
                double theval = newValues[i];
                // Casting NaN to int yields an unspecified value, so NaN takes this separate path.
                if (double.IsNaN(theval))
                {
                    _theValues[startIndex + i] = (int)0;  //Per review discussion, setting NaN values to 0 for integers.
                }
                else
                {
                    // Other values truncate toward zero, so 7.99 is stored as 7.
                    _theValues[startIndex + i] = (int)newValues[i];
                }
            }
        }

        /// <inheritdoc />
        public override double GetDouble(int index)
        {
            // Every int fits in a double exactly, so this never rounds.
            return _theValues[index];
        }

        /// <inheritdoc />
        public override double[] GetDoubles(int index, int count)
        {
            // Builds a new array of count doubles from elements index onward; count 0 returns an
            // empty array.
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
            // A float holds 24 bits of mantissa, so large values round, for example 16777217 reads
            // as 16777216.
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
            // Any nonzero value, negative included, reads as true.
            return _theValues[index] != 0;
        }

        /// <inheritdoc />
        public override System.DateTime GetDateTime(int index)
        {
            // The int is used as ticks; a negative value makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            return new DateTime(_theValues[index]);
        }

        /// <inheritdoc />
        public override string GetString(int index)
        {
            // Formats with the current culture, while the string setter parses with the invariant
            // culture.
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
            // Keeps the low 16 bits, so 40000 reads as -25536.
            return (short)_theValues[index];
        }

        /// <inheritdoc />
        public override byte GetByte(int index)
        {
            // Keeps the low 8 bits, so 300 reads as 44 and -1 reads as 255.
            return (byte)_theValues[index];
        }

        /// <inheritdoc />
        public override ushort GetUShort(int index)
        {
            return (ushort)_theValues[index];
        }

        /// <inheritdoc />
        public override uint GetUInt(int index)
        {
            // Reinterprets the bits, so -1 reads as 4294967295.
            return (uint)_theValues[index];
        }

        /// <inheritdoc />
        public override ulong GetULong(int index)
        {
            // Sign-extends before reinterpreting, so -1 reads as ulong.MaxValue.
            return (ulong)_theValues[index];
        }

        /// <inheritdoc />
        public override void MakeValueZero(int index)
        {
            _theValues[index] = 0;
        }

        /// <inheritdoc />
        public override void CopyFrom(object o)
        {
            // Accepts only an IntValueList; if the cast succeeds the whole contents are replaced
            // by the source's.
            CheckParameter.ForNull(o, "IntValueList.CopyFrom");
            IntValueList ivl = o as IntValueList;
            CheckParameter.ForAsFailure(ivl, "IntValueList.CopyFrom");
            if (null != ivl)
            {
                _theValues.Clear();
                // Follows Clear, so the result matches the source element for element.
                _theValues.AddRange(ivl._theValues);
            }
        }

        /// <inheritdoc />
        public override void CopyFrom(object o, List<int> indices)
        {
            CheckParameter.ForNull(o, "IntValueList.CopyFrom");
            IntValueList ivl = o as IntValueList;
            CheckParameter.ForAsFailure(ivl, "IntValueList.CopyFrom");
            if (null != ivl)
            {
                _theValues.Clear();
                // Takes source elements in the listed order, keeping repeats, so indices 1, 1
                // yield two copies; a bad index throws after this list was cleared.
                foreach (int index in indices)
                    _theValues.Add(ivl.GetInt(index));
            }
        }

        /// <inheritdoc />
        public override void CopyFrom(object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o, "IntValueList.CopyFrom");
            IntValueList ivl = o as IntValueList;
            CheckParameter.ForAsFailure(ivl, "IntValueList.CopyFrom");
            if (null != ivl)
            {
                _theValues.Clear();
                foreach (PointRange range in indices)
                {
                    // Start and End are inclusive, so a range from 0 to 2 adds three elements.
                    for (int j = range.Start; j <= range.End; j++)
                    {
                        _theValues.Add(ivl.GetInt(j));
                    }
                }
            }
        }


        /// <inheritdoc />
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Uses entityIdToUse when given, otherwise a new id from the writer, and tags both
            // fields with it.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            // The count is written as its own Int32 field before the values.
            writer.WriteField(entityId, Fields.CountInt32, this.Count, TargetFormatFlags.LegacyBinary | TargetFormatFlags.TriV2Msgpack);

            // Writes four bytes per element, so three elements give 12 bytes of external data,
            // stored below under a fresh GUID name in "n" form.
            void write(IntValueList vl, BinaryWriter bw)
            {
                int count = vl.Count;
                for (int i = 0; i < count; i++)
                {
                    bw.Write(_theValues[i]);
                }
            }

            //Write TheValues
            writer.WriteExternalDataField(entityId, Fields.Int32ValueList, Guid.NewGuid().ToString("n"), this, write, TargetFormatFlags.LegacyBinary | TargetFormatFlags.TriV2Msgpack);

            // Hands back the entity id so a caller can link to this list.
            return entityId;
        }

        /// <inheritdoc />
        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, "theReader");
            // Discards existing elements so the stream fully defines the result.
            _theValues.Clear();

            // Leading Int32 gives the number of values; zero or negative leaves the list empty.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // Each value is four bytes; a short stream throws EndOfStreamException with the
                // list partly filled.
                _theValues.Add(reader.ReadInt32());
            }

            // Reports success whenever the loop finishes without an exception.
            return true;
        }

        #endregion
    }
}
