using System;
using System.Collections.Generic;
using System.Globalization;

using FS = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

using TriIO = CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.General.Properties;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Represents a list of unsigned 64 bit values.
    /// </summary>
    public class ULongValueList : ValueListBase, IReadOnlyList<ulong>
    {
        #region Fields

        /// <summary>
        /// Values stored in this structure.
        /// </summary>
        private readonly List<UInt64> _theValues = new List<UInt64>();


        #endregion

        #region Properties

        /// <summary>
        /// Gets the number of values.
        /// </summary>
        public override int Count
        {
            get { return _theValues.Count; }
        }

        /// <summary>
        /// Gets or sets the total allocated number of values.
        /// </summary>
        public override int Capacity
        {
            get { return _theValues.Capacity; }
            // List<T> throws ArgumentOutOfRangeException if the new capacity is below Count.
            set { _theValues.Capacity = value; }
        }


        /// <summary>
        /// Gets a value indicating whether this is a numeric value list.
        /// </summary>
        public override bool IsNumeric
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the value at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>Value at the index</returns>
        public ulong this[ int index ]
        {
            get { return _theValues[ index ]; }
        }

        #endregion
        
        /// <summary>
        /// Represents a methods which returns an enumerator for this collection.
        /// </summary>
        /// <returns>An enumerator of this collection.</returns>
        public IEnumerator<ulong> GetEnumerator()
        {
            return _theValues.GetEnumerator();
        }

        /// <summary>
        /// Returns a non-generic enumerator for this collection.
        /// </summary>
        /// <returns>An enumerator of this collection.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region Modifiers

        /// <summary>
        /// Removes all values.
        /// </summary>
        public override void Clear()
        {
            _theValues.Clear();
        }

        /// <summary>
        /// Removes the value at a specified index.
        /// </summary>
        /// <param name="index">Index of value to remove</param>
        public override void RemoveAt( int index )
        {
            _theValues.RemoveAt( index );
        }


        /// <summary>
        /// Removes a range of values at a specified index.
        /// </summary>
        /// <param name="index">Starting index of values to remove</param>
        /// <param name="numberToRemove">Number of values to remove</param>
        public override void RemoveRange( int index, int numberToRemove )
        {
            _theValues.RemoveRange( index, numberToRemove );
        }

        /// <summary>
        /// Inserts a newValue into values at a specified index.
        /// </summary>
        /// <param name="index">Index where value is to be inserted</param>
        /// <param name="newValue">Value to insert</param>
        public override void Insert( int index, double newValue )
        {
            // Casting from double truncates toward zero, so 2.9 is stored as 2.
            _theValues.Insert( index, (UInt64)newValue );
        }

        /// <summary>
        /// Inserts a newValue into values at a specified index.
        /// </summary>
        /// <param name="index">Index where value is to be inserted</param>
        /// <param name="newValue">Value to insert</param>
        public override void Insert( int index, float newValue )
        {
            _theValues.Insert( index, (UInt64)newValue );
        }

        /// <summary>
        /// Inserts a newValue into values at a specified index.
        /// </summary>
        /// <param name="index">Index where value is to be inserted</param>
        /// <param name="newValue">Value to insert</param>
        public override void Insert( int index, long newValue )
        {
            // In an unchecked context a negative long keeps its bit pattern, so -1 is stored as
            // 18446744073709551615.
            _theValues.Insert( index, (UInt64)newValue );
        }


        /// <summary>
        /// Inserts a newValue into values at a specified index.
        /// </summary>
        /// <param name="index">Index where value is to be inserted</param>
        /// <param name="newValue">Value to insert</param>
        public override void Insert( int index, bool newValue )
        {
            // True is stored as 1 and false as 0.
            _theValues.Insert( index, (UInt64)( newValue ? 1 : 0 ) );
        }

        /// <summary>
        /// Inserts a newValue into values at a specified index.
        /// </summary>
        /// <param name="index">Index where value is to be inserted</param>
        /// <param name="newValue">Value to insert</param>
        public override void Insert( int index, DateTime newValue )
        {
            // This list only holds numbers, so DateTime, string and Guid inserts are rejected
            // rather than converted.
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <summary>
        /// Inserts a newValue into values at a specified index.
        /// </summary>
        /// <param name="index">Index where value is to be inserted</param>
        /// <param name="newValue">Value to insert</param>
        public override void Insert( int index, string newValue )
        {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <summary>
        /// Inserts a newValue into values at a specified index.
        /// </summary>
        /// <param name="index">Index where value is to be inserted</param>
        /// <param name="newValue">Value to insert</param>
        public override void Insert( int index, Guid newValue )
        {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }


        /// <summary>
        /// Inserts a newValue into values at a specified index.
        /// </summary>
        /// <param name="index">Index where value is to be inserted</param>
        /// <param name="newValue">Value to insert</param>
        public override void Insert( int index, int newValue )
        {
            // A negative int is sign-extended, so -1 becomes 18446744073709551615 in an unchecked
            // context.
            _theValues.Insert( index, (UInt64)newValue );
        }

        /// <summary>
        /// Inserts a newValue into values at a specified index.
        /// </summary>
        /// <param name="index">Index where value is to be inserted</param>
        /// <param name="newValue">Value to insert</param>
        public override void Insert( int index, short newValue )
        {
            _theValues.Insert( index, (UInt64)newValue );
        }

        /// <summary>
        /// Inserts a newValue into values at a specified index.
        /// </summary>
        /// <param name="index">Index where value is to be inserted</param>
        /// <param name="newValue">Value to insert</param>
        public override void Insert( int index, byte newValue )
        {
            _theValues.Insert( index, (UInt64)newValue );
        }

        /// <summary>
        /// Inserts a newValue into values at a specified index.
        /// </summary>
        /// <param name="index">Index where value is to be inserted</param>
        /// <param name="newValue">Value to insert</param>
        public override void Insert( int index, ushort newValue )
        {
            _theValues.Insert( index, (UInt64)newValue );
        }

        /// <summary>
        /// Inserts a newValue into values at a specified index.
        /// </summary>
        /// <param name="index">Index where value is to be inserted</param>
        /// <param name="newValue">Value to insert</param>
        public override void Insert( int index, uint newValue )
        {
            _theValues.Insert( index, (UInt64)newValue );
        }

        /// <summary>
        /// Inserts a newValue into values at a specified index.
        /// </summary>
        /// <param name="index">Index where value is to be inserted</param>
        /// <param name="newValue">Value to insert</param>
        public override void Insert( int index, ulong newValue )
        {
            _theValues.Insert( index, newValue );
        }

        /// <summary>
        /// Attempts to set a value at a specified index, ensuring an actual change occurs before doing so.
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="newValue">Value to set</param>
        /// <returns>True only if the value has changed</returns>
        public override bool SetValueWithChangeDetection( int index, double newValue )
        {
            // Both the comparison and the store use the truncated value, so with 4 stored, 4.5
            // reports no change.
            bool changed = _theValues[index] != (UInt64)newValue;
            _theValues[index] = (UInt64)newValue;
            return changed;
        }

        /// <summary>
        /// Attempts to set a value at a specified index, ensuring an actual change occurs before doing so.
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="newValue">Value to set</param>
        /// <returns>True only if the value has changed</returns>
        public override bool SetValueWithChangeDetection( int index, float newValue )
        {
            bool changed = _theValues[index] != (UInt64)newValue;
            _theValues[index] = (UInt64)newValue;
            return changed;

        }

        /// <summary>
        /// Attempts to set a value at a specified index, ensuring an actual change occurs before doing so.
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="newValue">Value to set</param>
        /// <returns>True only if the value has changed</returns>
        public override bool SetValueWithChangeDetection( int index, long newValue )
        {
            bool changed = _theValues[index] != (UInt64)newValue;
            _theValues[index] = (UInt64)newValue;
            return changed;
        }


        /// <summary>
        /// Attempts to set a value at a specified index, ensuring an actual change occurs before doing so.
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="newValue">Value to set</param>
        /// <returns>True only if the value has changed</returns>
        public override bool SetValueWithChangeDetection( int index, bool newValue )
        {
            // This routes through the ulong overload, so true and false compare against the stored
            // 1 or 0.
            return SetValueWithChangeDetection( index, (UInt64)(newValue ? 1 : 0) );
        }

        /// <summary>
        /// Attempts to set a value at a specified index, ensuring an actual change occurs before doing so.
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="newValue">Value to set</param>
        /// <returns>True only if the value has changed</returns>
        public override bool SetValueWithChangeDetection( int index, DateTime newValue )
        {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <summary>
        /// Attempts to set a value at a specified index, ensuring an actual change occurs before doing so.
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="newValue">Value to set</param>
        /// <returns>True only if the value has changed</returns>
        public override bool SetValueWithChangeDetection( int index, string newValue )
        {
            UInt64 uintVal;
            // If parsing fails, unreadable, null or out-of-range text leaves the value as it is
            // and no change is reported.
            if( !UInt64.TryParse( newValue, NumberStyles.Any, CultureInfo.InvariantCulture, out uintVal ) )
                return false;
            return SetValueWithChangeDetection( index, uintVal );
        }

        /// <summary>
        /// Attempts to set a value at a specified index, ensuring an actual change occurs before doing so.
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="newValue">Value to set</param>
        /// <returns>True only if the value has changed</returns>
        public override bool SetValueWithChangeDetection( int index, Guid newValue )
        {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <summary>
        /// Attempts to set a value at a specified index, ensuring an actual change occurs before doing so.
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="newValue">Value to set</param>
        /// <returns>True only if the value has changed</returns>
        public override bool SetValueWithChangeDetection( int index, int newValue )
        {
            // A negative int compares in its converted form, so with 18446744073709551615 stored,
            // -1 reports no change.
            bool changed = _theValues[index] != (UInt64)newValue;
            _theValues[index] = (UInt64)newValue;
            return changed;
        }

        /// <summary>
        /// Attempts to set a value at a specified index, ensuring an actual change occurs before doing so.
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="newValue">Value to set</param>
        /// <returns>True only if the value has changed</returns>
        public override bool SetValueWithChangeDetection( int index, short newValue )
        {
            bool changed = _theValues[index] != (UInt64)newValue;
            _theValues[index] = (UInt64)newValue;
            return changed;
        }

        /// <summary>
        /// Attempts to set a value at a specified index, ensuring an actual change occurs before doing so.
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="newValue">Value to set</param>
        /// <returns>True only if the value has changed</returns>
        public override bool SetValueWithChangeDetection( int index, byte newValue )
        {
            bool changed = _theValues[index] != (UInt64)newValue;
            _theValues[index] = (UInt64)newValue;
            return changed;
        }

        /// <summary>
        /// Attempts to set a value at a specified index, ensuring an actual change occurs before doing so.
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="newValue">Value to set</param>
        /// <returns>True only if the value has changed</returns>
        public override bool SetValueWithChangeDetection( int index, ushort newValue )
        {
            bool changed = _theValues[index] != (UInt64)newValue;
            _theValues[index] = (UInt64)newValue;
            return changed;        
        }

        /// <summary>
        /// Attempts to set a value at a specified index, ensuring an actual change occurs before doing so.
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="newValue">Value to set</param>
        /// <returns>True only if the value has changed</returns>
        public override bool SetValueWithChangeDetection( int index, uint newValue )
        {
            bool changed = _theValues[index] != (UInt64)newValue;
            _theValues[index] = (UInt64)newValue;
            return changed;
        }
        
        /// <summary>
        /// Attempts to set a value at a specified index, ensuring an actual change occurs before doing so.
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="newValue">Value to set</param>
        /// <returns>True only if the value has changed</returns>
        public override bool SetValueWithChangeDetection( int index, ulong newValue )
        {
            // This is the only overload here that compares and stores without any conversion.
            bool changed = _theValues[index] != newValue;
            _theValues[index] = newValue;
            return changed;
        }

        /// <summary>
        /// Sets a series of values, beginning at a specified index.
        /// </summary>
        /// <param name="startIndex">Index within list to begin reading values</param>
        /// <param name="count">Number of values to read.</param>
        /// <param name="newValues">Values to replace into the list</param>
        public override void SetValues( int startIndex, int count, double[] newValues )
        {
            // newValues is read from element 0 while the list is written from startIndex. Both
            // must hold at least count items.
            for( int i = 0; i < count; ++i )
            {
                // NaN is mapped to 0 explicitly rather than passed to the cast.
                if( Double.IsNaN( newValues[ i ] ) )
                {
                    //Set to zero when NaN
                    _theValues[ startIndex + i ] = 0;
                }
                else
                {
                    _theValues[ startIndex + i ] = (UInt64)newValues[i];
                }
            }
        }

        #endregion

        #region Value Retrieval

        /// <summary>
        /// Gets the value as a double at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>Double value</returns>
        public override double GetDouble( int index )
        {
            // A double holds 53 significant bits, so values above 2^53 may round. For example,
            // 9007199254740993 reads as 9007199254740992.
            return _theValues[index];
        }

        /// <summary>
        /// Gets values as a set of doubles starting at index
        /// </summary>
        /// <param name="index">Index of value</param>
        /// <param name="count">Number of values to return</param>
        /// <returns>Double value(s)</returns>
        public override double[] GetDoubles( int index, int count )
        {
            // A count of zero returns an empty array. A negative count makes the array allocation
            // throw.
            var result = new double[ count ];

            for( int i = 0; i < count; ++i )
            {
                result[ i ] = _theValues[ index + i ];
            }

            return result;
        }

        /// <summary>
        /// Gets the value as a floating point value at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>Floating point value</returns>
        public override float GetFloat( int index )
        {
            // A float holds 24 significant bits, so large values come back rounded.
            return _theValues[ index ];
        }

        /// <summary>
        /// Gets the value as a signed integer at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>Signed integer value</returns>
        public override long GetLong( int index )
        {
            // Values above long.MaxValue come out negative, so 18446744073709551615 reads as -1.
            return (long)_theValues[ index ];
        }

        /// <summary>
        /// Gets the value as a boolean at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>Boolean value</returns>
        public override bool GetBool( int index )
        {
            // Any non-zero value reads as true.
            return _theValues[ index ] != 0;
        }


        /// <summary>
        /// Gets the value as a DateTime value at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>DateTime value</returns>
        public override DateTime GetDateTime( int index )
        {
            // Unlike the 16- and 32-bit lists, this list rejects DateTime conversion outright
            // instead of treating the value as ticks.
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }


        /// <summary>
        /// Gets the value as a string at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>String value</returns>
        public override string GetString( int index )
        {
            // This uses the current culture's default formatting, while the string setter parses
            // with the invariant culture.
            return _theValues[ index ].ToString();
        }


        /// <summary>
        /// Gets the value as a Guid at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>Guid value</returns>
        public override Guid GetGuid( int index )
        {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }


        /// <summary>
        /// Gets the value as a signed integer at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>Signed integer value</returns>
        public override int GetInt( int index )
        {
            // Only the low 32 bits are kept, then read as signed, so 4294967295 reads as -1.
            return (int)_theValues[ index ];
        }

        /// <summary>
        /// Gets the value as a signed short integer at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>Signed short integer value</returns>
        public override short GetShort( int index )
        {
            return (short)_theValues[ index ];
        }

        /// <summary>
        /// Gets the value as a byte at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>Byte value</returns>
        public override byte GetByte( int index )
        {
            // Only the low eight bits are kept, so 256 reads as 0.
            return (byte)_theValues[ index ];
        }

        /// <summary>
        /// Gets the value as an unsigned short value at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>Unsigned short value</returns>
        public override ushort GetUShort( int index )
        {
            return (ushort)_theValues[ index ];
        }

        /// <summary>
        /// Gets the value as an unsigned integer at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>Unsigned integer value</returns>
        public override uint GetUInt( int index )
        {
            // Only the low 32 bits are kept, so 4294967296 reads as 0.
            return (uint)_theValues[ index ];
        }

        /// <summary>
        /// Gets the value as an unsigned integer at a specified index.
        /// </summary>
        /// <param name="index">Index of value item</param>
        /// <returns>Unsigned integer value</returns>
        public override UInt64 GetULong( int index )
        {
            return _theValues[ index ];
        }


        #endregion


        #region Updates

        /// <summary>
        /// Makes a value zero.
        /// </summary>
        /// <param name="index">Index to modify</param>
        public override void MakeValueZero( int index )
        {
            _theValues[ index ] = 0;
        }

        /// <summary>
        /// Copies contents from another value list.
        /// </summary>
        /// <param name="o">Value list to copy from</param>
        public override void CopyFrom( object o )
        {
            // The argument must be non-null and must be a ULongValueList. The null test below only
            // guards the failed cast.
            CheckParameter.ForNull( o, null );

            var valueList = o as ULongValueList;
            CheckParameter.ForAsFailure( valueList );

            if( valueList != null )
            {
                _theValues.Clear();
                // Existing values are removed before the source's values are appended.
                _theValues.AddRange( valueList._theValues );
            }
        }

        /// <summary>
        /// Copies values from another value list.
        /// </summary>
        /// <param name="o">Value list to copy from</param>
        /// <param name="indices">Indices to copy</param>
        public override void CopyFrom( object o, List<int> indices )
        {
            CheckParameter.ForNull( o, null );

            var valueList = o as ULongValueList;
            CheckParameter.ForAsFailure( valueList );

            if( valueList != null )
            {
                _theValues.Clear();

                // Indices are copied in the given order, and repeats are copied again. Each index
                // must be valid in the source list.
                foreach( int i in indices )
                    _theValues.Add( valueList.GetULong( i ) );
            }
        }

        /// <summary>
        /// Copies values from another value list.
        /// </summary>
        /// <param name="o">Value list to copy from</param>
        /// <param name="indices">Indices to copy</param>
        public override void CopyFrom( object o, List<PointRange> indices )
        {
            CheckParameter.ForNull( o, null );

            var valueList = o as ULongValueList;
            CheckParameter.ForAsFailure( valueList );

            if( valueList != null )
            {
                _theValues.Clear();

                foreach( var range in indices )
                {
                    // End is inclusive, so Start 2 and End 4 copies three values. A range with End
                    // below Start adds nothing.
                    for( int i = range.Start; i <= range.End; ++i )
                    {
                        _theValues.Add( valueList.GetULong( i ) );
                    }
                }
            }
        }

        #endregion

        #region Serialization


        /// <summary>
        /// Serializes the object to the specified writer.
        /// </summary>
        /// <param name="writer">The writer to use.</param>
        /// <param name="context"> no context needed</param>
        /// <param name="entityIdToUse">Entity id to use if provided.</param>
        /// <param name="elementKeyword">The semantic meaning of this element.</param>
        /// <returns>The id of the object.</returns>
        public override FS.EntityId? Write( FS.IWriter writer, Object context,
            FS.EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null )
        {
            // A caller-supplied entity id takes precedence over the writer's next id.
            var id = writer.GetNextEntityId( entityIdToUse );

            // The count goes out as its own field ahead of the data block. FastRead expects an
            // Int32 count followed by that many values.
            writer.WriteField( id, TriIO.Fields.CountInt32, Count );

            //Now write the actual data.
            writer.WriteExternalDataField( id, TriIO.Fields.UInt64ValueList, Guid.NewGuid().ToString("n"), this, ( v, w ) =>
            {
                for( int i = 0, iMax = v.Count; i < iMax; ++i )
                {
                    // Each value is written as eight bytes, matching ReadUInt64 in FastRead.
                    w.Write( _theValues[ i ] );
                }
            });

            return id;
        }


        /// <summary>
        /// Deserializes the object from the specified reader.
        /// </summary>
        /// <param name="reader">The reader to deserialize from.</param>
        /// <param name="log">Log data during deserialization.</param>
        /// <param name="o">Object to read into</param>
        /// <returns>True on success, false otherwise.</returns>
        public override bool FastRead( System.IO.BinaryReader reader, IFastSerializationLog log, Object o )
        {
            CheckParameter.ForNull( reader, null );

            // The list is emptied first, so a read replaces the contents.
            _theValues.Clear();

            // A zero or negative count leaves the list empty. A stream shorter than count 64-bit
            // values makes BinaryReader throw partway through.
            var count = reader.ReadInt32();

            for( int i = 0; i < count; ++i )
            {
                _theValues.Add( reader.ReadUInt64() );
            }

            return true;
        }

        #endregion
    }
}
