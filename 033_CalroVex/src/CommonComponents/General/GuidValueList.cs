/*
 * Holds a list of Guid values behind the typed accessors of ValueListBase. Of the typed overloads,
 * only the Guid and string ones do any work: Insert takes a Guid, SetValueWithChangeDetection
 * takes a Guid or a parseable string, and GetGuid or GetString read a value back. Every other
 * typed Insert, Set and Get overload, and SetValues, throws InvalidOperationException instead of
 * converting. CopyFrom replaces the contents with values from another GuidValueList, either all of
 * them, chosen indices, or inclusive ranges. Write emits the count and then each value as 16 bytes
 * in an external data field, and FastRead rebuilds the list from an Int32 count followed by
 * 16-byte blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using CalroVex.CommonComponents.General.Properties;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Implements IReadOnlyList&lt;Guid&gt;, which provides for storage of a collection of Guids that can be directly accessed (read only) by index.
    /// </summary>
    /// <remarks>
    /// See <see href="http://msdn.microsoft.com/en-us/library/system.collections.generic.ireadonlylist.aspx" /> for more information
    /// about the requirements of the IReadOnlyList interface.
    /// </remarks>
    public class GuidValueList : ValueListBase, IReadOnlyList<Guid>
    {
        /// <summary>
        /// The one backing store that every member reads and writes. It is readonly, so it is never
        /// swapped out, and the enumerators handed out by GetEnumerator always walk this same list.
        /// </summary>
        private readonly List<Guid> _theValues = new List<Guid>();

        public override int Count
        {
            get
            {
                return _theValues.Count;
            }
        }

        /// <summary>
        /// Forwards to List&lt;Guid&gt;.Capacity, so setting a value below Count throws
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
        /// Always false, because Guids are never treated as numbers by this list.
        /// </summary>
        public override bool IsNumeric
        {
            get
            {
                return false;
            }
        }

        #region IReadOnlyList<Guid> Members

        /// <summary>
        /// Read-only access. An index below 0 or at or beyond Count throws
        /// ArgumentOutOfRangeException from the underlying list.
        /// </summary>
        public Guid this[int index] => _theValues[index];

        #endregion

        #region IEnumerable<Guid> Members

        /// <summary>
        /// Returns the list's own enumerator. Inserting or removing items while it is in use makes
        /// its next MoveNext throw InvalidOperationException.
        /// </summary>
        public IEnumerator<Guid> GetEnumerator()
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

        public override void Clear()
        {
            _theValues.Clear();
        }

        public override void RemoveAt(int index)
        {
            _theValues.RemoveAt(index);
        }

        /// <summary>
        /// The removed span runs from index for numberToRemove items and must lie inside the list.
        /// For example, with Count 5, RemoveRange(3, 2) removes indices 3 and 4, but RemoveRange(4,
        /// 2) throws.
        /// </summary>
        public override void RemoveRange(int index, int numberToRemove)
        {
            _theValues.RemoveRange(index, numberToRemove);
        }

        #region Insertion methods

        /// <summary>
        /// Each non-Guid Insert overload rejects its value rather than converting it, so a caller
        /// that uses the wrong type learns of it at once.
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

        public override void Insert(int index, string newValue)
        {
            throw new InvalidOperationException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// The index may equal Count, which appends the value, for example Insert(Count, g).
        /// </summary>
        public override void Insert(int index, Guid newValue)
        {
            _theValues.Insert(index, newValue);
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
        /// The non-Guid setters below throw just as the non-Guid inserts do; only the string and
        /// Guid overloads store a value.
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

        /// <summary>
        /// Parses the text with the Guid(string) constructor, which throws FormatException on
        /// malformed text and ArgumentNullException on null. The result is then handed to the Guid
        /// overload, so text in another format that names the stored Guid reports no change.
        /// </summary>
        public override bool SetValueWithChangeDetection(int index, string newValue)
        {
            return SetValueWithChangeDetection(index, new Guid(newValue));
        }

        public override bool SetValueWithChangeDetection(int index, Guid newValue)
        {
            // The comparison is made before the write, so its result reflects the old value. The
            // store still happens even when the values are equal, and the method returns true only
            // when they differ.
            bool ans = (this._theValues[index] != newValue);
            this._theValues[index] = newValue;
            return ans;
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
        /// Uses the default Guid format: 32 hex digits in hyphen-separated groups, 36 characters in
        /// all.
        /// </summary>
        public override string GetString(int index)
        {
            return _theValues[index].ToString();
        }

        public override Guid GetGuid(int index)
        {
            return _theValues[index];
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
        /// Guid.Empty serves as this list's zero value. The index must already exist, because an
        /// out-of-range index throws.
        /// </summary>
        public override void MakeValueZero(int index)
        {
            _theValues[index] = Guid.Empty;
        }

        #endregion

        #region Copy methods

        /// <summary>
        /// The null check and the cast check both run before Clear, so a wrong argument type never
        /// leaves this list emptied. Guid is a value type, so the copied items are independent of
        /// the source list.
        /// </summary>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            GuidValueList cast = o as GuidValueList;
            CheckParameter.ForAsFailure(cast);
            if (cast != null)
            {
                _theValues.Clear();
                _theValues.AddRange(cast._theValues);
            }
        }

        /// <summary>
        /// Order and duplicates in indices are kept, so indices [2, 0, 2] give three items. An
        /// out-of-range index throws partway through, after Clear, which leaves only the items
        /// added before it.
        /// </summary>
        public override void CopyFrom(object o, List<int> indices)
        {
            CheckParameter.ForNull(o);

            GuidValueList cast = o as GuidValueList;
            CheckParameter.ForAsFailure(cast);
            if (cast != null)
            {
                _theValues.Clear();
                foreach (int index in indices)
                {
                    _theValues.Add(cast.GetGuid(index));
                }
            }
        }

        /// <summary>
        /// Both ends of each range are inclusive, so a range with Start 1 and End 3 adds the source
        /// items at indices 1, 2 and 3. A range with Start greater than End adds nothing.
        /// </summary>
        public override void CopyFrom(object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o);

            GuidValueList cast = o as GuidValueList;
            CheckParameter.ForAsFailure(cast);
            if (cast != null)
            {
                _theValues.Clear();
                foreach (PointRange range in indices)
                {
                    for (int i = range.Start; i <= range.End; ++i)
                    {
                        _theValues.Add(cast.GetGuid(i));
                    }
                }
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Gets an entity id, writes Count as a field, then writes the values through a callback
        /// into an external data field. That field's name is a fresh Guid in "n" format (32 hex
        /// digits without hyphens), so the name differs on every call. Both writes are limited to
        /// the Hlb target format.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            writer.WriteField(entityId, Fields.CountInt32, Count, TargetFormatFlags.HlbFormatOnly);
            writer.WriteExternalDataField(entityId, Fields.GuidValueList, Guid.NewGuid().ToString("n"), this, 
                (v, w) => 
                {
                    // v is this list, so v.Count and _theValues cover the same items.
                    for (int i = 0, ilen = v.Count; i < ilen; i++)
                    {
                        Guid g = _theValues[i];
                        WriteGuid(w, ref g);
                    }
                }, TargetFormatFlags.HlbFormatOnly);
            return entityId;
        }

        /// <summary>
        /// Emits the Guid's 16 bytes as a 4-byte int, two 2-byte shorts and 8 trailing bytes, each
        /// written least significant byte first. On a little-endian machine this is the order in
        /// which the bytes lie in memory, which is the layout Guid.ToByteArray produces and the
        /// Guid(byte[]) constructor in FastRead reads. The fixed statement pins the ref argument
        /// while its bytes are read through a pointer.
        /// </summary>
        private static unsafe void WriteGuid(BinaryWriter writer, ref Guid guid)
        {
            fixed (Guid* guidPtr = &guid)
            {
                byte* p = (byte*)guidPtr;
                int val32 = *((int*)p);
                writer.Write((byte)(val32));
                writer.Write((byte)(val32 >> 8));
                writer.Write((byte)(val32 >> 16));
                writer.Write((byte)(val32 >> 24));
                p += 4;
                short val16 = *((short*)p);
                writer.Write((byte)(val16));
                writer.Write((byte)(val16 >> 8));
                p += 2;
                val16 = *((short*)p);
                writer.Write((byte)(val16));
                writer.Write((byte)(val16 >> 8));
                p += 2;
                ulong val64 = (ulong)*((long*)p);
                writer.Write((byte)(val64));
                writer.Write((byte)(val64 >> 8));
                writer.Write((byte)(val64 >> 16));
                writer.Write((byte)(val64 >> 24));
                writer.Write((byte)(val64 >> 32));
                writer.Write((byte)(val64 >> 40));
                writer.Write((byte)(val64 >> 48));
                writer.Write((byte)(val64 >> 56));
            }
        }

        /// <summary>
        /// Clears the list first, then reads an Int32 count and count blocks of 16 bytes. A count
        /// of zero or less yields an empty list. A short block at the end of the stream makes the
        /// Guid(byte[]) constructor throw ArgumentException. The method returns true whenever it
        /// completes.
        /// </summary>
        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader);
            _theValues.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                _theValues.Add(new Guid(reader.ReadBytes(16)));
            }
            return true;
        }

        #endregion    
    }
}
