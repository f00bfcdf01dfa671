/*
 * Keeps a list of Guid values behind the ValueListBase interface, accepting only Guids on insert
 * and Guids or text on SetValue. Numeric, Boolean and DateTime access all throw
 * InvalidOperationException, including the bulk SetValues and GetDoubles paths, so this list
 * cannot take part in numeric processing. GetString and SetValue(string) convert through Guid's
 * own text form, which parses back to the same value. CopyFrom copies entries only from another
 * GuidValueList. FastWrite writes an Int32 count followed by 16 raw bytes per Guid, and FastRead
 * reads exactly that layout back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General {
    /// <summary>
    /// An implementation of value list containing Guid values
    /// </summary>
    public class GuidValueList : ValueListBase  {
        #region Properties
        /// <inheritdoc />
        public override int Count {
            get {
                return _theValues.Count;
            }
        }

        /// <inheritdoc />
        public override int Capacity {
            get {
                return _theValues.Capacity;
            }
            set {
                // List<T>.Capacity throws ArgumentOutOfRangeException when set below the current
                // Count.
                _theValues.Capacity = value;
            }
        }

        /// <inheritdoc />
        public override bool IsNumeric {
            get {
                // Always false, since no numeric getter works on this list.
                return false;
            }
        }
        #endregion // End Properties
        #region Method Stubs
        /// <inheritdoc />
        public override void Clear() {
            _theValues.Clear();
        }

        /// <inheritdoc />
        public override void RemoveAt( int index ) {
            _theValues.RemoveAt( index );
        }

        /// <inheritdoc />
        public override void RemoveRange( int index, int numberToRemove ) {
            // Throws when index + numberToRemove exceeds Count.
            _theValues.RemoveRange( index, numberToRemove );
        }
        #endregion // End Method Stubs
        #region Insert and Set value by type
        // Guid is the only useful type for this class; strings may also be set.
        // The rest will throw.

        #region Insert by type
        /// <inheritdoc />
        public override void Insert( int index, double newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override void Insert( int index, float newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override void Insert( int index, long newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override void Insert( int index, bool newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override void Insert( int index, DateTime newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override void Insert( int index, string newValue ) {
            // Text is rejected here even though SetValue(string) parses it, so a Guid in text form
            // can replace an entry but cannot add one.
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override void Insert( int index, Guid newValue ) {
            // index may equal Count to append; a larger index throws ArgumentOutOfRangeException.
            _theValues.Insert( index, newValue );
        }

        /// <inheritdoc />
        public override void Insert( int index, int newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override void Insert( int index, short newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override void Insert( int index, byte newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override void Insert( int index, ushort newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override void Insert( int index, uint newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override void Insert( int index, ulong newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }
        #endregion // End Insert by type
        #region SetValue by type
        /// <inheritdoc />
        public override bool SetValue( int index, double newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, float newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, long newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, bool newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, DateTime newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, string newValue ) {
            // Unlike a failed parse in some lists that returns false, the Guid constructor throws
            // FormatException for text it cannot read and ArgumentNullException for null, leaving
            // the entry unchanged; it accepts 32 hex digits with or without hyphens and with
            // braces or parentheses.
            return SetValue( index, new Guid( newValue ) );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, Guid newValue ) {
            // Guid inequality compares all 16 bytes, so the return value is true only when the
            // stored Guid actually changes.
            bool retVal = _theValues[ index ] != newValue;

            // The store happens whether or not the value differs, so callers can rely on the entry
            // holding newValue afterwards.
            _theValues[ index ] = newValue;

            return retVal;
        }

        /// <inheritdoc />
        public override bool SetValue( int index, int newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, short newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, byte newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, ushort newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, uint newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, ulong newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }
        #endregion // End SetValue by type
        #endregion // End Insert and Set value by type
        #region Set Values (Array Copies, CopyFrom)
        /// <inheritdoc />
        public override void SetValues( int startIndex, int count, double[] newValues ) {
            // Bulk double input has no Guid meaning, so this throws without touching any entry.
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }
        #endregion // end Set Values (Array Copies, CopyFrom)
        #region Get Values
        /// <inheritdoc />
        public override double GetDouble( int index ) {
            // No numeric view exists for a Guid, so this and the other numeric getters throw.
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override double[] GetDoubles( int index, int count ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override float GetFloat( int index ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override long GetLong( int index ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override bool GetBool( int index ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override DateTime GetDateTime( int index ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override string GetString( int index ) {
            // The default format gives 32 lowercase hex digits in five hyphen-separated groups, 36
            // characters, which SetValue(string) accepts back unchanged.
            return _theValues[ index ].ToString();
        }

        /// <inheritdoc />
        public override Guid GetGuid( int index ) {
            return _theValues[ index ];
        }

        /// <inheritdoc />
        public override int GetInt( int index ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override short GetShort( int index ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override byte GetByte( int index ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override ushort GetUShort( int index ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override uint GetUInt( int index ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override ulong GetULong( int index ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }
        #endregion // End Get Values
        #region Other Methods
        /// <inheritdoc />
        public override void MakeValueZero( int index ) {
            _theValues[ index ] = Guid.Empty;
        }

        /// <inheritdoc />
        public override void CopyFrom( object o ) {
            // The null check comes first, so a null argument is reported by name before the type
            // test.
            CheckParameter.ForNull( o, nameof( o ) );

            GuidValueList va = o as GuidValueList;
            CheckParameter.ForAsFailure( va, nameof( va ) );

            // When o is not a GuidValueList and the check above returns, the current contents are
            // left as they are.
            if ( va != null ) {
                _theValues.Clear();
                // Guid is a struct, so the values are copied and later edits to either list do not
                // show in the other.
                _theValues.AddRange( va._theValues );
            }
        }

        /// <inheritdoc />
        public override void CopyFrom( object o, List<int> indices ) {
            CheckParameter.ForNull( o, nameof( o ) );

            GuidValueList va = o as GuidValueList;
            CheckParameter.ForAsFailure( va, nameof( va ) );

            if ( va != null ) {
                // The list is emptied first, so it ends with only the picked entries in the order
                // of indices; a repeated index adds the same Guid twice, and an index outside the
                // source throws from GetGuid.
                _theValues.Clear();

                foreach ( int i in indices ) {
                    _theValues.Add( va.GetGuid( i ) );
                }
            }
        }

        /// <inheritdoc />
        public override void CopyFrom( object o, List<PointRange> indices ) {
            CheckParameter.ForNull( o, nameof( o ) );

            GuidValueList va = o as GuidValueList;
            CheckParameter.ForAsFailure( va, nameof( va ) );

            if ( va != null ) {
                _theValues.Clear();

                foreach ( PointRange i in indices ) {
                    // Start and End are both included: Start 0 and End 1 copies two entries, while
                    // End below Start copies none.
                    for ( int j = i.Start; j <= i.End; j++ ) {
                        _theValues.Add( va.GetGuid( j ) );
                    }
                }
            }
        }
        #endregion // End Other Methods
        #region Fast Serialization
        /// <inheritdoc />
        public override void FastWrite( BinaryWriter writer, object o ) {
            CheckParameter.ForNull( writer, nameof( writer ) );

            int theCount = Count;
            // The count prefix tells FastRead how many 16-byte blocks follow; three entries take 4
            // + 3 × 16 = 52 bytes.
            writer.Write( theCount );

            for ( int i = 0; i < theCount; i++ ) {
                // BinaryWriter.Write(byte[]) writes the bytes without a length prefix, which is
                // why FastRead reads exactly 16 bytes per entry.
                writer.Write( _theValues[ i ].ToByteArray() );
            }
        }

        /// <inheritdoc />
        public override bool FastRead( BinaryReader reader, IFastSerializationLog log, object o ) {
            CheckParameter.ForNull( reader, nameof( reader ) );

            // Existing entries are dropped before reading, so the list ends with exactly the
            // stream's contents.
            _theValues.Clear();

            // A zero or negative count leaves the loop unrun and the list empty.
            int count = reader.ReadInt32();

            for ( int i = 0; i < count; i++ ) {
                // If the stream ends early, ReadBytes returns fewer than 16 bytes and the Guid
                // constructor throws ArgumentException.
                _theValues.Add( new Guid( reader.ReadBytes( 16 ) ) );
            }

            // Returns true on every path that reaches here; read failures surface as exceptions
            // instead.
            return true;
        }
        #endregion // End Fast Serialization

        /// <summary>
        /// Holds all the list's state; every member above reads or writes this one list.
        /// </summary>
        private readonly List<Guid> _theValues = new List<Guid>();
    }
}
