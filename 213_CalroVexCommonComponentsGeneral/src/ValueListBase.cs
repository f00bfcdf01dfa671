using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Base of the per-type storage. It does no locking or index checking of its own; ValueList
    /// does both before calling in.
    /// </summary>
    public abstract class ValueListBase :  IDeepCopyableFrom, FastSerialization.IVeryFastSerializable
    {
        protected const int MaxReadWriteBufferSize = 10000;

        #region Properties

        /// <summary>
        /// Get the number of total count in the array.
        /// </summary>
        public abstract int Count { get; }

        /// <summary>
        /// Get and set the array's capacity.
        /// </summary>
        public abstract int Capacity { get; set; }

        /// <summary>
        ///  Get if the ValueList is numeric.
        /// </summary>
        public abstract bool IsNumeric { get; }
        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Represents size related methods.
        /// </summary>
        #region other methods
        public abstract void Clear();

        // Removes the value at a specified index.
        public abstract void RemoveAt(int index);

        // Remove a set of values from the ValueList.
        public abstract void RemoveRange(int index, int numberToRemove);

        #endregion other methods
        /// <summary>
        /// Represents insert methods.
        /// </summary>
        #region AddInsert

        public void Add(double newValue)
        {
            // Add always appends through Insert at Count, so each concrete type's conversion rules
            // for Insert apply to Add too.
            Insert(Count, newValue);
        }

        public void Add(float newValue)
        {
            Insert(Count, newValue);
        }

        public void Add(long newValue)
        {
            Insert(Count, newValue);
        }

        public void Add(bool newValue)
        {
            Insert(Count, newValue);
        }

        public void Add(DateTime newValue)
        {
            Insert(Count, newValue);
        }

        public void Add(string newValue)
        {
            Insert(Count, newValue);
        }

        public void Add(Guid newValue)
        {
            Insert(Count, newValue);
        }

        public void Add(int newValue)
        {
            Insert(Count, newValue);
        }

        public void Add(short newValue)
        {
            Insert(Count, newValue);
        }

        public void Add(byte newValue)
        {
            Insert(Count, newValue);
        }

        public void Add(ushort newValue)
        {
            Insert(Count, newValue);
        }

        public void Add(uint newValue)
        {
            Insert(Count, newValue);
        }

        public void Add(ulong newValue)
        {
            Insert(Count, newValue);
        }

        /// <summary>
        /// Each concrete type decides, per input kind, whether to convert the value or reject it.
        /// </summary>
        public abstract void Insert(int index, double newValue);

        public abstract void Insert(int index, float newValue);

        public abstract void Insert(int index, long newValue);

        public abstract void Insert(int index, bool newValue);

        public abstract void Insert(int index, DateTime newValue);

        public abstract void Insert(int index, string newValue);

        public abstract void Insert(int index, Guid newValue);

        public abstract void Insert(int index, int newValue);

        public abstract void Insert(int index, short newValue);

        public abstract void Insert(int index, byte newValue);

        public abstract void Insert(int index, ushort newValue);

        public abstract void Insert(int index, uint newValue);

        public abstract void Insert(int index, ulong newValue);
        #endregion AddInsert

        /// <summary>
        /// Represents set methods.
        /// </summary>
        #region Set
        /// <summary>
        /// </summary>
        /// <returns>true: value changed; false: unchanged. </returns>
        public abstract bool SetValue(int index, double newValue);

        /// <summary>
        /// Writes count values taken from newValues starting at element 0 into consecutive slots
        /// from index on. Unlike SetValue, it reports no change flag.
        /// </summary>
        public abstract void SetValues(int index, int count, double[] newValues);

        /// <summary>
        /// </summary>
        /// <returns>true: value changed; false: unchanged. </returns>
        public abstract bool SetValue(int index, float newValue);

        /// <summary>
        /// </summary>
        /// <returns>true: value changed; false: unchanged. </returns>
        public abstract bool SetValue(int index, long newValue);

        /// <summary>
        /// </summary>
        /// <returns>true: value changed; false: unchanged. </returns>
        public abstract bool SetValue(int index, bool newValue);

        /// <summary>
        /// </summary>
        /// <returns>true: value changed; false: unchanged. </returns>
        public abstract bool SetValue(int index, DateTime newValue);

        /// <summary>
        /// </summary>
        /// <returns>true: value changed; false: unchanged. </returns>
        public abstract bool SetValue(int index, string newValue);

        /// <summary>
        /// </summary>
        /// <returns>true: value changed; false: unchanged. </returns>
        public abstract bool SetValue(int index, Guid newValue);

        /// <summary>
        /// </summary>
        /// <returns>true: value changed; false: unchanged. </returns>
        public abstract bool SetValue(int index, int newValue);

        /// <summary>
        /// </summary>
        /// <returns>true: value changed; false: unchanged. </returns>
        public abstract bool SetValue(int index, short newValue);

        /// <summary>
        /// </summary>
        /// <returns>true: value changed; false: unchanged. </returns>
        public abstract bool SetValue(int index, byte newValue);

        /// <summary>
        /// </summary>
        /// <returns>true: value changed; false: unchanged. </returns>
        public abstract bool SetValue(int index, ushort newValue);

        /// <summary>
        /// </summary>
        /// <returns>true: value changed; false: unchanged. </returns>
        public abstract bool SetValue(int index, uint newValue);

        /// <summary>
        /// </summary>
        /// <returns>true: value changed; false: unchanged. </returns>
        public abstract bool SetValue(int index, ulong newValue);
        #endregion Set

        /// <summary>
        /// Represents get methods, the value is returned in its native format. 
        /// </summary>
        #region Get

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in double </returns>
        public abstract double GetDouble(int index);

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in double </returns>
        public abstract double[] GetDoubles(int index, int count);

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in float </returns>
        public abstract float GetFloat(int index);

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in long </returns>
        public abstract long GetLong(int index);

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in bool </returns>
        public abstract bool GetBool(int index);

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in DateTime </returns>
        public abstract DateTime GetDateTime(int index);

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in string </returns>
        public abstract string GetString(int index);

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in Guid </returns>
        public abstract Guid GetGuid(int index);

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in int </returns>
        public abstract int GetInt(int index);

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in short </returns>
        public abstract short GetShort(int index);

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in byte </returns>
        public abstract byte GetByte(int index);

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in ushort </returns>
        public abstract ushort GetUShort(int index);

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in uint </returns>
        public abstract uint GetUInt(int index);

        /// <summary>
        /// get a value with a specific index, the
        /// data is retrieved according to its native data type.
        /// </summary>
        /// <param name="index"> value index </param>
        /// <returns> returns in ulong </returns>
        public abstract ulong GetULong(int index);
        #endregion Get

        /// <summary>
        /// Sets one existing entry to the type's zero without removing it.
        /// </summary>
        public abstract void MakeValueZero(int index);
        /// <summary>
        /// Replaces all content with a copy of another list of the same concrete type.
        /// </summary>
        public abstract void CopyFrom(object o);

        /// <summary>
        /// Copies only the given indices of the source, in the order they are listed.
        /// </summary>
        public abstract void CopyFrom(object o, List<int> indices);

        /// <summary>
        /// Ranges are inclusive at both ends. A range from 2 to 4 copies three values.
        /// </summary>
        public abstract void CopyFrom(object o, List<PointRange> indices);

        /// <summary>
        /// Content serialization.
        /// 
        /// Size reference (bytes):
        /// bool: 1
        /// byte/sbyte: 1
        /// char: 2
        /// decimal: 16
        /// double: 8
        /// float: 4
        /// int: 4
        /// uint: 4
        /// long: 8
        /// ulong: 8
        /// short: 2
        /// ushort: 2
        /// </summary>
        /// <param name="writer"></param>
        public abstract void FastWrite(BinaryWriter writer, object o);

        /// <summary>
        /// This must read exactly the layout FastWrite produced, because content from other objects
        /// follows it in the same stream.
        /// </summary>
        public abstract bool FastRead(BinaryReader reader, FastSerialization.IFastSerializationLog log, object o);

        #endregion

        #region Protected Constructors

        //-----------------------------------------------------------------
        protected ValueListBase()
        {
        }
        #endregion Protected Constructors
    }
}
