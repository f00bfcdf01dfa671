/*
 * Keeps a list of strings behind the ValueListBase interface, where text is the only type that can
 * be inserted, set or read. Every numeric, Boolean, DateTime and Guid accessor throws
 * InvalidOperationException, including the bulk SetValues and GetDoubles paths. Entries are stored
 * as given, so null can be held, and SetValue reports whether the text actually changed. CopyFrom
 * copies entries only from another StringValueList. FastWrite writes an Int32 count and then each
 * string with BinaryWriter's length prefix, and FastRead reads the same layout back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General {
    /// <summary>
    /// An implementation of ValueList which handles strings.
    /// </summary>
    public class StringValueList : ValueListBase  {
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
                // Always false, since text has no numeric view here.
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
        // String is the only useful type for this class.  The rest
        // will throw.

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
            // The value is stored as given, null included; index may equal Count to append, and a
            // larger index throws ArgumentOutOfRangeException.
            _theValues.Insert( index, newValue );
        }

        /// <inheritdoc />
        public override void Insert( int index, Guid newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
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
            // No conversion to text is done for other types, so this and the other non-string
            // setters throw.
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
            // String inequality compares content ordinally and case-sensitively: "a" against "A"
            // gives true, and null against null gives false.
            bool retVal = _theValues[ index ] != newValue;

            // The store happens whether or not the text differs, so the entry always holds
            // newValue afterwards.
            _theValues[ index ] = newValue;

            return retVal;
        }

        /// <inheritdoc />
        public override bool SetValue( int index, Guid newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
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
            // Bulk double input has no text meaning here, so this throws without touching any
            // entry.
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }
        #endregion // end Set Values (Array Copies, CopyFrom)
        #region Get Values
        /// <inheritdoc />
        public override double GetDouble( int index ) {
            // No parsing of stored text is attempted, so this and the other non-string getters
            // throw.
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
            // Returns the stored reference as is, which may be null if null was inserted or set.
            return _theValues[ index ];
        }

        /// <inheritdoc />
        public override Guid GetGuid( int index ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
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
            _theValues[ index ] = string.Empty;
        }

        /// <inheritdoc />
        public override void CopyFrom( object o ) {
            // The null check comes first, so a null argument is reported by name before the type
            // test.
            CheckParameter.ForNull( o, nameof( o ) );

            StringValueList va = o as StringValueList;
            CheckParameter.ForAsFailure( va, nameof( va ) );

            // When o is not a StringValueList and the check above returns, the current contents
            // are left as they are.
            if ( va != null ) {
                _theValues.Clear();
                // The new list holds the same string references; strings cannot be changed in
                // place, so later edits to either list do not show in the other.
                _theValues.AddRange( va._theValues );
            }
        }

        /// <inheritdoc />
        public override void CopyFrom( object o, List<int> indices ) {
            CheckParameter.ForNull( o, nameof( o ) );

            StringValueList va = o as StringValueList;
            CheckParameter.ForAsFailure( va, nameof( va ) );

            if ( va != null ) {
                // The list is emptied first, so it ends with only the picked entries in the order
                // of indices; a repeated index adds the same string twice, and an index outside
                // the source throws from GetString.
                _theValues.Clear();

                foreach ( int i in indices ) {
                    _theValues.Add( va.GetString( i ) );
                }
            }
        }

        /// <inheritdoc />
        public override void CopyFrom( object o, List<PointRange> indices ) {
            CheckParameter.ForNull( o, nameof( o ) );

            StringValueList va = o as StringValueList;
            CheckParameter.ForAsFailure( va, nameof( va ) );

            if ( va != null ) {
                _theValues.Clear();

                foreach ( PointRange i in indices ) {
                    // Start and End are both included: Start 5 and End 7 copies three entries,
                    // while End below Start copies none.
                    for ( int j = i.Start; j <= i.End; j++ ) {
                        _theValues.Add( va.GetString( j ) );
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
            // The count prefix tells FastRead how many strings follow.
            writer.Write( theCount );

            for ( int i = 0; i < theCount; i++ ) {
                // Each string is written with a 7-bit encoded length prefix and then its bytes in
                // the writer's encoding, so "abc" in UTF-8 takes 4 bytes;
                // BinaryWriter.Write(string) throws ArgumentNullException for a null entry.
                writer.Write( _theValues[ i ] );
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
                // ReadString relies on the length prefix written by FastWrite and decodes with the
                // reader's encoding, which must match the writer's for the text to come back the
                // same.
                _theValues.Add( reader.ReadString() );
            }

            // Returns true on every path that reaches here; read failures surface as exceptions
            // instead.
            return true;
        }
        #endregion // End Fast Serialization

        /// <summary>
        /// Holds all the list's state; every member above reads or writes this one list.
        /// </summary>
        private readonly List<string> _theValues = new List<string>();
    }
}
