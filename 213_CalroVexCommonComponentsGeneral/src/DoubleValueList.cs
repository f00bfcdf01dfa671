/*
 * DoubleValueList keeps every value as a double in one private List<double>. Each Insert and
 * SetValue overload converts its input to double, and each Get overload casts the stored double
 * back to the requested type. Bool is stored as 1.0 or 0.0 and DateTime as its Ticks count; Guid
 * always throws InvalidOperationException, and string throws on Insert and GetString. Indexes are
 * not checked here, so a bad index surfaces as the List's ArgumentOutOfRangeException. ValueList
 * builds this class for Double storage and range-checks before calling in. FastWrite and FastRead
 * share one layout, an Int32 count followed by that many doubles, so any change must be made to
 * both.
 */
using System;
using System.Collections.Generic;
using System.Globalization;


namespace CalroVex.CommonComponents.General
{
    #region DoubleValueList
    public class DoubleValueList : ValueListBase
    {
        /// <summary>
        ///  get the number of total count
        /// </summary>
        public override int Count
        {
            get
            {
                return _theValues.Count;
            }
        }

        /// <summary>
        ///  get and set the stored array's capacity
        /// </summary>
        public override int Capacity
        {
            get
            {
                return _theValues.Capacity;
            }
            set
            {
                // List<double> throws ArgumentOutOfRangeException if the capacity is set below the
                // current Count.
                _theValues.Capacity = value;
            }
        }

        //-----------------------------------------------------------------
        /// <summary>
        ///  get if the ValueList is numeric
        /// </summary>
        public override bool IsNumeric
        {
            get
            {
                // ValueList caches this value in its _isNumeric field when it creates the list.
                return true;
            }
        }
        public override void Clear()
        {
            _theValues.Clear();
        }

        // Removes the value at a specified index.
        public override void RemoveAt(int index)
        {
            _theValues.RemoveAt(index);
        }

