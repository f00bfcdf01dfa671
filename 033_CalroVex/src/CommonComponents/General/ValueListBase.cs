using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// The base class for all value lists.
    /// </summary>
    public abstract class ValueListBase : IDeepCopyableFrom, IWritable, ILegacyFormatReadable
    {
        #region Constants
	
	/// <summary>
	/// Upper limit on buffer sizes for subclasses that read or write values in chunks. Changing it
	/// changes how large each chunk can be.
	/// </summary>
	protected const int MaxReadWriteBufferSize = 10000;
        #endregion Constants

        #region Abstract Methods
	
	#region Getters and setters.
        /// <summary>
        /// Gets the number of values in the collection
        /// </summary>
        public abstract int Count
        {
            // The number of stored values. Inserting is allowed at indices 0 to Count, and reading
            // only at 0 to Count - 1.
            get;
        }

        /// <summary>
        /// Gets and sets the capacity of the list.
        /// </summary>
        public abstract int Capacity
        {
            // Capacity is separate from Count: it is the storage set aside, not the number of
            // valid values.
            get;
            // Whether setting this below Count is allowed depends on the subclass.
            set;
        }

        /// <summary>
        /// True if this value list is composed of numbers.
        /// </summary>
	public abstract bool IsNumeric { get; }
	#endregion Getters and setters.
	
	#region Modifying.

        /// <summary>
        /// Clear all of the values.
        /// </summary>
        public abstract void Clear();

 	/// <summary>
        /// Remove a value at a specific index.
        /// </summary>
        /// <param name="index">The index to remove.</param>
        public abstract void RemoveAt(int index);

        /// <summary>
        /// Remove a range of values.
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="numberToRemove">The number to remove.</param>
        public abstract void RemoveRange(int index, int numberToRemove);

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public abstract void Insert(int index, double newValue);

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public abstract void Insert(int index, float newValue);

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public abstract void Insert(int index, long newValue);

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public abstract void Insert(int index, bool newValue);

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public abstract void Insert(int index, DateTime newValue);

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public abstract void Insert(int index, string newValue);

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public abstract void Insert(int index, Guid newValue);

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public abstract void Insert(int index, int newValue);

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public abstract void Insert(int index, short newValue);

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public abstract void Insert(int index, byte newValue);

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public abstract void Insert(int index, ushort newValue);

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public abstract void Insert(int index, uint newValue);

        /// <summary>
        /// Insert a new value into the list.
        /// </summary>
        /// <param name="index">The index to insert the new value.</param>
        /// <param name="newValue">The new value.</param>
        public abstract void Insert(int index, ulong newValue);

        /// <summary>
        /// Changes the value to the new value.  It does change detection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>True if it was changed.</returns>
        public abstract bool SetValueWithChangeDetection(int index, double newValue);

        /// <summary>
        /// Set the values for a range of doubles.  This is a way to dodge performance issues with boxing.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="count">The number of values.</param>
        /// <param name="newValues">The values.</param>
        public abstract void SetValues(int index, int count, double[] newValues);

        /// <summary>
        /// Changes the value to the new value.  It does change detection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>True if it was changed.</returns>
        public abstract bool SetValueWithChangeDetection(int index, float newValue);

        /// <summary>
        /// Changes the value to the new value.  It does change detection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>True if it was changed.</returns>
        public abstract bool SetValueWithChangeDetection(int index, long newValue);

        /// <summary>
        /// Changes the value to the new value.  It does change detection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>True if it was changed.</returns>
        public abstract bool SetValueWithChangeDetection(int index, bool newValue);

        /// <summary>
        /// Changes the value to the new value.  It does change detection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>True if it was changed.</returns>
        public abstract bool SetValueWithChangeDetection(int index, DateTime newValue);

        /// <summary>
        /// Changes the value to the new value.  It does change detection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>True if it was changed.</returns>
        public abstract bool SetValueWithChangeDetection(int index, string newValue);

        /// <summary>
        /// Changes the value to the new value.  It does change detection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>True if it was changed.</returns>
        public abstract bool SetValueWithChangeDetection(int index, Guid newValue);

        /// <summary>
        /// Changes the value to the new value.  It does change detection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>True if it was changed.</returns>
        public abstract bool SetValueWithChangeDetection(int index, int newValue);

        /// <summary>
        /// Changes the value to the new value.  It does change detection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>True if it was changed.</returns>
        public abstract bool SetValueWithChangeDetection(int index, short newValue);

        /// <summary>
        /// Changes the value to the new value.  It does change detection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>True if it was changed.</returns>
        public abstract bool SetValueWithChangeDetection(int index, byte newValue);

        /// <summary>
        /// Changes the value to the new value.  It does change detection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>True if it was changed.</returns>
        public abstract bool SetValueWithChangeDetection(int index, ushort newValue);

        /// <summary>
        /// Changes the value to the new value.  It does change detection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>True if it was changed.</returns>
        public abstract bool SetValueWithChangeDetection(int index, uint newValue);

        /// <summary>
        /// Changes the value to the new value.  It does change detection.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>True if it was changed.</returns>
        public abstract bool SetValueWithChangeDetection(int index, ulong newValue);
	
	#endregion Modifying.
	#region Accessing.

        #region Methods

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public abstract double GetDouble(int index);

        /// <summary>
        /// Get double values in bulk.  This is a way to dodge boxing for performance.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="count">The number of values.</param>
        /// <returns>The values.</returns>
        public abstract double[] GetDoubles(int index, int count);

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public abstract float GetFloat(int index);

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public abstract long GetLong(int index);

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public abstract bool GetBool(int index);

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public abstract DateTime GetDateTime(int index);

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public abstract string GetString(int index);

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public abstract Guid GetGuid(int index);

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public abstract int GetInt(int index);

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public abstract short GetShort(int index);

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public abstract byte GetByte(int index);

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public abstract ushort GetUShort(int index);

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public abstract uint GetUInt(int index);

        /// <summary>
        /// Get the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public abstract ulong GetULong(int index);
        #endregion Methods
	#endregion Accessing.
	
	#region Utility.
        /// <summary>
        /// Overwrites whatever value is there with the "zero", depending on the type.
        /// </summary>
        /// <param name="index">The index</param>
        public abstract void MakeValueZero(int index);
	
	#region IDeepCopyFrom implementation.
        /// <summary>
        /// DeepCopy implementation.
        /// </summary>
        /// <param name="o">What is copying from.</param>
        public abstract void CopyFrom(object o);

        /// <summary>
        /// DeepCopy implementation.
        /// </summary>
        /// <param name="o">What is copying from.</param>
        /// <param name="indices">The indices to copy from.</param>
        public abstract void CopyFrom(object o, List<int> indices);

        /// <summary>
        /// DeepCopy implementation.
        /// </summary>
        /// <param name="o">What is copying from.</param>
        /// <param name="indices">The indices to copy from.</param>
        public abstract void CopyFrom(object o, List<PointRange> indices);
        #endregion IDeepCopyFrom implementation.
	
	#region ILegacyFormatReadable implementation
        /// <summary>
        /// Read a latest version.
        /// </summary>
        /// <param name="reader">What is reading.</param>
        /// <param name="log">The log to use.</param>
        /// <param name="o">Any static context needed.</param>
        /// <returns>True if it read.</returns>
        public abstract bool FastRead(BinaryReader reader, IFastSerializationLog log, object o);

        /// <summary>
        /// Write the object.
        /// </summary>
        /// <param name="writer">The writer to use.</param>
        /// <param name="context">Any static context needed.</param>
        /// <param name="entityIdToUse">The entityId to write to if non-null.</param>
        /// <param name="elementKeyword">The keyword to use if known.</param>
        public abstract EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null);
	#endregion ILegacyFormatReadable implementation
	
	#endregion Utility.
	
        #endregion Abstract Methods
        #region Fields

        #region Add methods

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public void Add(double newValue)
        {
            // Appends by inserting at Count. Unlike the wrapper, the base class does no range or
            // lock checks.
            Insert(Count, newValue);
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public void Add(float newValue)
        {
            // Appends through the float Insert overload. What happens when the store holds another
            // type depends on the subclass.
            Insert(Count, newValue);
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public void Add(long newValue)
        {
            // Appends through the long Insert overload of the subclass.
            Insert(Count, newValue);
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public void Add(bool newValue)
        {
            // Appends through the bool Insert overload of the subclass.
            Insert(Count, newValue);
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public void Add(DateTime newValue)
        {
            // Appends through the DateTime Insert overload of the subclass.
            Insert(Count, newValue);
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public void Add(string newValue)
        {
            // Unlike ValueList.Insert, null is passed straight to the subclass and not turned into
            // an empty string.
            Insert(Count, newValue);
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public void Add(Guid newValue)
        {
            // Appends through the Guid Insert overload of the subclass.
            Insert(Count, newValue);
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public void Add(int newValue)
        {
            // Appends through the int Insert overload of the subclass.
            Insert(Count, newValue);
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public void Add(short newValue)
        {
            // Appends through the short Insert overload of the subclass.
            Insert(Count, newValue);
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public void Add(byte newValue)
        {
            // Appends through the byte Insert overload of the subclass.
            Insert(Count, newValue);
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public void Add(ushort newValue)
        {
            // Appends through the ushort Insert overload of the subclass.
            Insert(Count, newValue);
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public void Add(uint newValue)
        {
            // Appends through the uint Insert overload of the subclass.
            Insert(Count, newValue);
        }

        /// <summary>
        /// Add a new value to the list.
        /// </summary>
        /// <param name="newValue">The value to add.</param>
        public void Add(ulong newValue)
        {
            // Appends through the ulong Insert overload of the subclass.
            Insert(Count, newValue);
        }

        #endregion Add methods

        #region SetValue methods

        /// <summary>
        /// Changes the value to the new value, ignoring whether it was changed.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        public virtual void SetValue(int index, double newValue)
        {
            // Drops the change flag returned by the detecting setter. Callers that need to know
            // whether the value changed should call SetValueWithChangeDetection.
            SetValueWithChangeDetection(index, newValue);
        }

        /// <summary>
        /// Changes the value to the new value, ignoring whether it was changed.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        public virtual void SetValue(int index, float newValue)
        {
            // Same as the double version: sets the value through the detecting setter and throws
            // away the result.
            SetValueWithChangeDetection(index, newValue);
        }

        #endregion SetValue methods
        #region ILegacyFormatReadable implementation

        /// <summary>
        /// Read an object.
        /// We are contained by a FastEnvelope.  But we don't care.
        /// We are a root so we are a FastEnvelope.
        /// </summary>
        /// <param name="reader">The reader to use.</param>
        /// <param name="log">The log to use.</param>
        /// <param name="context">Any static context needed.</param>
        /// <returns>True if it read.</returns>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            // Sends plain reads to the subclass's FastRead, so both entry points read the same
            // stream layout.
            return FastRead(reader, log, context);
        }


        #endregion ILegacyFormatReadable implementation

        #endregion Fields
    }
}
