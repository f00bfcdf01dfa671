/*
 * Three list classes store a column of one primitive type each (Single, Int64, Boolean) and
 * implement the ValueListBase contract by converting every typed Insert, SetValue and Get call to
 * or from that stored type. Values enter through Insert or SetValue and leave through the Get
 * methods. CopyFrom rebuilds a list from another list of the same class, and FastWrite/FastRead
 * persist a list as an Int32 count followed by the raw values. SetValue returns whether the stored
 * value changed. Conversions with no meaning for the stored type throw InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Stores every value as a Single, so each Insert and SetValue overload narrows or converts its
    /// argument to float first. Any input wider than a float's 24-bit significand can come back
    /// rounded from the getters.
    /// </summary>
    public class FloatValueList : ValueListBase
    {
        public override Int32 Count { get { return (_theValues.Count); } }

        /// <summary>
        /// The setter passes straight through to List&lt;Single&gt;.Capacity, which throws
        /// ArgumentOutOfRangeException when given a value below Count.
        /// </summary>
        public override Int32 Capacity
        {
            get { return (_theValues.Capacity); }
            set { _theValues.Capacity = value;}
        }

        /// <summary>
        /// Always true for this class. BoolValueList returns false even though its getters can
        /// produce 0 and 1.
        /// </summary>
        public override Boolean IsNumeric
        {
            get { return (true); }
        }

        public override void Clear()
        {
            _theValues.Clear();
        }

        public override void RemoveAt(Int32 index)
        {
            _theValues.RemoveAt(index);
        }

        public override void RemoveRange(Int32 index, Int32 numberToRemove)
        {
            _theValues.RemoveRange(index, numberToRemove);
        }

        /// <summary>
        /// The explicit narrowing rounds to the nearest float, and a double outside the float range
        /// becomes infinity; for example 0.1 is stored as 0.100000001.
        /// </summary>
        public override void Insert(Int32 index, Double newValue)
        {
            _theValues.Insert(index, (Single)newValue);
        }

        public override void Insert(Int32 index, Single newValue)
        {
            _theValues.Insert(index, newValue);
        }

        /// <summary>
        /// Int64 converts implicitly to Single, so large values are rounded: 16777217 is stored as
        /// 16777216.
        /// </summary>
        public override void Insert(Int32 index, Int64 newValue)
        {
            _theValues.Insert(index, newValue);
        }

        /// <summary>
        /// True is stored as 1 and false as 0; GetBool maps these back by testing for nonzero.
        /// </summary>
        public override void Insert(Int32 index, Boolean newValue)
        {
            _theValues.Insert(index, (newValue ? 1 : 0));
        }

        /// <summary>
        /// The tick count is stored as a float. For tick counts between 2^59 and 2^60, which covers
        /// present-day dates, adjacent floats are 2^36 ticks (about 1.9 hours) apart, so
        /// GetDateTime returns the nearest representable instant rather than the exact one.
        /// </summary>
        public override void Insert(Int32 index, DateTime newValue)
        {
            _theValues.Insert(index, newValue.Ticks);
        }

        /// <summary>
        /// Strings are rejected on insert, although SetValue(String) parses them. To place a parsed
        /// string, a caller must first insert a value and then overwrite it through SetValue.
        /// </summary>
        public override void Insert(Int32 index, String newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(Int32 index, Guid newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(Int32 index, Int32 newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(Int32 index, Int16 newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(Int32 index, Byte newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(Int32 index, UInt16 newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(Int32 index, UInt32 newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(Int32 index, UInt64 newValue)
        {
            _theValues.Insert(index, newValue);
        }

        /// <summary>
        /// Because of the narrowing, doubles that differ only beyond float precision report no
        /// change. Setting the double 0.1 over a stored 0.1F returns false.
        /// </summary>
        public override Boolean SetValue(Int32 index, Double newValue)
        {
            // we need to convert to a float to use our internal local list and see if they are the same.
            return (SetValue(index, (Single)newValue));
        }

        /// <summary>
        /// Returns whether the stored float changed. For example, stored 2.5 and new 2.5 give a
        /// difference of 0 and return false, while stored 2.5 and new 2.75 give 0.25 and return
        /// true.
        /// </summary>
        public override Boolean SetValue(Int32 index, Single newValue)
        {
            Boolean returnValue;

            // NaN never equals anything, and its difference with any value is NaN too. Without
            // this early return, rewriting NaN over NaN would be reported as a change; with it,
            // nothing is written and false is returned.
            if (Single.IsNaN(newValue) && Single.IsNaN(_theValues[index]))
				return(false);

            Single diff = (Math.Abs(_theValues[index] - newValue));
            // A NaN difference counts as a change. That covers exactly one side being NaN, and
            // also two infinities of the same sign, since inf - inf is NaN. Otherwise only
            // differences above 1e-35F count, so 1e-36 and 2e-36 are treated as equal.
            returnValue = (((Single.IsNaN(diff)) || (diff > 1e-35F)));

            // The assignment happens even when the result is false, so a difference below the
            // tolerance still replaces the old value.
            _theValues[index] = newValue;
            return (returnValue);
        }

        public override Boolean SetValue(Int32 index, Int64 newValue)
        {
            return (SetValue(index, (Single)newValue));
        }

        public override Boolean SetValue(Int32 index, Boolean newValue)
        {
            return (SetValue(index, (Single)(newValue ? 1 : 0)));
        }

        /// <summary>
        /// Routes through the Int64 overload, so the ticks are rounded to a float exactly as in
        /// Insert(DateTime).
        /// </summary>
        public override Boolean SetValue(Int32 index, DateTime newValue)
        {
            return (SetValue(index, newValue.Ticks));
        }

        /// <summary>
        /// The TryParse result is ignored: on failure temp is 0, so a null or unparsable string
        /// sets the slot to 0. NumberStyles.Any with the invariant culture accepts forms such as
        /// "1,234.5" (giving 1234.5) and "(5)" (giving -5).
        /// </summary>
        public override Boolean SetValue(Int32 index, String newValue)
        {
            Single temp;

            Single.TryParse(newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out temp);

            return (SetValue(index, temp));
        }

        public override Boolean SetValue(Int32 index, Guid newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override Boolean SetValue(Int32 index, Int32 newValue)
        {
            return (SetValue(index, (Single)newValue));
        }

        public override Boolean SetValue(Int32 index, Int16 newValue)
        {
            return (SetValue(index, (Single)newValue));
        }

        public override Boolean SetValue(Int32 index, Byte newValue)
        {
            return (SetValue(index, (Single)newValue));
        }

        public override Boolean SetValue(Int32 index, UInt16 newValue)
        {
            return (SetValue(index, (Single)newValue));
        }

        public override Boolean SetValue(Int32 index, UInt32 newValue)
        {
            return (SetValue(index, (Single)newValue));
        }

        public override Boolean SetValue(Int32 index, UInt64 newValue)
        {
            return (SetValue(index, (Single)newValue));
        }

        /// <summary>
        /// Overwrites count existing slots starting at startIndex with newValues[0] onward,
        /// narrowing each to Single. It does not grow the list, does not report changes, and stores
        /// NaN as NaN. For example, startIndex 3 and count 2 replace slots 3 and 4.
        /// </summary>
        public override void SetValues(Int32 startIndex, Int32 count, Double[] newValues)
        {
            for (Int32 i = 0; i < count; i++)
            {
                _theValues[startIndex + i] = (Single)newValues[i];
            }
        }

        public override Double GetDouble(Int32 index)
        {
            return (_theValues[index]);
        }

        /// <summary>
        /// Each float widens exactly to double. A count of 0 returns an empty array, and index +
        /// count beyond Count throws from the list indexer.
        /// </summary>
        public override Double[] GetDoubles(Int32 index, Int32 count)
        {
            Double[] returnValue = new Double[count];

            for (Int32 i = 0; i < count; i++)
            {
                returnValue[i] = _theValues[index + i];
            }

            return (returnValue);
        }

        public override Single GetFloat(Int32 index)
        {
            return (_theValues[index]);
        }

        /// <summary>
        /// The cast truncates toward zero, so 2.7F gives 2 and -2.7F gives -2. The narrower integer
        /// getters below truncate the same way before narrowing.
        /// </summary>
        public override Int64 GetLong(Int32 index)
        {
            return ((Int64)_theValues[index]);
        }

        /// <summary>
        /// Any nonzero value reads as true, including NaN, because NaN != 0 is true.
        /// </summary>
        public override Boolean GetBool(Int32 index)
        {
            return (_theValues[index] != 0);
        }

        /// <summary>
        /// Treats the float as a tick count. A negative or too-large value makes the DateTime
        /// constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public override DateTime GetDateTime(Int32 index)
        {
            return (new DateTime((Int64)_theValues[index]));
        }

        public override String GetString(Int32 index)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override Guid GetGuid(Int32 index)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override Int32 GetInt(Int32 index)
        {
            return ((Int32)_theValues[index]);
        }

        public override Int16 GetShort(Int32 index)
        {
            return ((Int16)_theValues[index]);
        }

        public override Byte GetByte(Int32 index)
        {
            return ((Byte)_theValues[index]);
        }

        public override UInt16 GetUShort(Int32 index)
        {
            return ((UInt16)_theValues[index]);
        }

        public override UInt32 GetUInt(Int32 index)
        {
            return ((UInt32)_theValues[index]);
        }

        public override UInt64 GetULong(Int32 index)
        {
            return ((UInt64)_theValues[index]);
        }

        public override void MakeValueZero(Int32 index)
        {
            _theValues[index] = 0f;
        }

        /// <summary>
        /// Replaces this list's contents with another FloatValueList's values. If o is of another
        /// type, the as-cast yields null and the null test skips the body, leaving this list
        /// untouched.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            CheckParameter.ForNull(o, null);
            FloatValueList from = o as FloatValueList;
            CheckParameter.ForAsFailure(from, null);

            if (from != null)
            {
                _theValues.Clear();
                // AddRange copies the floats, so the two lists share no storage afterwards.
                _theValues.AddRange(from._theValues);
            }
        }

        /// <summary>
        /// Rebuilds this list from the source values at the given indices, in the order given. A
        /// repeated index copies its value again. An out-of-range index throws from the source
        /// indexer after this list has already been cleared.
        /// </summary>
        public override void CopyFrom(Object o, List<Int32> indices)
        {
            CheckParameter.ForNull(o, null);
            FloatValueList from = o as FloatValueList;
            CheckParameter.ForAsFailure(from, null);
            if (from != null)
            {
                _theValues.Clear();
                foreach (Int32 index in indices)
                    _theValues.Add(from.GetFloat(index));

            }
        }

        /// <summary>
        /// Each PointRange is read as an inclusive Start..End span. Ranges (2,4) and (7,7) copy
        /// source elements 2, 3, 4 and 7 in that order, and a range whose End is below Start adds
        /// nothing.
        /// </summary>
        public override void CopyFrom(Object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o, null);
            FloatValueList from = o as FloatValueList;
            CheckParameter.ForAsFailure(from, null);
            if (from != null)
            {
                _theValues.Clear();
                foreach (PointRange range in indices)
                {
                    for (Int32 index = range.Start; index <= range.End; index++)
                    {
                        _theValues.Add(from.GetFloat(index));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the Int32 count, then each float as 4 bytes. The floats are encoded a chunk at a
        /// time into one reusable byte array and handed to writer with a single Write per chunk.
        /// The bytes on the wire are the same as writing each float directly, so FastRead can read
        /// them back value by value.
        /// </summary>
        public override void FastWrite(BinaryWriter writer, Object o)
        {
            CheckParameter.ForNull(writer, null);
            Int32 count = Count;

            writer.Write(count); // length
            // The chunk is capped at MaxReadWriteBufferSize values. For an empty list arraySize is
            // 0, the buffer is zero-length and the loop is skipped, so only the count 0 is
            // written.
            Int32 arraySize = ((count > MaxReadWriteBufferSize) ? MaxReadWriteBufferSize : count);

            Byte[] backingArray = new Byte[arraySize * sizeof(Single)];

            // The MemoryStream wraps backingArray at a fixed size, so each bw.Write lands directly
            // in backingArray. The stream must be rewound after every chunk or the next write
            // would run past the end of the array.
            using (MemoryStream stream = new MemoryStream(backingArray))
            {
                using (BinaryWriter bw = new BinaryWriter(stream))
                {
                    Int32 sizeOfArray;

                    Int32 soFar = 0;
                    while (soFar < count)
                    {

                        // With count 10 and a buffer of 4 values, the chunks are 4, 4 and 2. The
                        // last pass copies only its first 8 bytes, so leftover bytes from the
                        // previous chunk are never sent.
                        sizeOfArray = count - soFar;

                        if (sizeOfArray > arraySize)
                        {
                            sizeOfArray = arraySize;
                        }
                        // write the data to the backingStream via the wrapping BinaryWriter
                        for (Int32 i = 0; i < sizeOfArray; i++)
                        {
                            bw.Write(_theValues[i + soFar]);
                        }
                        // write these bytes to the incoming/outgoing stream that was actually passed to us
                        writer.Write(backingArray, 0, sizeOfArray * sizeof(Single));

                        // rewind the backingStream so we can write the next buffer of data to it.
                        bw.Seek(0, SeekOrigin.Begin);
                        soFar += sizeOfArray;
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Reads the layout FastWrite produces: an Int32 length, then that many 4-byte floats. The
        /// list is cleared before reading, so earlier contents are gone even if reading then
        /// throws. The method returns true on completion; failures surface only as exceptions.
        /// </summary>
        public override Boolean FastRead(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            CheckParameter.ForNull(reader, null);

            _theValues.Clear();

            Int32 length = reader.ReadInt32();
            // A negative length cannot come from FastWrite and is rejected as
            // InvalidDataException.
            if (length < 0)
            {
                throw new InvalidDataException();
            }

            Stream baseStream = reader.BaseStream;
            if (baseStream.CanSeek)
            {
                // On a seekable stream the remaining byte count is checked before anything is
                // reserved. Multiplying in Int64 keeps a length near Int32.MaxValue times 4 from
                // overflowing. Non-seekable streams skip this check and rely on ReadSingle
                // throwing EndOfStreamException when data runs out.
                if ((Int64)length * sizeof(Single) > baseStream.Length - baseStream.Position)
                {
                    throw new EndOfStreamException();
                }
                // Reserving the exact capacity avoids repeated regrowth during the AddRange calls
                // below, and is only done once the stream is known to hold that many values.
                _theValues.Capacity = length;
            }

            Int32 arraySize = ((length > MaxReadWriteBufferSize) ? MaxReadWriteBufferSize : length);

            Single[] temp = new Single[arraySize];

            Int32 soFar = 0;
            while (soFar < length)
            {
                // Full chunks reuse temp. A final chunk no larger than arraySize gets a new array
                // of exactly that size, because AddRange appends the whole array. For length 10
                // and arraySize 4 the passes are 4, 4, then a new Single[2].
                Int32 arraySizeToUse = (length - soFar);

                if (arraySizeToUse > arraySize)
                {
                    arraySizeToUse = arraySize;
                }
                else
                {
                    temp = new Single[arraySizeToUse];
                }
                for (Int32 j = 0; j < arraySizeToUse; j++)
                {
                    temp[j] = reader.ReadSingle();
                }
                _theValues.AddRange(temp);
                soFar += arraySizeToUse;

            }

            return (true);
        }

        // Class Data
        private readonly List<Single> _theValues = new List<Single>();
    }

    /// <summary>
    /// Stores values as Int64. Floating inputs are truncated toward zero, booleans become 1 or 0,
    /// and DateTime is kept as its exact tick count.
    /// </summary>
    public class LongValueList : ValueListBase
    {
        public override Int32 Count { get { return (_theValues.Count); } }

        public override Int32 Capacity
        {
            get { return (_theValues.Capacity); }
            set { _theValues.Capacity = value;}
        }

        public override Boolean IsNumeric
        {
            get { return (true); }
        }

        public override void Clear()
        {
            _theValues.Clear();
        }

        public override void RemoveAt(Int32 index)
        {
            _theValues.RemoveAt(index);
        }

        public override void RemoveRange(Int32 index, Int32 numberToRemove)
        {
            _theValues.RemoveRange(index, numberToRemove);
        }

        /// <summary>
        /// The cast truncates toward zero, so 3.9 stores 3 and -3.9 stores -3.
        /// </summary>
        public override void Insert(Int32 index, Double newValue)
        {
            _theValues.Insert(index, (Int64)newValue);
        }

        public override void Insert(Int32 index, Single newValue)
        {
            _theValues.Insert(index, (Int64)newValue);
        }

        public override void Insert(Int32 index, Int64 newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(Int32 index, Boolean newValue)
        {
            _theValues.Insert(index, (newValue ? 1L : 0L));
        }

        public override void Insert(Int32 index, DateTime newValue)
        {
            // The ticks are kept exactly, so GetDateTime returns the same instant. Kind is not
            // stored, and the rebuilt DateTime has Kind Unspecified.
            _theValues.Insert(index, newValue.Ticks);
        }

        public override void Insert(Int32 index, String newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(Int32 index, Guid newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(Int32 index, Int32 newValue)
        {
            _theValues.Insert(index, (Int64)newValue);
        }

        public override void Insert(Int32 index, Int16 newValue)
        {
            _theValues.Insert(index, (Int64)newValue);
        }

        public override void Insert(Int32 index, Byte newValue)
        {
            _theValues.Insert(index, (Int64)newValue);
        }

        public override void Insert(Int32 index, UInt16 newValue)
        {
            _theValues.Insert(index, (Int64)newValue);
        }

        public override void Insert(Int32 index, UInt32 newValue)
        {
            _theValues.Insert(index, (Int64)newValue);
        }

        public override void Insert(Int32 index, UInt64 newValue)
        {
            _theValues.Insert(index, (Int64)newValue);
        }

        /// <summary>
        /// Converting before comparing means setting 2.2 over a stored 2 truncates to 2 and reports
        /// no change.
        /// </summary>
        public override Boolean SetValue(Int32 index, Double newValue)
        {
            return (SetValue(index, (Int64)newValue));
        }

        public override Boolean SetValue(Int32 index, Single newValue)
        {
            return (SetValue(index, (Int64)newValue));
        }

        /// <summary>
        /// Exact comparison: returns true only when the new value differs from the stored one, and
        /// writes it either way.
        /// </summary>
        public override Boolean SetValue(Int32 index, Int64 newValue)
        {
            Boolean returnValue = (_theValues[index] != newValue);
            _theValues[index] = newValue;
            return (returnValue);
        }

        public override Boolean SetValue(Int32 index, Boolean newValue)
        {
            return (SetValue(index, (Int64)(newValue ? 1 : 0)));
        }

        public override Boolean SetValue(Int32 index, DateTime newValue)
        {
            return (SetValue(index, newValue.Ticks));
        }

        /// <summary>
        /// The TryParse result is ignored, so failure stores 0. With NumberStyles.Any an integer
        /// string such as "12.00" parses as 12, but "12.5" fails and sets the slot to 0.
        /// </summary>
        public override Boolean SetValue(Int32 index, String newValue)
        {
            Int64 temp;

            Int64.TryParse(newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out temp);

            return (SetValue(index, temp));
        }

        public override Boolean SetValue(Int32 index, Guid newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override Boolean SetValue(Int32 index, Int32 newValue)
        {
            return (SetValue(index, (Int64)newValue));
        }

        public override Boolean SetValue(Int32 index, Int16 newValue)
        {
            return (SetValue(index, (Int64)newValue));
        }

        public override Boolean SetValue(Int32 index, Byte newValue)
        {
            return (SetValue(index, (Int64)newValue));
        }

        public override Boolean SetValue(Int32 index, UInt16 newValue)
        {
            return (SetValue(index, (Int64)newValue));
        }

        public override Boolean SetValue(Int32 index, UInt32 newValue)
        {
            return (SetValue(index, (Int64)newValue));
        }

        public override Boolean SetValue(Int32 index, UInt64 newValue)
        {
            return (SetValue(index, (Int64)newValue));
        }

        /// <summary>
        /// NaN is mapped to 0 explicitly, because converting NaN to Int64 yields no defined
        /// integer. Other values are truncated toward zero into the existing slots from startIndex
        /// onward.
        /// </summary>
        public override void SetValues(Int32 startIndex, Int32 count, Double[] newValues)
        {
            for (Int32 i = 0; i < count; i++)
            {
                if (Double.IsNaN(newValues[i]))
                {
                    _theValues[startIndex + i] = 0;
                }
                else
                {
                    _theValues[startIndex + i] = (Int64)newValues[i];
                }
            }
        }

        public override Double GetDouble(Int32 index)
        {
            return (_theValues[index]);
        }

        /// <summary>
        /// Long-to-double conversion is exact only up to 2^53; larger magnitudes come back rounded.
        /// </summary>
        public override Double[] GetDoubles(Int32 index, Int32 count)
        {
            Double[] returnValue = new Double[count];

            for (Int32 i = 0; i < count; i++)
            {
                returnValue[i] = _theValues[index + i];
            }

            return (returnValue);
        }

        /// <summary>
        /// Long converts implicitly to Single, so values above 2^24 are rounded, e.g. 16777217
        /// reads as 16777216.
        /// </summary>
        public override Single GetFloat(Int32 index)
        {
            return (_theValues[index]);
        }

        public override Int64 GetLong(Int32 index)
        {
            return (_theValues[index]);
        }

        public override Boolean GetBool(Int32 index)
        {
            return (_theValues[index] != 0);
        }

        /// <summary>
        /// A negative or too-large stored value makes the DateTime constructor throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override DateTime GetDateTime(Int32 index)
        {
            return (new DateTime(_theValues[index]));
        }

        public override String GetString(Int32 index)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override Guid GetGuid(Int32 index)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override Int32 GetInt(Int32 index)
        {
            return ((Int32)_theValues[index]);
        }

        public override Int16 GetShort(Int32 index)
        {
            return ((Int16)_theValues[index]);
        }

        public override Byte GetByte(Int32 index)
        {
            return ((Byte)_theValues[index]);
        }

        public override UInt16 GetUShort(Int32 index)
        {
            return ((UInt16)_theValues[index]);
        }

        public override UInt32 GetUInt(Int32 index)
        {
            return ((UInt32)_theValues[index]);
        }

        public override UInt64 GetULong(Int32 index)
        {
            return ((UInt64)_theValues[index]);
        }

        public override void MakeValueZero(Int32 index)
        {
            _theValues[index] = 0L;
        }

        /// <summary>
        /// Same as FloatValueList.CopyFrom: the contents are replaced only when o is a
        /// LongValueList; otherwise the list is left as it was.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            CheckParameter.ForNull(o, null);
            LongValueList from = o as LongValueList;
            CheckParameter.ForAsFailure(from, null);

            if (from != null)
            {
                _theValues.Clear();
                _theValues.AddRange(from._theValues);
            }
        }

        public override void CopyFrom(Object o, List<Int32> indices)
        {
            CheckParameter.ForNull(o, null);
            LongValueList from = o as LongValueList;
            CheckParameter.ForAsFailure(from, null);
            if (from != null)
            {
                _theValues.Clear();
                foreach (Int32 index in indices)
                    _theValues.Add(from.GetLong(index));

            }
        }

        /// <summary>
        /// Spans are inclusive, so ranges (0,1) and (5,5) copy source elements 0, 1 and 5.
        /// </summary>
        public override void CopyFrom(Object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o, null);
            LongValueList from = o as LongValueList;
            CheckParameter.ForAsFailure(from, null);
            if (from != null)
            {
                _theValues.Clear();
                foreach (PointRange range in indices)
                {
                    for (Int32 index = range.Start; index <= range.End; index++)
                    {
                        _theValues.Add(from.GetLong(index));
                    }
                }
            }
        }

        /// <summary>
        /// Layout: an Int32 count followed by each value as 8 bytes, written one at a time with no
        /// chunking. FastRead reads back the same sequence.
        /// </summary>
        public override void FastWrite(BinaryWriter writer, Object o)
        {
            CheckParameter.ForNull(writer, null);

            Int32 count = Count;

            writer.Write(count); // length

            for (Int32 i = 0; i < count; i++)
            {
                writer.Write(_theValues[i]);
            }
            return;
        }

        /// <summary>
        /// There is no negative-length or stream-length check here: a negative count leaves the
        /// list empty, and a truncated stream makes ReadInt64 throw EndOfStreamException with the
        /// values read so far kept.
        /// </summary>
        public override Boolean FastRead(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            CheckParameter.ForNull(reader, null);

            _theValues.Clear();

            Int32 length = reader.ReadInt32();

            for (Int32 i = 0; i < length; i++)
            {
                _theValues.Add(reader.ReadInt64());
            }

            return (true);
        }

        // Class Data
        private readonly List<Int64> _theValues = new List<Int64>();
    }

    /// <summary>
    /// Stores values as Boolean. Every numeric input maps nonzero to true and zero to false,
    /// numeric getters return 1 or 0, and DateTime is rejected in both directions.
    /// </summary>
    public class BoolValueList : ValueListBase
    {
        public override Int32 Count { get { return (_theValues.Count); } }

        public override Int32 Capacity
        {
            get { return (_theValues.Capacity); }
            set { _theValues.Capacity = value;}
        }

        public override Boolean IsNumeric
        {
            // Always false here, even though the numeric getters return 1 and 0.
            get { return (false); }
        }

        public override void Clear()
        {
            _theValues.Clear();
        }

        public override void RemoveAt(Int32 index)
        {
            _theValues.RemoveAt(index);
        }

        public override void RemoveRange(Int32 index, Int32 numberToRemove)
        {
            _theValues.RemoveRange(index, numberToRemove);
        }

        public override void Insert(Int32 index, Double newValue)
        {
            // NaN != 0.0 is true, so inserting Double.NaN stores true, whereas SetValues maps NaN
            // to false.
            _theValues.Insert(index, newValue != 0.0D);
        }

        public override void Insert(Int32 index, Single newValue)
        {
            _theValues.Insert(index, newValue != 0.0F);
        }

        public override void Insert(Int32 index, Int64 newValue)
        {
            _theValues.Insert(index, newValue != 0);
        }

        public override void Insert(Int32 index, Boolean newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(Int32 index, DateTime newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(Int32 index, String newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(Int32 index, Guid newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(Int32 index, Int32 newValue)
        {
            _theValues.Insert(index, newValue != 0);
        }

        public override void Insert(Int32 index, Int16 newValue)
        {
            _theValues.Insert(index, newValue != 0);
        }

        public override void Insert(Int32 index, Byte newValue)
        {
            _theValues.Insert(index, newValue != 0);
        }

        public override void Insert(Int32 index, UInt16 newValue)
        {
            _theValues.Insert(index, newValue != 0);
        }

        public override void Insert(Int32 index, UInt32 newValue)
        {
            _theValues.Insert(index, newValue != 0);
        }

        public override void Insert(Int32 index, UInt64 newValue)
        {
            _theValues.Insert(index, newValue != 0);
        }

        public override Boolean SetValue(Int32 index, Double newValue)
        {
            return (SetValue(index, newValue != 0.0D));
        }

        public override Boolean SetValue(Int32 index, Single newValue)
        {
            return (SetValue(index, newValue != 0.0F));
        }

        public override Boolean SetValue(Int32 index, Int64 newValue)
        {
            return (SetValue(index, (newValue != 0)));
        }

        public override Boolean SetValue(Int32 index, Boolean newValue)
        {
            // Exact comparison: returns true only when the flag flips, and writes the value either
            // way.
            Boolean returnValue = (_theValues[index] != newValue);
            _theValues[index] = newValue;
            return (returnValue);
        }

        public override Boolean SetValue(Int32 index, DateTime newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override Boolean SetValue(Int32 index, String newValue)
        {
            Boolean temp;

            // Boolean.TryParse accepts "true" or "false" in any letter case with surrounding white
            // space. Anything else, including "1", "yes" or null, leaves temp false and so sets
            // the slot to false.
            Boolean.TryParse(newValue, out temp);

            return (SetValue(index, temp));
        }

        public override Boolean SetValue(Int32 index, Guid newValue)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override Boolean SetValue(Int32 index, Int32 newValue)
        {
            return (SetValue(index, newValue != 0));
        }

        public override Boolean SetValue(Int32 index, Int16 newValue)
        {
            return (SetValue(index, newValue != 0));
        }

        public override Boolean SetValue(Int32 index, Byte newValue)
        {
            return (SetValue(index, newValue != 0));
        }

        public override Boolean SetValue(Int32 index, UInt16 newValue)
        {
            return (SetValue(index, newValue != 0));
        }

        public override Boolean SetValue(Int32 index, UInt32 newValue)
        {
            return (SetValue(index, newValue != 0));
        }

        public override Boolean SetValue(Int32 index, UInt64 newValue)
        {
            return (SetValue(index, newValue != 0));
        }

        /// <summary>
        /// The NaN test is needed because NaN != 0.0 is true; without it a NaN would be stored as
        /// true.
        /// </summary>
        public override void SetValues(Int32 startIndex, Int32 count, Double[] newValues)
        {
            for (Int32 i = 0; i < count; i++)
            {
                if (Double.IsNaN(newValues[i]))
                {
                    _theValues[startIndex + i] = false;
                }
                else
                {
                    _theValues[startIndex + i] = (newValues[i] != 0.0);
                }
            }
        }

        /// <summary>
        /// True reads as 1.0 and false as 0.0. The other numeric getters below use the same 1/0
        /// mapping in their own types.
        /// </summary>
        public override Double GetDouble(Int32 index)
        {
            return (_theValues[index] ? 1.0 : 0.0);
        }

        public override Double[] GetDoubles(Int32 index, Int32 count)
        {
            Double[] returnValue = new Double[count];

            for (Int32 i = 0; i < count; i++)
            {
                returnValue[i] = (_theValues[index + i] ? 1.0 : 0.0);
            }

            return (returnValue);
        }

        public override Single GetFloat(Int32 index)
        {
            return (_theValues[index] ? 1.0F : 0.0F);
        }

        public override Int64 GetLong(Int32 index)
        {
            return (_theValues[index] ? 1 : 0);
        }

        public override Boolean GetBool(Int32 index)
        {
            return (_theValues[index]);
        }

        public override DateTime GetDateTime(Int32 index)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Returns the localized Yes/No resource text rather than "True"/"False". Passing this text
        /// back into SetValue(String) gives true only if the resource text is one that
        /// Boolean.TryParse accepts.
        /// </summary>
        public override String GetString(Int32 index)
        {
            return (_theValues[index] ? Properties.Resources.Yes : Properties.Resources.No);
        }

        public override Guid GetGuid(Int32 index)
        {
            throw new InvalidOperationException(Properties.ExceptionResources.NotAppropriateForSpecificType);
        }

        public override Int32 GetInt(Int32 index)
        {
            return (_theValues[index] ? 1 : 0);
        }

        public override Int16 GetShort(Int32 index)
        {
            return (_theValues[index] ? (Int16)1 : (Int16)0);
        }

        public override Byte GetByte(Int32 index)
        {
            return (_theValues[index] ? (Byte)1 : (Byte)0);
        }

        public override UInt16 GetUShort(Int32 index)
        {
            return (_theValues[index] ? (UInt16)1 : (UInt16)0);
        }

        public override UInt32 GetUInt(Int32 index)
        {
            return (_theValues[index] ? (UInt32)1 : (UInt32)0);
        }

        public override UInt64 GetULong(Int32 index)
        {
            return (_theValues[index] ? (UInt64)1 : (UInt64)0);
        }

        public override void MakeValueZero(Int32 index)
        {
            _theValues[index] = false;
        }

        /// <summary>
        /// The contents are replaced only when o is a BoolValueList; any other object leaves this
        /// list unchanged.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            CheckParameter.ForNull(o, null);
            BoolValueList from = o as BoolValueList;
            CheckParameter.ForAsFailure(from, null);

            if (from != null)
            {
                _theValues.Clear();
                _theValues.AddRange(from._theValues);
            }
        }

        public override void CopyFrom(Object o, List<Int32> indices)
        {
            CheckParameter.ForNull(o, null);
            BoolValueList from = o as BoolValueList;
            CheckParameter.ForAsFailure(from, null);
            if (from != null)
            {
                _theValues.Clear();
                foreach (Int32 index in indices)
                    _theValues.Add(from.GetBool(index));

            }
        }

        public override void CopyFrom(Object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o, null);
            BoolValueList from = o as BoolValueList;
            CheckParameter.ForAsFailure(from, null);
            if (from != null)
            {
                _theValues.Clear();
                foreach (PointRange range in indices)
                {
                    for (Int32 index = range.Start; index <= range.End; index++)
                    {
                        _theValues.Add(from.GetBool(index));
                    }
                }
            }
        }

        /// <summary>
        /// Layout: an Int32 count followed by one byte per flag, which BinaryWriter writes as 1 for
        /// true and 0 for false.
        /// </summary>
        public override void FastWrite(BinaryWriter writer, Object o)
        {
            CheckParameter.ForNull(writer, null);

            Int32 count = Count;

            writer.Write(count); // length

            for (Int32 i = 0; i < count; i++)
            {
                writer.Write(_theValues[i]);
            }

            return;
        }

        /// <summary>
        /// ReadBoolean treats any nonzero byte as true. A negative count leaves the list empty, and
        /// a short stream throws EndOfStreamException with the flags read so far kept.
        /// </summary>
        public override Boolean FastRead(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            CheckParameter.ForNull(reader, null);

            _theValues.Clear();

            Int32 length = reader.ReadInt32();

            for (Int32 i = 0; i < length; i++)
            {
                _theValues.Add(reader.ReadBoolean());
            }

            return (true);
        }

        // Class Data
        private readonly List<Boolean> _theValues = new List<Boolean>();
    }
}
