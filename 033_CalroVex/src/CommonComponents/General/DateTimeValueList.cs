using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.Properties;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{     
    
    /// <summary>
    /// Stores one DateTime per point. Numeric conversions use DateTime.Ticks, the number of
    /// 100-nanosecond units since 0001-01-01, and not seconds or OLE dates. Boolean, Guid and
    /// integer types narrower than Int64 are refused.
    /// </summary>
    public class DateTimeValueList : ValueListBase, IReadOnlyList<DateTime>
    {
        #region properties

        public override Int32 Count
        {
            get
            {
                return _theValues.Count;
            }
        }

        public override Int32 Capacity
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

        public override bool IsNumeric
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region IReadOnlyList<DateTime>

        public DateTime this[int index]
        {
            get { return _theValues[index]; }
        }

        public IEnumerator<DateTime> GetEnumerator()
        {
            return _theValues.GetEnumerator();
        }

        #endregion

        #region IEnumerable

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Methods

        public override void Clear()
        {
            _theValues.Clear();
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        public override void RemoveAt(Int32 index)
        {
            _theValues.RemoveAt(index);
        }

        /// <summary>
        /// Removes a specified number of items starting at a specified index.
        /// </summary>
        public override void RemoveRange(Int32 index,
                                         Int32 numberToRemove)
        {
            _theValues.RemoveRange(index,
                                   numberToRemove);
        }

        #region Inserts

        /// <summary>  
        /// Inserts the new value at the specified index.  
        /// </summary>
        public override void Insert(int index,
                                    Double newValue)
        {
            // The double is truncated to whole ticks. new DateTime throws
            // ArgumentOutOfRangeException when the value is negative or above
            // DateTime.MaxValue.Ticks. A NaN value converts to an unspecified long and can also
            // throw here.
            _theValues.Insert(index,
                              new DateTime((long) newValue));
        }

        /// <summary>  
        /// Inserts the new value at the specified index.  
        /// </summary>
        public override void Insert(int index,
                                    Single newValue)
        {
            // A float holds only about 7 significant digits, while present-day tick counts have
            // 18. The stored time can therefore be off by a large amount.
            _theValues.Insert(index,
                              new DateTime((long) newValue));
        }

        /// <summary>  
        /// Inserts the new value at the specified index.  
        /// </summary>
        public override void Insert(int index,
                                    Int64 newValue)
        {
            // The DateTimeKind is Unspecified, and the ticks are stored exactly.
            _theValues.Insert(index,
                              new DateTime(newValue));
        }

        /// <summary>  
        /// Inserts the new value at the specified index.  
        /// </summary>
        public override void Insert(int index,
                                    Boolean newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>  
        /// Inserts the new value at the specified index.  
        /// </summary>
        public override void Insert(int index,
                                    DateTime newValue)
        {
            _theValues.Insert(index,
                              newValue);
        }

        /// <summary>  
        /// Inserts the new value at the specified index.  
        /// </summary>
        public override void Insert(int index,
                                    String newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>  
        /// Inserts the new value at the specified index.  
        /// </summary>
        public override void Insert(int index,
                                    Guid newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>  
        /// Inserts the new value at the specified index.  
        /// </summary>
        public override void Insert(int index,
                                    Int32 newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>  
        /// Inserts the new value at the specified index.  
        /// </summary>
        public override void Insert(int index,
                                    Int16 newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>  
        /// Inserts the new value at the specified index.  
        /// </summary>
        public override void Insert(int index,
                                    Byte newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>  
        /// Inserts the new value at the specified index.  
        /// </summary>
        public override void Insert(int index,
                                    UInt16 newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>  
        /// Inserts the new value at the specified index.  
        /// </summary>
        public override void Insert(int index,
                                    UInt32 newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>  
        /// Inserts the new value at the specified index.  
        /// </summary>
        public override void Insert(int index,
                                    UInt64 newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        #endregion

        #region Set with change detection

        /// <summary>
        /// Sets the value at the specified index.
        /// Returns true if the set value is different from the existing value.
        /// </summary>
        public override bool SetValueWithChangeDetection(Int32 index,
                                                         Double newValue)
        {
            // There is no NaN handling here, unlike SetValues, so NaN can throw instead of
            // producing tick zero.
            return SetValueWithChangeDetection(index,
                                               new DateTime((long) newValue));
        }

        /// <summary>
        /// Sets the value at the specified index.
        /// Returns true if the set value is different from the existing value.
        /// </summary>
        public override bool SetValueWithChangeDetection(Int32 index,
                                                         Single newValue)
        {
            return SetValueWithChangeDetection(index,
                                               new DateTime((long) newValue));
        }

        /// <summary>
        /// Sets the value at the specified index.
        /// Returns true if the set value is different from the existing value.
        /// </summary>
        public override bool SetValueWithChangeDetection(Int32 index,
                                                         Int64 newValue)
        {
            return SetValueWithChangeDetection(index,
                                               new DateTime(newValue));
        }

        /// <summary>
        /// Sets the value at the specified index.
        /// Returns true if the set value is different from the existing value.
        /// </summary>
        public override bool SetValueWithChangeDetection(Int32 index,
                                                         Boolean newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value at the specified index.
        /// Returns true if the set value is different from the existing value.
        /// </summary>
        public override bool SetValueWithChangeDetection(Int32 index,
                                                         DateTime newValue)
        {
            // DateTime equality compares only ticks and ignores Kind. Changing only the Kind is
            // therefore reported as unchanged, even though the new value is written.
            var changed = _theValues[index] != newValue;
            _theValues[index] = newValue;
            return changed;
        }

        /// <summary>
        /// Sets the value at the specified index.
        /// Returns true if the set value is different from the existing value.
        /// </summary>
        public override bool SetValueWithChangeDetection(Int32 index,
                                                         String newValue)
        {
            DateTime set;
            // The text is parsed culture-invariantly, and text with no zone is assumed to be UTC.
            // Without AdjustToUniversal, the result is converted to local time. If parsing fails,
            // the entry is left untouched and false is returned.
            if (!DateTime.TryParse(newValue,
                                   CultureInfo.InvariantCulture,
                                   DateTimeStyles.AssumeUniversal,
                                   out set))
                return false;
            return SetValueWithChangeDetection(index,
                                               set);
        }

        /// <summary>
        /// Sets the value at the specified index.
        /// Returns true if the set value is different from the existing value.
        /// </summary>
        public override bool SetValueWithChangeDetection(Int32 index,
                                                         Guid newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value at the specified index.
        /// Returns true if the set value is different from the existing value.
        /// </summary>
        public override bool SetValueWithChangeDetection(Int32 index,
                                                         Int32 newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value at the specified index.
        /// Returns true if the set value is different from the existing value.
        /// </summary>
        public override bool SetValueWithChangeDetection(Int32 index,
                                                         Int16 newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value at the specified index.
        /// Returns true if the set value is different from the existing value.
        /// </summary>
        public override bool SetValueWithChangeDetection(Int32 index,
                                                         Byte newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value at the specified index.
        /// Returns true if the set value is different from the existing value.
        /// </summary>
        public override bool SetValueWithChangeDetection(Int32 index,
                                                         UInt16 newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value at the specified index.
        /// Returns true if the set value is different from the existing value.
        /// </summary>
        public override bool SetValueWithChangeDetection(Int32 index,
                                                         UInt32 newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value at the specified index.
        /// Returns true if the set value is different from the existing value.
        /// </summary>
        public override bool SetValueWithChangeDetection(Int32 index,
                                                         UInt64 newValue)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        #endregion 

        #region Sets

        /// <summary>
        /// Sets a range of values.
        /// </summary>
        public override void SetValues(Int32 startIndex,
                                       Int32 count,
                                       Double[] newValues)
        {
            // startIndex to startIndex+count-1 must already exist in the list, and newValues must
            // hold at least count elements.
            for (var i = 0; i < count; i++)
            {
                if (Double.IsNaN(newValues[i]))
                {
                    // A NaN sample is stored as tick zero, which equals DateTime.MinValue.
                    _theValues[startIndex + i] = new DateTime(0);
                }
                else
                {
                    // Ticks go through double, which keeps only 53 bits. Current tick counts are
                    // near 2^59, so they round to multiples of 64 ticks, which is 6.4
                    // microseconds.
                    _theValues[startIndex + i] = new DateTime((long) newValues[i]);
                }
            }
        }

        #endregion

        #region gets

        /// <summary>
        /// Gets a value as a double.
        /// </summary>
        public override Double GetDouble(Int32 index)
        {
            // A double cannot represent every tick count exactly, so GetLong is the lossless way
            // to read a value.
            return _theValues[index].Ticks;
        }


        /// <summary>
        /// Gets a count of values as a double array.
        /// </summary>
        public override Double[] GetDoubles(Int32 index,
                                            Int32 count)
        {
            var ary = new Double[count];
            for (var i = 0; i < count; i++)
            {
                ary[i] = _theValues[index + i].Ticks;
            }
            return ary;
        }

        /// <summary>
        /// Gets a value as a float.
        /// </summary>
        public override Single GetFloat(Int32 index)
        {
            // Converting to float keeps about 24 bits, so the result can be off by minutes or
            // more. Use it only for coarse display or plotting.
            return _theValues[index].Ticks;
        }

        /// <summary>
        /// Gets a value as a long.
        /// </summary>
        public override Int64 GetLong(Int32 index)
        {
            return _theValues[index].Ticks;
        }

        /// <summary>
        /// Gets a value as a bool.
        /// </summary>
        public override Boolean GetBool(Int32 index)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets a value as a DateTime.
        /// </summary>
        public override DateTime GetDateTime(Int32 index)
        {
            return _theValues[index];
        }

        /// <summary>
        /// Gets a value as a string.
        /// </summary>
        public override String GetString(Int32 index)
        {
            // The format depends on the current culture and may drop sub-second detail. The output
            // is not guaranteed to round-trip through the invariant-culture parse above.
            return _theValues[index].ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets a value as a guid.
        /// </summary>
        public override Guid GetGuid(Int32 index)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets a value as an int.
        /// </summary>
        public override Int32 GetInt(Int32 index)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets a value as a short.
        /// </summary>
        public override Int16 GetShort(Int32 index)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets a value as a byte.
        /// </summary>
        public override Byte GetByte(Int32 index)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets a value as a unsigned short.
        /// </summary>
        public override UInt16 GetUShort(Int32 index)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets a value as a unsigned int.
        /// </summary>
        public override UInt32 GetUInt(Int32 index)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets a value as a unsigned long.
        /// </summary>
        public override UInt64 GetULong(Int32 index)
        {
            throw new
                InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        #endregion

        /// <summary>
        /// Kind of what it says. Sets the element to the minimum value.
        /// </summary>
        public override void MakeValueZero(Int32 index)
        {
            // DateTime.MinValue has tick value zero, so GetLong returns 0 afterwards.
            _theValues[index] = DateTime.MinValue;
        }
        #region Copying

        /// <summary>
        /// It is required that the passed object be the same concrete type.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            CheckParameter.ForNull(o, nameof(o));
            var dtv = o as DateTimeValueList;
            CheckParameter.ForAsFailure(dtv, nameof(o));
            if (dtv != null)
            {
                // The list is cleared first, so afterwards it holds exactly the source values.
                _theValues.Clear();
                _theValues.AddRange(dtv._theValues);
            }
        }

        public override void CopyFrom(Object o,
                                      List<Int32> indices)
        {
            CheckParameter.ForNull(o, nameof(o));
            var source = o as DateTimeValueList;
            CheckParameter.ForAsFailure(source, nameof(o));
            if (source != null)
            {
                // The listed indices are copied in order, and duplicates repeat. If the same
                // instance is passed as the source, it is cleared before it is read.
                _theValues.Clear();
                foreach (var i in indices)
                    _theValues.Add(source.GetDateTime(i));
            }
        }

        public override void CopyFrom(Object o,
                                      List<PointRange> indices)
        {
            CheckParameter.ForNull(o, nameof(o));
            var source = o as DateTimeValueList;
            CheckParameter.ForAsFailure(source, nameof(o));
            if (source != null)
            {
                _theValues.Clear();
                foreach (var i in indices)
                {
                    // Both Start and End are included in the range. If End is less than Start, the
                    // range adds nothing.
                    for (var j = i.Start; j <= i.End; j++)
                    {
                        _theValues.Add(source.GetDateTime(j));
                    }
                }
            }
        }
        #endregion

        #region Serialization

        public override EntityId? Write(IWriter        writer,
                                        Object         context,
                                        EntityId?      entityIdToUse  = null,
                                        Keyword        elementKeyword = null)
        {
            var ChildEntityId = writer.GetNextEntityId(entityIdToUse);
            // The count field and the block of Int64 tick values must agree. FastRead reads an
            // Int32 count followed by that many 8-byte ticks.
            writer.WriteField(ChildEntityId,
                              Fields.CountInt32,
                              Count,
                              TargetFormatFlags.BinaryAll);
            writer.WriteExternalDataField(ChildEntityId,
                                          Fields.DateTimeValueList,
                                          Guid.NewGuid().ToString("n"),
                                          this,
                                          (v,
                                           w) =>
                                          {
                                             for (int i = 0, max = v.Count; i < max; i++)
                                             {
                                                // Only Ticks are written, so DateTimeKind is lost.
                                                // Every value comes back from FastRead with Kind
                                                // Unspecified.
                                                w.Write(_theValues[i].Ticks);
                                             }
                                          },
                                          TargetFormatFlags.BinaryAll);

            return ChildEntityId;
        }
      
     public override bool FastRead(BinaryReader              reader,
                                    IFastSerializationLog      log,
                                    Object                     o)
        {
            CheckParameter.ForNull(reader, nameof(reader));
            // Old contents are cleared before reading, and a truncated stream leaves a partial
            // list. Ticks outside the DateTime range make the constructor throw.
            _theValues.Clear();
            var count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                _theValues.Add(new DateTime(reader.ReadInt64()));
            }
            return true;
        }
        #endregion

        #endregion

        #region Fields

        private readonly List<DateTime> _theValues = new List<DateTime>();
        #endregion

        #region Constructor

        public DateTimeValueList()
        {
        }

        #endregion
    }
}
