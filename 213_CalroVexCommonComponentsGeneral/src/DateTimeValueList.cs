/*
 * Keeps a list of DateTime values behind the ValueListBase interface and treats each value's tick
 * count as its numeric form. Doubles, floats and longs are taken as tick counts on the way in, and
 * GetDouble, GetFloat and GetLong return Ticks on the way out, so those paths round-trip through
 * the same scale. Strings can be parsed in through SetValue, and the other value types throw
 * InvalidOperationException. CopyFrom copies entries only from another DateTimeValueList.
 * FastWrite and FastRead move the list as an Int32 count followed by one Int64 tick count per
 * entry, so the two must be paired on the same stream layout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General {
    /// <summary>
    /// An implementation of value list containing DateTimes.
    /// </summary>
    public class DateTimeValueList : ValueListBase {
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
                // Count, so shrink only after removing entries.
                _theValues.Capacity = value;
            }
        }

        /// <inheritdoc />
        public override bool IsNumeric {
            get {
                // Reports false even though GetDouble, GetFloat and GetLong return tick counts, so
                // callers testing IsNumeric will not treat dates as plain numbers.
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
            // Throws when index + numberToRemove exceeds Count; removing 3 from index 8 of a
            // 10-entry list is rejected.
            _theValues.RemoveRange( index, numberToRemove );
        }
        #endregion // End Method Stubs
        #region Insert and Set value by type
        // DateTime and tick counts (double, float, long) are the useful types for this
        // class; strings may also be set.  The rest will throw.

        #region Insert by type
        /// <inheritdoc />
        public override void Insert( int index, double newValue ) {
            // The cast truncates toward zero, so 1234.9 becomes 1234 ticks; a negative result or
            // one past DateTime.MaxValue.Ticks makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            _theValues.Insert( index, new DateTime( ( long ) newValue ) );
        }

        /// <inheritdoc />
        public override void Insert( int index, float newValue ) {
            // The float is widened through the same truncating cast; a float keeps 24 bits of
            // mantissa, so large tick counts arrive already rounded before they reach the DateTime
            // constructor.
            _theValues.Insert( index, new DateTime( ( long ) newValue ) );
        }

        /// <inheritdoc />
        public override void Insert( int index, long newValue ) {
            // The long is used as a tick count unchanged and must lie between 0 and
            // DateTime.MaxValue.Ticks, or the constructor throws.
            _theValues.Insert( index, new DateTime( newValue ) );
        }

        /// <inheritdoc />
        public override void Insert( int index, bool newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override void Insert( int index, DateTime newValue ) {
            // index may equal Count to append at the end; a larger index throws
            // ArgumentOutOfRangeException.
            _theValues.Insert( index, newValue );
        }

        /// <inheritdoc />
        public override void Insert( int index, string newValue ) {
            // Text is rejected here even though SetValue(string) parses it, so a string can
            // replace an existing entry but cannot add a new one.
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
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
            // Routing through SetValue(DateTime) makes the return value report whether the stored
            // instant changed, as for a direct DateTime.
            return SetValue( index, new DateTime( ( long ) newValue ) );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, float newValue ) {
            return SetValue( index, new DateTime( ( long ) newValue ) );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, long newValue ) {
            return SetValue( index, new DateTime( newValue ) );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, bool newValue ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override bool SetValue( int index, DateTime newValue ) {
            // DateTime inequality compares Ticks only and ignores Kind, so replacing a Local value
            // with a Utc value of the same tick count yields false.
            bool retVal = _theValues[ index ] != newValue;

            // The store happens whether or not the value differs, so the Kind of the new value is
            // kept even when false is returned.
            _theValues[ index ] = newValue;

            return retVal;
        }

        /// <inheritdoc />
        public override bool SetValue( int index, string newValue ) {
            // Parsing uses the invariant culture, whatever the machine's settings. AssumeUniversal
            // reads text that has no offset as UTC. Without AdjustToUniversal, the parsed value is
            // then converted to local time. If the text cannot be parsed, the entry is left
            // untouched and false is returned.
            if ( !DateTime.TryParse(
                newValue,
                CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal,
                out DateTime val ) ) {
                return false;
            }

            return SetValue( index, val );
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
            // Reads newValues from index 0 and writes from startIndex; the indexer does not grow
            // the list, so startIndex + count must not exceed Count.
            for ( int i = 0; i < count; i++ ) {
                if ( double.IsNaN(  newValues[ i ] ) ) {
                    // DateTime has no NaN, so the minimum value is used instead.
                    _theValues[ startIndex + i ] = new DateTime( 0 );
                }
                else {
                    // Conversion is per element, so if one value is out of DateTime's tick range
                    // the constructor throws with the earlier entries already overwritten.
                    _theValues[ startIndex + i ] = new DateTime( ( long ) newValues[ i ] );
                }
            }
        }
        #endregion // end Set Values (Array Copies, CopyFrom)
        #region Get Values
        /// <inheritdoc />
        public override double GetDouble( int index ) {
            // The long tick count is widened to double; beyond 2^53 ticks a double cannot hold
            // every integer, so nearby instants can return the same double.
            return _theValues[ index ].Ticks;
        }

        /// <inheritdoc />
        public override double[] GetDoubles( int index, int count ) {
            // Fills entries index through index + count - 1 in order; a count of 0 returns an
            // empty array.
            double[] retVal = new double[ count ];

            for ( int i = 0; i < count; i++ ) {
                retVal[ i ] = _theValues[ index + i ].Ticks;
            }

            return retVal;
        }

        /// <inheritdoc />
        public override float GetFloat( int index ) {
            // The tick count converts implicitly to float, which keeps only about seven
            // significant digits of it.
            return _theValues[ index ].Ticks;
        }

        /// <inheritdoc />
        public override long GetLong( int index ) {
            // The only getter that returns the exact tick count, matching what Insert(long) and
            // SetValue(long) accept.
            return _theValues[ index ].Ticks;
        }

        /// <inheritdoc />
        public override bool GetBool( int index ) {
            throw new InvalidOperationException( ExceptionResources.NotAppropriateForSpecificType );
        }

        /// <inheritdoc />
        public override DateTime GetDateTime( int index ) {
            return _theValues[ index ];
        }

        /// <inheritdoc />
        public override string GetString( int index ) {
            // Formatting follows the current culture, while SetValue(string) parses with the
            // invariant culture, so the text is not guaranteed to parse back on every machine.
            return _theValues[ index ].ToString( CultureInfo.CurrentCulture );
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
            // DateTime.MinValue has a tick count of 0, the same value SetValues stores for NaN
            // inputs.
            _theValues[ index ] = DateTime.MinValue;
        }

        /// <inheritdoc />
        public override void CopyFrom( object o ) {
            // The null check comes first, so a null argument is reported by name rather than
            // falling into the type test below.
            CheckParameter.ForNull( o, nameof( o ) );

            DateTimeValueList va = o as DateTimeValueList;
            CheckParameter.ForAsFailure( va, nameof( va ) );

            // When o is not a DateTimeValueList and the check above returns, the current contents
            // are left as they are.
            if ( va != null ) {
                _theValues.Clear();
                // DateTime is a struct, so the values are copied and later edits to either list do
                // not show in the other.
                _theValues.AddRange( va._theValues );
            }
        }

        /// <inheritdoc />
        public override void CopyFrom( object o, List<int> indices ) {
            CheckParameter.ForNull( o, nameof( o ) );

            DateTimeValueList va = o as DateTimeValueList;
            CheckParameter.ForAsFailure( va, nameof( va ) );

            if ( va != null ) {
                // The list is emptied first, so the result holds only the picked entries, in the
                // order of indices; a repeated index adds the same value twice.
                _theValues.Clear();

                foreach ( int i in indices ) {
                    _theValues.Add( va.GetDateTime( i ) );
                }
            }
        }

        /// <inheritdoc />
        public override void CopyFrom( object o, List<PointRange> indices ) {
            CheckParameter.ForNull( o, nameof( o ) );

            DateTimeValueList va = o as DateTimeValueList;
            CheckParameter.ForAsFailure( va, nameof( va ) );

            if ( va != null ) {
                _theValues.Clear();

                foreach ( PointRange i in indices ) {
                    // Start and End are both included: a range with Start 2 and End 4 adds entries
                    // 2, 3 and 4, and End below Start adds nothing.
                    for ( int j = i.Start; j <= i.End; j++ ) {
                        _theValues.Add( va.GetDateTime( j ) );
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
            // The count comes first so FastRead knows how many Int64 values follow; three entries
            // take 4 + 3 × 8 = 28 bytes.
            writer.Write( theCount );

            for ( int i = 0; i < theCount; i++ ) {
                // Only Ticks is written, so each value's Kind is not stored.
                writer.Write( _theValues[ i ].Ticks  );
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
                // Rebuilt values have Kind Unspecified whatever Kind they had when written; a
                // stream ending early makes ReadInt64 throw EndOfStreamException.
                _theValues.Add( new DateTime( reader.ReadInt64() ) );
            }

            // Returns true on every path that reaches here; read failures surface as exceptions
            // instead.
            return true;
        }
        #endregion // End Fast Serialization
        #region Object Data
        /// <summary>
        /// Holds all the list's state; every member above reads or writes this one list.
        /// </summary>
        private readonly List<DateTime> _theValues = new List<DateTime>();
        #endregion // End Object Data
    }
}