        // Remove a set of values from the ValueList.
        public override void RemoveRange(int index, int numberToRemove)
        {
            _theValues.RemoveRange(index, numberToRemove);
        }
        public override void Insert(int index, double newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(int index, float newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(int index, long newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(int index, bool newValue)
        {
            // GetBool treats any nonzero value as true, so a stored 2.5 reads back as true even
            // though this path only stores 1.0 or 0.0.
            _theValues.Insert(index, newValue ? 1.0 : 0.0);
        }

        public override void Insert(int index, DateTime newValue)
        {
            // The long Ticks value becomes a double, which holds integers exactly only up to 2^53.
            // Larger tick counts are rounded, so GetDateTime can return a value a few ticks away
            // from the one inserted.
            _theValues.Insert(index, newValue.Ticks);
        }

        public override void Insert(int index, string newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, Guid newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, int newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(int index, short newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(int index, byte newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(int index, ushort newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(int index, uint newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(int index, ulong newValue)
        {
            // As with Ticks, ulong values above 2^53 are rounded to the nearest representable
            // double.
            _theValues.Insert(index, newValue);
        }

        /// <summary>
        /// The result reports a change rather than inequality. NaN over NaN returns false and
        /// writes nothing. Otherwise a NaN difference counts as a change; this covers a NaN on one
        /// side and also infinity over the same infinity, because inf minus inf is NaN. A
        /// difference of 1e-35 or less returns false, but the new value is still written. For
        /// example, stored 1.0 and new 1.0 give a diff of 0 and return false, while stored 1.0 and
        /// new 1.5 give 0.5 and return true.
        /// </summary>
        public override bool SetValue(int index, double newValue)
        {
            if (double.IsNaN(newValue) && double.IsNaN(_theValues[index]))
            {
                return false;
            }

            double diff = Math.Abs(_theValues[index] - newValue);
            bool returnValue = double.IsNaN(diff) || ((diff > 1e-35));
            _theValues[index] = newValue;
            return returnValue;
        }

        public override bool SetValue(int index, float newValue)
        {
            return SetValue(index, (double)newValue);
        }

        public override bool SetValue(int index, long newValue)
        {
            return SetValue(index, (double)newValue);
        }

        public override bool SetValue(int index, bool newValue)
        {
            return SetValue(index, newValue ? 1.0 : 0.0);
        }

        public override bool SetValue(int index, DateTime newValue)
        {
            return SetValue(index, (double)newValue.Ticks);
        }

        public override bool SetValue(int index, string newValue)
        {
            double dblNewValue;
            // The TryParse result is not checked. A null or unparsable string leaves dblNewValue
            // at 0 and writes 0.0. NumberStyles.Any with the invariant culture accepts forms such
            // as "1,234.5", which becomes 1234.5, as well as "1e3".
            double.TryParse(newValue, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out dblNewValue);
            return SetValue(index, dblNewValue);
        }

        public override bool SetValue(int index, Guid newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValue(int index, int newValue)
        {
            return SetValue(index, (double)newValue);
        }

        public override bool SetValue(int index, short newValue)
        {
            return SetValue(index, (double)newValue);
        }

        public override bool SetValue(int index, byte newValue)
        {
            return SetValue(index, (double)newValue);
        }

        public override bool SetValue(int index, ushort newValue)
        {
            return SetValue(index, (double)newValue);
        }

        public override bool SetValue(int index, uint newValue)
        {
            return SetValue(index, (double)newValue);
        }

        public override bool SetValue(int index, ulong newValue)
        {
            return SetValue(index, (double)newValue);
        }

        /// <summary>
        /// Copies newValues[0..count-1] into positions startIndex onward, with no change detection.
        /// The call throws if either array runs out before count is reached.
        /// </summary>
        public override void SetValues(int startIndex, int count, double[] newValues)
        {
            for (var i = 0; i < count; i++)
            {
                _theValues[startIndex + i] = (double)newValues[i];
            }
        }

        public override double GetDouble(int index)
        {
            return _theValues[index];
        }

        public override float GetFloat(int index)
        {
            return (float)_theValues[index];
        }

        public override long GetLong(int index)
        {
            // The cast truncates toward zero, so 2.7 gives 2 and -2.7 gives -2. The same
            // truncation applies to the int, short, byte and unsigned getters below.
            return (long)_theValues[index];
        }

        public override bool GetBool(int index)
        {
            return _theValues[index] != 0.0;
        }

        public override DateTime GetDateTime(int index)
        {
            // The stored double is cast back to ticks. The DateTime constructor throws
            // ArgumentOutOfRangeException when that count falls outside the DateTime range, for
            // example for a stored -1.0.
            return new DateTime((long)_theValues[index]);
        }

        public override string GetString(int index)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override Guid GetGuid(int index)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override int GetInt(int index)
        {
            return (int)_theValues[index];
        }

        public override short GetShort(int index)
        {
            return (short)_theValues[index];
        }

        public override byte GetByte(int index)
        {
            return (byte)_theValues[index];
        }

        public override ushort GetUShort(int index)
        {
            return (ushort)_theValues[index];
        }

        public override uint GetUInt(int index)
        {
            return (uint)_theValues[index];
        }

        public override ulong GetULong(int index)
        {
            return (ulong)_theValues[index];
        }


        public override double[] GetDoubles(int index, int count)
        {
            var returnValue = new double[count];
            // CopyTo throws ArgumentException if index plus count exceeds Count; a count of 0
            // returns an empty array.
            _theValues.CopyTo(index, returnValue, 0, count);
            return returnValue;
        }

        public override void MakeValueZero(int index)
        {
            _theValues[index] = 0;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // Only another DoubleValueList is copied; any other type yields null from the as cast,
            // and the if below skips the copy.
            var input = o as DoubleValueList;
            CheckParameter.ForAsFailure(input);

            if (input != null)
            {
                // Existing values are replaced, not appended to. Passing this same list ends with
                // it empty, because it is cleared before its own values are added.
                _theValues.Clear();
                _theValues.AddRange(input._theValues);
            }
        }

        public override void CopyFrom(object o, List<int> indices)
        {
            CheckParameter.ForNull(o);
            var input = o as DoubleValueList;
            CheckParameter.ForAsFailure(input);

            if (input != null)
            {
                _theValues.Clear();
                // Order and duplicates in indices are kept, so indices [2, 0, 2] produce three
                // values.
                foreach (var index in indices)
                {
                    _theValues.Add(input.GetDouble(index));
                }
            }
        }

        public override void CopyFrom(object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o);
            var input = o as DoubleValueList;
            CheckParameter.ForAsFailure(input);

            if (input != null)
            {
                _theValues.Clear();
                foreach (var range in indices)
                {
                    // Both ends of each range are included, so Start 3 and End 5 copies three
                    // values; when End is less than Start, nothing is copied.
                    for (var i = range.Start; i <= range.End; i++)
                    {
                        _theValues.Add(input.GetDouble(i));
                    }
                }
            }
        }

        public override void FastWrite(System.IO.BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer);
            var c = Count;
            // BinaryWriter writes the Int32 count and then each double as 8 little-endian bytes;
            // three values take 4 + 24 = 28 bytes. The o argument is not used.
            writer.Write(c);
            for (var i = 0; i < c; i++)
            {
                writer.Write(_theValues[i]);
            }
        }

        public override bool FastRead(System.IO.BinaryReader reader, FastSerialization.IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader);
            // The list is cleared before reading. If the stream ends early, ReadDouble throws
            // EndOfStreamException and the list keeps the values read so far. When the read
            // completes, the method always returns true; log and o are not used.
            _theValues.Clear();
            var c = reader.ReadInt32();
            for (var i = 0; i < c; i++)
            {
                _theValues.Add(reader.ReadDouble());
            }
            return true;
        }

        #region internal variables

        /// <summary>
        /// The field is readonly, so Clear, AddRange and FastRead all refill this same list
        /// instance instead of replacing it.
        /// </summary>
        private readonly List<double> _theValues = new List<double>();
        #endregion internal variables

        public DoubleValueList() : base()
        {
        }

    }
    #endregion DoubleValueList
}
