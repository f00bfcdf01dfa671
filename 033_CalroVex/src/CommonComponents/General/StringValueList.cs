/*
 * Holds a list of strings behind the typed accessors of ValueListBase. The string overloads of
 * Insert, SetValueWithChangeDetection and GetString are the only typed accessors that work; every
 * other typed overload, and SetValues, throws InvalidOperationException. CopyFrom replaces the
 * contents with strings from another StringValueList, either all of them, chosen indices, or
 * inclusive ranges. Write emits the count and then each string through a callback in an external
 * data field, and FastRead rebuilds the list from an Int32 count followed by that many strings
 * read with ReadString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using CalroVex.CommonComponents.General.Properties;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Implements IReadOnlyList&lt;string&gt;, which provides for storage of a collection of strings that can be directly accessed (read only) by index.
    /// </summary>
    /// <remarks>
    /// See <see href="http://msdn.microsoft.com/en-us/library/system.collections.generic.ireadonlylist.aspx" /> for more information
    /// about the requirements of the IReadOnlyList interface.
    /// </remarks>
    public class StringValueList : ValueListBase, IReadOnlyList<string>
    {
        /// <summary>
        /// The one backing store for every member. Entries can be null, because Insert and
        /// SetValueWithChangeDetection store any string they are given.
        /// </summary>
        private readonly List<string> _theValues = new List<string>();

        public override int Count
        {
            get
            {
                return _theValues.Count;
            }
        }

        /// <summary>
        /// Forwards to List&lt;string&gt;.Capacity, so setting a value below Count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override int Capacity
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

        /// <summary>
        /// Always false, because strings are never treated as numbers by this list.
        /// </summary>
        public override bool IsNumeric
        {
            get
            {
                return false;
            }
        }

        public override void Clear()
        {
            _theValues.Clear();
        }

        public override void RemoveAt(int index)
        {
            _theValues.RemoveAt(index);
        }

        /// <summary>
        /// The span from index for numberToRemove items must lie inside the list. For example, with
        /// Count 4, RemoveRange(1, 3) leaves only index 0.
        /// </summary>
        public override void RemoveRange(int index, int numberToRemove)
        {
            _theValues.RemoveRange(index, numberToRemove);
        }

        #region Insertion methods

        /// <summary>
        /// Each non-string Insert overload rejects its value rather than converting it to text.
        /// </summary>
        public override void Insert(int index, double newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, float newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, long newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, bool newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, DateTime newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// The index may equal Count, which appends the value. Null is stored as given.
        /// </summary>
        public override void Insert(int index, string newValue)
        {
            _theValues.Insert(index, newValue);
        }

        public override void Insert(int index, Guid newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, int newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, short newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, byte newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, ushort newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, uint newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void Insert(int index, ulong newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        #endregion

        #region Set methods

        /// <summary>
        /// The non-string setters below throw; only the string overload stores a value.
        /// </summary>
        public override bool SetValueWithChangeDetection(int index, double newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValueWithChangeDetection(int index, float newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValueWithChangeDetection(int index, long newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValueWithChangeDetection(int index, bool newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValueWithChangeDetection(int index, DateTime newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValueWithChangeDetection(int index, string newValue)
        {
            // The != operator on strings compares contents ordinally, not references. Replacing
            // "a" with a separate "a" returns false, while replacing null with "" returns true.
            // The value is stored either way.
            bool ans = (this._theValues[index] != newValue);
            this._theValues[index] = newValue;
            return ans;
        }

        public override bool SetValueWithChangeDetection(int index, Guid newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValueWithChangeDetection(int index, int newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValueWithChangeDetection(int index, short newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValueWithChangeDetection(int index, byte newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValueWithChangeDetection(int index, ushort newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValueWithChangeDetection(int index, uint newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool SetValueWithChangeDetection(int index, ulong newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override void SetValues(int startIndex, int count, double[] newValues)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        #endregion

        #region Get methods

        public override double GetDouble(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override double[] GetDoubles(int index, int count)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override float GetFloat(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override long GetLong(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override bool GetBool(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override DateTime GetDateTime(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Returns the stored reference, which may be null.
        /// </summary>
        public override string GetString(int index)
        {
            return _theValues[index];
        }

        public override Guid GetGuid(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override int GetInt(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override short GetShort(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override byte GetByte(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override ushort GetUShort(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override uint GetUInt(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        public override ulong GetULong(int index)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Uses the empty string, not null, as this list's zero value.
        /// </summary>
        public override void MakeValueZero(int index)
        {
            _theValues[index] = string.Empty;
        }

        #endregion

        #region Copy methods

        /// <summary>
        /// The null and cast checks run before Clear, so a wrong argument type never empties this
        /// list. The copy shares string references, and since strings are immutable, later edits to
        /// either list do not show in the other.
        /// </summary>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            StringValueList cast = o as StringValueList;
            CheckParameter.ForAsFailure(cast);
            if (cast != null)
            {
                _theValues.Clear();
                _theValues.AddRange(cast._theValues);
            }
        }

        /// <summary>
        /// Order and duplicates in indices are kept. An out-of-range index throws after Clear,
        /// leaving only the strings added before it.
        /// </summary>
        public override void CopyFrom(object o, List<int> indices)
        {
            CheckParameter.ForNull(o);

            StringValueList cast = o as StringValueList;
            CheckParameter.ForAsFailure(cast);
            if (cast != null)
            {
                _theValues.Clear();
                foreach (int index in indices)
                {
                    _theValues.Add(cast.GetString(index));
                }
            }
        }

        /// <summary>
        /// Both ends of each range are inclusive, so a range with Start 0 and End 2 adds three
        /// strings. A range with Start greater than End adds nothing.
        /// </summary>
        public override void CopyFrom(object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o);

            StringValueList cast = o as StringValueList;
            CheckParameter.ForAsFailure(cast);
            if (cast != null)
            {
                _theValues.Clear();
                foreach (PointRange range in indices)
                {
                    for (int i = range.Start; i <= range.End; ++i)
                    {
                        _theValues.Add(cast.GetString(i));
                    }
                }
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Gets an entity id, writes Count as a field, then writes each string through the callback
        /// into an external data field. That field's name is a fresh Guid in "n" format, so it
        /// differs on every call. Both writes are limited to the Hlb target format.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            writer.WriteField(entityId, Fields.CountInt32, Count, TargetFormatFlags.HlbFormatOnly);
            writer.WriteExternalDataField(entityId, Fields.StringValueList, Guid.NewGuid().ToString("n"), this,
                (v, w) =>
                {
                    for (int i = 0, ilen = v.Count; i < ilen; i++)
                    {
                        // v is this list, so v.Count bounds the same items that _theValues holds.
                        w.Write(_theValues[i]);
                    }
                }, TargetFormatFlags.HlbFormatOnly);
            return entityId;
        }

        /// <summary>
        /// Clears the list first, then reads an Int32 count and that many length-prefixed strings
        /// with ReadString. A count of zero or less yields an empty list. ReadString never returns
        /// null, so every restored entry is a string instance, and a stream that ends early throws
        /// EndOfStreamException.
        /// </summary>
        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader);
            _theValues.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                _theValues.Add(reader.ReadString());
            }
            return true;
        }

        #endregion

        #region IReadOnlyList<string> Members

        /// <summary>
        /// An index below 0 or at or beyond Count throws ArgumentOutOfRangeException from the
        /// underlying list.
        /// </summary>
        public string this[int index] => _theValues[index];

        #endregion

        #region IEnumerable<string> Members

        /// <summary>
        /// Returns the list's own enumerator. Changing the list while it is in use makes its next
        /// MoveNext throw InvalidOperationException.
        /// </summary>
        public IEnumerator<string> GetEnumerator()
        {
            return _theValues.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
